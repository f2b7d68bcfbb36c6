/*
 * Reads a WordprocessingML package (.docx, .docm, .dotx or .dotm) and streams its content to
 * Consumer as document elements. Start opens the OPC package from Source.Data, finds the main
 * document part and creates the shared ParsingContext. ParseDocument then reads the related
 * settings, theme, font, style, numbering and footnote/endnote parts into that context before it
 * parses the body, and it places all of this between an opening and a closing Document element.
 * Each part goes through a Parser paired with a part-specific XMLConsumer, and the tables it fills
 * live on the context where later steps can reach them. Finish and Dispose release the context and
 * the package.
 */
using System;
using System.IO;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;
using Taldetix.Fcs.DocXReader.Packaging;
using Taldetix.Interop.Logging;

[assembly: FcsImplementation]

namespace Taldetix.Fcs.DocXReader
{
    [ExtensionImplemented(".docx")]
    [ExtensionImplemented(".docm")]
    [ExtensionImplemented(".dotx")]
    [ExtensionImplemented(".dotm")]
    [FcsDocumentClass(DocumentClasses.WordProcessor)]
    public class Reader : ReaderBase
    {
        /// <summary>
        /// Throws before touching any package when there is no source stream. Open must run before
        /// the context is created.
        /// </summary>
        protected override void Start()
        {
            if (Source == null || Source.Data == null)
                throw new FcsException("The source data stream for the Docx reader is missing");

            // Open returns early when a package is already loaded, so calling Start again reuses
            // the same package and main part but gets a fresh context.
            Open();
            m_Context = new ParsingContext();
        }

        protected override void ParseDocument()
        {
            // Document(true) opens the document for the consumer, and the matching Document(false)
            // at the end closes it.
            Consumer.AddElement(new Document(true));

            // The definition parts are read with the start context and with SourcePart set to the
            // main part. The document default context is applied only after all of them, just
            // before the body.
            m_Context.SetDefaultStartContext();
            m_Context.SourcePart = m_mainDocPart;
            ParseDocumentSettings();
            ParseThemes();
            ParseFontTable();
            ParseStyleSheet();
            ParseNumbering();
            ParseNoteSeparators();
            m_Context.SetDocumentDefaultContext();

            // The flag is set only around ParseBody, so it is false while the definition parts
            // above are parsed.
            m_Context.ParsingBody = true;
            ParseBody();
            m_Context.ParsingBody = false;

            Consumer.AddElement(new Document(false));
        }

        protected override void Finish()
        {
            Context.Dispose();
        }

        private void ParseBody()
        {
            try
            {
                // EmitContextStart runs before Parse on the same parser. Any failure, including
                // one raised while reading the part, is rethrown as an FcsException that wraps the
                // original.
                using (Parser parser = new Parser(m_mainDocPart.GetContent(), new BodyConsumer(Context), Consumer))
                {
                    parser.EmitContextStart();
                    parser.Parse();
                }
            }
            catch (Exception e)
            {
                throw new FcsException("Failure parsing the main body of the document", e);
            }
        }

        /// <summary>
        /// The footnote and endnote parts are each optional and use the same consumer type, and a
        /// missing part is skipped. Parse errors here reach the caller without the FcsException
        /// wrapper that the other parts add.
        /// </summary>
        private void ParseNoteSeparators()
        {
            Stream partData = GetPartData("application/vnd.openxmlformats-officedocument.wordprocessingml.footnotes+xml");
            if (partData != null)
                ParseStream(partData, new FootnoteEndnoteSeparatorConsumer(Context));

            partData = GetPartData("application/vnd.openxmlformats-officedocument.wordprocessingml.endnotes+xml");
            if (partData != null)
                ParseStream(partData, new FootnoteEndnoteSeparatorConsumer(Context));
        }

        private void ParseDocumentSettings()
        {
            Stream partData = GetPartData("application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml");
            if (partData == null)
                return;
            // Settings are parsed into a fresh DocumentFormatting, and the handler also receives
            // the context.
            ParseStream(partData, new settings_Handler(new DocumentFormatting(), Context));
        }

        /// <summary>
        /// Helper for parts that need no extra setup. The parser is disposed even when Parse
        /// throws, and the exception is not wrapped.
        /// </summary>
        private void ParseStream(Stream inStream, XMLConsumer handler)
        {
            using (Parser parser = new Parser(inStream, handler, Consumer))
                parser.Parse();
        }

