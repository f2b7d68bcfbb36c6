/*
 * Keeps ten Panose bytes in a fixed array that is read and written by index.
 */
namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Panose values.
	/// </summary>
	public class PanoseInformation
	{
		#region Constructors

		public PanoseInformation()
		{
			// All ten bytes start at zero, and an index outside 0 to 9 makes the indexer throw
			// IndexOutOfRangeException.
			m_Info = new byte[10];
		}

		#endregion
		#region Properties

		public byte this[int iIndex]
		{
			get
			{
				return m_Info[iIndex];
			}
			set
			{
				m_Info[iIndex] = value;
			}
		}

		#endregion
		#region Instance members

		private byte[] m_Info;
		#endregion
	}
}
