using System;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Start/end modifier pair that wraps an embedded or linked object and its displayed result.
    /// </summary>
    public class EmbeddedObject : ModifierElement
    {
        public enum ObjectTypes
        {
            /// <summary>
            /// Fixed codes for the object kind; OleEmbedded (0) is the value when none is set.
            /// </summary>
            OleEmbedded = 0,
            OleLink = 1,
            OleAutoLink = 2,
            MacEditionManagerSubscriber = 3,
            MacEditionManagerPublisher = 4,
            MacInstallableCommandEmbedder = 5,
            HtmlControl = 6,
            OleControl = 7,
        }

        public enum ResultTypes
        {
            /// <summary>
            /// Rtf (0) is the PreferredResultType when none is set.
            /// </summary>
            Rtf = 0,
            Picture = 1,
            Bitmap = 2,
            Text = 3,
            Html = 4,
        }

        /// <summary>
        /// bStart marks whether this is the opening or the closing element of the pair.
        /// </summary>
        public EmbeddedObject ([MarshalAs (UnmanagedType.U1)] bool bStart) : base (DocElementTypes.WPembeddedObject, bStart)
        {

        }

        /// <summary>
        /// this is not used for ole objects, TIFF gifs .GIF and .TIF graphics
        /// BINData, .JPG, .jpeg, .BMP, DIB, and .PNG files which are embedded, it
        /// may then insert the OLE data molded into this structure
        /// </summary>
        public ObjectTypes ObjectType { get; set; }

        [field: MarshalAs(UnmanagedType.U1)]
        public bool LinksToThisDocument { get; set; }

        [field: MarshalAs(UnmanagedType.U1)]
        public bool Locked { get; set; }

        [field: MarshalAs(UnmanagedType.U1)]
        public bool UpdateBeforeDisplay { get; set; }

        /// <summary>
        /// For linked objects, the class is the mnemonic identifier for the source
        /// of the link: e.g. for a Word for Windows document, it would be
        /// 'Word.document.6'; for an Excel worksheet, 'Excel.Chart.5'; etc.
        /// </summary>
        public string ObjectClass { get; set; }

        /// <summary>
        /// for linked objects, the file that the object is linked from
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// timestamp of time here/source object here was last linked up/updated
        /// </summary>
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// Suggested height for display
        /// </summary>
        public Int32 Height { get; set; }
        /// <summary>
        /// Suggested width for display
        /// </summary>
        public Int32 Width { get; set; }

        [field: MarshalAs(UnmanagedType.U1)]
        public bool ForceClientSize { get; set; }

        /// <summary>
        /// The offsets, crop and scaling values below are stored as read; nothing is converted or
        /// range-checked here.
        /// </summary>
        public Int32 TabStopOffsetDistance { get; set; }

        public Int32 BaselineOffsetDistance { get; set; }

        public Int32 CropTop { get; set; }

        public Int32 CropBottom { get; set; }

        public Int32 CropLeft { get; set; }

        public Int32 CropRight { get; set; }

        /// <summary>
        /// Scaling is 0 when not set, not 100, so readers must treat 0 as unset.
        /// </summary>
        public Int32 HorizontalScaling { get; set; }

        public Int32 VerticalScaling { get; set; }

        /// <summary>
        /// Read-only and never null; the object's raw bytes are added to this collection in place.
        /// </summary>
        public Collection<byte> ObjectData {
            get {
                return m_ObjectData;
            }
        }

        [field: MarshalAs(UnmanagedType.U1)]
        public bool MergeResultFormatting { get; set; }

        public ResultTypes PreferredResultType { get; set; }

        /// <summary>
        /// Marks the object as standing in for an email attachment, not normal content.
        /// </summary>
        [field: MarshalAs(UnmanagedType.U1)]
        public bool IsEmailAttachmentPlaceholder { get; set; }
        #region Instance members

        private Collection<byte> m_ObjectData = new Collection<byte> ();
        #endregion
    }
}
