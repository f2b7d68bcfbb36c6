/*
 * Holds the WordprocessingML namespace URI and element local names as constants, so handlers can
 * compare names without repeating literals. Several constant names differ from their values:
 * pSpacing is "spacing", para is "p", italic is "i", bold is "b", fontsize is "sz", run is "r",
 * text is "t" and table is "tbl".
 */
namespace Taldetix.Fcs.DocXReader
{
    internal sealed class Tags
    {
        public const string WordMLNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public const string pPr = "pPr";
        public const string rPr = "rPr";
        public const string sectPr = "sectPr";
        public const string pSpacing = "spacing";
        public const string pStyle = "pStyle";
        public const string para = "p";
        public const string rStyle = "rStyle";
        public const string italic = "i";
        public const string bold = "b";
        public const string fontsize = "sz";
        public const string run = "r";
        public const string text = "t";
        public const string table = "tbl";
        public const string style = "style";
        public const string styles = "styles";
        public const string lsdException = "lsdException";
        public const string docDefaults = "docDefaults";
        public const string headerReference = "headerReference";
        public const string name = "name";
        public const string basedOn = "basedOn";
        public const string footnote = "footnote";
        public const string endnote = "endnote";
        public const string pict = "pict";
        public const string pPrChange = "pPrChange";
        public const string rPrChange = "rPrChange";

        /// <summary>
        /// The private constructor prevents instances, so the class is used only for its constants.
        /// </summary>
        private Tags() { }
    }
}
