using System.Runtime.InteropServices;

using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents a table within the document; a collection of grouped cells.
	/// </summary>
	public class Table : ModifierElement
	{
		#region Private fields
		/// <summary>
		/// The four distances default to zero and accept any value, negative included.
		/// </summary>
		private int distanceFromText_left;
		private int distanceFromText_right;
		private int distanceFromText_top;
		private int distanceFromText_bottom;
		private bool NoOverlap;
		/// <summary>
		/// Stays null until assigned; a table without it has no manual position.
		/// </summary>
		private Positioning pos;
		private bool bDoNotAutoFormatFormatsBorders;
		private bool bDoNotAutoFormatFormatsShading;
		private bool bDoNotAutoFormatFormatsFont;
		private bool bDoNotAutoFormatFormatsColor;
		private bool bDoNotAutoFormatFormatsBestFit;
		private bool bDoNotAutoFormatFormatsHeadingRows;
		private bool bDoNotAutoFormatFormatsLastRow;
		private bool bDoNotAutoFormatFormatsFirstColumn;
		private bool bDoNotAutoFormatFormatsLastColumn;
		/// <summary>
		/// Both stay null until set, unlike TableCell, which creates its formatting up front.
		/// </summary>
		private TableProperties table_formatting;
		private TableGrid table_grid;
		#endregion

		/// <summary>
		/// Constructs a Table object.
		/// </summary>
		/// <param name="bStart">True if the element is starting, 
		/// false if the element if ending.</param>
		public Table([MarshalAs(UnmanagedType.U1)] bool bStart) : base(DocElementTypes.WPtable, bStart) { }

		#region Properties
		/// <summary>
		/// Gets or sets the distance between table's left edge and text in surrounding frames.
		/// </summary>
		/// <value>An integer representing the distance between the table's left edge and text,
		/// in measurement units specified in a document.</value>
		public int DistanceLeftOfTableToSurroundingText
		{
			get { return this.distanceFromText_left; }
			set { this.distanceFromText_left = value; }
		}

		/// <summary>
		/// Gets or sets the distance between table's right edge and text in surrounding frames.
		/// </summary>
		/// <value>An integer representing the distance between the table's right edge and text,
		/// in measurement units specified in a document.</value>
		public int DistanceRightOfTableToSurroundingText
		{
			get { return this.distanceFromText_right; }
			set { this.distanceFromText_right = value; }
		}

		/// <summary>
		/// Gets or sets the distance between table's top edge and text in surrounding frames.
		/// </summary>
		/// <value>An integer representing the distance between the table's top edge and text,
		/// in measurement units specified in a document.</value>
		public int DistanceTopOfTableToSurroundingText
		{
			get { return this.distanceFromText_top; }
			set { this.distanceFromText_top = value; }
		}

		/// <summary>
		/// Gets or sets the distance between table's bottom edge and text in surrounding frames.
		/// </summary>
		/// <value>An integer representing the distance between the table's bottom edge and text,
		/// in measurement units specified in a document.</value>
		public int DistanceBottomOfTableToSurroundingText
		{
			get { return this.distanceFromText_bottom; }
			set { this.distanceFromText_bottom = value; }
		}

		/// <summary>
		/// Gets or sets whether the table will overlap other items in the surrounding area.
		/// </summary>
		/// <value>True if the table will not overlap other items, false otherwise.</value>
		public bool NoOverlapWithOtherItems
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.NoOverlap; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.NoOverlap = value; }
		}

		/// <summary>
		/// Gets or sets the manual position of the table.
		/// </summary>
		/// <value>A <see cref="Taldetix.Fcs.DocObjects.WordProcessor.Positioning"/>
		/// object defining the manual position of the table relative to surrounding
		/// text.</value>
		public Positioning ManualTablePosition
		{
			get { return this.pos; }
			set { this.pos = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsBorders.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsBorders
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsBorders; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsBorders = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsShading.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsShading
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsShading; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsShading = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsFont.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsFont
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsFont; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsFont = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsColor.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsColor
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsColor; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsColor = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsBestFit.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsBestFit
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsBestFit; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsBestFit = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsHeadingRows.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsHeaderRow
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsHeadingRows; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsHeadingRows = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsLastRow.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsLastRow
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsLastRow; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsLastRow = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsFirstColumn.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsFirstColumn
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsFirstColumn; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsFirstColumn = value; }
		}

		/// <summary>
		/// Gets or sets bDoNotAutoFormatFormatsLastColumn.
		/// </summary>
		/// <value>Not documented.</value>
		public bool AutoFormatFormatsLastColumn
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.bDoNotAutoFormatFormatsLastColumn; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.bDoNotAutoFormatFormatsLastColumn = value; }
		}

		/// <summary>
		/// Gets or sets the table formatting.
		/// </summary>
		/// <value>A <see cref="TableProperties"/> object.</value>
		public TableProperties TableProperties
		{
			get { return this.table_formatting; }
			set { this.table_formatting = value; }
		}

		/// <summary>
		/// Gets or sets the table grid.
		/// </summary>
		/// <value>A <see cref="TableGrid"/> object representing a grid of row and column
		/// information of the table.</value>
		public TableGrid TableGrid
		{
			get { return this.table_grid; }
			set { this.table_grid = value; }
		}
		#endregion
	}
}
