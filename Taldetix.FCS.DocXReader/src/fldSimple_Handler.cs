/*
 * Turns a w:fldSimple element into two Field objects: a begin Field that carries the instr, dirty
 * and fldLock attributes, and a closing Field(false) added when the element ends. Run,
 * bookmarkStart and bookmarkEnd children are parsed by their own handlers, and the begin Field is
 * reported as soon as one of them starts.
 */
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
	internal class fldSimple_Handler : XMLConsumer
	{
		// ...service variables
		Field m_dataObject = null;

		public fldSimple_Handler(ParsingContext context)
		  : base(context)
		{
			// Field(true) builds the opening object, and its type is set to FldStart here and in
			// the other constructor.
			m_dataObject = new Field(true);
			m_dataObject.FieldCharacterType = Field.FieldCharType.FldStart;
		}

		public fldSimple_Handler(Field dataObject, ParsingContext context)
			: base(context)
		{
			this.m_dataObject = dataObject;
			this.m_dataObject.FieldCharacterType = Field.FieldCharType.FldStart;
		}

		/// <summary>
		/// instr holds the whole instruction text, so a simple field needs no separate instrText
		/// handler.
		/// </summary>
		protected override void HandleStartNode(XmlReader reader)
		{
			this.m_dataObject.InstructionText = XMLConsumer.GetAttributeValue(reader, "instr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			this.m_dataObject.ResultInvalid = XMLConsumer.GetAttrValueAsBool(reader, "dirty", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			this.m_dataObject.Locked = XMLConsumer.GetAttrValueAsBool(reader, "fldLock", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "fldSimple":
					HandleEponymousNode(reader);
					break;
				default:
					if (string.IsNullOrEmpty(reader.LocalName) || !reader.IsStartElement())
					{
						// bail if element block is empty
						return;
					}
					HandleNamedNode(reader);
					break;
			}
		}
		void HandleNamedNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				// Reports the begin Field as soon as a run child starts and clears the reference,
				// so the later close does not report it again.
				case "r":
					this.SubConsumer = (new r_Handler(Context));
					AddCompletedObject(m_dataObject);
					m_dataObject = null;
					break;
				case "bookmarkStart":
					this.SubConsumer = (new bookmarkStart_Handler(this.Context));
					AddCompletedObject(m_dataObject);
					m_dataObject = null;
					break;
				case "bookmarkEnd":
					this.SubConsumer = (new bookmarkEnd_Handler(this.Context));
					AddCompletedObject(m_dataObject);
					m_dataObject = null;
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Records that this handler's own fldSimple start tag, with its attributes, has been read.
		/// </summary>
		bool m_bSeenOurStartNode = false;
		/// <summary>
		/// A later fldSimple start element goes to HandleNamedNode, which ignores that name, and
		/// returning keeps it from closing this field. A self-closing fldSimple reaches the block
		/// below in the same call, so both Field objects are reported together.
		/// </summary>
		void HandleEponymousNode(XmlReader reader)
		{
			if (reader.IsStartElement())
			{
				if (!m_bSeenOurStartNode)
				{
					HandleStartNode(reader);
					m_bSeenOurStartNode = true;
				}
				else
				{
					HandleNamedNode(reader);
					return;
				}
			}
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				// A new Field(false) closes the field; if no child emitted the Begin object yet,
				// it is emitted here before this closing object.
				AddCompletedObject(m_dataObject);
				AddCompletedObject(new Field(false));
				IsFinished = true;
				m_dataObject = null;
			}
		}
		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
		}
	}
}
