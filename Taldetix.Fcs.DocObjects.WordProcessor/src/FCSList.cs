using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FCSList.
	/// </summary>
	public class FCSList
	{
		/// <summary>
		/// Specifies what type of multilevel list this is
		/// </summary>
		public enum ListMultiLevelTypes
		{
			/// <summary>
			/// Simple, no differing levels
			/// </summary>
			Simple = 0,
			/// <summary>
			/// Each level has its own format (0 before all levels)
			/// </summary>
			MultiLevel = 1,
			/// <summary>
			/// Hybid. Newer format but same as MultiLevel.
			/// </summary>
			HybridMultiLevel = 2
		}

		/// <summary>
		/// Plain list record with no merge logic; all values are set by the caller.
		/// </summary>
		private int m_templateId;
		private int m_listId;
		private ListMultiLevelTypes m_multiLevelType;
		private string m_id;
		private string m_name;
		private int m_nBasedOnStyle;
		private bool m_bListStyle;
		private string m_strStyleName;
		/// <summary>
		/// Levels are keyed by string; the dictionary is created once and exposed read-only, so
		/// callers add to it in place.
		/// </summary>
		private Dictionary<string, ListLevel> m_Levels;

		public FCSList()
		{
			m_Levels = new Dictionary<string, ListLevel>();
		}

		public int TemplateId
		{
			get { return m_templateId; }
			set { m_templateId = value; }
		}
		public int ListId
		{
			get { return m_listId; }
			set { m_listId = value; }
		}
		public ListMultiLevelTypes MultiLevelType
		{
			get { return m_multiLevelType; }
			set { m_multiLevelType = value; }
		}
		public Dictionary<string, ListLevel> Levels
		{
			get { return m_Levels; }
		}
		public string Id
		{
			get { return m_id; }
			set { m_id = value; }
		}
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		public int BasedOnStyleId
		{
			get { return m_nBasedOnStyle; }
			set { m_nBasedOnStyle = value; }
		}
		/// <summary>
		/// U1 marshalling passes the bool as one byte across interop, not the default four-byte
		/// form.
		/// </summary>
		public bool IsListStyle
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bListStyle; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bListStyle = value; }
		}
		public string StyleName
		{
			get { return m_strStyleName; }
			set { m_strStyleName = value; }
		}
	}
}
