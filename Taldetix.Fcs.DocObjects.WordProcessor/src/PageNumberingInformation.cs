using System;
using System.Linq;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Page Numbering Information
	/// </summary>
	public class PageNumberingInformation
	{
		#region Public Enums

		/// <summary>
		/// Page Numbering Styles
		/// </summary>
		public enum PageNumberingStyles
		{
			/// <summary>Decimal</summary>
			Decimal,
			/// <summary>UppercaseRomanNumeral</summary>
			UppercaseRomanNumeral,
			/// <summary>LowercaseRomanNumeral</summary>
			LowercaseRomanNumeral,
			/// <summary>UppercaseLetter</summary>
			UppercaseLetter,
			/// <summary>LowercaseLetter</summary>
			LowercaseLetter,
			/// <summary>AbjadJawazIfLanguageIsArabicAndBiblicalStandardIfLanguageIsHebrew</summary>
			AbjadJawazIfLanguageIsArabicAndBiblicalStandardIfLanguageIsHebrew,
			/// <summary>AlifBaTahIfLanguageIsArabicAndNonStandardDecimalIfLanguageIsHebrew</summary>
			AlifBaTahIfLanguageIsArabicAndNonStandardDecimalIfLanguageIsHebrew,
			/// <summary>KoreanNumbering1</summary>
			KoreanNumbering1,
			/// <summary>CircleNumbering</summary>
			CircleNumbering,
			/// <summary>KanjiNumberingWithoutdigitcharacter</summary>
			KanjiNumberingWithoutdigitcharacter,
			/// <summary>KanjiNumberingWithdigitcharacter</summary>
			KanjiNumberingWithdigitcharacter,
			/// <summary>KanjiNumbering3</summary>
			KanjiNumbering3,
			/// <summary>KanjiNumbering4</summary>
			KanjiNumbering4,
			/// <summary>DoubleByteDecimalNumbering</summary>
			DoubleByteDecimalNumbering,
			/// <summary>KoreanNumbering2</summary>
			KoreanNumbering2,
			/// <summary>ChineseNumbering1</summary>
			ChineseNumbering1,
			/// <summary>ChineseNumbering2</summary>
			ChineseNumbering2,
			/// <summary>ChineseNumbering3</summary>
			ChineseNumbering3,
			/// <summary>ChineseNumbering4</summary>
			ChineseNumbering4,
			/// <summary>ChineseZodiacNumbering1</summary>
			ChineseZodiacNumbering1,
			/// <summary>ChineseZodiacNumbering2</summary>
			ChineseZodiacNumbering2,
			/// <summary>ChineseZodiacNumbering3</summary>
			ChineseZodiacNumbering3,
			/// <summary>HindiVowelNumericformat</summary>
			HindiVowelNumericformat,
			/// <summary>HindiConsonants</summary>
			HindiConsonants,
			/// <summary>HindiDigits</summary>
			HindiDigits,
			/// <summary>HindiDescriptiveCardinalText</summary>
			HindiDescriptiveCardinalText,
			/// <summary>ThaiLetters</summary>
			ThaiLetters,
			/// <summary>ThaiDigits</summary>
			ThaiDigits,
			/// <summary>ThaiDescriptive</summary>
			ThaiDescriptive,
			/// <summary>VietnameseDescriptive</summary>
			VietnameseDescriptive,
			/// <summary>PageNumberInDashesKorean</summary>
			PageNumberInDashesKorean
		}


		/// <summary>
		/// Heading to Numbering Separator Characters
		/// </summary>
		public enum HeadingToNumberSeparatorCharacters
		{
			/// <summary>
			/// Normal hyphen
			/// </summary>
			Hyphen,
			/// <summary>
			/// Normal period
			/// </summary>
			Period,
			/// <summary>
			/// Normal colon
			/// </summary>
			Colon,			
			/// <summary>
			/// Character U+2014 
			/// </summary>
			EmDash,		
			/// <summary>
			/// Character U+2013
			/// </summary>
			EnDash		
		}

		#endregion

		/// <summary>
		/// Plain settings holder; no setter validates its value.
		/// </summary>
		private int m_iFirstPageNumber;
		private bool m_bRestartPageNumbering;
		/// <summary>
		/// Defaults to Decimal, the first member, until set.
		/// </summary>
		private PageNumberingStyles m_NumberingStyle;
		/// <summary>
		/// Zero until set; nothing here bounds the heading level.
		/// </summary>
		private int m_PrefixHeadingLevel;
		/// <summary>
		/// Defaults to Hyphen until set, so unset data reads as a hyphen separator.
		/// </summary>
		private HeadingToNumberSeparatorCharacters m_SeparatorCharacter;
		/// <summary>
		/// Units are not fixed here; both distances start at zero.
		/// </summary>
		private int m_iDistanceFromRightMargin;
		private int m_iDistanceFromTopMargin;

		/// <summary>
		/// Gets or sets the first page number.
		/// </summary>
		public int FirstPageNumber
		{
			get
			{
				return m_iFirstPageNumber;
			}
			set
			{
				m_iFirstPageNumber = value;
			}
		}


		/// <summary>
		/// Gets or sets page numbering restart indication.
		/// </summary>
		public bool RestartPageNumbering
		{
			get
			{
				return m_bRestartPageNumbering;
			}
			set
			{
				m_bRestartPageNumbering = value;
			}
		}


		/// <summary>
		/// Gets or sets page numbering style.
		/// </summary>
		public PageNumberingStyles NumberingStyle
		{
			get
			{
				return m_NumberingStyle;
			}
			set
			{
				m_NumberingStyle = value;
			}
		}


		/// <summary>
		/// Gets or sets the heading level of the heading which we are to prefix the page number with
		/// </summary>
		public int PrefixHeadingLevel
		{
			get
			{
				return m_PrefixHeadingLevel;
			}
			set
			{
				m_PrefixHeadingLevel = value;
			}
		}


		/// <summary>
		/// Gets or sets separator character.
		/// </summary>
		public HeadingToNumberSeparatorCharacters SeparatorCharacter
		{
			get
			{
				return m_SeparatorCharacter;
			}
			set
			{
				m_SeparatorCharacter = value;
			}
		}


		/// <summary>
		/// Gets or sets page number distance from right margin.
		/// </summary>
		public int DistanceFromRightMargin
		{
			get
			{
				return m_iDistanceFromRightMargin;
			}
			set
			{
				m_iDistanceFromRightMargin = value;
			}
		}


		/// <summary>
		/// Gets or sets page number distance from top margin.
		/// </summary>
		public int DistanceFromTopMargin
		{
			get
			{
				return m_iDistanceFromTopMargin;
			}
			set
			{
				m_iDistanceFromTopMargin = value;
			}
		}
	}
}
