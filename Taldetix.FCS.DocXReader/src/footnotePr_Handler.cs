/*
 * Builds a NoteStyleInformation from a footnote properties element and its children, starting from
 * defaults of end-of-page position, no numbering style and continuous numbering. While the
 * consumer is open, each child start tag is dispatched by local name, and its val attribute is
 * mapped onto one field: numStart to the start number, numFmt to the numbering style, numRestart
 * to the restart rule and pos to the position. Unknown children and unrecognised values leave the
 * field as it was. The object is emitted when the footnotePr element closes, or at once if that
 * element is self-closing.
 */
namespace Taldetix.Fcs.DocXReader
{
    using System.Xml;
    using Taldetix.Fcs.DocObjects.WordProcessor;

    internal class footnotePr_Handler : XMLConsumer
    {
        /// <summary>
        /// Holds the object being filled. It is set to null once the object has been emitted.
        /// </summary>
        private NoteStyleInformation m_dataObject;

        public footnotePr_Handler(ParsingContext context) : base(context)
        {
            this.m_dataObject = new NoteStyleInformation();
            this.m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfPage;
            this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.None;
            this.m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.Continuous;
        }

        public footnotePr_Handler(NoteStyleInformation dataObject, ParsingContext context) : base(context)
        {
            this.m_dataObject = dataObject;
            // The given object's position, style and restart are overwritten with the same
            // defaults as the other constructor, so any values it held before are lost.
            this.m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfPage;
            this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.None;
            this.m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.Continuous;
        }

        public override void HandleNode(XmlReader reader)
        {
            // Only the footnotePr element's own tags can finish the consumer. Every other node is
            // treated as a possible child property.
            if (reader.LocalName == "footnotePr")
            {
                this.HandleEponymousNode(reader);
            }
            else
            {
                // End tags of children and nodes without a local name are skipped, so each child
                // is read once, from its start tag, where its attributes are.
                if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement())
                {
                    return;
                }
                this.HandleNamedNode(reader);
            }
        }

        private void HandleNamedNode(XmlReader reader)
        {
            string localName = reader.LocalName;
            if (localName == null)
            {
                return;
            }
            // The child's namespace is not checked here; only its local name selects the target
            // field.
            if (!(localName == "numStart"))
            {
                if (localName == "numFmt")
                {
                    this.HandlenumFmtNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                }
                else if (localName == "numRestart")
                {
                    this.HandlenumRestartNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                }
                else if (localName == "pos")
                {
                    this.HandleposNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                }
            }
            else
            {
                // Unlike the other children, numStart's val is converted to an integer rather than
                // matched against names; for val "3", StartAtNumber becomes 3.
                this.m_dataObject.StartAtNumber = GetAttrValueAsInt32(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            // A start tag with content keeps the consumer open for its children. The end tag, or a
            // self-closing start tag, emits the object with whatever the children set and finishes
            // the consumer.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                this.AddCompletedObject(this.m_dataObject);
                this.IsFinished = true;
                this.m_dataObject = null;
            }
        }

        /// <summary>
        /// Maps the numFmt val to a NoteNumberingStyle. A value named in no case, including null,
        /// leaves the style unchanged, which is None unless an earlier numFmt set it.
        /// </summary>
        private void HandlenumFmtNodevalAttribute(string sValue)
        {
            switch (sValue)
            {
                case "decimal":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
                case "lowerLetter":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.AlphabeticLowercase;
                    break;
                case "upperLetter":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.AlphabeticUppercase;
                    break;
                case "lowerRoman":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.RomanLowercase;
                    break;
                case "upperRoman":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.RomanUppercase;
                    break;
                case "chicago":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.ChicagoManualOfStyle;
                    break;
                case "chosung":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Korean2;
                    break;
                case "decimalEnclosedCircle":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Circle;
                    break;
                case "japaneseLegal":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Kanji3;
                    break;
                case "japaneseDigitalTenThousand":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Kanji4;
                    break;
                case "decimalFullWidth":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.DoubleByte;
                    break;
                case "ganada":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Korean1;
                    break;
                // These formats have no counterpart among the styles set above, and all of them
                // fall back to Arabic, as decimal does.
                case "ordinal":
                case "cardinalText":
                case "ordinalText":
                case "hex":
                case "ideographDigital":
                case "japaneseCounting":
                case "aiueo":
                case "iroha":
                case "decimalHalfWidth":
                case "decimalFullWidth2":
                case "aiueoFullWidth":
                case "irohaFullWidth":
                case "decimalZero":
                case "bullet":
                case "decimalEnclosedFullstop":
                case "decimalEnclosedParen":
                case "decimalEnclosedCircleChinese":
                case "ideographEnclosedCircle":
                case "ideographTraditional":
                case "ideographZodiac":
                case "ideographZodiacTraditional":
                case "taiwaneseCounting":
                case "ideographLegalTraditional":
                case "taiwaneseCountingThousand":
                case "taiwaneseDigital":
                case "chineseCounting":
                case "chineseLegalSimplified":
                case "chineseCountingThousand":
                case "koreanDigital":
                case "koreanCounting":
                case "koreanLegal":
                case "koreanDigital2":
                case "vietnameseCounting":
                case "russianLower":
                case "russianUpper":
                case "none":
                case "numberInDash":
                case "hebrew1":
                case "hebrew2":
                case "arabicAlpha":
                case "arabicAbjad":
                case "hindiVowels":
                case "hindiConsonants":
                case "hindiNumbers":
                case "hindiCounting":
                case "thaiLetters":
                case "thaiNumbers":
                case "thaiCounting":
                    this.m_dataObject.NumberingStyle = NoteStyleInformation.NoteNumberingStyle.Arabic;
                    break;
            }
        }

        /// <summary>
        /// Maps the numRestart val: eachPage, eachSect and continuous each set the restart rule,
        /// and any other value leaves it unchanged.
        /// </summary>
        private void HandlenumRestartNodevalAttribute(string sValue)
        {
            if (!(sValue == "eachPage"))
            {
                // eachSect fails this test, skips the inner branch and reaches the EachSection
                // assignment at the end of the method.
                if (!(sValue == "eachSect"))
                {
                    if (!(sValue == "continuous"))
                    {
                        return;
                    }
                    this.m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.Continuous;
                    return;
                }
            }
            else
            {
                this.m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.EachPage;
                return;
            }
            this.m_dataObject.Restart = NoteStyleInformation.NoteNumberingRestart.EachSection;
        }

        /// <summary>
        /// Maps the pos val: sectEnd to end of section, docEnd to end of document, beneathText to
        /// beneath text and pageBottom to end of page. Any other value keeps the current position,
        /// which is end of page by default.
        /// </summary>
        private void HandleposNodevalAttribute(string sValue)
        {
            if (!(sValue == "sectEnd"))
            {
                // docEnd falls past this branch to the EndOfDocument assignment at the end. The
                // nested negations send each recognised value to exactly one assignment.
                if (!(sValue == "docEnd"))
                {
                    if (sValue == "beneathText")
                    {
                        this.m_dataObject.Position = NoteStyleInformation.NotePosition.BeneathText;
                        return;
                    }
                    if (!(sValue == "pageBottom"))
                    {
                        return;
                    }
                    this.m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfPage;
                    return;
                }
            }
            else
            {
                this.m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfSection;
                return;
            }
            this.m_dataObject.Position = NoteStyleInformation.NotePosition.EndOfDocument;
        }

        /// <summary>
        /// Left empty, as child properties are read directly by HandleNamedNode.
        /// </summary>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
