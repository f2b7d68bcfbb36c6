/*
 * Fills a CellWidth from one tcW element and reports it through AddCompletedObject. HandleNode
 * forwards only nodes named tcW. The first start tag is read by HandleStartNode, and the handler
 * finishes on the end tag or, for a self-closing element, in the same call.
 */
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Consumes one w:tcW element: the width comes from w on the start tag, and the unit comes from
    /// type on the start tag.
    /// </summary>
    internal class tcW_Handler : XMLConsumer
    {
        private Taldetix.Fcs.DocObjects.WordProcessor.CellWidth m_dataObject;
        /// <summary>
        /// Set after the first start tag, so a later tcW start element is not read again.
        /// </summary>
        private bool m_bSeenOurStartNode;

        private void HandletcWNodetypeAttribute(string sValue)
        {

            // Unknown or missing type values leave PreferredWidthUnits unchanged. dxa is
            // twentieths of a point and pct is fiftieths of a percent, so w="2500" with type="pct"
            // means 50%.
            switch (sValue)
            {
                case "nil":
                    m_dataObject.PreferredWidthUnits = Taldetix.Fcs.DocObjects.WordProcessor.CellWidth.WidthUnits.None;
                    break;
                case "dxa":
                    m_dataObject.PreferredWidthUnits = Taldetix.Fcs.DocObjects.WordProcessor.CellWidth.WidthUnits.Twips;
                    break;
                case "auto":
                    m_dataObject.PreferredWidthUnits = Taldetix.Fcs.DocObjects.WordProcessor.CellWidth.WidthUnits.Auto;
                    break;
                case "pct":
                    m_dataObject.PreferredWidthUnits = Taldetix.Fcs.DocObjects.WordProcessor.CellWidth.WidthUnits.PercentageTimesFifty;
                    break;
            }
            return;
        }

        public tcW_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new Taldetix.Fcs.DocObjects.WordProcessor.CellWidth();
        }

        public tcW_Handler(Taldetix.Fcs.DocObjects.WordProcessor.CellWidth dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
        }

        protected override void HandleStartNode(XmlReader reader)
        {
            // The width is stored as given, with no unit conversion; the units are kept
            // separately.
            m_dataObject.PreferredWidth = (int) XMLConsumer.GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            HandletcWNodetypeAttribute(GetAttributeValue(reader, "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "tcW")
            {
                HandleEponymousNode(reader);
            }
        }
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                if (!m_bSeenOurStartNode)
                {
                    this.HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else
                {
                    return;
                }
            }
            // A self-closing <w:tcW w="2880" w:type="dxa"/> is read above and completed here in
            // one call. m_dataObject is cleared afterwards, so the handler is single-use.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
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
