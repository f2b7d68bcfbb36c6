using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents an array of property data.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=16)]
	public class PropertyData
	{
		/// <summary>
		/// Explicit layout puts the int at bytes 0 to 3; the bool starts at byte 4, so the two
		/// fields do not overlap.
		/// </summary>
		[FieldOffset(0)]
		public int iData;
		[FieldOffset(4)]
		public bool bData;

		public PropertyData()
		{
		}

	}
}
