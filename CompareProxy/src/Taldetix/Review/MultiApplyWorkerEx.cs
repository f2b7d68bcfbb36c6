using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Taldetix.RedlineML.ObjectModel;

namespace Taldetix.Review.ApplyController
{
    /// <summary>One version of a document (.docx); a contribution is a later version whose parent is the original.</summary>
    public class DocumentVersionInfo
    {
        private DocumentVersionInfo _parentVersion;

        public DocumentVersionInfo(Stream docx, bool isOriginal)
        {
            Docx = docx;
            IsOriginal = isOriginal;
        }

        public Stream Docx { get; }
        public bool IsOriginal { get; }
        public bool IsContribution { get; set; }

        /// <summary>Setting the parent registers this version as one of the parent's contributions.</summary>
        public DocumentVersionInfo ParentVersion
        {
            get { return _parentVersion; }
            set
            {
                _parentVersion = value;
                value?.Contributions.Add(this);
            }
        }

        internal List<DocumentVersionInfo> Contributions { get; } = new List<DocumentVersionInfo>();
    }

    public class ApplyResult
    {
        /// <summary>The resulting .docx.</summary>
        public Stream Output { get; internal set; }
    }

    /// <summary>
    /// Applies the changes of each contribution (the redline between the original and it) onto a copy
    /// of the original .docx, as Word tracked insertions and deletions (or plainly when trackChanges is false).
    /// </summary>
    public class MultiApplyWorkerEx
    {
        private readonly DocumentVersionInfo _original;
        private readonly Func<DocumentVersionInfo, DocumentVersionInfo, RedlineDocument> _redlineFor;
        private readonly bool _trackChanges;

        public MultiApplyWorkerEx(DocumentVersionInfo original, Func<DocumentVersionInfo, DocumentVersionInfo, RedlineDocument> redlineFor, bool trackChanges)
        {
            _original = original;
            _redlineFor = redlineFor;
            _trackChanges = trackChanges;
        }

        /// <summary>includeChange(contribution number from 1, change number) picks the changes to apply.</summary>
        public ApplyResult ApplyChanges(Func<int, int, bool> includeChange)
        {
            var output = new MemoryStream();
            _original.Docx.CopyTo(output);
            using (var doc = WordprocessingDocument.Open(output, true))
            {
                var contributions = _original.Contributions.Where(c => c.IsContribution).ToList();
                for (var i = 0; i < contributions.Count; i++)
                {
                    var contributionId = i + 1;
                    var redline = _redlineFor(_original, contributions[i]);
                    new RedlineApplier(doc, _trackChanges, n => includeChange(contributionId, n)).Apply(redline);
                }
            }
            return new ApplyResult { Output = output };
        }
    }
}
