/*
 * Collects a table's properties from tblPr. The style name and indent are read directly, while
 * borders, cell margins and paragraph properties go through sub-handlers that write into objects
 * owned by the TableProperties. At the end tag, and only while Context.ParsingBody is true,
 * PostProcess looks up the named table style in Context.StyleSheet, or "TableNormal" when none was
 * given. It then copies borders, cell margins and space-after from that style. The lookup is
 * triggered when any border is missing or has style None or lower, when cell width, margins or
 * indent are unset, or when no paragraph formatting was read.
 */
using Taldetix.Fcs.DocObjects.WordProcessor;
using System.Xml;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Handler for &lt;w:tblPr&gt; element. [2.4.57 Table Properties]
    /// </summary>
	internal class tblPr_Handler : XMLConsumer
	{
		/// <summary>
		/// Both constructors make sure CellFormatting is non-null, because HandleNamedNode and
		/// NeedToResolveForPositionalSettings dereference it without checking.
		/// </summary>
		private TableProperties m_dataObject;

        private void PostProcess(XmlReader reader)
        {
            // If the table already has complete borders, positional settings and paragraph
            // formatting, the style sheet is never consulted.
            if (NeedToResolveTableStyle())
            {
                if (string.IsNullOrEmpty(m_dataObject.TableStyle))
                {
                    // The default name is written onto the object and used only on this path, so
                    // TableStyle can stay empty when no resolution happens.
                    m_dataObject.TableStyle = "TableNormal";
                }

                Style foundStyle;
                // If the style name is not in the style sheet, everything read from tblPr is kept
                // as it is.
                if (Context.StyleSheet.Styles.TryGetValue(m_dataObject.TableStyle, out foundStyle))
                {
                    if (foundStyle.TableProperties != null)
                    {
                        if (foundStyle.TableProperties.TableBorders != null)
                        {
                            // Creates a blank target Border for each side that the style defines
                            // and the table lacks, so SetBorderProperties has something to write
                            // into.
                            AddMembersIfNull(foundStyle.TableProperties.TableBorders);
                            HandlerSupportUtilities.SetBorderProperties(foundStyle.TableProperties.TableBorders, m_dataObject.TableBorders);
                        }

                        // Cell margins are copied only when the style defines InternalMargins, and
                        // the target CellFormatting is created if it is absent.
                        if (foundStyle.TableProperties.CellFormatting.InternalMargins != null)
                        {
                            if (m_dataObject.CellFormatting == null)
                            {
                                m_dataObject.CellFormatting = new CellFormatting();
                            }
                            HandlerSupportUtilities.SetInternalCellBorders(foundStyle.TableProperties.CellFormatting, m_dataObject.CellFormatting);
                        }
                    }
                    
                    if (foundStyle.FCSFormatting != null)
                    {
                        if (m_dataObject.TableFormatting == null)
                        {
                            m_dataObject.TableFormatting = new FCSFormatting();
                        }

                        if (foundStyle.FCSFormatting.ParagraphProperties != null)
                        {
                            if (m_dataObject.TableFormatting.ParagraphProperties == null)
                            {
                                m_dataObject.TableFormatting.ParagraphProperties = new ParagraphProperties();
                            }

                            // Only SpaceAfter is copied from the style's paragraph properties.
                            // Because this is a plain assignment, it replaces any SpaceAfter read
                            // from tblPr's own pPr.
                            m_dataObject.TableFormatting.ParagraphProperties.SpaceAfter = foundStyle.FCSFormatting.ParagraphProperties.SpaceAfter;
                        }
                    }
                }
            }
        }

        private bool NeedToResolveTableStyle()
        {
            // When Context.ParsingBody is false, no fallback to the style happens at all.
            if (!Context.ParsingBody)
                return false;

            if (NeedToResolveForBorders())
                return true;

            if (NeedToResolveForPositionalSettings())
                return true;

            // TableFormatting is still null only when no pPr child was seen and the caller
            // supplied none.
            if (m_dataObject.TableFormatting == null)
                return true;

            return false;
        }

        private bool NeedToResolveForPositionalSettings()
        {
            // Any one unset item is enough. Example: a table with cell width and margins but no
            // tblInd, so that Indent.IsDefault() is true, still pulls from its style.
            if (m_dataObject.CellFormatting.CellWidthData == null
                || m_dataObject.CellFormatting.InternalMargins == null
                || m_dataObject.Indent.IsDefault())
                return true;

            return false;
        }

        private bool NeedToResolveForBorders()
        {
            // The null checks come first in this || chain, so the BorderLineStyle reads happen
            // only when all six borders exist. A side styled None or lower counts as missing, so
            // it triggers the style lookup too.
            if (m_dataObject.TableBorders == null
                || m_dataObject.TableBorders.Top == null
                || m_dataObject.TableBorders.Left == null
                || m_dataObject.TableBorders.Bottom == null
                || m_dataObject.TableBorders.Right == null
                || m_dataObject.TableBorders.VerticalInside == null
                || m_dataObject.TableBorders.HorizontalInside == null
                || m_dataObject.TableBorders.Top.BorderLineStyle <= Border.BorderStyle.None
                || m_dataObject.TableBorders.Left.BorderLineStyle <= Border.BorderStyle.None
                || m_dataObject.TableBorders.Bottom.BorderLineStyle <= Border.BorderStyle.None
                || m_dataObject.TableBorders.Right.BorderLineStyle <= Border.BorderStyle.None
                || m_dataObject.TableBorders.VerticalInside.BorderLineStyle <= Border.BorderStyle.None
                || m_dataObject.TableBorders.HorizontalInside.BorderLineStyle <= Border.BorderStyle.None)
                return true;

            return false;
        }

        private void AddMembersIfNull(BorderDefinition borders)
        {
            if (borders == null)
                return;

            if (m_dataObject.TableBorders == null)
                m_dataObject.TableBorders = new BorderDefinition();

            // Only sides that the style defines get a blank Border; sides the table already has
            // keep their existing objects.
            if (borders.Top != null && m_dataObject.TableBorders.Top == null)
                m_dataObject.TableBorders.Top = new Border();

            if (borders.Left != null && m_dataObject.TableBorders.Left == null)
                m_dataObject.TableBorders.Left = new Border();

            if (borders.Bottom != null && m_dataObject.TableBorders.Bottom == null)
                m_dataObject.TableBorders.Bottom = new Border();

            if (borders.Right != null && m_dataObject.TableBorders.Right == null)
                m_dataObject.TableBorders.Right = new Border();

            if (borders.VerticalInside != null && m_dataObject.TableBorders.VerticalInside == null)
                m_dataObject.TableBorders.VerticalInside = new Border();

            if (borders.HorizontalInside != null && m_dataObject.TableBorders.HorizontalInside == null)
                m_dataObject.TableBorders.HorizontalInside = new Border();
        }

        // Setup for a new dataObject.
        public tblPr_Handler(ParsingContext context)
            : base(context)
        {
            // CellFormatting is created up front because the tblCellMar case and the positional
            // check both reach into it.
            m_dataObject = new TableProperties();
            if (m_dataObject.CellFormatting == null)
            {
                m_dataObject.CellFormatting = new CellFormatting();
            }
        }

        // Setup to handle an already created dataObject
        public tblPr_Handler(TableProperties dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
            if (m_dataObject.CellFormatting == null)
            {
                m_dataObject.CellFormatting = new CellFormatting();
            }
        }

        public override void HandleNode(XmlReader reader)
        {
            if (reader.LocalName == "tblPr") // Handler eponymous tag.
            {
                HandleEponymousNode(reader);
                return;
            }

            // Now we have done the eponymous (or not) node handling, we should terminate if we were not given care 
            // about start tags (otherwise you risk handling start tags twice or more times) ...
            if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement()) return;

            // ... we will have terminated if we are not a start tag, so it is now safe to handle start tags.
            HandleNamedNode(reader);
        }

        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "tblStyle":
                    // Only the style name is stored here; it is resolved later, in PostProcess.
                    m_dataObject.TableStyle = GetAttributeValue(reader, "val", WORD_NAMESPACE);
                    break;
                case "tblBorders":
                    // An existing TableBorders is reused, so borders on a supplied object are
                    // filled in place by the sub-handler.
                    if (m_dataObject.TableBorders == null)
                    {
                        m_dataObject.TableBorders = new BorderDefinition();
                    }
                    SubConsumer = new tblBorders_Handler(m_dataObject.TableBorders, Context);
                    break;
                case "tblCellMar":
                    if (m_dataObject.CellFormatting.InternalMargins == null)
                    {
                        m_dataObject.CellFormatting.InternalMargins = new CellInternalMargins();
                    }
                    SubConsumer = new tblCellMar_Handler(m_dataObject.CellFormatting.InternalMargins, Context);
                    break;
                case "pPr":
                    if (m_dataObject.TableFormatting == null)
                    {
                        m_dataObject.TableFormatting = new FCSFormatting();
                    }
                    SubConsumer = new pPr_Handler(m_dataObject.TableFormatting, Context);
                    break;
                case "tblInd":
                    // Only the w attribute of tblInd is read.
                    m_dataObject.Indent = GetAttrValueAsInt32(reader, "w", WORD_NAMESPACE);
                    break;
                default:
                    break;
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            // The tblPr start tag itself does nothing; its children are routed through
            // HandleNamedNode, and the work happens at the end tag or at an empty tblPr.
            if (!reader.IsStartElement() || reader.IsEmptyElement) // Reached end of element.
            {
                PostProcess(reader);
                AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        /// <summary>
        /// Every sub-handler writes directly into objects owned by m_dataObject, so there is no
        /// output to collect here.
        /// </summary>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
        }
    }
}
