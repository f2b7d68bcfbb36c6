/*
 * Holds a cache status value and the time of the cached item.
 */
using System;

namespace FPSBase.Classes.RenderCaching
{
    public class CacheStatus
    {
        /// <summary>
        /// Builds a fresh instance stamped with the current UTC time on every read.
        /// </summary>
        public static CacheStatus NotCached => new CacheStatus(CacheStatusValues.NotCached, DateTime.UtcNow);

        public CacheStatus(CacheStatusValues status, DateTime itemDateTime)
        {
            Status = status;
            ItemDateTime = itemDateTime;
        }

        public CacheStatusValues Status { get; }
        public DateTime ItemDateTime { get; set; }
    }
}
