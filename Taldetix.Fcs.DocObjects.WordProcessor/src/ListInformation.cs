using System;
using System.Collections.Generic;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// List Information element.
	/// </summary>
	public class ListInformation : Fcs.Base.ContentElement
	{
		private Dictionary<string, FCSList> m_ListTable;
		private Dictionary<string, ListOverride> m_ListOverrideTable;
		private Dictionary<string, FCSList> m_ListPictureTable;

		/// <summary>
		/// Constructor
		/// </summary>
		public ListInformation() : base(DocElementTypes.WPlistInformation)
		{
			this.m_ListTable = new Dictionary<string, FCSList>();
			this.m_ListOverrideTable = new Dictionary<string, ListOverride>();
			this.m_ListPictureTable = new Dictionary<string, FCSList>();
		}

		/// <summary>
		/// Prepare the table for conversion to RTF by generating LIDs.
		/// </summary>
		public void PrepareForConversionToRTF()
		{
			// Gives every list a fresh id; this loop must run before the override loop below,
			// which copies these ids.
			foreach (string sListId in this.ListTable.Keys)
			{
				// Only the object held as the value changes, not the dictionary, so enumerating
				// the keys while assigning here does not throw.
				this.m_ListTable[sListId].ListId = this.GenerateUniqueListID();
			}

			foreach (string ListOverrideId in this.ListOverrideTable.Keys)
			{
				// The override's abstract num-id must be a key of ListTable, or the indexer below
				// throws KeyNotFoundException.
				string ListRef = this.ListOverrideTable[ListOverrideId].ListAbstractNumId;

				// An override shares the id of the list it refers to, so several overrides of one
				// list end up with the same ListId.
				this.ListOverrideTable[ListOverrideId].ListId =
								 this.m_ListTable[ListRef].ListId;
			}
		}

		/// <summary>
		/// Gets a collection containing the mappings between word list id's and their index.
		/// </summary>
		public Dictionary<string, FCSList> ListTable { get { return this.m_ListTable; } }

		/// <summary>
		/// Gets a collection containing the mapping between list override numId's and their index.
		/// </summary>
		public Dictionary<string, ListOverride> ListOverrideTable { get { return this.m_ListOverrideTable; } }

		/// <summary>
		/// Gets a collection containing the mappings between list id's and the list format content.
		/// </summary>
		public Dictionary<string, FCSList> ListPictureTable { get { return this.m_ListPictureTable; } }


		#region Utilities

		/// <summary>
		/// Returns an int that is outside -15..15 and not held by any list in ListTable.
		/// </summary>
		private int GenerateUniqueListID()
		{
			int retVal;

			// Search for an available LID by testing for clashes and repeating with
			// new suggestions until an unused id is found
			Random rand = new Random(170456);
			// The seed is fixed and the Random is made anew on each call, so every call walks the
			// same sequence. It returns the first value in that sequence that no list holds yet.
			while (true)
			{
				// The upper bound is exclusive, so int.MaxValue is never produced.
				retVal = rand.Next(int.MinValue, int.MaxValue);

				// ignore meaningful values
				if (retVal <= 15 && retVal >= -15) continue;

				// The loop ends only when a free value is found. Each earlier assignment adds one
				// more taken value to skip.
				if (!this.ListIDIsInUse(retVal)) break;
			}

			return retVal;
		}

		/// <summary>
		/// Linear scan over all lists, so preparing n lists costs about n squared checks.
		/// </summary>
		private bool ListIDIsInUse(int iSuggest)
		{
			foreach (string sListId in this.ListTable.Keys)
			{
				if (this.m_ListTable[sListId].ListId == iSuggest)
				{
                    return true;
				}
			}

			// iSuggest isn't a list id so it must be free to use
			return false;
		}

		#endregion
	}
}
