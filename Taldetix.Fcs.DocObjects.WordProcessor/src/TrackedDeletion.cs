using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Defines the data comprising a tracked deletion.
	/// </summary>
	public class TrackedDeletion : DestinationElement
	{
		/// <summary>
		/// The tracked deletion revision author.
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
		public TrackedDeletion (bool bStart)
			: base ( DocElementTypes.WPtrackedDeletion, bStart )
		{
		}
	
		/// <summary>
		/// Accessor for the  member variable <see cref="m_RevisionAuthor"/>.
		/// </summary>
		public int RevisionAuthor
		{
			// Holds a number rather than a name, so it has to be matched against a separate list
			// of authors.
			get { return m_RevisionAuthor; }
			set { m_RevisionAuthor = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_ChangeTime"/>.
		/// </summary>
		public DateTime ChangeTime
		{
			// Defaults to DateTime.MinValue when no time has been set, so treat that value as
			// having no time.
			get { return m_ChangeTime; }
			set { m_ChangeTime = value; }
		}
	}
}
