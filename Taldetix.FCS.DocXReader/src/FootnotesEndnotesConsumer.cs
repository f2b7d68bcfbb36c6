using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;


namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Process the footnotes.xml or endnotes.xml files
    /// </summary>
    internal class FootnotesEndnotesConsumer: XMLConsumer
    {

        /// <summary>
        /// Reads footnotes.xml or endnotes.xml and hands each w:footnote or w:endnote to its own
        /// handler; elements with other names are ignored.
        /// </summary>
        public FootnotesEndnotesConsumer(ParsingContext context): base(context)
        {
        }

        #region HANDLING of Start Node (pnodes)

        /// <summary>
        /// We are at the start of a Footnote / Endnote element.
        /// </summary>
        /// <param name="reader">The reader.</param> 
        protected override void HandleStartNode(XmlReader reader)
        {

            string localname = reader.LocalName;
            switch (localname)
            {
                case "footnote": 
                    {
                        SubConsumer = new footnote_Handler (this.Context);
                        break;
                    } 
                case "endnote": 
                    {
                        SubConsumer = new endnote_Handler (this.Context);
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
        public  override void HandleNode (XmlReader reader)
        {
            // Empty elements are dropped, so a self-closing w:footnote or w:endnote produces no
            // note.
            if (reader.IsEmptyElement)
                return;

            // Only WordML start elements are dispatched; the sub-handlers take care of their own
            // end elements.
            if( !Context.IsWordMLPrefix(reader.Prefix)) { return; }
            if (reader.IsStartElement())
            {
                HandleStartNode(reader);
                return;
            }
        }
        #endregion

    }
}
