using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Handler for &lt;w:lsdException&gt; element. [1.3.3.14 Latent Style Exception]
    /// </summary>
	internal class lsdException_Handler : XMLConsumer
	{
		private LatentStyle m_dataObject;

        /// <summary>
        /// Reads all attributes at completion time; this works because the element is empty, so the
        /// reader is still on the element when it is reached.
        /// </summary>
        private void PostProcess(XmlReader reader)
        {
            m_dataObject.Name = GetAttributeValue(reader, "name", WORD_NAMESPACE);
            m_dataObject.SemiHidden = GetAttrValueAsBool(reader, "semiHidden", WORD_NAMESPACE);
            m_dataObject.UnhideWhenUsed = GetAttrValueAsBool(reader, "unhideWhenUsed", WORD_NAMESPACE);
            // The cast assumes GetAttrValueAsInt32 returns a value convertible to int; an absent
            // uiPriority depends on what that helper returns.
            m_dataObject.UIPriority = (int)GetAttrValueAsInt32(reader, "uiPriority", WORD_NAMESPACE);
        }

        // Setup for a new dataObject.
        public lsdException_Handler(ParsingContext context)
            : base(context)
		{
            m_dataObject = new LatentStyle();
		}

        // Setup to handle an already created dataObject
        public lsdException_Handler(LatentStyle dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
		}

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "lsdException") // Handler eponymous tag.
            {
                HandleEponymousNode(reader);
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            // [w:lsdException] is an empty element so we handle it all without 
            // getting deeper.
            if (!reader.IsStartElement() || reader.IsEmptyElement) // Reached end of element.
            {
                PostProcess(reader);
                // Hands the finished object to the base class, then drops the reference so this
                // handler cannot change it after completion.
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
