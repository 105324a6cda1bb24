namespace MivaFen.Rendering
{
	/// <summary>
	/// Specifies error handing algorithm.
	/// </summary>
	public enum PdfRenderingErrorHandling
	{
		/// <summary>
		/// Throw first encountered error as exception.
		/// </summary>
		ThrowException,
		/// <summary>
		/// Throw any encountered error as exception.
		/// </summary>
		ThrowExceptionForAnyErrors,
		/// <summary>
		/// Skip errors when working with page content.
		/// </summary>
		IgnorePageContentErrors,
		/// <summary>
		/// Skip any encountered errors.
		/// </summary>
		IgnoreAllErrors,
		/// <summary>
		/// Skip errors when working with page content and continue rendering after first found error.
		/// </summary>
		IgnorePageContentErrorsAndContinue,
		/// <summary>
		/// Skip any errors and continue rendering after first found error. 
		/// </summary>
		IgnoreAllErrorsAndContinue
	}
}
