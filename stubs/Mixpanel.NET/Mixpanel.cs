// Stand-in for the Mixpanel.NET client library (outside code, not served): the members Analytics calls; it sends nothing over the network.
using System.Collections.Generic;

namespace Mixpanel.NET
{
    public interface IMixpanelHttp
    {
    }

    public class TrackerOptions
    {
        public bool SetEventTime { get; set; }
        public string ProxyUrl { get; set; }
    }
}

namespace Mixpanel.NET.Events
{
    public class MixpanelTracker
    {
        private readonly string _token;

        public MixpanelTracker(string token, IMixpanelHttp http, TrackerOptions options)
        {
            _token = token;
        }

        /// <summary>No network here: the event is dropped and reported as not sent.</summary>
        public bool Track(string @event, IDictionary<string, object> properties)
        {
            return false;
        }
    }
}
