namespace MivaFen.Rendering
{

    /// <summary>
    /// Defines error handling when rendering the page content stream.
    /// </summary>
    public enum PdfRenderingErrorHandling
    {
		/// <summary>
		/// Throw PdfRenderingException when rendering errors occur. Indefinietly stop rendering.
		/// </summary>
		ThrowException,


		/// <summary>
        /// Throw PdfRenderingException when any rendering erros occur.
        /// </summary>
        ThrowExceptionForAnyErrors,


        /// <summary>
        /// Ignore only PdfPage.Contents rendering errors - continue rendering on OptionalCotentGroup and AnnotationFactory elements.
        /// </summary>
        IgnorePageContentErrors,


        /// <summary>
        /// Ignore all rendering errors.
        /// </summary>
        IgnoreAllErrors,


        /// <summary>
        /// Ignore only PdfPage.Contents rendering errors and continue rendering - continue rendering on OptionalCotentGroup and AnnotationFactory elements.
        /// Indefinately stop rendering of page content stream.
        /// </summary>
        IgnorePageContentErrorsAndContinue,

        /// <summary>
        /// Ignore all rendering errors and continue rendering. Indefinately stop rendering of page content stream.
        /// </summary>
        IgnoreAllErrorsAndContinue
    }
}
