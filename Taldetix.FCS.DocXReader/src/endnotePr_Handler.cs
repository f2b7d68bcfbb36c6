/*
 * Turns the endnote properties element of a WordprocessingML document into one
 * NoteStyleInformation object, reading it as a stream of XmlReader nodes. A constructor first
 * seeds the object with end-of-document position, Arabic numbering and continuous restart.
 * HandleNode then takes each node and sends child start elements to a switch that maps their val
 * attributes onto the object. On the closing or self-closing endnotePr element, it passes the
 * object to AddCompletedObject and marks the handler finished. Child values that match no known
 * case leave the seeded or earlier value in place.
 */
namespace Taldetix.Fcs.DocXReader
{
    using System.Xml;
    using Taldetix.Fcs.DocObjects.WordProcessor;

    /// <summary>
    /// Consumer for a single endnotePr element that reads each child setting straight from the
    /// reader's attributes instead of through sub-consumers, which is why OnSubConsumerComplete is
    /// left empty.
    /// </summary>
    class endnotePr_Handler : XMLConsumer
    {
        /// <summary>
        /// Object being filled, held by this handler only until the closing element hands it on;
        /// after that the field is null, so child nodes must not arrive once the handler has
        /// finished.
        /// </summary>
        private NoteStyleInformation m_dataObject;

        public endnotePr_Handler(ParsingContext context)
            : base(context)
        {
            // Defaults for settings the element omits: a document with only <endnotePr/> yields
            // end of document, Arabic and continuous. StartAtNumber is not set here.
            m_dataObject = new NoteStyleInformation();
            m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfDocument;
            m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
            // Continuous stays in effect unless a numRestart child names another mode.
            m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.Continuous;
        }

        public endnotePr_Handler(NoteStyleInformation dataObject, ParsingContext context)
            : base(context)
        {
            // Fills a caller-supplied object instead of a new one. The three settings below
            // overwrite whatever it already held, while StartAtNumber keeps its value.
            m_dataObject = dataObject;

            m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfDocument;
            m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
            m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.Continuous;
        }

        /// <summary>
        /// Entry point for every node the reader delivers while this handler is active. It routes
        /// the element's own tags to completion and child start elements to HandleNamedNode.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {
            // The element's own name is tested before the start-element check because its closing
            // tag must also reach HandleEponymousNode. A non-empty opening endnotePr tag does
            // nothing there.
            if (reader.LocalName == "endnotePr")
            {
                HandleEponymousNode(reader);
                return;
            }

            // Skips nodes with no local name, such as text or whitespace, which XmlReader reports
            // with an empty LocalName.
            if (string.IsNullOrEmpty(reader.LocalName))
                return;

            // End tags of children such as numFmt are dropped here, so each child setting is
            // applied once, from its start element.
            if (!reader.IsStartElement())
                return;

            HandleNamedNode(reader);
        }

