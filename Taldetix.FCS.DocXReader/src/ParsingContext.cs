using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocXReader.Packaging;
using System;
using System.Collections.Generic;

namespace Taldetix.Fcs.DocXReader
{
	/// <summary>
	/// This class provides access to the Document specific context during parsing
	/// </summary>
    public sealed class ParsingContext : IDisposable
    {

        #region Private data

        bool m_bInsidePNode = false;
        bool m_bInsideRNode = false;
        bool m_bInsidePprNode = false;
        bool m_bInsidePictNode = false;
        bool m_bInsidepPrChange = false;
        bool m_bInsiderPrChange = false;
        bool m_bHaveStackedPProperties = false;
        bool m_bHaveStackedRProperties = false;
        bool m_bHaveSectionProperties = false;
        bool m_bParsingBody = false;
        int m_iTableDepth = 0;
		StyleSheet m_styleSheet = null;
		ThemeTable m_themeTable = null;
		ListInformation m_listInformation = null;
		FontTable m_fontTable = null;
        XmlReader m_reader = null;
        PartInfo m_sourcePart;
        string m_cachedWordMLPrefix = null;

        internal FCSFormatting m_DocumentDefaultFormatting = null;
        List<Style> m_listSTylesWithForwardBasedOnReferences = new List<Style>();

        internal FCSFormatting m_CurrentFCSFormatting = new FCSFormatting();

        internal TableProperties m_CurrentTableProperties = new TableProperties();

        Stack<TableStyleData> m_tableStyleNames = new Stack<TableStyleData>();

        internal SectionFormatting m_SectionFormattingFromLastParagraph = null;

        // Bookmark names by id: a bookmark end carries only the id of its start.
        internal Dictionary<string, string> m_BookmarkNamesById = new Dictionary<string, string>();
        ParserProvider m_relatedParserProvider;

        internal struct TableStyleData
        {
            public int count;
            public string styleName;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ParsingContext()
        {
            m_relatedParserProvider = new ParserProvider(this);
        }

        /// <summary>
        /// Duplicate a ParsingContext so that a new child xml tree can be parsed
        /// </summary>
        /// <returns>The new parsing context</returns>
        public ParsingContext Duplicate()
        {
            //Create a new one on the assumption we are at parse level 0
            ParsingContext newContext = new ParsingContext();
            // Builds a fresh stylesheet and theme first; these are then replaced below by the
            // parent's tables, so the child shares rather than copies them.
            newContext.SetDefaultStartContext();

            //Assign the resolution tables from the old context
            newContext.ListInformation = this.ListInformation;
            newContext.FontTable = this.FontTable;
            newContext.StyleSheet = this.StyleSheet;
            newContext.ThemeTable = this.ThemeTable;
            newContext.ParsingBody = this.ParsingBody;

            // Must be assigned before SetDocumentDefaultContext, which applies the Normal style
            // onto this object and would fail on null when Normal exists.
            newContext.m_DocumentDefaultFormatting = this.m_DocumentDefaultFormatting;
            // The default formatting object is shared with the parent, so applying Normal here
            // also changes the parent's defaults.
            newContext.SetDocumentDefaultContext();


            return newContext;
        }

        #region Public Members

        /// <summary>
        /// Return the ThemTable from the Package. If no details are available then this will be the default theme.
        /// </summary>
        public ThemeTable ThemeTable
        {
            get { return m_themeTable; }
			set { m_themeTable = value; }
        }

        /// <summary>
        /// Return the styles information, if required
        /// </summary>
        public StyleSheet StyleSheet
        {
            get { return m_styleSheet; }
            set { m_styleSheet = value; }
        }

        
        /// <summary>
        /// Return the ListInformation information, if required
        /// </summary>
        public ListInformation ListInformation
        {
            get { return m_listInformation; }
            set { m_listInformation = value; }
        }


        /// <summary>
        /// Return the FontTable information, if required
        /// </summary>
        public FontTable FontTable
        {
            get { return m_fontTable; }
            set { m_fontTable = value; }
        }

