namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Error messages of PdfPageRenderer (the class is missing in every copy of the part; the texts
	/// follow the constant names).
	/// </summary>
	internal static class Messages
	{
		internal const string ATTEMPTING_TO_SET_INCORRECT_STRIDE_TO_PDFREADERSETTINGS = "Attempting to set an incorrect output image size in the renderer settings.";
		internal const string ATTEMPTING_TO_SET_INCORRECT_SIZE_TO_PDFREADERSETTINGS = "Attempting to set a rendering surface of incorrect size in the renderer settings.";
		internal const string RENDERING_SURFACE_SIZE = "Rendering surface size: {0} x {1}.";
		internal const string RENDERING_IMAGE_SIZE = "Rendering image size: {0} x {1}.";
	}
}
