/*
 * Builds a ThemeTable from a DrawingML theme part. Colours are gathered in a running
 * ColorDefinition: a colour slot start names it, and a sysClr or srgbClr child fills it and sets
 * shouldAdd. The definition is committed to Colors when the next slot or the major font starts.
 * Sub-consumers read the major and minor font definitions into objects on the table. When the
 * theme element closes, the context's theme colours are numbered by position, the table is added
 * as the completed object and the handler stops.
 */
using System.Xml;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    internal class theme_Handler : XMLConsumer
    {
        /// <summary>
        /// The colour being built, created lazily by UpdateCurrentColorDefinition when the first
        /// colour slot starts.
        /// </summary>
        ColorDefinition m_currentCD;
        /// <summary>
        /// True once the current colour has a value from sysClr or srgbClr; a slot without one is
        /// not added.
        /// </summary>
        bool shouldAdd;
        private ThemeTable m_dataObject;

        private void HandleNamedNode(XmlReader reader)
        {

            switch (reader.LocalName)
            {
                case DRAWINGMLMAIN_accessor.LT1:
                case DRAWINGMLMAIN_accessor.DK1:
                case DRAWINGMLMAIN_accessor.DK2:
                case DRAWINGMLMAIN_accessor.LT2:
                case DRAWINGMLMAIN_accessor.ACCENT1:
                case DRAWINGMLMAIN_accessor.ACCENT2:
                case DRAWINGMLMAIN_accessor.ACCENT3:
                case DRAWINGMLMAIN_accessor.ACCENT4:
                case DRAWINGMLMAIN_accessor.ACCENT5:
                case DRAWINGMLMAIN_accessor.ACCENT6:
                case DRAWINGMLMAIN_accessor.HLINK:
                case DRAWINGMLMAIN_accessor.FOLHLINK:


                    // A colour is committed when the next colour slot or the major font starts, and
                    // only if a sysClr or srgbClr filled it.
                    UpdateCurrentColorDefinition();
                    // The name goes on whichever definition UpdateCurrentColorDefinition left
                    // current: a new one after a commit, or the uncommitted one otherwise.
                    m_currentCD.ThemeName = reader.LocalName;
                    break;
                case DRAWINGMLMAIN_accessor.SYSCLR:

                    // Attributes are read by position. The first is taken as the system colour
                    // name and the second, when present, as the last colour, which must be hex.
                    m_currentCD.SystemColorName = reader.GetAttribute(0);
                    if (reader.AttributeCount > 1)
                    {
                        m_currentCD.LastColor = reader.GetAttribute(1);
                        UpdateCurrentColorDefinitionRGB(m_currentCD.LastColor);
                    }
                    shouldAdd = true;

                    break;
                case DRAWINGMLMAIN_accessor.SRGBCLR:

                    // Reads val as six hex digits in RRGGBB order; for example 1F497D gives Red
                    // 31, Green 73 and Blue 125.
                    m_currentCD.ThemeColor = reader.GetAttribute(DRAWINGMLMAIN_accessor.VAL);
                    UpdateCurrentColorDefinitionRGB(m_currentCD.ThemeColor);
                    shouldAdd = true;
                    break;
                case DRAWINGMLMAIN_accessor.MAJORFONT:
                    // The font scheme follows the colour scheme, so the last colour is committed
                    // here, before colours of the format scheme can overwrite it.
                    UpdateCurrentColorDefinition();
                    if (m_dataObject.MajorThemeFontDefinition == null)
                        m_dataObject.MajorThemeFontDefinition = new ThemeFontDefinition();
                    SubConsumer = new themeFontDefinition_Handler(m_dataObject.MajorThemeFontDefinition, this.Context);
                    break;
                case DRAWINGMLMAIN_accessor.MINORFONT:
                    // No colour is committed here, because the major font start has already
                    // committed the last one.
                    if (m_dataObject.MinorThemeFontDefinition == null)
                        m_dataObject.MinorThemeFontDefinition = new ThemeFontDefinition();
                    SubConsumer = new themeFontDefinition_Handler(m_dataObject.MinorThemeFontDefinition, this.Context);
                    break;
            }
        }

        private void UpdateCurrentColorDefinitionRGB(string stringToConvert)
        {
            // Each component takes two hex digits from the front of the string. A string shorter
            // than six characters makes Substring throw, and characters after the sixth are
            // ignored.
            string redString = stringToConvert.Substring(0, 2);
            string greenString = stringToConvert.Substring(2, 2);
            string blueString = stringToConvert.Substring(4, 2);

            m_currentCD.Red = byte.Parse(redString, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            m_currentCD.Green = byte.Parse(greenString, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            m_currentCD.Blue = byte.Parse(blueString, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
        }

        private void UpdateCurrentColorDefinition()
        {
            if (m_currentCD == null)
                m_currentCD = new ColorDefinition();

            // Without a colour value the definition is kept and reused by the next slot, which
            // overwrites its ThemeName.
            if (shouldAdd)
            {
                m_dataObject.Colors.Add(m_currentCD);
                shouldAdd = false;
                m_currentCD = new ColorDefinition();
            }
        }

        #region "Post processing activities"
        private void PostProcess(XmlReader reader)
        {
            // ColourTableIndex is the colour's position in Context.ThemeTable.Colors, starting at
            // 0.
            for (int i = 0; i < Context.ThemeTable.Colors.Count; i++)
            {
                Context.ThemeTable.Colors[i].ColourTableIndex = i;
            }
        }
        #endregion

        // constructors
        public theme_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new ThemeTable();
        }

        public theme_Handler(ThemeTable dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == DRAWINGMLMAIN_accessor.THEME)
                HandleEponymousNode(reader);
            else if (string.IsNullOrEmpty(reader.LocalName))
                return;
            else if (reader.IsStartElement())
                HandleNamedNode(reader);
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            // Runs on the closing theme tag or on a self-closing one.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                PostProcess(reader);
                this.AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
