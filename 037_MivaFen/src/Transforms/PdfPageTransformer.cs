/*
 * Binds a PdfPageTransform to one non-null page. ApplyTransform sets the transform's Context to
 * that page, then calls CloseConnection with a new, empty dictionary set.
 */
using MivaFen.Content;
using System;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
    public class PdfPageTransformer
    {
        PdfPage page;

        public PdfPageTransformer(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            this.page = page;
        }

        public void ApplyTransform(PdfPageTransform pageTransform)
        {
			pageTransform.Context = page;
			pageTransform.CloseConnection (new System.Collections.Generic.HashSet<Core.Cos.PdfCosDictionary> ());
        }

    }
}
