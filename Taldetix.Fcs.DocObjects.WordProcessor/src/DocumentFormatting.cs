using Taldetix.Fcs.Base;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// PROVIDES BASIC DOCUMENT FORMATTING INFORMATION.
	/// 
	/// Intended for documents internal to Word and, secondarily, WordBasic 
	/// macros.
	/// 
	/// Single DocumentFormatting element that provides a repository for 
	/// document level formatting options: printer options, window settings, 
	/// rendering stats, etc. This element is not for properties of sections, 
	/// columns, footnotes, endnotes, default character and paragraph properties 
	/// for the document, or document properties.
	/// </summary>
	public class DocumentFormatting : ContentElement
	{
		#region Constructors
		/// <summary>
		/// Parameterless constructor. Performs all initialisation.
		/// </summary>
		public DocumentFormatting() : base(DocElementTypes.WPdocumentFormatting) {
            // 720 is in twips, so the default tab stop is every half inch (720 / 1440 = 0.5 in).
            DefaultTabWidth = 720;
            // -1 leaves the hot zone unset, so the consumer's own default applies rather than a
            // zero-width zone.
            HyphenationHotZone = -1;
            // setting to unlimited as in Word 2000 word doesn't format the document
            // correctly when it does not make the maximum allowed consecutive
            // hyphens
            HyphenationMaxConsecutiveLines = -1;
            // Only AutoHyphenate turns hyphenation on; this flag just says capitalised words take
            // part once it is on.
            HyphenateCapitalizedWords = true;
            AutoHyphenate = false;
            // Line numbering counts from 1 by default; sections and page numberings may restart or
            // change it later.
            StartingLineNumber = 1;
            UseFractionalCharacterWidths = false;
            MakeBackup = false;
            DefaultFormatIsRtf = false;
            PSOver = false;
            DocumentIsTemplate = false;
            // -1 means no language was given, so the reader's default language applies.
            DefaultLanguage = -1; // default
            DefaultFarEasternLanguage = -1; // default
            WasPlainText = false;
            WasHtml = false;
            HorizontalRendering = false;
            VerticalRendering = false;
            // Zoom is a percentage; 100 shows the document at actual size.
            DefaultZoom = 100;
            DocumentProtectedForForms = false;
            // Protection flags all start off, so a new document can be edited until a reader sets
            // them.
            DocumentAllProtected = false;
            ShadeForms = false;
            FormControlSelected = false;
            PrintFormDataOnly = false;
            MarkRevisions = false;
            RevisionMarkingLockedOn = false;
            // Documents are left-to-right unless the source says otherwise; Word and TextRendering
            // flags start false.
            LeftToRightDoc = true;
		}
		#endregion
		#region Enumerations

		/// <summary>
		/// Values are fixed integers so they map straight to the stored auto-format type codes.
		/// </summary>
		public enum AutoFormatDocumentTypes
		{
			General = 0,
			Letter = 1,
			Email = 2
		}

		/// <summary>
		/// The placement of revision bars to show where changes are.
		/// </summary>
		public enum RevisionBarLocations
		{
			/// <summary>
			/// None (0) is the unset state, distinct from NoRevisionBars (1), which explicitly asks
			/// for no bars.
			/// </summary>
			None = 0,
			NoRevisionBars = 1,
			LeftMargin = 2,
			RightMargin = 3,
			Outside = 4
		}

		public enum RevisionMarkingStyles
		{
			/// <summary>
			/// None (0) means unset; DoNotShow (1) is an explicit choice to hide revision marks.
			/// </summary>
			None = 0,
			DoNotShow = 1,
			Bold = 2,
			Italic = 3,
			Underline = 4,
			DoubleUnderline = 5
		}

		/// <summary>
		/// None (0) is the unset default for a new instance, since the constructor never sets
		/// DefaultView.
		/// </summary>
		public enum ViewKinds
		{
			None = 0,
			PageLayout = 1,
			Outline = 2,
			MasterDocument = 3,
			Unknown = 4,
			WebLayout = 5
		}

		/// <summary>
		/// ZoomKind defaults to None, meaning DefaultZoom's percentage applies instead of a fitted
		/// zoom.
		/// </summary>
		public enum ZoomKinds
		{
			None = 0,
			FullPage = 1,
			BestFit = 2
		}
		#endregion
		#region Properties
		/// <summary>
		/// Measured in twips; 720 is half an inch.
		/// </summary>
		public int DefaultTabWidth { get; set; }
		/// <summary>
		/// zero-based left offset for hyphenation zone
		/// </summary>
		public int HyphenationHotZone { get; set; }
		/// <summary>
		/// maximum number of consecutive lines that can end with hyphens before
		/// line breaking is required
		/// = -1 if no maximum
		/// </summary>
		public int HyphenationMaxConsecutiveLines { get; set; }
		/// <summary>
		/// U1 marshals each bool as one byte instead of the four-byte Win32 BOOL, so native layouts
		/// line up.
		/// </summary>
		[field: MarshalAs(UnmanagedType.U1)]
		public bool HyphenateCapitalizedWords { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool AutoHyphenate { get; set; }
		/// <summary>
		/// default numbering for text beginning on the first page. May be changed
		/// by Sections (restart of numbers) and PageNumberings (change of start
		/// number). Has no effect on page number fields, which count from 1.
		/// </summary>
		public int StartingLineNumber { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool UseFractionalCharacterWidths { get; set; }
		/// <summary>
		/// build-up string that allows tracking of where in a document chain the
		/// doc is.
		/// </summary>
		public string NextFile { get; set; }
		/// <summary>
		/// Name of template attached to document. add <see cref="DocumentVariable"/>
		/// "copyFirstSectionProperties"->"yes" if resulting document is to take
		/// on any <see cref="Section"/> properties exactly as they appear in this document.
		/// </summary>
		public string TemplateFile { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool MakeBackup { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool DefaultFormatIsRtf { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool PSOver { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool DocumentIsTemplate { get; set; }
		public int DefaultLanguage { get; set; }
		/// <summary>
		/// -1 is used for "no language given", as with DefaultLanguage.
		/// </summary>
		public int DefaultFarEasternLanguage { get; set; }
		/// <summary>
        /// Window title of editing window hosting this document.
		/// </summary>
		public string WindowCaption { get; set; }
		public AutoFormatDocumentTypes AutoFormatDocumentType { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool WasPlainText { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool WasHtml { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool HorizontalRendering { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool VerticalRendering { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool CompressingJustification { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool ExpandingJustification { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool LinesBasedOnGrid { get; set; }
		public ViewKinds DefaultView { get; set; }
		/// <summary>
		/// A percentage of actual size, such as 100 or 150.
		/// </summary>
		public int DefaultZoom { get; set; }
		public ZoomKinds ZoomKind { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool ShowBackgroundShapesInPageLayout { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool AutoUpdateStylesFromTemplate { get; set; }
        /// <summary>
        /// Null until set; the constructor creates no note styles or page layout.
        /// </summary>
        public NoteStyleInformation FootnoteStyle { get; set; }
        public NoteStyleInformation EndnoteStyle { get; set; }
		public FCSPageInformation DefaultPageLayout { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool DocumentProtectedForForms { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool DocumentAllProtected { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool ShadeForms { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool FormControlSelected { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool PrintFormDataOnly { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool MarkRevisions { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool RevisionMarkingLockedOn { get; set; }
		public RevisionMarkingStyles RevisionMarkingStyle { get; set; }
		public RevisionBarLocations RevisionBarLocation { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool ReadOnly { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool CommentOnly { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool StylesLocked { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool EnforcingStyleLock { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool AutoFormatAllowedToOverrideStyleLock { get; set; }
		/// <summary>
		/// Stored as a number, not a name; 0 is the value when none was read.
		/// </summary>
		public int DefaultTableStyle { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool LeftToRightDoc { get; set; }
		public string ClickAndTypeStyle { get; set; }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool StrictKinsukoCharacterSet { get; set; }
		/// <summary>
		/// Never set by the constructor, so it reads 0 until a reader fills it in.
		/// </summary>
		public int CustomizedKinsukoLanguageId { get; set; }
		/// <summary>
		/// Collection of characters for Kinsoku processing that this document
		/// assumes is in effect at the time the document was originally saved.
		/// </summary>
		public Collection<char> FollowingKinsukoCharacters {
            // Read-only, so callers fill the one collection made with the object and never replace
            // it.
            get { return m_FollowingKinsukoCharacters;}
        }
		/// <summary>
		/// Collection of characters for Kinsoku processing that this document
		/// assumes is in effect at the time the document was originally saved.
		/// </summary>
        public Collection<char> LeadingKinsukoCharacters {
            // Like the following set, this list starts empty and is changed in place.
            get { return m_LeadingKinsukoCharacters;}
        }
		[field: MarshalAs(UnmanagedType.U1)]
		public bool AsianTypographOnlyKernLatinText { get; set; }
        /// <summary>
        /// Gets or sets the drawing grid horizontal spacing.
        /// </summary>
        /// <remarks>
        /// Word 2007 drawing grid setting for the horizontal grid spacing, allows users to specify measurement units,
        /// Twips = 18, CMs = 22, Points = 17, Mms = 20
        /// The interval between the horizontal gridlines of the drawing grid
        /// </remarks>
        /// <value>The drawing grid horizontal spacing.</value>
        public int DrawingGridHorizontalSpacing { get; set; }
        /// <summary>
        /// Gets or sets the drawing grid vertical spacing.
        /// </summary>
        /// <remarks>
        /// Word 2007 drawing grid setting for the vertical  grid spacing, allows users to specify measurement units,
        /// The interval between the vertical gridlines of the drawing grid.
        /// Twips = 18, CMs = 22,  Points = 17, Mms = 20
        /// </remarks>
        /// <value>The drawing grid vertical spacing.</value>
        public int DrawingGridVerticalSpacing { get; set; }
        /// <summary>
        /// Gets or sets the drawing grid horizontal origin.
        /// </summary>
        /// <remarks>
        /// The distance from the left edge of the page to the left edge of the drawing grid.
        /// </remarks>
        /// <value>The drawing grid horizontal origin.</value>
        public int DrawingGridHorizontalOrigin { get; set; }
        /// <summary>
        /// Gets or sets the drawing grid vertical origin.
        /// </summary>
        /// <remarks>
        /// The distance from the top edge of the page to the top edge of the drawing grid.
        /// </remarks>
        /// <value>The drawing grid vertical origin.</value>
        public int DrawingGridVerticalOrigin { get; set; }
        /// <summary>
        /// Gets or sets the show nth horizontal gridline.
        /// </summary>
        /// <value>The show nth horizontal gridline.</value>
        public int ShowNthHorizontalGridline { get; set; }
        /// <summary>
        /// Gets or sets the show nth vertical gridline.
        /// </summary>
        /// <remarks>
        ///http://help.papertrell.com/wordml/H2_US_WORD_10BF7.html.
        /// </remarks>
        /// <value>The show nth vertical gridline.</value>
        public int ShowNthVerticalGridline { get; set; }
        /// <summary>
        /// Gets or sets the snap to drawing grid.
        /// </summary>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/aa526272(office.11).aspx.
        /// </remarks>
        /// <value>The snap to drawing grid.</value>
        [field: MarshalAs(UnmanagedType.U1)]
        public bool SnapToDrawingGrid { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [drawing grid follows margins].
        /// </summary>
        /// <value><c>true</c> if [drawing grid follows margins]; otherwise, <c>false</c>.</value>
        [field: MarshalAs(UnmanagedType.U1)]
        public bool DrawingGridFollowsMargins { get; set; }

		/// <summary>
		/// Compatibility options set in the document (for opening in older Word versions) 
		/// </summary>
		/// <value>The compatibility options.</value>
		public CompatibilityOptions CompatibilityOptions
		{
			// No copy is made and null is allowed; the value is null until something assigns it.
			get
			{
				return m_compatibilityOptions;
			}
			set
			{
				m_compatibilityOptions = value;
			}
		}
		#endregion
        #region Instance members
		private CompatibilityOptions m_compatibilityOptions;
		/// <summary>
		/// Both kinsoku lists are created here, so they are never null, even before a reader adds
		/// characters.
		/// </summary>
		private Collection<char> m_FollowingKinsukoCharacters = new Collection<char>();
        private Collection<char> m_LeadingKinsukoCharacters = new Collection<char>();
		#endregion
	}
}
