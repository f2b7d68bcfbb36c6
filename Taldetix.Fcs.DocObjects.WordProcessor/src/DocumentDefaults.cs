namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// This is used to specify the default font details for the majority of any 
	/// given document. Elements within this special document are intended 
	/// to be used internal to Word and, secondarily, WordBasic macros.
	/// 
	/// Also: scaling of document for printing, and formatting default tab stops,
	/// default fonts etc.
	/// </summary>
	public class DocumentDefaults
	{
        #region Constructors

        /// <summary>
        /// Nothing is set up here, so FCSFormatting stays null until a caller assigns it.
        /// </summary>
        public DocumentDefaults ()
        {
        }

        #endregion
		#region Properties
		/// <summary>
		/// A null value means the document carries no defaults of its own.
		/// </summary>
		public FCSFormatting FCSFormatting { get; set; }		
		#endregion
	}
}
