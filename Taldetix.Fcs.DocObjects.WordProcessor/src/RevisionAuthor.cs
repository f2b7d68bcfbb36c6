using System;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Revision Author
    /// </summary>
    public class RevisionAuthor
    {
        /// <summary>
        /// Null until set.
        /// </summary>
        private string m_sAuthor;
        /// <summary>
        /// Links to an earlier author, forming a chain. Nothing here stops a cycle, so walking the
        /// chain needs its own guard.
        /// </summary>
        private RevisionAuthor m_PreviousRevision;
        /// <summary>
        /// Defaults to DateTime.MinValue when no time is recorded.
        /// </summary>
        private DateTime m_PreviousRevisionTime;

        /// <summary>
        /// Gets or sets the author name.
        /// </summary>
        public string Author
        {
            get { return m_sAuthor; }
            set { m_sAuthor = value; }
        }


        /// <summary>
        /// Gets or sets a reference to the previous revison author.
        /// </summary>
        public RevisionAuthor PreviousRevision
        {
            get { return m_PreviousRevision; }
            set { m_PreviousRevision = value; }
        }

        /// <summary>
        /// Gets or sets the time the author made this revision
        /// </summary>
        public DateTime PreviousRevisionTime
        {
            get { return m_PreviousRevisionTime; }
            set { m_PreviousRevisionTime = value; }
        }
    }
}
