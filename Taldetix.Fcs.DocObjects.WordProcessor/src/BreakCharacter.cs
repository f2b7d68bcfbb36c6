/*
 * Text content holding a single break character, a line break by default, which the Make methods
 * swap for a page break, a column break or a line break.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	[Serializable]
	public class BreakCharacter : TextContent
	{
		public BreakCharacter()
			: base("\r")
		{
		}

		/// <summary>
		/// Each call replaces Content outright, so the last Make call wins.
		/// </summary>
		public void MakePageBreak()
		{
			Content = new string('\uEA0C', 1);
		}

		public void MakeColumnBreak()
		{
			Content = new string('\uEA0D', 1);
		}

		public void MakeLineBreak()
		{
			Content = "\r";
		}
	}
}
