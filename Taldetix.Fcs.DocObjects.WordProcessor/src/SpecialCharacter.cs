using System;

using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Represents a special character. This is a character that has some kind of special 
    /// meaning to the word processor, but doesn't really contain any text itself.
    /// </summary>
    public class SpecialCharacter : ContentElement
    {
        #region Enums

        /// <summary>
        /// Defines a predefined set of special characters.
        /// </summary>
        /// <remarks>
        /// The <b>SpecialCharacterTypes</b> enum contains all of the special character types that
        /// are supported by all FCS file format filters.
        /// </remarks>
        public enum SpecialCharacterTypes
        {
            /// <summary>
            /// The numeric values are shared with the format filters, so members must not be
            /// renumbered.
            /// </summary>
            Separator = 0,
            ContinuationSeparator = 1,
            LastRenderedPageBreak = 2,
            MonthLong = 3,
            YearLong = 4,
            DayLong = 5,
            MonthShort = 6,
            YearShort = 7,
            DayShort = 8,
            NoBreakHyphen = 9,
            PgNum = 10,
            SoftHyphen = 11,
            AnnotationRef = 12,
            Cr = 13,
            /// <summary>
            /// FldStart, FldSeparator and FldEnd mark field boundaries and are expected as an
            /// ordered set: start, optional separator, then end.
            /// </summary>
            FldStart = 14,
            FldSeparator = 15,
            FldEnd = 16
        }

        #endregion

        #region Private fields
        // Type of special character
        private SpecialCharacter.SpecialCharacterTypes type;
        #endregion

        /// <summary>
        /// Constructs a SpecialCharacter object.
        /// </summary>
        public SpecialCharacter() : base(DocElementTypes.WPspecialCharacter) { }

        #region Properties
        /// <summary>
        /// Gets or sets the special character type e.g. SoftHyphen.
        /// </summary>
        /// <value>One of the <see cref="SpecialCharacterTypes"/> values.</value>
        public SpecialCharacter.SpecialCharacterTypes SpecialCharacterType
        {
            // A new character defaults to Separator, because that member is zero.
            get { return this.type; }
            set { this.type = value; }
        }
        #endregion
    }
}
