using System.Collections.Generic;

namespace Taldetix.Fcs.DocXReader.Packaging
{
	///Information that goes into the content types form
	/// \sa ContentTypes
	internal struct ContentTypeInfo
	{
		///The partname is the relative path to the part inside the package
		public string Name;
		/// <summary>
		/// The content type of the part in the package in a form that can be used as an Office Open XML part
		/// </summary>
		public string ContentType;
	}

	/// <summary>
	/// Lets both the package and individual parts return their related parts, optionally filtered
	/// by relationship type.
	/// </summary>
	internal interface IWithRelations
	{
		List<PartInfo> GetRelatedObjects();
		List<PartInfo> GetRelatedObjects(string relationshipType);
	}
}
