/*
 * Carries the identifying data of an annotation: id, author, initials, parent annotation id, time,
 * a numeric reference id and an icon picture. Each property is a plain read-write wrapper over its
 * field with no checks, so the defaults are null strings and a reference id of 0. The constructor
 * tags the element as WPannotation and passes the start flag on to DestinationElement.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	[Serializable]
	public class Annotation : DestinationElement
	{
		private string _id;

		private string _author;

		private string _parentAnnotationId;

		private string _initials;

		/// <summary>
		/// Typed as ValueType, so any boxed struct or null can be stored here, and readers must
		/// cast it back to the type they expect.
		/// </summary>
		private ValueType _time;

		private int _referenceId;

		private Picture _annotationIcon;

		public string Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public string Author
		{
			get
			{
				return _author;
			}
			set
			{
				_author = value;
			}
		}

		public string ParentAnnotationId
		{
			get
			{
				return _parentAnnotationId;
			}
			set
			{
				_parentAnnotationId = value;
			}
		}

		public string Initials
		{
			get
			{
				return _initials;
			}
			set
			{
				_initials = value;
			}
		}

		public ValueType Time
		{
			get
			{
				return _time;
			}
			set
			{
				_time = value;
			}
		}

		public int ReferenceId
		{
			get
			{
				return _referenceId;
			}
			set
			{
				_referenceId = value;
			}
		}

		public Picture AnnotationIcon
		{
			get
			{
				return _annotationIcon;
			}
			set
			{
				_annotationIcon = value;
			}
		}

		/// <summary>
		/// MarshalAs U1 marshals the flag as a single byte when it crosses into native code.
		/// </summary>
		public Annotation([MarshalAs(UnmanagedType.U1)] bool bStart)
			: base(DocElementTypes.WPannotation, bStart)
		{
		}
	}
}
