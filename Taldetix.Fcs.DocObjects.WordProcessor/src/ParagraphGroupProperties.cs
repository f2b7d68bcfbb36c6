namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Paragraph Group Properties
    /// </summary>
    public class ParagraphGroupProperties
    {
        /// <summary>
        /// Nothing here enforces uniqueness across groups; whoever fills the table must.
        /// </summary>
        private int m_iId;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private ParagraphProperties m_Properties;

        /// <summary>
        /// Gets or sets the unique identifier for group.
        /// </summary>
        public int Id
        {
            get
            {
                return m_iId;
            }
            set
            {
                m_iId = value;
            }
        }

        /// <summary>
        /// Gets or sets the paragraph properties for this particular "grouping"
        /// </summary>
        public ParagraphProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }
    }
}
