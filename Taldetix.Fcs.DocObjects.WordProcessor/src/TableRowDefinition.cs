namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Defines the row definition data within the table definition.
	/// </summary>
	public class TableRowDefinition
	{
		/// <summary>
		/// The current main row index.
		/// </summary>
		private int m_RowIndex;

		/// <summary>
		/// The current adjusted main adjusted row index. This is the row index
		/// without any hidden rows offsetting it.
		/// </summary>
		private int m_AdjustedRowIndex;

		/// <summary>
		/// Indicates that the row is the the last row in the table.
		/// </summary>
		private bool m_LastRowInTable;

		/// <summary>
		/// Indicates the gap between each cell, halfs it with and uses it around the cell
		/// as padding.
		/// </summary>
		private int m_HalfCellHorizontalGap;

		/// <summary>
		/// The flag indicating that the row is a header.
		/// </summary>
		private bool m_HeaderRow;

	    /// <summary>
		/// Determines if the row is right to left ie it's cells are laid out
		/// in a right to left order.
		/// </summary>
		private bool m_RightToLeft;

    	/// <summary>
		/// Determines if the row is permitted to autofiz, changing cell widths
		/// to match the table rather than preferred cell widths.
		/// </summary>
		private bool m_AutoFit;

    	/// <summary>
		/// Determines if the table should only be allowed to occupy one page.
		/// </summary>
		private bool m_KeepOnOnePage;

    	/// <summary>
		/// Determines if this table is supposed to stay on the same page as the
		/// next table.
		/// </summary>
		private bool m_KeepOnSamePageAsNextRow;

	    /// <summary>
		/// The left indent for the table in twips.
		/// </summary>
		private int m_LeftIndent;

    	/// <summary>
		/// The possible positions a table may be justified to.
		/// </summary>
		public enum TableJustificationPositions
		{
			/// <summary>
			/// Centre is the value zero, so a new row reports centre justification until a parser
			/// sets another position.
			/// </summary>
			Centre = 0,
			Left,
			Right
		}

	    /// <summary>
		/// The positoning the table should be justified by.
		/// </summary>
		private TableJustificationPositions m_Justification;

    	/// <summary>
		/// The height of the row.
		/// </summary>
		private int m_Height;

	    /// <summary>
		/// The width of the table in accordance with the preferred width unit.
		/// </summary>
		private int m_PreferredWidth;

	    /// <summary>
		/// The ways in which widths of columns are defined.
		/// </summary>
		public enum WidthUnits
		{
			/// <summary>
			/// None is the value zero, so every width unit on a new row reads as None until it is
			/// set; a width of zero with None means no width was supplied, not an empty column.
			/// </summary>
			None = 0,
			Auto,
			/// <summary>
			/// Values in this unit are fiftieths of a percent: 5000 means 100% and 2500 means 50%.
			/// </summary>
			PercentageTimesFifty,
			/// <summary>
			/// A twip is one twentieth of a point, so 1440 twips make one inch and 720 make half an
			/// inch.
			/// </summary>
			Twips
		}

	    /// <summary>
		/// The width units used PreferredWidth is expressed in.
		/// </summary>
		private WidthUnits m_PreferredWidthUnit;

    	/// <summary>
		/// The spacing of the invisible cells on the left hand side within the row.
		/// </summary>
		private int	m_InvisibleFirstCellWidth;

	    /// <summary>
		/// The width units the invisible first cell width is expressed in.
		/// </summary>
		private WidthUnits m_InvisibleFirstCellWidthUnit;
	    /// <summary>
		/// The spacing of the invisible cells on the right hand side within the row.
		/// </summary>
		private int m_InvisibleLastCellWidth;

    	/// <summary>
		/// The width units the invisible last cell width is expressed in.
		/// </summary>
		private WidthUnits m_InvisibleLastCellWidthUnit;

	    /// <summary>
		/// Specifies the default spacing between the text of a cell and its
		/// left edge in the row. This setting may be overridden on a per-cell
		/// basis.
		/// </summary>
		private int m_DefaultLeftSpacing;

    	/// <summary>
		/// Specifies the default spacing between the text of a cell and its
		/// right edge in the row. This setting may be overridden on a per-cell
		/// basis.
		/// </summary>
		private int m_DefaultRightSpacing;

    	/// <summary>
		/// Specifies the default spacing between the text of a cell and its
		/// top edge in the row. This setting may be overridden on a per-cell
		/// basis.
		/// </summary>
		private int m_DefaultTopSpacing;

    	/// <summary>
		/// Specifies the default spacing between the text of a cell and its
		/// bottom edge in the row. This setting may be overridden on a per-cell
		/// basis.
		/// </summary>
		private int m_DefaultBottomSpacing;

	    /// <summary>
		/// The default formatting description for the row.
		/// </summary>
		private CellFormatting m_DefaultFormatting;

    	/// <summary>
		/// The shading of the row.
		/// </summary>
		private ShadingDefinition m_Shading;

    	/// <summary>
		/// The external border of the row.
		/// </summary>
		private BorderDefinition m_Border;

		/// <summary>
		/// Accessor for the  member variable <see cref="m_RowIndex"/>.
		/// </summary>
		public int RowIndex
		{
			// The raw position of the row within its table, counting hidden rows; AdjustedRowIndex
			// drops them, so the two differ once a hidden row comes earlier.
			get { return m_RowIndex; }
			set { m_RowIndex = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_AdjustedRowIndex"/>.
		/// </summary>
		public int AdjustedRowIndex
		{
			// Skips hidden rows: in a table whose second row is hidden, the third row has RowIndex
			// 2 and AdjustedRowIndex 1.
			get { return m_AdjustedRowIndex; }
			set { m_AdjustedRowIndex = value; }
		}
		/// <summary>
		/// Accessor for the  member variable <see cref="m_LastRowInTable"/>.
		/// </summary>
		public bool LastRowInTable
		{
			get { return m_LastRowInTable; }
			set { m_LastRowInTable = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_HalfCellHorizontalGap"/>.
		/// </summary>
		public int HalfCellHorizontalGap
		{
			// Half of the space between neighbouring cells, applied on each side of a cell; a gap
			// of 200 twips between cells is stored as 100.
			get { return m_HalfCellHorizontalGap; }
			set { m_HalfCellHorizontalGap = value; }
		}
		
		/// <summary>
		/// Accessor for the  member variable <see cref="m_HeaderRow"/>.
		/// </summary>
		public bool HeaderRow
		{
			get { return m_HeaderRow; }
			set { m_HeaderRow = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_RightToLeft"/>.
		/// </summary>
		public bool RightToLeft
		{
			get { return m_RightToLeft; }
			set { m_RightToLeft = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_AutoFit"/>.
		/// </summary>
		public bool AutoFit
		{
			get { return m_AutoFit; }
			set { m_AutoFit = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_KeepOnOnePage"/>.
		/// </summary>
		public bool KeepOnOnePage
		{
			get { return m_KeepOnOnePage; }
			set { m_KeepOnOnePage = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_KeepOnSamePageAsNextRow"/>.
		/// </summary>
		public bool KeepOnSamePageAsNextRow
		{
			get { return m_KeepOnSamePageAsNextRow; }
			set { m_KeepOnSamePageAsNextRow = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_LeftIndent"/>.
		/// </summary>
		public int LeftIndent
		{
			// Expressed in twips, like the other distances in this row.
			get { return m_LeftIndent; }
			set { m_LeftIndent = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_Justification"/>.
		/// </summary>
		public TableJustificationPositions Justification
		{
			get { return m_Justification; }
			set { m_Justification = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_Height"/>.
		/// </summary>
		public int Height
		{
			// Stored as given, with no unit conversion or range check applied here.
			get { return m_Height; }
			set { m_Height = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_PreferredWidth"/>.
		/// </summary>
		public int PreferredWidth
		{
			// Means nothing without PreferredWidthUnit: 2500 is half the table width in
			// PercentageTimesFifty but 2500 twips in Twips.
			get { return m_PreferredWidth; }
			set { m_PreferredWidth = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_PreferredWidthUnit"/>.
		/// </summary>
		public WidthUnits PreferredWidthUnit
		{
			get { return m_PreferredWidthUnit; }
			set { m_PreferredWidthUnit = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_InvisibleFirstCellWidth"/>.
		/// </summary>
		public int InvisibleFirstCellWidth
		{
			// Read it with InvisibleFirstCellWidthUnit; the value and its unit are set apart and
			// are never checked against each other.
			get { return m_InvisibleFirstCellWidth; }
			set { m_InvisibleFirstCellWidth = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_InvisibleFirstCellWidthUnit"/>.
		/// </summary>
		public WidthUnits InvisibleFirstCellWidthUnit
		{
			get { return m_InvisibleFirstCellWidthUnit; }
			set { m_InvisibleFirstCellWidthUnit = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_InvisibleLastCellWidth"/>.
		/// </summary>
		public int InvisibleLastCellWidth
		{
			// Read it with InvisibleLastCellWidthUnit, in the same way as the first cell width.
			get { return m_InvisibleLastCellWidth; }
			set { m_InvisibleLastCellWidth = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_InvisibleLastCellWidthUnit"/>.
		/// </summary>
		public WidthUnits InvisibleLastCellWidthUnit
		{
			get { return m_InvisibleLastCellWidthUnit; }
			set { m_InvisibleLastCellWidthUnit = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_DefaultLeftSpacing"/>.
		/// </summary>
		public int DefaultLeftSpacing
		{
			// A default for the row only; a cell that has its own left spacing takes precedence
			// over this value.
			get { return m_DefaultLeftSpacing; }
			set { m_DefaultLeftSpacing = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_DefaultRightSpacing"/>.
		/// </summary>
		public int DefaultRightSpacing
		{
			get { return m_DefaultRightSpacing; }
			set { m_DefaultRightSpacing = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_DefaultTopSpacing"/>.
		/// </summary>
		public int DefaultTopSpacing
		{
			get { return m_DefaultTopSpacing; }
			set { m_DefaultTopSpacing = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_DefaultBottomSpacing"/>.
		/// </summary>
		public int DefaultBottomSpacing
		{
			get { return m_DefaultBottomSpacing; }
			set { m_DefaultBottomSpacing = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_DefaultFormatting"/>.
		/// </summary>
		public CellFormatting DefaultFormatting
		{
			// Null until it is assigned; the class never creates an instance itself, and the same
			// holds for Shading and Border.
			get { return m_DefaultFormatting; }
			set { m_DefaultFormatting = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_Shading"/>.
		/// </summary>
		public ShadingDefinition Shading
		{
			get { return m_Shading; }
			set { m_Shading = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_Border"/>.
		/// </summary>
		public BorderDefinition Border
		{
			get { return m_Border; }
			set { m_Border = value; }
		}
	}
}
