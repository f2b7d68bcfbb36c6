using System;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Walks Source and passes the kinds named in RequestedElements to Consumer when Execute runs.
    /// </summary>
    public interface IReader : IDisposable
    {
        DocumentSource Source { get; set; }

        /// <summary>
        /// The reader can respond with a summary file, i.e. deletion summary
        /// </summary>
        ISummaryProvider SummaryProvider { get; }

        /// <summary>
        /// Source and Consumer are read here, so they need setting before this call.
        /// </summary>
        void Execute();

        ContentTypesFilter RequestedElements { get; set; }

        IConsumer Consumer { get; set; }
    }
}
