using System.Runtime.InteropServices;
using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// The font itself is the bytes in FontData; FontFileName only names the file.
	/// </summary>
	public class EmbeddedFont
	{
        #region Public Constructor

        /// <summary>
        /// FontData is ready as an empty collection; TrueType is false, meaning Type 1, until it is
        /// set.
        /// </summary>
        public EmbeddedFont ()
        {
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// True if TrueType format, otherwise Type1.
        /// </summary>
        [field: MarshalAs(UnmanagedType.U1)]
        public bool TrueType { get; set; }

        /// <summary>
        /// The name of the font file.
        /// </summary>
        public string FontFileName { get; set; }

        /// <summary>
        /// The raw data of the embedded font.
        /// </summary>
        public Collection<byte> FontData {
            // Read-only; bytes are added in place, and an empty collection means no data has been
            // loaded.
            get {
                return m_FontData;
            }
        }
        #endregion
        #region Instance members

        private Collection<byte> m_FontData = new Collection<byte> ();
        #endregion
	}
}
