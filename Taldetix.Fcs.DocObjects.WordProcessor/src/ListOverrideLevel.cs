using System.Collections.Generic;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// List Override Level
	/// </summary>
	public class ListOverrideLevel
	{
		/// <summary>
		/// When false, LevelFormatting is not meant to replace the base level's formatting, though
		/// nothing here enforces this.
		/// </summary>
		private bool m_bOverrideFormatting;
		/// <summary>
		/// StartAtValue is meaningful only when this flag is set; the two are stored independently.
		/// </summary>
		private bool m_bOverrideStartAt;
		private int m_StartAtValue;
		/// <summary>
		/// Null until assigned; nothing here creates a level.
		/// </summary>
		private ListLevel m_LevelFormatting;

		/// <summary>
		/// Gets or sets if we override the existing level formatting.
		/// </summary>
		public bool OverrideFormatting
		{
			get
			{
				return m_bOverrideFormatting;
			}
			set
			{
				m_bOverrideFormatting = value;
			}
		}


		/// <summary>
		/// Gets or sets if we override the start at value.
		/// </summary>
		public bool OverrideStartAt
		{
			get
			{
				return m_bOverrideStartAt;
			}
			set
			{
				m_bOverrideStartAt = value;
			}
		}


		/// <summary>
		/// Gets or sets the start at value.
		/// </summary>
		public int StartAtValue
		{
			get
			{
				return m_StartAtValue;
			}
			set
			{
				m_StartAtValue = value;
			}
		}

		/// <summary>
		/// Gets or sets level formatting.
		/// </summary>
		public ListLevel LevelFormatting
		{
			get
			{
				return m_LevelFormatting;
			}
			set
			{
				m_LevelFormatting = value;
			}
		}
	}
}
