/*
 * Error handling policies for rendering. ThrowException is 0 and so is the default value.
 */
namespace MivaFen.Rendering
{
	public enum PdfRenderingErrorHandling
	{
		ThrowException,
		ThrowExceptionForAnyErrors,
		IgnorePageContentErrors,
		IgnoreAllErrors,
		IgnorePageContentErrorsAndContinue,
		IgnoreAllErrorsAndContinue
	}
}
