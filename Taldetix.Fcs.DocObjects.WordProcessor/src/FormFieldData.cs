/*
 * Collects a form field's data: name, help and status text, entry and exit macro names, optional
 * enabled and calculate-on-exit values, and references to checkbox, text box and drop-down
 * details. The constructor sets nothing, so every string and reference starts null.
 */
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FormFieldData.
	/// </summary>
	public class FormFieldData
	{
		private string m_Name;
		private string m_HelpText;
		private string m_StatusText;
		private string m_strEntryMacro;
		private string m_strExitMacro;
		public OptionalValue<bool> Enabled;
		public OptionalValue<short> CalcOnExit;
		/// <summary>
		/// None, one or several of these three may be set; nothing in this class makes them
		/// exclusive.
		/// </summary>
		private FFCheckBox m_CheckBox;
		private FFTextBox m_Textbox;
		private FFDropDownList m_DropDownList;

		public FormFieldData()
		{
		}
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		public string HelpText
		{
			get { return m_HelpText; }
			set { m_HelpText = value; }
		}
		public string StatusText
		{
			get { return m_StatusText; }
			set { m_StatusText = value; }
		}
		public string EntryMacro
		{
			get { return m_strEntryMacro; }
			set { m_strEntryMacro = value; }
		}
		public string ExitMacro
		{
			get { return m_strExitMacro; }
			set { m_strExitMacro = value; }
		}
		public FFCheckBox CheckBox
		{
			get { return m_CheckBox; }
			set { m_CheckBox = value; }
		}
		public FFTextBox TextBox
		{
			get { return m_Textbox; }
			set { m_Textbox = value; }
		}
		public FFDropDownList DropDown
		{
			get { return m_DropDownList; }
			set { m_DropDownList = value; }
		}
	}
}
