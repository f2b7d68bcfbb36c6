using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader {
    /// <summary>
    /// Represents a consumer of body w:p elements.
    /// </summary>
    /// <remarks>Reads XML from the body w:p and w:tbl (etc) elements,
    /// serving as the entry point to parsing the body(?)</remarks>
    internal class BodyConsumer : XMLConsumer {
        /// <summary>
        /// Gets the current section formatting held by the parsing context, or null if there is no context.
        /// </summary>
        public SectionFormatting CurrentSectionFormatting {
            // With no parsing context the property yields null rather than throwing, so callers
            // must allow for a missing section formatting.
            get {
                if (m_context == null) {
                    return null;
                }
                return m_context.CurrentSectionFormatting;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BodyConsumer"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public BodyConsumer(ParsingContext context) : base(context) {
        }

        /// <summary>
        /// Handles a node, dispatching empty elements and WordML start elements to their handlers.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void HandleNode(XmlReader reader) {
            // Empty elements are checked before the WordML prefix test, so an empty element of any
            // prefix reaches HandleEmptyNode, which only acts on the local name "p".
            if (reader.IsEmptyElement) {
                HandleEmptyNode(reader);
                return;
            }

            // Elements outside the WordML namespace prefix are skipped entirely, as are end
            // elements and text nodes.
            if (!Context.IsWordMLPrefix(reader.Prefix)) { 
                return; 
            }
            if (reader.IsStartElement()) {
                HandleStartNode(reader);
                return;
            }
        }

        /// <summary>
        /// This method is called when we encounter an empty element (ie. "foo /" as opposed to "foo"; a singleton method).
        /// We only know how to handle one of these; the "p" empty element, for which an empty paragraph
        /// (its start and its end) is added.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void HandleEmptyNode(XmlReader reader) {
            string localname = reader.LocalName;
            switch (localname) {
                case "p": {
                        // An empty w:p still yields a start marker and an end marker, so consumers
                        // always see paragraphs as start/end pairs.
                        AddCompletedObject(new Paragraph(true));
                        AddCompletedObject(new Paragraph(false));
                        break;
                    }
                default: {
                        break;
                    }
            }
        }
        /// <summary>
        /// Handles the start node.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void HandleStartNode(XmlReader reader) {               
            string localname = reader.LocalName;
            switch (localname) {
                case "p": {
                        SubConsumer = new p_Handler(Context);
                        break;
                    }
                case "tbl": {
                        SubConsumer = new tbl_Handler(Context);
                        break;
                    }
                case "sectPr": {
                        SubConsumer = new sectPr_Handler(Context);
                        break;
                    }
            }
        }

        /// <summary>
        /// Callback, since we are a SectionFormattingContext, which can own a sectionFormatting object;
        /// This should only get called when we actually see a sectPr element in our body (not in any
        /// subconsumers) since that's the only way we could have a subconsumer.
        /// </summary>
        /// <param name="subConsumerOutput">Should be of type SectionFormatting, since that's the
        /// child we specified as sectPr_Handler in HandleStartNode</param>
        public override void OnSubConsumerComplete(object subConsumerOutput) {
            #region If sub consumer output is section formatting (i.e.) we saw a section element in our body, do forced processing

            // section formatting can only ever be in the body (or an endnote/footnote), 
            //    so reset the section formatting of the last section 
            if (subConsumerOutput is SectionFormatting) {
                // set value of final section formatting reference 
                Section finalSectionFormgattingSection = new Section(false);
                // A fresh SectionFormatting is created and then has the current values applied to
                // it, so the final section carries its own object instead of sharing the one held
                // by the context.
                finalSectionFormgattingSection.SectionFormatting = new SectionFormatting();
                ((Base.IApplyable)finalSectionFormgattingSection.SectionFormatting).Apply(CurrentSectionFormatting);
                // Marks this as the body's last section so it can be told apart from sections
                // ended inside paragraphs.
                finalSectionFormgattingSection.IsFinalSectionInBody = true;
                // This is emitted only for a sectPr met directly in the body; output of type other
                // than SectionFormatting from p or tbl handlers is not added here.
                AddCompletedObject(finalSectionFormgattingSection);

            }
            #endregion
        }
    }
}
