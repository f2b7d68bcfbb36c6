/*
 * Holds settings for a style by name: whether it is semi-hidden, whether it is unhidden once used,
 * and a UI priority kept in m_nPriority. The constructor sets nothing, so Name starts null and the
 * flags and priority start at false and zero.
 */
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for LatentStyle.
	/// </summary>
	public class LatentStyle
	{
		private string m_strName;
		private bool m_bSemiHidden;
		private bool m_bUnhideWhenUsed;
		private int m_nPriority;

		public LatentStyle()
		{
		}
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}
		public bool SemiHidden
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bSemiHidden; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bSemiHidden = value; }
		}
		public bool UnhideWhenUsed
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bUnhideWhenUsed; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bUnhideWhenUsed = value; }
		}
		public int UIPriority
		{
			get { return m_nPriority; }
			set { m_nPriority = value; }
		}
	}
}
