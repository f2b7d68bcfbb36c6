/*
 * Holds a text form field's default text, format string, content kind from FFTextType and an
 * optional maximum length; the constructor sets nothing, so the strings start null and TextboxType
 * starts as Regular (0).
 */
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FFTextBox.
	/// </summary>
	public class FFTextBox
	{
		/// <summary>
		/// Enumeration of possible options for the textbox
		/// </summary>
		public enum FFTextType
		{
			Regular = 0,
			Calculated = 1,
			CurrentDate = 2,
			CurrentTime = 3,
			Date = 4,
			Number = 5,
		}
		private string m_defaultString;
		public OptionalValue<short> MaxLength;
		private string m_format;
		private FFTextType m_textboxType;

		public FFTextBox()
		{
		}
		public string Default
		{
			get { return m_defaultString; }
			set { m_defaultString = value; }
		}
		public string Format
		{
			get { return m_format; }
			set { m_format = value; }
		}
		public FFTextType TextboxType
		{
			get { return m_textboxType; }
			set { m_textboxType = value; }
		}
	}
}
