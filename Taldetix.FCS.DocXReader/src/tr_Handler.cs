using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>Handler for Word tr elements.</summary>
    internal class tr_Handler : XMLConsumer
    {
        private TableRow m_dataObject;

        /// <summary>Handles the "tr" docx node producing a TableRow representing its contents.</summary>
        public tr_Handler(ParsingContext context)
            :base(context)
        {
        }

        /// <summary>Provide xml reader positioned at given element that belongs to us.</summary>
        public override void HandleNode(XmlReader reader)
        {
            // Both tags of the row pass through here; the opening tag creates the row, the closing
            // tag completes it.
            if (reader.LocalName == "tr")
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
                case "trPr":
                    // m_dataObject is only set by the opening tr tag, so child elements seen
                    // before it would fail here.
                    if (m_dataObject.RowFormatting == null)
                    {
                        m_dataObject.RowFormatting = new TableRowDefinition();
                    }

                    // The row properties object is shared, so trPr_Handler writes straight into
                    // this row.
                    SubConsumer = new trPr_Handler(m_dataObject.RowFormatting, Context);

                    break;
                case "tc":
                    // Cells, bookmarks and other content are produced by their own handlers and
                    // are not attached to m_dataObject here.
                    SubConsumer = new tc_Handler(Context);
                    break;

                case "bookmarkStart":
                    SubConsumer = new bookmarkStart_Handler(Context);
                    break;

                case "bookmarkEnd":
                    SubConsumer = new bookmarkEnd_Handler(Context);
                    break;

                default:
                    break;
            }
        }

        /// <summary>Called when we hit another node with the same name as that used by this handler.</summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                // A start marker is emitted before the row itself, so consumers see the marker,
                // then the cells, then the closing row object.
                AddCompletedObject(new TableRow(true));
                m_dataObject = new TableRow(false);
            }

            // For our own sanity we only do this if the element isn't an empty element type.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                // For a self-closing tr both branches run, giving the start marker and an empty
                // row in one call.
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