        /// <summary>
        /// Process child elements.
        /// </summary>
        /// <param name="reader">Xml Node</param>
        private void HandleNamedNode(XmlReader reader)
        {
            // Each child carries its setting in a val attribute in the WordprocessingML main
            // namespace. Any other child name is ignored and leaves the object unchanged.
            switch (reader.LocalName)
            {
                case "numStart":
                    // Stored as returned by GetAttrValueAsInt32 with no range check here; for
                    // val="5" the endnotes start at 5.
                    m_dataObject.StartAtNumber = GetAttrValueAsInt32(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;
                case "numFmt":
                    // The attribute string goes straight into the mapping switch, so a value it
                    // does not list changes nothing.
                    HandlenumFmtNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "numRestart":
                    HandlenumRestartNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                case "pos":
                    HandleposNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;
                
            }
            
        }

        /// <summary>
        /// At the end element or an empty element, add the completed data object.
        /// </summary>
        /// <param name="reader">Xml node</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // True for the end tag </endnotePr>, where IsStartElement is false, and for a
            // self-closing <endnotePr/>, which has no separate end tag. Both must complete the
            // object, or a self-closing element would never be emitted.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                // Drops the reference after handing the object on, so this handler no longer
                // changes it.
                m_dataObject = null;
            }
        }
        /// <summary>
        /// Maps the numFmt value onto the smaller NoteNumberingStyle set. Only formats with a
        /// direct counterpart get their own style. The rest, including none, bullet, hex and the
        /// counting and script formats, fall back to Arabic. A value matching no case keeps the
        /// previous style.
        /// </summary>
        private void HandlenumFmtNodevalAttribute(string sValue)
        {
            switch (sValue)
            {
                case "decimal":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "upperRoman":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.RomanUppercase;
                    break;
                case "lowerRoman":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.RomanLowercase;
                    break;
                case "upperLetter":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.AlphabeticUppercase;
                    break;
                case "lowerLetter":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.AlphabeticLowercase;
                    break;
                // ordinal and the spelled-out text formats are treated the same as decimal and
                // become Arabic.
                case "ordinal":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "cardinalText":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "ordinalText":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "hex":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "chicago":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.ChicagoManualOfStyle;
                    break;
                case "ideographDigital":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "japaneseCounting":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "aiueo":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "iroha":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                // decimalFullWidth is the only decimal variant given DoubleByte; decimalFullWidth2
                // and decimalHalfWidth below stay Arabic.
                case "decimalFullWidth":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.DoubleByte;
                    break;
                case "decimalHalfWidth":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                // Two of the Japanese formats map to Kanji3 and Kanji4, while japaneseCounting
                // above stays Arabic.
                case "japaneseLegal":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Kanji3;
                    break;
                case "japaneseDigitalTenThousand":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Kanji4;
                    break;
                // Only the plain circled decimal form becomes Circle; decimalEnclosedCircleChinese
                // and ideographEnclosedCircle below stay Arabic.
                case "decimalEnclosedCircle":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Circle;
                    break;
                case "decimalFullWidth2":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "aiueoFullWidth":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "irohaFullWidth":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "decimalZero":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "bullet":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                // ganada and chosung map to Korean1 and Korean2, while the koreanDigital,
                // koreanCounting and koreanLegal formats below stay Arabic.
                case "ganada":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Korean1;
                    break;
                case "chosung":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Korean2;
                    break;
                case "decimalEnclosedFullstop":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "decimalEnclosedParen":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "decimalEnclosedCircleChinese":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "ideographEnclosedCircle":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "ideographTraditional":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "ideographZodiac":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "ideographZodiacTraditional":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "taiwaneseCounting":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "ideographLegalTraditional":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "taiwaneseCountingThousand":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "taiwaneseDigital":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "chineseCounting":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "chineseLegalSimplified":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "chineseCountingThousand":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "koreanDigital":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "koreanCounting":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "koreanLegal":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "koreanDigital2":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "vietnameseCounting":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "russianLower":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "russianUpper":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                // none also yields Arabic, so a document asking for no endnote numbers still gets
                // the Arabic style from this handler.
                case "none":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "numberInDash":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "hebrew1":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "hebrew2":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "arabicAlpha":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "arabicAbjad":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "hindiVowels":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "hindiConsonants":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "hindiNumbers":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "hindiCounting":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "thaiLetters":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "thaiNumbers":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "thaiCounting":
                    m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                
                
            }
        }
        /// <summary>
        /// Sets when numbering restarts, with eachSect mapped to EachSection. A value matching no
        /// case keeps the current mode, which is Continuous unless an earlier numRestart changed
        /// it.
        /// </summary>
        private void HandlenumRestartNodevalAttribute(string sValue)
        {
            switch (sValue)
            {
                case "eachPage":
                    m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.EachPage;
                    break;
                case "eachSect":
                    m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.EachSection;
                    break;
                case "continuous":
                    m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.Continuous;
                    break;
                
            }
        }
        /// <summary>
        /// Sets where endnotes are placed, with pageBottom mapped to EndOfPage and sectEnd to
        /// EndOfSection. A value matching no case keeps the current position, which starts as
        /// EndOfDocument.
        /// </summary>
        private void HandleposNodevalAttribute(string sValue)
        {
            switch (sValue)
            {
                case "sectEnd":
                    m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfSection;
                    break;
                case "docEnd":
                    m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfDocument;
                    break;
                case "beneathText":
                    m_dataObject.Position = NoteStyleInformation.NotePosition.BeneathText;
                    break;
                case "pageBottom":
                    m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfPage;
                    break;
                
                
            }
        }

        /// <summary>
        /// OnSubConsumerComplete will be called by a subconsumer to pass subconsumer output to this consumer.
        /// This method is overridden in those consumers which have subconsumers and hence requires this method.
        /// </summary>
        /// <param name="subConsumerOutput">Subconsumer output or a DataObject</param>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
