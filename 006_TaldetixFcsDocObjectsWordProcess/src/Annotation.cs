using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	[Serializable]
	public class Annotation : DestinationElement
	{
		private string ga;

		private string gb;

		private string gc;

		private string gd;

		private ValueType ge;

		private int gf;

		private Picture gg;

		public string Id
		{
			get
			{
				return ga;
			}
			set
			{
				ga = value;
			}
		}

		public string Author
		{
			get
			{
				return gb;
			}
			set
			{
				gb = value;
			}
		}

		public string ParentAnnotationId
		{
			get
			{
				return gc;
			}
			set
			{
				gc = value;
			}
		}

		public string Initials
		{
			get
			{
				return gd;
			}
			set
			{
				gd = value;
			}
		}

		/// <summary>
		/// Held as ValueType, so any boxed value type can be stored. Callers must cast it back to
		/// the type they stored.
		/// </summary>
		public ValueType Time
		{
			get
			{
				return ge;
			}
			set
			{
				ge = value;
			}
		}

		/// <summary>
		/// Plain int, distinct from the string Id. No link between the two is enforced here.
		/// </summary>
		public int ReferenceId
		{
			get
			{
				return gf;
			}
			set
			{
				gf = value;
			}
		}

		public Picture AnnotationIcon
		{
			get
			{
				return gg;
			}
			set
			{
				gg = value;
			}
		}

		/// <summary>
		/// bStart is passed to DestinationElement along with the Annotation element type.
		/// </summary>
		public Annotation([MarshalAs(UnmanagedType.U1)] bool bStart)
			: base(DocElementTypes.WPannotation, bStart)
		{
		}
	}
}
