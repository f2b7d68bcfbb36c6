namespace Taldetix.Fcs.DocXReader
{
    #region Using Directives

    using System.Xml;
    using Taldetix.Fcs.Base;
    using Taldetix.Fcs.DocObjects.WordProcessor;

    #endregion

    #region settings Handler

    /// <summary>
    /// This class is used to parse the settings part from the Open XML document.
    /// </summary>
    internal class settings_Handler : XMLConsumer
    {
        private DocumentFormatting m_dataObject;

        #region CTOR + DTOR

        /// <summary>
        /// Creates a handler that fills a new settings object.
        /// </summary>
        /// <param name="context">The parsing context.</param>
        public settings_Handler(ParsingContext context)
          : base(context)
        {
            m_dataObject = new DocumentFormatting();

            // The same guards appear in both constructors. They make the page layout and both note
            // styles non-null before any child node arrives, so the cases below can dereference
            // them without checks.
            if (m_dataObject.DefaultPageLayout == null)
            {
                m_dataObject.DefaultPageLayout = new FCSPageInformation();
            }

            if (m_dataObject.FootnoteStyle == null)
            {
                m_dataObject.FootnoteStyle = new NoteStyleInformation();
            }

            if (m_dataObject.EndnoteStyle == null)
            {
                m_dataObject.EndnoteStyle = new NoteStyleInformation();
            }
        }

        /// <summary>
        /// Creates a handler that fills the given settings object.
        /// </summary>
        /// <param name="dataObject">The settings object.</param>
        /// <param name="context">The parsing context.</param>
        public settings_Handler(DocumentFormatting dataObject, ParsingContext context)
          : base(context)
        {
            // The caller's object is filled in place. Values it already holds survive unless the
            // part contains the matching element.
            m_dataObject = dataObject;

            if (m_dataObject.DefaultPageLayout == null)
            {
                m_dataObject.DefaultPageLayout = new FCSPageInformation();
            }

            if (m_dataObject.FootnoteStyle == null)
            {
                m_dataObject.FootnoteStyle = new NoteStyleInformation();
            }

            if (m_dataObject.EndnoteStyle == null)
            {
                m_dataObject.EndnoteStyle = new NoteStyleInformation();
            }
        }
        #endregion

        #region Overrides of XMLConsumer

        /// <summary>
        /// Notifies the consumer of a node.
        /// </summary>
        /// <param name="reader">The The XML reader.</param>
        public override void HandleNode(XmlReader reader)
        {
            //start of 
            // <settings>
            if (reader.LocalName == "settings")
            {
                // The settings element itself must never reach HandleNamedNode. It has to go
                // through HandleEponymousNode, which decides when the part is complete.
                HandleEponymousNode(reader);
                return;
            }

            // Text, whitespace and similar nodes have an empty LocalName. They carry nothing for
            // this handler and are skipped.
            if (string.IsNullOrEmpty(reader.LocalName))
            {
                return;
            }

            // End tags of child elements are ignored. Each setting is read entirely from the
            // attributes of its start tag.
            if (!reader.IsStartElement())
            {
                return;
            }

            HandleNamedNode(reader);
        }
        #endregion

        /// <summary>
        /// Parses a non-eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        private void HandleNamedNode(XmlReader reader)
        {
            // Element names are matched on LocalName only, so any namespace prefix is accepted.
            // Unknown elements fall through and leave the object unchanged.
            switch (reader.LocalName)
            {
                case "printPostScriptOverText":
                    m_dataObject.PSOver = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "printFractionalCharacterWidth":
                    m_dataObject.UseFractionalCharacterWidths = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "printFormsData":
                    m_dataObject.PrintFormDataOnly = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "mirrorMargins":
                    m_dataObject.DefaultPageLayout.MirrorMargins = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "alignBordersAndEdges":
                    m_dataObject.DefaultPageLayout.AlignParaBordersAndTablesWithPageBorders = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                // If the element is absent, BorderSurroundsHeader keeps whatever value the object
                // already had. If it is present, the inverted flag is stored, so val="true" gives
                // false.
                case "bordersDoNotSurroundHeader":
                    // We invert the value, 'cause we're negativing a negative
                    m_dataObject.DefaultPageLayout.BorderSurroundsHeader = !GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    // The default for this is 'doesn't surround' and this node should only be
                    // present if it deviates from the default value.
                    break;
                // Inverted the same way as the header flag: val="false" gives
                // BorderSurroundsFooter = true.
                case "bordersDoNotSurroundFooter":
                    // We invert the value, 'cause we're negativing a negative
                    m_dataObject.DefaultPageLayout.BorderSurroundsFooter = !GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                  
                    // The default for this is 'doesn't surround' and this node should only be
                    // present if it deviates from the default value.
                    break;
                case "attachedTemplate":
                    m_dataObject.TemplateFile = GetAttributeValue(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "linkStyles":
                    m_dataObject.AutoUpdateStylesFromTemplate = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "trackRevisions":
                    m_dataObject.MarkRevisions = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "autoFormatOverride":
                    m_dataObject.AutoFormatAllowedToOverrideStyleLock = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "defaultTabStop":
                    // The value is cast to int before storing. The same cast applies to every
                    // integer setting below.
                    m_dataObject.DefaultTabWidth = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "autoHyphenation":
                    m_dataObject.AutoHyphenate = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "consecutiveHyphenLimit":
                    m_dataObject.HyphenationMaxConsecutiveLines = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "hyphenationZone":
                    m_dataObject.HyphenationHotZone = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "clickAndTypeStyle":
                    m_dataObject.ClickAndTypeStyle = GetAttributeValue(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "defaultTableStyle":
                    m_dataObject.DefaultTableStyle = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "bookFoldRevPrinting":
                    m_dataObject.DefaultPageLayout.BookFoldPrintingBiDirectional = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "bookFoldPrinting":
                    m_dataObject.DefaultPageLayout.BookFoldPrinting = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "bookFoldPrintingSheets":
                    m_dataObject.DefaultPageLayout.BookFoldSheets = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "drawingGridHorizontalSpacing":
                    m_dataObject.DrawingGridHorizontalSpacing = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "drawingGridVerticalSpacing":
                    m_dataObject.DrawingGridVerticalSpacing = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "displayHorizontalDrawingGridEvery":
                    m_dataObject.ShowNthHorizontalGridline = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "displayVerticalDrawingGridEvery":
                    m_dataObject.ShowNthVerticalGridline = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                // Inverted: val="true" means the grid does not follow the margins, so
                // DrawingGridFollowsMargins becomes false.
                case "doNotUseMarginsForDrawingGridOrigin":
                    // It's the inverse
                    m_dataObject.DrawingGridFollowsMargins = !GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    // The default for this is 'DO use margins...' and this node should only be
                    // present if it deviates from the default value.
                    break;
                case "drawingGridHorizontalOrigin":
                    m_dataObject.DrawingGridHorizontalOrigin = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "drawingGridVerticalOrigin":
                    m_dataObject.DrawingGridVerticalOrigin = (int)GetAttrValueAsInt32(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                // Inverted like the other 'doNot' elements: val="true" leaves ShadeForms false.
                case "doNotShadeFormData":
                    m_dataObject.ShadeForms = !GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    break;
                case "printTwoOnOne":
                    m_dataObject.DefaultPageLayout.PrintTwoPagesOnOne = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                // Check for default footnote properties
                case "footnotePr":
                    // The constructors already ensure this style exists. The check keeps the
                    // sub-handler from ever receiving null, even if the property was cleared in
                    // between.
                    if (m_dataObject.FootnoteStyle == null)
                    {
                        m_dataObject.FootnoteStyle = new NoteStyleInformation();
                    }
                    // The sub-handler fills the shared FootnoteStyle object directly. That is why
                    // OnSubConsumerComplete has nothing to copy back.
                    SubConsumer = new footnotePr_Handler(m_dataObject.FootnoteStyle, Context);
                    break;
                // Check for default endnote properties
                case "endnotePr":
                    if (m_dataObject.EndnoteStyle == null)
                    {
                        m_dataObject.EndnoteStyle = new NoteStyleInformation();
                    }
                    // As with footnotes, the endnote sub-handler writes into EndnoteStyle in
                    // place.
                    SubConsumer = new endnotePr_Handler(m_dataObject.EndnoteStyle, Context);
                    break;
                case "evenAndOddHeaders":
                    // Only the presence of the element is checked here. Any val attribute is not
                    // read, so the flag is always set to true when the element appears.
                    m_dataObject.DefaultPageLayout.OddEvenHeaders = true;
                    break;
                case "view":
                    HandleviewNodevalAttribute(
                      GetAttributeValue(
                        reader, 
                        "val",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "documentType":
                    HandledocumentTypeNodevalAttribute(
                      GetAttributeValue(
                        reader, 
                        "val",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "compat":
                    // Compatibility options are created only when a compat element appears.
                    // Without one, the property keeps its earlier value, which may be null.
                    if (m_dataObject.CompatibilityOptions == null)
                    {
                        m_dataObject.CompatibilityOptions = new CompatibilityOptions();
                    }

                    // Nodes inside compat are passed to this sub-handler until it finishes. The
                    // options are filled in place.
                    SubConsumer = new compat_Handler(m_dataObject.CompatibilityOptions, Context);
                    break;
                case "displayBackgroundShape":
                    m_dataObject.ShowBackgroundShapesInPageLayout = GetAttrValueAsBool(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                // Zoom is the one setting here read from the 'percent' attribute rather than
                // 'val'. For example, percent="120" stores 120.
                case "zoom":
                    m_dataObject.DefaultZoom = (int)GetAttrValueAsInt32(
                      reader, 
                      "percent",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
            }
        }

        /// <summary>
        /// Parses an eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // This runs for both the opening and closing settings tag. The object is only handed
            // over on the closing tag, or at once for a self-closing <settings/> that has no
            // children. After handing over, the handler drops its reference and reports itself
            // finished.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Handles the 'view' node's 'val' attribute.
        /// </summary>
        /// <param name="sValue">The value of the 'val' attribute.</param>
        private void HandleviewNodevalAttribute(string sValue)
        {
            // Values outside the listed ones leave DefaultView unchanged. 'none' is mapped to
            // Unknown, not to a separate kind.
            switch (sValue)
            {
                case "none":
                    m_dataObject.DefaultView = DocumentFormatting.ViewKinds.None;
                    break;
                case "print":
                    m_dataObject.DefaultView = DocumentFormatting.ViewKinds.PageLayout;
                    break;
                case "outline":
                    m_dataObject.DefaultView = DocumentFormatting.ViewKinds.Outline;
                    break;
                case "masterPages":
                    m_dataObject.DefaultView = DocumentFormatting.ViewKinds.MasterDocument;
                    break;
                case "normal":
                    m_dataObject.DefaultView = DocumentFormatting.ViewKinds.Unknown;
                    break;
                case "web":
                    // The schema value 'web' corresponds to the model's WebLayout view.
                    m_dataObject.DefaultView = DocumentFormatting.ViewKinds.WebLayout;
                    break;
            }
        }


        /// <summary>
        /// Handles the 'documentType' node's 'val' attribute.
        /// </summary>
        /// <param name="sValue">The value of the 'val' attribute.</param>
        private void HandledocumentTypeNodevalAttribute(string sValue)
        {
            // Any other documentType value leaves AutoFormatDocumentType as it was.
            switch (sValue)
            {
                case "notSpecified":
                    m_dataObject.AutoFormatDocumentType = DocumentFormatting.AutoFormatDocumentTypes.General;
                    break;
                case "letter":
                    m_dataObject.AutoFormatDocumentType = DocumentFormatting.AutoFormatDocumentTypes.Letter;
                    break;
                // The schema spells this value 'eMail', with a capital M, and the match is
                // case-sensitive.
                case "eMail":
                    m_dataObject.AutoFormatDocumentType = DocumentFormatting.AutoFormatDocumentTypes.Email;
                    break;
            }

        }

        #region Overrides of XMLConsumer

        /// <summary>
        /// Called when a subconsumer has completed. We can pull data from the child as necessary.
        /// </summary>
        /// <param name="subConsumerOutput">The created object, if any - can be null.</param>

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
            // Nothing to do here.
        }
        #endregion
    }
    #endregion

    #region font Handler

    /// <summary>
    /// This class is used to parse the font part from the Open XML document.
    /// </summary>
    internal class font_Handler : XMLConsumer
    {
        private FCSFont m_dataObject;
        private bool m_bSeenOurStartNode;

        #region CTOR + DTOR

        /// <summary>
        /// Creates a handler that fills a new font object.
        /// </summary>
        /// <param name="context">The parsing context.</param>
        public font_Handler(ParsingContext context)
          : base(context)
        {
            // A fresh font object is used here. The handler is completed at most once, after which
            // the reference is cleared.
            m_dataObject = new FCSFont();
        }

        /// <summary>
        /// Creates a handler that fills the given font object.
        /// </summary>
        /// <param name="dataObject">The font object.</param>
        /// <param name="context">The parsing context.</param>
        public font_Handler(FCSFont dataObject, ParsingContext context)
          : base(context)
        {
            m_dataObject = dataObject;
        }
        #endregion

        /// <summary>
        /// Reads the start node.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void HandleStartNode(XmlReader reader)
        {
            // The font name comes from the start tag's 'name' attribute. If it is missing, Name
            // receives whatever GetAttributeValue returns for an absent attribute.
            m_dataObject.Name = GetAttributeValue(
              reader, 
              "name",
              "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        }

        #region Overrides of XMLConsumer

        /// <summary>
        /// Notifies the consumer of a node.
        /// </summary>
        /// <param name="reader">The The XML reader.</param>
        public override void HandleNode(XmlReader reader)
        {
            //start of 
            // <font>
            if (reader.LocalName == "font")
            {
                HandleEponymousNode(reader);
                return;
            }

            if (string.IsNullOrEmpty(reader.LocalName))
            {
                return;
            }

            if (!reader.IsStartElement())
            {
                return;
            }

            HandleNamedNode(reader);
        }
        #endregion

        /// <summary>
        /// Parses a non-eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "panose1":
                    // The panose1 value is converted by the base-class helper into a
                    // PanoseInformation object.
                    m_dataObject.PanoseInformation = GetAttrValueAsPanoseInformation(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "charset":
                    // CharSet is stored as the raw attribute text, with no numeric conversion.
                    m_dataObject.CharSet = GetAttributeValue(
                      reader, 
                      "val",
                      "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "family":
                    HandlefamilyNodevalAttribute(
                      GetAttributeValue(
                        reader, 
                        "val",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "pitch":
                    HandlepitchNodevalAttribute(
                      GetAttributeValue(
                        reader, 
                        "val",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "sig":
                    // All six signature fields are read from one sig element as hexadecimal text.
                    // For example, usb0="00000003" yields 3. Each result is cast to int.
                    m_dataObject.UnicodeRangeUsb0 =
                      (int)GetAttrValueSpecifiedInHexAsInt32(
                        reader, 
                        "usb0",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    m_dataObject.UnicodeRangeUsb1 =
                      (int)GetAttrValueSpecifiedInHexAsInt32(
                        reader, 
                        "usb1",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    m_dataObject.UnicodeRangeUsb2 =
                      (int)GetAttrValueSpecifiedInHexAsInt32(
                        reader, 
                        "usb2",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    m_dataObject.UnicodeRangeUsb3 =
                      (int)GetAttrValueSpecifiedInHexAsInt32(
                        reader, 
                        "usb3",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    

                    m_dataObject.UnicodeRangeCsb0 =
                      (int)GetAttrValueSpecifiedInHexAsInt32(
                        reader, 
                        "csb0",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    m_dataObject.UnicodeRangeCsb1 =
                      (int)GetAttrValueSpecifiedInHexAsInt32(
                        reader, 
                        "csb1",
                        "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
            }
        }

        /// <summary>
        /// Parses an eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // We don't want to finish on the first encounter of this node.
            if (reader.IsStartElement())
            {
                // Only the first font start tag counts as this handler's own start node. Any later
                // start tag with the same local name goes to HandleNamedNode, which has no 'font'
                // case, so it is ignored. This also keeps such a tag from ending the handler
                // early.
                if (!m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;             
                }
                else
                {
                    HandleNamedNode(reader);
                    return;
                }
            }

            // An empty <font/> finishes straight away, right after its name has been read. An
            // ordinary font finishes on its end tag.
            if (!reader.IsStartElement() || reader.IsEmptyElement) 
            {
                // Properties are resolved before the font is passed on as completed. Any later
                // addition to the font table then sees the resolved values.
                PostProcess(reader);
                 
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                // From here the handler holds no font object.
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Handles the 'family' node's 'val' attribute.
        /// </summary>
        /// <param name="sValue">The value of the 'val' attribute.</param>
        private void HandlefamilyNodevalAttribute(string sValue)
        {
            // A family value outside this list leaves Family unchanged.
            switch (sValue)
            {
                case "bidirectional":
                    m_dataObject.Family = FCSFont.FontFamilies.Bidirectional;
                    break;
                case "auto":
                    m_dataObject.Family = FCSFont.FontFamilies.Auto;
                    break;
                case "decorative":
                    m_dataObject.Family = FCSFont.FontFamilies.Decorative;
                    break;
                case "modern":
                    m_dataObject.Family = FCSFont.FontFamilies.Modern;
                    break;
                case "roman":
                    m_dataObject.Family = FCSFont.FontFamilies.Roman;
                    break;
                case "script":
                    m_dataObject.Family = FCSFont.FontFamilies.Script;
                    break;
                case "swiss":
                    m_dataObject.Family = FCSFont.FontFamilies.Swiss;
                    break;
                case "technical":
                    m_dataObject.Family = FCSFont.FontFamilies.Technical;
                    break;
                case "unknown":
                    m_dataObject.Family = FCSFont.FontFamilies.Unknown;
                    break;
            }
        }
        

        /// <summary>
        /// Handles the 'pitch' node's 'val' attribute.
        /// </summary>
        /// <param name="sValue">The value of the 'val' attribute.</param>
        private void HandlepitchNodevalAttribute(string sValue)
        {
            // A pitch value outside this list leaves Pitch unchanged.
            switch (sValue)
            {
                case "default":
                    m_dataObject.Pitch = FCSFont.Pitches.Default;
                    break;
                case "fixed":
                    m_dataObject.Pitch = FCSFont.Pitches.Fixed;
                    break;
                case "variable":
                    m_dataObject.Pitch = FCSFont.Pitches.Variable;
                    break;
            }
        }
        #region Overrides of XMLConsumer

        /// <summary>
        /// Called when a subconsumer has completed. We can pull data from the child as necessary.
        /// </summary>
        /// <param name="subConsumerOutput">The created object, if any - can be null.</param>

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
            // Nothing to do here.
        }
        #endregion

        /// <summary>
        /// Called when all the subparts have been parsed.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        private void PostProcess(XmlReader reader)
        {
            // Without a reader there is nothing to resolve against, so the font is passed on
            // unresolved.
            if (reader == null)
            {
                return;
            }

            // Resolution is skipped when no font table is present in the context. The font is then
            // added without resolved properties.
            if ((Context == null) || (Context.FontTable == null))
            {
                return;
            }

            // This is in 'property resolver' rather than in the object itself, because
            // we need to resolve before we add it to the font table.
            Context.ResolveElementPropertiesWithContext(m_dataObject);
        }
    }
    #endregion
    #region numbering Handler

    /// <summary>
    /// This class is used to parse the numbering part from the Open XML document.
    /// </summary>
    internal class numbering_Handler : XMLConsumer
    {
        private ListInformation m_dataObject;

        #region CTOR + DTOR

        /// <summary>
        /// Creates a handler that fills a new numbering object.
        /// </summary>
        /// <param name="context">The parsing context.</param>
        public numbering_Handler(ParsingContext context)
          : base(context)
        {
            // A new list object is used here. Both of its tables must be non-null for sub-handler
            // results to be stored, as checked in OnSubConsumerComplete.
            m_dataObject = new ListInformation();
        }

        /// <summary>
        /// Creates a handler that fills the given numbering object.
        /// </summary>
        /// <param name="dataObject">The numbering object.</param>
        /// <param name="context">The parsing context.</param>
        public numbering_Handler(ListInformation dataObject, ParsingContext context)
          : base(context)
        {
            m_dataObject = dataObject;
        }
        #endregion

        #region Overrides of XMLConsumer

        /// <summary>
        /// Notifies the consumer of a node.
        /// </summary>
        /// <param name="reader">The The XML reader.</param>
        public override void HandleNode(XmlReader reader)
        {
            //start of 
            // <numbering>
            if (reader.LocalName == "numbering")
            {
                HandleEponymousNode(reader);
                return;
            }

            if (string.IsNullOrEmpty(reader.LocalName))
            {
                return;
            }

            if (!reader.IsStartElement())
            {
                return;
            }

            HandleNamedNode(reader);
        }

        #endregion

        /// <summary>
        /// Parses a non-eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "abstractNum":
                    // Each abstractNum or num element gets a fresh sub-handler. Its result comes
                    // back through OnSubConsumerComplete, where it is put into the matching table.
                    SubConsumer = new abstractNum_Handler(Context);
                    break;
                case "num":
                    SubConsumer = new num_Handler(Context);
                    break;
            }
        }

        /// <summary>
        /// Parses an eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // The list information is handed over only on the closing numbering tag, or at once
            // for a self-closing element.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        #region Overrides of XMLConsumer

        /// <summary>
        /// Called when a subconsumer has completed. We can pull data from the child as necessary.
        /// </summary>
        /// <param name="subConsumerOutput">The created object, if any - can be null.</param>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
            // This first check also guards the override table. If ListTable is null, the method
            // returns before any ListOverride is stored.
            if (m_dataObject == null || m_dataObject.ListTable == null)
            {
                return;
            }

            if (subConsumerOutput is FCSList)
            {
                var newItem = subConsumerOutput as FCSList;
                // A list without an Id is dropped, because the table is keyed by Id.
                if (newItem.Id == null)
                {
                    return;
                }

                // After an FCSList is stored, control continues to the override checks below.
                // Those act only on ListOverride outputs.
                m_dataObject.ListTable.Add(newItem.Id, newItem);
            }

            if (m_dataObject == null || m_dataObject.ListOverrideTable == null)
            {
                return;
            }

            if (subConsumerOutput is ListOverride)
            {
                var newItem = subConsumerOutput as ListOverride;
                // An override without an Id is dropped, because the override table is keyed by Id.
                if (newItem.Id == null)
                {
                    return;
                }

                // Overrides are stored under their own Id, in a table separate from the abstract
                // list definitions.
                m_dataObject.ListOverrideTable.Add(newItem.Id, newItem);
            }
        }
        #endregion
    }

    #endregion
}
