using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
  ///<summary>
  /// This class represents a superclass of all specific formatting 
  /// objects. It is not itself used as the abstract definition of a 
  /// block of formatting. It allows the exporter a convenient way of 
  /// passing direct formatting from one method to another. Instead of 
  /// exporting directly, the exporter can accumulate direct formatting 
  /// in this object and then request the export when necessary. An 
  /// example pattern follows:
  /// <code>
  /// private void ExportDirectFormatting(IConsumer consumer)
  /// {
  ///   CharacterProperties customCharacterProperties =
  ///     new CharacterProperties();
  ///     FCSFormatting customFormatting = new FCSFormatting();
  /// 
  ///   // accumulate direct formatting using customFormatting
  ///   customFormatting.CharacterProperties = customCharacterProperties;
  ///   // Export the bold bit as part of character properties.
  ///   customFormatting.CharacterProperties.Bold = true;
  ///   // Export the accumulated properties
  ///   customFormatting.Export(consumer);
  /// }
  /// </code>
  ///</summary>  
  public class FCSFormatting : IApplyable
  {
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
    /// subelements e.g. in the FCSFormatting object the Apply method is
    /// overwritting all existing <see cref="OptionalValue{T}"/>. To avoid this if
    /// the Apply method has been defined for an object and the object still needs
    /// some state information to be preeserved then a new method has to be declared e.g. 
    /// <see cref="ParagraphProperties">ApplyUnsetOnly</see>. 
    /// </summary>
    /// <param name="otherObject">An element of the same type and with specified
    /// properties to be updated in this element.</param>
    public override void Apply(IApplyable otherObject)
    {
      // Any argument that is not an FCSFormatting, null included, is ignored without an error and
      // this object is left unchanged.
      if (otherObject is FCSFormatting)
      {
        FCSFormatting otherProps = otherObject as FCSFormatting;

        // Each member is assigned the result of DoApply rather than changed in place, so a member
        // that was null can be filled in by the call.
        Borders = ApplyableHelper.DoApply(Borders, otherProps.Borders);
        Shading = ApplyableHelper.DoApply(Shading, otherProps.Shading);
        // Positioning, LastListParaProperties and RevisionDefinition are not merged here, so Apply
        // never carries them over from the other object.
        CharacterProperties = ApplyableHelper.DoApply(CharacterProperties, 
                                                      otherProps.CharacterProperties);
        ParagraphProperties = ApplyableHelper.DoApply(ParagraphProperties, 
                                                      otherProps.ParagraphProperties);
        SectionFormatting = ApplyableHelper.DoApply(SectionFormatting,
                                                    otherProps.SectionFormatting);
        // The order of these merges does not matter; each reads only its own pair of members.
        Tabs = ApplyableHelper.DoApply(Tabs, otherProps.Tabs);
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
      // A non-FCSFormatting or null argument is ignored, so defaults are only filled in from
      // another FCSFormatting.
      if (defaultValues is FCSFormatting)
      {
        FCSFormatting otherProps = defaultValues as FCSFormatting;

        // Values already set here win; the defaults only fill what this object leaves unset,
        // unlike Apply, which lets the other object win.
        Borders = ApplyableHelper.DoApplyDefault(Borders, otherProps.Borders);
        Shading = ApplyableHelper.DoApplyDefault(Shading, otherProps.Shading);
        Tabs = ApplyableHelper.DoApplyDefault(Tabs, otherProps.Tabs);
        // As in Apply, Positioning, LastListParaProperties and RevisionDefinition get no defaults.
        CharacterProperties = ApplyableHelper.DoApplyDefault(CharacterProperties,
                                                             otherProps.CharacterProperties);
        ParagraphProperties = ApplyableHelper.DoApplyDefault(ParagraphProperties,
                                                             otherProps.ParagraphProperties);
        SectionFormatting = ApplyableHelper.DoApplyDefault(SectionFormatting,
                                                           otherProps.SectionFormatting);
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
      // The new instance has every member null, so it can serve as an empty target that Apply then
      // fills in.
      return new FCSFormatting();
    }
    #endregion

    #region Conatined Fields
    /// <summary>
    /// Get/Set Borders object containing border 
    /// defns for the element to which the formatting belongs.
    /// </summary>
    public BorderDefinition Borders
    {
      get
      {
        // The getters return the stored reference, so changes made through them affect this
        // formatting object directly.
        return m_Borders;
      }
      set
      {
        m_Borders = value;
      }
    }
    /// <summary>
    /// Get/Set Shading object containing shading
    /// defns for the element to which the formatting belongs.
    /// </summary>
    public ShadingDefinition Shading
    {
      get
      {
        return m_Shading;
      }
      set
      {
        m_Shading = value;
      }
    }
    /// <summary>
    /// Get/Set Tabs object containing tab definitions 
    /// for the element to which the formatting belongs.
    /// </summary>
    public TabDefinition Tabs
    {
      get
      {
        return m_Tabs;
      }
      set
      {
        m_Tabs = value;
      }
    }
    /// <summary>
    /// Get/Set Positioning object containing text box positioning  
    /// for the element to which the formatting belongs.
    /// </summary>
    public ParagraphPositioning Positioning
    {
      get
      {
        return m_Positioning;
      }
      set
      {
        m_Positioning = value;
      }
    }
    /// <summary>
    /// Get/Set CharacterProperties object containing character 
    /// properties for the element to which the formatting belongs.
    /// </summary>
    public CharacterProperties CharacterProperties
    {
      get
      {
        return m_CharacterProperties;
      }
      set
      {
        m_CharacterProperties = value;
      }
    }
    /// <summary>
    /// Get/Set LastListParaProperties object containing the last list 
    /// paragraph's properties for the element to 
    /// which the formatting from a paragraph in that list if any belongs.
    /// </summary>
    public ParagraphProperties LastListParaProperties
    {
      get
      {
        return m_LastListParaProperties;
      }
      set
      {
        m_LastListParaProperties = value;
      }
    }
    /// <summary>
    /// Get/Set ParagraphProperties object containing
    /// paragraph properties for the element to which 
    /// the formatting belongs.
    /// </summary>
    public ParagraphProperties ParagraphProperties
    {
      get
      {
        return m_ParagraphProperties;
      }
      set
      {
        m_ParagraphProperties = value;
      }
    }
    /// <summary>
    /// Get/Set RevisionDefinition containing
    /// paragraph revision properties for the element to which 
    /// the formatting belongs.
    /// </summary>
    public RevisionDefinition RevisionDefinition
    {
      get
      {
        return m_Revison;
      }
      set
      {
        m_Revison = value;
      }
    }
    /// <summary>
    /// Get/Set SectionFormatting object containing
    /// section properties for the element to which 
    /// the formatting belongs.
    /// </summary>
    public SectionFormatting SectionFormatting
    {
      get
      {
        return m_SectionFormatting;
      }
      set
      {
        m_SectionFormatting = value;
      }
    }
    #endregion //Conatined Fields
    #region Fields
    private BorderDefinition m_Borders;
    private ShadingDefinition m_Shading;
    private TabDefinition m_Tabs;
    private ParagraphPositioning m_Positioning;
    private CharacterProperties m_CharacterProperties;
    private ParagraphProperties m_LastListParaProperties;
    private ParagraphProperties m_ParagraphProperties;
    private RevisionDefinition m_Revison;
    private SectionFormatting m_SectionFormatting;
    #endregion //Fields
  }
}
