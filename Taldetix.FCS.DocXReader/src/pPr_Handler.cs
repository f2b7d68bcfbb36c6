/*
 * Reads a WordprocessingML paragraph-properties element into an FCSFormatting object, then
 * resolves that object against document styles and list definitions once the element closes.
 * HandleNode sends the pPr element itself to start/end handling; each child element either sets
 * simple paragraph fields from its w: attributes or installs a nested handler as SubConsumer
 * (numPr, pBdr, tabs, rPr, sectPr, pPrChange), passing it the part of the shared object it should
 * fill. On the closing or empty pPr, PostProcess runs style, shading and list-level resolution in
 * that order, using Context.StyleSheet and Context.ListInformation. The object is then added as
 * completed, the handler is marked finished and its reference is cleared.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Handler for one pPr element. Each instance fills a single FCSFormatting and is finished once
    /// that element ends.
    /// </summary>
    class pPr_Handler: XMLConsumer
    {
        /// <summary>
        /// The formatting being built. Both constructors make sure its ParagraphProperties,
        /// CharacterProperties and Shading exist, so the attribute handlers write to them without
        /// null checks. It is set to null after the object is handed over as completed.
        /// </summary>
        private FCSFormatting m_dataObject;
        #region Post Processing Function Declarations

        /// <summary>
        /// Runs when pPr closes. Style resolution comes before list resolution, so the style's
        /// values are applied to the paragraph before the list level's values.
        /// </summary>
        private void PostProcess(XmlReader reader)
        {
            //Indentation if pPr exists, but does not have numId,resolved in pPr_Handler
            if ((m_dataObject.ParagraphProperties != null)
                && (m_dataObject.ParagraphProperties.NumberingProperties == null))
            {
                // Only paragraphs without numPr take the style path, so a numbered paragraph skips
                // the style lookup, the border resolution and the StyleIndex copy.
                ResolveParagraphProperties();
            }

            // The constructors create Shading when it is missing, so this check passes unless
            // Shading is cleared elsewhere.
            if (m_dataObject.Shading != null)
            {
                ResolveParagraphShading();
            }
            

            //If numid exists, then resolve the level indent from list style.
            if (m_dataObject.ParagraphProperties.NumberingProperties != null)
            {
                //Indentation if pPr exits, but have numId
                ResolveNumberingProperties();
            }

        }

        /// <summary>
        /// Looks up the paragraph's pStyle id in the style sheet and copies the style's index. It
        /// resolves borders against the style's borders, or against the paragraph's own borders
        /// alone, and then passes the style's paragraph and character properties to ApplyUnsetOnly
        /// on the paragraph's objects.
        /// </summary>
        private void ResolveParagraphProperties()
        {
            Style outVal = null;
            // Null when no pStyle child was read. The else branch then handles borders without any
            // style.
            string styleId = m_dataObject.ParagraphProperties.StyleId;
            if ((styleId != null) &&
                (Context.StyleSheet.Styles.TryGetValue(styleId, out outVal)))
            {
                // The style's index is stored on the paragraph, so later code can refer to the
                // style without the string id.
                m_dataObject.ParagraphProperties.StyleIndex = outVal.StyleIndex;
                // The style's borders are only consulted when NeedToResolveBorders reports a
                // missing or None side. For example, a body paragraph with Top set to Single and
                // Left absent takes this branch. A paragraph whose four sides are all set above
                // None takes the else branch instead.
                if (outVal.FCSFormatting.Borders != null && NeedToResolveBorders())
                {
                    //Logic to check which of paragraph borders are present and fill 
                    //the members in m_dataobject.Borders from appropriate values from 
                    //paragraphStyle's Borders.
                    ResolveParagraphBorders(outVal.FCSFormatting.Borders);
                }
                else
                {
                    // Drops the paragraph's own None-or-lower sides and resolves colours, without
                    // reading the style's borders.
                    ResolveParagraphBorders();
                }
                //Indentation defined at style level.
                if (outVal.FCSFormatting.ParagraphProperties != null)
                {
                    // Kept as a guard: PostProcess only calls this method when ParagraphProperties
                    // is non-null.
                    if (m_dataObject.ParagraphProperties == null)
                    {
                        m_dataObject.ParagraphProperties = new ParagraphProperties();
                    }
                    // The style's paragraph properties are passed to ApplyUnsetOnly on the
                    // paragraph's own ParagraphProperties, which were filled from the pPr
                    // children.
                    m_dataObject.ParagraphProperties.ApplyUnsetOnly((Base.IApplyable) outVal.FCSFormatting.ParagraphProperties);
                }
                if( outVal.FCSFormatting.CharacterProperties != null)
                {
                    if (m_dataObject.CharacterProperties == null)
                    {
                        m_dataObject.CharacterProperties = new CharacterProperties();
                    }
                    // Character properties from the paragraph style go through the same
                    // ApplyUnsetOnly call, applied to the paragraph's rPr values.
                    m_dataObject.CharacterProperties.ApplyUnsetOnly((Base.IApplyable) outVal.FCSFormatting.CharacterProperties);
                }
            }
            //Need to resolve borders in case, Style id is not present and borders theme attribute is present.
            else
            {
                // Covers a paragraph with no pStyle, or a pStyle id missing from the style sheet.
                ResolveParagraphBorders();
            }
        }

        /// <summary>
        /// Fixes the shading's Type to Paragraph, whatever the val attribute mapped to, before the
        /// shared helper resolves it with the context.
        /// </summary>
        private void ResolveParagraphShading()
        {
            // Defaulting to 'solid' shading
            m_dataObject.Shading.Type = ShadingDefinition.ShadingType.Paragraph;
            // Runs after HandleshdNodevalAttribute and its companion have set ShadingStyle and
            // ShadingLevel, and after the color and fill attributes were read.
            HandlerSupportUtilities.ResolveShading(Context, m_dataObject.Shading);
        }

        /// <summary>
        /// Fills the paragraph's borders from a style's borders. Empty Border objects are created
        /// first for each side the style defines above None, so SetBorderProperties has a target on
        /// the paragraph side. Colours are resolved last, once every side is in place.
        /// </summary>
        private void ResolveParagraphBorders(BorderDefinition borders)
        {
            // This step must come first: for example, with a style Top of Single and no paragraph
            // Top, a blank Top is created so the copy can land in it.
            AddMembersIfNull(borders);
            // Reads from the style's borders (first argument) into m_dataObject.Borders (second
            // argument).
            HandlerSupportUtilities.SetBorderProperties(borders, m_dataObject.Borders);
            HandlerSupportUtilities.ResolveBorderColourProperties(Context, m_dataObject.Borders);
        }
        
        /// <summary>
        ///This function checks for the the presence of paragraph borders taking into account the following scenarios:
        ///Top, left, bottom and right borders do not exist
        ///At least one of the borders exist but with attribute "None"
        /// </summary>
        private bool NeedToResolveBorders()
        {
            // Outside the body, the style's borders are never merged in.
            // ResolveParagraphProperties then falls back to the parameterless overload.
            if (!Context.ParsingBody)
            {
                return false;
            }
            // True when there is no border set, any of the four outer sides is absent, or any of
            // them has a style of None or lower. Between, BorderBar and Box are not checked here.
            if (m_dataObject.Borders == null ||
                m_dataObject.Borders.Top == null ||
                m_dataObject.Borders.Left == null ||
                m_dataObject.Borders.Bottom == null ||
                m_dataObject.Borders.Right == null ||
                (m_dataObject.Borders.Top.BorderLineStyle <= Border.BorderStyle.None) ||
                (m_dataObject.Borders.Left.BorderLineStyle <= Border.BorderStyle.None) ||
                (m_dataObject.Borders.Bottom.BorderLineStyle <= Border.BorderStyle.None) ||
                (m_dataObject.Borders.Right.BorderLineStyle <= Border.BorderStyle.None))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Check if corresponding borders are present in paragraph style and then add Null Check
        /// </summary>
        private void AddMembersIfNull(BorderDefinition borders)
        {
            // A paragraph without pBdr still gets a BorderDefinition, so the style's sides can be
            // copied into it.
            if (m_dataObject.Borders == null)
            {
                m_dataObject.Borders = new BorderDefinition();
            }
            // Each side follows the same rule: a blank Border is created only when the style's
            // side has a style above None and the paragraph has no such side yet. Existing
            // paragraph sides are left in place.
            if (borders.Top != null && borders.Top.BorderLineStyle > Border.BorderStyle.None)
            {
                if (m_dataObject.Borders.Top == null)
                {
                    m_dataObject.Borders.Top = new Border();
                }
            }
            if (borders.Left != null && borders.Left.BorderLineStyle > Border.BorderStyle.None)
            {
                if (m_dataObject.Borders.Left == null)
                {
                    m_dataObject.Borders.Left = new Border();
                }
            }
            if (borders.Bottom != null && borders.Bottom.BorderLineStyle > Border.BorderStyle.None)
            {
                if (m_dataObject.Borders.Bottom == null)
                {
                    m_dataObject.Borders.Bottom = new Border();
                }
            }
            if (borders.Right != null && borders.Right.BorderLineStyle > Border.BorderStyle.None)
            {
                if (m_dataObject.Borders.Right == null)
                {
                    m_dataObject.Borders.Right = new Border();
                }
            }
            // Between, BorderBar and Box are added here even though NeedToResolveBorders only
            // looks at the four outer sides.
            if (borders.Between != null && borders.Between.BorderLineStyle > Border.BorderStyle.None)
            {
                if (m_dataObject.Borders.Between == null)
                {
                    m_dataObject.Borders.Between = new Border();
                }
            }
            if (borders.BorderBar != null && borders.BorderBar.BorderLineStyle > Border.BorderStyle.None)
            {
                if (m_dataObject.Borders.BorderBar == null)
                {
                    m_dataObject.Borders.BorderBar = new Border();
                }
            }
            if (borders.Box != null && borders.Box.BorderLineStyle > Border.BorderStyle.None)
            {
                if (m_dataObject.Borders.Box == null)
                {
                    m_dataObject.Borders.Box = new Border();
                }
            }
        }
        //Function overload for paragraphs without style borders. 
        private void ResolveParagraphBorders()
        {
            // A paragraph with no pBdr and no style borders has nothing to resolve.
            if(m_dataObject.Borders == null)
            {
                return;
            }
            // Each of the seven sides whose style is None or lower is removed, so later code sees
            // null rather than a None border. For example, a pBdr with Top None and Left Single
            // keeps only Left.
            if (m_dataObject.Borders.Top != null && m_dataObject.Borders.Top.BorderLineStyle <= Border.BorderStyle.None)
            {
                m_dataObject.Borders.Top = null;
            }
            if (m_dataObject.Borders.Left != null && m_dataObject.Borders.Left.BorderLineStyle <= Border.BorderStyle.None)
            {
                m_dataObject.Borders.Left = null;
            }
            if (m_dataObject.Borders.Bottom != null && m_dataObject.Borders.Bottom.BorderLineStyle <= Border.BorderStyle.None)
            {
                m_dataObject.Borders.Bottom = null;
            }
            if (m_dataObject.Borders.Right != null && m_dataObject.Borders.Right.BorderLineStyle <= Border.BorderStyle.None)
            {
                m_dataObject.Borders.Right = null;
            }
            if (m_dataObject.Borders.Between != null && m_dataObject.Borders.Between.BorderLineStyle <= Border.BorderStyle.None)
            {
                m_dataObject.Borders.Between = null;
            }
            if (m_dataObject.Borders.BorderBar != null && m_dataObject.Borders.BorderBar.BorderLineStyle <= Border.BorderStyle.None)
            {
                m_dataObject.Borders.BorderBar = null;
            }
            if (m_dataObject.Borders.Box != null && m_dataObject.Borders.Box.BorderLineStyle <= Border.BorderStyle.None)
            {
                m_dataObject.Borders.Box = null;
            }
            // Colours are resolved only after the None sides are dropped, so removed sides are not
            // processed.
            HandlerSupportUtilities.ResolveBorderColourProperties(Context, m_dataObject.Borders);
        }


        /// <summary>
        /// Finds the list level for a numbered paragraph. The numId selects a list override, the
        /// override names an abstract list, and the ilvl selects a level in that list. The level's
        /// paragraph and character properties are then passed to ApplyUnsetOnly. The method returns
        /// quietly at any lookup that fails.
        /// </summary>
        private void ResolveNumberingProperties()
        {
            int theNumId = m_dataObject.ParagraphProperties.NumberingProperties.NumberingDefinitionRef;
            if (Context == null || Context.ListInformation == null)
                return;
            if (Context.ListInformation.ListOverrideTable == null ||
                Context.ListInformation.ListTable == null)
            {
                return;
            }
            // Both tables are keyed by strings, so the number is formatted with the invariant
            // culture. For example, numId 12 becomes "12" whatever the current culture.
            string key = theNumId.ToString(CultureInfo.InvariantCulture);
            ListOverride overrideVal = null;
            // A numId with no override entry leaves the paragraph without list formatting.
            if (!Context.ListInformation.ListOverrideTable.TryGetValue(key, out overrideVal))
            {
                return;
            }
            FCSList listDefinition = null;
            // The override's ListAbstractNumId is the key into ListTable. If it is missing,
            // nothing is applied.
            if (Context.ListInformation.ListTable.TryGetValue(overrideVal.ListAbstractNumId, out listDefinition))
            {
                int numLevel = m_dataObject.ParagraphProperties.NumberingProperties.NumberingLevelRef;
                string numKey = numLevel.ToString(CultureInfo.InvariantCulture);
                ListLevel listLevel = null;
                // For example, ilvl 2 looks up "2". If the list defines no such level, the lookup
                // falls back to level "0".
                if (!listDefinition.Levels.TryGetValue(numKey, out listLevel))
                {
                    // With neither the requested level nor level 0 present, nothing is applied.
                    if (!listDefinition.Levels.TryGetValue("0", out listLevel))
                    {
                        return;
                    }
                   
                }
                // The list level's paragraph and character properties are applied after the style
                // step, which PostProcess skips for numbered paragraphs.
                m_dataObject.ParagraphProperties.ApplyUnsetOnly((Base.IApplyable)listLevel.FCSFormatting.ParagraphProperties);
                m_dataObject.CharacterProperties.ApplyUnsetOnly((Base.IApplyable)listLevel.FCSFormatting.CharacterProperties);
            }

        }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Builds a fresh FCSFormatting with ParagraphProperties, CharacterProperties and Shading
        /// already created. The null checks only guard against defaults the FCSFormatting
        /// constructor might set.
        /// </summary>
        public pPr_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new FCSFormatting();
            if(m_dataObject.ParagraphProperties == null)
                m_dataObject.ParagraphProperties = new ParagraphProperties();
            if (m_dataObject.CharacterProperties == null)
                m_dataObject.CharacterProperties = new CharacterProperties();
            if (m_dataObject.Shading == null)
                m_dataObject.Shading = new ShadingDefinition();
        }

        /// <summary>
        /// Fills a caller-supplied FCSFormatting in place. Any of ParagraphProperties,
        /// CharacterProperties or Shading that is missing is created, so the attribute handlers can
        /// write to them without checks.
        /// </summary>
        public pPr_Handler(FCSFormatting dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
            if (m_dataObject.ParagraphProperties == null)
                m_dataObject.ParagraphProperties = new ParagraphProperties();
            if (m_dataObject.CharacterProperties == null)
                m_dataObject.CharacterProperties = new CharacterProperties();
            if (m_dataObject.Shading == null)
                m_dataObject.Shading = new ShadingDefinition();
        }

        #endregion
           
        #region Consumer Implementation

        /// <summary>
        /// The pPr element itself drives the start and end notifications. Any other named start
        /// element is a child property. End tags of children, and nodes with no local name, are
        /// ignored.
        /// </summary>
        public override void HandleNode(XmlReader reader)
        {
            switch(reader.LocalName)
            {
                case "pPr":
                    HandleEponymousNode(reader);
                    break;
            
                default:
                    // Children such as keepNext are usually empty elements, but IsStartElement is
                    // still true for them, so they reach HandleNamedNode.
                    if(string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement())
                        break;

                    HandleNamedNode(reader);
                    break;
            }
        }//void HandleNode

        #endregion

        #region Node Handlers
        /// <summary>
        /// Maps each known child of pPr to a field of m_dataObject. Attributes are read in the main
        /// WordprocessingML namespace. Children with their own content get a nested handler as
        /// SubConsumer, and that handler is given the existing sub-object, created here when
        /// missing. Unknown children are ignored.
        /// </summary>
        private void HandleNamedNode(XmlReader reader)
        {
            XmlReader r = reader;
            switch (reader.LocalName)
            {
                case "pStyle":                   
                    m_dataObject.ParagraphProperties.StyleId
                        = GetAttributeValue(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    break;

                case "numPr":
                    if (m_dataObject.ParagraphProperties.NumberingProperties == null)
                    {
                        m_dataObject.ParagraphProperties.NumberingProperties = new NumberingProperties();
                    }
                    // The numPr handler receives the same NumberingProperties object that
                    // PostProcess later checks to choose between style and list resolution.
                    SubConsumer = new numPr_Handler(m_dataObject.ParagraphProperties.NumberingProperties, Context);
                    break;

                case "widowControl":
                    m_dataObject.ParagraphProperties.WidowOrOrphanControl
                        = GetAttrValueAsBool(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    break;

                case "keepNext":
                    m_dataObject.ParagraphProperties.KeepWithNext
                        = GetAttrValueAsBool(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    break;

                case "keepLines":
                    m_dataObject.ParagraphProperties.KeepIntact
                        = GetAttrValueAsBool(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    break;

                case "pageBreakBefore":
                    m_dataObject.ParagraphProperties.BreakBeforePara
                        = GetAttrValueAsBool(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    break;

                // Borders read here are the ones NeedToResolveBorders and the
                // ResolveParagraphBorders overloads later inspect and prune.
                case "pBdr":
                    if (m_dataObject.Borders == null)
                    {
                        m_dataObject.Borders = new BorderDefinition();
                    }
                    SubConsumer = new pBdr_Handler(m_dataObject.Borders, Context);
                    break;

                case "spacing":
                    // A missing lineRule attribute falls to the default case, and the rule becomes
                    // Auto.
                    HandlespacingNodelineRuleAttribute(GetAttributeValue(reader, "lineRule", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    
                    //additional properties
                    
                    m_dataObject.ParagraphProperties.SpaceAfter = GetAttrValueAsInt16(r, "after", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    // Each spacing attribute is read on its own, so a spacing element that only
                    // has before still assigns whatever the getters return for the missing after
                    // and line.
                    m_dataObject.ParagraphProperties.SpaceBefore = GetAttrValueAsInt16(r, "before", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    m_dataObject.ParagraphProperties.LineSpacing = GetAttrValueAsInt16(r, "line", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    m_dataObject.ParagraphProperties.SpaceAfterAuto = GetAttrValueAsBool(r, "afterAutospacing", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    m_dataObject.ParagraphProperties.SpaceBeforeAuto = GetAttrValueAsBool(r, "beforeAutospacing", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                   
                    break;

                case "ind":
                    // All four indent attributes are read together on every ind element, with
                    // firstLine and hanging stored as separate fields.
                    m_dataObject.ParagraphProperties.IndentFirst
                        = GetAttrValueAsInt16(r, "firstLine", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    m_dataObject.ParagraphProperties.IndentLeft
                        = GetAttrValueAsInt16(r, "left", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    m_dataObject.ParagraphProperties.IndentRight
                        = GetAttrValueAsInt16(r, "right", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    m_dataObject.ParagraphProperties.Hanging
                       = GetAttrValueAsInt16(r, "hanging", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    break;

                case "suppressLineNumbers":
                    m_dataObject.ParagraphProperties.SuppressLineNumbersForThisParagraph
                        = GetAttrValueAsBool(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                    
                    break;

                case "tabs":
                    if (m_dataObject.Tabs == null)
                    {
                        m_dataObject.Tabs = new TabDefinition();
                    }
                    SubConsumer = new tabs_Handler(m_dataObject.Tabs, Context);
                    break;

                case "suppressAutoHyphens":
                    m_dataObject.ParagraphProperties.NoAutoHyphenate
                        = GetAttrValueAsBool(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;

                case "jc":
                    // The same val is passed to two switches. The first sets the alignment, the
                    // second the kashida amount. For example, "both" sets Justify and leaves the
                    // kashida amount alone, while "highKashida" only sets the kashida amount.
                    HandlejcNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    HandlejcNodevalAttributeAdditional(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    break;

                case "shd":
                    // The same pairing applies to shd: the first call maps val to a pattern style
                    // and the second to a percentage level. For example, "pct25" leaves
                    // ShadingStyle unchanged and sets ShadingLevel to 25.
                    HandleshdNodevalAttribute(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    HandleshdNodevalAttributeAdditional(GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));

                    // color and its theme attributes describe the pattern colour, while fill and
                    // its theme attributes below describe the background. Both are left for
                    // HandlerSupportUtilities.ResolveShading in PostProcess.
                    m_dataObject.Shading.PatternColor.RGBColor = (GetAttributeValue(reader, "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    m_dataObject.Shading.PatternColor.ThemeName = (GetAttributeValue(reader, "themeColor", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    m_dataObject.Shading.PatternColor.ThemeShade = GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    m_dataObject.Shading.PatternColor.ThemeTint = GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");      

                    m_dataObject.Shading.FillColor.RGBColor = (GetAttributeValue(reader, "fill", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
                    m_dataObject.Shading.FillColor.ThemeName = GetAttributeValue(reader, "themeFill", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    m_dataObject.Shading.FillColor.ThemeShade = GetAttrValueSpecifiedInHexAsInt32(reader, "themeFillShade", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    m_dataObject.Shading.FillColor.ThemeTint = GetAttrValueSpecifiedInHexAsInt32(reader, "themeFillTint", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    break;

                // Character properties nested in pPr go to the rPr handler. ApplyUnsetOnly later
                // adds style or list values to the same object.
                case "rPr":
                    if (m_dataObject.CharacterProperties == null)
                    {
                        m_dataObject.CharacterProperties = new CharacterProperties();
                    }                    
                    SubConsumer = new rPr_Handler(m_dataObject.CharacterProperties, Context);
                    break;

               case "outlineLvl":
                    m_dataObject.ParagraphProperties.OutlineLevel
                            = GetAttrValueAsInt16(r, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");                   
                    break;
                    
                // The section formatting is stored on the paragraph's FCSFormatting rather than on
                // a separate object.
                case "sectPr":
                    // a sectPr node could occur here - the parsing is the same
                    // as for the body at the end
                    if (m_dataObject.SectionFormatting == null)
                    {
                        m_dataObject.SectionFormatting = new SectionFormatting();
                    }
                    SubConsumer = new sectPr_Handler(m_dataObject.SectionFormatting, Context);
                    break;

                // The revision's contents are left to pPrChange_Handler, which fills the
                // RevisionDefinition passed to it.
                case "pPrChange":
                    if (m_dataObject.RevisionDefinition == null)
                    {
                        m_dataObject.RevisionDefinition = new RevisionDefinition();
                    }
                    SubConsumer = new pPrChange_Handler(m_dataObject.RevisionDefinition, Context);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// A non-empty opening pPr only reports the start. Either the end tag or an empty
        /// &lt;pPr/&gt; finishes the handler, so an empty pPr is opened and closed in one call.
        /// </summary>
        private void HandleEponymousNode(XmlReader reader)
        {
            // For an empty element, IsStartElement is true and IsEmptyElement is true, so the test
            // yields false and takes the finishing branch.
            switch (reader.IsStartElement() && !reader.IsEmptyElement)
            {
                case true:
                    if (Context != null)
                    {
                        Context.NotifyStartOfNodeNamed("pPr");
                    }
                    break;
                // The order matters: resolution must finish before the object is added as
                // completed, and m_dataObject is cleared last because the earlier steps still read
                // it.
                case false:
                    PostProcess(reader);
                    if (Context != null)
                    {
                        Context.NotifyEndOfNodeNamed("pPr");
                    }
                    
                    // If pPr had nested rPr node, sub consumer will be rPr_Handler, 
                    // which is completed already whereas pPr_Handler is not. In that case,
                    // adding the corresponding object of pPr_Handler to CompletedObjects
                    // will overwrite another object of completed sub consumer if the node ordering
                    // is such that rPr node occurs later than pPr node.
                    AddCompletedObject(m_dataObject);                    
                    IsFinished = true;                    
                    // Once cleared, any later call on this handler that touches m_dataObject would
                    // fail, so the handler must not be reused.
                    m_dataObject = null;
                    break;
            }
        }
        /// <summary>
        /// Maps lineRule to the spacing rule.
        /// </summary>
        private void HandlespacingNodelineRuleAttribute(string sValue)
        {
            switch(sValue)
            {
                case "auto":
                    m_dataObject.ParagraphProperties.LineSpacingRule = ParagraphProperties.LineSpacingRules.Auto;
                    break;
                case "exact":
                    m_dataObject.ParagraphProperties.LineSpacingRule = ParagraphProperties.LineSpacingRules.Exact;
                    break;
                case "atLeast":
                    m_dataObject.ParagraphProperties.LineSpacingRule = ParagraphProperties.LineSpacingRules.AtLeast;
                    break;
                // Unknown values and a null attribute both end here, so Auto is the fallback rule.
                default:
                    m_dataObject.ParagraphProperties.LineSpacingRule = ParagraphProperties.LineSpacingRules.Auto;
                    break;
            }
        }
        
        /// <summary>
        /// Maps jc val to an alignment. Unknown values, including the kashida ones handled in the
        /// next method, leave ParaAlignment unchanged.
        /// </summary>
        private void HandlejcNodevalAttribute(string sValue)
        {
            switch (sValue)
            {
                case "none":
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.None;
                    break;
                case "left":
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.Left;
                    break;
                case "center":
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.Centre;
                    break;
                case "right":   
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.Right;
                    break;
                case "justify":
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.Justify;
                    break;
                // "both" and "justify" map to the same Justify alignment.
                case "both":                    
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.Justify;
                    break;
                case "distribute":
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.Distributed;
                    break;
                case "thaiDistribute":
                    m_dataObject.ParagraphProperties.ParaAlignment = ParagraphProperties.AlignmentStyles.ThaiDistributed;
                    break;
                default:
                    break;
            }           
        }

        /// <summary>
        /// Handles only the three kashida values. Every other value leaves
        /// KashidaJustificationAmount unchanged.
        /// </summary>
        private void HandlejcNodevalAttributeAdditional(string sValue)
        {
            switch(sValue)
            {
                case "highKashida":
                    m_dataObject.ParagraphProperties.KashidaJustificationAmount = ParagraphProperties.KashidaJustificationPercentages.High;
                    break;
                case "mediumKashida":
                    m_dataObject.ParagraphProperties.KashidaJustificationAmount = ParagraphProperties.KashidaJustificationPercentages.Medium;
                    break;
                case "lowKashida":
                    m_dataObject.ParagraphProperties.KashidaJustificationAmount = ParagraphProperties.KashidaJustificationPercentages.Low;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps shd val to a pattern style: the plain names map to Dk values and the "thin" names
        /// to Lt values. Percentage values fall through to the default, which leaves ShadingStyle
        /// unchanged.
        /// </summary>
        private void HandleshdNodevalAttribute(string sValue)
        {
            switch(sValue)
            {
                case "clear":                    
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.Clear;
                    break;
                // "nil" is treated the same as "clear".
                case "nil":                    
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.Clear;
                    break;
                case "solid":                    
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.Solid;
                    break;
                case "diagCross":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.DkDiagCross;
                    break;
                case "diagStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.DkDiagStripe;
                    break;
                case "horzCross":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.DkHorzCross;
                    break;
                case "horzStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.DkHorzStripe;
                    break;
                case "reverseDiagStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.DkReverseDiagStripe;
                    break;
                case "thinDiagCross":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.LtDiagCross;
                    break;
                case "thinDiagStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.LtDiagStripe;
                    break;
                case "thinHorzCross":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.LtHorzCross;
                    break;
                case "thinHorzStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.LtHorzStripe;
                    break;
                case "thinReverseDiagStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.LtReverseDiagStripe;
                    break;
                case "thinVertStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.LtVertStripe;
                    break;
                case "vertStripe":
                    m_dataObject.Shading.ShadingStyle = ShadingDefinition.ShadingStyles.DkVertStripe;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets ShadingLevel to the number in the name of a pctNN value, for example "pct37" gives
        /// 37. Pattern names fall through and leave the level unchanged.
        /// </summary>
        private void HandleshdNodevalAttributeAdditional(string sValue)
        {
            switch(sValue)
            {
                case "pct5":
                    m_dataObject.Shading.ShadingLevel = 5;
                    break;
                case "pct10":
                    m_dataObject.Shading.ShadingLevel = 10;
                    break;
                case "pct12":
                    m_dataObject.Shading.ShadingLevel = 12;
                    break;
                case "pct15":
                    m_dataObject.Shading.ShadingLevel = 15;
                    break;
                case "pct20":
                    m_dataObject.Shading.ShadingLevel = 20;
                    break;
                case "pct25":
                    m_dataObject.Shading.ShadingLevel = 25;
                    break;
                case "pct30":
                    m_dataObject.Shading.ShadingLevel = 30;
                    break;
                case "pct35":
                    m_dataObject.Shading.ShadingLevel = 35;
                    break;
                case "pct37":
                    m_dataObject.Shading.ShadingLevel = 37;
                    break;
                case "pct40":
                    m_dataObject.Shading.ShadingLevel = 40;
                    break;
                case "pct50":
                    m_dataObject.Shading.ShadingLevel = 50;
                    break;
                case "pct55":
                    m_dataObject.Shading.ShadingLevel = 55;
                    break;
                case "pct60":
                    m_dataObject.Shading.ShadingLevel = 60;
                    break;
                case "pct65":
                    m_dataObject.Shading.ShadingLevel = 65;
                    break;
                case "pct70":
                    m_dataObject.Shading.ShadingLevel = 70;
                    break;
                case "pct75":
                    m_dataObject.Shading.ShadingLevel = 75;
                    break;
                case "pct80":
                    m_dataObject.Shading.ShadingLevel = 80;
                    break;
                case "pct85":
                    m_dataObject.Shading.ShadingLevel = 85;
                    break;
                case "pct90":
                    m_dataObject.Shading.ShadingLevel = 90;
                    break;
                case "pct95":
                    m_dataObject.Shading.ShadingLevel = 95;
                    break;
                default:
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Left empty: the handlers installed as SubConsumer were given sub-objects of
        /// m_dataObject, and their output is not read here.
        /// </summary>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        { }
    }
}
