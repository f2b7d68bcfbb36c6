namespace Taldetix.FPSCore.Classes.Conversion
{
    /// <summary>
    /// A text to find in the redline near a numbered change: a suggestion from the change summary.
    /// </summary>
    public class SearchInfo
    {
        public int OffsetFromChangeStart { get; set; }
        public int ReferenceChangeNumber { get; set; }
        public int OffsetInRedlineML { get; set; }
        public string SearchText { get; set; }
    }
}
