/*
 * Destination element tagged WPfootNote carrying an integer Id; there is no parameterless
 * constructor, so the start flag is always given.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FootNote.
	/// </summary>
	public class FootNote : DestinationElement
	{
		private int m_nId;

		public FootNote([MarshalAs(UnmanagedType.U1)]bool bStart)
			:base(DocElementTypes.WPfootNote, bStart)
		{}

		public int Id
		{
			get { return m_nId; }
			set { m_nId = value; }
		}
	}
}
