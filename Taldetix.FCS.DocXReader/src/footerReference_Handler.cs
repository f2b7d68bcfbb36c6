using System.Xml;
using Taldetix.Fcs.Base;


namespace Taldetix.Fcs.DocXReader
{
	using Taldetix.Fcs.DocObjects.WordProcessor;

	/// <summary>
	/// Handles w:footerReference by parsing the footer part named by its relationship id and
	/// passing on every element from it unchanged.
	/// </summary>
	internal class footerReference_Handler : XMLConsumer, IConsumer
	{

		/// <summary>
		/// Post-processing. Get the values we need from the XML
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void PostProcess(XmlReader reader)
		{
			// Dispatches the start object, so the footer part's content follows it.
			this.HandleAndDispatchStartNode<HeaderFooter>(reader, ref m_dataObject);
			// The relationship id was read at the start tag; an end tag has no attributes.
			string  id = m_relationId;
			
			// Without a relationship id the footer part is not parsed, but the closing
			// HeaderFooter marker is still added by the caller.
			if (string.IsNullOrEmpty (id)) 
				return;

            // The parser calls AddElement for each element of the footer part, so its content
            // lands between the start and end markers.
            using (Parser pr = Context.RelatedParserProvider.GetRelatedParserByRelationId(id, this))
            {
				pr.Parse();
			}
			return;
		}


		//---------- START of IConsumer
		#region IConsumer Members

		public bool Start()
		{
			return true;
		}

		public bool Finish()
		{
			return true;
		}

		public bool AddElement(DocElement element)
		{
			// All elements are passed on and true is always returned, so the whole footer part is
			// read.
			AddCompletedObject (element);
			return true;
		}

		#endregion
		//---------- END of IConsumer


		/// <summary>
		/// Initializes a new instance of the <see cref="footerReference_Handler"/> class.
		/// Constructor called when XMLConsumer Base is initialising, before handling node
		/// </summary>
		/// <param name="context">The context.</param>       
		public footerReference_Handler(ParsingContext context) : base(context)
		{
			// HeaderFooter(true) is the start marker; the end marker is a separate
			// HeaderFooter(false) added on completion.
			this.m_dataObject = new HeaderFooter (true) ;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="footerReference_Handler"/> class.
		/// Constructor called with data object when handling the already-opened node
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <param name="context">The context.</param>      
		public footerReference_Handler(HeaderFooter dataObject, ParsingContext context) : base(context)
		{
			this.m_dataObject = dataObject;
		}

		/// <summary>
		/// Handles the start node.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void HandleStartNode(XmlReader reader)
		{
            string typeAttr = GetAttributeValue(reader, "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                // A type other than default, even or first, or no type at all, leaves
                // HeaderFooterType unchanged.
                switch (typeAttr)
                {
                    case "default": { m_dataObject.HeaderFooterType = HeaderFooter.HeaderFooterTypes.RightFooter; break; }
                    case "even" : { m_dataObject.HeaderFooterType = HeaderFooter.HeaderFooterTypes.LeftFooter; break; }
                    case "first": { m_dataObject.HeaderFooterType = HeaderFooter.HeaderFooterTypes.FirstPageFooter; break; }
                }
		}

		/// <summary>
		/// Handles a node of the given name
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
                case "footerReference":
				{
                    HandleEponymousNode(reader);
                    break;
				}
			}

			return;
		}

        /// <summary>
        /// Handles a subnode of the given eponymous name by either
        /// (at the first instance of the eponymous node) handling the start node
        /// or (at the next instance of the eponymous node) completing work and setting
        /// IsFinished to true.
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            if (reader.IsStartElement() == true)
            {
                if (m_bSeenOurStartNode == false)
                {
                    HandleStartNode(reader);
                    // The id is in the relationships namespace, not the WordML one used for the type
                    // attribute.
                    m_relationId = reader.GetAttribute("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    m_bSeenOurStartNode = true;
                }
                else
                    return;
            }

            if (reader.IsStartElement() == false || reader.IsEmptyElement == true)
                {
                    PostProcess(reader);
                    // Only the end marker is added here; the start object itself is not added by
                    // this method.
                    this.AddCompletedObject(new HeaderFooter (false));
                    this.IsFinished = true;
                    this.m_dataObject = null;
                }
        }

        /// <summary>
        /// Handles the callback to signal that the subconsumer is done.  In this node
        /// we do NOTHING.
        /// </summary>
        /// <param name="subConsumerOutput">Unused</param>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
            // we don't have any subconsumers, so we can just return
            return;
        }

		#region implementation
        private HeaderFooter m_dataObject = null;
        private bool m_bSeenOurStartNode = false;
        private string m_relationId = null;
		#endregion implementation



	}
	
}
