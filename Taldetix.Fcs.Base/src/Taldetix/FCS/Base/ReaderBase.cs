/*
 * Template for document readers. Execute opens the document with Start, tells the Consumer to
 * start, runs ParseDocument, tells the Consumer to finish, then calls Finish. Subclasses supply
 * Start, ParseDocument and Finish. The Consumer must be assigned before Execute, as Connector
 * does. Disposing releases the Source stream holder.
 */
using System;

namespace Taldetix.Fcs.Base
{
    public abstract class ReaderBase : IReader, IDisposable
    {
        protected abstract void Start();

        protected abstract void ParseDocument();

        protected abstract void Finish();

        #region IReader Members
        /// <summary>
        /// Any step that throws stops the sequence, so later steps, including Finish, do not run.
        /// Exceptions from Start and Finish propagate unwrapped.
        /// </summary>
        public void Execute()
        {
            // Open the document
            Start();

            // Notify the consumer we're about to start reporting informations
            try
            {
                // A null Consumer throws here, and that surfaces as the "failed to start"
                // FcsException.
                Consumer.Start();
            }
            catch (Exception ex)
            {
                throw new FcsException("FCS Consumer failed to start correctly", ex);
            }

            // Parse the document
            try
            {
                ParseDocument();
            }
            catch (Exception ex)
            {
                throw new FcsException("ParseDocument failed", ex);
            }

            // Notify the consumer all data have been sent
            try
            {
                Consumer.Finish();
            }
            catch (Exception ex)
            {
                throw new FcsException("FCS Consumer failed to finish correctly", ex);
            }

            // Close the document
            Finish();
        }

        public DocumentSource Source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public ContentTypesFilter RequestedElements
        {
            get { return m_requestedElements; }
            set { m_requestedElements = value; }
        }

        public IConsumer Consumer
        {
            get { return m_consumer; }
            set { m_consumer = value; }
        }

        /// <summary>
        /// Each reader supplies its own summary provider.
        /// </summary>
        public abstract ISummaryProvider SummaryProvider { get; }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Suppresses finalization because all release work is done here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only Source, and only on the disposing path. Setting the field to null makes a
        /// second Dispose do nothing. The Consumer is not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_source != null)
            {
                if (disposing)
                {
                    m_source.Dispose();
                    m_source = null;
                }
            }
        }

        #endregion

        private IConsumer m_consumer;
        private ContentTypesFilter m_requestedElements;
        private DocumentSource m_source;
    }
}
