/*
 * Holds one non-null page and, on each run, sets it as the given analysis's context, then calls
 * FreeDialog with a new empty dictionary set.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Content.Analyzers
{
	public class PdfPageContentAnalyzer
	{
		private PdfPage page;

		public PdfPageContentAnalyzer(PdfPage page)
		{
			if (page == null)
			{
				throw new ArgumentNullException(nameof(page));
			}

			this.page = page;
		}

		public void RunAnalysis(PdfPageContentAnalysis contentAnalysis)
		{
			contentAnalysis.Context = this.page;
			// A new set is created per call, so no set is shared between runs.
			contentAnalysis.FreeDialog(new HashSet<PdfCosDictionary>());
		}
	}
}
