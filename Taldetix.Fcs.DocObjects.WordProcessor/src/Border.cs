/*
 * Describes one border line: its style, pen width, spacing, colour, and a flag for table cells.
 * Values are stored without range checks. The constructor creates an empty ColorDefinition, so
 * ColorInfo is not null on a new instance, although the setter accepts null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	public class Border
	{
		[Serializable]
		public enum BorderStyle
		{
			/// <summary>
			/// NotSet is the zero member, so a new Border reports NotSet rather than None, and the
			/// two are separate states.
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

		private BorderStyle _borderLineStyle;

		/// <summary>
		/// Stored as a short, so only values from -32768 to 32767 fit. This field and Space both
		/// start at 0.
		/// </summary>
		private short _penWidth;

		private ColorDefinition _colorInfo;

		private short _space;

		private bool _noBorderOnTableCell;

		public BorderStyle BorderLineStyle
		{
			get
			{
				return _borderLineStyle;
			}
			set
			{
				_borderLineStyle = value;
			}
		}

		public short PenWidth
		{
			get
			{
				return _penWidth;
			}
			set
			{
				_penWidth = value;
			}
		}

		public ColorDefinition ColorInfo
		{
			get
			{
				return _colorInfo;
			}
			set
			{
				_colorInfo = value;
			}
		}

		public short Space
		{
			get
			{
				return _space;
			}
			set
			{
				_space = value;
			}
		}

		public bool NoBorderOnTableCell
		{
			[return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			get
			{
				return _noBorderOnTableCell;
			}
			[param: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
			set
			{
				_noBorderOnTableCell = value;
			}
		}

		public Border()
		{
			_colorInfo = new ColorDefinition();
		}
	}
}
