/*
 * Extends forbidden-exception creation with exception reporting, optionally with string
 * parameters, and with building exceptions for thumbnail failures and missing thumbnail content.
 */
using System;
using System.Collections.Generic;

namespace FPSBase.Interfaces
{
    public interface IExceptionReporting : IReportForbiddenException
    {
        void Report(Exception e);
        void Report(Exception e, Dictionary<string, string> parameters);
        Exception HandleThumbnailException(Exception exception);
        Exception CreateNoThumbnailContentException();
    }
}
