namespace CompareProxy.Support
{
    /// <summary>
    /// Which analytics events a comparison run reports.
    /// </summary>
    public class AnalyticsDisposition
    {
        public AnalyticsDisposition(bool compositorAnalytics, bool userSessionAnalytics, bool compareApiAnalytics)
        {
            CompositorAnalytics = compositorAnalytics;
            UserSessionAnalytics = userSessionAnalytics;
            CompareApiAnalytics = compareApiAnalytics;
        }

        public bool CompositorAnalytics { get; }

        public bool UserSessionAnalytics { get; }

        public bool CompareApiAnalytics { get; }

        /// <summary>
        /// The run is the swapped comparison of a stored one.
        /// </summary>
        public bool IsSwap { get; set; }
    }
}
