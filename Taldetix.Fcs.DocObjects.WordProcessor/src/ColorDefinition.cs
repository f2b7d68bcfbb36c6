/*
 * Describes a colour in several alternative forms at once: RGB bytes, an RGB string, a theme
 * colour with shade and tint, a theme name, a system colour name, a last-colour string, and an
 * optional colour-table index. Apply merges another definition into this one. IsAllDefaults
 * reports whether any of the string forms has been set. A new instance has every byte and int at
 * 0, Default false, and every string null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	[Serializable]
	public class ColorDefinition : IApplyable
	{
		private byte _red;

		private byte _green;

		private byte _blue;

		private bool _default;

		private string _rgbColor;

		private string _themeColor;

		private int _themeShade;

		private int _themeTint;

		private string _themeName;

		private string _systemColorName;

		private string _lastColor;

		public OptionalValue<int> ColourTableIndex;

		/// <summary>
		/// Only the five string properties are tested, and the bytes, Default, shade, tint and
		/// ColourTableIndex are ignored. For example, Red 255 with every string null still returns
		/// true.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
		public bool IsAllDefaults()
		{
			if (RGBColor == null && ThemeColor == null && ThemeName == null && SystemColorName == null && LastColor == null)
			{
				return true;
			}
			return false;
		}

		public byte Red
		{
			get
			{
				return _red;
			}
			set
			{
				_red = value;
			}
		}

		public byte Green
		{
			get
			{
				return _green;
			}
			set
			{
				_green = value;
			}
		}

		public byte Blue
		{
			get
			{
				return _blue;
			}
			set
			{
				_blue = value;
			}
		}

		public bool Default
		{
			[return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			get
			{
				return _default;
			}
			[param: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			set
			{
				_default = value;
			}
		}

		public string RGBColor
		{
			get
			{
				return _rgbColor;
			}
			set
			{
				_rgbColor = value;
			}
		}

		public string ThemeColor
		{
			get
			{
				return _themeColor;
			}
			set
			{
				_themeColor = value;
			}
		}

		public int ThemeShade
		{
			get
			{
				return _themeShade;
			}
			set
			{
				_themeShade = value;
			}
		}

		public int ThemeTint
		{
			get
			{
				return _themeTint;
			}
			set
			{
				_themeTint = value;
			}
		}

		public string ThemeName
		{
			get
			{
				return _themeName;
			}
			set
			{
				_themeName = value;
			}
		}

		public string SystemColorName
		{
			get
			{
				return _systemColorName;
			}
			set
			{
				_systemColorName = value;
			}
		}

		public string LastColor
		{
			get
			{
				return _lastColor;
			}
			set
			{
				_lastColor = value;
			}
		}

		/// <summary>
		/// Red, Green, Blue, Default, ThemeTint and ThemeShade are always copied. The string fields are copied
		/// only when the source's value is non-null, so nulls never erase existing values.
		/// </summary>
		public override void Apply(IApplyable otherObject)
		{
			// A null argument, or one of another type, is ignored.
			if (otherObject is ColorDefinition colorDefinition)
			{
				Red = colorDefinition.Red;
				Green = colorDefinition.Green;
				Blue = colorDefinition.Blue;
				Default = colorDefinition.Default;
				// ColourTableIndex is not copied.
				ThemeTint = colorDefinition.ThemeTint;
				ThemeShade = colorDefinition.ThemeShade;
				// Suppose this instance has RGBColor set, and the source has RGBColor null but
				// ThemeColor set. The result keeps its own RGBColor and gains the source's
				// ThemeColor, so both forms can end up set together.
				if (colorDefinition.RGBColor != null)
				{
					RGBColor = colorDefinition.RGBColor;
				}
				if (colorDefinition.ThemeColor != null)
				{
					ThemeColor = colorDefinition.ThemeColor;
				}
				if (colorDefinition.ThemeName != null)
				{
					ThemeName = colorDefinition.ThemeName;
				}
				if (colorDefinition.SystemColorName != null)
				{
					SystemColorName = colorDefinition.SystemColorName;
				}
				if (colorDefinition.LastColor != null)
				{
					LastColor = colorDefinition.LastColor;
				}
			}
		}

		public override void ApplyDefault(IApplyable defaultValues)
		{
		}

		public override IApplyable Construct()
		{
			return new ColorDefinition();
		}
	}
}
