using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// pPrChange_Handler handles the pPrChange element.
    /// </summary>
    internal class pPrChange_Handler : XMLConsumer
    {
        /// <summary>
        /// Data saved in the DataObject as we parse.
        /// </summary>
        private RevisionDefinition m_dataObject;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">The parsing context (stack).</param>
        public pPrChange_Handler(ParsingContext context) : base(context)
        {
            // A new RevisionDefinition is used when no existing one is passed in.
            m_dataObject = new RevisionDefinition();
        }

        /// <summary>
        /// Constructor used when we wish to build on an existing revision definition, rather than a new one.
        /// </summary>
        /// <param name="dataObject">Existing data to work with.</param>
        /// <param name="context">The parsing context (stack).</param>
        public pPrChange_Handler(RevisionDefinition dataObject, ParsingContext context) : base(context)
        {
            // The caller's RevisionDefinition is filled in place.
            m_dataObject = dataObject;
        }

        /// <summary>
        /// HandleNode is called with an XmlReader that is positioned at the start of another node.
        /// </summary>
        /// <param name="reader">An XmlReader positioned at the start of a node.</param>
        public override void HandleNode(XmlReader reader)
        {
            // Elements with any other name are skipped, so nothing inside pPrChange is read into
            // the revision object.
            if (reader.LocalName == "pPrChange")
                HandleEponymousNode(reader);

            // Is this one of the many possible sub-nodes?
            // NA - No child objects to handle here.
        }

        // NA - HandleNamedNode(), there are no child elements to handle.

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
                    Context.NotifyStartOfNodeNamed("pPrChange");
            }
            else // End of our own node
            {
                if (Context != null)
                    Context.NotifyEndOfNodeNamed("pPrChange");

                // A self-closing pPrChange takes this branch at once, so it sends an end notice
                // without a matching start notice.
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                // Clearing the field after hand-off means any later use of it would find it null.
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
