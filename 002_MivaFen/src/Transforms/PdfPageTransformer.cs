using System;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Provides page content transform functionality
    /// </summary>
    public class PdfPageTransformer
    {
        private PdfPage page;

        /// <summary>
        /// Initializes new instance of the PdfPageTransformer class.
        /// </summary>
        /// <param name="page">Page to write instructions to</param> 
        public PdfPageTransformer(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            this.page = page;
        }

        /// <summary>
        /// Applies a transform on the associated page
        /// </summary>
        /// <param name="pageTransform">A transform to apply</param>
        public void ApplyTransform(PdfPageTransform pageTransform)
        {
            // The page becomes the context before transforming, because Transform reads its
            // resources and writes its contents.
            pageTransform.Context = page;
            pageTransform.Transform();
        }
    }
}
