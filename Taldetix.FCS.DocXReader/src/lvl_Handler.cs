/*
 * Builds one ListLevel from a lvl element of numbering XML. The ilvl attribute on the opening tag
 * becomes the level's Id. Simple children such as start, lvlText, numFmt, lvlJc and suff set
 * fields directly or through small mapping methods, while pPr and rPr go to sub-handlers that
 * write into the level's FCSFormatting. The finished level is emitted when the closing lvl tag
 * arrives, and abstractNum_Handler then stores it in its list under that Id.
 */
using System;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
  internal class lvl_Handler : XMLConsumer
  {
    private ListLevel m_dataObject = null;

     // Flag to ensure that we do not handle node continually whilst reader.IsStartElement 
    private bool m_bSeenOurStartNode = false; 
  
    public lvl_Handler (ParsingContext context) : base (context)
    {
      m_dataObject = new ListLevel();
      // Both constructors guarantee FCSFormatting is non-null, which the rPr branch relies on
      // because it checks only CharacterProperties.
      if (m_dataObject.FCSFormatting == null)
      {
        m_dataObject.FCSFormatting = new FCSFormatting();
       }
    }
  
    public lvl_Handler (ListLevel dataObject, ParsingContext context) : base (context)
    {
      m_dataObject = dataObject;
      if (m_dataObject.FCSFormatting == null)
      {
        m_dataObject.FCSFormatting = new FCSFormatting();
       }
    }
  
    protected override void HandleStartNode(XmlReader reader)
    {
      {
        // The ilvl value is kept as a string and later keys the parent list's Levels, so a null Id
        // makes the parent drop this level.
        m_dataObject.Id = GetAttributeValue (reader, "ilvl", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
      }
    }
  
      public override void HandleNode(XmlReader reader)
    {
      string nodeName = reader.LocalName;
  
      if (nodeName == "lvl") 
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

    private void HandleNamedNode(XmlReader reader)
    {
     string nodeName = reader.LocalName;
     switch (nodeName)
     {
        case "isLgl":
        {
          // The element's presence alone sets the flag; any val attribute on it is not read.
          m_dataObject.LegalLevel = true;
        }
        break;

        case "pPr":
        {
          if (m_dataObject.FCSFormatting == null)
          {
            m_dataObject.FCSFormatting = new FCSFormatting();
          }
          // Paragraph properties are written into the level's existing FCSFormatting rather than a
          // new object, so whatever pPr_Handler sets stays with the level.
          SubConsumer = new pPr_Handler (m_dataObject.FCSFormatting, Context);
        }
        break;

        case "start":
        {
           // For example, start val="3" makes this level's numbering begin at 3.
           m_dataObject.StartAt = (int) GetAttrValueAsInt32 (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        }
        break;

        case "lvlPicBulletId":
        {
           m_dataObject.PictureId = (int) GetAttrValueAsInt32 (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

        }
        break;

        case "rPr":
        {
          if (m_dataObject.FCSFormatting.CharacterProperties == null)
          {
            m_dataObject.FCSFormatting.CharacterProperties = new CharacterProperties();
          }
          SubConsumer = new rPr_Handler (m_dataObject.FCSFormatting.CharacterProperties, Context);
        }
        break;

        case "lvlJc":
        {
          String strXMLValue = GetAttributeValue (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
          HandlelvlJcNodevalAttribute (strXMLValue);
        }
        break;

        case "suff":
        {
          String strXMLValue = GetAttributeValue (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
          HandlesuffNodevalAttribute (strXMLValue);
        }
        break;

        case "lvlText":
        {
          // Stored verbatim, for example "%1.", where %1 stands for the first level's current
          // number; placeholders are not expanded here.
          m_dataObject.LevelText = GetAttributeValue (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        }
        break;

        case "numFmt":
        {
          String strXMLValue = GetAttributeValue (reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
          HandlenumFmtNodevalAttribute (strXMLValue);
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

      // Reached on the closing lvl tag, or right after HandleStartNode when the element is
      // self-closing and so gets no end tag.
      if (!reader.IsStartElement() || reader.IsEmptyElement)
      {
        AddCompletedObject(m_dataObject);
        IsFinished = true;
        m_dataObject = null;
        return;
      }
    }

    private void HandlesuffNodevalAttribute (String sValue)
    {
      // Values other than tab, space and nothing leave TrailingText unchanged.
      switch (sValue)
      {
        case "tab" : 
        {
          m_dataObject.TrailingText = ListLevel.ListItemTrailingTextOptions.Tab;
        }
        break;
 
        case "space" : 
        {
          m_dataObject.TrailingText = ListLevel.ListItemTrailingTextOptions.Space;
        }
        break;
 
        case "nothing" : 
        {
          m_dataObject.TrailingText = ListLevel.ListItemTrailingTextOptions.Nothing;
        }
        break;
 
      }
    }

    private void HandlelvlJcNodevalAttribute (String sValue)
    {
      // Values other than left, center and right leave Justification unchanged.
      switch (sValue)
      {
        case "left" : 
        {
          m_dataObject.Justification = ListLevel.ListJustificationOptions.Left;
        }
        break;
 
        case "center" : 
        {
          // The XML spelling center maps to the enum member Centre.
          m_dataObject.Justification = ListLevel.ListJustificationOptions.Centre;
        }
        break;
 
        case "right" : 
        {
          m_dataObject.Justification = ListLevel.ListJustificationOptions.Right;
        }
        break;
 
      }
    }

    private void HandlenumFmtNodevalAttribute (String sValue)
    {
      // Formats not listed below leave NumberingStyle at whatever value it already had.
      switch (sValue)
      {
        case "decimal" : 
        {
          // decimal is the plain 1, 2, 3 format, stored as Arabic.
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.Arabic;
        }
        break;
 
        case "upperRoman" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.UppercaseRomanNumeral;
        }
        break;
 
        case "decimalZero" : 
        {
          // decimalZero pads single digits with a leading zero, for example 01, 02.
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.ArabicWithLeadingZero;
        }
        break;
 
        case "lowerRoman" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.LowercaseRomanNumeral;
        }
        break;
 
        case "upperLetter" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.UppercaseLetter;
        }
        break;
 
        case "lowerLetter" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.LowercaseLetter;
        }
        break;
 
        case "ordinal" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.OrdinalNumber;
        }
        break;
 
        case "cardinalText" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.CardinalTextNumber;
        }
        break;
 
        case "ordinalText" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.OrdinalTextNumber;
        }
        break;
 
        case "none" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.NoNumber;
        }
        break;
 
        case "bullet" : 
        {
          m_dataObject.NumberingStyle = ListLevel.NumberingStyles.Bullet;
        }
        break;
        
       
      }
    }

    public override void OnSubConsumerComplete(object subConsumerOutput)
    {
        // All of our subconsumers' outputs are added to their output already, so we don't need to do anything here.
    }
  }
} // End namespace
