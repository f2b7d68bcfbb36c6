using System.Xml;
using Taldetix.Fcs.Base;


namespace Taldetix.Fcs.DocXReader
{
	using Taldetix.Fcs.DocObjects.WordProcessor;

	/// <summary>
	/// Handles w:footnoteReference by parsing the footnotes part and passing on only the FootNote
	/// whose Id matches.
	/// </summary>
	internal class footnoteReference_Handler : XMLConsumer, IConsumer
	{
		private int m_id;

		/// <summary>
		/// Post-processing. Get the values we need from the XML
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void PostProcess(XmlReader reader)
		{

			this.HandleAndDispatchStartNode<NoteReference>(reader, ref m_dataObject);

            // The footnotes part is found by content type and read by a FootnotesEndnotesConsumer;
            // its output comes back through AddElement.
            using (Parser pr = Context.RelatedParserProvider.GetRelatedParserByRelationType("application/vnd.openxmlformats-officedocument.wordprocessingml.footnotes+xml", this, new ParserProvider.ConsumerFactoryMethod (ConsumerFactory))) 
            {
				pr.Parse();
			}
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
			if (element  is FootNote)
			{
				FootNote a = (FootNote) element;

				// The end is tested before activation so the matching opening FootNote cannot
				// close the range in the same call.
				if (active && a.IsEnd)
				{
					finished = true;
				}
											
				// The match is on Id alone, as for endnotes; there is no IsStart test.
				if ((!active) && (a.Id == m_id))
				{
					active = true;
				}
													
				
			}

			if (active) AddCompletedObject (element);
			
			if (finished) active = false;


            // Returning false after the end marker stops any further feeding from the footnotes
            // part.
            return (!finished);
		}

		#endregion
		//---------- END of IConsumer


		/// <summary>
		/// Initializes a new instance of the <see cref="footnoteReference_Handler"/> class.
		/// Constructor called when XMLConsumer Base is initialising, before handling node
		/// </summary>
		/// <param name="context">The context.</param>       
		public footnoteReference_Handler(ParsingContext context) : base(context)
		{
			this.m_dataObject = new NoteReference() ;
			// The note type is forced to FootNote in both constructors, overriding any value on a
			// supplied object.
			m_dataObject.NoteType = NoteReference.NoteTypes.Footnote;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="footnoteReference_Handler"/> class.
		/// Constructor called with data object when handling the already-opened node
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <param name="context">The context.</param>      
		public footnoteReference_Handler(NoteReference dataObject, ParsingContext context) : base(context)
		{
			this.m_dataObject = dataObject;
			m_dataObject.NoteType = NoteReference.NoteTypes.Footnote;
		}

		/// <summary>
		/// Handles the start node.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void HandleStartNode(XmlReader reader)
		{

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
                case "footnoteReference":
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

            // A self-closing reference completes in the same call, after its attributes were read
            // by HandleStartNode.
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
		private bool active = false;
		private bool finished = false;
        private NoteReference m_dataObject = null;
        private bool m_bSeenOurStartNode = false;
		#endregion implementation



	}
	
}
