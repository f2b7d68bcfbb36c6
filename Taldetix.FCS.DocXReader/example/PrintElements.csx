// Example for the README: reads each .docx named on the command line with the DOCX reader and
// prints every element the reader hands to its consumer, in document order, with the texts
// (+ marks a start element, - an end element).
// Run from Taldetix.FCS.DocXReader/bin/Debug/net48 (see the README):
//   csharp -r:Taldetix.Fcs.Base.dll -r:Taldetix.Fcs.DocObjects.WordProcessor.dll -r:Taldetix.FCS.DocXReader.dll -s ../../../example/PrintElements.csx a.docx b.docx
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;
using Taldetix.Fcs.DocXReader;

class PrintConsumer : IConsumer
{
    public bool Start() { return true; }
    public bool Finish() { return true; }
    public void Dispose() { }
    public bool AddElement(DocElement e)
    {
        var line = (e.IsStart ? "+ " : e.IsEnd ? "- " : "  ") + e.GetType().Name;
        var text = e as TextContent;
        if (text != null) line += " \"" + text.Content + "\"";
        var format = e as CharacterFormatting;
        if (format != null && format.Properties != null)
            line += (format.Properties.Bold ? " bold" : "") + (format.Properties.Italic ? " italic" : "");
        Console.WriteLine(line);
        return true;
    }
}

foreach (var path in Args)
{
    Console.WriteLine("== " + path);
    var source = new DocumentSource();
    source.SetSourceFileName(path);
    using (var reader = new Reader { Source = source, Consumer = new PrintConsumer() })
    {
        try { reader.Execute(); }
        catch (FcsException ex) { Console.WriteLine("Reader error: " + ex.Message); }
    }
}
