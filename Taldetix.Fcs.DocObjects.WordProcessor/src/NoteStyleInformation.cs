namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    using Taldetix.Fcs.Base;

    /// <summary>
    /// Represents formatting style of footnotes or endnotes
    /// </summary>
    public class NoteStyleInformation
    {
        #region Public Methods
        /// <summary>
        /// Gets or sets the numbering style of the note
        /// </summary>
        public NoteNumberingStyle NumberingStyle { get; set; }
        
        /// <summary>
        /// Gets or sets the restart rules of the note
        /// </summary>
        public NoteNumberingRestart Restart { get; set; }
       
        /// <summary>
        /// Gets or sets the position of the note
        /// </summary>
        public NotePosition Position { get; set; }

        /// <summary>
        /// Gets or sets the starting number of the note
        /// </summary>
        public OptionalValue<int> StartAtNumber { get; set; }
        #endregion

        #region Public Types
        /// <summary>
        /// Defined restart rules
        /// </summary>
        public enum NoteNumberingRestart : int
        {
            /// <summary>
            /// Notes are numbered continuously throughout document
            /// </summary>
            Continuous = 0, //cn

            /// <summary>
            /// Notes are numbered starting at one on each page
            /// </summary>
            EachPage = 1, //s

            /// <summary>
            /// Notes are numbered starting at one at the beginning of each section
            /// </summary>
            EachSection = 2, //re
        }

        /// <summary>
        /// Defined numbering formats
        /// </summary>
        public enum NoteNumberingStyle : int
        {
            /// <summary>
            /// No numbering associated with notes
            /// </summary>
            None = 0,

            /// <summary>
            /// Numbering is counted using arabic format (1, 2, 3, ..., 10, 11, 12, 13, ...,) 
            /// </summary>
            Arabic = 1,

            /// <summary>
            /// Numbering is counted using alphabetic format (a, b, c, ..., y, z, aa, ab, ac) in the lowercase. 
            /// </summary>
            AlphabeticLowercase = 2,

            /// <summary>
            /// Numbering is counted using alphabetic format (A, B, C, ..., Y, Z, AA, AB, AC) in the uppercase.
            /// </summary>
            AlphabeticUppercase = 3,

            /// <summary>
            /// Numbering is counted using the Roman format (i, ii, iii, iv, v, vi, vii, viii, ix, x) in the lowercase.
            /// </summary>
            RomanLowercase = 4, 

            /// <summary>
            /// Numbering is counted using the Roman format (I, II, III, IV, V, VI, VII, VIII, IX, X) in the uppercase.
            /// </summary>
            RomanUppercase = 5,

            /// <summary>
            /// Numbering is counted using the number of * as defined in the Chicago Manual of Style.
            /// </summary>
            ChicagoManualOfStyle = 6,

            /// <summary>
            /// Numbering is counted using the korean system including: 가, 나, 다, ..., 하, 가나, 가다, ... 나가
            /// </summary>
            Korean1 = 7, 

            /// <summary>
            /// Numbering is counted using the enclosed circle format for numbers between 0 and 20.
            /// </summary>
            Circle = 8, //enclosed circle
            
            /// <summary>
            /// Numbering is counted using the format for numbers greater than 9.
            /// </summary>
            KanjiWithoutDigit = 9,

            /// <summary>
            /// Numbering is counted using the format for numbers greater than 9.
            /// </summary>
            KanjiWithDigit = 10,

            /// <summary>
            /// Numbering is counted using the format for numbers greater than 9.
            /// </summary>
            Kanji3 = 11,

            /// <summary>
            /// Numbering is counted using the format for numbers greater than 9.
            /// </summary>
            Kanji4 = 12,

            /// <summary>
            /// Numbering is counted using one double length characteristic for each cycle.
            /// </summary>
            DoubleByte = 13,

            /// <summary>
            /// Numbering is counted using the korean system including reduplicating sets of combinations 2 through 14.
            /// </summary>
            Korean2 = 14,

            /// <summary>
            /// Numbering is counted using the Chinese system including: 一, 二, 三, 四, 五, 六, 七, 八, ... 一十, 二十, 三十, 四十...
            /// </summary>
            Chinese1 = 15,

            /// <summary>
            /// Numbering is counted using the Chinese system including: 一, 二, 三, 四, 五, 六, 七, 八, ... 一十, 二十, 三十, 四十...
            /// </summary>
            Chinese2 = 16,

            /// <summary>
            /// Numbering is counted using the Chinese system with notation: 零, 一, 二, 三, 四, 五, 六, 七, ... 一十, 二十, 三十, 四十...
            /// </summary>
            Chinese3 = 17,

            /// <summary>
            /// Numbering is counted using the Chinese system with notation: 零, 壹, 贰, 叁, 肆, 伍, 陆, 柒, ... 壹拾, 贰拾, 叁拾, 肆拾...
            /// </summary>
            Chinese4 = 18,

            /// <summary>
            /// Numbering is counted using the Chinese Zodiac
            /// </summary>
            ChineseZodiac1 = 19, 

            /// <summary>
            /// Numbering is counted using the Traditional Zodiac
            /// </summary>
            ChineseZodiac2 = 20,

            /// <summary>
            /// Numbering is counted using the Chinese Zodiac 4
            /// </summary>
            ChineseZodiac3 = 21,
        }

        /// <summary>
        /// Defines the position of notes
        /// </summary>
        public enum NotePosition : int
        {
            /// <summary>
            /// Position of notes is at the end of each page
            /// </summary>
            EndOfPage = 0,

            /// <summary>
            /// Position of notes is at the end of each section
            /// </summary>
            EndOfSection = 1,
            
            /// <summary>
            /// Position of notes is at the end of the document
            /// </summary>
            EndOfDocument = 2,

            /// <summary>
            /// Position of notes is at the end of the text on the page
            /// </summary>
            BeneathText = 3, //endnote Beneath text
        }

        #endregion
    }
}
