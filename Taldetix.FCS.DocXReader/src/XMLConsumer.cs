/*
 * Base class for streaming handlers that turn WordprocessingML nodes into output objects.
 * HandleNode receives each XmlReader node, and the handler queues finished objects through
 * AddCompletedObject. That method drops null, resolves properties against the shared
 * ParsingContext when one is present, and sorts DocElement instances into a dispatch queue and
 * everything else into a separate non-document queue. Callers drain these with
 * GetNextElementToDispatch and GetNonDocElements, take a nested handler once through
 * GetSubConsumer, and check IsFinished to learn when the handler is done. Static helpers read
 * typed attribute values from the current node.
 */
using Taldetix.Fcs.Base;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    internal abstract class XMLConsumer : IDisposable
    {
        protected const string STR_VAL = "val";
        protected const string STR_WORDPROCESSINGML_NAMESPACE = Tags.WordMLNamespace;
        protected const string WORD_NAMESPACE = Tags.WordMLNamespace;
        protected const string STR_SUPERSCRIPT = "superscript";
        protected const string STR_SUBSCRIPT = "subscript";

        /// <summary>
        /// The context may be null, in which case the enqueue helpers queue objects without
        /// property resolution.
        /// </summary>
        protected XMLConsumer(ParsingContext context)
        {
            m_context = context;
        }

        public bool IsFinished
        {
            get { return m_bIsFinished; }
            protected set { m_bIsFinished = value; }
        }

        public bool HasElementsToDispatch()
        {
            return m_completedObjects.Count > 0;
        }

        public bool HasNonDocElements()
        {
            return m_nondocObjects.Count > 0;
        }

        public ParsingContext Context => m_context;

        /// <summary>
        /// Dequeues one completed object. It returns null when the queue is empty, and also when
        /// the dequeued object is not a DocElement, in which case that object is dropped.
        /// </summary>
        public DocElement GetNextElementToDispatch()
        {
            object nextCompletedObject = GetNextCompletedObject();
            if (!(nextCompletedObject is DocElement))
                return null;

            return nextCompletedObject as DocElement;
        }

        public abstract void HandleNode(XmlReader reader);

        public virtual void NoMoreContent()
        { }

        /// <summary>
        /// The default throws, so any handler whose sub-consumers produce output must override it.
        /// br_Handler and tab_Handler override it as a no-op.
        /// </summary>
        public virtual void OnSubConsumerComplete(object subConsumerOutput)
        {
            throw new InvalidOperationException(
                "A consumer that utilizes sub-consumers that produce output objects must override OnSubConsumerCOmplete");
        }

        /// <summary>
        /// The pending sub-consumer is returned once and the slot is cleared, so a second call
        /// returns null until SubConsumer is set again.
        /// </summary>
        public XMLConsumer GetSubConsumer()
        {
            XMLConsumer returnConsumer = m_subConsumer;
            m_subConsumer = null;

            return returnConsumer;
        }

        /// <summary>
        /// Returns the live queue, so a caller that dequeues from it also empties it for this
        /// consumer.
        /// </summary>
        public Queue<object> GetNonDocElements()
        {
            return m_nondocObjects;
        }

        protected virtual void HandleStartNode(XmlReader reader) { }

        /// <summary>
        /// Dispatches the object, then nulls the caller's reference so it cannot be queued twice.
        /// An end tag has no attributes, so the start node is read again only from a start tag.
        /// </summary>
        protected void HandleAndDispatchStartNode<T>(XmlReader reader, ref T objToDispatch) where T : class
        {
            if (reader.IsStartElement())
                HandleStartNode(reader);
            AddCompletedObject(objToDispatch);
            objToDispatch = null;
        }

        protected XMLConsumer SubConsumer
        {
            get { return m_subConsumer; }
            set { m_subConsumer = value; }
        }

        #region Protected Static Members
        /// <summary>
        /// A missing attribute yields an empty OptionalValue. A present value is parsed with the
        /// current culture and converted implicitly, so text outside -32768..32767 throws
        /// OverflowException and non-numeric text throws FormatException.
        /// </summary>
        protected static OptionalValue<short> GetAttrValueAsInt16(XmlReader reader, string sAttribute, String sNamespace)
        {
            string sValue = reader.GetAttribute(sAttribute, sNamespace);

            if (sValue == null)
            {
                return new OptionalValue<short>();
            }

            return short.Parse(sValue, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static OptionalValue<int> GetAttrValueAsInt32(XmlReader reader, string sAttribute, String sNamespace)
        {
            string sValue = reader.GetAttribute(sAttribute, sNamespace);

            if (sValue == null)
            {
                return new OptionalValue<int>();
            }

            return int.Parse(sValue, null);
        }

        /// <summary>
        /// Expects hex digits without a 0x prefix: "FF" gives 255, and "FFFFFFFF" gives -1 because
        /// the bits fill a signed int.
        /// </summary>
        protected static OptionalValue<int> GetAttrValueSpecifiedInHexAsInt32(XmlReader reader, string sAttribute,
            String sNamespace)
        {
            string sValue = reader.GetAttribute(sAttribute, sNamespace);

            if (sValue == null)
            {
                return new OptionalValue<int>();
            }

            return int.Parse(sValue, NumberStyles.HexNumber);
        }

        /// <summary>
        /// A missing attribute defaults to true only when the requested attribute is named "val",
        /// so an element present without val reads as on, while any other missing attribute gives
        /// false. Any value outside the eight accepted spellings throws DocXReadException.
        /// </summary>
        protected static bool GetAttrValueAsBool(XmlReader reader, string sAttribute, String sNamespace)
        {
            bool defaultValue = (sAttribute == "val");
            string sValue = reader.GetAttribute(sAttribute, sNamespace);

            if (sValue == null)
            {
                return defaultValue;
            }

            switch (sValue)
            {
                case "on":
                case "1":
                case "True":
                case "true":
                    return true;

                case "off":
                case "0":
                case "False":
                case "false":
                    return false;

                default:
                    throw new DocXReadException("Boolean attribute with unexpected value");
            }
        }

        /// <summary>
        /// A missing or empty attribute gives default(DateTime) instead of throwing. Any other text
        /// is parsed with the current culture.
        /// </summary>
        protected static DateTime GetAttrValueAsDateTime(XmlReader reader, string sAttribute, String sNamespace)
        {
            string sValue = GetAttributeValue(reader, sAttribute, sNamespace);
            if (string.IsNullOrEmpty(sValue))
                return new DateTime();

            return DateTime.Parse(sValue, null);
        }

        protected static string GetAttributeValue(XmlReader reader, string sAttribute, String sNamespace)
        {
            string sValue = reader.GetAttribute(sAttribute, sNamespace);

            return sValue;
        }

        /// <summary>
        /// Reads the value as pairs of hex digits, one byte per pair: "020B06" sets bytes 0, 1 and
        /// 2 to 0x02, 0x0B and 0x06, then returns after the last pair. At most 20 characters (10
        /// bytes) are accepted. An empty string or an odd length such as "020" leaves fewer than
        /// two characters in the loop and ends in the exception.
        /// </summary>
        protected static PanoseInformation GetAttrValueAsPanoseInformation(XmlReader reader, string sAttribute,
            String sNamespace)
        {
            var value = new PanoseInformation();
            string sValue = reader.GetAttribute(sAttribute, sNamespace);

            if (sValue.Length > 20)
            {
                throw new DocXReadException("PanoseInformation with more than 20 characters");
            }

            int byteIndex = 0;
            while (sValue.Length > 1)
            {
                string sByteValue = sValue.Substring(0, 2);
                value[byteIndex++] = byte.Parse(sByteValue, NumberStyles.HexNumber);

                if (sValue.Length == 2) return value;

                sValue = sValue.Substring(2);
            }

            throw new DocXReadException("PanoseInformation with 0 or an odd number of characters");
        }
        #endregion

        /// <summary>
        /// Queues the object without context resolution and sorts it only by type. Unlike
        /// AddCompletedObject it does not skip null, so a null goes to the non-document queue.
        /// </summary>
        protected void AddCompletedObjectWithoutContext(object newObject)
        {
            if (newObject is DocElement)
                m_completedObjects.Enqueue(newObject);
            else
                m_nondocObjects.Enqueue(newObject);
        }

        protected void AddCompletedObject(object newObject)
        {
            if (newObject == null)
                return;

            if (newObject is DocElement)
                EnQueueDocElementWithContextResolution(newObject);
            else
                EnQueueNonDocElementWithContextResolution(newObject);
        }

        protected object GetNextCompletedObject()
        {
            if (m_completedObjects.Count == 0)
                return null;

            return m_completedObjects.Dequeue();
        }

        private void EnQueueDocElementWithContextResolution(object newObject)
        {
            if (m_context == null)
            {
                m_completedObjects.Enqueue(newObject);
                return;
            }

            // The object returned by context resolution is queued in place of the original.
            m_completedObjects.Enqueue(m_context.ResolveElementPropertiesWithContext(newObject));
        }

        private void EnQueueNonDocElementWithContextResolution(object newObject)
        {
            if (m_context == null)
            {
                m_nondocObjects.Enqueue(newObject);
                return;
            }

            m_nondocObjects.Enqueue(m_context.ResolveElementPropertiesWithContext(newObject));
        }
        /// <summary>
        /// Only undispatched DocElements trigger the exception; objects left in the non-document
        /// queue are ignored.
        /// </summary>
        public void Dispose()
        {
            if (HasElementsToDispatch())
            {
                throw new DocXReadException("An XML consumer has created at least one output object that is not being used");
            }
        }
        #region Private Members

        /// <summary>
        /// Holds a nested handler until GetSubConsumer takes it.
        /// </summary>
        private XMLConsumer m_subConsumer = null;
        private readonly Queue<object> m_completedObjects = new Queue<object>();
        private readonly Queue<object> m_nondocObjects = new Queue<object>();

        #endregion

        protected ParsingContext m_context;
        private bool m_bIsFinished;
    }
}
