using System.Collections.ObjectModel;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Privileged User Table
	/// </summary>
	public class PrivilidgedUserTable
	{
		/// <summary>
		/// Names keep insertion order, and duplicates are allowed.
		/// </summary>
		private Collection<string> m_UserNames;

		/// <summary>
		/// Constructor
		/// </summary>
		public PrivilidgedUserTable()
		{	
            // Created here so UserNames is never null.
            this.m_UserNames = new Collection<string>();
		}

		/// <summary>
		/// gets a collection of username.
		/// </summary>
		public Collection<string> UserNames 
		{
			get {return this.m_UserNames;}
		}

	}
}
