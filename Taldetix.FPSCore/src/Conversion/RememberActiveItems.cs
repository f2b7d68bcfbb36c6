/*
 * Keeps a process-wide, thread-safe record of temporary paths with their UTC registration time;
 * TempFolder adds its path on creation and removes it once deleted, and GetActiveItemsOlderThan
 * lists paths registered more than the given span ago.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Taldetix.FPSCore.Classes.Conversion {
    public class RememberActiveItems {
        private static readonly ConcurrentDictionary<string, DateTime> _activeItems =
            new ConcurrentDictionary<string, DateTime>();

        public static IEnumerable<string> GetActiveItemsOlderThan(TimeSpan ts) {
            var now = DateTime.UtcNow;
            // ToList takes a snapshot, so later adds or removals do not change the returned list.
            return _activeItems.Where(x => x.Value + ts < now).Select(x => x.Key).ToList();
        }

        public static void RemoveActiveItem(string path) {
            DateTime dt;
            _activeItems.TryRemove(path, out dt);
        }

        public static void AddActiveItem(string path) {
            // Adding a path that is already tracked resets its time to now.
            _activeItems.AddOrUpdate(path, DateTime.UtcNow, (s, time) => DateTime.UtcNow);
        }
    }
}
