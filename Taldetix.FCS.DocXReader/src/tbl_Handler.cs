/*
 * Reads a tbl element into a Table object. On the table's start tag a Table built with true is
 * handed on first, then the Table built with false that this handler fills is created with empty
 * properties and grid. Child start elements are routed to child handlers through SubConsumer. The
 * tblPr and tblGrid handlers receive the table's own objects and write into them, while rows and
 * bookmarks get handlers with only the context. On the end tag the context is notified and the
 * filled table is handed on.
 */
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
	internal class tbl_Handler : XMLConsumer
	{
		/// <summary>
		/// Null until the tbl start tag is seen, and null again after the table is handed on; the
		/// child cases rely on it being set.
		/// </summary>
		private Table m_dataObject;
		public tbl_Handler(ParsingContext context) : base(context)
		{
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "tbl")
			{
				HandleEponymousNode(reader);
			}
			else
			{
				if (string.IsNullOrEmpty(reader.LocalName) || (!reader.IsStartElement()))
				{
					return;
				}

				HandleNamedNode(reader);
			}
 		}

		private void HandleNamedNode(XmlReader reader)
		{
			var sLocalName = reader.LocalName;
			switch (sLocalName)
			{
				case "tblPr":
					// Already set at the start tag; the check keeps the child handler from
					// receiving null.
					if (m_dataObject.TableProperties == null)
					{
						m_dataObject.TableProperties = new TableProperties();
					}
					SubConsumer = new tblPr_Handler(m_dataObject.TableProperties, Context);
					break;
				case "tblGrid":
					if (m_dataObject.TableGrid == null)
					{
						m_dataObject.TableGrid = new TableGrid();
					}
					SubConsumer = new tblGrid_Handler(m_dataObject.TableGrid, Context);
					break;
				case "tr":
					// Rows are parsed without a reference to this table.
					SubConsumer = new tr_Handler(Context);
					break;
				case "bookmarkStart":
					SubConsumer = new bookmarkStart_Handler(Context);
					break;
				case "bookmarkEnd":
					SubConsumer = new bookmarkEnd_Handler(Context);
					break;
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			// Two objects leave this handler for each table, in this order: the one built with
			// true at the start and the filled one at the end.
			if (reader.IsStartElement())
			{
				AddCompletedObject(new Table(true));
				m_dataObject = new Table(false);
				if (m_dataObject.TableProperties == null)
				{
					m_dataObject.TableProperties = new TableProperties();
				}
				if (m_dataObject.TableGrid == null)
				{
					m_dataObject.TableGrid = new TableGrid();
				}
			}

			if (reader.IsStartElement())
			{
				if (Context != null)
				{
					Context.NotifyStartOfNodeNamed("tbl");
				}
			}
			else
			{
				if (Context != null)
				{
					Context.NotifyEndOfNodeNamed("tbl");
				}
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}

		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
		}
	}
}
