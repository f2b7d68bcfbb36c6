/*
 * A plain holder for the formatting of one table cell: merge state, span, shading, borders, text
 * direction, vertical alignment, preferred width and internal margins. Every setter stores its
 * value as given, with no checks and no link between related properties. The constructor creates
 * only the shading object. Border, width and margin data stay null until a caller assigns them.
 */
namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	public class CellFormatting
	{
		/// <summary>
		/// Values taken by both HorizontalMerge and VerticalMerge. None is the first member, so a
		/// new CellFormatting reports None for both until set.
		/// </summary>
		public enum CellMergeTypes
		{
			None,
			Restart,
			Continue
		}
			
		public enum CellVerticalTextAlignments
		{
			Auto,
			Top,
			Centre,
			Bottom
		}
			
		public enum TextDirectionOptions
		{
			Default,
			BottomToTopLeftToRight,
			LeftToRightTopToBottom,
			LeftToRightTopToBottomVertical,
			TopToBottomLeftToRightVertical,
			TopToBottomRightToLeft,
			TopToBottomRightToLeftVertical
		}
			
			
		/// <summary>
		/// These flags all start false and are kept apart from the CellMergeTypes properties below.
		/// </summary>
		private bool m_bFitText;		
		private bool m_bNoWrap;			
		private bool m_bMergeHorizontallyWithNextCell;
		private bool m_bMergeHorizontallyWithPreviousCell;
		private bool m_bMergeVerticallyWithNextCell;
		private bool m_bMergeVerticallyWithPreviousCell;

		/// <summary>
		/// This is the only reference field filled by the constructor. The other reference fields
		/// start null.
		/// </summary>
		private ShadingDefinition m_oShadingDef;
		private BorderDefinition m_oBorderDef;
		private TextDirectionOptions m_oTextDirection;
		private CellVerticalTextAlignments m_oVAlignment;
		private CellMergeTypes m_oHorizontalMerge;
		private CellMergeTypes m_oVerticalMerge;
		/// <summary>
		/// Starts at 0. Zero or negative spans are stored as given, because the setter does not
		/// check them.
		/// </summary>
		private short m_iHorizontalSpan;
		private CellWidth m_oCellWidthData;			
		private CellInternalMargins m_oInternalMargins;
		
			

		/// <summary>
		/// Shading starts as a fresh ShadingDefinition, so reading Shading on a new instance gives
		/// a usable object. Border, CellWidthData and InternalMargins are still null here, so
		/// readers must check them for null.
		/// </summary>
		public CellFormatting()
		{
			this.m_oShadingDef = new ShadingDefinition();
		}
			
		public bool FitText
		{
			// U1 makes this bool marshal as a single byte across interop, instead of the default
			// four-byte Win32 BOOL. The same attribute is used on each bool accessor below.
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.m_bFitText;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.m_bFitText = (bool) value;
			}
			
		}
			
		public bool NoWrap
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.m_bNoWrap;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.m_bNoWrap = (bool) value;
			}
			
            }
			
		/// <summary>
		/// Setting this flag does not change HorizontalMerge or the other merge flags. Callers must
		/// keep the flags and the merge types consistent themselves.
		/// </summary>
		public bool MergeHorizontallyWithNextCell
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.m_bMergeHorizontallyWithNextCell;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.m_bMergeHorizontallyWithNextCell = (bool) value;
			}
			
            }
			
		public bool MergeHorizontallyWithPreviousCell
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.m_bMergeHorizontallyWithPreviousCell;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.m_bMergeHorizontallyWithPreviousCell = (bool) value;
			}
			
            }
			
		public bool MergeVerticallyWithNextCell
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.m_bMergeVerticallyWithNextCell;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.m_bMergeVerticallyWithNextCell = (bool) value;
			}
			
            }
			
		public bool MergeVerticallyWithPreviousCell
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.m_bMergeVerticallyWithPreviousCell;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.m_bMergeVerticallyWithPreviousCell = (bool) value;
			}
			
            }
			
		/// <summary>
		/// The setter accepts null, which replaces the default ShadingDefinition created in the
		/// constructor.
		/// </summary>
		public ShadingDefinition Shading
		{
			get
			{
				return this.m_oShadingDef;
			}
			set
			{
				this.m_oShadingDef = value;
			}
		}
			
		public BorderDefinition Border
		{
			get
			{
				return this.m_oBorderDef;
			}
			set
			{
				this.m_oBorderDef = value;
			}
		}
			
		public TextDirectionOptions TextDirection
		{
			get
			{
				return this.m_oTextDirection;
			}
			set
			{
				this.m_oTextDirection = value;
			}
		}
			
		public CellVerticalTextAlignments VAlignment
		{
			get
			{
				return this.m_oVAlignment;
			}
			set
			{
				this.m_oVAlignment = value;
			}
		}
			
		/// <summary>
		/// Stored on its own; HorizontalSpan is not changed when the merge type changes.
		/// </summary>
		public CellMergeTypes HorizontalMerge
		{
			get
			{
				return this.m_oHorizontalMerge;
			}
			set
			{
				this.m_oHorizontalMerge = value;
			}
		}
			
		public CellMergeTypes VerticalMerge
		{
			get
			{
				return this.m_oVerticalMerge;
			}
			set
			{
				this.m_oVerticalMerge = value;
			}
		}
			
		public short HorizontalSpan
		{
			get
			{
				return this.m_iHorizontalSpan;
			}
			set
			{
				this.m_iHorizontalSpan = value;
			}
		}
			
		/// <summary>
		/// Null until assigned, since the constructor leaves it unset.
		/// </summary>
		public CellWidth CellWidthData
		{
			get
			{
				return this.m_oCellWidthData;
			}
			set
			{
				this.m_oCellWidthData = value;
			}
		}
			
		public CellInternalMargins InternalMargins
		{
			get
			{
				return this.m_oInternalMargins;
			}
			set
			{
				this.m_oInternalMargins = value;
			}
		}
	}
}
