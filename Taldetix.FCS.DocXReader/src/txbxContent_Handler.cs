/*
 * Consumes a txbxContent element and hands each paragraph, table, bookmark, move-range,
 * comment-range, insertion, deletion and move child to its matching handler. Before the first such
 * child's handler runs, it dispatches the TextBoxContent created with true. On the closing tag it
 * dispatches a TextBoxContent created with false and marks itself finished, so the pair brackets
 * everything the children produce.
 */
using System.Xml;

using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
	internal class txbxContent_Handler : XMLConsumer
	{
		private TextBoxContent m_dataObject;

		public txbxContent_Handler(ParsingContext context) : base(context)
		{
			// The object created with true is the opening marker; the one created with false at
			// the end is the closing marker.
			m_dataObject = new TextBoxContent(true);
		}

		public txbxContent_Handler(TextBoxContent dataObject, ParsingContext context)
			: base(context)
		{
			m_dataObject = dataObject;
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "txbxContent")
			{
				HandleEponymousNode(reader);
				return;
			}

			// End tags and nodes without a local name are skipped, so only child start elements
			// reach the switch.
			if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement())
			{
				return;
			}

			HandleNamedNode(reader);
		}

		private void HandleNamedNode(XmlReader reader)
		{
			// A child element not named in a case gets no handler and produces nothing.
			switch (reader.LocalName)
			{
				case "p":
					{
						SubConsumer = new p_Handler(Context);

						// The opening TextBoxContent is dispatched here, before the sub-consumer
						// starts, so it comes ahead of the child's output. Each case below repeats
						// this.
						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "tbl":
					{
						SubConsumer = new tbl_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "bookmarkStart":
					{
						SubConsumer = new bookmarkStart_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "bookmarkEnd":
					{
						SubConsumer = new bookmarkEnd_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "moveFromRangeStart":
					{
						SubConsumer = new moveFromRangeStart_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "moveFromRangeEnd":
					{
						SubConsumer = new moveFromRangeEnd_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "moveToRangeStart":
					{
						SubConsumer = new moveToRangeStart_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "moveToRangeEnd":
					{
						SubConsumer = new moveToRangeEnd_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "commentRangeStart":
					{
						SubConsumer = new commentRangeStart_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "commentRangeEnd":
					{
						SubConsumer = new commentRangeEnd_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "ins":
					{
						SubConsumer = new ins_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "del":
					{
						SubConsumer = new del_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "moveFrom":
					{
						SubConsumer = new moveFrom_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "moveTo":
					{
						SubConsumer = new moveTo_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				// Only the closing marker is added here. For an empty txbxContent, or one with no
				// handled children, the opening object is never dispatched.
				AddCompletedObject(new TextBoxContent(false));

				IsFinished = true;

                m_dataObject = null;
			}
		}

		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
		}
	}
}
