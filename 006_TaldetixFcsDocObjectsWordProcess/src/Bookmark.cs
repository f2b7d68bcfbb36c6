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
		private string gj;

		private bool gk;

		/// <summary>
		/// No uniqueness or null check is made on the name.
		/// </summary>
		public string Name
		{
			get
			{
				return gj;
			}
			set
			{
				gj = value;
			}
		}

		/// <summary>
		/// Start and end markers are separate Bookmark objects linked only by matching Name.
		/// </summary>
		public bool IsStart
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return gk;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				gk = value;
			}
		}

		public Bookmark()
			: base(DocElementTypes.WPbookmark)
		{
		}
	}
}
