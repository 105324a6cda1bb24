namespace MivaFen.Rendering
{

    /// <summary>
	/// Defines rendering error type.
	/// </summary>
	public enum PdfRenderingErrorType
	{
		/// <summary>
		/// Any unspecified error type of Exception type.
		/// </summary>
		UnhandledException = -1,

		/// <summary>
		/// Any unspecified error.
		/// </summary>
		GenericError = 0,

		/// <summary>
		/// Invalid cos object reference.
		/// </summary>
		MissingObject = 1,

		/// <summary>
		/// Invalid cos object type.
		/// </summary>
		InvalidObjectType = 2,

		/// <summary>
		/// Invalid page content stream token.
		/// </summary>
		InvalidPageContentToken = 101,

		/// <summary>
		/// Invalid or unsupported graphic operator in content stream.
		/// </summary>
		InvalidPageContentOperator = 102,

        /// <summary>
        /// Restoring of graphics state (CTM, Soft mask, Alpha constants) exception.
        /// </summary>
        TooManyGraphicsStateRestores = 103,

		/// <summary>
        /// Missing image data in image cos stream.
        /// </summary>
		MissingImageData = 201,

        /// <summary>
        /// Insufficient image data in image cos stream. Probably wrong image header data.
        /// </summary>
		InsufficientImageData = 202
	}
}
