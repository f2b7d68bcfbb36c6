using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// List Override
	/// </summary>
	public class ListOverride
	{
		/// <summary>
		/// Key into ListInformation.ListTable. PrepareForConversionToRTF looks it up there.
		/// </summary>
		private string m_sListAbstractNumId;
		/// <summary>
		/// Stays 0 until PrepareForConversionToRTF copies the id of the referenced list.
		/// </summary>
		private int m_iListId;
		private string m_sId;
		private Collection<ListOverrideLevel> m_Levels;

		/// <summary>
		/// Initiates an instance of ListOverride with zero levels.
		/// </summary>
		public ListOverride()
		{
			// Starts empty; callers add levels through the returned collection.
			m_Levels = new Collection<ListOverrideLevel>();
		}

		/// <summary>
		/// Gets a collection of levels
		/// </summary>
		public Collection<ListOverrideLevel> Levels
		{
			// The same instance is always returned, so changes made by callers are kept.
			get { return m_Levels; }
		}

		/// <summary>
		/// The list abstract num-id reference.
		/// </summary>
		public string ListAbstractNumId
		{
			get
			{
				return m_sListAbstractNumId;
			}
			set
			{
				m_sListAbstractNumId = value;
			}
		}

		/// <summary>
		/// Gets or sets the id of the list override.
		/// </summary>
		public int ListId
		{
			get
			{
				return m_iListId;
			}
			set
			{
				m_iListId = value;
			}
		}


		/// <summary>
		/// The id of the list override.
		/// </summary>
		public string Id
		{
			get
			{
				return m_sId;
			}
			set
			{
				m_sId = value;
			}
		}
	}
}
