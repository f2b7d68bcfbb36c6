namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Local element and attribute names in the DrawingML main namespace read from the theme part.
    /// </summary>
    internal static class DRAWINGMLMAIN_accessor
    {
        public const string THEME = "theme";
        public const string LT1 = "lt1";
        public const string DK1 = "dk1";
        public const string LT2 = "lt2";
        public const string DK2 = "dk2";
        public const string ACCENT1 = "accent1";
        public const string ACCENT2 = "accent2";
        public const string ACCENT3 = "accent3";
        public const string ACCENT4 = "accent4";
        public const string ACCENT5 = "accent5";
        public const string ACCENT6 = "accent6";
        public const string HLINK = "hlink";
        public const string FOLHLINK = "folHlink";
        public const string SYSCLR = "sysClr";
        public const string SRGBCLR = "srgbClr";
        public const string VAL = "val";
        public const string MAJORFONT = "majorFont";
        public const string MINORFONT = "minorFont";
    }
}
