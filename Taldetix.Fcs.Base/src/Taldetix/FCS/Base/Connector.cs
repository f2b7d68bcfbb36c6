using System;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Connect an IConsumer with an IReader. 
    /// </summary>
    /// <remarks>
    /// The IReader is set to call back to the IConsumer to write the document
    /// </remarks>
    public sealed class Connector : IDisposable
    {
        /// <summary>
        /// Both parts are owned by the connector and are disposed with it.
        /// </summary>
        private IReader m_reader;
        private IWriter m_writer;
        public Connector(IReader source, IWriter destination)
        {
            m_reader = source;
            m_writer = destination;

            if (m_reader == null)
                throw new ArgumentException(null, "source");
            if (m_writer == null)
                throw new ArgumentException(null, "destination");

            // Set the callback
            m_reader.Consumer = m_writer;
        }
        public void Execute()
        {
            m_reader.Execute();
        }

        public void Dispose()
        {
            // The writer is disposed before the reader.
            if (m_writer != null)
                m_writer.Dispose();

            if (m_reader != null)
                m_reader.Dispose();
        }
    }
}
