/*
 * Declares one cache scan's result: fragment reports keyed by name, a description, the start time,
 * and durations for the whole scan and its folder, drop and clear-fails stages.
 */
using System;
using System.Collections.Generic;

namespace FPSBase.Interfaces
{
    public interface ICacheReport
    {
        IReadOnlyDictionary<string, ICacheFragmentReport> Fragments { get; }
        string CacheDescription { get; }
        TimeSpan ScanDuration { get; }
        DateTime ScanStartTime { get; }
        TimeSpan FolderScanDuration { get; }
        TimeSpan DropFoldersDuration { get; }
        TimeSpan ClearFailsDuration { get; }
    }
}
