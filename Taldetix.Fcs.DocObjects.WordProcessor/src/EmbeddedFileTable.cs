/*
 * Groups EmbeddedFile entries in one collection that callers fill and read through Files.
 */
using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    public class EmbeddedFileTable
    {
        /// <summary>
        /// Created with the table, and Files returns this same instance, so callers add or remove
        /// entries on it directly.
        /// </summary>
        private Collection<EmbeddedFile> m_Files = new Collection<EmbeddedFile>();
        #region Public Constructor

        public EmbeddedFileTable ()
        {

        }
        #endregion

        #region Public Properties

        public Collection<EmbeddedFile> Files {
            get {
                return m_Files;
            }
        }
        #endregion
    }
}