        /// <summary>
        /// Gets or Sests the Parsing Body state flag
        /// </summary>
        public bool ParsingBody
        {
            get { return m_bParsingBody; }
            set { m_bParsingBody = value; }
        }

        /// <summary>
        /// Given a string representing a prefix check if it is the Wordprocessing ML prefix
        /// </summary>
        /// <param name="sPrefix">Size prefix to check</param>
        /// <returns>true if Wordprocessing ML uses the supplied prefix, false otherwise</returns>
        /// <remarks>https://github.com/OfficeDev/Open-XML-SDK/issues/62 indicates that code passing prefixes other
        /// than known constants may have issues with prefix vs. namespace. Since the check is the same in all cases
        /// this method caches the prefix used in a one "memory slot" cache.</remarks>
        public bool IsWordMLPrefix(string sPrefix)
        {
            // The prefix is cached only on the first match against the WordprocessingML namespace;
            // after that any other prefix returns false without a lookup, even if it maps to the
            // same namespace. Needs Reader to be set before the first call.
            if (null == m_cachedWordMLPrefix && "http://schemas.openxmlformats.org/wordprocessingml/2006/main" == m_reader.LookupNamespace(sPrefix))
            {
                m_cachedWordMLPrefix = sPrefix;
            }
            // With nothing cached yet and no match, this compares null with sPrefix, so a null
            // prefix returns true.
            return m_cachedWordMLPrefix == sPrefix;

        }

        #endregion

        internal PartInfo SourcePart
        {
            get { return m_sourcePart; }
            set { m_sourcePart = value; }
        }

        /// <summary>
        /// Access to the content of the part being parsed.
        /// </summary>
        public XmlReader Reader
        {
            get { return m_reader; }
            set { m_reader = value; }
        }

		/// <summary>
		/// Section formatting for the current section
		/// </summary>
		public SectionFormatting CurrentSectionFormatting
		{
			get { return m_CurrentFCSFormatting.SectionFormatting; }
			set { m_CurrentFCSFormatting.SectionFormatting = value; }
		}

        /// <summary>
        /// Flag that indicates whether a section has been declared since hte last paragraph was processed.
        /// </summary>
        public bool PreceedingParagraphHasSectionProperties
        {
            get { return m_bHaveSectionProperties; }
            set { m_bHaveSectionProperties = value; }
        }

		/// <summary>
		/// Needs to be kept for new handling from 2007 on (w:headerReference and footerReference)
        /// Holds the section properties of the last paragraph for access in p_Handler
		/// </summary>
        public SectionFormatting SectionPropertiesFromPreceedingParagraph
		{
			get 
			{ 
				return m_SectionFormattingFromLastParagraph; 
			}
		}

		/// <summary>
		/// Set the context variables to correspond to a state at the start of body processing.
		/// </summary>
		public void SetDefaultStartContext()
		{
			StyleSheet = new StyleSheet();
  			ThemeTable = new ThemeTable();
			CurrentSectionFormatting = new SectionFormatting();
			CurrentSectionFormatting.FCSPageInformation = new FCSPageInformation();
		}

		/// <summary>
		/// Set the context variables to correspond to the default formatting and styles of te document.
		/// </summary>
        public void SetDocumentDefaultContext()
        {
            // Resets the section to a blank one with empty page information, so margins from an
            // earlier section do not carry over.
            CurrentSectionFormatting = new SectionFormatting();
            CurrentSectionFormatting.FCSPageInformation = new FCSPageInformation();

            // Apply the default specified formatting, if any
            if (StyleSheet != null && StyleSheet.Styles.ContainsKey("Normal"))
            {
                Style style = StyleSheet.Styles["Normal"];
                
                if (style.FCSFormatting != null)
                {
                    if (style.FCSFormatting.CharacterProperties != null)
                    {
                        m_DocumentDefaultFormatting.Apply(style.FCSFormatting.CharacterProperties);
                    }

                    if (style.FCSFormatting.ParagraphProperties != null)
                    {
                        m_DocumentDefaultFormatting.Apply(style.FCSFormatting.ParagraphProperties);
                    }
                }    
            }
        }

