namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Path Element
	/// </summary>
	public class Path
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public Path()
		{
		}
	}
}
