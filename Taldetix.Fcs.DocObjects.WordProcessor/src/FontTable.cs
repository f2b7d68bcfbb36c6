using System.Collections.Generic;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Summary description for FontTable.
    /// </summary>
    public class FontTable : ContentElement
    {
        /// <summary>
        /// Fonts are keyed by name, so adding two fonts with the same name throws.
        /// </summary>
        private Dictionary<string, FCSFont> m_fonts;

        public FontTable()
            : base(DocElementTypes.WPfontTable)
        {
            m_fonts = new Dictionary<string, FCSFont>();
        }

        public Dictionary<string, FCSFont> Fonts
        {
            get { return m_fonts; }
        }

        /// <summary>
        /// This will number the fonts implicitly
        /// /!\ ONLY USE WHEN DEALING WITH DOCUMENTS WITHOUT FONT INFO /!\
        /// </summary>
        public void AddFontWithImplicitNumbering(FCSFont font)
        {
            // The number is the count before adding: the first font gets 0, the third gets 2.
            // Numbers stay dense only if every font is added this way and none is removed.
            font.Number = m_fonts.Count;
            // Throws ArgumentException for a duplicate name; by then font.Number has already been
            // overwritten.
            m_fonts.Add(font.Name, font);
        }
    }
}
