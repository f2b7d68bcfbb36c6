/*
 * Marks a point in the content that refers to an annotation by its integer Id. IsStart tells
 * whether this is the opening mark or the closing mark. Neither value is checked, and they default
 * to 0 and false.
 */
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
	public class AnnotationReference : ContentElement
	{
		private int _id;

		private bool _isStart;

		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public bool IsStart
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return _isStart;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				_isStart = value;
			}
		}

		public AnnotationReference()
			: base(DocElementTypes.WPannotationReference)
		{
		}
	}
}
