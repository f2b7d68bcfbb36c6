using System;
using System.IO;

namespace Taldetix.Fcs.DocXReader.Packaging
{
	/// <summary>
	/// A relationship target; its Target is resolved against the folder of RelatedTo to get the
	/// part's path inside the zip.
	/// </summary>
	internal class PartInfo : IWithRelations
	{
		public PartInfo(OPCPackage containingPackage)
		{
			m_containingPackage = containingPackage;
			// A part starts with an empty relationship list, so GetRelatedObjects never returns
			// null.
			m_relationships = new Relationships();
		}
		
		public PartInfo(OPCPackage containingPackage, PartInfo templatePartInfo)
		{
			this.Id = templatePartInfo.Id;
			this.Type = templatePartInfo.Type;
			this.Target = templatePartInfo.Target;
			this.External = templatePartInfo.External;
			this.RelatedTo = templatePartInfo.RelatedTo;


			m_containingPackage = containingPackage;
			// Only the relationship fields are copied; relationships of the template are not
			// carried over.
			m_relationships = new Relationships();
		}

		public string Id;

		public string Type;

		public string Target;

		public string RelatedTo;

		/// <summary>
		/// Marks the part as an external part, when true the part doesn't have content and target
		/// is actually a URI
		/// </summary>
		public bool External;

		public System.IO.Stream GetContent()
		{
			return m_containingPackage.GetPartContent( this ); 
		}

		/// <summary>
		/// Returns the content type of the part while honoring Package Overrides and Defaults 
		/// </summary>
		/// <returns></returns>
		public string GetContentType()
		{
			string s = GetOverrideContentType();

			// An override wins over an extension default, and an empty string means that no
			// override exists.
			if (!string.IsNullOrEmpty(s))
			{
				return s;
			}

			return GetDefaultType();
		}

		internal bool ContentTypeOverriden()
		{
			return !string.IsNullOrEmpty( GetOverrideContentType() );
		}

		/// <summary>
		/// Return the content type  stored as an override in "[Content_Types].xml"
		/// If no override is defined - returns empty string - may return other package defaults
		/// </summary>
		/// <returns></returns>
		private string GetOverrideContentType()
		{
			// The dictionary file uses the "/" to track the "root"
			string s ="/"+ AbsolutePath();

			foreach ( ContentTypeInfo info in m_containingPackage.GetContentTypes() )
			{
				// Part names are compared case-insensitively.
				if ( string.Compare( info.Name, s , true ) == 0 )
				{
					return info.ContentType;
				}
			}

			return "";
		}

		private string GetDefaultType()
		{
			// The dictionary file uses the "."
			string s = Path.GetExtension( "/" + AbsolutePath() );

			foreach ( DefaultInfo info in m_containingPackage.GetDefaultTypes() )
			{
				// Extensions are stored without the dot, but a stored value that includes the dot
				// also matches.
				if ( string.Compare( info.Extension , s , true ) == 0)
				{
					return info.ContentType;
				}
				else if ( string.Compare("." + info.Extension , s , true ) == 0)
				{
					return info.ContentType;
				}
			}

			return "";
		}

		public string AbsolutePath()
		{
			// Relationships of the root part have their targets taken as absolute paths.
			if ( RelatedTo == "" )
			{
				return OPCPackage.RemoveLeadingSlash( Target );
			}
			else
			{
				return OPCPackage.RemoveLeadingSlash( OPCPackage.BuildPath( OPCPackage.GetFolderPart( RelatedTo ) , Target) );
			}
				
			
		}

		public System.Collections.Generic.List<PartInfo> GetRelatedObjects()
		{
			return m_relationships.FindParts ( null ); 
		}

		public System.Collections.Generic.List<PartInfo> GetRelatedObjects(string relationshipType)
		{
			return m_relationships.FindParts ( relationshipType ); 
		}

		public System.IO.Stream GetRelationshipXML()
		{
			if ( m_relationships.Items.Count == 0 )
			{
				return null;
			}

			return m_relationships.Write(); 
		}

		public void LoadRelationships(System.IO.Stream str)
		{
			m_relationships = new Relationships( m_containingPackage , str , AbsolutePath() );
		}


		public void AddRelatedItem(PartInfo partInfo)
		{
			m_relationships.Add ( partInfo );
		}

		public PartInfo GetRelatedObjectById( string Id)
		{
			foreach (PartInfo info in GetRelatedObjects() )
			{
				if (string.Compare( info.Id , Id , true) == 0)
				{
					return info;
				}
			}

			return null;
		}

		/// <summary>
		/// Given a comma seperated list of content types - return the first kind of object
		/// that contains that object - useful when there are Transitional, Strict ... content types
		/// </summary>
		/// <param name="contentType"></param>
		/// <returns></returns>
		public PartInfo GetRelatedPartByContentType(string contentType)
		{
			// Types are tried in list order, so an earlier type wins even if a later one matches
			// an earlier relationship.
			foreach (string onetype in contentType.Split(','))
			{
				foreach (PartInfo info in GetRelatedObjects() )
				{
					if ( info.GetContentType() == onetype )
					{
						return info;
					}
				}
			}

			return null;
		}


		OPCPackage m_containingPackage;

		private Relationships m_relationships;
	}
}
