// Stand-in for the compositor plug-in's highlight style ids (outside code); the engine's numbers are unknown.
namespace Taldetix.FCS.Plugins.Base.v4
{
    public enum StyleTypes
    {
        Insertion,
        Deletion,
        MoveSource,
        MoveDestination,
        FormatChange,
        ChangeNumber,
        ParagraphStyle,
        ParagraphStyleLabel
    }
}
