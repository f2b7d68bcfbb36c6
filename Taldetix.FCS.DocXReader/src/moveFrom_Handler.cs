using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Consumer that handles the moveFrom node.
    /// </summary>
    internal class moveFrom_Handler : XMLConsumer
    {
        #region Attributes

        /// <summary>
        /// Text element that must be filled by the handler.
        /// </summary>
        private TrackedDeletion m_dataObject;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.moveFrom"/>.
        /// </summary>
        /// <param name="context">The ParsingContext.</param>
        public moveFrom_Handler(ParsingContext context)
            : base(context)
        {
            // The default object is built with true, while the end of the element emits a separate
            // TrackedDeletion built with false, so the pair brackets the moved-away content.
            m_dataObject = new TrackedDeletion(true);
        }

        /// <summary>
        /// Construct a Handler for the XML node type <see cref="Consumer.moveFrom"/>.
        /// </summary>
        /// <param name="dataObject">The data object containing the text.</param>
        /// <param name="context">The parsing context.</param>
        public moveFrom_Handler(TrackedDeletion dataObject, ParsingContext context)
            : base(context)
        {
            // The caller keeps ownership of the passed object; it is handed on as a completed
            // object the first time a child element is seen.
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
            // Both the start and the end tag of moveFrom arrive here, so the eponymous branch must
            // tell them apart by IsStartElement and IsEmptyElement.
            if (reader.LocalName == "moveFrom")
            {
                HandleEponymousNode(reader);
            }
            
                else if (!String.IsNullOrEmpty(reader.LocalName) && reader.IsStartElement() )
                {
                    // Only start tags of other elements are dispatched; end tags of children and
                    // nameless nodes such as text fall through and are ignored here.
                    HandleNamedNode(reader);
                }
            
        }

        /// <summary>
        /// Read the XmlNode from the XmlReader and creates the corresponding subdata when the node is named in contrast to the eponymous node.
        /// </summary>
        /// <param name="reader">The XmlReader to get the data.</param>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {

                // Every recognised child first flushes the pending opening object, then sets it to
                // null, so the opening marker reaches the parser before any child output and at
                // most once.
                case "moveFrom":
                    // A nested moveFrom gets a fresh handler that builds its own opening object
                    // instead of sharing this one.
                    SubConsumer = new moveFrom_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "moveTo":
                    SubConsumer = new moveTo_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "moveFromRangeStart":
                    SubConsumer = new moveFromRangeStart_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "moveFromRangeEnd":
                    SubConsumer = new moveFromRangeEnd_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "moveToRangeStart":
                    SubConsumer = new moveToRangeStart_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "moveToRangeEnd":
                    SubConsumer = new moveToRangeEnd_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "bookmarkStart":
                    SubConsumer = new bookmarkStart_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "bookmarkEnd":
                    SubConsumer = new bookmarkEnd_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "commentRangeStart":
                    SubConsumer = new commentRangeStart_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "commentRangeEnd":
                    SubConsumer = new commentRangeEnd_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "ins":
                    SubConsumer = new ins_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                case "del":
                    SubConsumer = new del_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

                // Runs are the usual content inside a moved-away range; any child name not listed
                // here is skipped without a sub consumer.
                case "r":
                    SubConsumer = new r_Handler(Context);
                    AddCompletedObject(m_dataObject);
                    m_dataObject = null;
                    
                    break;

            
            }
        }

        
        /// <summary>
        /// Read the XmlNode from the XmlReader and creates the corresponding subdata when the node is named like the element of the Handler in contrast to a named node.
        /// </summary>
        /// <param name="reader">The XmlReader to get the data.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // An end tag or a self-closing moveFrom closes the range: a closing object is emitted
            // and the handler marks itself finished. A self-closing element therefore yields only
            // the closing object, since no child flushed the opening one.
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                AddCompletedObject(new TrackedDeletion(false));
                IsFinished = true;
                // Clearing the field keeps a later call from flushing the opening object after the
                // close.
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
