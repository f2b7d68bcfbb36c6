/*
 * A named bookmark marker placed in the content as a WPbookmark element. IsStart distinguishes the
 * opening marker from the closing one. This class does not link the two markers, and Name starts
 * null.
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
	public class Bookmark : ContentElement
	{
		private string _name;

		private bool _isStart;

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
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

		public Bookmark()
			: base(DocElementTypes.WPbookmark)
		{
		}
	}
}
