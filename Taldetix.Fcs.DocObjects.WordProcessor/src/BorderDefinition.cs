/*
 * Groups eleven Border slots: the four edges, the box, the bar, the between line, the horizontal
 * and vertical inside lines, and the two diagonals. The class creates none of these, so each
 * property returns null until a caller assigns it, and Construct returns an instance with all
 * eleven slots null. The properties hand out the stored Border reference itself rather than a
 * copy.
 */
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	public class BorderDefinition : IApplyable
	{
		/// <summary>
		/// If one Border is assigned to several slots, they all share that object, so editing it
		/// through Top also changes it for every other slot that holds it.
		/// </summary>
		private Border _top;

		private Border _bottom;

		private Border _left;

		private Border _right;

		private Border _box;

		private Border _borderBar;

		private Border _between;

		private Border _horizontalInside;

		private Border _verticalInside;

		private Border _topLeftToBottomRight;

		private Border _topRightToBottomLeft;

		public override void Apply(IApplyable otherObject)
		{
		}

		public override void ApplyDefault(IApplyable defaultValues)
		{
		}

		public override IApplyable Construct()
		{
			return new BorderDefinition();
		}

		public Border Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
			}
		}

		public Border Bottom
		{
			get
			{
				return _bottom;
			}
			set
			{
				_bottom = value;
			}
		}

		public Border Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}

		public Border Right
		{
			get
			{
				return _right;
			}
			set
			{
				_right = value;
			}
		}

		public Border Box
		{
			get
			{
				return _box;
			}
			set
			{
				_box = value;
			}
		}

		public Border BorderBar
		{
			get
			{
				return _borderBar;
			}
			set
			{
				_borderBar = value;
			}
		}

		public Border Between
		{
			get
			{
				return _between;
			}
			set
			{
				_between = value;
			}
		}

		public Border HorizontalInside
		{
			get
			{
				return _horizontalInside;
			}
			set
			{
				_horizontalInside = value;
			}
		}

		public Border VerticalInside
		{
			get
			{
				return _verticalInside;
			}
			set
			{
				_verticalInside = value;
			}
		}

		public Border TopLeftToBottomRight
		{
			get
			{
				return _topLeftToBottomRight;
			}
			set
			{
				_topLeftToBottomRight = value;
			}
		}

		public Border TopRightToBottomLeft
		{
			get
			{
				return _topRightToBottomLeft;
			}
			set
			{
				_topRightToBottomLeft = value;
			}
		}
	}
}
