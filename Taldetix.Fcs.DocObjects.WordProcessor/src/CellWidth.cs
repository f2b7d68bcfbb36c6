/*
 * Holds a cell's preferred width as a number plus its unit, with the unit also kept as a separate
 * string. All three start at their defaults: 0, None and null.
 */
namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	public class CellWidth
	{
		public enum WidthUnits
		{
			None,
			Auto,
			PercentageTimesFifty,
			Twips
		}
			

		private int m_iPreferredWidth;
		private WidthUnits m_PreferredWidthUnits;
		/// <summary>
		/// Nothing here keeps this string in step with PreferredWidthUnits, so the two can
		/// disagree.
		/// </summary>
		private string m_sPreferredWidthUnitsName;

		public CellWidth()
		{

		}
			
		public int PreferredWidth
		{
			get
			{
				return this.m_iPreferredWidth;
			}
			set
			{
				this.m_iPreferredWidth = value;
			}
		}
			
		public WidthUnits PreferredWidthUnits
		{
			get
			{
				return this.m_PreferredWidthUnits;
			}
			set
			{
				this.m_PreferredWidthUnits = value;
			}
		}
			
		public string PreferredWidthUnitsName
		{
			get
			{
				return this.m_sPreferredWidthUnitsName;
			}
			set
			{
				this.m_sPreferredWidthUnitsName = value;
			}
		}
	}
}
