using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// List Level.
	/// </summary>
	public class ListLevel
	{
		#region Public Enums

		/// <summary>
		/// List Item Trailing Text Options
		/// </summary>
		public enum ListItemTrailingTextOptions
		{
			/// <summary>
			/// A tab character is produced
			/// </summary>
			Tab, 
			/// <summary>	
			/// A space character is produced	
			/// </summary>
			Space,		
			/// <summary>	
			/// No character is produced
			/// </summary>
			Nothing		
		}


		/// <summary>
		/// List Justification Options
		/// </summary>
		public enum ListJustificationOptions
		{
			/// <summary>
			/// Left justified.
			/// </summary>
			Left,	
			/// <summary>
			/// Centered.
			/// </summary>
			Centre,		
			/// <summary>
			/// Right justified.
			/// </summary>
			Right	
		}


		/// <summary>
		/// Numbering Styles
		/// </summary>
		public enum NumberingStyles
		{
			/// <summary>
			/// Arabic Numbering, for example, 1, 2, 3, 4, 5.
			/// </summary>
			Arabic,
			/// <summary>
			/// Uppercase Roman Numeral, for example I, II, III, IV, V.
			/// </summary>
			UppercaseRomanNumeral,
			/// <summary>
			/// Lowercase Roman Numeral, for example i, ii, iii, iv, v.
			/// </summary>
			LowercaseRomanNumeral,
			/// <summary>
			/// Uppercase Letter, for example, A, B, C, D, E.
			/// </summary>
			UppercaseLetter,
			/// <summary>
			/// Lowercase Letter, for example, a, b, c, d, e.
			/// </summary>
			LowercaseLetter,
			/// <summary>
			/// Ordinal Number, for example, 1st, 2nd, 3rd, 4th, 5th.
			/// </summary>
			OrdinalNumber,
			/// <summary>
			/// Cardinal Text Number.
			/// </summary>
			CardinalTextNumber,
			/// <summary>
			/// Ordinal Text Number.
			/// </summary>
			OrdinalTextNumber,
			/// <summary> KanjiNumberingWithoutTheDigitCharacter</summary>
			KanjiNumberingWithoutTheDigitCharacter,
			/// <summary> KanjiNumberingWithTheDigitCharacter</summary>
			KanjiNumberingWithTheDigitCharacter,
			/// <summary>  PhoneticKatakanaCharactersInAEIOUOrder</summary>
			PhoneticKatakanaCharactersInAEIOUOrder,
			/// <summary>	PhoneticKatakanaCharactersInIROHAOrder</summary>
			PhoneticKatakanaCharactersInIROHAOrder,
			/// <summary>	DoubleByteCharacter</summary>
			DoubleByteCharacter,
			/// <summary>	SingleByteCharacter</summary>
			SingleByteCharacter,
			/// <summary>		KanjiNumbering3</summary>
			KanjiNumbering3,
			/// <summary>		KanjiNumbering4</summary>
			KanjiNumbering4,
			/// <summary>		CircleNumbering</summary>
			CircleNumbering,
			/// <summary>		DoubleByteArabicNumbering</summary>
			DoubleByteArabicNumbering,
			/// <summary>		PhoneticDoubleByteKatakanaCharactersInAEIOUOrder</summary>
			PhoneticDoubleByteKatakanaCharactersInAEIOUOrder,
			/// <summary>		PhoneticDoubleByteKatakanaCharactersInIROHAOrder</summary>
			PhoneticDoubleByteKatakanaCharactersInIROHAOrder,
			/// <summary>		ArabicWithLeadingZero</summary>
			ArabicWithLeadingZero,
			/// <summary>		Bullet</summary>
			Bullet,
			/// <summary>		KoreanNumbering2</summary>
			KoreanNumbering2,
			/// <summary>		KoreanNumbering1</summary>
			KoreanNumbering1,
			/// <summary>		ChineseNumbering1</summary>
			ChineseNumbering1,
			/// <summary>		ChineseNumbering2</summary>
			ChineseNumbering2,
			/// <summary>		ChineseNumbering3</summary>
			ChineseNumbering3,
			/// <summary>		ChineseNumbering4</summary>
			ChineseNumbering4,
			/// <summary>		ChineseZodiacNumbering1</summary>
			ChineseZodiacNumbering1,
			/// <summary>		ChineseZodiacNumbering2</summary>
			ChineseZodiacNumbering2,
			/// <summary>		ChineseZodiacNumbering3</summary>
			ChineseZodiacNumbering3,
			/// <summary>		TaiwaneseDoubleByteNumbering1</summary>
			TaiwaneseDoubleByteNumbering1,
			/// <summary>		TaiwaneseDoubleByteNumbering2</summary>
			TaiwaneseDoubleByteNumbering2,
			/// <summary>		TaiwaneseDoubleByteNumbering3</summary>
			TaiwaneseDoubleByteNumbering3,
			/// <summary>		TaiwaneseDoubleByteNumbering4</summary>
			TaiwaneseDoubleByteNumbering4,
			/// <summary>		ChineseDoubleByteNumbering1</summary>
			ChineseDoubleByteNumbering1,
			/// <summary>		ChineseDoubleByteNumbering2</summary>
			ChineseDoubleByteNumbering2,
			/// <summary>		ChineseDoubleByteNumbering3</summary>
			ChineseDoubleByteNumbering3,
			/// <summary>		ChineseDoubleByteNumbering4</summary>
			ChineseDoubleByteNumbering4,
			/// <summary>		KoreanDoubleByteNumbering1</summary>
			KoreanDoubleByteNumbering1,
			/// <summary>		KoreanDoubleByteNumbering2</summary>
			KoreanDoubleByteNumbering2,
			/// <summary>		KoreanDoubleByteNumbering3</summary>
			KoreanDoubleByteNumbering3,
			/// <summary>		KoreanDoubleByteNumbering4</summary>
			KoreanDoubleByteNumbering4,
			/// <summary>		HebrewNonStandardDecimal</summary>
			HebrewNonStandardDecimal,
			/// <summary>		ArabicAlifBaTah</summary>
			ArabicAlifBaTah,
			/// <summary>		HebrewBiblicalStandard</summary>
			HebrewBiblicalStandard,
			/// <summary>		ArabicAbjadStyle</summary>
			ArabicAbjadStyle,
			/// <summary>		NoNumber</summary>
			NoNumber = 0xff
		}

		#endregion


		/// <summary>
		/// Plain data holder; no setter validates or converts its value.
		/// </summary>
		private string m_sId;
		/// <summary>
		/// Zero until set; nothing here checks the range.
		/// </summary>
		private int m_iStartAt;
		/// <summary>
		/// Defaults to Arabic, the first member, until set. NoNumber is 0xff rather than the next
		/// ordinal, so code that treats the members as a dense range must handle it separately.
		/// </summary>
		private NumberingStyles m_NumberingStyle;
		private ListJustificationOptions m_Justification;
		/// <summary>
		/// Zero until set, and nothing here marks zero as meaning no picture.
		/// </summary>
		private int m_iPictureId;
		private bool m_bDoNotRestart;
		private bool m_bLegalLevel;
		private ListItemTrailingTextOptions m_TrailingText;
		/// <summary>
		/// May stay null until set; readers must allow for that.
		/// </summary>
		private string m_sLevelText;
		/// <summary>
		/// Null until assigned; nothing here creates a formatting object.
		/// </summary>
		private FCSFormatting m_CharacterFormatting;
		/// <summary>
		/// Offsets into LevelText; nothing here keeps them within its length.
		/// </summary>
		private Collection<int> m_LevelTextIndices;
		
		/// <summary>
		/// Initiates an instance of ListLevel
		/// </summary>
		public ListLevel()
		{
            // Only the indices collection is created here, so LevelText and FCSFormatting start
            // null.
            m_LevelTextIndices = new Collection<int>();
		}


		/// <summary>
		/// Gets or sets the id of the list level.
		/// </summary>
		public string Id
		{
			get
			{
				return m_sId;
			}
			set
			{
				m_sId = value;
			}
		}


		/// <summary>
		/// Gets or sets the start number.
		/// </summary>
		public int StartAt
		{
			get
			{
				return m_iStartAt;
			}
			set
			{
				m_iStartAt = value;
			}
		}


		/// <summary>
		/// Gets or sets the numbering style.
		/// </summary>
		public NumberingStyles NumberingStyle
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
		/// Gets or sets the justification style.
		/// </summary>
		public ListJustificationOptions Justification
		{
			get
			{
				return m_Justification;
			}
			set
			{
				m_Justification = value;
			}
		}


		/// <summary>
		/// Gets or sets the bullet picture Id.
		/// </summary>
		public int PictureId
		{
			get
			{
				return m_iPictureId;
			}
			set
			{
				m_iPictureId = value;
			}
		}


		/// <summary>
		/// Gets or sets do not restart flag.
		/// </summary>
		public bool DoNotRestart
		{
			get
			{
				return m_bDoNotRestart;
			}
			set
			{
				m_bDoNotRestart = value;
			}
		}


		/// <summary>
		/// Gets or sets legal style numbering.
		/// </summary>
		public bool LegalLevel
		{
			get
			{
				return m_bLegalLevel;
			}
			set
			{
				m_bLegalLevel = value;
			}
		}


		/// <summary>
		/// Gets or sets the trailing Text style.
		/// </summary>
		public ListItemTrailingTextOptions TrailingText
		{
			get
			{
				return m_TrailingText;
			}
			set
			{
				m_TrailingText = value;
			}
		}


		/// <summary>
		/// Gets or sets the level text.
		/// </summary>
		public string LevelText
		{
			get
			{
				return m_sLevelText;
			}
			set
			{
				m_sLevelText = value;
			}
		}


		/// <summary>
		/// Gets or sets the formatting of the list level.
		/// </summary>
		public FCSFormatting FCSFormatting
		{
			get
			{
				return m_CharacterFormatting;
			}
			set
			{
				m_CharacterFormatting = value;
			}
		}
		

		/// <summary>
		/// Gets a collection containing level text offsets.
		/// </summary>
		public Collection<int> LevelTextIndices
		{
			// Read-only reference; callers fill the collection in place.
			get { return m_LevelTextIndices; }
		}
	}
}
