using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Defines the general data for a text box.
	/// </summary>
	public class TextBoxContent : ModifierElement
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
		/// <param name="bStart">Indicates if this is a start element.</param>
		public TextBoxContent (bool bStart)
			: base ( DocElementTypes.WPtextBox, bStart )
		{
		}
	}
}
