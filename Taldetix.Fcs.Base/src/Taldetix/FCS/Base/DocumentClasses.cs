/*
 * Lists document kinds; None is the zero default, and Any is a separate member.
 */
namespace Taldetix.Fcs.Base
{
    public enum DocumentClasses
    {
        None,
        Any,
        WordProcessor,
        SpreadSheet,
        Presentation
    }
}
