using System.Collections.Generic;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Defines the master referencable themed values in the document.
	/// </summary>
	public class ThemeTable : ContentElement
	{
		/// <summary>
		/// The table of colors defintitions
		/// </summary>
		List<ColorDefinition>				m_Colors;

		/// <summary>
		/// The names of the major headings fonts used throughout the document.
		/// </summary>
		private ThemeFontDefinition			m_MajorThemeFontDefinition;

		/// <summary>
		/// The names of the minor fonts used throughout the document.
		/// </summary>
		private ThemeFontDefinition			m_MinorThemeFontDefinition;
	
		/// <summary>
		/// The default constructor.
		/// </summary>
		public ThemeTable ()
			: base ( DocElementTypes.WPthemeTable )

		{
			// Created at construction so that Colors is never null and callers can add to it
			// straight away.
			m_Colors = new List<ColorDefinition>();
		}
	
		/// <summary>
		/// Accessor for the  member variable <see cref="m_Colors"/>.
		/// </summary>
		public List<ColorDefinition> Colors
		{
			// No setter is provided: callers change the list in place, and every holder of this
			// table shares that one list.
			get { return m_Colors; }
		}
					
		/// <summary>
		/// Accessor for the  member variable <see cref="m_MajorThemeFontDefinition"/>.
		/// </summary>
		public ThemeFontDefinition MajorThemeFontDefinition
		{
			// Major fonts serve headings; null until assigned, so check before reading its theme
			// names.
			get { return m_MajorThemeFontDefinition; }
			set { m_MajorThemeFontDefinition = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_MinorThemeFontDefinition"/>.
		/// </summary>
		public ThemeFontDefinition MinorThemeFontDefinition
		{
			// Minor fonts serve body text; null until assigned, just like the major definition.
			get { return m_MinorThemeFontDefinition; }
			set { m_MinorThemeFontDefinition = value; }
		}
	}
}
