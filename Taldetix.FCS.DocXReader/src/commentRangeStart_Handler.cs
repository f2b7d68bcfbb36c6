using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>Handler for Word commentRangeStart elements.</summary>
    internal class commentRangeStart_Handler : XMLConsumer
    {
        private AnnotationReference m_dataObject;
        /// <summary>
        /// Only the first start tag is used; later commentRangeStart start tags are ignored so the
        /// id is read once.
        /// </summary>
        private bool m_bSeenOurStartNode;

        /// <summary>Default constructor that starts with a new data object.</summary>
        public commentRangeStart_Handler(ParsingContext context)
            :base(context)
        {
            m_dataObject = new AnnotationReference();
            // Forced even for a supplied object, so this handler always produces a start marker.
            m_dataObject.IsStart = true;
        }

        /// <summary>Construcor that takes an existing dataObject to work with.</summary>
        public commentRangeStart_Handler(AnnotationReference dataObject, ParsingContext context)
            :base(context)
        {
            m_dataObject = dataObject;
            m_dataObject.IsStart = true;
        }

        /// <summary>Provide xml reader positioned at node.</summary>
        /// <remarks>Derived classes override this to handle reending a newly encountered node.</remarks>
        protected override void HandleStartNode(XmlReader reader)
        {
            // The id pairs this marker with the commentRangeEnd carrying the same value.
            m_dataObject.Id = GetAttrValueAsInt32(reader, "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        }

        /// <summary>Provide xml reader positioned at given element that belongs to us.</summary>
        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "commentRangeStart")
            {
                HandleEponymousNode(reader);
                return;
            }

            // Child nodes are ignored; only the element's own tags matter.
            return;
        }

        /// <summary>Called when we hit another node with the same name as that used by this handler.</summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                if (!m_bSeenOurStartNode)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else
                {
                    // Returns before the completion check, so a second start tag cannot finish the
                    // handler.
                    return;
                }
            }

            // For our own sanity we only do this if the element isn't an empty element type.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                // Usually reached on the first call, since the marker is normally self-closing;
                // otherwise on its end tag.
                AddCompletedObject(m_dataObject);
                this.IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>Called when a dependency sub-consumer has completed creating its output.</summary>
        /// <remarks>Empty implemention for derived classes that don't create sub-consumers.</remarks>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }

}
