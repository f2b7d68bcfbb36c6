namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Defines the data comprising a font definition, includes fonts for
	/// different language types.
	/// </summary>
	public class ThemeFontDefinition
	{
		/// <summary>
		/// The name of the defined font theme. Used for ascii chars and
		/// high ansi chars.
		/// </summary>
		private string m_HAnsiTheme;

		/// <summary>
		/// The name of the defined font theme. Used for East Asain language
		/// chars.
		/// </summary>
		private string m_EastAsiaTheme;

		/// <summary>
		/// The name of the defined font theme. Used for complex script languages.
		/// </summary>
		private string m_BidiTheme;

		/// <summary>
		/// Accessor for the  member variable <see cref="m_HAnsiTheme"/>.
		/// </summary>
		public string HAnsiTheme
		{
			// Null until it is set; an unset slot leaves the theme font for that script undefined.
			get { return m_HAnsiTheme; }
			set { m_HAnsiTheme = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_EastAsiaTheme"/>.
		/// </summary>
		public string EastAsiaTheme
		{
			// Chosen for East Asian characters, separately from the ASCII and high ANSI slot.
			get { return m_EastAsiaTheme; }
			set { m_EastAsiaTheme = value; }
		}

		/// <summary>
		/// Accessor for the  member variable <see cref="m_BidiTheme"/>.
		/// </summary>
		public string BidiTheme
		{
			// Chosen for complex script text, which can differ from the font used for Latin text.
			get { return m_BidiTheme; }
			set { m_BidiTheme = value; }
		}

	}
}
