/*
 * Marker element tagged WPfieldResult with no state of its own; the start flag goes straight to
 * ModifierElement.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FieldResult.
	/// </summary>
	public class FieldResult : ModifierElement
	{
		public FieldResult([MarshalAs(UnmanagedType.U1)] bool bStart)
			:base(DocElementTypes.WPfieldResult, bStart)
		{
		}
	}
}
