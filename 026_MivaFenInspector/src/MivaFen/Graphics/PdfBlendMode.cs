namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies type of color blending.
	/// </summary>
	public enum PdfBlendMode
	{
		/// <summary>
		/// None.
		/// </summary>
		None = -1,

		/// <summary>
		/// Normal blend mode.
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Multiply blend mode.
		/// </summary>
		Multiply = 1,

		/// <summary>
		/// Screen blend mode.
		/// </summary>
		Screen = 2,

		/// <summary>
		/// Overlay blend mode.
		/// </summary>
		Overlay = 3,

		/// <summary>
		/// Darken blend mode.
		/// </summary>
		Darken = 4,

		/// <summary>
		/// Lighten blend mode.
		/// </summary>
		Lighten = 5,

		/// <summary>
		/// ColorDodge blend mode.
		/// </summary>
		ColorDodge = 6,

		/// <summary>
		/// ColorBurn blend mode.
		/// </summary>
		ColorBurn = 7,

		/// <summary>
		/// HardLight blend mode.
		/// </summary>
		HardLight = 8,

		/// <summary>
		/// SoftLight blend mode.
		/// </summary>
		SoftLight = 9,

		/// <summary>
		/// Difference blend mode.
		/// </summary>
		Difference = 10,

		/// <summary>
		/// Exclusion blend mode.
		/// </summary>
		Exclusion = 11,

		/// <summary>
		/// Hue blend mode.
		/// </summary>
		Hue = 12,

		/// <summary>
		/// Saturation blend mode.
		/// </summary>
		Saturation = 13,

		/// <summary>
		/// Color blend mode.
		/// </summary>
		Color = 14,

		/// <summary>
		/// Luminosity blend mode.
		/// </summary>
		Luminosity = 15
	}
}
