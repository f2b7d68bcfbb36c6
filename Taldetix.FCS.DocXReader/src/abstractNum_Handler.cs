/*
 * Builds one FCSList from an abstractNum element. The abstractNumId attribute becomes its string
 * Id, and the multiLevelType and tmpl children set scalar fields. Each lvl child is parsed by a
 * lvl_Handler, whose ListLevel comes back through OnSubConsumerComplete and is stored in Levels
 * under its own Id. The list is emitted only when the closing abstractNum tag, or a self-closing
 * one, arrives; the field is then cleared and the handler reports itself finished.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
  internal class abstractNum_Handler : XMLConsumer
  {
    private FCSList m_dataObject = null;

     // Flag to ensure that we do not handle node continually whilst reader.IsStartElement 
    private bool m_bSeenOurStartNode = false; 
  
    public abstractNum_Handler (ParsingContext context) : base (context)
    {
      m_dataObject = new FCSList();
    }
  
    public abstractNum_Handler (FCSList dataObject, ParsingContext context) : base (context)
    {
      m_dataObject = dataObject;
    }
  
    protected override void HandleStartNode(XmlReader reader)
    {
      {
        m_dataObject.Id = GetAttributeValue (reader, "abstractNumId", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      }
    }
  
      public override void HandleNode(XmlReader reader)
    {
      string nodeName = reader.LocalName;
  
      // The element's own tags, start or end, are routed apart from its children, so the start tag
      // can read attributes and the end tag can complete the list.
      if (nodeName == "abstractNum") 
      {
        HandleEponymousNode(reader);
        return;
      }
  
        // Only interested in start nodes at this level.
      if (String.IsNullOrEmpty(nodeName) || !reader.IsStartElement()) 
      {
        // Text and whitespace nodes have an empty local name, and the end tags of children carry
        // no data at this level.
        return;
      }
  
     
      HandleNamedNode(reader);

    }

    private void HandleNamedNode(XmlReader reader)
    {
     string nodeName = reader.LocalName;
     switch (nodeName)
     {
        case "lvl":
        {
          SubConsumer = new lvl_Handler (Context);
        }
        break;
        
        case "multiLevelType":
        {
         String strXMLValue = GetAttributeValue (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
         HandlemultiLevelTypeNodevalAttribute (strXMLValue);
        }
        break;
        
        case "tmpl":
        {
          // The val is read as hexadecimal, so val="1F" gives a TemplateId of 31.
          m_dataObject.TemplateId = (int) GetAttrValueSpecifiedInHexAsInt32 (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

        }
        break;
        
      }
    }

    private void HandleEponymousNode(XmlReader reader)
    {
      if (reader.IsStartElement())
      {
        if (!m_bSeenOurStartNode) 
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

      // Reached on the closing tag, or right after HandleStartNode when the element is
      // self-closing, because such an element gets no end tag.
      if (!reader.IsStartElement() || reader.IsEmptyElement)
      {
        AddCompletedObject(m_dataObject);
        IsFinished = true;
        m_dataObject = null;
        return;
      }
    }

    private void HandlemultiLevelTypeNodevalAttribute (String sValue)
    {
      // Values other than the three listed leave MultiLevelType unchanged.
      switch (sValue)
      {
        case "singleLevel" : 
        {
          m_dataObject.MultiLevelType = FCSList.ListMultiLevelTypes.Simple;
        }
        break;
 
        case "multilevel" : 
        {
          m_dataObject.MultiLevelType = FCSList.ListMultiLevelTypes.MultiLevel;
        }
        break;
 
        case "hybridMultilevel" : 
        {
          m_dataObject.MultiLevelType = FCSList.ListMultiLevelTypes.HybridMultiLevel;
        }
        break;

       
      }
    }

    public override void OnSubConsumerComplete(object subConsumerOutput)
    {
        // Output that arrives after the field was cleared, or when there is no Levels collection,
        // is discarded.
        if (m_dataObject == null || m_dataObject.Levels == null)
        {
            return;
        }
        if (subConsumerOutput is ListLevel)
        {
            ListLevel level = subConsumerOutput as ListLevel;
            // Levels are keyed by Id, so a level without one cannot be stored and is dropped.
            if (level.Id == null)
            {
                return;
            }
            m_dataObject.Levels.Add(level.Id, level);
        }
    }
  }
} // End namespace
