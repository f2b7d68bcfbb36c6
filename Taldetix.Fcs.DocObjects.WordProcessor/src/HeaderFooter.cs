using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Enum Header or Footer destintation elements according
	/// to their position on the current page
	/// </summary>
	public class HeaderFooter : DestinationElement
	{
		/// <summary>
		/// Values for the header/footer type
		/// </summary>
		public enum HeaderFooterTypes
		{
			/// <summary>
			/// None (0) is the value until HeaderFooterType is set.
			/// </summary>
			None = 0,
			RightHeader = 1,
			RightFooter = 2,
			LeftHeader = 3,
			LeftFooter = 4,
			FirstPageHeader = 5,
			FirstPageFooter = 6,
		}
		private HeaderFooterTypes m_HeaderFooterType;

		/// <summary>
		/// bStart picks the start or end marker of the header or footer.
		/// </summary>
		public HeaderFooter([MarshalAs(UnmanagedType.U1)] bool bStart)
			: base(DocElementTypes.WPheaderFooter, bStart)
		{
		}

		public HeaderFooterTypes HeaderFooterType
		{
			get { return m_HeaderFooterType; }
			set { m_HeaderFooterType = value; }
		}
	}
}
