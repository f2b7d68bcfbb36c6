using System.Xml;
using System.Collections.Generic;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// tabs_Handler handles the tabs element.
    /// </summary>
    internal class tabs_Handler : XMLConsumer
    {
        /// <summary>
        /// Data saved in the DataObject as we parse.
        /// </summary>
        private TabDefinition m_dataObject;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">The parsing context (stack).</param>
        public tabs_Handler(ParsingContext context) : base(context)
        {
            // A new TabDefinition is used when no existing one is passed in.
            m_dataObject = new TabDefinition();
        }

        /// <summary>
        /// Constructor used when we wish to build on an existing tab definition, rather than a new set.
        /// </summary>
        /// <param name="dataObject">Existing data to work with.</param>
        /// <param name="context">The parsing context (stack).</param>
        public tabs_Handler(TabDefinition dataObject, ParsingContext context) : base(context)
        {
            // The caller's TabDefinition is filled in place, so new tabs are added to its existing
            // list.
            m_dataObject = dataObject;
        }

        /// <summary>
        /// HandleNode is called with an XmlReader that is positioned at the start of another node.
        /// </summary>
        /// <param name="reader">An XmlReader positioned at the start of a node.</param>
        public override void HandleNode(XmlReader reader)
        {
            // Is it our start or end node?
            if (reader.LocalName == "tabs")
            {
                // The tabs tags go to HandleEponymousNode, and returning keeps them out of the
                // child switch.
                HandleEponymousNode(reader);
                return;
            }

            // Is this one of the many possible sub-nodes?
            // Note - we only need to concern ourselves with 'start elements' as this element
            // primarily consists of empty child elements including the properties we wish to read.
            if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement()) return;
            // Only child start elements get this far, so the end tag of a tab child is never seen
            // here.
            HandleNamedNode(reader);
        }

        /// <summary>
        /// HandleNamedNode handles nodes other than the end node.
        /// </summary>
        /// <param name="reader">The XMLReader containing context.</param>
        private void HandleNamedNode(XmlReader reader)
        {
            string sLocalName = reader.LocalName;
            switch (sLocalName)
            {
                case "tab":
                    // The list is created on first use, so a tabs element with no tab children
                    // leaves Tabs as it was, possibly null.
                    if (m_dataObject.Tabs == null)
                        m_dataObject.Tabs = new List<Tab>();
                    // The tab is added to the list before it is parsed, so tabs keep their
                    // document order. tabs_tab_Handler fills this same instance.
                    Tab tab = new Tab();
                    m_dataObject.Tabs.Add(tab);
                    // The result of the sub-handler is ignored, so the tab's values only arrive
                    // through the shared instance.
                    SubConsumer = new tabs_tab_Handler(tab, Context);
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
            // End of our node (either start/empty or end node)
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                // The object is handed on before the field is cleared; any later use of the field
                // would find it null.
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
