/*
 * Declares a read-only report for one cache fragment: bytes cached, oldest item, policy text,
 * policy refresh and retention times, and the parent report.
 */
using System;
using FPSBase.Classes.RenderCaching;

namespace FPSBase.Interfaces
{
    public interface ICacheFragmentReport
    {
         long BytesCached { get; }
         DateTime OldestItem { get;  }
         string PolicyText { get; }
         DateTime PolicyLastRefreshTime { get; }
         TimeSpan PolicyRetentionTime { get;  }
         ICacheReport CacheReport { get; }
    }
}
