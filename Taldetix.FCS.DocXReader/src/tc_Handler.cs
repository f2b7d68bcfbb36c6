using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>Handler for Word tc elements.</summary>
    internal class tc_Handler : XMLConsumer
    {
        /// <summary>
        /// Null until the opening tc tag arrives, and null again once the cell is handed off.
        /// </summary>
        private TableCell m_dataObject;

        /// <summary>Default constructor; the data object is created when the tc element starts.</summary>
        public tc_Handler(ParsingContext context)
            :base(context)
        {
        }

        /// <summary>Provide xml reader positioned at given element that belongs to us.</summary>
        public override void HandleNode(XmlReader reader)
        {
            // Both tags of the cell pass through here; the opening tag creates the cell, the
            // closing tag completes it.
            if (reader.LocalName == "tc")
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
                case "tcPr":
                    // m_dataObject is only set by the opening tc tag, so a tcPr seen before it
                    // would fail here.
                    if (m_dataObject.CellFormatting == null)
                    {
                        m_dataObject.CellFormatting = new CellFormatting();
                    }
                    // Shared formatting object, so tcPr_Handler fills this cell's properties
                    // directly.
                    SubConsumer = new tcPr_Handler(m_dataObject.CellFormatting, Context);

                    break;
                case "p":
                    SubConsumer = new p_Handler(Context);
                    break;
                case "tbl":
                    // Nested tables get a fresh tbl_Handler, so a table inside a cell is read with
                    // the same rules as the outer one.
                    SubConsumer = new tbl_Handler(Context);
                    break;

                case "bookmarkStart":
                    SubConsumer = new bookmarkStart_Handler(Context);
                    break;
                case "bookmarkEnd":
                    SubConsumer = new bookmarkEnd_Handler(Context);
                    break;

                // Move, comment and revision markers inside a cell are produced as separate
                // objects by their handlers, not attached to the cell.
                case "moveFromRangeStart":
                    SubConsumer = new moveFromRangeStart_Handler(Context);
                    break;
                case "moveFromRangeEnd":
                    SubConsumer = new moveFromRangeEnd_Handler(Context);
                    break;
                case "moveToRangeStart":
                    SubConsumer = new moveToRangeStart_Handler(Context);
                    break;
                case "moveToRangeEnd":
                    SubConsumer = new moveToRangeEnd_Handler(Context);
                    break;

                case "commentRangeStart":
                    SubConsumer = new commentRangeStart_Handler(Context);
                    break;
                case "commentRangeEnd":
                    SubConsumer = new commentRangeEnd_Handler(Context);
                    break;

                case "ins":
                    SubConsumer = new ins_Handler(Context);
                    break;
                case "del":
                    SubConsumer = new del_Handler(Context);
                    break;

                case "moveFrom":
                    SubConsumer = new moveFrom_Handler(Context);
                    break;

                case "moveTo":
                    SubConsumer = new moveTo_Handler(Context);
                    break;

                // Unlisted children get no sub-consumer and their content is skipped by this
                // handler.
                default:
                    break;
            }

        }

        /// <summary>Called when we hit another node with the same name as that used by this handler.</summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                // A start marker precedes the cell, so consumers see the marker, then the
                // contents, then the closing cell object.
                AddCompletedObject(new TableCell(true));
                m_dataObject = new TableCell(false);
            }

            // For our own sanity we only do this if the element isn't an empty element type.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                // For a self-closing tc both branches run, giving the start marker and an empty
                // cell in one call.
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