		public ParagraphProperties DocumentDefaultParagraphProperties()
		{
			ParagraphProperties newParaFormatting = new ParagraphProperties();

			// Apply the document defaults, if any

			if (StyleSheet != null && StyleSheet.DocumentDefaults != null &&
				StyleSheet.DocumentDefaults.FCSFormatting != null)
			{
				// Document defaults are applied first; ApplyDefault then fills only what is still
				// missing from the built-in values.
				newParaFormatting.Apply(StyleSheet.DocumentDefaults.FCSFormatting.ParagraphProperties);
			}

			// Enusre default values are present
			newParaFormatting.ApplyDefault(ParagraphProperties.DefaultValues());
			return newParaFormatting;
		}

		/// <summary>
		/// Notify the context of the start of a node.
		/// </summary>
		/// <param name="sName">Node name that has just opened.</param>
		public void NotifyStartOfNodeNamed(string sName)
		{
			switch (sName)
			{
				case "p":
					// Paragraphs and runs inside a pict element may nest (for example text box
					// content), so the nesting check is suspended there.
					if (m_bInsidePNode && ! m_bInsidePictNode)
					{
						throw new DocXReadException("Encountered nested paras");
					}
					m_bInsidePNode = true;
					break;

				case "r":
					if (m_bInsideRNode && ! m_bInsidePictNode)
					{
						throw new DocXReadException("Encountered nested runs");
					}
					if (m_bInsidePprNode && ! m_bInsidePictNode)
					{
						throw new DocXReadException("Encountered run inside pPr");
					}
					m_bInsideRNode = true;
					break;

				case "pPr":
                    m_bInsidePprNode = true;
                    // The flag is set before the check, so a rejected pPr still leaves the context
                    // marked as inside pPr. A second pPr in the same paragraph is an error unless
                    // it sits in pict or a pPrChange.
                    if (m_bHaveStackedPProperties && ! m_bInsidePictNode && ! m_bInsidepPrChange)
					{
						throw new DocXReadException("Encountered unexpected Paragraph Properties");
					}
					if (m_bInsidePNode)
					{
						// Only a pPr inside a paragraph counts; a pPr in a style definition leaves
						// the flag clear.
						m_bHaveStackedPProperties = true;
					}
					break;

				case "rPr":
					// A second rPr is allowed only in pict or inside rPrChange, which carries the
					// earlier run properties.
					if (m_bHaveStackedRProperties && ! m_bInsidePictNode && ! m_bInsiderPrChange)
					{
						throw new DocXReadException("Encountered unexpected Run Properties");
					}
					// rPr under pPr (paragraph mark formatting) also counts, and is cleared when
					// pPr closes so the next run can have its own rPr.
					if (m_bInsideRNode || m_bInsidePprNode)
					{
						m_bHaveStackedRProperties = true;
					}
					break;

                case "sectPr":
                    // Cleared by the parser after it emits section placeholders for a paragraph; a
                    // second sectPr before then is an error.
                    if (m_bHaveSectionProperties && !m_bInsidePictNode)
                    {
                        throw new DocXReadException("Encountered unexpected Section Properties");
                    }
                    m_bHaveSectionProperties = true;
                    break;

                case "pict":
                    m_bInsidePictNode = true;
                    break;

				case "tbl":
					// Depth counts nested tables; it is compared with the depth stored for each
					// table style to know when to pop it.
					m_iTableDepth++;
					break;

				case "pPrChange":
					m_bInsidepPrChange = true;
					break;

				case "rPrChange":
					m_bInsiderPrChange = true;
					break;
			}
		}

