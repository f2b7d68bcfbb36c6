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
		private byte gq;

		private byte gr;

		private byte gs;

		private bool gt;

		private string gu;

		private string gv;

		private int gw;

		private int gx;

		private string gy;

		private string gz;

		private string ha;

		/// <summary>
		/// Public field, unlike the other members, which sit behind properties.
		/// </summary>
		public OptionalValue<int> ColourTableIndex;

		/// <summary>
		/// True only when all five string fields are null. Red, Green, Blue, Default, shade, tint
		/// and the table index are not considered, so a colour with only RGB bytes set still
		/// reports true.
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
				return gq;
			}
			set
			{
				gq = value;
			}
		}

		public byte Green
		{
			get
			{
				return gr;
			}
			set
			{
				gr = value;
			}
		}

		public byte Blue
		{
			get
			{
				return gs;
			}
			set
			{
				gs = value;
			}
		}

		public bool Default
		{
			[return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			get
			{
				return gt;
			}
			[param: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			set
			{
				gt = value;
			}
		}

		public string RGBColor
		{
			get
			{
				return gu;
			}
			set
			{
				gu = value;
			}
		}

		public string ThemeColor
		{
			get
			{
				return gv;
			}
			set
			{
				gv = value;
			}
		}

		public int ThemeShade
		{
			get
			{
				return gw;
			}
			set
			{
				gw = value;
			}
		}

		public int ThemeTint
		{
			get
			{
				return gx;
			}
			set
			{
				gx = value;
			}
		}

		public string ThemeName
		{
			get
			{
				return gy;
			}
			set
			{
				gy = value;
			}
		}

		public string SystemColorName
		{
			get
			{
				return gz;
			}
			set
			{
				gz = value;
			}
		}

		public string LastColor
		{
			get
			{
				return ha;
			}
			set
			{
				ha = value;
			}
		}

		/// <summary>
		/// Red, Green, Blue, Default, ThemeTint and ThemeShade are always copied. The string fields are copied
		/// only when the source's value is non-null, so nulls never erase existing values.
		/// </summary>
		public override void Apply(IApplyable otherObject)
		{
			if (otherObject is ColorDefinition colorDefinition)
			{
				Red = colorDefinition.Red;
				Green = colorDefinition.Green;
				Blue = colorDefinition.Blue;
				Default = colorDefinition.Default;
				// ColourTableIndex is not copied.
				ThemeTint = colorDefinition.ThemeTint;
				ThemeShade = colorDefinition.ThemeShade;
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

		/// <summary>
		/// Empty, so colours never take default values through this path.
		/// </summary>
		public override void ApplyDefault(IApplyable defaultValues)
		{
		}

		public override IApplyable Construct()
		{
			return new ColorDefinition();
		}
	}
}
