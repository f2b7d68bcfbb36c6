using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Move To Range Start
	/// </summary>
	public class MoveToRangeStart : Fcs.Base.ContentElement
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MoveToRangeStart() 
            : base(DocElementTypes.WPmoveToRangeStart)
		{
		}
	}
}
