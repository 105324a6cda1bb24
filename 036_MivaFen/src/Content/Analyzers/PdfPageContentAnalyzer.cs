using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Content.Analyzers
{
    /// <summary>
    ///     Provides method that analyzes page content.
    /// </summary>
    public class PdfPageContentAnalyzer
    {
        /// <summary>
        ///     Represents the <see cref="PdfPage" /> that is analyzed.
        /// </summary>
        private PdfPage analyzedPage;

        /// <summary>
        ///     Creates new instance of the <see cref="PdfPageContentAnalyzer" />
        /// </summary>
        /// <param name="page">Page that should be analyzed.</param>
        public PdfPageContentAnalyzer(PdfPage page)
        {
            // Rejecting null here means analyzedPage is never null once constructed.
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            analyzedPage = page;
        }

        /// <summary>
        ///     Analyzes page content.
        /// </summary>
        /// <param name="contentAnalysis">Results of the page content analysis.</param>
        public void RunAnalysis(PdfPageContentAnalysis contentAnalysis)
        {
            // The page becomes the analysis context before InsertMethod runs; a null
            // contentAnalysis throws NullReferenceException here.
            contentAnalysis.Context = analyzedPage;
            // InsertMethod gets a fresh empty set on every run, so no dictionaries are marked as
            // visited from an earlier analysis.
            contentAnalysis.InsertMethod(new HashSet<PdfCosDictionary>());
        }
    }
}
