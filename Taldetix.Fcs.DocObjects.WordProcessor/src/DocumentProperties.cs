/*
 * Base for document-property elements. It adds nothing of its own and passes the element type and
 * start flag straight to DestinationElement, so subclasses such as BuiltInProperties choose the
 * type.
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
	public class DocumentProperties : DestinationElement
	{
		public DocumentProperties(DocElementTypes type, [MarshalAs(UnmanagedType.U1)] bool bStart)
			: base(type, bStart)
		{
		}
	}
}
