using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Defines a revision in the document for the character formatting.
	/// </summary>
	public class TrackedFormattingChange : ModifierElement
	{
        /// <summary>
        /// The tracked formatting change revision author.
        /// </summary>
        private int m_RevisionAuthor;

        /// <summary>
        /// The revision time.
        /// </summary>
        private DateTime m_ChangeTime;

		/// <summary>
		/// The old char formatting.
		/// </summary>
		private CharacterFormatting		m_OldFormatting;
		
		/// <summary>
		/// The default constructor.
		/// </summary>
		/// <param name="bStart">Indicates if this is a start element.</param>
		public TrackedFormattingChange (bool bStart)
			: base ( DocElementTypes.WPtrackedFormattingChange, bStart )
		{
		}
	
		/// <summary>
		/// Accessor for the  member variable <see cref="m_RevisionAuthor"/>.
		/// </summary>
		public int RevisionAuthor
		{
			// A numeric index for the author, kept in the same form as on insertions and
			// deletions.
			get { return m_RevisionAuthor; }
			set { m_RevisionAuthor = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_ChangeTime"/>.
		/// </summary>
		public DateTime ChangeTime
		{
			// Holds DateTime.MinValue until it is assigned.
			get { return m_ChangeTime; }
			set { m_ChangeTime = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_OldFormatting"/>.
		/// </summary>
		public CharacterFormatting OldFormatting
		{
			// The character formatting as it stood before this revision; the current formatting is
			// held elsewhere, and this stays null until set.
			get { return m_OldFormatting; }
			set { m_OldFormatting = value; }
		}
	}
}
