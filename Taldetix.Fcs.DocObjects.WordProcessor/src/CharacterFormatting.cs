/*
 * A start or end formatting marker of element type WPcharacterFormatting that carries a set of
 * character properties, plus an optional absolute-position tab and symbol field. The start/end
 * flag is passed to the ModifierElement base class. Clone reads it back through IsStart.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    public class CharacterFormatting : ModifierElement
    {
        private CharacterProperties m_oSpan;
        private AbsolutePositionTabChar m_oAbsPosTabChar;
        private Field m_oSymbolField;

        public CharacterFormatting([MarshalAs(UnmanagedType.U1)] bool bStart)
            : base(DocElementTypes.WPcharacterFormatting, bStart)
        {
        }

        /// <summary>
        /// The copy keeps the start/end flag and gets its own CharacterProperties, filled by Apply
        /// from this instance's properties, so changes to one copy's properties do not reach the
        /// other. AbsPosTabChar and SymbolField are not copied and stay null in the clone.
        /// </summary>
        public CharacterFormatting Clone()
        {
            var characterFormatting = new CharacterFormatting(this.IsStart);
            var characterProperties = new CharacterProperties();
            characterProperties.Apply(this.Properties);
            characterFormatting.Properties = characterProperties;
            return characterFormatting;
        }

        public CharacterProperties Properties
        {
            get => this.m_oSpan;
            set => this.m_oSpan = value;
        }

        public AbsolutePositionTabChar AbsPosTabChar
        {
            get => this.m_oAbsPosTabChar;
            set => this.m_oAbsPosTabChar = value;
        }

        public Field SymbolField
        {
            get => this.m_oSymbolField;
            set => this.m_oSymbolField = value;
        }
    }
}
