/*
 * Fills a DocumentDefaults object from a docDefaults element by handing its pPr and rPr children
 * to pPr_Handler and rPr_Handler. Those handlers write straight into the FCSFormatting, and its
 * CharacterProperties, owned by that object, so nothing has to be merged afterward. The object is
 * emitted once the closing docDefaults tag, or a self-closing one, is seen.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
  internal class docDefaults_Handler : XMLConsumer
  {
    private DocumentDefaults m_dataObject = null;
  
    public docDefaults_Handler (ParsingContext context) : base (context)
    {
      m_dataObject = new DocumentDefaults();
      // Both constructors make sure FCSFormatting exists, so the rPr branch can dereference it
      // without a check of its own.
      if (m_dataObject.FCSFormatting == null)
      {
        m_dataObject.FCSFormatting = new FCSFormatting();
       }
    }
  
    public docDefaults_Handler (DocumentDefaults dataObject, ParsingContext context) : base (context)
    {
      m_dataObject = dataObject;
      if (m_dataObject.FCSFormatting == null)
      {
        m_dataObject.FCSFormatting = new FCSFormatting();
       }
    }
  
      public override void HandleNode(XmlReader reader)
    {
      string nodeName = reader.LocalName;
  
      if (nodeName == "docDefaults") 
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
     switch (nodeName)
     {
        case "pPr":
        {
          if (m_dataObject.FCSFormatting == null)
          {
            m_dataObject.FCSFormatting = new FCSFormatting();
          }
          SubConsumer = new pPr_Handler (m_dataObject.FCSFormatting, Context);
        }
        break;

        case "rPr":
        {
          // CharacterProperties is created on first need, so rPr_Handler always receives an object
          // to fill.
          if (m_dataObject.FCSFormatting.CharacterProperties == null)
          {
            m_dataObject.FCSFormatting.CharacterProperties = new CharacterProperties();
          }
          SubConsumer = new rPr_Handler (m_dataObject.FCSFormatting.CharacterProperties, Context);
        }
        break;
     }
    }

    private void HandleEponymousNode(XmlReader reader)
    {
      // The opening docDefaults tag has no attributes to read, so a non-empty start tag falls
      // through with no effect.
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
