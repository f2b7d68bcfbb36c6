/*
 * Reads and writes the [Content_Types].xml map of an OPC package. Default entries map a file
 * extension to a content type, and Override entries map a single part name to a content type. The
 * stream constructor parses an existing map. The parameterless one starts empty for a package
 * being written: OPCPackage assigns Defaults and calls Add for overridden parts, and Write then
 * serialises both lists to a new stream. PartInfo resolves a part's type by searching Items first
 * and Defaults second.
 */
using System.IO;
using System.Collections.Generic;

namespace Taldetix.Fcs.DocXReader.Packaging
{
	/// <summary>
	/// A struct, so instances are copied by value when taken out of the list.
	/// </summary>
	internal struct DefaultInfo
	{
		public string Extension;
		public string ContentType;

		public DefaultInfo(string extension, string contentType)
		{
			Extension = extension;
			ContentType = contentType;
		}
	}
	/// <summary>
	/// Represents the [Content_Types].xml part of the Open Packaging Conventions
	/// </summary>
	internal class PackageContentTypes
	{
		private const string NameSpace = "http://schemas.openxmlformats.org/package/2006/content-types";

		/// <summary>
		/// Reachable both directly and through Defaults. Assigning Defaults replaces this list, so
		/// anything added to it earlier is dropped.
		/// </summary>
		public List<DefaultInfo> m_defaults = new List<DefaultInfo>();
		private List<ContentTypeInfo> m_contentTypes = new List<ContentTypeInfo>();

		/// Create a new content type map based on the contents of the zip file's [Content_Types].xml file
		public PackageContentTypes(Stream sourceStream)
		{
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, Load does not fetch any external DTD or entity the XML refers to.
            doc.XmlResolver = null;

            doc.Load(sourceStream);

            PopulateContentTypes(doc);
		}



		/// Create a new content type map from whole cloth
		public PackageContentTypes()
		{
		}

		/// <summary>
		/// Nothing checks for duplicates, so adding the same part name twice writes two Override
		/// elements. Part names are expected with a leading "/", as OPCPackage passes them.
		/// </summary>
		public void Add(string partName , string contentType)
		{
			ContentTypeInfo info = new ContentTypeInfo();
			info.ContentType = contentType;
			info.Name = partName;

			m_contentTypes.Add( info );
		}

		public Stream Write()
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

			// <?xml version="1.0" encoding="UTF-8" standalone="yes"?>

			doc.AppendChild( doc.CreateXmlDeclaration( "1.0" , "UTF-8" , "yes" ) );

			// 
			// <Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types">
			System.Xml.XmlElement typesElement = doc.CreateElement("Types" , NameSpace);

			// 
			//     <Override PartName="/part/name.xml" ContentType="content/type"/>
			foreach(ContentTypeInfo info in m_contentTypes)
			{	
				// All Override elements are written before all Default elements, each group in
				// list order.
				System.Xml.XmlElement keyValuePair = doc.CreateElement("Override" , NameSpace);

				System.Xml.XmlAttribute attribute = doc.CreateAttribute("PartName");
				attribute.Value = info.Name;
				keyValuePair.Attributes.Append( attribute );

				attribute = doc.CreateAttribute("ContentType");
				attribute.Value = info.ContentType;

				keyValuePair.Attributes.Append( attribute );


				typesElement.AppendChild( keyValuePair );

			}

			foreach(DefaultInfo info in m_defaults)
			{	
				System.Xml.XmlElement keyValuePair = doc.CreateElement("Default" , NameSpace);

				System.Xml.XmlAttribute attribute = doc.CreateAttribute("Extension");
				attribute.Value = info.Extension;
				keyValuePair.Attributes.Append( attribute );

				attribute = doc.CreateAttribute("ContentType");
				attribute.Value = info.ContentType;

				keyValuePair.Attributes.Append( attribute );


				typesElement.AppendChild( keyValuePair );

			}



			// 
			// </Types>
			doc.AppendChild( typesElement );

			// The returned stream is left positioned at its end. OPCPackage's copy helper rewinds
			// it to 0 before reading, since a MemoryStream can seek.
			var sourceStream = new System.IO.MemoryStream();

			// Get the outgoing stream with the same settings that we would get when we loaded it from disk

			var settings = new System.Xml.XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			// Keep the memory stream open after the writer is disposed so it can be returned
			settings.CloseOutput = false;
			settings.Indent = true;

            using (var writer = System.Xml.XmlWriter.Create(sourceStream, settings))
            {
                doc.WriteTo(writer);
            }

			return sourceStream;
		}



		private void PopulateContentTypes(System.Xml.XmlDocument doc)
		{
			foreach ( System.Xml.XmlNode node in doc.SelectNodes("*/*") )
			{
				switch (node.Name)
				{
					case "Override":
						Add(node);

						break;
					case "Default":
						AddDefaultNode(node);

						break;
				}
			}
		}


        private void AddDefaultNode(System.Xml.XmlNode node)
		{
			DefaultInfo info = new DefaultInfo();

			// If the Extension or ContentType attribute is missing, the indexer yields null and
			// reading Value throws NullReferenceException; Add(XmlNode) behaves the same for
			// PartName.
			info.Extension = node.Attributes["Extension"].Value;
			info.ContentType = node.Attributes["ContentType"].Value;

			m_defaults.Add( info );
		}

		private void Add(System.Xml.XmlNode node)
		{
			Add(node.Attributes["PartName"].Value , node.Attributes["ContentType"].Value);
		}

		public List<ContentTypeInfo> Items
		{
			get { return m_contentTypes; }
		}

		public List<DefaultInfo> Defaults
		{
			get { return m_defaults; }
			set { m_defaults = value;}
		}
	}

	/// <summary>
	/// Relationship type URIs. Relationships.FindParts compares them to a part's Type with exact,
	/// case-sensitive equality.
	/// </summary>
	public class CommonRelationships
	{
		public const string StyleSheet = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
		public const string OfficeDocument = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" ;
	}
}
