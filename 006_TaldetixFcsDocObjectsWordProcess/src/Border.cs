using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Not marked Serializable, unlike ColorDefinition, which it holds.
	/// </summary>
	public class Border
	{
		[Serializable]
		public enum BorderStyle
		{
			/// <summary>
			/// NotSet comes first, so a new Border has NotSet, which is distinct from an explicit
			/// None.
			/// </summary>
			NotSet,
			None,
			SingleThickness,
			DoubleThickness,
			Shadowed,
			Double,
			Dotted,
			Dashed,
			Hairline,
			Inset,
			SmallDashed,
			DotDashed,
			DotDotDashed,
			DashDotStroked,
			Outset,
			Triple,
			SmallThickThin,
			SmallThinThick,
			SmallThinThickThin,
			MediumThickThin,
			MediumThinThick,
			MediumThinThickThin,
			LargeThickThin,
			LargeThinThick,
			LargeThinThickThin,
			Wavy,
			DoubleWavy,
			Striped,
			Embossed,
			Engraved,
			Frame
		}

		private BorderStyle gl;

		/// <summary>
		/// Width and spacing are raw shorts with no range check.
		/// </summary>
		private short gm;

		private ColorDefinition gn;

		private short go;

		private bool gp;

		public BorderStyle BorderLineStyle
		{
			get
			{
				return gl;
			}
			set
			{
				gl = value;
			}
		}

		public short PenWidth
		{
			get
			{
				return gm;
			}
			set
			{
				gm = value;
			}
		}

		public ColorDefinition ColorInfo
		{
			get
			{
				return gn;
			}
			set
			{
				gn = value;
			}
		}

		public short Space
		{
			get
			{
				return go;
			}
			set
			{
				go = value;
			}
		}

		public bool NoBorderOnTableCell
		{
			[return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			get
			{
				return gp;
			}
			[param: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			set
			{
				gp = value;
			}
		}

		/// <summary>
		/// ColorInfo starts as a fresh ColorDefinition rather than null, so callers can set colour
		/// parts without allocating one.
		/// </summary>
		public Border()
		{
			gn = new ColorDefinition();
		}
	}
}
