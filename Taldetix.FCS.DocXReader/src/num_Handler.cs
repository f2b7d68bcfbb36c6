/*
 * Builds one ListOverride from a num element. The numId attribute on the opening tag becomes its
 * Id, and the val of the abstractNumId child is stored as ListAbstractNumId, the string that names
 * an abstractNum list by the same Id that abstractNum_Handler reads. Other children are ignored,
 * and the object is emitted when the closing num tag, or a self-closing one, is seen.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
  internal class num_Handler : XMLConsumer
  {
    private ListOverride m_dataObject = null;

     // Flag to ensure that we do not handle node continually whilst reader.IsStartElement 
    private bool m_bSeenOurStartNode = false; 
  
    public num_Handler (ParsingContext context) : base (context)
    {
      m_dataObject = new ListOverride();
    }
  
    public num_Handler (ListOverride dataObject, ParsingContext context) : base (context)
    {
      m_dataObject = dataObject;
    }
  
    protected override void HandleStartNode(XmlReader reader)
    {
      {
        // Kept as a string, like the abstractNum ids, so matching between them is done by text.
        m_dataObject.Id = GetAttributeValue (reader, "numId", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      }
    }
  
      public override void HandleNode(XmlReader reader)
    {
      string nodeName = reader.LocalName;
  
      if (nodeName == "num") 
      {
        HandleEponymousNode(reader);
        return;
      }
  
        // Only interested in start nodes at this level.
      if (String.IsNullOrEmpty(nodeName) || !reader.IsStartElement()) 
      {
        // Text and whitespace nodes have an empty local name, and end tags carry nothing to read
        // here.
        return;
      }
  
     
      HandleNamedNode(reader);

    }

    private void HandleNamedNode(XmlReader reader)
    {
     string nodeName = reader.LocalName;
     // Every child name other than abstractNumId is ignored.
     if (nodeName == "abstractNumId")
     {
           m_dataObject.ListAbstractNumId = GetAttributeValue (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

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

      // Completion needs an end tag or a self-closing element; the opening tag alone only reads
      // numId.
      if (!reader.IsStartElement() || reader.IsEmptyElement)
      {
        AddCompletedObject(m_dataObject);
        IsFinished = true;
        m_dataObject = null;
        return;
      }
    }

    public override void OnSubConsumerComplete(object subConsumerOutput)
    {
        // All of our subconsumers' outputs are added to their output already, so we don't need to do anything here.
    }
  }
} // End namespace
