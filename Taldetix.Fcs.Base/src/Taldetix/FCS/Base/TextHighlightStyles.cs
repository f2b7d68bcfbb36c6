using System;

namespace Taldetix.FCS.Base
{
    /// <summary>
    /// Represents a type of text highlighting
    /// </summary>
    [Flags]
    public enum TextHighlightStyles
    {
        /// <summary>
        /// Flag values combine with bitwise OR, e.g. Bold | Italic = 0x6.
        /// </summary>
        Underline = 0x1,
        Bold = 0x2,
        Italic = 0x4,
        Strikethrough = 0x8,
        Superscript = 0x10,
        Subscript = 0x20,

        /// <summary>
        /// These start at 0x100, leaving 0x40 and 0x80 unassigned.
        /// </summary>
        DoubleUnderline = 0x100,
        DoubleStrikethrough = 0x200,
        Outline = 0x400
    }
}
