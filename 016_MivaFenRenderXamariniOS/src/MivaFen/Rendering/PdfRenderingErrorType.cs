/*
 * Error codes in ranges. The general codes run from -1 to 2, the page content codes from 101 and
 * the image data codes from 201.
 */
namespace MivaFen.Rendering
{
	public enum PdfRenderingErrorType
	{
		UnhandledException = -1,
		GenericError,
		MissingObject,
		InvalidObjectType,
		InvalidPageContentToken = 101,
		/// <summary>
		/// The implicit values continue from 101, so this is 102 and TooManyGraphicsStateRestores
		/// is 103.
		/// </summary>
		InvalidPageContentOperator,
		TooManyGraphicsStateRestores,
		MissingImageData = 201,
		/// <summary>
		/// This one is 202.
		/// </summary>
		InsufficientImageData
	}
}
