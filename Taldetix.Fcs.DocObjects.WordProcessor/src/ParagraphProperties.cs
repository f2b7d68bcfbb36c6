using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
  ///<summary>
  ///  This class represents properties associated with a paragraph.
  ///</summary>
  public class ParagraphProperties : IApplyable
  {
    /// <summary>
    /// Enum defining legal paragraph alignments. Note that this
    /// enum is also used for table and row alignments
    /// </summary>
    public enum AlignmentStyles
    {
      /// <summary>
      /// An empty alignment setting (not defined)
      /// </summary>
      None = 0,

      /// <summary>
      /// Paragraph aligned to the Left
      /// </summary>
      Left,

      /// <summary>
      /// Paragraph aligned to the Center
      /// </summary>
      Centre,
    
      /// <summary>
      /// Paragraph aligned to the Right
      /// </summary>
      Right,

      /// <summary>
      /// Paragraph aligned to Justified
      /// </summary>
      Justify,

      /// <summary>
      /// Paragraph aligned to the distributed
      /// </summary>
      Distributed,

      /// <summary>
      /// Paragraph horizontally aligned as distributed 
      /// where text that is Thai is also justified. See spec sect. 4.3.1.3
      /// </summary>
      ThaiDistributed
    }

    /// <summary>
    /// Specifies the amount of kashida justification used to justify a line.
    /// </summary>
    public enum KashidaJustificationPercentages
    {
      /// <summary>
      /// Do not increase Kashida length to justify line
      /// </summary>
      None,
    
      /// <summary>
      /// Increase Kashida length slightly to justify line
      /// </summary>
      Low,

      /// <summary>
      /// Increase Kashida length moderately to justify line
      /// </summary>
      Medium,

      /// <summary>
      /// Fully Extend Kashida to justify line
      /// </summary>
      High
    }

    /// <summary>
    /// Specifies on which line the text is positioned when the text is 
    /// positioned way from the base line.
    /// </summary>
    public enum FontAlignments
    {
      /// <summary>
      /// Automatically Alignment the text. 
      /// </summary>
      Auto,

      /// <summary>
      /// Align on top baseline.
      /// </summary>
      Hanging,

      /// <summary>
      /// Align on middle baseline.
      /// </summary>
      Centre,

      /// <summary>
      /// Align on roman baseline.
      /// </summary>
      Roman,

      /// <summary>
      /// Align on variable width baseline.
      /// </summary>
      UpholdingVariable,

      /// <summary>
      /// Align on fixed width baseline.
      /// </summary>
      UpholdingFixed
    }

    /// <summary>
    /// Specifies line spacing rules.
    /// </summary>
    public enum LineSpacingRules
    {
      /// <summary>
      /// Auto line spacing
      /// </summary>
      Auto,
    
      /// <summary>
      /// Exact line spacing
      /// </summary>
      Exact,

      /// <summary>
      /// At least line spacing
      /// </summary>
      AtLeast
    }

    #region Constructor
    /// <summary>
    /// Constructor for the ParagraphProperties object.
    /// </summary>
    public ParagraphProperties()
    {
    }
    #endregion //Constructor

    #region Data

    /// <summary>
    /// If true, the paragraph is always hidden.
    /// </summary>
    public OptionalValue<Boolean> ParagraphAlwaysHidden;

    /// <summary>
    /// Specifies whether automatic hyphenation is to be suppressed.
    /// </summary>
    public OptionalValue<Boolean> NoAutoHyphenate;

    /// <summary>
    ///  The keep-lines-together value of the paragraph.
    /// </summary>
    public OptionalValue<Boolean> KeepIntact;

    /// <summary>
    ///  If true, this paragraph will be kept on a page with the following paragraph.
    /// </summary>
    public OptionalValue<Boolean> KeepWithNext;

    /// <summary>
    ///  If true, the paragraph is kept together.
    /// </summary>
    public OptionalValue<Boolean> KeepTogether;

    /// <summary>
    ///  The listing level of the paragraph.
    /// </summary>
    public OptionalValue<Int16> Level;
    
    /// <summary>
    /// True if line numbering is to be supressed for this paragraph.
    /// </summary>
    public OptionalValue<Boolean> SuppressLineNumbersForThisParagraph;

    /// <summary>
    ///  If true, this paragraph will not be left on a page alone (not used in VML).
    /// </summary>
    public OptionalValue<Boolean> WidowOrOrphanControl;

    /// <summary>
    ///  Corrsponds to WPTAG_PARAGRAPH_OUTLINE_LEVEL in HPS.
    /// </summary>
    public OptionalValue<Int16> OutlineLevel;

    /// <summary>
    ///  If true, this paragraph must be the first on a page.
    /// </summary>
    public OptionalValue<Boolean> BreakBeforePara;

    /// <summary>
    ///  If true, this paragraph will try to be placed next to the previous paragraph in HTML.
    /// </summary>
    public OptionalValue<Boolean> SideBySide;

    /// <summary>
    /// The "style ID" (a.k.a. "Release 8 style ID" or "Style Resource 
    /// Identifier") of this paragraph (from the source document). May be 
    /// an empty string if the paragraph is not associated with a
    /// paragraph style.
    /// </summary>
    public String StyleId;

    /// <summary>
    /// The "style name" of this paragraph (from the word document). May
    /// be an empty string if the paragraph is not associated with a 
    /// paragraph style.
    /// </summary>
    public String StyleName;

    /// <summary>
    /// Index into article of the style associated with this paragraph. 
    /// </summary>
    public OptionalValue<Int32> StyleIndex;

    /// <summary>
    /// Paragraph's alignment.
    /// </summary>
    public OptionalValue<AlignmentStyles> ParaAlignment;

    /// <summary>
    /// The paragraph's line spacing rule.
    /// </summary>
    public OptionalValue<LineSpacingRules> LineSpacingRule;

    /// <summary>
    /// Specifies the amount of kashida justification to incorporate into 
    /// the text when the text within this paragraph is being stretched to 
    /// justify the current line according to the layout rules of Arabic and 
    /// Hebrew.
    /// </summary>
    public OptionalValue<KashidaJustificationPercentages> KashidaJustificationAmount;

    /// <summary>
    /// The paragraph's font alignment.
    /// <seealso cref="FontAlignments"/>
    /// </summary>
    public OptionalValue<FontAlignments> FontAlignment;

    /// <summary>
    /// Amount to indent on the first line only (in twentieths of a point).
    /// </summary>
    public OptionalValue<Int16> Hanging;

    /// <summary>
    /// Amount to indent the first line (in twentieths of a point).
    /// </summary>
    public OptionalValue<Int16> IndentFirst;

    /// <summary>
    /// Amount to indent the left of the paragraph (in twentieths of a point).
    /// </summary>
    public OptionalValue<Int16> IndentLeft;

    /// <summary>
    /// If true, treat the left indent as the right indent for right-to-left paragraphs.
    /// </summary>
    public OptionalValue<Boolean> TreatLeftIndentAsRightForRightToLeftParagraphs;

    /// <summary>
    /// Amount to indent the right of the paragraph (in twentieths of a point).
    /// </summary>
    public OptionalValue<Int16> IndentRight;

    /// <summary>
    /// True if treat as right indent as left indent for rtl paragraphs
    /// </summary>
    public OptionalValue<Boolean> TreatRightIndentAsLeftForRightToLeftParagraphs;

    /// <summary>
    /// Indent will be adjusted while changing Indent Left
    /// </summary>
    public OptionalValue<Boolean> AutoAdjustRightIndent;

    /// <summary>
    /// Number of twentieths of a point (1/1440 of an inch) to put between this 
    /// paragraph and the preceding one.
    /// </summary>
    public OptionalValue<Int16> SpaceBefore;

    /// <summary>
    /// Number of twentieths of a point (1/1440 of an inch) to put between this 
    /// paragraph and the ones following it.
    /// </summary>
    public OptionalValue<Int16> SpaceAfter;

    /// <summary>
    /// Automatically Adjust Spacing Before.
    /// </summary>
    public OptionalValue<Boolean> SpaceBeforeAuto;

    /// <summary>
    /// Automatically Adjust Spacing After.
    /// </summary>
    public OptionalValue<Boolean> SpaceAfterAuto;

    /// <summary>
    /// Line spacing.
    /// </summary>
    public OptionalValue<Int16> LineSpacing;

    /// <summary>
    /// Status of whether line spacing is multiple or absolute: 0 for absolute, any other value for multiple 
    /// </summary>
    public OptionalValue<Boolean> LineSpacingIsMultiple;

    /// <summary>
    /// Disables snap to grid.
    /// </summary>
    public OptionalValue<Boolean> DisableSnapToGrid;

    /// <summary>
    /// Text will read and be edited from right to left when true.
    /// </summary>
    public OptionalValue<Boolean> ReadsRightToLeft;

    /// <summary>
    /// If true, no additional space can be added to kana characters or
    /// ideographic characters to justify lines. If false, Asian typography
    /// rules will be applied when justifying this paragraph
    /// </summary>
    public OptionalValue<Boolean> NoAsianCharacterWrapping;

    /// <summary>
    /// <c>True</c> indicates Asian word wrapping will be suppressed, false otherwise
    /// <para />
    /// If true, no additional space can be added between two words on the same line
    /// to justify the text. If false, Asian typography rules will be applied
    /// when justifying this paragraph
    /// </summary>
    public OptionalValue<Boolean> NoAsianWordWrapping;

    /// <summary>
    /// If true the external view will indicate that certain punctuation 
    /// characters that are double width that can be wrapped to the next line
    /// will be overflown into the next line to adjust the lines indent.
    /// </summary>
    public OptionalValue<Boolean> NoAsianOverflowPeriodAndComma;

    /// <summary>
    /// If true the external view will indicate that white space will be
    /// automatically adjusted between all East Asian (including double-width, 
    /// kana, and CJK characters) and Western (including all single-width 
    /// Latin characters) in this paragraph.
    /// </summary>
    public OptionalValue<Boolean> AutoSpacingBetweenDoubleByteAndEnglish;

    /// <summary>
    /// If true the external view will indicate that white space will be
    /// automatically adjusted between East Asian (including double-width, 
    /// kana, and CJK characters) and digits in this paragraph.
    /// </summary>
    public OptionalValue<Boolean> AutoSpacingBetweenDoubleByteAndNumbers;

    /// <summary>
    /// If collapsed in pocket word, this paragraph will be collapsed.
    /// </summary>
    public OptionalValue<Boolean> CollapsedInPocketWord;

    #endregion //Data

    #region IApplyable
    /// <summary>
    /// Method to update this element with data from another element of the
    /// same type (i.e. if this is a paragraph, then the otherObject must be
    /// a paragraph as well - result is undefined if this condition 
    /// is not met). Only Specified information in the incoming object is
    /// Applied - any information in this element that is not specified
    /// in the incoming object remains unmodified.
    /// <br/>
    /// Sub elements will also be applied if the sub element type has been
    /// overwritten with the Apply method. For state information within the
    /// subelements e.g. the NumberingProperties children:
    /// <see cref="NumberingProperties.DigitSubstitution"/>
    /// <see cref="NumberingProperties.RevisionProperties"/> the Apply method is
    /// overwritting all existing <see cref="OptionalValue{T}"/>. To avoid this
    /// the object <see cref="ApplyUnsetOnly"/> has been implemented which will preserve state information.
    /// </summary>
    /// <param name="otherObject">An element of the same type and with specified
    /// properties to be updated in this element.</param>
    public override void Apply(IApplyable otherObject)
    {
      // A null argument or one of another type is ignored and this object is left as it was.
      if (otherObject is ParagraphProperties)
      {
        ParagraphProperties otherProps = otherObject as ParagraphProperties;
        // copy class-type members
        if (otherProps.StyleId != null)
        {
          StyleId = otherProps.StyleId;
        }
        if (otherProps.StyleName != null)
        {
          StyleName = otherProps.StyleName;
        }
		
        // copy members generically
        ParagraphAlwaysHidden.Apply(otherProps.ParagraphAlwaysHidden);
        NoAutoHyphenate.Apply(otherProps.NoAutoHyphenate);
        KeepIntact.Apply(otherProps.KeepIntact);
        KeepWithNext.Apply(otherProps.KeepWithNext);
        KeepTogether.Apply(otherProps.KeepTogether);
        Level.Apply(otherProps.Level);
        SuppressLineNumbersForThisParagraph.Apply(otherProps.SuppressLineNumbersForThisParagraph);
        WidowOrOrphanControl.Apply(otherProps.WidowOrOrphanControl);
        OutlineLevel.Apply(otherProps.OutlineLevel);
        BreakBeforePara.Apply(otherProps.BreakBeforePara);
        SideBySide.Apply(otherProps.SideBySide);
        StyleIndex.Apply(otherProps.StyleIndex);
        ParaAlignment.Apply(otherProps.ParaAlignment);
        LineSpacingRule.Apply(otherProps.LineSpacingRule);
        KashidaJustificationAmount.Apply(otherProps.KashidaJustificationAmount);
        FontAlignment.Apply(otherProps.FontAlignment);
        Hanging.Apply(otherProps.Hanging);
        IndentFirst.Apply(otherProps.IndentFirst);
        IndentLeft.Apply(otherProps.IndentLeft);
        TreatLeftIndentAsRightForRightToLeftParagraphs.Apply(otherProps.TreatLeftIndentAsRightForRightToLeftParagraphs);
        IndentRight.Apply(otherProps.IndentRight);
        TreatRightIndentAsLeftForRightToLeftParagraphs.Apply(otherProps.TreatRightIndentAsLeftForRightToLeftParagraphs);
        AutoAdjustRightIndent.Apply(otherProps.AutoAdjustRightIndent);
        SpaceBefore.Apply(otherProps.SpaceBefore);
        SpaceAfter.Apply(otherProps.SpaceAfter);
        SpaceBeforeAuto.Apply(otherProps.SpaceBeforeAuto);
        SpaceAfterAuto.Apply(otherProps.SpaceAfterAuto);
        LineSpacing.Apply(otherProps.LineSpacing);
        LineSpacingIsMultiple.Apply(otherProps.LineSpacingIsMultiple);
        DisableSnapToGrid.Apply(otherProps.DisableSnapToGrid);
        ReadsRightToLeft.Apply(otherProps.ReadsRightToLeft);
        NoAsianCharacterWrapping.Apply(otherProps.NoAsianCharacterWrapping);
        NoAsianWordWrapping.Apply(otherProps.NoAsianWordWrapping);
        NoAsianOverflowPeriodAndComma.Apply(otherProps.NoAsianOverflowPeriodAndComma);
        AutoSpacingBetweenDoubleByteAndEnglish.Apply(otherProps.AutoSpacingBetweenDoubleByteAndEnglish);
        AutoSpacingBetweenDoubleByteAndNumbers.Apply(otherProps.AutoSpacingBetweenDoubleByteAndNumbers);
        CollapsedInPocketWord.Apply(otherProps.CollapsedInPocketWord);

        // sub items
        NumberingProperties = ApplyableHelper.DoApply(NumberingProperties,
                                                      otherProps.NumberingProperties);
      }
    }

    /// <summary>
    /// Method to update this element with default data from another element of
    /// the same type (i.e. if this is a paragraph, then the defaultValues
    /// object must be a paragraph as well - result is undefined if this condition 
    /// is not met).
    /// Only information that is not specified in this element get updated.
    /// Sub elements will also be applied if the sub element type has been
    /// overwritten with the ApplyDefault method.
    /// </summary>
    /// <param name="defaultValues">A element of the same type with specified
    /// default properties to be updated in this element.</param>
    public override void ApplyDefault(IApplyable defaultValues)
    {
      // A null argument or one of another type adds no defaults.
      if (defaultValues is ParagraphProperties)
      {
        ParagraphProperties otherProps = defaultValues as ParagraphProperties;        
		
        // copy members generically
        ParagraphAlwaysHidden.ApplyDefault(otherProps.ParagraphAlwaysHidden);
        NoAutoHyphenate.ApplyDefault(otherProps.NoAutoHyphenate);
        KeepIntact.ApplyDefault(otherProps.KeepIntact);
        KeepWithNext.ApplyDefault(otherProps.KeepWithNext);
        KeepTogether.ApplyDefault(otherProps.KeepTogether);
        Level.ApplyDefault(otherProps.Level);
        SuppressLineNumbersForThisParagraph.ApplyDefault(otherProps.SuppressLineNumbersForThisParagraph);
        WidowOrOrphanControl.ApplyDefault(otherProps.WidowOrOrphanControl);
        OutlineLevel.ApplyDefault(otherProps.OutlineLevel);
        BreakBeforePara.ApplyDefault(otherProps.BreakBeforePara);
        SideBySide.ApplyDefault(otherProps.SideBySide);
        // Unlike HasSamePropertiesAs, the merges here include StyleIndex, ParaAlignment,
        // LineSpacingRule, KashidaJustificationAmount and FontAlignment.
        StyleIndex.ApplyDefault(otherProps.StyleIndex);
        ParaAlignment.ApplyDefault(otherProps.ParaAlignment);
        LineSpacingRule.ApplyDefault(otherProps.LineSpacingRule);
        KashidaJustificationAmount.ApplyDefault(otherProps.KashidaJustificationAmount);
        FontAlignment.ApplyDefault(otherProps.FontAlignment);
        Hanging.ApplyDefault(otherProps.Hanging);
        IndentFirst.ApplyDefault(otherProps.IndentFirst);
        IndentLeft.ApplyDefault(otherProps.IndentLeft);
        TreatLeftIndentAsRightForRightToLeftParagraphs.ApplyDefault(otherProps.TreatLeftIndentAsRightForRightToLeftParagraphs);
        IndentRight.ApplyDefault(otherProps.IndentRight);
        TreatRightIndentAsLeftForRightToLeftParagraphs.ApplyDefault(otherProps.TreatRightIndentAsLeftForRightToLeftParagraphs);
        AutoAdjustRightIndent.ApplyDefault(otherProps.AutoAdjustRightIndent);
        SpaceBefore.ApplyDefault(otherProps.SpaceBefore);
        SpaceAfter.ApplyDefault(otherProps.SpaceAfter);
        SpaceBeforeAuto.ApplyDefault(otherProps.SpaceBeforeAuto);
        SpaceAfterAuto.ApplyDefault(otherProps.SpaceAfterAuto);
        LineSpacing.ApplyDefault(otherProps.LineSpacing);
        LineSpacingIsMultiple.ApplyDefault(otherProps.LineSpacingIsMultiple);
        DisableSnapToGrid.ApplyDefault(otherProps.DisableSnapToGrid);
        ReadsRightToLeft.ApplyDefault(otherProps.ReadsRightToLeft);
        NoAsianCharacterWrapping.ApplyDefault(otherProps.NoAsianCharacterWrapping);
        NoAsianWordWrapping.ApplyDefault(otherProps.NoAsianWordWrapping);
        NoAsianOverflowPeriodAndComma.ApplyDefault(otherProps.NoAsianOverflowPeriodAndComma);
        AutoSpacingBetweenDoubleByteAndEnglish.ApplyDefault(otherProps.AutoSpacingBetweenDoubleByteAndEnglish);
        AutoSpacingBetweenDoubleByteAndNumbers.ApplyDefault(otherProps.AutoSpacingBetweenDoubleByteAndNumbers);
        CollapsedInPocketWord.ApplyDefault(otherProps.CollapsedInPocketWord);

        // sub items
        NumberingProperties = ApplyableHelper.DoApplyDefault(NumberingProperties, 
                                                             otherProps.NumberingProperties);
      }
    }

    /// <summary>
    /// Method to return a new instance of the same type as this object.
    /// The new instance will not share any references with the current
    /// object instance and will be completely empty.
    /// It is used by some internal logic which churns through
    /// e.g. block tags and needs to set the values at each step going back in the tree.
    /// </summary>
    /// <returns>A new instance with all properties cleared.</returns>
    public override IApplyable Construct()
    {
      // StyleId, StyleName and NumberingProperties are null on the new object and every optional
      // value is unset.
      return new ParagraphProperties();
    }
    #endregion
    #region DefaultValues
    /// <summary>
    /// Method to return a new instance ofthis with default values set. Default values only exist
    /// for some but not all properties. The rest will be set to undefined by default like
    /// the standard constructor.
    /// The new instance will not share any references with the current
    /// object instance and will be completely empty.
    /// It is used by some internal logic which churns through
    /// e.g. block tags and needs to set the values at each step going back in the tree.
    /// </summary>
    /// <returns>A new instance with some properties set to their default values.</returns>
    public static ParagraphProperties DefaultValues()
    {
      ParagraphProperties ret = new ParagraphProperties();
      // Only ParaAlignment gets a value, and it is None, so the result marks alignment as set
      // without giving a real alignment.
      ret.ParaAlignment = AlignmentStyles.None;
      return ret;
    }
    #endregion //DefaultValues
    #region ApplyUnsetOnly
     /// <summary>
    /// Method to update this element with data from another element of the
    /// same type only if the value is not already defined.
    /// </summary>
    /// <param name="otherObject">An element of the same type and with specified
    /// properties to be updated in this element if not already defined.</param>
    public void ApplyUnsetOnly(IApplyable otherObject)
    {
       // A null argument or one of another type leaves this object unchanged.
       if (otherObject is ParagraphProperties)
      {
          ParagraphProperties otherProps = otherObject as ParagraphProperties;

          // Each value is taken only when it is unset here and set on the other object, so values
          // already present survive.
          if (ParagraphAlwaysHidden.IsDefault() && !otherProps.ParagraphAlwaysHidden.IsDefault())
          {
              ParagraphAlwaysHidden.Apply(otherProps.ParagraphAlwaysHidden);
          }
          if (NoAutoHyphenate.IsDefault() && !otherProps.NoAutoHyphenate.IsDefault())
          {
              NoAutoHyphenate.Apply(otherProps.NoAutoHyphenate);
          }
          if (KeepIntact.IsDefault() && !otherProps.KeepIntact.IsDefault())
          {
              KeepIntact.Apply(otherProps.KeepIntact);
          }
          if (KeepWithNext.IsDefault() && !otherProps.KeepWithNext.IsDefault())
          {
              KeepWithNext.Apply(otherProps.KeepWithNext);
          }
          if (KeepTogether.IsDefault() && !otherProps.KeepTogether.IsDefault())
          {
              KeepTogether.Apply(otherProps.KeepTogether);
          }
          if (Level.IsDefault() && !otherProps.Level.IsDefault())
          {
              Level.Apply(otherProps.Level);
          }
          if (SuppressLineNumbersForThisParagraph.IsDefault() && !otherProps.SuppressLineNumbersForThisParagraph.IsDefault())
          {
              SuppressLineNumbersForThisParagraph.Apply(otherProps.SuppressLineNumbersForThisParagraph);
          }
          if (WidowOrOrphanControl.IsDefault() && !otherProps.WidowOrOrphanControl.IsDefault())
          {
              WidowOrOrphanControl.Apply(otherProps.WidowOrOrphanControl);
          }
          if (OutlineLevel.IsDefault() && !otherProps.OutlineLevel.IsDefault())
          {
              OutlineLevel.Apply(otherProps.OutlineLevel);
          }
          if (BreakBeforePara.IsDefault() && !otherProps.BreakBeforePara.IsDefault())
          {
              BreakBeforePara.Apply(otherProps.BreakBeforePara);
          }
          if (SideBySide.IsDefault() && !otherProps.SideBySide.IsDefault())
          {
              SideBySide.Apply(otherProps.SideBySide);
          }
          if (StyleIndex.IsDefault() && !otherProps.StyleIndex.IsDefault())
          {
              StyleIndex.Apply(otherProps.StyleIndex);
          }
          if (ParaAlignment.IsDefault() && !otherProps.ParaAlignment.IsDefault())
          {
              ParaAlignment.Apply(otherProps.ParaAlignment);
          }
          if (LineSpacingRule.IsDefault() && !otherProps.LineSpacingRule.IsDefault())
          {
              LineSpacingRule.Apply(otherProps.LineSpacingRule);
          }
          if (KashidaJustificationAmount.IsDefault() && !otherProps.KashidaJustificationAmount.IsDefault())
          {
              KashidaJustificationAmount.Apply(otherProps.KashidaJustificationAmount);
          }
          if (FontAlignment.IsDefault() && !otherProps.FontAlignment.IsDefault())
          {
              FontAlignment.Apply(otherProps.FontAlignment);
          }
          // The four indents treat zero the same as unset: an unset or zero indent here is
          // replaced by a positive value from the other object. Example: a left indent of 0 here
          // and 720 there becomes 720, while -360 there is ignored.
          if (Hanging.IsDefault() || Hanging.ToT() == 0)
          {
              if (!otherProps.Hanging.IsDefault() && otherProps.Hanging.ToT() > 0)
              {
                  Hanging.Apply(otherProps.Hanging);  
              }
          }
          if (IndentFirst.IsDefault() || IndentFirst.ToT() == 0)
          {
              if (!otherProps.IndentFirst.IsDefault() && otherProps.IndentFirst.ToT() > 0)
              {
                  IndentFirst.Apply(otherProps.IndentFirst);
              }
          }
          if (IndentLeft.IsDefault() || IndentLeft.ToT() == 0)
          {
              if (!otherProps.IndentLeft.IsDefault() && otherProps.IndentLeft.ToT() > 0)
              {
                  IndentLeft.Apply(otherProps.IndentLeft);
              }
          }
          if (IndentRight.IsDefault() || IndentRight.ToT() == 0)
          {
              if (!otherProps.IndentRight.IsDefault() && otherProps.IndentRight.ToT() > 0)
              {
                  IndentRight.Apply(otherProps.IndentRight);
              }
          }
          if (TreatLeftIndentAsRightForRightToLeftParagraphs.IsDefault() && !otherProps.TreatLeftIndentAsRightForRightToLeftParagraphs.IsDefault())
          {
              TreatLeftIndentAsRightForRightToLeftParagraphs.Apply(otherProps.TreatLeftIndentAsRightForRightToLeftParagraphs);
          }
          if (TreatRightIndentAsLeftForRightToLeftParagraphs.IsDefault() && !otherProps.TreatRightIndentAsLeftForRightToLeftParagraphs.IsDefault())
          {
              TreatRightIndentAsLeftForRightToLeftParagraphs.Apply(otherProps.TreatRightIndentAsLeftForRightToLeftParagraphs);
          }
          if (AutoAdjustRightIndent.IsDefault() && !otherProps.AutoAdjustRightIndent.IsDefault())
          {
              AutoAdjustRightIndent.Apply(otherProps.AutoAdjustRightIndent);
          }
          // Spacing is handled as an ordinary value: a SpaceBefore of 0 here is kept, unlike a
          // zero indent.
          if (SpaceBefore.IsDefault() && !otherProps.SpaceBefore.IsDefault())
          {
              SpaceBefore.Apply(otherProps.SpaceBefore);
          }
          if (SpaceAfter.IsDefault() && !otherProps.SpaceAfter.IsDefault())
          {
              SpaceAfter.Apply(otherProps.SpaceAfter);
          }
          if (SpaceBeforeAuto.IsDefault() && !otherProps.SpaceBeforeAuto.IsDefault())
          {
              SpaceBeforeAuto.Apply(otherProps.SpaceBeforeAuto);
          }
          if (SpaceAfterAuto.IsDefault() && !otherProps.SpaceAfterAuto.IsDefault())
          {
              SpaceAfterAuto.Apply(otherProps.SpaceAfterAuto);
          }
          if (LineSpacing.IsDefault() && !otherProps.LineSpacing.IsDefault())
          {
              LineSpacing.Apply(otherProps.LineSpacing);
          }
          if (LineSpacingIsMultiple.IsDefault() && !otherProps.LineSpacingIsMultiple.IsDefault())
          {
              LineSpacingIsMultiple.Apply(otherProps.LineSpacingIsMultiple);
          }
          if (DisableSnapToGrid.IsDefault() && !otherProps.DisableSnapToGrid.IsDefault())
          {
              DisableSnapToGrid.Apply(otherProps.DisableSnapToGrid);
          }
          if (ReadsRightToLeft.IsDefault() && !otherProps.ReadsRightToLeft.IsDefault())
          {
              ReadsRightToLeft.Apply(otherProps.ReadsRightToLeft);
          }
          if (NoAsianCharacterWrapping.IsDefault() && !otherProps.NoAsianCharacterWrapping.IsDefault())
          {
              NoAsianCharacterWrapping.Apply(otherProps.NoAsianCharacterWrapping);
          }
          if (NoAsianWordWrapping.IsDefault() && !otherProps.NoAsianWordWrapping.IsDefault())
          {
              NoAsianWordWrapping.Apply(otherProps.NoAsianWordWrapping);
          }
          if (NoAsianOverflowPeriodAndComma.IsDefault() && !otherProps.NoAsianOverflowPeriodAndComma.IsDefault())
          {
              NoAsianOverflowPeriodAndComma.Apply(otherProps.NoAsianOverflowPeriodAndComma);
          }
          if (AutoSpacingBetweenDoubleByteAndEnglish.IsDefault() && !otherProps.AutoSpacingBetweenDoubleByteAndEnglish.IsDefault())
          {
              AutoSpacingBetweenDoubleByteAndEnglish.Apply(otherProps.AutoSpacingBetweenDoubleByteAndEnglish);
          }
          if (AutoSpacingBetweenDoubleByteAndNumbers.IsDefault() && !otherProps.AutoSpacingBetweenDoubleByteAndNumbers.IsDefault())
          {
              AutoSpacingBetweenDoubleByteAndNumbers.Apply(otherProps.AutoSpacingBetweenDoubleByteAndNumbers);
          }
          if (CollapsedInPocketWord.IsDefault() && !otherProps.CollapsedInPocketWord.IsDefault())
          {
              CollapsedInPocketWord.Apply(otherProps.CollapsedInPocketWord);
          }

          // sub items
          NumberingProperties = ApplyableHelper.DoApplyDefault(NumberingProperties,
                                                               otherProps.NumberingProperties);
      }
    }
    #endregion //ApplyUnsetOnly
    #region HasSamePropertiesAs
    ///<summary>
    ///  Compare this ParagraphProperties object with another to see
    /// if they both represent the same properties.
    ///</summary>
    ///<param name="pOther">The object to compare.</param>
    ///<returns>True if the properties are the same.</returns>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    public Boolean HasSamePropertiesAs(ParagraphProperties pOther)
    {
      // A null argument is never equal, even to an object with nothing set.
      if (pOther == null)
      {
        return false;
      }
      // StyleIndex, ParaAlignment, LineSpacingRule, KashidaJustificationAmount, FontAlignment,
      // StyleName and NumberingProperties are left out, so two objects that differ only in these
      // compare as the same.
      return (ParagraphAlwaysHidden == pOther.ParagraphAlwaysHidden &&
        NoAutoHyphenate == pOther.NoAutoHyphenate &&
        KeepIntact == pOther.KeepIntact &&
        KeepWithNext == pOther.KeepWithNext &&
        KeepTogether == pOther.KeepTogether &&
        Level == pOther.Level &&
        SuppressLineNumbersForThisParagraph == pOther.SuppressLineNumbersForThisParagraph &&
        WidowOrOrphanControl == pOther.WidowOrOrphanControl &&
        OutlineLevel == pOther.OutlineLevel &&
        BreakBeforePara == pOther.BreakBeforePara &&
        SideBySide == pOther.SideBySide &&
        Hanging == pOther.Hanging &&
        IndentFirst == pOther.IndentFirst &&
        IndentLeft == pOther.IndentLeft &&
        TreatLeftIndentAsRightForRightToLeftParagraphs == pOther.TreatLeftIndentAsRightForRightToLeftParagraphs &&
        IndentRight == pOther.IndentRight &&
        TreatRightIndentAsLeftForRightToLeftParagraphs == pOther.TreatRightIndentAsLeftForRightToLeftParagraphs &&
        AutoAdjustRightIndent == pOther.AutoAdjustRightIndent &&
        SpaceBefore == pOther.SpaceBefore &&
        SpaceAfter == pOther.SpaceAfter &&
        SpaceBeforeAuto == pOther.SpaceBeforeAuto &&
        SpaceAfterAuto == pOther.SpaceAfterAuto &&
        LineSpacing == pOther.LineSpacing &&
        LineSpacingIsMultiple == pOther.LineSpacingIsMultiple &&
        DisableSnapToGrid == pOther.DisableSnapToGrid &&
        ReadsRightToLeft == pOther.ReadsRightToLeft &&
        NoAsianCharacterWrapping == pOther.NoAsianCharacterWrapping &&
        NoAsianWordWrapping == pOther.NoAsianWordWrapping &&
        NoAsianOverflowPeriodAndComma == pOther.NoAsianOverflowPeriodAndComma &&
        AutoSpacingBetweenDoubleByteAndEnglish == pOther.AutoSpacingBetweenDoubleByteAndEnglish &&
        AutoSpacingBetweenDoubleByteAndNumbers == pOther.AutoSpacingBetweenDoubleByteAndNumbers &&
        CollapsedInPocketWord == pOther.CollapsedInPocketWord &&
        // Style Lookups
        StyleId == pOther.StyleId //Do not need to check the style name as more than one Style Name can have the same Style Id
       );
    }     
    #endregion

    /// <summary>
    ///  The numbering value of the list associated with this paragraph. 
    /// </summary>
    public NumberingProperties NumberingProperties
    {
      get
      {
        // The getter returns the stored reference, so numbering changes through it affect this
        // paragraph directly.
        return m_NumberingProperties;
      }
      set
      {
        m_NumberingProperties = value;
      }
    }
    /// <summary>
    /// Internal Field
    /// </summary>
    private NumberingProperties m_NumberingProperties;
  }
}
