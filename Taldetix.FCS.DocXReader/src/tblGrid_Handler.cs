using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>Handler for Word tblGrid elements.</summary>
    internal class tblGrid_Handler : XMLConsumer
    {
        /// <summary>
        /// Shared with the caller when passed in, so widths added here land on the caller's
        /// TableGrid as well.
        /// </summary>
        private TableGrid m_dataObject;

        /// <summary>Default constructor that starts with a new data object.</summary>
        public tblGrid_Handler(ParsingContext context)
            :base(context)
        {
            m_dataObject = new TableGrid();

            // Create a column list on the dataObject
            if (m_dataObject.ColumnWidths == null)
            {
                // A fresh TableGrid is assumed to have no list yet; every gridCol appends to it,
                // so it must exist before the first child arrives.
                m_dataObject.ColumnWidths = new System.Collections.Generic.List<int>();
            }
        }

        /// <summary>Construcor that takes an existing dataObject to work with.</summary>
        public tblGrid_Handler(TableGrid dataObject, ParsingContext context)
            :base(context)
        {
            m_dataObject = dataObject;

            // Create a column list on the dataObject if it hasn't got one already
            if (m_dataObject.ColumnWidths == null)
            {
                // An existing list is kept, so a reused grid accumulates widths after any it
                // already holds rather than being reset.
                m_dataObject.ColumnWidths = new System.Collections.Generic.List<int>();
            }
        }

        /// <summary>Provide xml reader positioned at given element that belongs to us.</summary>
        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "tblGrid")
            {
                // Both the opening and closing tblGrid tags arrive here; only the closing or
                // self-closing one completes the grid.
                HandleEponymousNode(reader);
                return;
            }

            // End tags and nodes without a local name are ignored so only child start elements are
            // dispatched.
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
                case "gridCol":
                    // Widths are appended in document order, so list index N is the width of grid
                    // column N; a missing or unparsable w goes through GetAttrValueAsInt32
                    // unchanged.
                    m_dataObject.ColumnWidths.Add(GetAttrValueAsInt32(reader, "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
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
                // Runs once, on the closing tag or on a self-closing tblGrid, which yields an
                // empty width list.
                AddCompletedObject(m_dataObject);
                this.IsFinished = true; 
                // Cleared after hand-off so the handler cannot modify the completed object
                // further.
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
