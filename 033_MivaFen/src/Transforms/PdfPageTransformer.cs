using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Defines transformer object that transform page content during enumerator page information.
    /// </summary>
    public class PdfPageTransformer
    {
        PdfPage page;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageTransformer" /> class.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <exception cref="ArgumentNullException"><paramref name="page"/> is null.</exception>
        public PdfPageTransformer(PdfPage page)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            this.page = page;
        }


        /// <summary>
        /// Applies the transform.
        /// </summary>
        /// <param name="pageTransform">The page transform.</param>
        public void ApplyTransform(PdfPageTransform pageTransform)
        {
            // The context has to be set before Allocate because every step reads the container
            // from it.
            pageTransform.Context = page;
            // A new set for each call, so dictionaries handled in an earlier call do not affect
            // this one.
            pageTransform.Allocate(new HashSet<PdfCosDictionary>());
        }
    }
}
