using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;

namespace MivaFen.Content.Analyzers
{
    /// <summary>
    /// Provides support for analyzing PDF page content.
    /// </summary>
    public class PdfPageContentAnalyzer
    {
        PdfPage sourcePage;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfPageContentAnalyzer(PdfPage page)
        {
            // The check is done at construction so that a missing page fails here rather than
            // later inside the analysis.
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            sourcePage = page;
        }

        /// <summary>
        /// Runs content analysis.
        /// </summary>
        public void RunAnalysis(PdfPageContentAnalysis contentAnalysis)
        {

            // Setting the page as context must come before the run, because Analyze reads
            // the Contents entry from the context. Passing an analysis object that is null throws
            // here when the property is set.
            contentAnalysis.Context = sourcePage;

            // Each run starts with an empty set, so no state from an earlier run carries over into
            // this one.
            contentAnalysis.Analyze(new HashSet<PdfCosDictionary>());
        }
    }
}
