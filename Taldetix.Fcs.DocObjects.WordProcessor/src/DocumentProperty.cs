using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Describes some document property in great detail.
	/// </summary>
	public class DocumentProperty : ContentElement
	{
        #region Constructors

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public DocumentProperty () : base (DocElementTypes.WPdocumentProperty)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// The name of the property as specified when using SetProperty macro 
        /// command e.g. test = "text".
        /// </summary>
        public string Name { get; set; }
		/// <summary>
		/// The type of the property when used with the ThisDocument, 
		/// CustomDocumentProperties or BuiltInDocumentProperties macro commands.
		/// </summary>
		public PropertyValueTypes Type { get; set; }
		/// <summary>
		/// The value the property is set to when a match is found.
		/// </summary>
		public object Value { get; set; }
		/// <summary>
		/// When true, Value is taken from the bookmark the property links to, not stored directly.
		/// </summary>
		[field: MarshalAs(UnmanagedType.U1)]
		public bool IsLinkToBookmark { get; set; }

		#endregion
		#region Enumerations

		/// <summary>
		/// Enumeration of all possible property value types.
		/// </summary>
		public enum PropertyValueTypes
		{
			/// <summary>
			/// The numbers are fixed codes, so the gaps are intended; do not renumber them.
			/// </summary>
			None = 0,
			Integer = 3,
			RealNumber = 5,
			Date = 7,
			/// <summary>
			/// Shown to users as Yes or No.
			/// </summary>
			Boolean = 11, // Yes, No
			Text = 30
		}

        #endregion
	}
}
