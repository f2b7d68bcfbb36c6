/*
 * Represents one field marker element (start, separator, end or symbol) with its instruction text,
 * character formatting, optional form-field data, and flags for an invalid result and locking.
 * Both constructors pass DocElementTypes.WPfield and a start flag to ModifierElement.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for Field.
	/// </summary>
	public class Field : ModifierElement
	{
		#region Declarations
		/// <summary>
		/// Values for the field type. Begin, seperator, End or
		/// other (such as pagenumber)
		/// </summary>
		public enum FieldCharType
		{
			FldStart = 0,
			FldSeparator = 1,
			FldEnd = 2,
			FldSymbol = 3,
		}
		#endregion

		#region Members
		private bool m_ResultInvalid;
		public OptionalValue<bool> Locked;
		private FieldCharType m_FieldcharType;
		private string m_strInstructionText;
		private CharacterFormatting m_Formatting;
		private FormFieldData m_FormFieldData;
		#endregion
		/// <summary>
		/// Passes true as the start flag but sets no type, leaving FieldCharacterType at its zero
		/// value, FldStart, which gives the same result as Field(true).
		/// </summary>
		public Field()
			:base(DocElementTypes.WPfield, true)
		{
			// begins
		}
		public Field([MarshalAs(UnmanagedType.U1)] bool bStart)
			:base(DocElementTypes.WPfield, bStart)
		{
			// Only start and end can come from this constructor; a separator or symbol must be set
			// through FieldCharacterType afterwards.
			if(bStart) 
				FieldCharacterType = FieldCharType.FldStart;
			else 
				FieldCharacterType = FieldCharType.FldEnd;// ends
		}

		#region Properties
		public bool ResultInvalid
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_ResultInvalid; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_ResultInvalid = value; }
		}
		public FieldCharType FieldCharacterType
		{
			get { return m_FieldcharType; }
			set { m_FieldcharType = value; }
		}
		public string InstructionText
		{
			get { return m_strInstructionText; }
			set { m_strInstructionText = value; } // e.g. " HYPERLINK "http://www.microsoft.com" " 
		}
		public CharacterFormatting Formatting
		{
			get { return m_Formatting; }
			set { m_Formatting = value; }
		}
		public FormFieldData FormFieldData
		{
			get { return m_FormFieldData; }
			set { m_FormFieldData = value; }
		}
		#endregion
	}
}
