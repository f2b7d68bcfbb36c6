using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

namespace Taldetix.Fcs.DocXReader.Packaging
{
	/// <summary>
	/// A zip package opened either for reading or for writing, depending on the constructor; parts
	/// are keyed by absolute path without a leading slash.
	/// </summary>
	internal class OPCPackage : IDisposable, IWithRelations
	{
		public OPCPackage(Stream s)
		{
			if ( s == null )
			{
				// Both constructors require a stream, which the package then owns and closes in
				// Dispose.
				throw new ArgumentNullException();
			}
			else
			{
				// Read existing package
				m_bForWriting = false;
				m_stream = s;
				Initialize();
			}
		}

		/// <summary>
		/// Create a new package for adding content and relations to
		/// </summary>
		/// <param name="s"></param>
		public OPCPackage(Stream s, List<DefaultInfo> defaults)
		{
			if ( s == null )
			{
				throw new ArgumentNullException();
			}
			else
			{
				// Create package for writing
				m_bForWriting = true;
				m_stream = s;
				// Initialize must run first, because it creates the content-type map that the
				// defaults are assigned to.
				Initialize();

				// Add default types - these are always passed into the constructor
				m_contentTypes.Defaults = defaults;
			}
		}

		public List<ContentTypeInfo> GetContentTypes()
		{
			return m_contentTypes.Items;
		}

		public List<DefaultInfo> GetDefaultTypes()
		{
			return m_contentTypes.Defaults;
		}


		public Stream GetPartContent(PartInfo part)
		{
			string sPhysicalName = part.AbsolutePath();

			return GetPartContent(sPhysicalName);
		}

