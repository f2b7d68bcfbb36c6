using System;
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for PageInformation.
	/// </summary>
	public class FCSPageInformation : IApplyable
	{
		#region Declarations
		/// <summary>
		/// Options to control page borders
		/// </summary>
		public enum PageBorderOptionValues
		{
			/// <summary>
			/// Values are bit flags: 40 is 32 | 8, so MeasureFromPageEdgeNotAlwaysInFront holds
			/// both other set bits.
			/// </summary>
			None = 0x00000000, // Flags = none (0x0)
			MeasureFromTextNotAlwaysInFront = 0x00000008, // Flags = fMsoPageBorderOptions_MeasureFromText
			MeasureFromPageEdgeAlwaysInFront = 32,
			MeasureFromPageEdgeNotAlwaysInFront = 40, // Flags = fMsoPageBorderOptions_MeasureFromEdge (0x0028)
		}
		#endregion
		#region Members
		public OptionalValue<int> PaperSizeNumber;
		public OptionalValue<int> PaperWidth;
		public OptionalValue<int> PaperHeight;
		public OptionalValue<int> LeftMargin;
		public OptionalValue<int> RightMargin;
		public OptionalValue<int> TopMargin;
		public OptionalValue<int> BottomMargin;
		public OptionalValue<int> HeaderMargin;
		public OptionalValue<int> FooterMargin;
		public OptionalValue<int> GutterWidth;
		public OptionalValue<bool> OddEvenHeaders;

		private bool m_bRightGutter;
		private bool m_bParallelGutter;
		private bool m_bMirrorMargins;
		private bool m_bLandscape;
		/// <summary>
		/// Set to -1 by the constructor, meaning no first page number was given; 0 is a real value.
		/// </summary>
		private int m_FirstPageNumber;
		// 2003 only
		private bool m_bWidowOrphanControl;
		private bool m_bPrintTwoPagesOnOne;
		private bool m_bBookFoldPrinting;
		private bool m_bBookFoldPrintingBiDirectional;
		private int m_iBookFoldSheets;
		private BorderDefinition m_PageBordersBorderDefinition;
		private bool m_bBorderSurroundsHeader;
		private bool m_bBorderSurroundsFooter;
		private int m_nBorderArtStyle;
		private bool m_bAlignParaBordersAndTablesWithPageBorders;
		// Word 2007 properties
		private PageBorderOptionValues m_PageBorderOptions;
		#endregion
		public FCSPageInformation()
		{
			FirstPageNumber = -1;
		}

		#region IApplyable Members

		/// <summary>
		/// Only the OptionalValue size and margin fields merge. Gutter flags, orientation, first
		/// page number, borders, book-fold settings and OddEvenHeaders are left untouched.
		/// </summary>
		public override void Apply(IApplyable otherObject)
		{
			FCSPageInformation other = otherObject as FCSPageInformation;
			if(other != null)
			{
				PaperSizeNumber.Apply(other.PaperSizeNumber);
				PaperWidth.Apply(other.PaperWidth);
				PaperHeight.Apply(other.PaperHeight);
				LeftMargin.Apply(other.LeftMargin);
				RightMargin.Apply(other.RightMargin);
				TopMargin.Apply(other.TopMargin);
				BottomMargin.Apply(other.BottomMargin);
				GutterWidth.Apply(other.GutterWidth);
				HeaderMargin.Apply(other.HeaderMargin);
				FooterMargin.Apply(other.FooterMargin);
			}
		}

		/// <summary>
		/// Covers the same ten fields as Apply; OddEvenHeaders and the plain fields keep their
		/// values.
		/// </summary>
		public override void ApplyDefault(IApplyable defaultValues)
		{
			FCSPageInformation defaults = defaultValues as FCSPageInformation;
			if(defaults != null)
			{
				PaperSizeNumber.ApplyDefault(defaults.PaperSizeNumber);
				PaperWidth.ApplyDefault(defaults.PaperWidth);
				PaperHeight.ApplyDefault(defaults.PaperHeight);
				LeftMargin.ApplyDefault(defaults.LeftMargin);
				RightMargin.ApplyDefault(defaults.RightMargin);
				TopMargin.ApplyDefault(defaults.TopMargin);
				BottomMargin.ApplyDefault(defaults.BottomMargin);
				GutterWidth.ApplyDefault(defaults.GutterWidth);
				HeaderMargin.ApplyDefault(defaults.HeaderMargin);
				FooterMargin.ApplyDefault(defaults.FooterMargin);
			}
		}

		/// <summary>
		/// Uses the constructor, so FirstPageNumber starts at -1.
		/// </summary>
		public override IApplyable Construct()
		{
			return new FCSPageInformation();
		}

		#endregion

		#region Properties
		/// <summary>
		/// Each bool property marshals as one byte (U1) for interop callers.
		/// </summary>
		public bool RightGutter
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bRightGutter; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bRightGutter = value; }
		}
		public bool ParallelGutter
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bParallelGutter; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bParallelGutter = value; }
		}
		public bool MirrorMargins
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bMirrorMargins; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bMirrorMargins = value; }
		}
		public bool Landscape
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bLandscape; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bLandscape = value; }
		}
		/// <summary>
		/// The first page number
		/// </summary>
		/// <remarks>
		/// -1 is supplied by the RTF parser to signal that no
		/// specific page number has been supplied
		/// </remarks>
		public int FirstPageNumber
		{
			get { return m_FirstPageNumber; }
			set { m_FirstPageNumber = value; }
		}
		/// <summary>
		/// Widow orphan control activated
		/// </summary>
		/// <remarks>Relevant to Word 2003 only</remarks>
		public bool WidowOrphanControl
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bWidowOrphanControl; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bWidowOrphanControl = value; }
		}
		/// <summary>
		/// Print two pages on one side of a sheet
		/// </summary>
		/// <remarks>Relevant to Word 2003 only</remarks>
		public bool PrintTwoPagesOnOne
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bPrintTwoPagesOnOne; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bPrintTwoPagesOnOne = value; }
		}
		/// <summary>
		/// Print in landscape orientation with two columns
		/// </summary>
		/// <remarks>Relevant to Word 2003 only</remarks>
		public bool BookFoldPrinting
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bBookFoldPrinting; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bBookFoldPrinting = value; }
		}
		/// <summary>
		/// Visitor should use right to left paging order
		/// </summary>
		/// <remarks>Relevant to Word 2003 only</remarks>
		public bool BookFoldPrintingBiDirectional
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bBookFoldPrintingBiDirectional; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bBookFoldPrintingBiDirectional = value; }
		}
		/// <summary>
		/// Number of sheets per sheet collation
		/// </summary>
		/// <remarks>Relevant to Word 2003 only</remarks>
		public int BookFoldSheets
		{
			get { return m_iBookFoldSheets; }
			set { m_iBookFoldSheets = value; }
		}
		/// <summary>
		/// Contains information about the border lines
		/// </summary>
		public BorderDefinition PageBorders
		{
			get { return m_PageBordersBorderDefinition; }
			set { m_PageBordersBorderDefinition = value; }
		}
		/// <summary>
		/// Should page borders surround the header?
		/// </summary>
		public bool BorderSurroundsHeader
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bBorderSurroundsHeader; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bBorderSurroundsHeader = value; }
		}
		/// <summary>
		/// Should page borders surround the footer?
		/// </summary>
		public bool BorderSurroundsFooter
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bBorderSurroundsFooter; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bBorderSurroundsFooter = value; }
		}
		/// <summary>
		/// Styling of page borders
		/// </summary>
		public int BorderArtStyle
		{
			get { return m_nBorderArtStyle; }
			set { m_nBorderArtStyle = value; }
		}
		/// <summary>
		/// Align paragraph borders and tables with page borders
		/// </summary>
		public bool AlignParaBordersAndTablesWithPageBorders
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bAlignParaBordersAndTablesWithPageBorders; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bAlignParaBordersAndTablesWithPageBorders = value; }
		}
		/// <summary>
		/// Holds one of the flag combinations in PageBorderOptionValues; the default is None (0).
		/// </summary>
		public PageBorderOptionValues PageBorderOptions
		{
			get { return m_PageBorderOptions; }
			set { m_PageBorderOptions = value; }
		}
		#endregion
	}
}
