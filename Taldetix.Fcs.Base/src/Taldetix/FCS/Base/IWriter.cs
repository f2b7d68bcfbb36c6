/*
 * A consumer that also carries a settable DocumentDestination.
 */
using System;

namespace Taldetix.Fcs.Base
{
    public interface IWriter : IConsumer, IDisposable
    {
        DocumentDestination Destination { get; set; }
    }
}
