using System;
using System.Xml;
using System.IO;
using Taldetix.Fcs.Base;
using System.Collections.Generic;
using Taldetix.Fcs.DocObjects.WordProcessor;
using Taldetix.Interop.Logging;

namespace Taldetix.Fcs.DocXReader
{
    internal class Parser : IDisposable
    {
		
        #region private data
        IConsumer m_consumer;
        XMLConsumer m_startXMLConsumer;
        XmlReader m_documentReader;
		Stream m_inputStream;

        #endregion


        #region Utility Functions

		/// <summary>
		/// Stack to consumers so that handling can be a decent tree (even though it still parses as a stream of XML)
		/// </summary>
		internal Stack<XMLConsumer> m_targets;

        /// <summary>
        /// Indicate the parsing behviour
        /// If this flag is true: Parser is used to parse the text content of a textbox or comment 
        /// and should stop as soon as the content of the current root node has been parsed.
        /// E.g.: Parser is used to parse a comment node that reference another comment. On parsing 
        /// the commentContent stop as soon as end of node is reached, so that the body node of the 
        /// document can be parsed as next step. Otherwise some parts of the document will be missing.
        /// </summary>
        bool m_bStopOnTopLevelTargetFinished = false;
        #endregion

        public Parser(Stream inputStream, XMLConsumer startConsumer, IConsumer destination)
        {
			m_inputStream = inputStream;
			// The reader is created before the null check, so it is not closed when the
			// constructor throws.
			m_documentReader = XmlReader.Create(inputStream);
			if (startConsumer == null)
			{
				throw new System.ArgumentNullException("Start consumer is not allowed to be null");
			}

			m_startXMLConsumer = startConsumer;

			if (m_startXMLConsumer.Context != null)
			{
				// The context's reader must be set before consumers call IsWordMLPrefix.
				m_startXMLConsumer.Context.Reader = m_documentReader;
			}

            m_consumer = destination;
		}

		/// <summary>
		/// The context contains interesting specified information know about the start state of the document. In particular the SectionFormatting. 
		/// The will be maintained with the element types that imply generation back out will control their own formatting specifics.
		/// However in the case of this formatting there is no spefici element that maintains their state in connection to the SectionFormatting
		/// to the back end. Rather the changes are implied via the ParamgraphFormatting and RunFormatting that has an exclusions section and well
		/// as both the preceeding as well as the succeeding SectionFormattings so that the correct SectionFormatting appears at a pariculat point in the document.
		/// </summary>
		public void EmitContextStart()
		{
			if (m_startXMLConsumer == null || m_startXMLConsumer.Context == null)
			{
				return;
			}
			if (m_startXMLConsumer.Context.CurrentSectionFormatting != null)
			{
				// Out back end requres a specific style of object to give us the correct start state.
				// The same formatting information can be output but it needs to occur in a particular element.
				// Create a duplicate of the section marker that we can print to Doc XML
				
				Section m = new Section(true);
				m.SectionFormatting = new SectionFormatting();
				m.SectionFormatting.FCSPageInformation = new FCSPageInformation();
				// Only the four margins are copied; other page settings of the start section are
				// left at their defaults.
				m.SectionFormatting.FCSPageInformation.TopMargin = m_startXMLConsumer.Context.CurrentSectionFormatting.FCSPageInformation.TopMargin;
				m.SectionFormatting.FCSPageInformation.LeftMargin = m_startXMLConsumer.Context.CurrentSectionFormatting.FCSPageInformation.LeftMargin;
				m.SectionFormatting.FCSPageInformation.BottomMargin = m_startXMLConsumer.Context.CurrentSectionFormatting.FCSPageInformation.BottomMargin;
				m.SectionFormatting.FCSPageInformation.RightMargin = m_startXMLConsumer.Context.CurrentSectionFormatting.FCSPageInformation.RightMargin;
				AddObject(m);
			}
		}

		public void Parse()
        {
			m_documentReader.MoveToContent();
            try
            {
				XMLConsumer currentXmlConsumer = m_startXMLConsumer;
				m_targets = new Stack<XMLConsumer>();

				while (! m_documentReader.EOF)
				{
                    // If the noded isn't a node to be read as part of more serious handling then read it here.
                    bool bHandleReadInline = true;
					
					// The Choice subtree is read to its end and skipped, so the Fallback content
					// is the one parsed.
					if (m_documentReader.IsStartElement() && m_documentReader.LocalName == "Choice" && m_documentReader.NamespaceURI == "http://schemas.openxmlformats.org/markup-compatibility/2006")
					{
						// Microsoft Word saves the vertAlign element as a child of the rPr element in the Choice element and that does not contain the Fallback element. 
						// By adding this condition we simply skip the elements contained by this element. We do so avoid the detection of the vertAlign element and the element id reused.
						XmlReader SubReader = m_documentReader.ReadSubtree();
						while(!SubReader.EOF)
						{
							//Read up the whole subnode, so no node will be handled
							SubReader.Read();
						}
						// Moves past the end of the Choice element; the subreader only covers its
						// contents.
						m_documentReader.Read();
					}
					else
					{
						currentXmlConsumer.HandleNode(m_documentReader);
						while (currentXmlConsumer.HasElementsToDispatch())
						{
							AddObject(currentXmlConsumer.GetNextElementToDispatch());
						}
						if (currentXmlConsumer.IsFinished)
						{	
							if (!DealWithTargetFinished(ref currentXmlConsumer))
							{
								if (m_bStopOnTopLevelTargetFinished)
								{
									// 'Parse' text conent of Footnotes/comments/textboxes only and exit to continue parsing from body.
									// Afterwards this condition should never be touched anymore because flag is only set once to true. 
									return;
								}
								// Otherwise stop reading and finish up
								break;
							}
						}
						else
						{
							XMLConsumer newConsumer = currentXmlConsumer.GetSubConsumer();
							if (newConsumer != null)
							{
								// The new consumer must see the current node too, so the reader is
								// not advanced.
								bHandleReadInline = false;
								m_targets.Push(currentXmlConsumer);
								currentXmlConsumer = newConsumer;
							}
						}
						if (bHandleReadInline)
						{
							m_documentReader.Read();
						}
					}
				}

				// The document ended while nested consumers were still open, so the XML was cut
				// short.
				if (m_targets.Count != 0)
				{
					throw new DocXReadException("There is no more XML content, but there are still targets remaining on the target stack");
				}

				// The final consumer flushes what it still holds before its last elements are
				// sent.
				currentXmlConsumer.NoMoreContent();

                while (currentXmlConsumer.HasElementsToDispatch())
                {
                    AddObject(currentXmlConsumer.GetNextElementToDispatch());
                }

				currentXmlConsumer.Dispose();
            }
			catch (Exception e)
			{
				Logger.LogError(e);
				throw;
			}
        }



