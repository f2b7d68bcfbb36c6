using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>Handler for Word trPr elements.</summary>
    internal class trPr_Handler : XMLConsumer
    {
        /// <summary>
        /// When passed in, this is the row's own RowFormatting, so values set here appear on the
        /// row.
        /// </summary>
        private TableRowDefinition m_dataObject;

        /// <summary>Constructs a consumer handler for table row properties elements - trPr.</summary>
        public trPr_Handler(ParsingContext context)
            :base(context)
        {
            m_dataObject = new TableRowDefinition();
        }

        /// <summary>Constructs a consumer handler for table row properties elements - trPr.</summary>
        public trPr_Handler(TableRowDefinition dataObject, ParsingContext context)
            :base(context)
        {
            m_dataObject = dataObject;
        }

        /// <summary>Provide xml reader positioned at given element that belongs to us.</summary>
        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "trPr")
            {
                HandleEponymousNode(reader);
                return;
            }

            if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement())
            {
                return;
            }

            HandleNamedNode(reader);
        }

        /// <summary>Handle node which we've not defined a node handler for.</summary>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "trHeight":
                    // Only trHeight's val is read; its height rule and other row properties are
                    // ignored.
                    m_dataObject.Height = GetAttrValueAsInt32(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;

                default:
                    break;
            }
        }

        /// <summary>Called when we hit another node with the same name as that used by this handler.</summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            // For our own sanity we only do this if the element isn't an empty element type.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                // The object goes out as a completed item even when it belongs to a row, so it can
                // appear both on its own and as RowFormatting.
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
