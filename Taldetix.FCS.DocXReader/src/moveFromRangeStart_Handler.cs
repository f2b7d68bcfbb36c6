using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Consumer that handles the moveFromRangeStart node.
    /// </summary>
    internal class moveFromRangeStart_Handler : XMLConsumer
    {
        #region Attributes

        /// <summary>
        /// Text element that must be filled by the handler.
        /// </summary>
        private MoveFromRangeStart m_dataObject;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.moveFromRangeStart"/>.
        /// </summary>
        /// <param name="context">The ParsingContext.</param>
        public moveFromRangeStart_Handler(ParsingContext context)
            : base(context)
        {
            // The marker is complete as soon as it is created; this handler reads no attributes or
            // children into it.
            m_dataObject = new MoveFromRangeStart();
        }

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.moveFromRangeStart"/>.
        /// </summary>
        /// <param name="dataObject">The data object containing the text.</param>
        /// <param name="context">The parsing context.</param>
        public moveFromRangeStart_Handler(MoveFromRangeStart dataObject, ParsingContext context)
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
            // Children and other nodes are ignored, so only the marker's own tag can finish this
            // handler.
            if (reader.LocalName == "moveFromRangeStart")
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
            // A start tag with content is left open until its end tag arrives; a self-closing tag
            // or the end tag emits the marker once and finishes.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                // Cleared so the same marker cannot be emitted twice.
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
