using System.Collections.ObjectModel;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for SectionFormatting.
	/// </summary>
	public class SectionFormatting : IApplyable
	{
		/// <summary>
		/// Created empty in the constructor and exposed read-only, so callers fill it in place;
		/// Apply and ApplyDefault never touch it.
		/// </summary>
		private System.Collections.ObjectModel.Collection<ColumnDefinition> m_CustomColumns;
		public enum SectionBreakTypes
		{
			/// <summary>
			/// Break none
			/// </summary>
			None = 0,
			/// <summary>
			/// Section break on column
			/// </summary>
			Column = 1,
			/// <summary>
			/// Section break on page
			/// </summary>
			Page = 2,
			/// <summary>
			/// Section to start on next even page
			/// </summary>
			EvenPage = 3,
			/// <summary>
			/// Section to start on next odd page
			/// </summary>
			OddPage = 4,
		}
		/// <summary>
		/// Specifies how to restart line numbering
		/// </summary>
		public enum LineNumberingRestartTypes
		{
			/// <summary>
			/// Continue numbering where last section ended
			/// and do not restart until the next section
			/// </summary>
			ContinueFromPreviousSection = 0,
			/// <summary>
			/// Restart numbering this section and
			/// continue numbering from there
			/// </summary>
			RestartThisSection = 1,
			/// <summary>
			/// Restart numbers on each page
			/// </summary>
			RestartEachPage = 2,
		}
		/// <summary>
		/// Vertical alignment of the text on the page
		/// </summary>
		public enum TextVerticalAlignments
		{
			Top = 0,
			Bottom = 1,
			Centre = 2,
			Justified = 3,
		}
		/// <summary>
		/// The Asian text rendering style
		/// </summary>
		/// <remarks>ONLY Word 2003</remarks>
		public enum AsianRenderingStyles
		{
			None = 0,
			Horizontal = 1,
			Vertical = 2,
		}
		/// <summary>
		/// Text flow options
		/// </summary>
		public enum TextFlowOptions
		{
			LeftToRightAndTopToBottom = 0,
			TopToBottomAndRightToLeftVertical = 1,
			LeftToRightAndBottomToTop = 2,
			RightToLeftAndTopToBottom = 3,
			LeftToRightAndTopToBottomVertical = 4,
			VerticalWithNonVerticalFont = 5,
		}
		/// <summary>
		/// Text character grid options
		/// </summary>
		public enum CharacterGridOptions
		{
			None = 0,
			CharactersPerLineOnly = 1,
			BothDirections = 2,
		}
		/// <summary>
		/// Defaults to Page from the constructor, not the enum's zero value None.
		/// </summary>
		private SectionBreakTypes m_BreakType;
		public OptionalValue<bool> EndNotesAtSectionEnd;
		public OptionalValue<bool> UnlockedForForms;
		public OptionalValue<bool> LineBetweenColumns;
		public OptionalValue<bool> LeftToRightSection;
		public OptionalValue<bool> SnapTextToCharacterGrid;
		public OptionalValue<int> ColumnCount;
		public OptionalValue<int> SpaceBetweenColumns;
		public OptionalValue<int> LineNumberingStep;
		public OptionalValue<int> LineNumberingIndentFromMargin;
		public OptionalValue<int> StartingLineNumber;
		public OptionalValue<int> PrinterBin;
		public OptionalValue<int> FirstPagePrinterBin;
		/// <summary>
		/// RTF Footnote/Endnote style maps to piParaAuto
		/// </summary>
		public OptionalValue<int> StyleId;
		private NoteStyleInformation m_FootnoteStyle;
		private NoteStyleInformation m_EndnoteStyle;
		private LineNumberingRestartTypes m_LineNumberingRestartType;
		public OptionalValue<int> CharacterSpaceBasement;
		public OptionalValue<int> LineGridPitch;
		private FCSPageInformation m_FCSPageInformation;
		private PageNumberingInformation m_PageNumberingInformation;
		private TextVerticalAlignments m_TextVerticalAlignment;
		/// <summary>
		/// The Asian text rendering style
		/// </summary>
		private AsianRenderingStyles m_AsianRenderingStyle;
		/// <summary>
		/// Text flow options
		/// </summary>
		private TextFlowOptions m_TextFlowOptions;
		/// <summary>
		/// Text character grid options
		/// </summary>
		private CharacterGridOptions m_CharacterGridOptions;
		/// <summary>
		/// User can specify a title page variant header/footer
		/// </summary>
		public OptionalValue<bool> TitlePage;
		/// <summary>
		/// FCSPageInformation is created here so Apply and ApplyDefault always have a page object
		/// to merge into.
		/// </summary>
		public SectionFormatting() 
		{
			BreakType = SectionBreakTypes.Page;
			m_CustomColumns = new System.Collections.ObjectModel.Collection<ColumnDefinition>();
			this.FCSPageInformation = new FCSPageInformation();
		}

		#region IApplyable Members

		/// <summary>
		/// Merges settings from another SectionFormatting; any other type or null is ignored.
		/// BreakType is copied outright, while the OptionalValue fields go through their own Apply.
		/// </summary>
		public override void Apply(IApplyable otherObject)
		{
			SectionFormatting other = otherObject as SectionFormatting;
			if(other != null)
			{
				// BreakType has no "unset" state, so the other section's value always wins, even
				// when it is the Page default.
				BreakType = other.BreakType;
				EndNotesAtSectionEnd.Apply(other.EndNotesAtSectionEnd);
				UnlockedForForms.Apply(other.UnlockedForForms);
				LineBetweenColumns.Apply(other.LineBetweenColumns);
				LeftToRightSection.Apply(other.LeftToRightSection);
				SnapTextToCharacterGrid.Apply(other.SnapTextToCharacterGrid);
				ColumnCount.Apply(other.ColumnCount);
				SpaceBetweenColumns.Apply(other.SpaceBetweenColumns);
				LineNumberingStep.Apply(other.LineNumberingStep);
				LineNumberingIndentFromMargin.Apply(other.LineNumberingIndentFromMargin);
				StartingLineNumber.Apply(other.StartingLineNumber);
				PrinterBin.Apply(other.PrinterBin);
				FirstPagePrinterBin.Apply(other.FirstPagePrinterBin);
				StyleId.Apply(other.StyleId);
				CharacterSpaceBasement.Apply(other.CharacterSpaceBasement);
				LineGridPitch.Apply(other.LineGridPitch);
				TitlePage.Apply(other.TitlePage);
				// The result is assigned back because DoApply returns the object to keep, which
				// may differ from this.FCSPageInformation.
				this.FCSPageInformation= (FCSPageInformation) ApplyableHelper.DoApply(
					this.FCSPageInformation,
					other.FCSPageInformation);
			}
		}

		/// <summary>
		/// Fills unset values from defaults. BreakType, TitlePage, custom columns, note styles,
		/// page numbering and the enum settings are not defaulted here.
		/// </summary>
		public override void ApplyDefault(IApplyable defaultValues)
		{
			SectionFormatting defaults = defaultValues as SectionFormatting;
			if(defaults != null)
			{
				EndNotesAtSectionEnd.ApplyDefault(defaults.EndNotesAtSectionEnd);
				UnlockedForForms.ApplyDefault(defaults.UnlockedForForms);
				LineBetweenColumns.ApplyDefault(defaults.LineBetweenColumns);
				LeftToRightSection.ApplyDefault(defaults.LeftToRightSection);
				SnapTextToCharacterGrid.ApplyDefault(defaults.SnapTextToCharacterGrid);
				ColumnCount.ApplyDefault(defaults.ColumnCount);
				SpaceBetweenColumns.ApplyDefault(defaults.SpaceBetweenColumns);
				LineNumberingStep.ApplyDefault(defaults.LineNumberingStep);
				LineNumberingIndentFromMargin.ApplyDefault(defaults.LineNumberingIndentFromMargin);
				StartingLineNumber.ApplyDefault(defaults.StartingLineNumber);
				PrinterBin.ApplyDefault(defaults.PrinterBin);
				FirstPagePrinterBin.ApplyDefault(defaults.FirstPagePrinterBin);
				StyleId.ApplyDefault(defaults.StyleId);
				CharacterSpaceBasement.ApplyDefault(defaults.CharacterSpaceBasement);
				LineGridPitch.ApplyDefault(defaults.LineGridPitch);
				this.FCSPageInformation= (FCSPageInformation) ApplyableHelper.DoApplyDefault(
					this.FCSPageInformation,
					defaults.FCSPageInformation);
			}
		}

		/// <summary>
		/// Gives a fresh instance with the same constructor defaults: BreakType Page, empty
		/// columns, new page information.
		/// </summary>
		public override IApplyable Construct()
		{
			return new SectionFormatting();
		}

		#endregion

		#region Properties
		public SectionBreakTypes BreakType
		{
			get { return m_BreakType; }
			set { m_BreakType = value; }
		}

		public System.Collections.ObjectModel.Collection<ColumnDefinition> CustomColumns
		{
			get { return m_CustomColumns; }
		}
		public NoteStyleInformation FootnoteStyle
		{
			get { return m_FootnoteStyle; }
			set { m_FootnoteStyle = value; }
		}
		public NoteStyleInformation EndnoteStyle
		{
			get { return m_EndnoteStyle; }
			set { m_EndnoteStyle = value; }
		}

		public LineNumberingRestartTypes LineNumberingRestartType
		{
			get { return m_LineNumberingRestartType; }
			set { m_LineNumberingRestartType = value; }
		}
		public FCSPageInformation FCSPageInformation
		{
			get { return m_FCSPageInformation; }
			set { m_FCSPageInformation = value; }
		}
		public PageNumberingInformation PageNumbering
		{
			get { return m_PageNumberingInformation; }
			set { m_PageNumberingInformation = value; }
		}
		public TextVerticalAlignments TextVerticalAlignment
		{
			get { return m_TextVerticalAlignment; }
			set { m_TextVerticalAlignment = value; }
		}
		public AsianRenderingStyles AsianRendering
		{
			get { return m_AsianRenderingStyle; }
			set { m_AsianRenderingStyle = value; }
		}
		public TextFlowOptions TextFlow
		{
			get { return m_TextFlowOptions; }
			set { m_TextFlowOptions = value; }
		}
		public CharacterGridOptions CharacterGrid
		{
			get { return m_CharacterGridOptions; }
			set { m_CharacterGridOptions = value; }
		}
		#endregion
	}
}
