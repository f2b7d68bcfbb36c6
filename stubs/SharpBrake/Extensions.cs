// Stand-in for the SharpBrake Airbrake client (not served on NuGet): there is no Airbrake service here, so nothing is sent and nothing is written to Trace.
using System;

namespace SharpBrake
{
    public static class Extensions
    {
        public static void SendToAirbrake(this Exception exception)
        {
        }
    }
}
