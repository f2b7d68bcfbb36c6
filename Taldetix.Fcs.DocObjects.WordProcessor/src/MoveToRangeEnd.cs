using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Move To Range End
	/// </summary>
	public class MoveToRangeEnd : Fcs.Base.ContentElement
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MoveToRangeEnd() 
            : base(DocElementTypes.WPmoveToRangeEnd)
		{
		}
	}
}
