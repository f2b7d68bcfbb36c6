namespace Taldetix.Fcs.DocXReader
{
    using System.Xml;
    using Taldetix.Fcs.DocObjects.WordProcessor;

    /// <summary>
    /// Handler class for reading the fonts.thmx file
    /// </summary>
    /// <example>A typical XML fragment:
    /// <code>
    /// <w:fonts xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships" xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main">
    ///  <w:font w:name="Times New Roman"><w:panose1 w:val="02020603050405020304"/><w:charset w:val="00"/><w:family w:val="Roman"/><w:pitch w:val="Variable"/><w:sig w:usb0="00000287" w:usb1="00000000" w:usb2="00000000" w:usb3="00000000" w:csb0="0000009F" w:csb1="00000000"/></w:font>
    /// <w:font w:name="Cambria"><w:panose1 w:val="02040503050406030204"/><w:charset w:val="00"/><w:family w:val="Roman"/><w:pitch w:val="Variable"/><w:sig w:usb0="00000287" w:usb1="00000000" w:usb2="00000000" w:usb3="00000000" w:csb0="0000019F" w:csb1="00000000"/></w:font>
    /// </w:fonts>
    /// </code>
    /// </example>
    internal class fonts_Handler : XMLConsumer
    {
        /// <summary>
        /// Font table keyed by font name; the theme flags below are set only on fonts already
        /// present in it.
        /// </summary>
        private FontTable m_dataObject = null;



        #region Post-Processing
        /// <summary>
        /// Post-processing. Get the values we need from the XML
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void PostProcess(XmlReader reader)
        {
            // Major themes are processed before minor ones, so a font used by both ends with both
            // flags set.
            PostProcessMajorFontThemes();
            PostProcessMinorFontThemes  ();
            PostProcessCharSets         ();
        }
        
        private void PostProcessMinorFontThemes  ()
        {
            // With no theme table there are no theme flags to set; the character sets are still
            // resolved.
            if(Context.ThemeTable != null)
                ProcessThemeFontDefinitions(Context.ThemeTable.MinorThemeFontDefinition, false);
        }
        private void PostProcessMajorFontThemes()
        {
            if(Context.ThemeTable != null)
                ProcessThemeFontDefinitions(Context.ThemeTable.MajorThemeFontDefinition, true);
        }

        private void ProcessThemeFontDefinitions(ThemeFontDefinition tfd, bool isMajor)
        {
            if (tfd != null)
            {
                FCSFont font;

                // A theme font name that is not in the table is silently skipped.
                if (m_dataObject.Fonts.TryGetValue(tfd.HAnsiTheme, out font))
                {
                    font.HAnsiTheme = true;
                    if (isMajor == true)
                        font.Major = true;
                    else font.Minor = true;
                }

                if (string.IsNullOrEmpty(tfd.EastAsiaTheme) == false)
                {
                    if (m_dataObject.Fonts.TryGetValue(tfd.EastAsiaTheme, out font))
                    {
                        font.EastAsiaTheme = true;
                        if (isMajor == true)
                            font.Major = true;
                        else font.Minor = true;
                    }
                }
                else
                {
                    // Cannot find EastAsia so default to Times New Roman
                    string nMasterEastAsiaIndex = "Times New Roman";
                    
                    if (m_dataObject.Fonts.TryGetValue(nMasterEastAsiaIndex, out font))
                    {
                        font.EastAsiaTheme = true;
                        if (isMajor == true)
                            font.Major = true;
                        else font.Minor = true;
                    }
                }

                if (string.IsNullOrEmpty(tfd.BidiTheme) == false)
                {
                    if (m_dataObject.Fonts.TryGetValue(tfd.BidiTheme, out font))
                    {
                        font.BidiTheme = true;
                        if (isMajor == true)
                            font.Major = true;
                        else font.Minor = true;
                        // The return sits at the end of the method, so it skips nothing and
                        // changes no behaviour.
                        return;
                    }
                }
                else
                {
                    // Cannot find Bidi so default to Times New Roman
                    string nBidiIndex = "Times New Roman";
                    if (m_dataObject.Fonts.TryGetValue(nBidiIndex, out font))
                    {
                        font.BidiTheme = true;
                        if (isMajor == true)
                            font.Major = true;
                        else font.Minor = true;
                        return;
                    }
                }
            }
        }

        private void PostProcessCharSets()
        {
            // The enumerator is used directly; the loop changes only the font objects, not the
            // dictionary, so enumeration stays valid.
            using (System.Collections.Generic.Dictionary<string, FCSFont>.Enumerator enumerator = m_dataObject.Fonts.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ResolveCharSet (enumerator.Current.Value);
                }

            }
        }
        #region END POST PROCESS Methods

        /// <summary>
        /// Given the character set for a font definition, resolves to something like an ASNI character set
        /// </summary>
        /// <param name="fFont">The font for which we're asking</param>
        private void ResolveCharSet(FCSFont fFont)
        {
            // An absent charset maps to 0; otherwise it is parsed as hex, so "00" gives 0 and "A1"
            // gives 161. A value that is not hex throws FormatException.
            if(string.IsNullOrEmpty(fFont.CharSet))
                fFont.CharSetId = 0;
            else
                fFont.CharSetId = int.Parse(fFont.CharSet, System.Globalization.NumberStyles.HexNumber, 
                    System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion // END POST PROCESS Methods
                #endregion Post-Processing


        /// <summary>
        /// Initializes a new instance of the <see cref="fonts_Handler"/> class.
        /// Constructor called when XMLConsumer Base is initialising, before handling node
        /// </summary>
        /// <param name="context">The context.</param>       
        public fonts_Handler(ParsingContext context) : base(context)
        {
            this.m_dataObject = new FontTable() ;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="fonts_Handler"/> class.
        /// Constructor called with data object when handling the already-opened node
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="context">The context.</param>      
        public fonts_Handler(FontTable dataObject, ParsingContext context) : base(context)
        {
            this.m_dataObject = dataObject;
        }

        /// <summary>
        /// Handles a node of the given name
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void HandleNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "fonts": 
                    {
                        HandleEponymousNode(reader);
                        break;
                    }
                default:
                    {
                        // Nodes with no local name and end elements of other names are skipped;
                        // only start elements are dispatched.
                        if (string.IsNullOrEmpty(reader.LocalName))
                            return;
                        if (reader.IsStartElement() == false)
                            return;
                        HandleNamedNode(reader);
                        break;
                    }
            }
        }


        /// <summary>
        /// Handles the named node.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/>.</param>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "font":
                    {
                        // Each w:font start element gets a new font_Handler, which returns its
                        // FCSFont through OnSubConsumerComplete.
                        this.SubConsumer = new font_Handler(Context);
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles the eponymous node: at its end (or if it is empty) completes work and sets
        /// IsFinished to true.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
                // Post-processing waits for the closing w:fonts tag, when every font has been
                // collected.
                if  (reader.IsStartElement() == false || reader.IsEmptyElement == true)
                {
                    PostProcess(reader);
                    this.AddCompletedObject(this.m_dataObject);
                    this.IsFinished = true;
                    this.m_dataObject = null;
                }
        }

        /// <summary>
        /// Handles the callback to signal that the subconsumer is done.
        /// </summary>
        /// <param name="subConsumerOutput">Expected to be a FCSFont instance</param>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
            // A font that arrives after the table has been completed and set to null is dropped.
            if(this.m_dataObject == null || this.m_dataObject.Fonts == null)
                return;

            if (subConsumerOutput is FCSFont)
            {
                FCSFont subOut = subConsumerOutput as FCSFont;

                // ignore empty fonts - but shouldn't happen
                if (subOut.Name == null)
                    return;

                // Dictionary.Add throws ArgumentException if the same font name appears twice.
                m_dataObject.Fonts.Add(subOut.Name, subOut);
            }
        }
    }
}
