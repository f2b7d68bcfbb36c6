namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Positioning
	/// </summary>
	public class Positioning
	{
		#region Public Enums

		/// <summary>
		/// Horizontal Alignments
		/// </summary>
		public enum HorizontalAlignments
		{
			/// <summary>
			/// Positioned by distance.
			/// </summary>
			Distance,
			/// <summary>
			/// Centered.
			/// </summary>
			Centre,
			/// <summary>
			/// Inside.
			/// </summary>
			Inside,
			/// <summary>
			/// Outside.
			/// </summary>
			Outside,
			/// <summary>
			/// Right aligned.
			/// </summary>
			Right,
			/// <summary>
			/// Left aligned.
			/// </summary>
			Left
		}


		/// <summary>
		/// Horizontal References
		/// </summary>
		public enum HorizontalReferences
		{
			/// <summary>
			/// Relative to the margin.
			/// </summary>
			Margin,
			/// <summary>
			/// Relative to the page.
			/// </summary>
			Page,
			/// <summary>
			/// Relative to the column.
			/// </summary>
			Column
		}


		/// <summary>
		/// Vertical Alignments
		/// </summary>
		public enum VerticalAlignments
		{
			/// <summary>
			/// Positioned by distance.
			/// </summary>
			Distance,
			/// <summary>
			/// Inline.
			/// </summary>
			Inline,
			/// <summary>
			/// Top aligned.
			/// </summary>
			Top,
			/// <summary>
			/// Centered.
			/// </summary>
			Centre,
			/// <summary>
			/// Bottom aligned.
			/// </summary>
			Bottom,
			/// <summary>
			/// Inside.
			/// </summary>
			Inside,
			/// <summary>
			/// Outside.
			/// </summary>
			Outside
		}


		/// <summary>
		/// Vertical References
		/// </summary>
		public enum VerticalReferences
		{
			/// <summary>
			/// Relative to the margin.
			/// </summary>
			Margin,
			/// <summary>
			/// Relative to the page.
			/// </summary>
			Page,
			/// <summary>
			/// Relative to the paragraph.
			/// </summary>
			Paragraph
		}

		#endregion


		/// <summary>
		/// Defaults to Margin, the first member, until set.
		/// </summary>
		private HorizontalReferences m_HorizontalReferencePoint;
		/// <summary>
		/// A distance is only meaningful with the Distance alignment, but nothing here ties them
		/// together.
		/// </summary>
		private int m_iHorizontalDistance;
		/// <summary>
		/// Defaults to Distance, so an unset position is placed by HorizontalDistance.
		/// </summary>
		private HorizontalAlignments m_HorizontalAlignment;
		/// <summary>
		/// Defaults to Margin until set.
		/// </summary>
		private VerticalReferences m_VerticalReferencePoint;
		private int m_iVerticalDistance;
		/// <summary>
		/// Defaults to Distance, so an unset position is placed by VerticalDistance.
		/// </summary>
		private VerticalAlignments m_VerticalAlignment;


		/// <summary>
		/// Gets or sets the horizontal reference point.
		/// </summary>
		public HorizontalReferences HorizontalReferencePoint
		{
			get
			{
				return m_HorizontalReferencePoint;
			}
			set
			{
				m_HorizontalReferencePoint = value;
			}
		}


		/// <summary>
		/// Gets or sets the horizontal distance.
		/// </summary>
		public int HorizontalDistance
		{
			get
			{
				return m_iHorizontalDistance;
			}
			set
			{
				m_iHorizontalDistance = value;
			}
		}


		/// <summary>
		/// Gets or sets the horizontal alignment.
		/// </summary>
		public HorizontalAlignments HorizontalAlignment
		{
			get
			{
				return m_HorizontalAlignment;
			}
			set
			{
				m_HorizontalAlignment = value;
			}
		}


		/// <summary>
		/// Gets or sets the vertical reference point.
		/// </summary>
		public VerticalReferences VerticalReferencePoint
		{
			get
			{
				return m_VerticalReferencePoint;
			}
			set
			{
				m_VerticalReferencePoint = value;
			}
		}


		/// <summary>
		/// Gets or sets the vertical distance.
		/// </summary>
		public int VerticalDistance
		{
			get
			{
				return m_iVerticalDistance;
			}
			set
			{
				m_iVerticalDistance = value;
			}
		}


		/// <summary>
		/// Gets or sets the vertical alignment.
		/// </summary>
		public VerticalAlignments VerticalAlignment
		{
			get
			{
				return m_VerticalAlignment;
			}
			set
			{
				m_VerticalAlignment = value;
			}
		}
	}
}
