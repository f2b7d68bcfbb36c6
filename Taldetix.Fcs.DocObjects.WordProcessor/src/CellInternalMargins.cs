/*
 * Stores six integer spacing values for a table cell, each exposed through a plain get/set pair.
 * All of them start at 0, and the setters store any value, negative ones included, without
 * checking or converting it.
 */
namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	public class CellInternalMargins
	{
		private int m_iLeft;
		private int m_iTop;
		private int m_iBottom;
		private int m_iRight;
		/// <summary>
		/// Stored exactly as supplied; this class does not halve, double or derive it from the
		/// other margins.
		/// </summary>
		private int m_iHalfSpaceBetweenCells;
		private int m_iTableEdgeToColumnPosition;

		public CellInternalMargins()
		{
		}

		public int Left
		{
			get
			{
				return this.m_iLeft;
			}
			set
			{
				this.m_iLeft = value;
			}
		}
			
		public int Top
		{
			get
			{
				return this.m_iTop;
			}
			set
			{
				this.m_iTop = value;
			}
		}
			
		public int Bottom
		{
			get
			{
				return this.m_iBottom;
			}
			set
			{
				this.m_iBottom = value;
			}
		}
			
		public int Right
		{
			get
			{
				return this.m_iRight;
			}
			set
			{
				this.m_iRight = value;
			}
		}
			
		public int HalfSpaceBetweenCells
		{
			get
			{
				return this.m_iHalfSpaceBetweenCells;
			}
			set
			{
				this.m_iHalfSpaceBetweenCells = value;
			}
		}
			
		public int TableEdgeToColumnPosition
		{
			get
			{
				return this.m_iTableEdgeToColumnPosition;
			}
			set
			{
				this.m_iTableEdgeToColumnPosition = value;
			}
		}
	}
}
