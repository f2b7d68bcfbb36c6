/*
 * Modifier element tagged WPindexEntry holding one index entry's options: a byte index number,
 * bold and italic flags for its page number, replacement text for that page number, the bookmark
 * naming a page range, heading text and a Yomi pronunciation string.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for IndexEntry.
	/// </summary>
	public class IndexEntry : ModifierElement
	{
		/// <summary>
		/// Stored as a byte, so only 0 to 255 fit; a wider value passed through an unchecked cast
		/// wraps modulo 256, e.g. 300 becomes 44.
		/// </summary>
		private byte m_iIndexNumber;
		private bool m_bPageNumberBold;
		private bool m_bPageNumberItalic;
		private string m_strReplacePageNumberText;
		private string m_strPageRangeBookmarkName;
		private string m_strHeadingText;
		private string m_strYomiPronunciation;

		public IndexEntry([MarshalAs(UnmanagedType.U1)] bool bStart)
			: base(DocElementTypes.WPindexEntry, bStart)
		{}
		public byte IndexNumber
		{
			get { return m_iIndexNumber; }
			set { m_iIndexNumber = value; }
		}
		public bool PageNumberBold
		{
			// U1 makes each bool cross to unmanaged code as a single byte.
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bPageNumberBold; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bPageNumberBold = value; }
		}
		public bool PageNumberItalic
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bPageNumberItalic; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bPageNumberItalic = value; }
		}
		public string ReplacePageNumberText
		{
			get { return m_strReplacePageNumberText; }
			set { m_strReplacePageNumberText = value; }
		}
		public string PageRangeBookmarkName
		{
			get { return m_strPageRangeBookmarkName; }
			set { m_strPageRangeBookmarkName = value; }
		}
		public string HeadingText
		{
			get { return m_strHeadingText; }
			set { m_strHeadingText = value; }
		}
		public string YomiPronunciation
		{
			get { return m_strYomiPronunciation; }
			set { m_strYomiPronunciation = value; }
		}
	}
}
