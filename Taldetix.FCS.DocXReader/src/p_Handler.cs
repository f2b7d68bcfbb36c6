/*
 * Turns a paragraph element into an opening Paragraph object, then its children's objects, then a
 * closing Paragraph object. Each child is handled by its own XMLConsumer handler. The opener built
 * in the constructor is held back until the paragraph's properties are known. A pPr child fills
 * its ParagraphFormatting through pPr_Handler, and the opener is released when that handler
 * completes with an FCSFormatting, or earlier if a content child comes first. The paragraph's tags
 * are also reported to the ParsingContext when there is one. The end tag, or a self-closing p,
 * hands over the pending field, emits the closer and sets IsFinished.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Unlike the tracked-change handlers, this one can hold back its opener until after a child
    /// has finished.
    /// </summary>
    internal class p_Handler : XMLConsumer
    {
        /// <summary>
        /// The opener, which may still gain formatting from pPr. It is set to null once emitted.
        /// </summary>
        private Paragraph m_dataObject;
        #region CONSTRUCTORS
        /// <summary>
        /// The object built with true is the opener; the closer is a separate object built with
        /// false.
        /// </summary>
        public p_Handler(ParsingContext context) : base(context)
        {
            m_dataObject = new Paragraph(true);
        }
        /// <summary>
        /// Lets the caller supply the opener, which pPr can still fill in, as ParagraphFormatting
        /// is created only when it is null.
        /// </summary>
        public p_Handler(Paragraph dataObject, ParsingContext context) : base(context)
        {
            m_dataObject = dataObject;
        }
        #endregion CONSTRUCTORS
        #region HANDLENODE

        /// <summary>
        /// The prefix is ignored by LocalName. Text, whitespace and children's end tags are
        /// skipped, and self-closing children are dispatched like open ones.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {

            // we are interested in p or nothing at all
            if (reader.LocalName == "p")
                HandleEponymousNode(reader);
            else if (String.IsNullOrEmpty(reader.LocalName) || (reader.IsStartElement() == false))
                return;
            else
                HandleNamedNode(reader);
        }


        /// <summary>
        /// Every content child releases the opener before its own handler reads anything, so the
        /// opener stays ahead of runs, bookmarks, tracked changes and fields. Later children pass
        /// the null left behind.
        /// </summary>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                // This reads m_dataObject, so it needs pPr to come before any child that hands the
                // paragraph over. WordprocessingML places pPr first in a paragraph. The opener is
                // not emitted here: it waits in OnSubConsumerComplete until pPr_Handler has filled
                // the formatting.
                case "pPr":
                    {
                        if (m_dataObject.ParagraphFormatting == null)
                            m_dataObject.ParagraphFormatting = new FCSFormatting();
                        SubConsumer = new pPr_Handler(m_dataObject.ParagraphFormatting, Context);
                    }
                    break;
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
                // Simple fields are handled like any other content child.
                case "fldSimple":
                    {
                        SubConsumer = new fldSimple_Handler(Context);
                        AddCompletedObject(m_dataObject);
                        m_dataObject = null;
                    }
                    break;
                // Other children, such as unknown elements, start no handler and leave the opener
                // pending.
                default:
                    break;
            }
        }

        /// <summary>
        /// For example, a paragraph with no children sends the start notification, then on its end
        /// tag sends the end notification, emits the untouched opener and then the closer.
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement() == true && reader.IsEmptyElement == false)
            {
                // Context can be null; the notifications are then skipped, and parsing itself does
                // not change.
                if(Context != null)
                    Context.NotifyStartOfNodeNamed("p");
            }
            else
            {
                // Runs for both an end tag and a self-closing p. In the self-closing case no start
                // notification was sent before it.
                if(Context != null)
                    Context.NotifyEndOfNodeNamed("p");
                // An opener not yet emitted (a p with no content children) goes out first.
                AddCompletedObject(m_dataObject);
                // A new closing marker is then emitted. It is not m_dataObject.
                AddCompletedObject(new Paragraph(false));
                IsFinished = true;
                m_dataObject = null;
            }
        }

        #endregion HANDLENODE
        #region ONSUBCONSUMERCOMPLETE
        /// <summary>
        /// When pPr_Handler finishes with an FCSFormatting, the opener is released with its
        /// formatting filled in. Any other child output is ignored.
        /// </summary>
        public override void OnSubConsumerComplete(Object subConsumerOutput)
        {
            if (subConsumerOutput is FCSFormatting)
            {
                AddCompletedObject(m_dataObject);
                m_dataObject = null;
            }
        }
        #endregion ONSUBCONSUMERCOMPLETE
    }
}
