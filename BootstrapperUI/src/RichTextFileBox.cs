/*
 * A RichTextBox that fills its document with RTF, read either from a file path set through File or
 * from bytes set through FileContent. Both are dependency properties whose change callbacks load
 * into the box's current FlowDocument and replace what it held, so whichever is set last decides
 * the content. Hyperlink navigation requests that bubble up from the document are caught here and,
 * only when OpenLinksInBrowser is true, handed to Process.Start to open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Diagnostics;

namespace BootstrapperUI
{
    internal class RichTextFileBox : RichTextBox
    {
        public RichTextFileBox()
        {
            // This single handler receives RequestNavigate as it routes up from any Hyperlink in
            // the document, so no link needs its own handler.
            this.AddHandler(Hyperlink.RequestNavigateEvent, new RoutedEventHandler(HandleHyperlinkClick));
        }

        private void HandleHyperlinkClick(object inSender, RoutedEventArgs inArgs)
        {
            if (OpenLinksInBrowser)
            {
                Hyperlink link = inArgs.Source as Hyperlink;
                if (link != null)
                {
                    // Process.Start receives the link's URI string to open; marking the event
                    // handled stops it routing further. When OpenLinksInBrowser is false the event
                    // is left unhandled.
                    Process.Start(link.NavigateUri.ToString());
                    inArgs.Handled = true;
                }
            }
        }

        public bool OpenLinksInBrowser { get; set; }

        public string File
        {
            get
            {
                return (string)GetValue(FileProperty);
            }
            set
            {
                SetValue(FileProperty, value);
            }
        }

        public byte[] FileContent
        {
            get
            {
                return (byte[])GetValue(FileContentProperty);
            }
            set
            {
                SetValue(FileContentProperty, value);
            }
        }

        /// <summary>
        /// WPF calls these callbacks only when the new value differs from the old one, so assigning
        /// the same byte array reference or the same path again does not reload.
        /// </summary>
        public static DependencyProperty FileContentProperty = DependencyProperty.Register("FileContent", typeof(byte[]), typeof(RichTextFileBox), new PropertyMetadata(OnFileContentChanged));
        public static DependencyProperty FileProperty = DependencyProperty.Register("File", typeof(string), typeof(RichTextFileBox), new PropertyMetadata(OnFileChanged));

        static void OnFileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichTextFileBox box = d as RichTextFileBox;
            if (box == null)
                return;

            // The new path is read back through the property. A path that does not exist leaves
            // the current document as it was.
            ReadFile(box.File, box.Document);
        }

        static void OnFileContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichTextFileBox box = d as RichTextFileBox;

            if (box != null)
                box.ReadFileContent();
        }

        private void ReadFileContent()
        {
            FlowDocument flowDocument = Document;
            // A null or zero-length array clears every block instead of loading, which empties the
            // box.
            if (FileContent == null || FileContent.Length == 0)
            {
                flowDocument.Blocks.Clear();
                return;
            }

            // The range spans the whole document, so Load replaces all existing content with the
            // parsed RTF.
            TextRange textRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
            using (MemoryStream ms = new MemoryStream(FileContent))
            {
                textRange.Load(ms, DataFormats.Rtf);
            }
        }

        static void ReadFile(string inFilename, FlowDocument inFlowDocument)
        {
            if (System.IO.File.Exists(inFilename))
            {
                TextRange textRange = new TextRange(inFlowDocument.ContentStart, inFlowDocument.ContentEnd);
                // FileShare.Read lets other readers keep the file open while it is being loaded.
                FileStream fStream = new FileStream(inFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
                textRange.Load(fStream, DataFormats.Rtf);
                fStream.Close();
            }
        }
    }
}
