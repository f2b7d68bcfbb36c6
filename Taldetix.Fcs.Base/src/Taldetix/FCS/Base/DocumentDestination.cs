using System.IO;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Represents the bytes of a document being written : the destination of the provided bytes
    /// </summary>
    /// <remarks>
    /// This will be used for the destination() of requested actions during the transformation
    /// process. It is done this way so that we can assist automatic/manual garbage
    /// collection and other resource management, and will allows us to add extra State
    /// to documents in the future without breaking everyone.
    /// </remarks>
    public sealed class DocumentDestination : System.IDisposable
    {
        /// <summary>
        /// Built lazily on first read. FileMode.Create truncates an existing file. A stream
        /// assigned here is still disposed by this object.
        /// </summary>
        public Stream Data
        {
            get
            {
                if (m_stream == null)
                    TryToBuildStream();

                return m_stream;
            }
            set { m_stream = value; }
        }

        /// <summary>
        /// Leaves the stream null when the file name is empty.
        /// </summary>
        private void TryToBuildStream()
        {
            if (!string.IsNullOrEmpty(m_sFilename))
            {
                m_stream = new FileStream(m_sFilename,
                    FileMode.Create, FileAccess.Write);
                return;
            }
        }

        public void SetDestinationFileName(string fileName)
        {
            m_sFilename = fileName;
        }

        /// <summary>
        /// The stream is disposed only; it is not reset to null.
        /// </summary>
        public void Dispose()
        {
            if (m_stream != null)
                m_stream.Dispose();
        }

        #region Private fields

        private string m_sFilename;
        private Stream m_stream;

        #endregion
    }
}
