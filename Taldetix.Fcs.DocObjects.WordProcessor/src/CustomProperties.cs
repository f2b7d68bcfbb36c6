namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// List of custom properties
	/// </summary>
	public class CustomProperties : DocumentProperties
	{
		#region Public Interface

		/// <summary>
		/// Forwards bStart to the base class and fixes the element type as OtherProperties, so
		/// custom properties share the general document property handling.
		/// </summary>
		public CustomProperties(bool bStart) : base (Taldetix.Fcs.Base.DocElementTypes.WPcustomProperties, bStart)
		{
		}

		#endregion
	}
}
