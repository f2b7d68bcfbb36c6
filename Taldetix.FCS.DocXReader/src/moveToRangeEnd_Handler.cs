using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Consumer that handles the moveToRangeEnd node.
    /// </summary>
    internal class moveToRangeEnd_Handler : XMLConsumer
    {
        #region Attributes

        /// <summary>
        /// Text element that must be filled by the handler.
        /// </summary>
        private MoveToRangeEnd m_dataObject;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.moveToRangeEnd"/>.
        /// </summary>
        /// <param name="context">The ParsingContext.</param>
        public moveToRangeEnd_Handler(ParsingContext context)
            : base(context)
        {
            // The marker is complete as soon as it is created; no attributes or children are read
            // into it.
            m_dataObject = new MoveToRangeEnd();
        }

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.moveToRangeEnd"/>.
        /// </summary>
        /// <param name="dataObject">The data object containing the text.</param>
        /// <param name="context">The parsing context.</param>
        public moveToRangeEnd_Handler(MoveToRangeEnd dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Read the XmlNode from the XmlReader and creates the corresponding subdata.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        public override void HandleNode(XmlReader reader)
        {
            // Any node other than the marker's own tag is ignored, including all child elements.
            if (reader.LocalName == "moveToRangeEnd")
            {
                HandleEponymousNode(reader);
            } 
        }


        
        /// <summary>
        /// Read the XmlNode from the XmlReader and creates the corresponding subdata when the node is named like the element of the Handler in contrast to a named node.
        /// </summary>
        /// <param name="reader">The XmlReader to get the data.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // Emits the marker on a self-closing tag or on the end tag; a start tag with content
            // waits for its end.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                // Cleared so the marker is emitted only once per handler.
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Called when one of the sub consumer is done parsing its XmlNode.
        /// </summary>
        /// <remarks>This method is called by its SubConsumer.</remarks>
        /// <param name="subConsumerOutput">The object parsed by the sub consumer (can be null)</param>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {

          

        }
        #endregion
    }
}
