using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
	{
    /// <summary>
    /// Process the endnotes.xml or footnotes.xml files
    /// </summary>
    internal class FootnoteEndnoteSeparatorConsumer : XMLConsumer
        {
        /// <summary>
        /// Used for the notes parts; unlike FootnotesEndnotesConsumer it only handles notes that
        /// carry a w:type attribute.
        /// </summary>
        public FootnoteEndnoteSeparatorConsumer(ParsingContext context)
            : base(context)
            {
            }

        #region HANDLING of Start Node (pnodes)

        /// <summary>
        /// We are at the start of a Footnote / Endnote element; only typed ones are handled.
        /// </summary>
        /// <param name="reader">The reader.</param> 
        protected override void HandleStartNode(XmlReader reader)
        {
            // Notes with no w:type are skipped, so only the typed ones are dispatched, such as
            // separators.
            string type = GetAttributeValue(reader, "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

            if (!string.IsNullOrEmpty(type))
            {
                switch (reader.LocalName)
                {
                    case "footnote":
                    SubConsumer = new DocumentFormatting_footnote_Handler(Context);
                        break;
                    case "endnote":
                    SubConsumer = new DocumentFormatting_endnote_Handler(Context);
                        break;
                }
            }
        }


        #endregion HANDLING of Start Node (pnodes)

        #region handling nodes within "p" tags

        /// <summary>
        /// Handles a footnote/endnote node
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void HandleNode(XmlReader reader)
        {
            // Empty elements are ignored, so a self-closing typed note produces nothing.
            if (reader.IsEmptyElement)
                return;
            // Non-WordML elements and non-start nodes are not dispatched.
            if (!Context.IsWordMLPrefix(reader.Prefix))
                return;

                if (reader.IsStartElement())
                {
                    HandleStartNode(reader);
                    return;
                }
            }
        #endregion
        }
    }
