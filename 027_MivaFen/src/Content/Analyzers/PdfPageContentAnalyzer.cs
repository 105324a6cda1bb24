/*
 * Runs an analysis over one page: the constructor rejects a null page, and RunAnalysis points the
 * analysis at that page and starts its pass.
 */
using System;

namespace MivaFen.Content.Analyzers
{
    public class PdfPageContentAnalyzer
    {
        private PdfPage syncObjectHandle;

        public PdfPageContentAnalyzer(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException(Mono.ClientSettings.CloneDirectory(15516));
            }
            syncObjectHandle = page;
        }

        public void RunAnalysis(PdfPageContentAnalysis contentAnalysis)
        {
            contentAnalysis.Context = syncObjectHandle;
            // Each call creates a fresh empty set, so repeated runs share no entries. A null
            // contentAnalysis throws NullReferenceException.
            contentAnalysis.BatchBuildTeltanex(new System.Collections.Generic.HashSet<Core.Cos.PdfCosDictionary>());
        }
    }
}
