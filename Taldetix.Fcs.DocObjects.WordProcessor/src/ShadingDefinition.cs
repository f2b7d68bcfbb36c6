/*
 * Shading settings for a paragraph, cell or character: a pattern style, a level, a pattern colour
 * and a fill colour, merged through the IApplyable operations. Apply lays another definition's
 * values over this one. ApplyDefault fills values from a defaults instance. Construct makes a new
 * instance with constructor defaults. Each operation passes its work on to the OptionalValue and
 * ColorDefinition members one by one. Type is kept outside these merges.
 */
using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    public class ShadingDefinition : IApplyable
    {
        public enum ShadingStyles
        {
            Clear,
            DkDiagCross,
            DkDiagStripe,
            DkHorzCross,
            DkHorzStripe,
            Percentage,
            DkReverseDiagStripe,
            Solid,
            LtDiagCross,
            LtDiagStripe,
            LtHorzCross,
            LtHorzStripe,
            LtReverseDiagStripe,
            LtVertStripe,
            DkVertStripe
        }

        public enum ShadingType
        {
            Unknown,
            Paragraph,
            Cell,
            Char
        }

        /// <summary>
        /// The style is not set in the constructor and starts at the default OptionalValue. The
        /// level is given a value there.
        /// </summary>
        private OptionalValue<ShadingStyles> m_oShadingStyle;
        private OptionalValue<int> m_iShadingLevel;
        private ColorDefinition m_oPatternColor;
        private ColorDefinition m_oFillColor;
        private ShadingType m_Type;

        public OptionalValue<ShadingStyles> ShadingStyle
        {
            get => this.m_oShadingStyle;
            set => this.m_oShadingStyle = value;
        }

        public OptionalValue<int> ShadingLevel
        {
            get => this.m_iShadingLevel;
            set => this.m_iShadingLevel = value;
        }

        public ColorDefinition PatternColor
        {
            get => this.m_oPatternColor;
            set => this.m_oPatternColor = value;
        }

        public ColorDefinition FillColor
        {
            get => this.m_oFillColor;
            set => this.m_oFillColor = value;
        }

        public ShadingType Type
        {
            get => this.m_Type;
            set => this.m_Type = value;
        }

        public ShadingDefinition()
        {
            this.PatternColor = new ColorDefinition();
            this.FillColor = new ColorDefinition();
            // A new instance starts with a level of 100000, made through OptionalValue's explicit
            // conversion from int, instead of an empty level.
            var optionalValue = (OptionalValue<int>)100000;
            this.ShadingLevel = optionalValue;
        }

        /// <summary>
        /// If the argument is null or not a ShadingDefinition, the method returns and this instance
        /// is unchanged. Otherwise style, level, pattern colour and fill colour are each merged by
        /// their own Apply, in that order. Type is not copied.
        /// </summary>
        public override void Apply(IApplyable otherObject)
        {
            var shadingDefinition = otherObject as ShadingDefinition;
            if (shadingDefinition == null)
                return;
            this.m_oShadingStyle.Apply(shadingDefinition.ShadingStyle);
            this.m_iShadingLevel.Apply(shadingDefinition.ShadingLevel);
            this.PatternColor.Apply(shadingDefinition.PatternColor);
            this.FillColor.Apply(shadingDefinition.FillColor);
        }

        /// <summary>
        /// Follows the same pattern as Apply, but calls each member's ApplyDefault with the
        /// defaults instance. A non-ShadingDefinition argument is ignored, and Type is again left
        /// alone.
        /// </summary>
        public override void ApplyDefault(IApplyable defaultValues)
        {
            var shadingDefinition = defaultValues as ShadingDefinition;
            if (shadingDefinition == null)
                return;
            this.m_oShadingStyle.ApplyDefault(shadingDefinition.ShadingStyle);
            this.m_iShadingLevel.ApplyDefault(shadingDefinition.ShadingLevel);
            this.PatternColor.ApplyDefault(shadingDefinition.PatternColor);
            this.FillColor.ApplyDefault(shadingDefinition.FillColor);
        }

        /// <summary>
        /// Returns a new blank instance with constructor defaults, not a copy of this one.
        /// </summary>
        public override IApplyable Construct()
        {
            return new ShadingDefinition();
        }
    }
}
