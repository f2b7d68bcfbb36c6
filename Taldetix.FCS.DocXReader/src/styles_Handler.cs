/*
 * Builds a StyleSheet from a w:styles element. Start tags for style, lsdException and docDefaults
 * are handed to sub-consumers, and finished Style and LatentStyle outputs are stored in the sheet,
 * keyed by Id and by Name. When w:styles closes, PostProcess numbers every style, then resolves
 * each style's parent, linked and next-paragraph references to those numbers and fills in
 * inherited character properties, parents before children. The finished sheet is then added as the
 * completed object and the handler stops.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;
namespace Taldetix.Fcs.DocXReader
{
    internal class styles_Handler : XMLConsumer
    {
        private StyleSheet m_dataObject;

        #region "Post processing activities"
        private void PostProcess(XmlReader reader)
        {
            // StyleIndex follows the order in which Styles enumerates, and it must be set for all
            // styles before ProcessStyle runs, because references are resolved to these numbers.
            int sequence = 0;
            foreach (var iter in m_dataObject.Styles)
            {
                iter.Value.StyleIndex = sequence;
                sequence++;
            }
            // The shared set keeps a style from being processed twice when it is reached both
            // directly and as another style's parent.
            HashSet<string> processed = new HashSet<string>();
            foreach (var iter in m_dataObject.Styles)
                ProcessStyle(iter.Value, processed);
        }

        // Parents are processed before their children so inherited properties are complete.
        private void ProcessStyle(Style val, HashSet<string> processed)
        {
            // Adding the Id before the parent recursion also stops parent loops: if A names B as
            // parent and B names A, processing A marks A, recurses into B and marks B, and B's
            // call for A returns at once.
            if (!processed.Add(val.Id))
                return;
            Style parent;
            if (val.ParentStyleId != null
                && m_dataObject.Styles.TryGetValue(val.ParentStyleId, out parent))
                ProcessStyle(parent, processed);
            // A non-character style whose ParagraphProperties is null gets none of this
            // processing, so its parent, linked and next-paragraph indices are not resolved here.
            if (val.Type != Style.StyleTypes.Character && val.FCSFormatting.ParagraphProperties != null)
            {
                val.FCSFormatting.ParagraphProperties.WidowOrOrphanControl = true;
                if (val.FCSFormatting.ParagraphProperties.IndentLeft.IsDefault())
                    val.FCSFormatting.ParagraphProperties.IndentLeft = 0;
                if (val.FCSFormatting.ParagraphProperties.IndentRight.IsDefault())
                    val.FCSFormatting.ParagraphProperties.IndentRight = 0;
                ApplyFormattingToNonCharStyle(val);
            }
            else if (val.Type == Style.StyleTypes.Character)
                ApplyFormattingToCharStyle(val);
        }

        private void ApplyFormattingToNonCharStyle(Style aStyle)
        {
            // -1 marks the next-paragraph style as not yet resolved, and the checks below rely on
            // that value.
            aStyle.NextParagraphStyleIndex = -1;

            Style styleTemp;

            if (aStyle.ParentStyleId != null
                && m_dataObject.Styles.TryGetValue(aStyle.ParentStyleId, out styleTemp))
            {
                aStyle.ParentStyleIndex = styleTemp.StyleIndex;
                if (styleTemp.FCSFormatting.CharacterProperties != null)
                {
                    if (aStyle.FCSFormatting.CharacterProperties == null)
                        aStyle.FCSFormatting.CharacterProperties = new CharacterProperties();

                    // Only inherit the formatting if it is not already set on this style
                    aStyle.FCSFormatting.CharacterProperties.ApplyUnsetOnly(styleTemp.FCSFormatting.CharacterProperties);
                }
                // A style with no next-paragraph style of its own takes its parent as the next
                // one.
                if (aStyle.NextParagraphStyleId == null)
                {
                    aStyle.NextParagraphStyleIndex = styleTemp.StyleIndex;
                    aStyle.NextParagraphStyleId = styleTemp.Id;
                }
            }

            if (aStyle.LinkedStyleId != null
                && m_dataObject.Styles.TryGetValue(aStyle.LinkedStyleId, out styleTemp))
                aStyle.LinkedStyleIndex = styleTemp.StyleIndex;

            // An explicit next-paragraph Id is resolved only if the parent step left -1. If the Id
            // is missing or names no stored style, the style becomes its own next style, so a
            // style with StyleIndex 4 gets index 4 and its own Id.
            if (aStyle.NextParagraphStyleIndex == -1
                && aStyle.NextParagraphStyleId != null
                && m_dataObject.Styles.TryGetValue(aStyle.NextParagraphStyleId, out styleTemp))
                aStyle.NextParagraphStyleIndex = styleTemp.StyleIndex;
            else if (aStyle.NextParagraphStyleIndex == -1)
            {
                aStyle.NextParagraphStyleIndex = aStyle.StyleIndex;
                aStyle.NextParagraphStyleId = aStyle.Id;
            }

            LatentStyle latentTemp;

            // UIPriority comes from the latent style with the same Name, when one exists.
            if (m_dataObject.LatentStyles != null
                && m_dataObject.LatentStyles.TryGetValue(aStyle.Name, out latentTemp))
                aStyle.UIPriority = latentTemp.UIPriority;
        }

        private void ApplyFormattingToCharStyle(Style aStyle)
        {
            // These are the same steps as for paragraph styles, but without inheriting character
            // properties and without the fallback to itself, so an unresolved next-paragraph style
            // stays -1.
            aStyle.NextParagraphStyleIndex = -1;

            Style styleTemp;

            if (aStyle.ParentStyleId != null
                && m_dataObject.Styles.TryGetValue(aStyle.ParentStyleId, out styleTemp))
            {

                aStyle.ParentStyleIndex = styleTemp.StyleIndex;

                if (aStyle.NextParagraphStyleId == null)
                {
                    aStyle.NextParagraphStyleIndex = styleTemp.StyleIndex;
                    aStyle.NextParagraphStyleId = styleTemp.Id;
                }
            }

            if (aStyle.LinkedStyleId != null
                && m_dataObject.Styles.TryGetValue(aStyle.LinkedStyleId, out styleTemp))
                aStyle.LinkedStyleIndex = styleTemp.StyleIndex;

            if (aStyle.NextParagraphStyleIndex == -1
                && aStyle.NextParagraphStyleId != null
                && m_dataObject.Styles.TryGetValue(aStyle.NextParagraphStyleId, out styleTemp))
                aStyle.NextParagraphStyleIndex = styleTemp.StyleIndex;

            LatentStyle latentTemp;

            if (m_dataObject.LatentStyles != null
                && m_dataObject.LatentStyles.TryGetValue(aStyle.Name, out latentTemp))
                aStyle.UIPriority = latentTemp.UIPriority;
        }
        #endregion

        // constructors
        public styles_Handler(ParsingContext context)
            : base(context)
        {
            m_dataObject = new StyleSheet();
        }

        public styles_Handler(StyleSheet dataObject, ParsingContext context)
            : base(context)
        {
            m_dataObject = dataObject;
        }

        public override void HandleNode(XmlReader reader)
        {
            // The w:styles tag itself can end the handler, nodes without a local name are skipped,
            // and only other start tags are dispatched.
            if (reader.LocalName == Tags.styles)
                HandleEponymousNode(reader);
            else if (string.IsNullOrEmpty(reader.LocalName))
                return;
            else if (reader.IsStartElement())
                HandleNamedNode(reader);
        }

        private void HandleNamedNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case Tags.style:
                    SubConsumer = new style_Handler(this.Context);
                    break;
                case Tags.lsdException:
                    SubConsumer = new lsdException_Handler(this.Context);
                    break;
                case Tags.docDefaults:
                    // An existing DocumentDefaults is reused, so a further docDefaults element
                    // fills the same object.
                    if (m_dataObject.DocumentDefaults == null)
                        m_dataObject.DocumentDefaults = new DocumentDefaults();

                    SubConsumer = new docDefaults_Handler(m_dataObject.DocumentDefaults, this.Context);
                    break;
            }
        }

        private void HandleEponymousNode(XmlReader reader)
        {
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                PostProcess(reader);
                this.AddCompletedObject(m_dataObject);
                IsFinished = true;
                m_dataObject = null;
            }
        }

        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
            // Output that arrives after the sheet has been handed on, when m_dataObject is null,
            // is dropped.
            if (m_dataObject == null || m_dataObject.Styles == null)
                return;
            if (subConsumerOutput is Style)
            {
                Style styleTemp = subConsumerOutput as Style;
                // A style without an Id cannot be keyed and is dropped.
                if (styleTemp.Id == null)
                    return;
                m_dataObject.Styles.Add(styleTemp.Id, styleTemp);
            }

            if (m_dataObject == null || m_dataObject.LatentStyles == null)
                return;
            if (subConsumerOutput is LatentStyle)
            {
                LatentStyle styleTemp = subConsumerOutput as LatentStyle;
                if (styleTemp.Name == null)
                    return;
                m_dataObject.LatentStyles.Add(styleTemp.Name, styleTemp);
            }
        }
    }
}