        /// <summary>
        /// Determine if the para currently being parsed is inside a different element 
        /// that will be not expressed in FCSDoc (for examples see cases below)
        /// </summary>
        /// <returns>true if para currently being parsed is inside a different element 
        /// that will be not expressed in FCSDoc, false otherwise</returns>
        public bool IsParaNestedInOtherItem()
        {
            // Only a pict ancestor counts as nesting here.
            switch (m_bInsidePictNode)
            {
                    // It's absolutely not exhaustive... 
                case true:
                    return true;
                default:
                    return false;
            }
        }

		/// <summary>
		/// Notify the context of the end of a node.
		/// </summary>
		/// <param name="sName">Node name that has just closed.</param>
		public void NotifyEndOfNodeNamed(string sName)
		{
			switch (sName)
			{
				case "p":
					m_bInsidePNode = false;
                    // A pPr was seen in this paragraph; its current section formatting is kept for
                    // the section break the parser emits.
                    if (m_bHaveStackedPProperties) // so encountered section properties as SubElement
                    {
                        // Preserve the sectRpr for section break processing
                        m_SectionFormattingFromLastParagraph = CurrentSectionFormatting;
                        m_bHaveStackedPProperties = false;
                    }
					break;	

				case "r":
					m_bInsideRNode = false;
					if (m_bHaveStackedRProperties)
					{
						m_bHaveStackedRProperties = false;
					}
					break;

				case "pPr":
					m_bInsidePprNode = false;
					if (m_bHaveStackedRProperties)
					{
						m_bHaveStackedRProperties = false;
					}
					break;

                case "pict":
                    m_bInsidePictNode = false;
                    break;

				case "tbl":
					// Pops only if the innermost table style belongs to this table; tables without
					// a style pushed nothing.
					if (m_tableStyleNames.Count > 0 && m_tableStyleNames.Peek().count == m_iTableDepth)
					{
						m_tableStyleNames.Pop();
					}
					m_iTableDepth--;
					break;

				case "pPrChange":
					m_bInsidepPrChange = false;
					break;


				case "rPrChange":
					m_bInsiderPrChange = false;
					break;
			}
		}

		/// <summary>
		/// Resolve element having regard to where they are in the document.
		/// For instance paragraphs have default elements added.
		/// </summary>
		/// <remarks>
		/// This contsrains how the document previously was parsed. Here The resolution depends on the
		/// location of the elements being resolved.
		/// </remarks>
		/// <param name="newObject"></param>
		/// <returns></returns>
		internal object ResolveElementPropertiesWithContext(object newObject)
		{
			if (newObject is Style)
			{
				// Need to prepare the form.
				Style newStyle = newObject as Style;
				// Styles, defaults and fonts are resolved wherever they appear; everything after
				// the ParsingBody check applies only to body content.
				return ResolveStyle(newStyle);

			}
			if (newObject is DocumentDefaults)
			{
				DocumentDefaults docDef = newObject as DocumentDefaults;
				return ResolveDocumentDefaults(docDef);
			}
			if (newObject is FCSFont)
			{
				FCSFont newFont = newObject as FCSFont;
				return ResolveFont(newFont);
			}

			// Stop here if we are not in the body of the document.
			if (!ParsingBody)
			{
				return newObject;
			}

			if (newObject is Paragraph)
			{
				Paragraph newParagraph = newObject as Paragraph;
				return ResolveParagraph(newParagraph);
			}
			if (newObject is SectionFormatting)
			{
				SectionFormatting newSectionFormatting = newObject as SectionFormatting;
				return ResolveSectionFormatting(newSectionFormatting);
			}

			if (newObject is TableProperties)
			{
				TableProperties tableFormatting = newObject as TableProperties;
				return ResolveTableFormatting(tableFormatting);				
			}
			return newObject;
		}

		private object ResolveDocumentDefaults(DocumentDefaults dd)
		{
			m_DocumentDefaultFormatting = dd.FCSFormatting;
		   return dd;
		}

		private object ResolveSectionFormatting(SectionFormatting sf)
		{
			// A new object is used so the section stored from the previous paragraph is not
			// overwritten by this one.
			CurrentSectionFormatting = new SectionFormatting();
			CurrentSectionFormatting.Apply(sf);
			return sf;
		}

