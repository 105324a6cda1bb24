using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Provides functionality to transform a PDF page by applying user defined transforms.
    /// </summary>
    public class PdfPageTransformer
    {
        /// <summary>
        /// The page whose content every transform passed to ApplyTransform is bound to; it never
        /// changes after construction.
        /// </summary>
        private PdfPage _Page;

        /// <summary>
        /// Initializes instance of the <see cref="PdfPageTransformer"/> class.
        /// </summary>
        public PdfPageTransformer(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            _Page = page;
        }


        /// <summary>
        /// Applies transform.
        /// </summary>
        public void ApplyTransform(PdfPageTransform pageTransform)
        {
            pageTransform.Context = _Page;

            // A fresh set per call, so ancestor tracking from one transform run never carries over
            // to the next.
            pageTransform.SelectDisk(new HashSet<PdfCosDictionary>());
        }
    }
}
