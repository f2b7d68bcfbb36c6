using System.Xml;
using Taldetix.Fcs.Base;


namespace Taldetix.Fcs.DocXReader
{
	using Taldetix.Fcs.DocObjects.WordProcessor;

	/// <summary>
	/// Handles w:commentReference by parsing the comments part and passing on only the annotation
	/// with the matching id. As IConsumer it receives the parsed elements through AddElement.
	/// </summary>
	internal class commentReference_Handler : XMLConsumer, IConsumer
	{

		/// <summary>
		/// Post-processing. Get the values we need from the XML
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void PostProcess(XmlReader reader)
		{
			if (reader == null) return;
			
			// The comments part is found by content type, not by relationship id, and each element
			// parsed from it comes back through AddElement.
			using (Parser	pr = Context.RelatedParserProvider.GetRelatedParserByRelationType ("application/vnd.openxmlformats-officedocument.wordprocessingml.comments+xml", this, new ParserProvider.ConsumerFactoryMethod (ConsumerFactory)))
			{
				pr.Parse();
			}
		}

		// Allow us to alter e.g. Post-Process Inlines mode
		private XMLConsumer ConsumerFactory (ParsingContext context) { return new comments_Handler (context); }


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
			if (element  is Annotation)
			{
				Annotation a = (Annotation) element;

				// The end check comes before activation so that the start annotation, which opens
				// the range, cannot also close it at once.
				if (active && a.IsEnd)
				{
					finished = true;
				}
											
				// Only an annotation start whose ReferenceId equals this reference's Id opens the
				// range; every other comment is skipped.
				if ((!active) && (a.ReferenceId == this.m_dataObject.Id) && a.IsStart)
				{
					active = true;
				}
													
				
			}

			// While active, every element, including non-Annotation content between start and end,
			// is passed on.
			if (active) AddCompletedObject (element);
			
			if (finished) active = false;


            // Returning false once the end annotation is added tells the parser it can stop
            // feeding elements.
            return (!finished);

		}

		#endregion
		//---------- END of IConsumer


		/// <summary>
		/// Initializes a new instance of the <see cref="commentReference_Handler">Annotation</see> class.
		/// Constructor called when XMLConsumer Base is initialising, before handling node
		/// </summary>
		/// <param name="context">The context.</param>       
		public commentReference_Handler(ParsingContext context) : base(context)
		{
			this.m_dataObject = new AnnotationReference() ;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="commentReference_Handler">AnnotationReference</see> class.
		/// Constructor called with data object when handling the already-opened node
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <param name="context">The context.</param>      
		public commentReference_Handler(AnnotationReference dataObject, ParsingContext context) : base(context)
		{
			this.m_dataObject = dataObject;
		}

		/// <summary>
		/// Handles the start node.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void HandleStartNode(XmlReader reader)
		{

				// The id attribute is read at the start tag, because AddElement compares against
				// it while the comments part is parsed.
				m_dataObject.Id = (int) GetAttrValueAsInt32(reader, "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			
		}

		/// <summary>
		/// Handles a node of the given name
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
                case "commentReference":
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
                // Only the first start tag is taken; any later start element with the same name is
                // ignored.
                if (m_bSeenOurStartNode == false)
                {
                    HandleStartNode(reader);
                    m_bSeenOurStartNode = true;
                }
                else
                    return;
            }

            // A self-closing start tag falls through here after HandleStartNode, so the usual
            // empty w:commentReference completes within a single call.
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
        private AnnotationReference m_dataObject = null;
        private bool m_bSeenOurStartNode = false;
		#endregion implementation



	}
	
}
