using System.IO;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Represents the bytes of a document : the source of the provided bytes
    /// to an IReader.
    /// </summary>
    /// <remarks>
    /// This will be used for the source() of LoadDocumentAction during the transformation
    /// process. 
    /// </remarks>
    public sealed class DocumentSource : System.IDisposable
    {
        /// <summary>
        /// Built lazily on first read. Bytes set by SetData take precedence over the file name.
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
        /// Takes effect only if no stream has been built yet.
        /// </summary>
        public void SetData(byte[] data)
        {
            m_data = data;
        }

        /// <summary>
        /// Leaves the stream null when there are no bytes and no file of that name exists.
        /// </summary>
        private void TryToBuildStream()
        {
            if (m_data != null)
            {
                m_stream = new MemoryStream(m_data);
                return;
            }
            else if (File.Exists(m_sFilename))
            {
                m_stream = new FileStream(m_sFilename, FileMode.Open, FileAccess.Read);
                return;
            }
        }

        public void SetSourceFileName(string fileName)
        {
            m_sFilename = fileName;
        }

        public void Dispose()
        {
            if (m_stream != null)
                m_stream.Dispose();
        }

        #region Private fields

        private string m_sFilename;
        private byte[] m_data;
        private Stream m_stream;

        #endregion
    }
}
