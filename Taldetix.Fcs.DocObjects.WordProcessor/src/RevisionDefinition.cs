namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Revision Definition.
    /// </summary>
    public class RevisionDefinition
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RevisionDefinition()
        {
        }
    }
}
