using System.Collections.Generic;

namespace Taldetix.FPSCore.Classes.Conversion
{
    /// <summary>
    /// Where the changes of a redline sit on its pages. Suggestions found by text carry negative
    /// change numbers.
    /// </summary>
    public class ChangeRanges
    {
        public List<ChangeRange> Changes { get; set; } = new List<ChangeRange>();
    }

    public class ChangeRange
    {
        public int ChangeNumber { get; set; }
        public ChangePosition StartPos { get; set; }
        public ChangePosition EndPos { get; set; }
    }

    /// <summary>
    /// A page (numbered from one) with the line of the change and the paragraph holding it.
    /// </summary>
    public class ChangePosition
    {
        public int PageNumber { get; set; }
        public PageBox Location { get; set; }
        public PageBox ParagraphBox { get; set; }
    }

    /// <summary>
    /// A vertical stretch of a page, as fractions of the page height from its top.
    /// </summary>
    public class PageBox
    {
        public double Top { get; set; }
        public double Bottom { get; set; }
    }
}
