/*
 * Turns a tracked-insertion element into an opening and a closing TrackedInsertion object around
 * its content, within the same XMLConsumer handler chain. HandleNode separates the ins element's
 * own tags from its children's start tags. Each recognised child is given to a new handler through
 * SubConsumer, and the opening object made in the constructor is handed over as that child begins.
 * When the ins element closes, or is self-closing, a new closing object is emitted and IsFinished
 * is set.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// The handler's only output is the pair of TrackedInsertion objects passed to
    /// AddCompletedObject.
    /// </summary>
    internal class ins_Handler : XMLConsumer
    {
        /// <summary>
        /// Holds the opener until the first recognised child arrives. It is then set to null so
        /// that object cannot be emitted again.
        /// </summary>
        private TrackedInsertion m_dataObject;
        #region CONSTRUCTORS
        /// <summary>
        /// The object built with true is the opener; HandleEponymousNode builds the closer with
        /// false.
        /// </summary>
        public ins_Handler(ParsingContext context) : base(context)
        {
            m_dataObject = new TrackedInsertion(true);
        }
        /// <summary>
        /// Takes a ready-made opener from the caller instead of building one. This handler does not
        /// change it before emitting it.
        /// </summary>
        public ins_Handler(TrackedInsertion dataObject, ParsingContext context) : base(context)
        {
            m_dataObject = dataObject;
        }
        #endregion CONSTRUCTORS
        #region HANDLENODE

        /// <summary>
        /// Only the ins tags themselves and the start tags of children matter. Nodes with no local
        /// name, such as text or whitespace, and end tags of children return early. A self-closing
        /// child counts as a start element and is dispatched.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {

            // we are interested in ins or nothing at all
            if (reader.LocalName == "ins")
                HandleEponymousNode(reader);
            else if (String.IsNullOrEmpty(reader.LocalName) || (reader.IsStartElement() == false))
                return;
            else
                HandleNamedNode(reader);
        }


        /// <summary>
        /// Handing over the opener before any child content is read puts it first in the output.
        /// Once it is gone the field holds null, and every later child hands over that null.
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
                // Elements not listed start no handler, and the opener stays pending.
                default:
                    break;
            }
        }

        /// <summary>
        /// The ins start tag only keeps the handler open. The end tag, or an ins written as an
        /// empty element, emits a fresh closer built with false, marks the handler finished and
        /// clears the field.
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
        /// Whatever the finished child hands back is discarded here. Nothing is merged into the
        /// opener.
        /// </summary>
        public override void OnSubConsumerComplete(Object subConsumerOutput)
        {
            return;
        }
        #endregion ONSUBCONSUMERCOMPLETE
    }
}
