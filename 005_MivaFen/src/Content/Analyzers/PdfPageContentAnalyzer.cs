using System;
using System.Collections.Generic;

namespace MivaFen.Content.Analyzers
{
    /// <summary>
    /// Runs a page content analysis on a page.
    /// </summary>
    public class PdfPageContentAnalyzer
    {
        #region Fields

        private PdfPage page;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of PdfPageContentAnalyzer class.
        /// </summary>
        /// <param name="page">Page to analyze.</param>
        public PdfPageContentAnalyzer(PdfPage page)
        {
            if (page == null)
            {
                // The argument name comes from a lookup by number; the text it returns is not
                // shown here.
                throw new ArgumentNullException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(15658));
            }

            this.page = page;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs ContentAnalysis on the page.
        /// </summary>
        /// <param name="contentAnalysis"></param>
        public void RunAnalysis(PdfPageContentAnalysis contentAnalysis)
        {
            // The page becomes the outermost context; forms and patterns temporarily replace it
            // while they are parsed.
            contentAnalysis.Context = page;
            // A new set on each run, so dictionaries recorded in an earlier run do not affect this
            // one. A null contentAnalysis throws NullReferenceException here.
            contentAnalysis.BatchBuildLine(new HashSet<MivaFen.Core.Cos.PdfCosDictionary>());
        }

        #endregion
    }
}
