/*
 * Consumes a pict element. On the opening tag it notifies the parsing context. It hands shapetype,
 * shape and group children to their own handlers, and on the closing tag it notifies the context
 * again and finishes. The Shape created with true is dispatched just before the first shapetype or
 * shape child is handled, and a Shape created with false is dispatched at the end, so the two
 * bracket the children's output.
 */
using System.Xml;

using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
	internal class pict_Handler : XMLConsumer
	{
		private Shape m_dataObject;
		/// <summary>
		/// Set to false only by a group child. After that, neither the pending Shape nor the
		/// closing Shape(false) is dispatched when pict ends.
		/// </summary>
		private bool m_dispatchThis;

		public pict_Handler(ParsingContext context)
			: base(context)
		{
			m_dataObject = new Shape(true) ;
			m_dispatchThis = true;

			// Ensures later code can set shape properties without a null check.
			if ( m_dataObject.Properties == null )
			{
				m_dataObject.Properties = new ShapeProperties();
			}

			m_dataObject.FcsType = Shape.FcsShapeType.Pict;
		}

		public pict_Handler(Shape dataObject, ParsingContext context)
			: base(context)
		{
			m_dataObject = dataObject;
			m_dispatchThis = true;

			if ( m_dataObject.Properties == null )
			{
				m_dataObject.Properties = new ShapeProperties();
			}

			m_dataObject.FcsType = Shape.FcsShapeType.Pict;
		}

		public override void HandleNode(XmlReader reader)
		{
			if (reader.LocalName == "pict")
			{
				HandleEponymousNode(reader);
				return;
			}

			// Skips end tags and nodes with no local name. Only start elements are dispatched to
			// child handlers.
			if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement())
			{
				return;
			}

			HandleNamedNode(reader);
		}

		private void HandleNamedNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "shapetype":
					{
						// Is inline shape.
						SubConsumer = new shapetype_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "shape":
					{
						// Is floating shape.
						SubConsumer = new shape_Handler(Context);

						AddCompletedObject(m_dataObject);
						m_dataObject = null;

						break;
					}
				case "group":
					{
						// Here we are parsing an inline group of shapes. Group of shapes is represented as a group tag in it.
						// The "group tag" childs the original shapes of the group. Consider it as a shape container.
						SubConsumer = new group_Handler(Context);

						// Unlike shape and shapetype, a group discards any opening Shape that is
						// still pending instead of dispatching it.
						m_dataObject = null;
						m_dispatchThis = false;

						break;
					}
			}
		}

		private void HandleEponymousNode(XmlReader reader)
		{
			if (reader.IsStartElement() && !reader.IsEmptyElement)
			{
				if (Context != null)
				{
					Context.NotifyStartOfNodeNamed("pict");
				}
			}
			else
			{
				if (Context != null)
				{
					Context.NotifyEndOfNodeNamed("pict");
				}

				// Covers a pict with no shape children: the opening Shape is still pending here
				// and goes out immediately before the closing one.
				if ( m_dataObject != null && m_dispatchThis )
				{
					AddCompletedObject(m_dataObject);
				}

				if ( m_dispatchThis )
				{
					AddCompletedObject(new Shape(false));
				}

				IsFinished = true;

				m_dataObject = null;
			}
		}

		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
		}
	}
}
