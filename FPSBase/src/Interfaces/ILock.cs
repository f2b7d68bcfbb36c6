/*
 * Declares a disposable lock that reports whether it holds the lock.
 */
using System;

namespace FPSBase.Interfaces
{
    public interface ILock : IDisposable
    {
        bool HasLock { get; }
    }
}
