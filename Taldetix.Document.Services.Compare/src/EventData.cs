/*
 * Carries an event name and its property dictionary, held by reference, as thread-pool state for
 * Analytics.Track.
 */
using System.Collections.Generic;

namespace Taldetix.Document.Services.Compare
{ 
    public class EventData
    {
        public EventData(string eventName, Dictionary<string, object> properties)
        {
            Properties = properties;
            EventName = eventName;
        }

        public string EventName { get;}
        public Dictionary<string, object> Properties { get; }
    }
}