		private object ResolveStyle(Style style)
		{
			if (m_styleSheet == null)
			{
				return style;
			}
			if (!String.IsNullOrEmpty(style.ParentStyleId))
			{
				Style basedOn;

				// A parent not yet defined is resolved later in
				// ResolveStylesWithForwardBasedOnReference.
				if (!(m_styleSheet.Styles.TryGetValue(style.ParentStyleId, out basedOn)))
				{
					// We need to resolve the style later.
					RememberStyleWithForwardBasedOnReference(style);
					return style;
				}
				ApplyDefaultBasedOnStyle(style, basedOn);
			}
			else
			{
				ApplyDefaultAnyDefaultStyle(style);
			}
			return style;
		}

		private object ResolveTableFormatting(TableProperties tableFormatting)
		{
			if (String.IsNullOrEmpty(tableFormatting.TableStyle))
			{
				return tableFormatting;
			}

			TableStyleData elem = new TableStyleData();
			// Stores the current depth so the style is popped at the matching tbl end, and
			// paragraphs inside nested unstyled tables still see it.
			elem.count = m_iTableDepth;
			elem.styleName = tableFormatting.TableStyle;
			m_tableStyleNames.Push(elem);
			return tableFormatting;
		}

		private void ApplyDefaultAnyDefaultStyle(Style style)
		{
			switch (style.Type)
			{
				case Style.StyleTypes.Character:
					// Assumes FCSFormatting is not null for every style type that reaches this
					// switch.
					if (style.FCSFormatting.CharacterProperties == null)
					{
						style.FCSFormatting.CharacterProperties = new CharacterProperties();
					}

					break;
				case Style.StyleTypes.Paragraph:
					if (style.FCSFormatting.ParagraphProperties == null)
					{
						style.FCSFormatting.ParagraphProperties = new ParagraphProperties();
					}
					if (style.FCSFormatting.CharacterProperties == null)
					{
						style.FCSFormatting.CharacterProperties = new CharacterProperties();
					}
					break;
				case Style.StyleTypes.Table:
					// parent style will alway have full table details
					break;
			}

			// The first default style becomes the document default by reference; later ones merge
			// into that same object, and so into that style too.
			if (style.Default)
			{
				if (m_DocumentDefaultFormatting == null)
				{
					m_DocumentDefaultFormatting = style.FCSFormatting;
				}
				else
				{
					m_DocumentDefaultFormatting.Apply(style.FCSFormatting);
				}
			}
		}

		private static void ApplyDefaultBasedOnStyle(Style style, Style BasedOn)
		{
			if (style.FCSFormatting.CharacterProperties == null)
			{
				// Shared by reference when the child has none, so later edits to either affect
				// both.
				style.FCSFormatting.CharacterProperties = BasedOn.FCSFormatting.CharacterProperties;
			}
			else // Apply unset values.
			{
				// Only values the child leaves unset are taken from the parent, so the child's own
				// settings win.
				style.FCSFormatting.CharacterProperties.ApplyUnsetOnly(BasedOn.FCSFormatting.CharacterProperties);
			}

			if (style.FCSFormatting.ParagraphProperties == null)
			{
				style.FCSFormatting.ParagraphProperties = BasedOn.FCSFormatting.ParagraphProperties;
			}
			else
			{
				style.FCSFormatting.ParagraphProperties.ApplyDefault(BasedOn.FCSFormatting.ParagraphProperties);
			}

			if (style.TableProperties == null)
			{
				style.TableProperties = BasedOn.TableProperties;
			}
			else
			{
				style.TableProperties.ApplyDefault(BasedOn.TableProperties);
			}
			// Inherit the Linked Style name if none is specified 
			// http://msdn.microsoft.com/en-us/library/office/ee922775(v=office.14).aspx
			if (String.IsNullOrEmpty(style.LinkedStyleId))
			{
				style.LinkedStyleId = BasedOn.LinkedStyleId;
			}
		}

