namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents a tab character.
	/// </summary>
    public class TabCharacter : TextContent
    {
        /// <summary>
        /// Constructs a <b>TabCharacter</b> object.
        /// </summary>
        public TabCharacter() : base("\t") { }
    }
}
