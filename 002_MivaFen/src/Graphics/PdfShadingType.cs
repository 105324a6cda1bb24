namespace MivaFen.Graphics
{
	/// <summary>
	/// The /ShadingType values of the shadings this library builds; each value is the number
	/// stored in the shading dictionary.
	/// </summary>
	public enum PdfShadingType
	{
		Function = 1,
		Axial = 2,
		Radial = 3
	}
}
