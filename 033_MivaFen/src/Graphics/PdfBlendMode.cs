namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies color blending options.
	/// </summary>
	public enum PdfBlendMode
	{
		/// <summary>
		/// None.
		/// </summary>
		None = -1,
		/// <summary>
		/// Normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Multiply.
		/// </summary>
		Multiply,
		/// <summary>
		/// Screen.
		/// </summary>
		Screen,
		/// <summary>
		/// Overlay.
		/// </summary>
		Overlay,
		/// <summary>
		/// Darken.
		/// </summary>
		Darken,
		/// <summary>
		/// Lighten.
		/// </summary>
		Lighten,
		/// <summary>
		/// ColorDodge.
		/// </summary>
		ColorDodge,
		/// <summary>
		/// ColorBurn.
		/// </summary>
		ColorBurn,
		/// <summary>
		/// HardLight.
		/// </summary>
		HardLight,
		/// <summary>
		/// SoftLight.
		/// </summary>
		SoftLight,
		/// <summary>
		/// Difference.
		/// </summary>
		Difference,
		/// <summary>
		/// Exclusion.
		/// </summary>
		Exclusion,
		/// <summary>
		/// Luminosity.
		/// </summary>
		Luminosity = 15,
		/// <summary>
		/// Saturation.
		/// </summary>
		Saturation = 13,
		/// <summary>
		/// Hue.
		/// </summary>
		Hue = 12,
		/// <summary>
		/// Color.
		/// </summary>
		Color = 14
	}
}
