using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Defines the data comprising a tracked insertion.
	/// </summary>
	public class TrackedInsertion : ModifierElement
	{
		/// <summary>
		/// The tracked insertion revision author.
		/// </summary>
		private	int			m_RevisionAuthor;

		/// <summary>
		/// The revision time.
		/// </summary>
		private DateTime	m_ChangeTime;
						
		/// <summary>
		/// The default constructor.
		/// </summary>
		/// <param name="bStart">Indicates if this is a start element.</param>
		public TrackedInsertion (bool bStart)
			: base ( DocElementTypes.WPtrackedInsertion, bStart)
		{
		}
	
		/// <summary>
		/// Accessor for the  member variable <see cref="m_RevisionAuthor"/>.
		/// </summary>
		public int RevisionAuthor
		{
			// A numeric index for the author, not a name; it is stored the same way as on
			// deletions.
			get { return m_RevisionAuthor; }
			set
			{
				m_RevisionAuthor = value;
			}
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_ChangeTime"/>.
		/// </summary>
		public DateTime ChangeTime
		{
			// Holds DateTime.MinValue if the revision carried no time.
			get { return m_ChangeTime; }
			set { m_ChangeTime = value; }
		}
	}
}
