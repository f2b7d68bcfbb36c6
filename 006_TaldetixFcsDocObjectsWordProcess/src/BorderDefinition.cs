using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Not marked Serializable, and its Border sides are not created in the constructor, so every
	/// side starts null.
	/// </summary>
	public class BorderDefinition : IApplyable
	{
		private Border hb;

		private Border hc;

		private Border hd;

		private Border he;

		private Border hf;

		private Border hg;

		private Border hh;

		private Border hi;

		private Border hj;

		private Border hk;

		private Border hl;

		/// <summary>
		/// Empty, so copying one BorderDefinition onto another changes nothing.
		/// </summary>
		public override void Apply(IApplyable otherObject)
		{
		}

		/// <summary>
		/// Empty as well, so unset sides are never filled from defaults.
		/// </summary>
		public override void ApplyDefault(IApplyable defaultValues)
		{
		}

		/// <summary>
		/// The new instance has all eleven sides null.
		/// </summary>
		public override IApplyable Construct()
		{
			return new BorderDefinition();
		}

		public Border Top
		{
			get
			{
				return hb;
			}
			set
			{
				hb = value;
			}
		}

		public Border Bottom
		{
			get
			{
				return hc;
			}
			set
			{
				hc = value;
			}
		}

		public Border Left
		{
			get
			{
				return hd;
			}
			set
			{
				hd = value;
			}
		}

		public Border Right
		{
			get
			{
				return he;
			}
			set
			{
				he = value;
			}
		}

		public Border Box
		{
			get
			{
				return hf;
			}
			set
			{
				hf = value;
			}
		}

		public Border BorderBar
		{
			get
			{
				return hg;
			}
			set
			{
				hg = value;
			}
		}

		public Border Between
		{
			get
			{
				return hh;
			}
			set
			{
				hh = value;
			}
		}

		public Border HorizontalInside
		{
			get
			{
				return hi;
			}
			set
			{
				hi = value;
			}
		}

		public Border VerticalInside
		{
			get
			{
				return hj;
			}
			set
			{
				hj = value;
			}
		}

		public Border TopLeftToBottomRight
		{
			get
			{
				return hk;
			}
			set
			{
				hk = value;
			}
		}

		public Border TopRightToBottomLeft
		{
			get
			{
				return hl;
			}
			set
			{
				hl = value;
			}
		}
	}
}
