/*
 * Plain data holder for one entry of EmbeddedFileTable, with no behaviour beyond its
 * auto-properties.
 */
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    public class EmbeddedFile
    {
        /// <summary>
        /// Each member has an explicit value, so stored numbers keep their meaning if members are
        /// reordered.
        /// </summary>
        public enum SourceFileSystems
        {
            Macintosh = 0,
            Dos = 1,
            Ntfs = 2,
            Hpfs = 3,
            Network = 4,
            HttpOrOdma = 5
        }

        #region Public Constructor

        public EmbeddedFile ()
        {
   
        }
        #endregion

        #region Public Properties

        public int FileNumber { get; set; }
        /// <summary>
        /// The backing field marshals as a one-byte boolean.
        /// </summary>
        [field: MarshalAs(UnmanagedType.U1)]
        public bool RelativePath { get; set; }
        public int MacOSFileIdentifier { get; set; }
        public SourceFileSystems SourceFileSystem { get; set; }
        public string FileName { get; set; }
        
        #endregion

    }
}
