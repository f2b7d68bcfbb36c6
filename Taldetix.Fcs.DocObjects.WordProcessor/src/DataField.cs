using System.Collections.ObjectModel;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Binary data following a field
	/// </summary>
	public class DataField : DestinationElement
	{
		#region Public Interface

		public DataField(bool bStart) : base (DocElementTypes.WPdataField,bStart)
		{
 			// The collection is created here, so Data is never null and starts empty.
 			m_Data = new Collection<byte>();
		}

		/// <summary>
		/// Binary data
		/// </summary>
		public Collection<byte>  Data
		{
			// The getter returns the same collection every time. There is no setter, so callers
			// add or clear bytes on this instance in place.
			get { return m_Data;}
		}

		#endregion

		#region Private Members
		Collection<byte>  m_Data;
		#endregion
	}
}
