using System;

namespace Taldetix.FCS.Base
{
    /// <summary>
    /// Identifies that the property/attribute does not require an option setting on the
    /// Compositor 
    /// </summary>
    /// <remarks>
    /// As we don't have an Option ID on the Compositor for these, they will have to be
    /// passed using settings specified in the serialised JSON.
    /// For LoadGeneral, this is define in the Data/Metadata/RenderingOptions.json file.
    /// For LoadDocument, these are specified in the CompositorSettings.json file.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Property)]
    public class NoOptionIdAttribute : Attribute
    {
        // Nothing
    }

    /// <summary>
    /// Identifies a property as a style property rather than being global to
    /// the component
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StylePropertyAttribute : Attribute
    {
        // Nothing
    }

    /// <summary>
    /// Identifies a property as not requiring an option ID on the compositor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NoCompositorOptionIdAttribute : Attribute
    {
        // Nothing
    }

    /// <summary>
    /// Property has no corresponding value on the compositor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotSetOnCompositorAttribute : Attribute
    {
        // Nothing
    }

    /// <summary>
    /// Indicates that a property should be sent as an alternate to RenderingOptions.
    /// The property value will be prefixed with the given name followed by a colon when sent.
    /// This is to support overridden rendering sets, where wssettings can specify different
    /// properties overriding a Rendering Option. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class AlternateRenderingSetEntryAttribute : Attribute
    {
        public string Name { get; }

        public AlternateRenderingSetEntryAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Invert is stored next to the option ID for whatever code reads this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CompositorOptionIdAttribute : Attribute
    {
        public Interop.WSCompose.OptIds OptId { get; }
        public bool Invert { get; }

        public CompositorOptionIdAttribute(Interop.WSCompose.OptIds optId, bool invert = false)
        {
            OptId = optId;
            Invert = invert;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OptionIdAttribute : Attribute
    {
        public string OptionId { get; }
        public string RenderingSetEntry { get; }
        public bool Invert { get; }

        public OptionIdAttribute(string optionId, string renderingSetEntry, bool invert = false)
        {
            OptionId = optionId;
            RenderingSetEntry = renderingSetEntry;
            Invert = invert;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class InvertedAttribute : Attribute
    {
    }
}