		private bool ContentIsInternalType(string relationshipType)
		{
			// Urgh just one special case
			if ( relationshipType.CompareTo( "http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink" ) == 0 )
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public void AddContent(PartInfo rel, Stream sourceStream)
		{
			// Determine where to attach the part
			PartInfo relatedTo = GetPart( rel.RelatedTo );

			// Clone - this is because our filters expect us to use the original relationship info
			// in writing the data to the outgoing package
			PartInfo transformedPart = new PartInfo( this, rel );

			string contentType;
			// External links are not in the content type map, and do not contain content
			if ( ContentIsInternalType(rel.Type) )
			{
				contentType = rel.GetContentType();

				// Remove the leading "/" since sometimes the SDK doesn't respect the BinaryPart.RelationshipType ?!?!
				transformedPart.Target = RemoveLeadingSlash( transformedPart.Target ); 

				relatedTo.AddRelatedItem( transformedPart );

				// A part that is already known and comes with no content only gains the new
				// relationship; a known part with content reaches Add and throws on the duplicate
				// key.
				if ( m_partsMap.ContainsKey( transformedPart.AbsolutePath() ) && sourceStream == null )
				{
					return;
				}

				m_partsMap.Add( transformedPart.AbsolutePath(), transformedPart );

				if ( sourceStream != null )
				{
					string physicalName = transformedPart.AbsolutePath();
					AddZipEntry( physicalName, sourceStream );

					// Only add it to the content type map if the type was overridden
					if ( rel.ContentTypeOverriden() )
					{
						// Override part names carry a leading slash while the parts map keys do
						// not, e.g. key "word/media/a.png" becomes "/word/media/a.png".
						m_contentTypes.Add( "/" + physicalName, contentType );
					}
				}
			}
			else
			{
				// Hyperlink parts are external - don't have content, but need relationship ids
				relatedTo.AddRelatedItem( transformedPart );
				contentType = rel.Type;

				// External parts are keyed by their raw target URI, because they have no package
				// path.
				if ( m_partsMap.ContainsKey( transformedPart.Target ) )
				{
					return;
				}

                m_partsMap.Add( transformedPart.Target, transformedPart );

				if ( sourceStream != null )
				{
					// External parts have no content
					throw new InvalidOperationException("Sourcestream is not null for supposedly external hyperlink part");
				}
			}
		}

		public List<PartInfo> GetRelatedObjects()
		{
			return m_rootPart.GetRelatedObjects();
		}

		public List<PartInfo> GetRelatedObjects(string relationshipType)
		{
			return m_rootPart.GetRelatedObjects( relationshipType );
		}

		public PartInfo RootPart
		{
			get { return m_rootPart; }
		}

		private Stream GetPartContent(string sPhysicalName)
		{
			ZipEntry entry = GetZipEntry(sPhysicalName);
			if (entry != null)
			{
				return m_zipFile.GetInputStream( entry );
			}

			return null;
		}

		void Initialize()
		{
			// Create a part to represent the document object
			m_rootPart = new PartInfo(this);
			m_rootPart.RelatedTo = "";
			m_rootPart.Target = "";

			if ( !m_bForWriting )
			{
				m_zipFile = new ZipFile( m_stream );

				// A zip without a content-types entry passes a null stream to the content-type
				// parser.
				Stream contentsStream = GetPartContent( "[Content_Types].xml" );

                using ( contentsStream )
                {
                    m_contentTypes = new PackageContentTypes( contentsStream );
                }

				TryLoadRelationships( m_rootPart );
			}
			else
			{
				m_zipOutput = new ZipOutputStream( m_stream );
				m_contentTypes = new PackageContentTypes();

				// This is to prevent the root rels from being loaded for writing
				m_partsMap.Add( "", m_rootPart );
			}
		}

		void TryLoadRelationships(PartInfo forPart)
		{
		
			string sPhysicalName;
			sPhysicalName = forPart.AbsolutePath();
		
			// If we have loaded these relationships before, then just copy them references for this part
			if ( m_partsMap.ContainsKey(sPhysicalName) )
			{
				foreach(PartInfo info in m_partsMap[sPhysicalName].GetRelatedObjects() )
				{
					forPart.AddRelatedItem( info);
				}

				return;
			}

            // The part is recorded before its relationships load, so a relationship cycle stops at
            // the ContainsKey check instead of recursing without end.
            m_partsMap[sPhysicalName] = forPart;
			Stream contentsStream;
			
            contentsStream = GetPartContent ( BuildRelationshipPartName(sPhysicalName) );

			// If the relationship is identified in the content type but the part isn't there - continue silently
			if (contentsStream == null)
			{
				return;
			}

            using (contentsStream)
            {
                forPart.LoadRelationships(contentsStream);

                // Load all the sub relationships from the content type map
                foreach (PartInfo info in forPart.GetRelatedObjects())
                {
                    if (!info.External)
                    {
                        TryLoadRelationships(info);
                    }
                }
            }
		}
			
		string BuildRelationshipPartName(string sRelRoot)
		{
			string sFile;
			sFile = Path.GetFileName(sRelRoot);

			string s;
			// For example "word/document.xml" gives "word/_rels/document.xml.rels", and the root
			// "" gives "_rels/.rels".
			s = GetFolderPart(sRelRoot) + "_rels/" + sFile + ".rels";

			return s;
		}

		ZipEntry GetZipEntry(string sName)
		{
			return m_zipFile.GetEntry( sName );
		}

		public void Dispose()
		{
			if ( m_zipFile != null )
			{
				m_zipFile.Close();
			} 
		
			// Relationships and content types must be written before the output stream closes,
			// because they are the last zip entries.
			if ( m_zipOutput != null )
			{
				// Write out relationships
				WriteRelationships();
                // Content Types 
				WriteContentTypes();
				
				m_zipOutput.Close();
                m_zipOutput.Close();
			}

            if (m_stream != null)
            {
                m_stream.Close();
            }
		}
			
		void WriteRelationships()
		{
			// Writes a relationships entry for every part that has at least one relationship, the
			// root included.
			foreach(string key in m_partsMap.Keys)
			{
				PartInfo part = GetPart(key);

				Stream sourceStream = part.GetRelationshipXML();
				if (sourceStream != null)
				{
					// Transfer the info
					string physicalName = BuildRelationshipPartName(key);

					AddZipEntry( physicalName, sourceStream );
				}
			}		 
		}

		PartInfo GetPart(string s)
		{
			return m_partsMap[s];
		}

		void WriteContentTypes()
		{
			AddZipEntry("[Content_Types].xml" ,m_contentTypes.Write());
		}

		void AddZipEntry(string path, Stream sourceStream)
		{
			// Adds a stream to the physical storage for the package
			ZipEntry entry =  new ZipEntry( path );

			m_zipOutput.PutNextEntry( entry );

			CopyStreamToStream( sourceStream, m_zipOutput );

			m_zipOutput.CloseEntry();
		}


		static void CopyStreamToStream(Stream sourceStream, Stream destStream)
		{
			byte[] byteArr = new byte[4096];

			// Seekable sources are rewound, so a stream that was just written to, such as a
			// MemoryStream, is copied from its start.
			if ( sourceStream.CanSeek )
			{
				sourceStream.Position = 0;
			}

			while( true )
			{
				int count = sourceStream.Read( byteArr , 0 , byteArr.Length );
				if ( count == 0 )
				{
					break;
				}

				destStream.Write(byteArr, 0 , count);
			}

		}


		///Given an OPC Package Forward Slash Relationship Target string, return it without a leading forward slash on the string
		public static string RemoveLeadingSlash(string p)
		{
			if ( p.StartsWith("/") )
			{
				return p.Substring( 1 );
			}
			else
			{
				return p;
			}
			
		}

		/// Given an OPC Package Absolute path - return the part that represents the folder containing the object
		public static string GetFolderPart(string sRoot)
		{
			string fileName = Path.GetFileName( sRoot );

			// Keeps the trailing slash, for example "word/document.xml" gives "word/".
			string folderName = sRoot.Substring( 0 , sRoot.Length - fileName.Length );

			return folderName;
		}

		///Given a "from" path and a "relative to" path - build an absolute path ( no leading forward slash )
		public static string BuildPath(string basePath , string localPath)
		{
			// Each leading "../" moves up one folder, for example base "word/sub/" with
			// "../media/a.png" gives "word/media/a.png".
			if ( localPath.StartsWith("../") )
			{
				// Re-write the base path to be the current whole folder path minus the current folder
				// But make sure we remove the trailing "/" - this fools getFolderPath
				return BuildPath( GetFolderPart( RemoveTrailingSlash(basePath) ) , localPath.Substring(3) );
			}

			return basePath + localPath;

		}


		///Given a relative path with trailing forward slash on the end, return it without the trailing forward slash on the string
		static string RemoveTrailingSlash(string p)
		{
			if ( p.EndsWith("/") )
			{
				return p.Substring( 0 , p.Length  - 1 );
			}
			else
			{
				return p;
			}
			
		}

		ZipFile m_zipFile;

		ZipOutputStream m_zipOutput;

		System.IO.Stream m_stream;

		bool m_bForWriting;

		Dictionary<string, PartInfo> m_partsMap = new Dictionary<string, PartInfo>();

        private PackageContentTypes m_contentTypes;

		private PartInfo m_rootPart;
	}
}
