using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Describes key-value pair with any arbitrary data which app want wants to 
	/// associates with document. Uses include holding information about what FTF 
	/// has done as part of convert/transmit/process (can be cleared at end of 
	/// process), etc.
	/// </summary>
	public class DocumentVariable : ContentElement
	{
        #region Constructors

        /// <summary>
        /// Name and Value both start null; an empty string is a different value from null.
        /// </summary>
        public DocumentVariable () : base (DocElementTypes.WPdocumentVariable)
		{
		}

        #endregion
        #region Properties

        /// <summary>
        /// Name of variable (case sensitive).
        /// </summary>
        public string Name { get; set; }
		/// <summary>
		/// Value of this variable. Arbitrary text, e.g. word socket addresses, or 
		/// "yes"/"no" for flags.
		/// </summary>
		public string Value { get; set; }

        #endregion

    }
}
