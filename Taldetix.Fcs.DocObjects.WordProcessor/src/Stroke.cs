namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents a border around a shape.
	/// </summary>
	public class Stroke
	{

        /// <summary>
        /// Constructs a <b>Stroke</b> object.
        /// </summary>
        public Stroke() { }
	}
}
