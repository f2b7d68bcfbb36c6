using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// tabs_tab_Handler handles the tabs/tab element.
    /// </summary>
    internal class tabs_tab_Handler : XMLConsumer
    {
        /// <summary>
        /// Data saved in the DataObject as we parse.
        /// </summary>
        private Tab m_dataObject;

        /// <summary>
        /// Var to indicate whether we've seen the start node for this handler.
        /// </summary>
        private bool m_bSeenOurStartNode;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">The parsing context (stack).</param>
        public tabs_tab_Handler(ParsingContext context) : base(context)
        {
            // A new Tab is used when no existing tab is passed in.
            m_dataObject = new Tab();
        }

        /// <summary>
        /// Constructor used when we wish to build on an existing tab, rather than a new one.
        /// </summary>
        /// <param name="dataObject">Existing data to work with.</param>
        /// <param name="context">The parsing context (stack).</param>
        public tabs_tab_Handler(Tab dataObject, ParsingContext context) : base(context)
        {
            // The caller's Tab is filled in place; tabs_Handler relies on this because it has
            // already added the tab to its list.
            m_dataObject = dataObject;
        }

        /// <summary>
        /// HandleStartNode is called with an XmlReader that is positioned at the start of
        /// our own node.
        /// </summary>
        /// <param name="reader">An XmlReader positioned at the start of our node.</param>
        protected override void HandleStartNode(XmlReader reader)
        {
            //--------------------------------------------------------------
            // Read the attributes of this tab node
            //--------------------------------------------------------------

            // Alignment
            string sValue = GetAttributeValue(reader, STR_VAL, STR_WORDPROCESSINGML_NAMESPACE);
            // Alignment values outside this list leave Alignment unchanged.
            switch (sValue)
            {
                case "bar": m_dataObject.Alignment = Tab.Alignments.Bar; break;
                case "center": m_dataObject.Alignment = Tab.Alignments.Center; break;
                case "clear": m_dataObject.Alignment = Tab.Alignments.Clear; break;
                case "decimal": m_dataObject.Alignment = Tab.Alignments.Decimal; break;
                case "left": m_dataObject.Alignment = Tab.Alignments.Left; break;
                case "num": m_dataObject.Alignment = Tab.Alignments.Num; break;
                case "right": m_dataObject.Alignment = Tab.Alignments.Right; break;
            }

            // Position
            m_dataObject.Position = (int) GetAttrValueAsInt32(reader, "pos", STR_WORDPROCESSINGML_NAMESPACE);

            // Leading symbol
            sValue = GetAttributeValue(reader, "leader", STR_WORDPROCESSINGML_NAMESPACE);
            // Leader values outside this list, including a missing leader, leave LeadingSymbol
            // unchanged.
            switch (sValue)
            {
                case "dot": m_dataObject.LeadingSymbol = Tab.LeadingSymbols.Dots; break;
                case "heavy": m_dataObject.LeadingSymbol = Tab.LeadingSymbols.Thickline; break;
                case "hyphen": m_dataObject.LeadingSymbol = Tab.LeadingSymbols.Hyphens; break;
                case "middleDot": m_dataObject.LeadingSymbol = Tab.LeadingSymbols.MiddleDots; break;
                case "none": m_dataObject.LeadingSymbol = Tab.LeadingSymbols.None; break;
                case "underscore": m_dataObject.LeadingSymbol = Tab.LeadingSymbols.Underline; break;
            }
        }

        /// <summary>
        /// HandleNode is called with an XmlReader that is positioned at the start of another node.
        /// </summary>
        /// <param name="reader">An XmlReader positioned at the start of a node.</param>
        public override void HandleNode(XmlReader reader)
        {
            // Is it our start or end node?
            if (reader.LocalName == "tab")
                HandleEponymousNode(reader);

            // Is this one of the many possible sub-nodes?
            // NA - No child objects to handle here.
        }

        /// <summary>
        /// HandleEponymousNode handles our own node.
        /// </summary>
        /// <param name="reader">The XMLReader containing context.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // Start of our own node
            if (reader.IsStartElement())
            {
                // The attributes are read only the first time, so a repeated start notice for the
                // same tab cannot overwrite values already read.
                if (!m_bSeenOurStartNode)
                {
                    // The attributes are read before the flag is set, so the flag only means the
                    // start node has been processed.
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else
                    return;
            }

            // Start (possibly empty) end of our own node
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                // A self-closing tab reaches this after its attributes are read in the same call,
                // so it is completed at once. A tab with separate open and close tags is completed
                // at its end tag.
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// OnSubConsumerComplete is overridden for handling the output of a sub-consumer instances.
        /// </summary>
        /// <param name="subConsumerOutput">The output returned by the sub-consumer instance/s.</param>
        public override void OnSubConsumerComplete(object subConsumerOutput) {}
    } // class
} // namespace
