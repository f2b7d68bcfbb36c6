/*
 * Builds one Style object from a style element and emits it once the element closes. Attributes on
 * the first style start tag give the id, default flag and type. Child elements fill in the name,
 * parent and linked style ids, and delegate pPr, rPr and tblPr to their own handlers, which are
 * given the Style's own property objects. m_bSeenOurStartNode makes sure the attributes are read
 * only from the first style start tag. The end tag, or a self-closing style, emits the Style and
 * sets IsFinished.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Unlike the marker handlers, the object is emitted once, whole, at the end.
    /// </summary>
    internal class style_Handler : XMLConsumer
    {
        private Style m_dataObject;
        /// <summary>
        /// Set after the first style start tag has been read, so a later style start tag is not
        /// taken for this element's own.
        /// </summary>
        private bool m_bSeenOurStartNode = false;
        #region CONSTRUCTORS
        /// <summary>
        /// FCSFormatting is created up front because the rPr branch reads it without a null check.
        /// </summary>
        public style_Handler(ParsingContext context) : base(context)
        {
            m_dataObject = new Style();
            if (m_dataObject.FCSFormatting == null)
                m_dataObject.FCSFormatting = new FCSFormatting();
        }
        /// <summary>
        /// Keeps any formatting the caller's Style already has, and adds an empty one only if it is
        /// missing.
        /// </summary>
        public style_Handler(Style dataObject, ParsingContext context) : base(context)
        {
            m_dataObject = dataObject;
            if (m_dataObject.FCSFormatting == null)
                m_dataObject.FCSFormatting = new FCSFormatting();
        }
        #endregion CONSTRUCTORS
        #region HANDLENODE

        /// <summary>
        /// Attributes are read in the main WordprocessingML namespace. A missing type, or one not
        /// listed, such as numbering, leaves Type as it was.
        /// </summary>
        protected override void HandleStartNode(XmlReader reader)
        {
            #region READ ATTRIBUTES

            m_dataObject.Id = XMLConsumer.GetAttributeValue(reader, @"styleId", @"http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            Boolean bDefault;
            bDefault = XMLConsumer.GetAttrValueAsBool(reader, @"default", @"http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            m_dataObject.Default = bDefault;
            String strVal = XMLConsumer.GetAttributeValue(reader, @"type", @"http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            switch (strVal)
            {
                case "paragraph":
                    m_dataObject.Type = Style.StyleTypes.Paragraph;
                    break;
                case "character":
                    m_dataObject.Type = Style.StyleTypes.Character;
                    break;
                case "table":
                    m_dataObject.Type = Style.StyleTypes.Table;
                    break;
                default:
                    break;
            }
            #endregion READ ATTRIBUTES
        }

        /// <summary>
        /// Text, whitespace and children's end tags return early. Self-closing children such as
        /// name or basedOn are dispatched like any start tag.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {

            // we are interested in style or nothing at all
            if (reader.LocalName == @"style")
                HandleEponymousNode(reader);
            else if (String.IsNullOrEmpty(reader.LocalName) || (reader.IsStartElement() == false))
                return;
            else
                HandleNamedNode(reader);
        }
        /// <summary>
        /// name, basedOn and link hold their value in a val attribute read at their start tag. The
        /// three property elements go to child handlers that fill the Style's own objects, creating
        /// each object first if it is missing.
        /// </summary>
        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "name":
                    {
                        m_dataObject.Name = XMLConsumer.GetAttributeValue(reader, @"val", @"http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    }
                    break;
                case "basedOn":
                    {
                        m_dataObject.ParentStyleId = XMLConsumer.GetAttributeValue(reader, @"val", @"http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    }
                    break;
                case "link":
                    {
                        m_dataObject.LinkedStyleId = XMLConsumer.GetAttributeValue(reader, @"val", @"http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    }
                    break;
                case "pPr":
                    {
                        if (m_dataObject.FCSFormatting == null)
                            m_dataObject.FCSFormatting = new FCSFormatting();
                        SubConsumer = new pPr_Handler(m_dataObject.FCSFormatting, Context);
                    }
                    break;
                case "rPr":
                    {
                        // CharacterProperties sits inside FCSFormatting, so pPr and rPr data end
                        // up in the same formatting object.
                        if (m_dataObject.FCSFormatting.CharacterProperties == null)
                            m_dataObject.FCSFormatting.CharacterProperties = new CharacterProperties();
                        SubConsumer = new rPr_Handler(m_dataObject.FCSFormatting.CharacterProperties, Context);
                    }
                    break;
                case "tblPr":
                    {
                        if (m_dataObject.TableProperties == null)
                            m_dataObject.TableProperties = new TableProperties();
                        SubConsumer = new tblPr_Handler(m_dataObject.TableProperties, Context);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The first start tag reads the attributes. A later style start tag goes to
        /// HandleNamedNode, which has no case for it, and the early return stops it from ending the
        /// handler. Example: a self-closing style reads its attributes, then reaches the check
        /// below and is emitted at once. An open one is emitted only at its end tag.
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
                {
                    HandleNamedNode(reader);
                    return;
                }
            }
            if (reader.IsStartElement() == false || reader.IsEmptyElement == true)
            {
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        #endregion HANDLENODE
        #region ONSUBCONSUMERCOMPLETE
        /// <summary>
        /// Child output is not read; the Style keeps only the property objects that were passed to
        /// the child handlers.
        /// </summary>
        public override void OnSubConsumerComplete(Object subConsumerOutput)
        {
        }
        #endregion ONSUBCONSUMERCOMPLETE
    }
}
