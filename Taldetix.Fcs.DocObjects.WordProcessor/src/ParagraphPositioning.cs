namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Paragraph Positioning
	/// </summary>
	public class ParagraphPositioning : Positioning
	{
		#region Public Enums

		/// <summary>
		/// Drop Cap Positions
		/// </summary>
		public enum DropCapPositions
		{
			/// <summary>
			/// Normal drop cap. 
			/// </summary>
			InText,
			/// <summary>
			/// 'In margin' drop cap letter.
			/// </summary>
			InMargin
		}


		/// <summary>
		/// Text Flow Options
		/// </summary>
		public enum TextFlowOptions
		{
			/// <summary>
			/// Left to right and top to bottom text flow.
			/// </summary>
			LeftToRightAndTopToBottom,		
			/// <summary>
			/// Right to left and top to bottom text flow.
			/// </summary>
			RightToLeftAndTopToBottom, 
			/// <summary>
			/// Left to right and bottom to top text flow.
			/// </summary>
			LeftToRightAndBottomToTop,
			/// <summary>
			/// Left to right and top to bottom vertical text flow.
			/// </summary>
			LeftToRightAndTopToBottomVertical,		
			/// <summary>
			/// Top to bottom and right to left vertical text flow.
			/// </summary>
			TopToBottomAndRightToLeftVertical		
		}

		#endregion


		/// <summary>
		/// All frame values start at zero or false; no setter validates its value.
		/// </summary>
		private bool m_bLockAnchor;
		private bool m_bAllowOverlap;
		/// <summary>
		/// Twips per the property summary; zero until set.
		/// </summary>
		private int m_iFrameWidth;
		private int m_iFrameHeight;
		/// <summary>
		/// Zero until set; DropCapPlacement defaults to InText whatever this value is.
		/// </summary>
		private int m_iDropCapHeight;
		private DropCapPositions m_DropCapPlacement;
		private bool m_bNowrap;
		private bool m_bOverlay;
		/// <summary>
		/// In twips, as the property summary states.
		/// </summary>
		private int m_iDistanceFromMainText;
		private int m_iXDistanceFromFrame; //x distance in horizontal frame(advanced frame properties)
		private int m_iYDistanceFromFrame; //y distance in vertical frame(advanced frame properties)
		/// <summary>
		/// Defaults to LeftToRightAndTopToBottom until set.
		/// </summary>
		private TextFlowOptions m_TextFlow;


		/// <summary>
		/// Gets or sets the "Lock Anchor" property which keep the anchor 
		/// paragraph to the same page as the paragraph containing this frame.
		/// </summary>
		public bool LockAnchor
		{
			get
			{
				return m_bLockAnchor;
			}
			set
			{
				m_bLockAnchor = value;
			}
		}


		/// <summary>
		/// Gets or sets the "Allow Overlap" property which this frame can overlap with other frames.
		/// </summary>
		public bool AllowOverlap
		{
			get
			{
				return m_bAllowOverlap;
			}
			set
			{
				m_bAllowOverlap = value;
			}
		}


		/// <summary>
		/// Gets or sets the horizonatal size of this frame in twips.
		/// </summary>
		public int FrameWidth
		{
			get
			{
				return m_iFrameWidth;
			}
			set
			{
				m_iFrameWidth = value;
			}
		}


		/// <summary>
		/// Gets or sets the vertical size of this frame in twips.
		/// </summary>
		public int FrameHeight
		{
			get
			{
				return m_iFrameHeight;
			}
			set
			{
				m_iFrameHeight = value;
			}
		}


		/// <summary>
		/// Gets or sets drop Cap height.
		/// </summary>
		public int DropCapHeight
		{
			get
			{
				return m_iDropCapHeight;
			}
			set
			{
				m_iDropCapHeight = value;
			}
		}


		/// <summary>
		/// Gets or sets the Drop cap placement position.
		/// Normal/In Margin.
		/// </summary>
		public DropCapPositions DropCapPlacement
		{
			get
			{
				return m_DropCapPlacement;
			}
			set
			{
				m_DropCapPlacement = value;
			}
		}


		/// <summary>
		/// Gets or sets the "Nowrap" property which text can not wrap
		/// around this paragraph.
		/// </summary>
		public bool Nowrap
		{
			get
			{
				return m_bNowrap;
			}
			set
			{
				m_bNowrap = value;
			}
		}


		/// <summary>
		/// Gets or sets the "Overlay" property which this paragraph will overlay with other paragraphs.
		/// </summary>
		public bool Overlay
		{
			get
			{
				return m_bOverlay;
			}
			set
			{
				m_bOverlay = value;
			}
		}


		/// <summary>
		/// Gets or sets the vertical distance to maintain between the top
		/// and bottom frame and the main text in twips.
		/// </summary>
		public int DistanceFromMainText
		{
			get
			{
				return m_iDistanceFromMainText;
			}
			set
			{
				m_iDistanceFromMainText = value;
			}
		}


		/// <summary>
		/// Gets or sets the horizontal distance to maintain between the left and
		/// right side frames and the main text in twips.
		/// </summary>
		public int XDistanceFromFrame
		{
			get
			{
				return m_iXDistanceFromFrame;
			}
			set
			{
				m_iXDistanceFromFrame = value;
			}
		}


		/// <summary>
		/// Gets or sets the vertical distance to maintain between the top
		/// and bottom frame and the main text in twips.
		/// </summary>
		public int YDistanceFromFrame
		{
			get
			{
				return m_iYDistanceFromFrame;
			}
			set
			{
				m_iYDistanceFromFrame = value;
			}
		}


		/// <summary>
		/// Gets or sets Text flow options.
		/// </summary>
		public TextFlowOptions TextFlow
		{
			get
			{
				return m_TextFlow;
			}
			set
			{
				m_TextFlow = value;
			}
		}
	}
}
