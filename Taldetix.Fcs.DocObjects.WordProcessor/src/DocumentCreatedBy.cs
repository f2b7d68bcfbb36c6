using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Wrapper for the few bits of information that we'll ever store under 
	/// Word Basic's DocumentCreatedBy structure. This is typically specified
	/// automatically by Word 6 and FTF so it needs to be first element in the
	/// document text stream and before any formatting data (CharacterProperties
	/// elements).
	/// </summary>
	public class DocumentCreatedBy : ContentElement
	{
        #region Constructors

        /// <summary>
        /// Element type is fixed here; only ApplicationName varies between instances.
        /// </summary>
        public DocumentCreatedBy () : base (DocElementTypes.WPdocumentCreationApplicaitonInformation)
		{
		}

		#endregion
		#region Properties
		/// <summary>
		/// Null when the creating application is not known.
		/// </summary>
		public string ApplicationName { get; set; }

		#endregion
	}
}
