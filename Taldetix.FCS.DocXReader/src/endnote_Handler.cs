/*
 * Turns an endnote element into a sequence of outputs rather than a single object. The opening tag
 * supplies an integer id for an EndNote built with true. When the first recognised child starts (a
 * paragraph, table, revision or range marker), that EndNote is emitted, the field is cleared and
 * the child goes to its own handler, which adds its own output. At the closing tag a fresh EndNote
 * built with false is emitted and the handler finishes, so the child content lies between the two
 * EndNote objects.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
  internal class endnote_Handler : XMLConsumer
  {
    private EndNote m_dataObject = null;

     // Flag to ensure that we do not handle node continually whilst reader.IsStartElement 
    private bool m_bSeenOurStartNode = false; 
  
    public endnote_Handler (ParsingContext context) : base (context)
    {
      m_dataObject = new EndNote(true);
    }
  
    public endnote_Handler (EndNote dataObject, ParsingContext context) : base (context)
    {
      m_dataObject = dataObject;
    }
  
    protected override void HandleStartNode(XmlReader reader)
    {
      {
        // The id is parsed as an integer, unlike the string ids read by the numbering handlers.
        m_dataObject.Id = (int) GetAttrValueAsInt32 (reader, "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      }
    }
  
      public override void HandleNode(XmlReader reader)
    {
      string nodeName = reader.LocalName;
  
      if (nodeName == "endnote") 
      {
        HandleEponymousNode(reader);
        return;
      }
  
        // Only interested in start nodes at this level.
      if (String.IsNullOrEmpty(nodeName) || !reader.IsStartElement()) 
      {
        // Text and whitespace nodes have an empty local name, and end tags of children carry
        // nothing to read at this level.
        return;
      }
  
     
      HandleNamedNode(reader);

    }

    /// <summary>
    /// Every case follows the same steps: install the child handler, emit the current EndNote, then
    /// clear the field. Emitting must come before clearing, or null would be emitted.
    /// </summary>
    private void HandleNamedNode(XmlReader reader)
    {
     string nodeName = reader.LocalName;
     switch (nodeName)
     {
        case "moveFromRangeEnd":
        {
          SubConsumer = new moveFromRangeEnd_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "bookmarkEnd":
        {
          SubConsumer = new bookmarkEnd_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "commentRangeStart":
        {
          SubConsumer = new commentRangeStart_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "moveTo":
        {
          SubConsumer = new moveTo_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "moveFromRangeStart":
        {
          SubConsumer = new moveFromRangeStart_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "moveToRangeEnd":
        {
          SubConsumer = new moveToRangeEnd_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "commentRangeEnd":
        {
          SubConsumer = new commentRangeEnd_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "moveFrom":
        {
          SubConsumer = new moveFrom_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "moveToRangeStart":
        {
          SubConsumer = new moveToRangeStart_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "ins":
        {
          SubConsumer = new ins_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "bookmarkStart":
        {
          SubConsumer = new bookmarkStart_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "tbl":
        {
          SubConsumer = new tbl_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "del":
        {
          SubConsumer = new del_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
        }
        break;

        case "p":
        {
          SubConsumer = new p_Handler(Context);
          AddCompletedObject(m_dataObject);
          m_dataObject = null;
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

      // A self-closing endnote reaches here straight after HandleStartNode, so only the
      // false-built EndNote is emitted and the id read into the true-built one is never output.
      if (!reader.IsStartElement() || reader.IsEmptyElement)
      {
        // A new object is built here because m_dataObject is cleared as soon as any child has
        // started.
        AddCompletedObject(new EndNote(false));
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