		/// <summary>
		/// The target has finished. This means we need pop the stack gathering up the non dig output and giving
		/// to the consumer of the target below.
		/// </summary>
		/// <param name="target">Target that has just finished</param>
		private bool DealWithTargetFinished(ref XMLConsumer target)
		{
			// In sub-document mode the top-level consumer ends parsing without the empty-stack
			// output check.
			if ((m_bStopOnTopLevelTargetFinished) && m_targets.Count == 0)
			{
				return false;
			}

			if (target.GetSubConsumer() != null)
			{
				throw new DocXReadException("A target that had finished also specified an available subconsumer");
			}

			// Gather outut
			Queue<object> collectedStuff = target.GetNonDocElements();

			// Output with no parent consumer to receive it would be lost, so this is an error.
			if (m_targets.Count == 0 && collectedStuff.Count > 0)
			{
				throw new DocXReadException("The last target has finished (stack empty) and has output that will not be used");
			}
			if (m_targets.Count == 0)
			{
				return false;
			}
            // Indicate that we've seen an empty end paragraph element - in other words the problematic SectionProperties.
            
			if (target is p_Handler)
            {
				// Runs before the parent gets the paragraph, so section markers come before the
				// parent's later output.
				InsertSectionFormattingPlaceholdersIfRequired();
            }

			//Get rid of the old consumer
			target.Dispose();
			target = m_targets.Pop();

			// Pass the receule of the finished consumer to its parent.
			while (collectedStuff.Count > 0)
			{
				object eachElement = collectedStuff.Dequeue();
				// Each element is given to the parent in order, and anything it can emit is sent
				// at once to keep document order.
				target.OnSubConsumerComplete(eachElement);
 
				// When gaining new data the off target may have more elements to give back
                while (target.HasElementsToDispatch())
                {
                    AddObject(target.GetNextElementToDispatch());
                }
            }
			return true;
		}

		/// <summary>
		/// DocX permits section elements to be specified on Paragraph elements whereas back end
		/// requires a distinct element to serve the same purpose.
		/// Whenever a section element occurs, a section element needs to be created in order to 
		/// supply the missing information to the back end.
		/// </summary>
		private void InsertSectionFormattingPlaceholdersIfRequired()
		{
			if (m_startXMLConsumer.Context == null)
			{
				return;
			}

			if (m_startXMLConsumer.Context.PreceedingParagraphHasSectionProperties && 
                ! m_startXMLConsumer.Context.IsParaNestedInOtherItem())
			{
				// A section carrying the paragraph's sectPr closes the section, and a blank one
				// opens the next.
				Section preSection = new Section(false);
				preSection.SectionFormatting = m_startXMLConsumer.Context.SectionPropertiesFromPreceedingParagraph;
				AddObject(preSection);

                Section postSection = new Section(true);
				postSection.SectionFormatting = new SectionFormatting();
				AddObject(postSection);

                // Clears the flag so the next sectPr is accepted by NotifyStartOfNodeNamed.
                m_startXMLConsumer.Context.PreceedingParagraphHasSectionProperties = false;
			}
		}

		/// <summary>
		/// Notify the receiver of a new element of output.
		/// </summary>
		private void AddObject(DocElement newObject)
		{
			m_consumer.AddElement(newObject);
		}

		/// <summary>
		/// Signals to the parser to stop handling as soon as the top-level consumer is finished.
		/// </summary>
		internal void StopOnTopLevelTargetFinished()
		{
			m_bStopOnTopLevelTargetFinished = true;
		}

		/// <summary>
		/// Gracefully dispose of resources this class is using.
		/// </summary>
		public void Dispose()
		{
			// Clears the reader from the context first so nothing uses it after it is closed.
			if (m_startXMLConsumer.Context != null)
			{
				m_startXMLConsumer.Context.Reader = null;
			}
			m_documentReader.Close();
			m_inputStream.Close();
		}

    }
}
