using System.Collections.Generic;

using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents a style sheet within a document. 
	/// </summary>
	public class StyleSheet : ContentElement
	{
		#region Private fields
		private DocumentDefaults doc_defaults;
		/// <summary>
		/// Stays null until assigned; a style sheet without restrictions has none.
		/// </summary>
		private StyleRestrictions restrictions;
		/// <summary>
		/// Keyed by style ID with the default comparer, so lookups are case-sensitive, and adding
		/// an ID that already exists throws.
		/// </summary>
		private Dictionary<string, Style> m_Styles;
        /// <summary>
        /// Kept apart from Styles, so one ID can appear in both dictionaries.
        /// </summary>
        private Dictionary<string, LatentStyle> m_LatentStyles;
		#endregion

		/// <summary>
		/// Constructs a StyleSheet object.
		/// </summary>
		public StyleSheet() : base(DocElementTypes.WPstyleSheet)
        {
            // Both dictionaries are created here and exposed without setters, so they are never
            // null.
            this.m_Styles = new Dictionary<string, Style>();
            this.m_LatentStyles = new Dictionary<string, LatentStyle>();
        }

		#region Properties
		/// <summary>
		/// Gets or sets the default document settings.
		/// </summary>
		/// <value>A <see cref="DocumentDefaults"/> representing the document defaults.</value>
		public DocumentDefaults DocumentDefaults
		{
			get { return this.doc_defaults; }
			set { this.doc_defaults = value; }
		}

		/// <summary>
		/// Gets a collection of style definitions in this document. 
		/// </summary>
		/// <value>A dictionary linking style IDs with matching style objects.</value>
		public Dictionary<string, Style> Styles
		{
			get { return this.m_Styles; }
		}

		/// <summary>
		/// Gets a collection of latent style definitions, 
		/// which allows for preconfiguration of a set of styles. 
		/// </summary>
		/// <value>A dictionary linking style IDs with matching latent style objects.</value>
		public Dictionary<string, LatentStyle> LatentStyles
		{
			get { return this.m_LatentStyles; }
		}

		/// <summary>
		/// Gets or sets the restrictions applied to style changing in this document.
		/// </summary>
		/// <value>A <see cref="StyleRestrictions">StyleRestrictions</see> object containing
		/// properties restricting changes in styles.</value>
		public StyleRestrictions Restrictions
		{
			get { return this.restrictions; }
			set { this.restrictions = value; }
		}
		#endregion
	}
}
