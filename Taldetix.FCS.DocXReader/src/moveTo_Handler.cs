/*
 * Turns a moveTo element into TrackedInsertion objects: an opener before its content and a closer
 * after it. A moved-to range is therefore emitted the same way as an inserted one. HandleNode
 * splits the moveTo element's own tags from its children's start tags. Each recognised child gets
 * a new handler through SubConsumer and releases the opener built in the constructor. The
 * element's end tag, or a self-closing moveTo, emits a new closer and sets IsFinished.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Uses TrackedInsertion rather than a move-specific type, so moveTo is emitted the same way as
    /// ins.
    /// </summary>
    internal class moveTo_Handler : XMLConsumer
    {
        /// <summary>
        /// The opener not yet emitted. It becomes null once handed over, and stays null for the
        /// rest of this handler's life.
        /// </summary>
        private TrackedInsertion m_dataObject;
        #region CONSTRUCTORS
        /// <summary>
        /// Creates the opener with true; the closer is built later with false.
        /// </summary>
        public moveTo_Handler(ParsingContext context) : base(context)
        {
            m_dataObject = new TrackedInsertion(true);
        }
        /// <summary>
        /// Accepts an opener from the caller; it is handed over exactly as received.
        /// </summary>
        public moveTo_Handler(TrackedInsertion dataObject, ParsingContext context) : base(context)
        {
            m_dataObject = dataObject;
        }
        #endregion CONSTRUCTORS
        #region HANDLENODE

        /// <summary>
        /// Matches on LocalName, so the namespace prefix does not matter. Text, whitespace and
        /// children's end tags return early. Self-closing children pass IsStartElement and go on to
        /// HandleNamedNode.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {

            // we are interested in moveTo or nothing at all
            if (reader.LocalName == "moveTo")
                HandleEponymousNode(reader);
            else if (String.IsNullOrEmpty(reader.LocalName) || (reader.IsStartElement() == false))
                return;
            else
                HandleNamedNode(reader);
        }


        /// <summary>
        /// The opener goes to AddCompletedObject as each new child handler is set up, before that
        /// child produces anything. From the second child on, the field is already null and null is
        /// passed.
        /// </summary>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "r":
                    {
                        SubConsumer = new r_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "bookmarkStart":
                    {
                        SubConsumer = new bookmarkStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "bookmarkEnd":
                    {
                        SubConsumer = new bookmarkEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "moveFromRangeStart":
                    {
                        SubConsumer = new moveFromRangeStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "moveFromRangeEnd":
                    {
                        SubConsumer = new moveFromRangeEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "moveToRangeStart":
                    {
                        SubConsumer = new moveToRangeStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "moveToRangeEnd":
                    {
                        SubConsumer = new moveToRangeEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "commentRangeStart":
                    {
                        SubConsumer = new commentRangeStart_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "commentRangeEnd":
                    {
                        SubConsumer = new commentRangeEnd_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "ins":
                    {
                        SubConsumer = new ins_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "del":
                    {
                        SubConsumer = new del_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "moveFrom":
                    {
                        SubConsumer = new moveFrom_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                case "moveTo":
                    {
                        SubConsumer = new moveTo_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                // An unrecognised child sets no SubConsumer and leaves the opener where it is.
                default:
                    break;
            }
        }

        /// <summary>
        /// A non-empty moveTo start tag leaves everything pending. The end tag or an empty moveTo
        /// emits a new TrackedInsertion built with false as the closer and finishes the handler.
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement() == false || reader.IsEmptyElement == true)
            {
                AddCompletedObject(new TrackedInsertion(false));
                IsFinished = true;
                m_dataObject = null;
            }
        }

        #endregion HANDLENODE
        #region ONSUBCONSUMERCOMPLETE
        /// <summary>
        /// Child output is ignored; moveTo contributes only its opener and closer.
        /// </summary>
        public override void OnSubConsumerComplete(Object subConsumerOutput)
        {
            return;
        }
        #endregion ONSUBCONSUMERCOMPLETE
    }
}
