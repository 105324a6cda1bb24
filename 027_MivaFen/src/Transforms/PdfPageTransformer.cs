/*
 * Applies a page transform to one page: the transform's context is set to the page before it runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Mono;

namespace MivaFen.Transforms
{
	public class PdfPageTransformer
	{
		private PdfPage _page;

		public PdfPageTransformer(PdfPage page)
		{
            if (page == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(15516));
            }

			_page = page;
		}

		public void ApplyTransform(PdfPageTransform pageTransform)
		{
			pageTransform.Context = _page;
			// Each call passes a fresh, empty ancestors set.
			pageTransform.DisposeMethod(new HashSet<PdfCosDictionary>());
		}
	}
}
