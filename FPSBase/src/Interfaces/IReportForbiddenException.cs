/*
 * Declares creation of a forbidden-response exception with an optional message.
 */
using System;

namespace FPSBase.Interfaces
{
    public interface IReportForbiddenException
    {
        Exception CreateForbiddenHttpResponseException(string message = null);
    }
}
