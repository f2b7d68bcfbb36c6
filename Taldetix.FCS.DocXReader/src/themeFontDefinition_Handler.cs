/*
 * Fills one ThemeFontDefinition from a majorFont or minorFont element by copying the typeface
 * attribute of its latin, ea and cs children. When that element closes or is empty, the object is
 * passed to AddCompletedObject and the handler marks itself finished.
 */
using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    class themeFontDefinition_Handler : XMLConsumer
    {
        private ThemeFontDefinition m_dataObject;

        public themeFontDefinition_Handler(ParsingContext context) : base(context) 
        {
            m_dataObject = new ThemeFontDefinition();
        }

        /// <summary>
        /// Typefaces read here are written onto the caller's existing instance rather than a new
        /// one.
        /// </summary>
        public themeFontDefinition_Handler(ThemeFontDefinition dataObject, ParsingContext context) : base(context) 
        {
            m_dataObject = dataObject;
        }

        protected override void HandleStartNode(XmlReader reader)
        {
        }

        public override void HandleNode(XmlReader reader)
        {
            // Both names are handled alike, and which one is being read is not recorded.
            if (reader.LocalName == "majorFont" || reader.LocalName == "minorFont")
            {
                HandleEponymousNode(reader);
            }
            else
            {
                if (string.IsNullOrEmpty(reader.LocalName))
                    return;
                if (reader.IsStartElement())
                    HandleNamedNode(reader);
            }
        }

        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "latin":
                    // GetAttribute returns null when typeface is absent, so the property is set to
                    // null.
                    m_dataObject.HAnsiTheme = reader.GetAttribute("typeface");
                    break;
                case "ea":
                    m_dataObject.EastAsiaTheme = reader.GetAttribute("typeface");
                    break;
                case "cs":
                    m_dataObject.BidiTheme = reader.GetAttribute("typeface");
                    break;
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            // An empty majorFont goes straight to the else branch and yields an object with no
            // typefaces set.
            if (reader.IsStartElement() && !reader.IsEmptyElement)
                HandleStartNode(reader);
            else
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
