/*
 * Creates Parsers for parts related to the parent context's source part, found either by
 * relationship id or by content type. Each Parser reads the related part's content, starts from a
 * root consumer built on a context returned by Duplicate(), and passes its output to the caller's
 * target consumer. Dispose does nothing.
 */
using System;
using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocXReader.Packaging;

namespace Taldetix.Fcs.DocXReader
{
    /// <summary>
    /// Provides related Parsers, for instance the XmlParser for additional parsing, for instance headers and footers, or comments
    /// </summary>
    internal class ParserProvider : IDisposable
    {

        private ParsingContext m_parentContext;
        public ParserProvider(ParsingContext parentContext)
        {
            m_parentContext = parentContext;
        }

        public Parser GetRelatedParserByRelationId(string id, IConsumer target)
        {
            PartInfo relatedPart = m_parentContext.SourcePart.GetRelatedObjectById(id);
            ParsingContext ctx = m_parentContext.Duplicate();

            // When the part is found by relationship id, the root consumer is always a
            // BodyConsumer, whatever kind of part the id names.
            Parser parser = new Parser(relatedPart.GetContent(), new BodyConsumer(ctx), target);

            return parser;
        }

        public Parser GetRelatedParserByRelationType(string type, IConsumer target, ConsumerFactoryMethod consumerFactory)
        {
            PartInfo relatedPart = m_parentContext.SourcePart.GetRelatedPartByContentType(type);
            ParsingContext ctx = m_parentContext.Duplicate();

            Parser parser = new Parser(relatedPart.GetContent(), consumerFactory(ctx), target);

            return parser;
        }


        /// <summary>
        /// Lets callers of GetRelatedParserByRelationType choose the root consumer built on the
        /// duplicated context.
        /// </summary>
        public delegate XMLConsumer ConsumerFactoryMethod(ParsingContext context);

        public void Dispose()
        {
        }
    }
}
