using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Reads 'display relevant' bits of the &lt;w:document&gt; elements looking for section properties, watermarks, etc.
    /// </summary>
    /// <remarks>
    /// Assumes that the parent consumer (the only permissible consumer of this consumer) has already
    /// parsed the &lt;w:document&gt; node start tag.
    /// </remarks>
    internal class DocumentInfoConsumer : XMLConsumer
    {
        public DocumentInfoConsumer(ParsingContext context) : base(context)
        {

        }

        public override void HandleNode(XmlReader reader)
        {
            // Self-closing elements are skipped, so an empty sectPr gets no sub-handler.
            if (reader.IsEmptyElement)
                return;
            // Elements outside the WordprocessingML prefix are ignored.
            if (!Context.IsWordMLPrefix(reader.Prefix))
                return;

            if (reader.IsStartElement())
                HandleStartNode(reader);
            // note: there is no start node here!
        }
        protected override void HandleStartNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                // Only section properties are handed to a sub-handler.
                case Tags.sectPr:
                    SubConsumer = new docInfoSectPr_Handler(Context);
                    break;
            }
        }

    }
}
