/*
 * Holds the content-type strings that identify WordprocessingML parts such as the main document,
 * notes, headers, footers, comments, settings, fonts, numbering, styles and theme, for matching
 * against the content types a package reports for its parts.
 */
namespace Taldetix.Fcs.DocXReader.Packaging
{
	internal class ContentTypes
	{
		/// <summary>
		/// Four content types joined by commas with no spaces. PartInfo.GetRelatedPartByContentType
		/// splits this on ',' and tries each type in this order, so a template or macro-enabled
		/// main part is found as well as a plain document.
		/// </summary>
		public const string MainDocument = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml,application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml,application/vnd.ms-word.document.macroEnabled.main+xml,application/vnd.ms-word.template.macroEnabledTemplate.main+xml";
		public const string FootNotes = "application/vnd.openxmlformats-officedocument.wordprocessingml.footnotes+xml";
		public const string EndNotes = "application/vnd.openxmlformats-officedocument.wordprocessingml.endnotes+xml";
		public const string Footers = "application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml";
		public const string Headers = "application/vnd.openxmlformats-officedocument.wordprocessingml.header+xml";
		public const string Comments = "application/vnd.openxmlformats-officedocument.wordprocessingml.comments+xml";
		public const string Settings = "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml";
		public const string FontTable = "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml";
		public const string Numbering = "application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml";
		public const string Styles = "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml";
		public const string Themes = "application/vnd.openxmlformats-officedocument.theme+xml";
	}
}
