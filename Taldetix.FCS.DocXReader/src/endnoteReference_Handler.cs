using System.Xml;
using Taldetix.Fcs.Base;


namespace Taldetix.Fcs.DocXReader
{
	using Taldetix.Fcs.DocObjects.WordProcessor;

	/// <summary>
	/// Handles w:endnoteReference by parsing the endnotes part and passing on only the endnote
	/// whose Id matches.
	/// </summary>
	internal class endnoteReference_Handler : XMLConsumer, IConsumer
	{

		/// <summary>
		/// Post-processing. Get the values we need from the XML
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void PostProcess(XmlReader reader)
		{

			// Re-reads the start node into m_dataObject, which may replace the object set up by
			// the constructors.
			this.HandleAndDispatchStartNode<NoteReference>(reader, ref m_dataObject);

            // The endnotes part is found by content type; its elements are read by a
            // FootnotesEndnotesConsumer and return through AddElement.
            using (Parser p = Context.RelatedParserProvider.GetRelatedParserByRelationType("application/vnd.openxmlformats-officedocument.wordprocessingml.endnotes+xml", this, new ParserProvider.ConsumerFactoryMethod (ConsumerFactory)))
                p.Parse();

                
        }

		// Allow us to alter e.g. Post-Process Inlines mode
		private XMLConsumer ConsumerFactory (ParsingContext context) { return new FootnotesEndnotesConsumer (context); }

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
			if (element  is EndNote)
			{
				EndNote a = (EndNote) element;

				// The end is checked before activation so the opening EndNote of the match cannot
				// close the range in the same call.
				if (active && a.IsEnd)
				{
					finished = true;
				}
											
				// Unlike comments, the match is on Id alone without an IsStart test, so any
				// EndNote carrying the id can open the range.
				if ((!active) && (a.Id == this.m_id))
				{
					active = true;
				}
													
				
			}

			if (active) AddCompletedObject (element);
			
			// After the end marker has been added, active is cleared so that nothing after it is
			// passed on.
			if (finished) active = false;


            return (!finished);

		}

		#endregion
		//---------- END of IConsumer


		/// <summary>
		/// Initializes a new instance of the <see cref="endnoteReference_Handler">EndNote</see> class.
		/// Constructor called when XMLConsumer Base is initialising, before handling node
		/// </summary>
		/// <param name="context">The context.</param>       
		public endnoteReference_Handler(ParsingContext context) : base(context)
		{
			this.m_dataObject = new NoteReference() ;
			// The note type is forced to EndNote in both constructors, even for a supplied data
			// object.
			m_dataObject.NoteType = NoteReference.NoteTypes.Endnote;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="endnoteReference_Handler">NoteReference</see> class.
		/// Constructor called with data object when handling the already-opened node
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <param name="context">The context.</param>      
		public endnoteReference_Handler(NoteReference dataObject, ParsingContext context) : base(context)
		{
			this.m_dataObject = dataObject;
			m_dataObject.NoteType = NoteReference.NoteTypes.Endnote;
		}

		/// <summary>
		/// Handles the start node.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void HandleStartNode(XmlReader reader)
		{

				// customMarkFollows is read so that a custom mark can replace the automatic note
				// number.
				m_dataObject.CustomMark = GetAttrValueAsBool(reader, "customMarkFollows", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				m_dataObject.Id = (int) GetAttrValueAsInt32(reader, "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				// m_id is taken at the start tag, because AddElement matches against it.
				m_id = m_dataObject.Id;
			
		}

		/// <summary>
		/// Handles a node of the given name
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
                case "endnoteReference":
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
                    m_bSeenOurStartNode = true;
                }
                else
                    return;
            }

            // A self-closing reference completes within the same call, after HandleStartNode has
            // run.
            if (reader.IsStartElement() == false || reader.IsEmptyElement == true)
                {
                    PostProcess(reader);
			this.AddCompletedObject(m_dataObject);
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
		private int m_id;
		private bool active = false;
		private bool finished = false;
        private NoteReference m_dataObject = null;
        private bool m_bSeenOurStartNode = false;
		#endregion implementation



	}
	
}
