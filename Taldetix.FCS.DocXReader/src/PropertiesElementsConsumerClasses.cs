/*
 * Handlers that each read one WordprocessingML element from an XmlReader, fill one document
 * object, and report it with AddCompletedObject when their own element closes or is self-closing.
 * HandleNode routes the handler's own element name to HandleEponymousNode. In most handlers it
 * sends child start elements to HandleNamedNode, which either copies a val attribute into a
 * property or sets SubConsumer to a nested handler. Nested handlers are given the parent's own
 * sub-object, such as FormFieldData or FFCheckBox, so they fill it in place and
 * OnSubConsumerComplete has nothing to merge. Handlers that hold an object drop the reference once
 * it is reported.
 */
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
	/// <summary>
	/// Captures the text of a w:instrText element into a FieldInstruction and reports it. The
	/// element has no children to dispatch, so nodes with any other name are ignored.
	/// </summary>
	internal class instrText_Handler : XMLConsumer
	{
		// ...service variables
		FieldInstruction m_dataObject;

		// constructor(s)
		public instrText_Handler(ParsingContext context)
			: base(context)
		{
			this.m_dataObject = new FieldInstruction();
		}

		/// <summary>
		/// Fills a FieldInstruction supplied by the caller instead of a new one, and that same
		/// instance is the one reported.
		/// </summary>
		public instrText_Handler(FieldInstruction dataObject, ParsingContext context)
			: base(context)
		{
			this.m_dataObject = dataObject;
		}

		// overrides
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "instrText":
					HandleEponymousNode(reader);
					break;
				default:
					break;
			}
		}

		void HandleEponymousNode(XmlReader reader)
		{
			// ReadString gathers the element's text, and Contents is replaced rather than appended
			// on every call that reaches here. When ReadString leaves the reader on the end tag,
			// the check below finishes the handler in this same call.
			this.m_dataObject.Contents = new TextContent(reader.ReadString());

			// IsStartElement moves the reader to content and is false on an end tag. The object is
			// therefore reported at the closing tag, or at once for a self-closing element.
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
        }
		/// <summary>
		/// There are no nested handlers here, so there is never a sub-result to take.
		/// </summary>
		public override void OnSubConsumerComplete(object subConsumerOutput) { }
	}

	/// <summary>
	/// Builds a Field from w:fldChar. Its attributes give the begin, separate or end marker and the
	/// dirty and lock flags, and an optional w:ffData child is parsed into the field's
	/// FormFieldData.
	/// </summary>
	class fldChar_Handler : XMLConsumer
	{
		// ...service variables
		Field m_dataObject = null;

		public fldChar_Handler(ParsingContext context)
			: base(context)
		{
			this.m_dataObject = new Field();
		}
	
        public fldChar_Handler(Field dataObject, ParsingContext context)
			: base(context)
		{
			this.m_dataObject = dataObject;
		}

		/// <summary>
		/// Maps fldCharType as follows: "begin" gives FldStart, "end" gives FldEnd and "separate"
		/// gives FldSeparator. Any other or missing value leaves FieldCharacterType as it was, and
		/// the dirty and fldLock reads run whatever the type is.
		/// </summary>
		protected override void HandleStartNode(XmlReader reader)
		{
			switch (XMLConsumer.GetAttributeValue(reader, "fldCharType", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"))
			{
				case "begin":
					this.m_dataObject.FieldCharacterType = Field.FieldCharType.FldStart;
					break;
				case "end":
					this.m_dataObject.FieldCharacterType = Field.FieldCharType.FldEnd;
					break;
				case "separate":
					this.m_dataObject.FieldCharacterType = Field.FieldCharType.FldSeparator;
					break;
				default:
					break;
			}
			this.m_dataObject.ResultInvalid = XMLConsumer.GetAttrValueAsBool(reader, "dirty", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			this.m_dataObject.Locked = XMLConsumer.GetAttrValueAsBool(reader, "fldLock", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "fldChar":
					HandleEponymousNode(reader);
					break;
				default:
					// Nodes with an empty LocalName, such as text or whitespace, are skipped. So
					// are nodes that are not start elements, such as children's end tags. Only
					// child start elements reach HandleNamedNode.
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
				case "ffData":
					// An existing FormFieldData is reused, so a repeated ffData child is read
					// again into the same object rather than into a new one.
					if (this.m_dataObject.FormFieldData == null)
						this.m_dataObject.FormFieldData = new FormFieldData();

					// The nested handler writes straight into the Field's FormFieldData, which is
					// why OnSubConsumerComplete does nothing.
					this.SubConsumer = (new ffData_Handler(this.m_dataObject.FormFieldData, this.Context));
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Separates the first fldChar start element, whose attributes belong to this handler, from
		/// any later start element with the same name.
		/// </summary>
		bool m_bSeenOurStartNode = false;
		/// <summary>
		/// The first start element has its attributes read, and if it is self-closing the Field is
		/// reported in the same call. A later fldChar start element goes to HandleNamedNode, which
		/// ignores that name, and the early return keeps it from ending this handler.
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
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}
		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
		}
	}

	/// <summary>
	/// Fills a FormFieldData from w:ffData. Simple children copy their val attribute into
	/// properties. The checkBox, ddList and textInput children are parsed by nested handlers into
	/// sub-objects that are created only when missing.
	/// </summary>
	internal class ffData_Handler : XMLConsumer
	{
		// ...service variables
		FormFieldData m_dataObject;

		// constructor(s)
		public ffData_Handler(ParsingContext context)
			: base(context)
		{
			this.m_dataObject = new FormFieldData();
		}

		public ffData_Handler(FormFieldData dataObject, ParsingContext context)
			: base(context)
	    { 
			this.m_dataObject = dataObject;
		}

		// overrides
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "ffData":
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
		/// <summary>
		/// Each simple child overwrites its property, so when a child repeats, the last one wins.
		/// calcOnExit is read as Int16, enabled as a bool, and the macro, help, name and status
		/// values as plain strings.
		/// </summary>
		void HandleNamedNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "calcOnExit":
					this.m_dataObject.CalcOnExit = XMLConsumer.GetAttrValueAsInt16(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "enabled":
					this.m_dataObject.Enabled = XMLConsumer.GetAttrValueAsBool(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "entryMacro":
					this.m_dataObject.EntryMacro = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "exitMacro":
					this.m_dataObject.ExitMacro = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "helpText":
					this.m_dataObject.HelpText = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "name":
					this.m_dataObject.Name = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "statusText":
					this.m_dataObject.StatusText = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "checkBox":
					// The check box is created only when absent, so a FormFieldData that already
					// holds one keeps it and the nested handler updates that instance.
					if (this.m_dataObject.CheckBox == null) { this.m_dataObject.CheckBox = new FFCheckBox(); }
					this.SubConsumer = (new checkBox_Handler(this.m_dataObject.CheckBox, this.Context));
					break;
				case "ddList":
					if (this.m_dataObject.DropDown == null) { this.m_dataObject.DropDown = new FFDropDownList(); }
					this.SubConsumer = (new ddList_Handler(this.m_dataObject.DropDown, this.Context));
					break;
				case "textInput":
					if (this.m_dataObject.TextBox == null) { this.m_dataObject.TextBox = new FFTextBox(); }
					this.SubConsumer = (new textInput_Handler(this.m_dataObject.TextBox, this.Context));
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// The ffData start tag carries nothing this handler reads, so it is passed over. Only the
		/// end tag, or a self-closing tag, reports the object.
		/// </summary>
		void HandleEponymousNode(XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}
		public override void OnSubConsumerComplete(object subConsumerOutput) { }

	}

	/// <summary>
	/// Copies w:checkBox children into an FFCheckBox: checked and default as booleans, size as
	/// Int16, and sizeAuto into AutoSize.
	/// </summary>
	internal class checkBox_Handler : XMLConsumer
	{
		// ...service variables
		FFCheckBox m_dataObject;

		// constructor(s)
		public checkBox_Handler(ParsingContext context)
			: base(context)
		{
			this.m_dataObject = new FFCheckBox();
		}

		public checkBox_Handler(FFCheckBox dataObject, ParsingContext context)
			: base(context)
		{
			this.m_dataObject = dataObject;
		}

		// overrides
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "checkBox":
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
				case "checked":
					this.m_dataObject.Checked = XMLConsumer.GetAttrValueAsBool(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "default":
					this.m_dataObject.Default = XMLConsumer.GetAttrValueAsBool(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "size":
					this.m_dataObject.Size = XMLConsumer.GetAttrValueAsInt16(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "sizeAuto":
					this.m_dataObject.AutoSize = XMLConsumer.GetAttrValueAsBool(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// The reported object is the FFCheckBox that ffData_Handler passed in, so the parent
		/// already holds the result.
		/// </summary>
		void HandleEponymousNode(XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}
		public override void OnSubConsumerComplete(object subConsumerOutput) { }

	}

	/// <summary>
	/// Reads w:ddList into an FFDropDownList: the default value, the result, and the list of
	/// entries.
	/// </summary>
	class ddList_Handler : XMLConsumer
	{
		// ...service variables
		FFDropDownList m_dataObject;

		// constructor(s)
		public ddList_Handler(ParsingContext context)
			: base(context)
		{
			this.m_dataObject = new FFDropDownList();
		}

		public ddList_Handler(FFDropDownList dataObject, ParsingContext context)
			: base(context)
		{
			this.m_dataObject = dataObject;
		}

		// overrides
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "ddList":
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
				case "default":
					// default is read as a 32-bit value and cast to int.
					this.m_dataObject.Default = (int)XMLConsumer.GetAttrValueAsInt32(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "result":
					this.m_dataObject.Result = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "listEntry":
					// Each listEntry is appended, so entries keep document order and duplicates
					// are kept.
					this.m_dataObject.ListEntries.Add(XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					break;
				default:
					break;
			}
		}
		void HandleEponymousNode(XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}
		public override void OnSubConsumerComplete(object subConsumerOutput) { }
	}

	/// <summary>
	/// Fills an FFTextBox from w:textInput: the default text, the format string, maxLength as
	/// Int16, and the text type.
	/// </summary>
	internal class textInput_Handler : XMLConsumer
	{
		// ...service variables
		FFTextBox m_dataObject;

		// constructor(s)
		public textInput_Handler(ParsingContext context)
			: base(context)
		{
			this.m_dataObject = new FFTextBox();
		}

		public textInput_Handler(FFTextBox dataObject, ParsingContext context)
			: base(context)
		{
			this.m_dataObject = dataObject;
		}

		// overrides
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "textInput":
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
				case "default":
					// Here default is stored as text, whereas the check box and drop-down defaults
					// are read as a bool and a number.
					this.m_dataObject.Default = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "format":
					this.m_dataObject.Format = XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "maxLength":
					this.m_dataObject.MaxLength = XMLConsumer.GetAttrValueAsInt16(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				case "type":
					// The type value is turned into an enum by HandletypeNodevalAttribute rather
					// than stored as text.
					HandletypeNodevalAttribute(XMLConsumer.GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main"));
					break;
				default:
					break;
			}
		}
		void HandleEponymousNode(XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}
		/// <summary>
		/// Maps the type value onto FFTextType; for example, "currentDate" gives CurrentDate. An
		/// unknown or missing value leaves TextboxType unchanged.
		/// </summary>
		void HandletypeNodevalAttribute(string sValue)
		{
			switch (sValue)
			{
				case "regular":
					this.m_dataObject.TextboxType = FFTextBox.FFTextType.Regular;
					break;
				case "calculated":
					this.m_dataObject.TextboxType = FFTextBox.FFTextType.Calculated;
					break;
				case "currentDate":
					this.m_dataObject.TextboxType = FFTextBox.FFTextType.CurrentDate;
					break;
				case "currentTime":
					this.m_dataObject.TextboxType = FFTextBox.FFTextType.CurrentTime;
					break;
				case "date":
					this.m_dataObject.TextboxType = FFTextBox.FFTextType.Date;
					break;
				case "number":
					this.m_dataObject.TextboxType = FFTextBox.FFTextType.Number;
					break;
				default:
					break;
			}
		}

		public override void OnSubConsumerComplete(object subConsumerOutput) { }

	}

	/// <summary>
	/// Walks a w:comments element and starts a new comment_Handler for each w:comment child. It
	/// holds no object of its own and reports nothing itself.
	/// </summary>
	class comments_Handler : XMLConsumer
	{

		// constructor(s)
		public comments_Handler(ParsingContext context)
		  : base(context)
    {

        }

		// overrides
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "comments":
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
				case "comment":
					{
						// A fresh handler is created for each comment and shares no object, so
						// every comment is built separately.
						this.SubConsumer = (new comment_Handler(this.Context));
						break;
					}
				default:
					break;
			}
		}
		/// <summary>
		/// This only sets IsFinished, because there is no object to report.
		/// </summary>
		void HandleEponymousNode(XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				IsFinished = true;
			}
		}
		public override void OnSubConsumerComplete(object subConsumerOutput)
		{
		}
	}

	/// <summary>
	/// Reads w:compat into CompatibilityOptions. Only doNotUseHTMLParagraphAutoSpacing is
	/// recognised, and every other child is ignored.
	/// </summary>
	internal class compat_Handler : XMLConsumer
	{
		// ...service variables
		CompatibilityOptions m_dataObject;

		public compat_Handler(ParsingContext context)
		  : base(context)
		{
			this.m_dataObject = new CompatibilityOptions();
		}

		public compat_Handler(CompatibilityOptions dataObject, ParsingContext context)
			: base(context)
		{
			this.m_dataObject = dataObject;
		}

		// overrides
		public override void HandleNode(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "compat":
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
				case "doNotUseHTMLParagraphAutoSpacing":
					// The element names the negative setting, so the value is inverted: val true
					// gives UseHtmlParagraphAutoSpacing false, and val false gives true.
					this.m_dataObject.UseHtmlParagraphAutoSpacing = !XMLConsumer.GetAttrValueAsBool(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					break;
				default:
					break;
			}
		}
		void HandleEponymousNode(XmlReader reader)
		{
			if (!reader.IsStartElement() || reader.IsEmptyElement)
			{
				AddCompletedObject(m_dataObject);
				IsFinished = true;
				m_dataObject = null;
			}
		}
		public override void OnSubConsumerComplete(object subConsumerOutput) { }
	}
}