        private void ParseNumbering()
        {
            try
            {
                Stream partData = GetPartData("application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml");
                if (partData == null)
                    return;

                // ListInformation is created only when a numbering part exists, so it stays null
                // for a document without one. An existing instance is reused.
                if (Context.ListInformation == null)
                    Context.ListInformation = new ListInformation();

                using (Parser parser = new Parser(partData, new numbering_Handler(Context.ListInformation, Context), Consumer))
                    parser.Parse();
            }
            catch (Exception e)
            {
                throw new FcsException("Failure parsing the list numbering information of the document", e);
            }
        }

        private void ParseThemes()
        {
            try
            {
                Stream partData = GetPartData("application/vnd.openxmlformats-officedocument.theme+xml");
                if (partData == null)
                    return;

                using (Parser parser = new Parser(partData, new theme_Handler(Context.ThemeTable, Context), Consumer))
                    parser.Parse();
            }
            catch (Exception e)
            {
                throw new FcsException("Failure parsing the stylesheet information of the document", e);
            }
        }
        
        private void ParseStyleSheet()
        {
            try
            {
                Stream partData = GetPartData("application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml");
                if (partData == null)
                    return;

                using (Parser parser = new Parser(partData, new styles_Handler(Context.StyleSheet, Context), Consumer))
                {
                    parser.Parse();
                    // Called only after Parse has consumed the whole styles part, so every style
                    // definition is in the stylesheet before references to later-defined styles
                    // are resolved.
                    Context.ResolveStylesWithForwardBasedOnReference();
                }
            }
            catch (Exception e)
            {
                throw new FcsException("Failure parsing the stylesheet information of the document", e);
            }
        }

        private void ParseFontTable()
        {
            try
            {
                // The font table is created before the part lookup, so it exists even when the
                // document has no font table part.
                if (Context.FontTable == null)
                    Context.FontTable = new FontTable();

                Stream partData = GetPartData("application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml");
                if (partData == null)
                    return;

                using (Parser parser = new Parser(partData, new fonts_Handler(Context.FontTable, Context), Consumer))
                    parser.Parse();
            }
            catch (Exception e)
            {
                throw new FcsException("Failure parsing the font information of the document", e);
            }
        }

        /// <summary>
        /// Returns the content of the main part's related part with the given content type, or null
        /// when there is none. Lookup or read failures are logged and rethrown as an FcsException
        /// that names the content type.
        /// </summary>
        private Stream GetPartData(string contentType)
        {
            try
            {
                PartInfo part = m_mainDocPart.GetRelatedPartByContentType(contentType);
                if (part != null)
                    return part.GetContent();
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new FcsException("Failed to get content for part with ContentType=" + contentType, e);
            }

            return null;
        }

        private void Open()
        {
            // This guard makes Open idempotent, so an already loaded package is never reopened.
            if (m_package != null)
                return;

            m_package = new OPCPackage(Source.Data);
            // A package with no content types is rejected here instead of failing later in the
            // part lookups.
            if (m_package.GetContentTypes().Count == 0)
                throw new FcsException("The file data supplied for reading contained no readable content");

            // The four main-part content types, for documents, templates and their macro-enabled
            // variants, are passed to a single lookup as one comma-separated string.
            m_mainDocPart = m_package.RootPart.GetRelatedPartByContentType("application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml,"
                                                                          + "application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml,"
                                                                          + "application/vnd.ms-word.document.macroEnabled.main+xml,"
                                                                          + "application/vnd.ms-word.template.macroEnabledTemplate.main+xml");
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // This block runs only on explicit disposal with a package loaded. Clearing
                // m_package makes a second call skip it, and base.Dispose runs in every case
                // through finally.
                if (disposing && m_package != null)
                {
                    m_package.Dispose();
                    m_Context?.Dispose();
                    m_package = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// This reader provides no summary provider.
        /// </summary>
        public override ISummaryProvider SummaryProvider => null;

        #region Private Members

        private Packaging.OPCPackage m_package;
        private ParsingContext m_Context;
        private Packaging.PartInfo m_mainDocPart;
        #endregion

        /// <summary>
        /// The consumers are given this context when they are constructed. The setter replaces the
        /// instance that later parsing steps read.
        /// </summary>
        internal ParsingContext Context
        {
            get { return m_Context; }
            set { m_Context = value; }
        }
    }
}
