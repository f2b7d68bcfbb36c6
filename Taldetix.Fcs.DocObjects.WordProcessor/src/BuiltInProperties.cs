/*
 * A document-properties element fixed to the WPbuiltInProperties type. The class stores no
 * property values itself. BuiltInPropertyNames only enumerates 22 names, numbered in declaration
 * order starting from 0 at Title.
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
	public class BuiltInProperties : DocumentProperties
	{
		[Serializable]
		public enum BuiltInPropertyNames
		{
			Title,
			Subject,
			Author,
			Manager,
			Company,
			Operator,
			Category,
			Keywords,
			Comment,
			DocumentComment,
			HyperlinkBase,
			CreationTime,
			RevisionTime,
			PrintTime,
			BackupTime,
			EditingMinutes,
			NumberOfPages,
			NumberOfWords,
			NumberOfCharacters,
			VersionNumber,
			InternalVersionNumber,
			InternalIdNumber
		}

		/// <summary>
		/// The start flag passes unchanged to DocumentProperties.
		/// </summary>
		public BuiltInProperties([MarshalAs(UnmanagedType.U1)] bool bStart)
			: base(DocElementTypes.WPbuiltInProperties, bStart)
		{
		}
	}
}
