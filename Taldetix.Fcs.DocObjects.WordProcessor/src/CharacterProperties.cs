namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    using Taldetix.Fcs.Base;

    /// <summary>
    /// Represents a set of (optional) character properties.
    /// </summary>
    public class CharacterProperties : IApplyable
    {
        /// <summary>
        /// Defines the set of values for animation styles.
        /// </summary>
        public enum AnimationStyles
        {
            /// <summary>
            /// None.
            /// </summary>
            None,

            /// <summary>
            /// Las Vegas Lights.
            /// </summary>
            LasVegasLights,

            /// <summary>
            /// Blinking Background.
            /// </summary>
            BlinkingBackground,

            /// <summary>
            /// Sparkle Text.
            /// </summary>
            SparkleText,

            /// <summary>
            /// Marching Black Ants.
            /// </summary>
            MarchingBlackAnts,

            /// <summary>
            /// Marching Red Ants.
            /// </summary>
            MarchingRedAnts,

            /// <summary>
            /// Shimmer.
            /// </summary>
            Shimmer
        }

        /// <summary>
        /// Defines the set of values for underline styles.
        /// </summary>
        public enum UnderlineStyles
        {
            /// <summary>
            /// None.
            /// </summary>
            None,

            /// <summary>
            /// Underline.
            /// </summary>
            Continuous,

            /// <summary>
            /// Dotted.
            /// </summary>
            Dotted,

            /// <summary>
            /// Dashed.
            /// </summary>
            Dashed,

            /// <summary>
            /// Dashed Dotted.
            /// </summary>
            DashDotted,

            /// <summary>
            /// Dash Dot Dotted.
            /// </summary>
            DashDotDotted,

            /// <summary>
            /// Double Underline.
            /// </summary>
            Double,

            /// <summary>
            /// Heavy Wave.
            /// </summary>
            HeavyWave,

            /// <summary>
            /// Long Dashed.
            /// </summary>
            LongDashed,

            /// <summary>
            /// Thick.
            /// </summary>
            Thick,

            /// <summary>
            /// Thick Dotted.
            /// </summary>
            ThickDotted,

            /// <summary>
            /// Thick Dashed.
            /// </summary>
            ThickDashed,

            /// <summary>
            /// Thick Dashed Dotted.
            /// </summary>
            ThickDashDotted,

            /// <summary>
            /// Thick Dot Dashed Dotted.
            /// </summary>
            ThickDashDotDotted,

            /// <summary>
            /// Long Dashed, Thick.
            /// </summary>
            ThickLongDashed,

            /// <summary>
            /// Double Wave.
            /// </summary>
            DoubleWave,

            /// <summary>
            /// Word Underline.
            /// </summary>
            Word,

            /// <summary>
            /// Wave.
            /// </summary>
            Wave
        }

        /// <summary>
        /// Defines the set of values for accent styles.
        /// </summary>
        public enum AccentStyles
        {
            /// <summary>
            /// None.
            /// </summary>
            None,

            /// <summary>
            /// Dots Above Characters.
            /// </summary>
            OverDot,

            /// <summary>
            /// Commas Above Characters.
            /// </summary>
            OverComma,

            /// <summary>
            /// Circles Above Characters.
            /// </summary>
            OverCircle,

            /// <summary>
            /// Dots Below Characters.
            /// </summary>
            UnderDot
        }

        /// <summary>
        /// These backing fields start out null. For each string field, null means "not specified"
        /// in Apply, while ApplyDefault and ApplyUnsetOnly also treat an empty string that way.
        /// </summary>
        private string _fontNameAscii;
        private string _fontNameEastAsia;
        private string _fontNameCs;
        private string _fontNameHAnsi;
        private string _themeFontNameAscii;
        private string _themeFontNameEastAsia;
        private string _themeFontNameBidi;
        private string _themeFontNameHAnsi;
        private string _fontHighlight;
        /// <summary>
        /// The nested definitions also start out null. The merge methods pass them to
        /// ApplyableHelper or test them for null, so null is an allowed state for each of them.
        /// </summary>
        private ColorDefinition _color;
        private string _styleId;
        private string _styleName;
        private string _paraStyleName;
        private ShadingDefinition _shading;
        private BorderDefinition _borderDefinition;
        private RevisionDefinition _revisionDefinition;

        /// <summary>
        /// Gets or sets the AnimationStyle.
        /// </summary>
        /// <value>
        /// Specifies the animation style.
        /// </value>
        public OptionalValue<AnimationStyles> AnimationStyle;

        /// <summary>
        /// Gets or sets the AccentStyle.
        /// </summary>
        /// <value>
        /// Specifies the accent style.
        /// </value>
        public OptionalValue<AccentStyles> AccentStyle;

        /// <summary>
        /// Gets or sets the UnderlineStyle.
        /// </summary>
        /// <value>
        /// Specifies the type of underlining applied to ALL TEXT in this run.
        /// </value>
        public OptionalValue<UnderlineStyles> UnderlineStyle;

        /// <summary>
        /// Gets or sets a value indicating whether the Bold.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is bold; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Bold;

        /// <summary>
        /// Gets or sets a value indicating whether the AllCaps.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is all caps; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> AllCaps;

        /// <summary>
        /// Gets or sets the CharacterSet.
        /// </summary>
        /// <value>
        /// Specifies a non - negative number indicating which code page is used to interpret the text characters support.
        /// </value>
        public OptionalValue<short> CharacterSet;

        /// <summary>
        /// Gets or sets the Scaling.
        /// </summary>
        /// <value>
        /// Specifies an integer percentage to scale the text characters support.
        /// </value>
        public OptionalValue<short> Scaling;

        /// <summary>
        /// Gets or sets the deleted indicator.
        /// 1 if deleted; 0 if not; -1 if unset.
        /// </summary>
        /// <value>
        /// Specifies the deleted indicator to indicate if a text run is deleted or not.
        /// </value>
        public OptionalValue<short> Deleted;

        /// <summary>
        /// Gets or sets the SubscriptPosition (unit=Half Point).
        /// </summary>
        /// <value>
        /// Specifies the relative height to set the characters(subscript or superscript) to.
        /// </value>
        public OptionalValue<short> SubscriptPosition;

        /// <summary>
        /// Gets or sets the StyleIndex.
        /// </summary>
        /// <value>
        /// Specifies the style index identifying the style of this run.
        /// </value>
        public OptionalValue<short> StyleIndex;

        /// <summary>
        /// Gets or sets a value indicating whether the Emboss.
        /// </summary>
        /// <value>
        ///   <c>true</c> if emboss; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Emboss;

        /// <summary>
        /// Gets or sets the ExpansionInTwips (unit=Twip).
        /// </summary>
        /// <value>
        /// Specifies the expansion or compression to be applied to this run content in twips.
        /// </value>
        public OptionalValue<short> ExpansionInTwips;

        /// <summary>
        /// Gets or sets the FitToTwipsWidth.
        /// </summary>
        /// <value>
        /// Specifies the spacing which is applied to the contents of this run.
        /// </value>
        public OptionalValue<short> FitToTwipsWidth;

        /// <summary>
        /// Gets or sets the FontNumber.
        /// </summary>
        /// <value>
        /// Specifies the font index to ascii chars.
        /// </value>
        public OptionalValue<short> FontNumber;

        /// <summary>
        /// Gets or sets the FontSize.
        /// </summary>
        /// <value>
        /// Specifies the font size value (half of point).
        /// </value>
        public OptionalValue<short> FontSize;

        /// <summary>
        /// Gets or sets the ComplexScriptFontSize.
        /// </summary>
        /// <value>
        /// Specifies the font size value (half of point) for complex script.
        /// </value>
        public OptionalValue<short> ComplexScriptFontSize;

        /// <summary>
        /// Gets or sets a value indicating whether the Italic.
        /// </summary>
        /// <value>
        ///   <c>true</c> if italic; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Italic;

        /// <summary>
        /// Gets or sets a value indicating whether the Engrave.
        /// </summary>
        /// <value>
        ///   <c>true</c> if engrave; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Engrave;

        /// <summary>
        /// Gets or sets the Kerning.
        /// </summary>
        /// <value>
        /// Specifies the minimum font size at which character kerning occurs for this run.
        /// </value>
        public OptionalValue<short> Kerning;

        /// <summary>
        /// Gets or sets the LanguageId.
        /// </summary>
        /// <value>
        /// Specifies the languages used in the range of characters.
        /// </value>
        public OptionalValue<short> LanguageId;

        /// <summary>
        /// Gets or sets the FarEasternLanguageId.
        /// </summary>
        /// <value>
        /// Specifies a run level east Asian language setting for the language.
        /// </value>
        public OptionalValue<short> FarEasternLanguageId;

        /// <summary>
        /// Gets or sets a value indicating whether the RightToLeft.
        /// </summary>
        /// <value>
        ///   <c>true</c> if right to left; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> RightToLeft;

        /// <summary>
        /// Gets or sets a value indicating whether the DontProofCheck.
        /// </summary>
        /// <value>
        ///   <c>true</c> if do not spell or grammar check; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> DontProofCheck;

        /// <summary>
        /// Gets or sets a value indicating whether the DisableCharacterSpaceBasement.
        /// </summary>
        /// <value>
        ///   <c>true</c> if character space basement need to be disabled; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> DisableCharacterSpaceBasement;

        /// <summary>
        /// Gets or sets a value indicating whether the Outline.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is outline; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Outline;

        /// <summary>
        /// Gets or sets a value indicating whether the SmallCaps.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is smallCaps; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> SmallCaps;

        /// <summary>
        /// Gets or sets a value indicating whether the Shadow.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is shadow; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Shadow;

        /// <summary>
        /// Gets or sets a value indicating whether the StrikeThrough.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is strikeThrough; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> StrikeThrough;

        /// <summary>
        /// Gets or sets a value indicating whether the DoubleStrikeThrough.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is doubleStrikeThrough; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> DoubleStrikeThrough;

        /// <summary>
        /// Gets or sets a value indicating whether the Subscript.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is subscript; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Subscript;

        /// <summary>
        /// Gets or sets a value indicating whether the Superscript.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is superscript; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Superscript;

        /// <summary>
        /// Gets or sets the UnderlineColor.
        /// </summary>
        /// <value>
        /// Specifies the color to be used to display all underlines in the parent run.
        /// </value>
        public OptionalValue<short> UnderlineColor;

        /// <summary>
        /// Gets or sets the SuperscriptPosition.
        /// </summary>
        /// <value>
        /// Specifies the relative height for positioning super script characters.
        /// </value>
        public OptionalValue<short> SuperscriptPosition;

        /// <summary>
        /// Gets or sets a value indicating whether the Hidden.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is hidden; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> Hidden;

        /// <summary>
        /// Gets or sets a value indicating whether the WebHidden.
        /// </summary>
        /// <value>
        ///   <c>true</c> if web hidden; otherwise, <c>false</c>.
        /// </value>
        public OptionalValue<bool> WebHidden;

        /// <summary>
        /// Gets or sets a value indicating whether the ForceWriteFont.
        /// </summary>
        /// <value>
        /// <c>true</c> if ForceWriteFont is set; otherwise, <c>false</c>.
        /// </value>
        public bool ForceWriteFont;

        /// <summary>
        /// Gets or sets the name of the FontNameAscii.
        /// </summary>
        /// <value>
        /// The name of the FontNameAscii.
        /// </value>
        public string FontNameAscii
        {
            get
            {
                return this._fontNameAscii;
            }

            set
            {
                this._fontNameAscii = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the FontNameEastAsia.
        /// </summary>
        /// <value>
        /// The name of the FontNameEastAsia.
        /// </value>
        public string FontNameEastAsia
        {
            get
            {
                return this._fontNameEastAsia;
            }

            set
            {
                this._fontNameEastAsia = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the FontNameCs.
        /// </summary>
        /// <value>
        /// The name of the FontNameCs.
        /// </value>
        public string FontNameCs
        {
            get
            {
                return this._fontNameCs;
            }

            set
            {
                this._fontNameCs = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the FontNameHAnsi.
        /// </summary>
        /// <value>
        /// The name of the FontNameHAnsi.
        /// </value>
        public string FontNameHAnsi
        {
            get
            {
                return this._fontNameHAnsi;
            }

            set
            {
                this._fontNameHAnsi = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the ThemeFontNameAscii.
        /// </summary>
        /// <value>
        /// The name of the ThemeFontNameAscii.
        /// </value>
        public string ThemeFontNameAscii
        {
            get
            {
                return this._themeFontNameAscii;
            }

            set
            {
                this._themeFontNameAscii = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the ThemeFontNameEastAsia.
        /// </summary>
        /// <value>
        /// The name of the ThemeFontNameEastAsia.
        /// </value>
        public string ThemeFontNameEastAsia
        {
            get
            {
                return this._themeFontNameEastAsia;
            }

            set
            {
                this._themeFontNameEastAsia = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the ThemeFontNameBidi.
        /// </summary>
        /// <value>
        /// The name of the ThemeFontNameBidi.
        /// </value>
        public string ThemeFontNameBidi
        {
            get
            {
                return this._themeFontNameBidi;
            }

            set
            {
                this._themeFontNameBidi = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the ThemeFontNameHAnsi.
        /// </summary>
        /// <value>
        /// The name of the ThemeFontNameHAnsi.
        /// </value>
        public string ThemeFontNameHAnsi
        {
            get
            {
                return this._themeFontNameHAnsi;
            }

            set
            {
                this._themeFontNameHAnsi = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the FontHighlight.
        /// </summary>
        /// <value>
        /// The name of the FontHighlight.
        /// </value>
        public string FontHighlight
        {
            get
            {
                return this._fontHighlight;
            }

            set
            {
                this._fontHighlight = value;
            }
        }

        /// <summary>
        /// Gets or sets the Color.
        /// </summary>
        /// <value>
        /// Specifies the single solid color with which to display this run.
        /// </value>
        public ColorDefinition Color
        {
            get
            {
                return this._color;
            }

            set
            {
                this._color = value;
            }
        }

        /// <summary>
        /// Gets or sets the StyleId.
        /// </summary>
        /// <value>
        /// Specifies the style identifier for this run.
        /// </value>
        public string StyleId
        {
            get
            {
                return this._styleId;
            }

            set
            {
                this._styleId = value;
            }
        }

        /// <summary>
        /// Gets or sets the StyleName.
        /// </summary>
        /// <value>
        /// Specifies the style name for this run.
        /// </value>
        public string StyleName
        {
            get
            {
                return this._styleName;
            }

            set
            {
                this._styleName = value;
            }
        }

        /// <summary>
        /// Gets or sets the ParaStyleName.
        /// </summary>
        /// <value>
        /// Specifies the paragraph style associated with this run.
        /// </value>
        public string ParaStyleName
        {
            get
            {
                return this._paraStyleName;
            }

            set
            {
                this._paraStyleName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Shading.
        /// </summary>
        /// <value>
        /// Specifies the shading to be applied to the background of the parent run.
        /// </value>
        public ShadingDefinition Shading
        {
            get
            {
                return this._shading;
            }

            set
            {
                this._shading = value;
            }
        }

        /// <summary>
        /// Gets or sets the Border.
        /// </summary>
        /// <value>
        /// Specifies the border (character border) around the parent run.
        /// </value>
        public BorderDefinition Border
        {
            get
            {
                return this._borderDefinition;
            }

            set
            {
                this._borderDefinition = value;
            }
        }

        /// <summary>
        /// This holds the revision data for the run. Apply, ApplyDefault, ApplyUnsetOnly and
        /// HasSamePropertiesAs never read or write it, so it has to be carried over by hand.
        /// </summary>
        public RevisionDefinition RevisionDefinition
        {
            get
            {
                return this._revisionDefinition;
            }

            set
            {
                this._revisionDefinition = value;
            }
        }

        /// <summary>
        /// Applies any properties found in the supplied object to the current instance.
        /// </summary>
        /// <param name="otherObject">The object to apply from.</param>
        public override void Apply(IApplyable otherObject)
        {
            // Any IApplyable that is not a CharacterProperties is silently ignored, and so is
            // null. Nothing changes and no exception is thrown.
            var other = otherObject as CharacterProperties;
            if (other == null)
            {
                return;
            }

            // Only names that are not null in the other set overwrite this one. An empty string
            // still overwrites, unlike in ApplyDefault and ApplyUnsetOnly, which treat empty as
            // missing.
            if (other.FontNameAscii != null)
            {
                this.FontNameAscii = other.FontNameAscii;
            }

            if (other.FontNameEastAsia != null)
            {
                this.FontNameEastAsia = other.FontNameEastAsia;
            }

            if (other.FontNameCs != null)
            {
                this.FontNameCs = other.FontNameCs;
            }

            if (other.FontNameHAnsi != null)
            {
                this.FontNameHAnsi = other.FontNameHAnsi;
            }

            if (other.FontHighlight != null)
            {
                this.FontHighlight = other.FontHighlight;
            }

            if (other.ThemeFontNameAscii != null)
            {
                this.ThemeFontNameAscii = other.ThemeFontNameAscii;
            }

            if (other.ThemeFontNameEastAsia != null)
            {
                this.ThemeFontNameEastAsia = other.ThemeFontNameEastAsia;
            }

            if (other.ThemeFontNameBidi != null)
            {
                this.ThemeFontNameBidi = other.ThemeFontNameBidi;
            }

            if (other.ThemeFontNameHAnsi != null)
            {
                this.ThemeFontNameHAnsi = other.ThemeFontNameHAnsi;
            }

            // StyleName is copied under the same null rule. ParaStyleName and RevisionDefinition
            // are not touched by Apply.
            if (other.StyleId != null)
            {
                this.StyleId = other.StyleId;
            }

            if (other.StyleName != null)
            {
                this.StyleName = other.StyleName;
            }

            // How an unset value in the other set is handled is left to OptionalValue.Apply. This
            // method does not check IsDefault before each call.
            this.AnimationStyle.Apply(other.AnimationStyle);
            this.AccentStyle.Apply(other.AccentStyle);
            this.Bold.Apply(other.Bold);
            this.AllCaps.Apply(other.AllCaps);
            this.CharacterSet.Apply(other.CharacterSet);
            this.Scaling.Apply(other.Scaling);
            this.Deleted.Apply(other.Deleted);
            this.SubscriptPosition.Apply(other.SubscriptPosition);
            this.Emboss.Apply(other.Emboss);
            this.ExpansionInTwips.Apply(other.ExpansionInTwips);
            this.FitToTwipsWidth.Apply(other.FitToTwipsWidth);
            this.FontNumber.Apply(other.FontNumber);
            this.FontSize.Apply(other.FontSize);
            this.Italic.Apply(other.Italic);
            this.Engrave.Apply(other.Engrave);
            this.Kerning.Apply(other.Kerning);
            this.LanguageId.Apply(other.LanguageId);
            this.FarEasternLanguageId.Apply(other.FarEasternLanguageId);
            this.RightToLeft.Apply(other.RightToLeft);
            this.DontProofCheck.Apply(other.DontProofCheck);
            this.DisableCharacterSpaceBasement.Apply(other.DisableCharacterSpaceBasement);
            this.Outline.Apply(other.Outline);
            this.SmallCaps.Apply(other.SmallCaps);
            this.Shadow.Apply(other.Shadow);
            this.StrikeThrough.Apply(other.StrikeThrough);
            this.DoubleStrikeThrough.Apply(other.DoubleStrikeThrough);
            this.Subscript.Apply(other.Subscript);
            this.Superscript.Apply(other.Superscript);
            this.UnderlineStyle.Apply(other.UnderlineStyle);
            this.UnderlineColor.Apply(other.UnderlineColor);
            this.SuperscriptPosition.Apply(other.SuperscriptPosition);
            this.Hidden.Apply(other.Hidden);
            this.WebHidden.Apply(other.WebHidden);

            // ForceWriteFont only moves from false to true. Applying a set where it is false never
            // clears it.
            if (other.ForceWriteFont)
            {
                this.ForceWriteFont = true;
            }

            // The helper returns the merged result for each nested definition, and that result is
            // stored back. Either side may be null going in.
            this.Shading = ApplyableHelper.DoApply(this.Shading, other.Shading);
            this.Border = ApplyableHelper.DoApply(this.Border, other.Border);
            this.Color = ApplyableHelper.DoApply(this.Color, other.Color);
        }

        /// <summary>
        /// Applies any properties found in the supplied default object to the current instance.
        /// </summary>
        /// <param name="defaultValues">The object to apply default values from.</param>
        public override void ApplyDefault(IApplyable defaultValues)
        {
            // A null default set, or one of another type, leaves this instance untouched.
            var other = defaultValues as CharacterProperties;
            if (other == null)
            {
                return;
            }

            // This step only fills gaps. A name that is null or empty takes the default, and the
            // default may itself be null, which leaves the name null. A non-empty name is never
            // changed.
            if (this.FontNameAscii == null || this.FontNameAscii.Length == 0)
            {
                this.FontNameAscii = other.FontNameAscii;
            }

            if (this.FontNameEastAsia == null || this.FontNameEastAsia.Length == 0)
            {
                this.FontNameEastAsia = other.FontNameEastAsia;
            }

            if (this.FontNameCs == null || this.FontNameCs.Length == 0)
            {
                this.FontNameCs = other.FontNameCs;
            }

            if (this.FontNameHAnsi == null || this.FontNameHAnsi.Length == 0)
            {
                this.FontNameHAnsi = other.FontNameHAnsi;
            }

            if (this.FontHighlight == null || this.FontHighlight.Length == 0)
            {
                this.FontHighlight = other.FontHighlight;
            }

            if (this.ThemeFontNameAscii == null || this.ThemeFontNameAscii.Length == 0)
            {
                this.ThemeFontNameAscii = other.ThemeFontNameAscii;
            }

            if (this.ThemeFontNameEastAsia == null || this.ThemeFontNameEastAsia.Length == 0)
            {
                this.ThemeFontNameEastAsia = other.ThemeFontNameEastAsia;
            }

            if (this.ThemeFontNameBidi == null || this.ThemeFontNameBidi.Length == 0)
            {
                this.ThemeFontNameBidi = other.ThemeFontNameBidi;
            }

            if (this.ThemeFontNameHAnsi == null || this.ThemeFontNameHAnsi.Length == 0)
            {
                this.ThemeFontNameHAnsi = other.ThemeFontNameHAnsi;
            }

            // StyleName and ParaStyleName are not defaulted here, so they keep whatever they held
            // before.
            if (this.StyleId == null || this.StyleId.Length == 0)
            {
                this.StyleId = other.StyleId;
            }

            // Each OptionalValue decides on its own whether the default replaces it. This method
            // only passes every field through in the same order as Apply.
            this.AnimationStyle.ApplyDefault(other.AnimationStyle);
            this.AccentStyle.ApplyDefault(other.AccentStyle);
            this.Bold.ApplyDefault(other.Bold);
            this.AllCaps.ApplyDefault(other.AllCaps);
            this.CharacterSet.ApplyDefault(other.CharacterSet);
            this.Scaling.ApplyDefault(other.Scaling);
            this.Deleted.ApplyDefault(other.Deleted);
            this.SubscriptPosition.ApplyDefault(other.SubscriptPosition);
            this.Emboss.ApplyDefault(other.Emboss);
            this.ExpansionInTwips.ApplyDefault(other.ExpansionInTwips);
            this.FitToTwipsWidth.ApplyDefault(other.FitToTwipsWidth);
            this.FontNumber.ApplyDefault(other.FontNumber);
            this.FontSize.ApplyDefault(other.FontSize);
            this.Italic.ApplyDefault(other.Italic);
            this.Engrave.ApplyDefault(other.Engrave);
            this.Kerning.ApplyDefault(other.Kerning);
            this.LanguageId.ApplyDefault(other.LanguageId);
            this.FarEasternLanguageId.ApplyDefault(other.FarEasternLanguageId);
            this.RightToLeft.ApplyDefault(other.RightToLeft);
            this.DontProofCheck.ApplyDefault(other.DontProofCheck);
            this.DisableCharacterSpaceBasement.ApplyDefault(other.DisableCharacterSpaceBasement);
            this.Outline.ApplyDefault(other.Outline);
            this.SmallCaps.ApplyDefault(other.SmallCaps);
            this.Shadow.ApplyDefault(other.Shadow);
            this.StrikeThrough.ApplyDefault(other.StrikeThrough);
            this.DoubleStrikeThrough.ApplyDefault(other.DoubleStrikeThrough);
            this.Subscript.ApplyDefault(other.Subscript);
            this.Superscript.ApplyDefault(other.Superscript);
            this.UnderlineStyle.ApplyDefault(other.UnderlineStyle);
            this.UnderlineColor.ApplyDefault(other.UnderlineColor);
            this.SuperscriptPosition.ApplyDefault(other.SuperscriptPosition);
            this.Hidden.ApplyDefault(other.Hidden);
            this.WebHidden.ApplyDefault(other.WebHidden);

            // ForceWriteFont only ever goes from false to true here. A default set to false never
            // clears a true.
            if (other.ForceWriteFont)
            {
                this.ForceWriteFont = true;
            }

            // The helper gets the current object and the default object and returns the one to
            // keep. The result is assigned back because the helper may return a new or different
            // instance.
            this.Shading = ApplyableHelper.DoApplyDefault(this.Shading, other.Shading);
            this.Border = ApplyableHelper.DoApplyDefault(this.Border, other.Border);
            this.Color = ApplyableHelper.DoApplyDefault(this.Color, other.Color);
        }

        /// <summary>
        /// Sets default font names and font size where they are not set.
        /// </summary>
        public void ApplyDefaultFontInfo()
        {
            // IsNullOrEmpty means an empty name is treated as missing and gets the default font.
            if (string.IsNullOrEmpty(this.FontNameAscii))
            {
                this.FontNameAscii = "Calibri";
            }

            if (string.IsNullOrEmpty(this.FontNameHAnsi))
            {
                this.FontNameHAnsi = "Calibri";
            }

            // IsDefault is the unset test here. A font size that was set explicitly is kept,
            // whatever its value.
            if (this.FontSize.IsDefault())
            {
                // The size is held in half-points, so 22 means 11 pt. It goes through an
                // OptionalValue so that Apply marks it as set.
                OptionalValue<short> size = (short)22;
                this.FontSize.Apply(size);
            }
        }

        /// <summary>
        /// Applies any properties found in the supplied object to the current instance, but won't override property already set.
        /// </summary>
        /// <param name="otherObject">The object to apply from.</param>
        public void ApplyUnsetOnly(IApplyable otherObject)
        {
            // With a null source or one of another type this call does nothing. Otherwise a field
            // is copied only when it is unset here and set in the other set, so values already
            // present always win.
            var other = otherObject as CharacterProperties;
            if (other == null)
            {
                return;
            }

            // Each block here tests both sides with IsDefault. An explicit value in this instance
            // is never overwritten, even by a different explicit value.
            if (this.AnimationStyle.IsDefault() && !other.AnimationStyle.IsDefault())
            {
                this.AnimationStyle.Apply(other.AnimationStyle);
            }

            if (this.AccentStyle.IsDefault() && !other.AccentStyle.IsDefault())
            {
                this.AccentStyle.Apply(other.AccentStyle);
            }

            if (this.Bold.IsDefault() && !other.Bold.IsDefault())
            {
                this.Bold.Apply(other.Bold);
            }

            if (this.AllCaps.IsDefault() && !other.AllCaps.IsDefault())
            {
                this.AllCaps.Apply(other.AllCaps);
            }

            if (this.CharacterSet.IsDefault() && !other.CharacterSet.IsDefault())
            {
                this.CharacterSet.Apply(other.CharacterSet);
            }

            if (this.Scaling.IsDefault() && !other.Scaling.IsDefault())
            {
                this.Scaling.Apply(other.Scaling);
            }

            if (this.Deleted.IsDefault() && !other.Deleted.IsDefault())
            {
                this.Deleted.Apply(other.Deleted);
            }

            if (this.SubscriptPosition.IsDefault() && !other.SubscriptPosition.IsDefault())
            {
                this.SubscriptPosition.Apply(other.SubscriptPosition);
            }

            if (this.Emboss.IsDefault() && !other.Emboss.IsDefault())
            {
                this.Emboss.Apply(other.Emboss);
            }

            if (this.ExpansionInTwips.IsDefault() && !other.ExpansionInTwips.IsDefault())
            {
                this.ExpansionInTwips.Apply(other.ExpansionInTwips);
            }

            if (this.FitToTwipsWidth.IsDefault() && !other.FitToTwipsWidth.IsDefault())
            {
                this.FitToTwipsWidth.Apply(other.FitToTwipsWidth);
            }

            // FontNumber treats zero the same as unset, so a zero in this instance is overwritten.
            // It only takes a value from the other set when that value is set and greater than
            // zero. Example: this = 0 and other = 3 gives 3. This = 0 and other = 0 leaves 0. This
            // = 5 stays 5 whatever the other holds.
            if ((this.FontNumber.IsDefault() || this.FontNumber.ToT() == 0)
                && ((!other.FontNumber.IsDefault() && other.FontNumber.ToT() > 0)))
            {
                this.FontNumber.Apply(other.FontNumber);
            }

            // For string fields, null and empty both count as unset on both sides. An empty name
            // in the other set is never copied in.
            if (string.IsNullOrEmpty(this.FontNameCs) && !string.IsNullOrEmpty(other.FontNameCs))
            {
                this.FontNameCs = other.FontNameCs;
            }

            if (string.IsNullOrEmpty(this.FontNameAscii) && !string.IsNullOrEmpty(other.FontNameAscii))
            {
                this.FontNameAscii = other.FontNameAscii;
            }

            // An empty FontNameHAnsi is replaced, and so is one that equals "Calibri" under a
            // case-insensitive invariant comparison. This lets a real font from the other set
            // replace the value that ApplyDefaultFontInfo and DefaultValues write. Example:
            // "calibri" here and "Arial" in the other set gives "Arial". An empty or null name in
            // the other set never replaces anything.
            if ((string.IsNullOrEmpty(this.FontNameHAnsi)
                || string.Compare(this.FontNameHAnsi, "Calibri", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                && !string.IsNullOrEmpty(other.FontNameHAnsi))
            {
                this.FontNameHAnsi = other.FontNameHAnsi;
            }

            if (string.IsNullOrEmpty(this.FontNameEastAsia) && !string.IsNullOrEmpty(other.FontNameEastAsia))
            {
                this.FontNameEastAsia = other.FontNameEastAsia;
            }

            if (this.FontSize.IsDefault() && !other.FontSize.IsDefault())
            {
                this.FontSize.Apply(other.FontSize);
            }

            if (this.Italic.IsDefault() && !other.Italic.IsDefault())
            {
                this.Italic.Apply(other.Italic);
            }

            if (this.Engrave.IsDefault() && !other.Engrave.IsDefault())
            {
                this.Engrave.Apply(other.Engrave);
            }

            if (this.Kerning.IsDefault() && !other.Kerning.IsDefault())
            {
                this.Kerning.Apply(other.Kerning);
            }

            if (this.LanguageId.IsDefault() && !other.LanguageId.IsDefault())
            {
                this.LanguageId.Apply(other.LanguageId);
            }

            if (this.FarEasternLanguageId.IsDefault() && !other.FarEasternLanguageId.IsDefault())
            {
                this.FarEasternLanguageId.Apply(other.FarEasternLanguageId);
            }

            if (this.RightToLeft.IsDefault() && !other.RightToLeft.IsDefault())
            {
                this.RightToLeft.Apply(other.RightToLeft);
            }

            if (this.DontProofCheck.IsDefault() && !other.DontProofCheck.IsDefault())
            {
                this.DontProofCheck.Apply(other.DontProofCheck);
            }

            if (this.DisableCharacterSpaceBasement.IsDefault() && !other.DisableCharacterSpaceBasement.IsDefault())
            {
                this.DisableCharacterSpaceBasement.Apply(other.DisableCharacterSpaceBasement);
            }

            if (this.Outline.IsDefault() && !other.Outline.IsDefault())
            {
                this.Outline.Apply(other.Outline);
            }

            if (this.SmallCaps.IsDefault() && !other.SmallCaps.IsDefault())
            {
                this.SmallCaps.Apply(other.SmallCaps);
            }

            if (this.Shadow.IsDefault() && !other.Shadow.IsDefault())
            {
                this.Shadow.Apply(other.Shadow);
            }

            if (this.StrikeThrough.IsDefault() && !other.StrikeThrough.IsDefault())
            {
                this.StrikeThrough.Apply(other.StrikeThrough);
            }

            if (this.DoubleStrikeThrough.IsDefault() && !other.DoubleStrikeThrough.IsDefault())
            {
                this.DoubleStrikeThrough.Apply(other.DoubleStrikeThrough);
            }

            if (this.Subscript.IsDefault() && !other.Subscript.IsDefault())
            {
                this.Subscript.Apply(other.Subscript);
            }

            if (this.Superscript.IsDefault() && !other.Superscript.IsDefault())
            {
                this.Superscript.Apply(other.Superscript);
            }

            if (this.UnderlineStyle.IsDefault() && !other.UnderlineStyle.IsDefault())
            {
                this.UnderlineStyle.Apply(other.UnderlineStyle);
            }

            if (this.UnderlineColor.IsDefault() && !other.UnderlineColor.IsDefault())
            {
                this.UnderlineColor.Apply(other.UnderlineColor);
            }

            if (this.SuperscriptPosition.IsDefault() && !other.SuperscriptPosition.IsDefault())
            {
                this.SuperscriptPosition.Apply(other.SuperscriptPosition);
            }

            if (this.Hidden.IsDefault() && !other.Hidden.IsDefault())
            {
                this.Hidden.Apply(other.Hidden);
            }

            if (this.WebHidden.IsDefault() && !other.WebHidden.IsDefault())
            {
                this.WebHidden.Apply(other.WebHidden);
            }

            if (string.IsNullOrEmpty(this.FontHighlight) && !string.IsNullOrEmpty(other.FontHighlight))
            {
                this.FontHighlight = other.FontHighlight;
            }

            if (string.IsNullOrEmpty(this.StyleId) && !string.IsNullOrEmpty(other.StyleId))
            {
                this.StyleId = other.StyleId;
            }

            if (string.IsNullOrEmpty(this.StyleName) && !string.IsNullOrEmpty(other.StyleName))
            {
                this.StyleName = other.StyleName;
            }

            // ForceWriteFont is combined with OR, as it is in Apply.
            if (other.ForceWriteFont)
            {
                this.ForceWriteFont = true;
            }

            // A shading, border or colour object is copied in only when this instance has none. An
            // object already present is kept as it is and is not merged with the other one.
            if ((this.Shading == null && other.Shading != null))
            {
                this.Shading = ApplyableHelper.DoApply(this.Shading, other.Shading);
            }

            if (this.Border == null && other.Border != null)
            {
                this.Border = ApplyableHelper.DoApply(this.Border, other.Border);
            }

            if (this.Color == null && other.Color != null)
            {
                this.Color = ApplyableHelper.DoApply(this.Color, other.Color);
            }
        }

        /// <summary>
        /// Constructs a new instance of the same object type the current object resides in.
        /// </summary>
        /// <returns>An instance of a IApplyable object.</returns>
        public override IApplyable Construct()
        {
            // This returns an empty instance with every optional value unset and every reference
            // null, not a copy of this one.
            return new CharacterProperties();
        }

        /// <summary>
        /// Gets the default set of values.
        /// </summary>
        /// <returns>An instance with all known default settings.</returns>
        public static CharacterProperties DefaultValues()
        {
            // Every OptionalValue gets an explicit value here, so each one counts as set after
            // these assignments and fills a gap when used with ApplyDefault.
            CharacterProperties defaultProperties = new CharacterProperties();
            defaultProperties.AnimationStyle = AnimationStyles.None;
            defaultProperties.AccentStyle = AccentStyles.None;
            defaultProperties.Bold = false;
            defaultProperties.AllCaps = false;
            // Zero is stored as a set value, not as unset. ApplyUnsetOnly's IsDefault checks still
            // see it as set, except for FontNumber, where zero is treated like unset.
            defaultProperties.CharacterSet = (short)0;
            defaultProperties.Scaling = (short)0;
            // -1 marks Deleted as unknown, following the rule in the field's documentation: 1
            // deleted, 0 not deleted, -1 unset.
            defaultProperties.Deleted = (short)-1;
            defaultProperties.SubscriptPosition = (short)0;
            defaultProperties.Emboss = false;
            defaultProperties.ExpansionInTwips = (short)0;
            // Zero is a set value here, but ApplyUnsetOnly lets any positive font number from
            // another set replace it.
            defaultProperties.FontNumber = (short)0;
            // Only the Ascii and HAnsi font names get defaults. The EastAsia, Cs and theme names
            // stay null.
            defaultProperties.FontNameAscii = "Calibri";
            defaultProperties.FontNameHAnsi = "Calibri";
            // This is in half-points, so 22 equals 11 pt and matches ApplyDefaultFontInfo.
            defaultProperties.FontSize = (short)22;
            defaultProperties.Italic = false;
            defaultProperties.Engrave = false;
            defaultProperties.Kerning = (short)0;
            // The language IDs default to zero as set values, so a later ApplyDefault from this
            // set fills unset IDs with zero.
            defaultProperties.LanguageId = (short)0;
            defaultProperties.FarEasternLanguageId = (short)0;
            defaultProperties.RightToLeft = false;
            defaultProperties.DontProofCheck = false;
            defaultProperties.DisableCharacterSpaceBasement = false;
            defaultProperties.Outline = false;
            defaultProperties.SmallCaps = false;
            defaultProperties.Shadow = false;
            defaultProperties.StrikeThrough = false;
            defaultProperties.DoubleStrikeThrough = false;
            defaultProperties.Subscript = false;
            defaultProperties.Superscript = false;
            defaultProperties.UnderlineStyle = UnderlineStyles.None;
            defaultProperties.UnderlineColor = (short)0;
            defaultProperties.SuperscriptPosition = (short)0;
            defaultProperties.Hidden = false;
            defaultProperties.WebHidden = false;
            // An empty string is used here rather than null. Apply copies it because it is not
            // null, while ApplyDefault and ApplyUnsetOnly treat it as missing.
            defaultProperties.FontHighlight = "";
            // Shading, Border, Color, the style fields and RevisionDefinition are left null in the
            // default set.
            defaultProperties.ForceWriteFont = false;

            return defaultProperties;
        }

        /// <summary>
        /// Compares the fonts of the supplied run to those of the current object.
        /// </summary>
        /// <param name="pOther">Fonts object to compare against.</param>
        /// <returns>True if the fonts of each instance match in all respects.</returns>
        public bool HasSamePropertiesAs(CharacterProperties pOther)
        {
            // A null comparand is never equal. When pOther is the same instance, every comparison
            // holds and the result is true.
            if (pOther == null)
            {
                return false;
            }

            // Two sets count as equal only when every listed field matches, including whether each
            // optional value is set. Shading, Color and Border are compared as references, so two
            // distinct objects never match, even when their contents agree. Two nulls do match. The
            // fields not listed here play no part in the result.
            return this.FontNameAscii == pOther.FontNameAscii
                && this.FontNameEastAsia == pOther.FontNameEastAsia
                && this.FontNameCs == pOther.FontNameCs
                && this.FontNameHAnsi == pOther.FontNameHAnsi
                && this.ThemeFontNameAscii == pOther.ThemeFontNameAscii
                && this.ThemeFontNameEastAsia == pOther.ThemeFontNameEastAsia
                && this.ThemeFontNameBidi == pOther.ThemeFontNameBidi
                && this.ThemeFontNameHAnsi == pOther.ThemeFontNameHAnsi
                && this.AllCaps == pOther.AllCaps
                && this.Bold == pOther.Bold
                && this.CharacterSet == pOther.CharacterSet
                && this.Deleted == pOther.Deleted
                && this.DisableCharacterSpaceBasement == pOther.DisableCharacterSpaceBasement
                && this.DontProofCheck == pOther.DontProofCheck
                && this.DoubleStrikeThrough == pOther.DoubleStrikeThrough
                && this.Emboss == pOther.Emboss
                && this.Engrave == pOther.Engrave
                && this.ExpansionInTwips == pOther.ExpansionInTwips
                && this.FarEasternLanguageId == pOther.FarEasternLanguageId
                && this.FitToTwipsWidth == pOther.FitToTwipsWidth
                && this.FontNumber == pOther.FontNumber
                && this.FontSize == pOther.FontSize
                && this.Hidden == pOther.Hidden
                && this.Italic == pOther.Italic
                && this.Kerning == pOther.Kerning
                && this.LanguageId == pOther.LanguageId
                && this.Outline == pOther.Outline
                && this.RightToLeft == pOther.RightToLeft
                && this.Scaling == pOther.Scaling
                && (object)this.Shading == (object)pOther.Shading
                && this.SmallCaps == pOther.SmallCaps
                && this.StrikeThrough == pOther.StrikeThrough
                && this.Subscript == pOther.Subscript
                && this.SubscriptPosition == pOther.SubscriptPosition
                && this.Superscript == pOther.Superscript
                && this.SuperscriptPosition == pOther.SuperscriptPosition
                && this.UnderlineColor == pOther.UnderlineColor
                && this.UnderlineStyle == pOther.UnderlineStyle
                && this.FontHighlight == pOther.FontHighlight
                && object.Equals(this.Color, pOther.Color)
                && object.Equals(this.Border, pOther.Border)
                && this.WebHidden == pOther.WebHidden;
        }
    }
}
