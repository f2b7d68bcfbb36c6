using System.Xml;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// rPr_Handler handles the rPr element.
    /// </summary>
    internal class rPr_Handler : XMLConsumer
    {
        /// <summary>
        /// Character properties are attached to every run of text in a document so this gets re-instantiated a lot!
        /// </summary>
        private CharacterProperties m_dataObject;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">The parsing context (stack).</param>
        public rPr_Handler(ParsingContext context) : base(context)
        {
            // A fresh object is made for each handler, so a run without an inherited base starts
            // with every property unset.
            m_dataObject = new CharacterProperties();
        }

        /// <summary>
        /// Constructor used when we wish to build a Character Properties object based on existing
        /// properties rather than a new set.
        /// </summary>
        /// <param name="dataObject">Existing data to work with.</param>
        /// <param name="context">The parsing context (stack).</param>
        public rPr_Handler(CharacterProperties dataObject, ParsingContext context) : base(context)
        {
            // The caller's object is filled in place, so every property read below overwrites what
            // the caller had already set on that same instance.
            m_dataObject = dataObject;
        }

        /// <summary>
        /// HandleNode is called with an XmlReader that is positioned at the start of another node.
        /// </summary>
        /// <param name="reader">An XmlReader positioned at the start of a node.</param>
        public override void HandleNode(XmlReader reader)
        {
            // Is it our start or end node?
            if (reader.LocalName == "rPr")
            {
                // Both the opening and closing rPr tags go to HandleEponymousNode, which tells
                // them apart.
                HandleEponymousNode(reader);
                // Returning here keeps the rPr tags themselves from reaching the child switch.
                return;
            }

            // Is this one of the many possible sub-nodes?
            // Note - we only need to concern ourselves with 'start elements' as this element
            // primarily consists of empty child elements including the properties we wish to read.
            if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement()) return;
            // Only child start elements get this far, so a child's end tag never changes any
            // property.
            HandleNamedNode(reader);
        }

        /// <summary>
        /// HandleNamedNode handles nodes other than the end node.
        /// </summary>
        /// <param name="reader">The XMLReader containing context.</param>
        void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "b":
                    m_dataObject.Bold = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "caps":
                    m_dataObject.AllCaps = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "color":
                    // An existing ColorDefinition is reused, so values already on it are kept and
                    // then updated by color_Handler.
                    if (m_dataObject.Color == null)
                        m_dataObject.Color = new ColorDefinition();
                    // OnSubConsumerComplete ignores its argument, so color_Handler's result only
                    // takes effect through the shared ColorDefinition it was given.
                    SubConsumer = new color_Handler(m_dataObject.Color, Context);
                    break;

                case "dstrike":
                    m_dataObject.DoubleStrikeThrough =
                        (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "emboss":
                    m_dataObject.Emboss = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "highlight":
                    m_dataObject.FontHighlight = GetAttributeValue(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "imprint":
                    m_dataObject.Engrave = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "i":
                    m_dataObject.Italic = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "kern":
                    m_dataObject.Kerning = GetAttrValueAsInt16(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "outline":
                    m_dataObject.Outline = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "rFonts":
                    // A font name is only replaced when the rFonts element gives that attribute;
                    // attributes it leaves out keep their earlier values.
                    m_dataObject.FontNameAscii = GetAttributeValue(reader, "ascii", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.FontNameAscii;
                    m_dataObject.FontNameEastAsia = GetAttributeValue(reader, "eastAsia", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.FontNameEastAsia;
                    m_dataObject.FontNameCs = GetAttributeValue(reader, "cs", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.FontNameCs;
                    m_dataObject.FontNameHAnsi = GetAttributeValue(reader, "hAnsi", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.FontNameHAnsi;
                    m_dataObject.ThemeFontNameAscii = GetAttributeValue(reader, "asciiTheme", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.ThemeFontNameAscii;
                    m_dataObject.ThemeFontNameEastAsia = GetAttributeValue(reader, "eastAsiaTheme", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.ThemeFontNameEastAsia;
                    m_dataObject.ThemeFontNameBidi = GetAttributeValue(reader, "csTheme", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.ThemeFontNameBidi;
                    m_dataObject.ThemeFontNameHAnsi = GetAttributeValue(reader, "hAnsiTheme", STR_WORDPROCESSINGML_NAMESPACE) ?? m_dataObject.ThemeFontNameHAnsi;
                    break;

                case "rPrChange":
                    // An existing RevisionDefinition is reused so the change handler adds to it
                    // rather than replacing it.
                    if (m_dataObject.RevisionDefinition == null)
                        m_dataObject.RevisionDefinition = new RevisionDefinition();
                    // As with colour, the revision data only gets back to this object through the
                    // shared RevisionDefinition.
                    SubConsumer = new rPrChange_Handler(m_dataObject.RevisionDefinition, Context);
                    break;

                case "rStyle":
                    m_dataObject.StyleId = GetAttributeValue(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "rtl":
                    m_dataObject.RightToLeft = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "shadow":
                    m_dataObject.Shadow = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "smallCaps":
                    m_dataObject.SmallCaps = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "spacing":
                    // The value is read as a 16-bit integer, so it must fit the Int16 range.
                    m_dataObject.ExpansionInTwips = GetAttrValueAsInt16(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "strike":
                    m_dataObject.StrikeThrough = (OptionalValue<bool>) GetAttrValueAsBool(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "sz":
                    // Like kern and spacing, the size is read as a 16-bit integer.
                    m_dataObject.FontSize = GetAttrValueAsInt16(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
                    break;

                case "u":
                    // Only the val attribute is passed on; any other attribute of u is ignored
                    // here.
                    HandleuNodevalAttribute(GetAttributeValue(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE));
                    break;

                case "vertAlign":
                    // Each flag is set from the value, so superscript and subscript exclude each
                    // other and any other value clears both.
                    m_dataObject.Superscript = GetAttributeValue(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE) == STR_SUPERSCRIPT;
                    m_dataObject.Subscript = GetAttributeValue(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE) == STR_SUBSCRIPT;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// HandleEponymousNode handles our own node.
        /// </summary>
        /// <param name="reader">The XMLReader containing context.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // Start of our own node
            if (reader.IsStartElement() && !reader.IsEmptyElement)
            {
                // Context may be null, so start and end notices are only sent when a context
                // exists.
                if (Context != null)
                    Context.NotifyStartOfNodeNamed("rPr");
            }
            else // End of our own node
            {
                if (Context != null)
                    Context.NotifyEndOfNodeNamed("rPr");

                // The finished object is handed on before the field is cleared. Any call after
                // this that uses the field would find it null.
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// HandleuNodevalAttribute handles the multitude of possible options for creating underlined text.
        /// </summary>
        /// <param name="sValue">The value of the attribute.</param>
        private void HandleuNodevalAttribute(string sValue)
        {
            // Each value matches at most one test. An unknown or missing value leaves
            // UnderlineStyle as it was.
            if (sValue == "none")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.None;
            if (sValue == "single")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.Continuous;
            if (sValue == "dotted")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.Dotted;
            if (sValue == "dash")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.Dashed;
            if (sValue == "dotDash")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.DashDotted;
            if (sValue == "dotDotDash")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.DashDotDotted;
            if (sValue == "double")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.Double;
            if (sValue == "wavyHeavy")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.HeavyWave;
            if (sValue == "dashLong")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.LongDashed;
            if (sValue == "thick")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.Thick;
            if (sValue == "dottedHeavy")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.ThickDotted;
            if (sValue == "dashedHeavy")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.ThickDashed;
            if (sValue == "dashDotHeavy")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.ThickDashDotted;
            if (sValue == "dashDotDotHeavy")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.ThickDashDotDotted;
            if (sValue == "dashLongHeavy")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.ThickLongDashed;
            if (sValue == "wavyDouble")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.DoubleWave;
            if (sValue == "words")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.Word;
            if (sValue == "wave")
                m_dataObject.UnderlineStyle = CharacterProperties.UnderlineStyles.Wave;
        }

        /// <summary>
        /// OnSubConsumerComplete is overridden for handling the output of a sub-consumer instances.
        /// </summary>
        /// <param name="subConsumerOutput">The output returned by the sub-consumer instance/s.</param>
        public override void OnSubConsumerComplete(object subConsumerOutput) {}
    } // class
} // namespace
