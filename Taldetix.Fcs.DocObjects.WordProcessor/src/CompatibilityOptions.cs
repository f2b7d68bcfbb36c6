namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Various legacy options to ensure compatibility
    /// </summary>
    public class CompatibilityOptions
    {
        #region Private Members

        /// <summary>
        /// All switches below default to false because they are plain bool fields with no
        /// initialiser. A new instance therefore describes a document with none of these
        /// compatibility behaviours turned on until a reader sets them. Each property marshals its
        /// value as a one-byte U1 bool so it keeps the same size across interop.
        /// </summary>
        private bool dontAddHangingIndentAutoTabStop;
        private bool wrapTrailingSpaces;
        private bool printAllColorsAsBlack;
        private bool dontExtendLineHeightForRaisedLoweredChars;
        /// <summary>
        /// Names starting with Dont invert the sense: true means the behaviour is turned off. Keep
        /// that sense when mapping to or from a document flag, or the meaning flips.
        /// </summary>
        private bool dontBalanceColumns;
        private bool updateQuoteStyleInMailMerge;
        private bool suppressExtraLineSpacingTopOfPage;
        private bool suppressParaSpaceAfterBreak;
        /// <summary>
        /// True combines the borders of adjacent table cells. The default of false leaves each cell
        /// with its own borders.
        /// </summary>
        private bool combineTableBorders;
        private bool transparentMetafileBackground;
        private bool mirrorLeftParaBorderOnFacingPages;
        private bool showBreaksInFrames;
        /// <summary>
        /// This switch and the other WordPerfect ones are independent flags. Setting one does not
        /// set or clear any other.
        /// </summary>
        private bool wordPerfect5LineSpacing;
        private bool substituteFontsBasedOnSize;
        private bool roundFontSizeDown;
        private bool noExtraSpaceBetweenTextRows;
        private bool printBodyFirst;
        /// <summary>
        /// An inverted switch: true stops equivalent SBCS and DBCS characters from being balanced
        /// to the same width.
        /// </summary>
        private bool dontBalanceSbcsDbcsChars;
        private bool expandSpacesOnLinesWithLineBreak;
        /// <summary>
        /// An inverted switch: true turns off this centring of exact-height lines. The property
        /// keeps the spelling Centre, so search for that form.
        /// </summary>
        private bool dontCentreExactHeightLines;
        private bool usePrinterMetricsForLayout;
        private bool smallCapsLikeWord5Mac;
        private bool noExternalLeading;
        private bool noExtraSpaceForUnderline;
        private bool dontUnderlineTrailingSpaces;
        /// <summary>
        /// An inverted switch: true leaves the backslash untranslated.
        /// </summary>
        private bool dontTranslateBackslashToYen;
        private bool wrapLinesLikeWord6;
        /// <summary>
        /// The field and property are spelled Spaceing. Code that looks the member up by name must
        /// use that exact spelling.
        /// </summary>
        private bool suppressExtraLineSpaceingBottomOfPage;
        private bool justifyLikeWordPerfect6;
        private bool spaceWidthLikeWordPerfect5;
        private bool tabStopsLikeWordPerfect6;
        /// <summary>
        /// The field and property are spelled Autshapes. Name-based lookups must match that
        /// spelling.
        /// </summary>
        private bool dontLayoutAutshapesLikeWord97;
        /// <summary>
        /// An inverted switch: true turns off the footnote layout of Word 97 and earlier.
        /// </summary>
        private bool dontLayoutFootnotesLikeWord97AndLower;
        private bool useHtmlParagraphAutoSpacing;
        private bool dontForgetLastTabAlignment;
        /// <summary>
        /// An inverted switch: true stops table rows from being aligned independently.
        /// </summary>
        private bool dontAlignTableRowsIndependently;
        /// <summary>
        /// An inverted switch: true prevents tables from being laid out narrower than the accepted
        /// minimum.
        /// </summary>
        private bool dontLayoutTablesWithRawWidth;
        /// <summary>
        /// An inverted switch: true keeps table rows from being laid out apart.
        /// </summary>
        private bool dontAllowTableRowsLayoutApart;
        private bool useWord95AutoSpacing;
        /// <summary>
        /// An inverted switch: true turns off the Word 97 line breaking for Asian text.
        /// </summary>
        private bool dontUseWord97LineBreakingAsianText;
        /// <summary>
        /// The field and property are spelled UserWord95BordersRules. Name-based lookups must match
        /// that spelling.
        /// </summary>
        private bool userWord95BordersRules;
        /// <summary>
        /// An inverted switch: true stops line height in tables from growing to fit graphics.
        /// </summary>
        private bool dontAdjustLineHeightInTable;
        private bool thaiCompatibleLineBreaking;
        /// <summary>
        /// Unlike the layout switches, this one governs removing date, time and identity data from
        /// annotations and revisions. Only the stored flag lives here.
        /// </summary>
        private bool removePersonalInfo;
        private bool snapTextToGrid;
        /// <summary>
        /// The field and property are spelled Punctiation. Name-based lookups must match that
        /// spelling.
        /// </summary>
        private bool allowHangingPunctiation;
        private bool useAsianLineBreaksWithCharacterGrid;
        /// <summary>
        /// An inverted switch: true keeps wrapped tables from breaking across pages.
        /// </summary>
        private bool dontBreakWrappedTablesAcrossPages;
        private bool enablePunctuationCompressionOption;
        private bool hideWhiteSpaceBetweenPages;
        /// <summary>
        /// The four DontShow switches are independent flags. Turning off markup display does not
        /// clear the comment, insertion or formatting flags.
        /// </summary>
        private bool dontShowMarkupWhileReviewing;
        private bool dontShowCommentsWhileReviewing;
        private bool dontShowInsertionsDeletionsWhileReviewing;
        private bool dontShowFormattingWhileReviewing;
        private bool selectEntireFieldFromFirstLastChar;
        /// <summary>
        /// An inverted switch: true stops autofit tables from extending into the margins.
        /// </summary>
        private bool dontAllowAutofitTablesIntoMargins;
        /// <summary>
        /// True always applies the Word 2003 table style rules. False leaves table styling to the
        /// default rules.
        /// </summary>
        private bool useWord2003TableStyleRules;

        #endregion //Private Members

        #region Properties

        /// <summary>
        /// Gets or sets whether hanging indents cause an automatic tabstop
        /// </summary>
        public bool DontAddHangingIndentAutoTabStop { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontAddHangingIndentAutoTabStop; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontAddHangingIndentAutoTabStop = value; } }

        /// <summary>
        /// Gets or sets whether trailing spaces are wrapped
        /// </summary>
        public bool WrapTrailingSpaces { [return: MarshalAs(UnmanagedType.U1)] get { return this.wrapTrailingSpaces; } [param: MarshalAs(UnmanagedType.U1)] set { this.wrapTrailingSpaces = value; } }

        /// <summary>
        /// Gets or sets whether to print all colours as black
        /// </summary>
        public bool PrintAllColorsAsBlack { [return: MarshalAs(UnmanagedType.U1)] get { return this.printAllColorsAsBlack; } [param: MarshalAs(UnmanagedType.U1)] set { this.printAllColorsAsBlack = value; } }

        /// <summary>
        /// Gets or sets whether to extend the line height for raised or lowered characters
        /// </summary>
        public bool DontExtendLineHeightForRaisedLoweredChars { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontExtendLineHeightForRaisedLoweredChars; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontExtendLineHeightForRaisedLoweredChars = value; } }

        /// <summary>
        /// Gets or sets whether to balance columns
        /// </summary>
        public bool DontBalanceColumns { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontBalanceColumns; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontBalanceColumns = value; } }

        /// <summary>
        /// Gets or sets whether to update quote styles in mail merges
        /// </summary>
        public bool UpdateQuoteStyleInMailMerge { [return: MarshalAs(UnmanagedType.U1)] get { return this.updateQuoteStyleInMailMerge; } [param: MarshalAs(UnmanagedType.U1)] set { this.updateQuoteStyleInMailMerge = value; } }

        /// <summary>
        /// Gets or sets whether to supress extra line spacing at the top of the page
        /// </summary>
        public bool SuppressExtraLineSpacingTopOfPage { [return: MarshalAs(UnmanagedType.U1)] get { return this.suppressExtraLineSpacingTopOfPage; } [param: MarshalAs(UnmanagedType.U1)] set { this.suppressExtraLineSpacingTopOfPage = value; } }

        /// <summary>
        /// Gets or sets whether to suppress the empty paragraph spacing at the bottom of the previous page and the top of the next one
        /// </summary>
        public bool SuppressParaSpaceAfterBreak { [return: MarshalAs(UnmanagedType.U1)] get { return this.suppressParaSpaceAfterBreak; } [param: MarshalAs(UnmanagedType.U1)] set { this.suppressParaSpaceAfterBreak = value; } }

        /// <summary>
        /// Gets or sets whether to combine the borders of table cells
        /// </summary>
        public bool CombineTableBorders { [return: MarshalAs(UnmanagedType.U1)] get { return this.combineTableBorders; } [param: MarshalAs(UnmanagedType.U1)] set { this.combineTableBorders = value; } }

        /// <summary>
        /// Gets or sets whether to render background of imported metafiles transparently
        /// </summary>
        public bool TransparentMetafileBackground { [return: MarshalAs(UnmanagedType.U1)] get { return this.transparentMetafileBackground; } [param: MarshalAs(UnmanagedType.U1)] set { this.transparentMetafileBackground = value; } }

        /// <summary>
        /// Gets or sets whether to mirror the indents of paragraphs with borders of the right side page
        /// </summary>
        public bool MirrorLeftParaBorderOnFacingPages { [return: MarshalAs(UnmanagedType.U1)] get { return this.mirrorLeftParaBorderOnFacingPages; } [param: MarshalAs(UnmanagedType.U1)] set { this.mirrorLeftParaBorderOnFacingPages = value; } }

        /// <summary>
        /// Gets or sets whether to show section breaks in frames
        /// </summary>
        public bool ShowBreaksInFrames { [return: MarshalAs(UnmanagedType.U1)] get { return this.showBreaksInFrames; } [param: MarshalAs(UnmanagedType.U1)] set { this.showBreaksInFrames = value; } }

        /// <summary>
        /// Gets or sets whether to force leading when specifying WP5 line spacing
        /// </summary>
        public bool WordPerfect5LineSpacing { [return: MarshalAs(UnmanagedType.U1)] get { return this.wordPerfect5LineSpacing; } [param: MarshalAs(UnmanagedType.U1)] set { this.wordPerfect5LineSpacing = value; } }

        /// <summary>
        /// Gets or sets whether to substitute fonts based on size
        /// </summary>
        public bool SubstituteFontsBasedOnSize { [return: MarshalAs(UnmanagedType.U1)] get { return this.substituteFontsBasedOnSize; } [param: MarshalAs(UnmanagedType.U1)] set { this.substituteFontsBasedOnSize = value; } }

        /// <summary>
        /// Gets or sets whether to round the font size down to the nearest 0.5 points
        /// </summary>
        public bool RoundFontSizeDown { [return: MarshalAs(UnmanagedType.U1)] get { return this.roundFontSizeDown; } [param: MarshalAs(UnmanagedType.U1)] set { this.roundFontSizeDown = value; } }

        /// <summary>
        /// Gets or sets whether ignore auto spacing between rows of text that was set with "Contextual Spacing"
        /// </summary>
        public bool NoExtraSpaceBetweenTextRows { [return: MarshalAs(UnmanagedType.U1)] get { return this.noExtraSpaceBetweenTextRows; } [param: MarshalAs(UnmanagedType.U1)] set { this.noExtraSpaceBetweenTextRows = value; } }

        /// <summary>
        /// Gets or sets whether to print the body text before the header and footer
        /// </summary>
        public bool PrintBodyFirst { [return: MarshalAs(UnmanagedType.U1)] get { return this.printBodyFirst; } [param: MarshalAs(UnmanagedType.U1)] set { this.printBodyFirst = value; } }

        /// <summary>
        /// Gets or sets whether to balance the equivalent SBCS and DBCS characters to the same width
        /// </summary>
        public bool DontBalanceSbcsDbcsChars { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontBalanceSbcsDbcsChars; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontBalanceSbcsDbcsChars = value; } }

        /// <summary>
        /// Gets or sets whether to expand character spacing when adding a line break
        /// </summary>
        public bool ExpandSpacesOnLinesWithLineBreak { [return: MarshalAs(UnmanagedType.U1)] get { return this.expandSpacesOnLinesWithLineBreak; } [param: MarshalAs(UnmanagedType.U1)] set { this.expandSpacesOnLinesWithLineBreak = value; } }

        /// <summary>
        /// Gets or sets whether to center as if the top and bottom of the line are on whole pixels
        /// </summary>
        public bool DontCentreExactHeightLines { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontCentreExactHeightLines; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontCentreExactHeightLines = value; } }

        /// <summary>
        /// Gets or sets whether to use the printer metrics when laying out the document
        /// </summary>
        public bool UsePrinterMetricsForLayout { [return: MarshalAs(UnmanagedType.U1)] get { return this.usePrinterMetricsForLayout; } [param: MarshalAs(UnmanagedType.U1)] set { this.usePrinterMetricsForLayout = value; } }

        /// <summary>
        /// Gets or sets whether to treat small capitals like capitals on Word 97/ 2003/ XP Mac and earlier
        /// </summary>
        public bool SmallCapsLikeWord5Mac { [return: MarshalAs(UnmanagedType.U1)] get { return this.smallCapsLikeWord5Mac; } [param: MarshalAs(UnmanagedType.U1)] set { this.smallCapsLikeWord5Mac = value; } }

        /// <summary>
        /// Gets or sets whether to ignore the external leading defined by the font
        /// </summary>
        public bool NoExternalLeading { [return: MarshalAs(UnmanagedType.U1)] get { return this.noExternalLeading; } [param: MarshalAs(UnmanagedType.U1)] set { this.noExternalLeading = value; } }

        /// <summary>
        /// Gets or sets whether ignore space below text for the purposes of underlining
        /// </summary>
        public bool NoExtraSpaceForUnderline { [return: MarshalAs(UnmanagedType.U1)] get { return this.noExtraSpaceForUnderline; } [param: MarshalAs(UnmanagedType.U1)] set { this.noExtraSpaceForUnderline = value; } }

        /// <summary>
        /// Gets or sets whether to underline trailing spaces
        /// </summary>
        public bool DontUnderlineTrailingSpaces { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontUnderlineTrailingSpaces; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontUnderlineTrailingSpaces = value; } }

        /// <summary>
        /// Gets or sets whether to use the double byte backslash character for right to left documents
        /// </summary>
        public bool DontTranslateBackslashToYen { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontTranslateBackslashToYen; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontTranslateBackslashToYen = value; } }

        /// <summary>
        /// Gets or sets whether text wrapping for the active lines reflects Word 6.x
        /// </summary>
        public bool WrapLinesLikeWord6 { [return: MarshalAs(UnmanagedType.U1)] get { return this.wrapLinesLikeWord6; } [param: MarshalAs(UnmanagedType.U1)] set { this.wrapLinesLikeWord6 = value; } }

        /// <summary>
        /// Gets or sets whether to supress extra line spacing at the bottom of the page
        /// </summary>
        public bool SuppressExtraLineSpaceingBottomOfPage { [return: MarshalAs(UnmanagedType.U1)] get { return this.suppressExtraLineSpaceingBottomOfPage; } [param: MarshalAs(UnmanagedType.U1)] set { this.suppressExtraLineSpaceingBottomOfPage = value; } }

        /// <summary>
        /// Gets or sets whether paragraphs with negative indents are justified using WP6 rules
        /// </summary>
        public bool JustifyLikeWordPerfect6 { [return: MarshalAs(UnmanagedType.U1)] get { return this.justifyLikeWordPerfect6; } [param: MarshalAs(UnmanagedType.U1)] set { this.justifyLikeWordPerfect6 = value; } }

        /// <summary>
        /// Gets or sets whether to size the space character based on the size of the space character from WordPerfect 5.x
        /// </summary>
        public bool SpaceWidthLikeWordPerfect5 { [return: MarshalAs(UnmanagedType.U1)] get { return this.spaceWidthLikeWordPerfect5; } [param: MarshalAs(UnmanagedType.U1)] set { this.spaceWidthLikeWordPerfect5 = value; } }

        /// <summary>
        /// Gets or sets whether to refer to actual default tabstop when the hanging indent goes further than the current position in the default tabstop
        /// </summary>
        public bool TabStopsLikeWordPerfect6 { [return: MarshalAs(UnmanagedType.U1)] get { return this.tabStopsLikeWordPerfect6; } [param: MarshalAs(UnmanagedType.U1)] set { this.tabStopsLikeWordPerfect6 = value; } }

        /// <summary>
        /// Gets or sets whether to layout text in autoshapes like Word
        /// </summary>
        public bool DontLayoutAutshapesLikeWord97 { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontLayoutAutshapesLikeWord97; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontLayoutAutshapesLikeWord97 = value; } }

        /// <summary>
        /// Gets or sets whether to layout the footnotes like Word 97/ 2003 / XP and earlier
        /// </summary>
        public bool DontLayoutFootnotesLikeWord97AndLower { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontLayoutFootnotesLikeWord97AndLower; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontLayoutFootnotesLikeWord97AndLower = value; } }

        /// <summary>
        /// Gets or sets whether to use the autospacing rules for both DBCS and non DBCS languages
        /// </summary>
        public bool UseHtmlParagraphAutoSpacing { [return: MarshalAs(UnmanagedType.U1)] get { return this.useHtmlParagraphAutoSpacing; } [param: MarshalAs(UnmanagedType.U1)] set { this.useHtmlParagraphAutoSpacing = value; } }

        /// <summary>
        /// Gets or sets whether to have backward compatible layout for the last tab
        /// </summary>
        public bool DontForgetLastTabAlignment { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontForgetLastTabAlignment; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontForgetLastTabAlignment = value; } }

        /// <summary>
        /// Gets or sets whether to align the contents of the table rows separately
        /// </summary>
        public bool DontAlignTableRowsIndependently { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontAlignTableRowsIndependently; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontAlignTableRowsIndependently = value; } }

        /// <summary>
        /// Gets or sets whether to layout the table with a width smaller than minimum accepted.
        /// </summary>
        public bool DontLayoutTablesWithRawWidth { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontLayoutTablesWithRawWidth; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontLayoutTablesWithRawWidth = value; } }

        /// <summary>
        /// Gets or sets whether to have table rows only break across page boundaries
        /// </summary>
        public bool DontAllowTableRowsLayoutApart { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontAllowTableRowsLayoutApart; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontAllowTableRowsLayoutApart = value; } }

        /// <summary>
        /// Gets or sets whether to apply Word 97 auto space rules to Latin text
        /// </summary>
        public bool UseWord95AutoSpacing { [return: MarshalAs(UnmanagedType.U1)] get { return this.useWord95AutoSpacing; } [param: MarshalAs(UnmanagedType.U1)] set { this.useWord95AutoSpacing = value; } }

        /// <summary>
        /// Gets or sets where to change Word 97 line breaks for Asian text to break to the outside margins
        /// </summary>
        public bool DontUseWord97LineBreakingAsianText { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontUseWord97LineBreakingAsianText; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontUseWord97LineBreakingAsianText = value; } }

        /// <summary>
        /// Gets or sets whether to use Word 97 rules for determining what borders to display around paragraphs
        /// </summary>
        public bool UserWord95BordersRules { [return: MarshalAs(UnmanagedType.U1)] get { return this.userWord95BordersRules; } [param: MarshalAs(UnmanagedType.U1)] set { this.userWord95BordersRules = value; } }

        /// <summary>
        /// Gets or sets whether to adjust line height in tables to allow room for graphics that exceed line height
        /// </summary>
        public bool DontAdjustLineHeightInTable { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontAdjustLineHeightInTable; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontAdjustLineHeightInTable = value; } }

        /// <summary>
        /// Gets or sets whether over flow punctuation marks hanging in the margins stay within the column width boundaries
        /// </summary>
        public bool ThaiCompatibleLineBreaking { [return: MarshalAs(UnmanagedType.U1)] get { return this.thaiCompatibleLineBreaking; } [param: MarshalAs(UnmanagedType.U1)] set { this.thaiCompatibleLineBreaking = value; } }

        /// <summary>
        /// Gets or sets whether to remove date, time and identity information from annotations, revision marks and version marks
        /// </summary>
        public bool RemovePersonalInfo { [return: MarshalAs(UnmanagedType.U1)] get { return this.removePersonalInfo; } [param: MarshalAs(UnmanagedType.U1)] set { this.removePersonalInfo = value; } }

        /// <summary>
        /// Gets or sets whether to align the text to the document grid
        /// </summary>
        public bool SnapTextToGrid { [return: MarshalAs(UnmanagedType.U1)] get { return this.snapTextToGrid; } [param: MarshalAs(UnmanagedType.U1)] set { this.snapTextToGrid = value; } }

        /// <summary>
        /// Gets or sets whether to format with hanging punctuation.
        /// </summary>
        public bool AllowHangingPunctiation { [return: MarshalAs(UnmanagedType.U1)] get { return this.allowHangingPunctiation; } [param: MarshalAs(UnmanagedType.U1)] set { this.allowHangingPunctiation = value; } }

        /// <summary>
        /// Gets or sets whether line wrap uses the standard Asian line breaking rules when there is a document grid
        /// </summary>
        public bool UseAsianLineBreaksWithCharacterGrid { [return: MarshalAs(UnmanagedType.U1)] get { return this.useAsianLineBreaksWithCharacterGrid; } [param: MarshalAs(UnmanagedType.U1)] set { this.useAsianLineBreaksWithCharacterGrid = value; } }

        /// <summary>
        /// Gets or sets whether to allow table rows include contiguous text before they start if they wrap
        /// </summary>
        public bool DontBreakWrappedTablesAcrossPages { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontBreakWrappedTablesAcrossPages; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontBreakWrappedTablesAcrossPages = value; } }

        /// <summary>
        /// Gets or sets whether to allow DBCS characters followed by "." and "," on a line to combine with the SBSC text
        /// </summary>
        public bool EnablePunctuationCompressionOption { [return: MarshalAs(UnmanagedType.U1)] get { return this.enablePunctuationCompressionOption; } [param: MarshalAs(UnmanagedType.U1)] set { this.enablePunctuationCompressionOption = value; } }

        /// <summary>
        /// Gets or sets whether to hide the white space at the top and bottom of all pages in Print Layout view
        /// </summary>
        public bool HideWhiteSpaceBetweenPages { [return: MarshalAs(UnmanagedType.U1)] get { return this.hideWhiteSpaceBetweenPages; } [param: MarshalAs(UnmanagedType.U1)] set { this.hideWhiteSpaceBetweenPages = value; } }

        /// <summary>
        /// Gets or sets whether to disable previewing revision marks inside the editor for this document
        /// </summary>
        public bool DontShowMarkupWhileReviewing { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontShowMarkupWhileReviewing; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontShowMarkupWhileReviewing = value; } }

        /// <summary>
        /// Gets or sets whether to disable previewing comment marks inside the editor for this document
        /// </summary>
        public bool DontShowCommentsWhileReviewing { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontShowCommentsWhileReviewing; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontShowCommentsWhileReviewing = value; } }

        /// <summary>
        /// Gets or sets whether to disable previewing revision markings for inserted and deleted comments inside the editor for this document
        /// </summary>
        public bool DontShowInsertionsDeletionsWhileReviewing { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontShowInsertionsDeletionsWhileReviewing; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontShowInsertionsDeletionsWhileReviewing = value; } }

        /// <summary>
        /// Gets or sets whether to disable previewing revision marks for text formatting inside the editor for this document
        /// </summary>
        public bool DontShowFormattingWhileReviewing { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontShowFormattingWhileReviewing; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontShowFormattingWhileReviewing = value; } }

        /// <summary>
        /// Gets or sets Whether to select fields when a selection starts on the first character of a field, and ends on it's last.
        /// </summary>
        public bool SelectEntireFieldFromFirstLastChar { [return: MarshalAs(UnmanagedType.U1)] get { return this.selectEntireFieldFromFirstLastChar; } [param: MarshalAs(UnmanagedType.U1)] set { this.selectEntireFieldFromFirstLastChar = value; } }

        /// <summary>
        /// Gets or sets whether to disallow tables from expanding beyond the margins of a page.
        /// </summary>
        public bool DontAllowAutofitTablesIntoMargins { [return: MarshalAs(UnmanagedType.U1)] get { return this.dontAllowAutofitTablesIntoMargins; } [param: MarshalAs(UnmanagedType.U1)] set { this.dontAllowAutofitTablesIntoMargins = value; } }

        /// <summary>
        /// Gets or sets whether to always use the Word 2003 table style rules when rendering this document.
        /// </summary>
        public bool UseWord2003TableStyleRules { [return: MarshalAs(UnmanagedType.U1)] get { return this.useWord2003TableStyleRules; } [param: MarshalAs(UnmanagedType.U1)] set { this.useWord2003TableStyleRules = value; } }

        #endregion //Properties
    }
}
