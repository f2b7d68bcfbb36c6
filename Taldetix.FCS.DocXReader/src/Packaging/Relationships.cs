using System;
using System.IO;
using System.Collections.Generic;

namespace Taldetix.Fcs.DocXReader.Packaging
{

	/// <summary>
	/// The relationships of a single part, in document order; writing reproduces this order.
	/// </summary>
	internal class Relationships
	{
		private const string NameSpace = "http://schemas.openxmlformats.org/package/2006/relationships";

		public Relationships(OPCPackage containingPackage, Stream strXml , string relationshipRoot)
		{
            m_containingPackage = containingPackage;
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			doc.Load(strXml);

			foreach ( System.Xml.XmlNode node in doc.SelectNodes("*/*") )
			{
				AddNewRelationship(node , relationshipRoot );
			}

		}

		internal List<PartInfo> FindParts(string relationshipType)
		{
			List<PartInfo> rels = new List<PartInfo>();

			foreach ( PartInfo info in Items )
			{
				// A null type returns all relationships.
				if ( relationshipType == null || info.Type == relationshipType )
				{
					rels.Add(info);
				}
			}

			return rels;
		}

		public Relationships()
		{
		}

		public List<PartInfo> Items
		{
			get { return m_relationships; }

		}

		/// <summary>
		/// Adds the specified RelationInfo to the collection of relationhips
		/// </summary>
		/// <param name="rel"></param>
		public void Add(PartInfo rel)
		{
			m_relationships.Add(rel);
		}

		/// <summary>
		/// Returns an xml relationships file based on the data in the items collection
		/// </summary>
		/// <returns></returns>
		public Stream Write()
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

			// <?xml version="1.0" encoding="UTF-8" standalone="yes"?>

			doc.AppendChild( doc.CreateXmlDeclaration( "1.0" , "UTF-8" , "yes" ) );

			// 
			// <Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">

			System.Xml.XmlElement root = doc.CreateElement("Relationships" , NameSpace );


			// <Relationship Id="rId2" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable" Target="fontTable.xml"/>
			foreach ( PartInfo partInfo in m_relationships )
			{	
				System.Xml.XmlElement element = doc.CreateElement("Relationship" , NameSpace);

				System.Xml.XmlAttribute attribute = doc.CreateAttribute("Id");
				attribute.Value = partInfo.Id;
				element.Attributes.Append( attribute );

				attribute = doc.CreateAttribute("Type");
				attribute.Value = partInfo.Type;
				element.Attributes.Append( attribute );

				attribute = doc.CreateAttribute("Target");
				attribute.Value = partInfo.Target;
				element.Attributes.Append( attribute );

				// TargetMode is written only for external parts, as internal is the default mode.
				if ( partInfo.External)
				{
					attribute = doc.CreateAttribute("TargetMode");
					attribute.Value = "External";
					element.Attributes.Append( attribute );
				}

				root.AppendChild( element );
			}



			// </Relationships>

			doc.AppendChild( root );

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

		private void AddNewRelationship(System.Xml.XmlNode node, string relationshipRoot)
		{

			// Only elements named Relationship are loaded; others are skipped.
			if ( node.Name != "Relationship" )
			{
				return;
			}
			else
			{
				PartInfo part = new PartInfo(m_containingPackage);
				// A missing Id, Target or Type attribute throws a NullReferenceException here.
				part.Id = node.Attributes["Id"].Value ;
				part.Target = node.Attributes["Target"].Value ;
				part.Type = node.Attributes["Type"].Value ;
				part.RelatedTo = relationshipRoot;

				if ( node.Attributes.GetNamedItem("TargetMode" ) != null )
				{
					// This value is case sensitive - not sure why
					part.External = node.Attributes.GetNamedItem("TargetMode" ).Value == "External";
				}			

				m_relationships.Add(part);
			}
		}

		private List<PartInfo> m_relationships = new List<PartInfo>();
        private OPCPackage m_containingPackage;
	}
}
