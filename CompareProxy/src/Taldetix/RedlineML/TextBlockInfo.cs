using Taldetix.RedlineML.ObjectModel;

namespace Taldetix.RedlineML
{
    /// <summary>A piece of text handed to a surrounding-text visitor; ChangeNumber is -1 for unchanged text.</summary>
    public class TextBlockInfo
    {
        public TextBlockInfo(string text, ChangeType changeType, int changeNumber)
        {
            Text = text;
            ChangeType = changeType;
            ChangeNumber = changeNumber;
        }

        public string Text { get; }
        public ChangeType ChangeType { get; }
        public int ChangeNumber { get; }
    }
}
