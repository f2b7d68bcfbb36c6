/*
 * Holds a drop-down form field's integer default, result text and entries; the entry collection is
 * created empty in the constructor and has no setter, so callers fill it in place.
 */
using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FFDropDownList.
	/// </summary>
	public class FFDropDownList
	{
		private int m_Default;
		private string m_result;
		private System.Collections.ObjectModel.Collection<string> m_ListEntries;
		public FFDropDownList()
		{
			m_ListEntries = new System.Collections.ObjectModel.Collection<string>();
		}
		public int Default
		{
			get { return m_Default; }
			set { m_Default = value; }
		}
		public string Result
		{
			get { return m_result; }
			set { m_result = value; }
		}
		public System.Collections.ObjectModel.Collection<string> ListEntries
		{
			get { return m_ListEntries; }
		}
	}
}
