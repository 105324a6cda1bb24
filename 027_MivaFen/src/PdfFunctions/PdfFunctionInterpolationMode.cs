namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Specifies interpolation mode of PdfExponentialInterpolationFunction.
	/// </summary>
	public enum PdfFunctionInterpolationMode
	{
		/// <summary>
		/// The interpolation is linear.
		/// </summary>
		Linear = 1,

		/// <summary>
		/// The interpolation is cubic spline.
		/// </summary>
		CubicSpline = 3
	}
}
