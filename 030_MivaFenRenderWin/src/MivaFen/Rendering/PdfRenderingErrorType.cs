namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents pdf render engine error type.
	/// </summary>
	public enum PdfRenderingErrorType
	{
		/// <summary>
		/// Unhandled exception.
		/// </summary>
		UnhandledException = -1,
		/// <summary>
		/// Generic error.
		/// </summary>
		GenericError,
		/// <summary>
		/// Missing object.
		/// </summary>
		MissingObject,
		/// <summary>
		/// Invalid object type.
		/// </summary>
		InvalidObjectType,
		/// <summary>
		/// Invalid page content token.
		/// </summary>
		InvalidPageContentToken = 101,
		/// <summary>
		/// Invalid page content operator.
		/// </summary>
		InvalidPageContentOperator,
		/// <summary>
		/// Too many graphics states restored.
		/// </summary>
		TooManyGraphicsStateRestores,
		/// <summary>
		/// Image data is missing.
		/// </summary>
		MissingImageData = 201,
		/// <summary>
		/// Insufficient image data.
		/// </summary>
		InsufficientImageData
	}
}
