/*
 * Names four document component kinds: Words, Slides, Cells and Pdf.
 */
namespace FPSBase
{
    public enum AsposeComponent
    {
        Words,
        Slides,
        Cells,
        Pdf
    }
}