		private object ResolveFont(FCSFont f)
		{
			if (m_fontTable == null)
			{
				return f;
			}
			// Numbers fonts by the table's current count, e.g. the fourth font read while three
			// are stored gets 3; this relies on fonts being added to the table after resolution.
			f.Number = m_fontTable.Fonts.Count;
			return f;
		}

		private object ResolveParagraph(Paragraph p)
		{
			AddParagraphChildObjectsIfTheyAreNull(p);	
			return p;
		}			

		/// <summary>
		/// The document has paragraphs with default, deprecated or uspecified behaviour.
		/// To enable them to process correctly this method ensures that default elements
		/// are present.
		/// </summary>
		/// <param name="p">Paragraph to enure is valid</param>
		private void AddParagraphChildObjectsIfTheyAreNull(Paragraph p)
		{
			// If the paragraph was completely empty then there will have been no ParagraphFormatting object.
            if (p.ParagraphFormatting == null)
            {
                // FormattingEncountered is cleared to tell later stages that this formatting was
                // created here, not read.
                p.ParagraphFormatting = new FCSFormatting();
                p.FormattingEncountered = false;
            }

			if (m_iTableDepth > 0 && m_tableStyleNames.Count > 0)
			{
				if (p.ParagraphFormatting.ParagraphProperties == null)
				{
					p.ParagraphFormatting.ParagraphProperties = new ParagraphProperties();
				}
				
				// Table stack is not empty here, checked above. Therefore use <Stac>.Peek()
				if (String.IsNullOrEmpty(p.ParagraphFormatting.ParagraphProperties.StyleId))
				{
					p.ParagraphFormatting.ParagraphProperties.StyleName = m_tableStyleNames.Peek().styleName;
					p.ParagraphFormatting.ParagraphProperties.StyleId = m_tableStyleNames.Peek().styleName;
				}
				return;
			}

            // Ensure that a default ParaProperties object is there if required
            if (p.ParagraphFormatting.ParagraphProperties == null)
            {
                // Outside tables a paragraph without properties gets the document defaults filled
                // with built-in values.
                p.ParagraphFormatting.ParagraphProperties = DocumentDefaultParagraphProperties();
            }
		}

        #region Style Resolution

        /// <summary>
        /// Styles can reference other styles forward, This means we need to record them.
        /// Once we do so we rely on being called EndParse() so that we can process the list again and resolve the styles.
        /// </summary>
        /// <param name="style"></param>
        private void RememberStyleWithForwardBasedOnReference(Style style)
        {
            m_listSTylesWithForwardBasedOnReferences.Add(style);
        }

        public void ResolveStylesWithForwardBasedOnReference()
        {
            // Resolves one style per pass and restarts, because removing from the list inside
            // foreach would break enumeration. Chains resolve in any order, e.g. A based on B
            // based on C.
            while (m_listSTylesWithForwardBasedOnReferences.Count > 0)
            {
                int iCount = m_listSTylesWithForwardBasedOnReferences.Count;
                foreach (Style eachWaitingStyle in m_listSTylesWithForwardBasedOnReferences)
                {
                    Style basedOn;
                    if (m_styleSheet.Styles.TryGetValue(eachWaitingStyle.ParentStyleId, out basedOn))
                    {
                        // Unlike the direct path, default-style handling runs here as well as
                        // parent inheritance.
                        ApplyDefaultAnyDefaultStyle(eachWaitingStyle);
                        ApplyDefaultBasedOnStyle(eachWaitingStyle, basedOn);
                        m_listSTylesWithForwardBasedOnReferences.Remove(eachWaitingStyle);
                        break;
                    }
                }

                // Determine if we are deadlocked.
                if (iCount == m_listSTylesWithForwardBasedOnReferences.Count)
                {
                    throw new DocXReadException("Unable to resolve styles correctly");
                }
            }
        }
        #endregion

        internal ParserProvider RelatedParserProvider
        {
            get { return m_relatedParserProvider; }
        }

        public void Dispose()
        {
            m_relatedParserProvider.Dispose();
        }

    }
}
