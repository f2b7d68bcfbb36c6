/*
 * Consumes a path element and passes a Path object to AddCompletedObject once the element closes.
 * It reads no attributes or children and ignores any other node.
 */
using System.Xml;

using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
	internal class path_Handler : XMLConsumer
	{
		private Path m_dataObject;

		public path_Handler(ParsingContext context) : base(context)
		{
			m_dataObject = new Path();
		}

		public path_Handler(Path dataObject, ParsingContext context) : base(context)
		{
			m_dataObject = dataObject;
		}

		public override void HandleNode( XmlReader reader )
		{
			if ( reader.LocalName == "path" )
			{	
				HandleEponymousNode( reader );
				return;
			}
		}

		private void HandleEponymousNode( XmlReader reader )
		{
			// Fires on the end tag, or on the start tag when it is self-closing. A non-empty start
			// tag is left alone until its end tag arrives.
			if ( !reader.IsStartElement() || reader.IsEmptyElement )
			{
				AddCompletedObject( m_dataObject );

				IsFinished = true;

				m_dataObject = null;
			}
		}

		public override void OnSubConsumerComplete( object subConsumerOutput )
		{
		}
	}
}
