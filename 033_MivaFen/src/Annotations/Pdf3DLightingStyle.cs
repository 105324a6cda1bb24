/*
 * Lists twelve 3D lighting schemes; Artwork, not None, is value 0 and the default.
 */
namespace MivaFen.Annotations
{	
	public enum Pdf3DLightingStyle
	{
		Artwork,
		None,
		White,
		Day,
		Night,
		Hard,
		Primary,
		Blue,
		Red,
		Cube,
		CAD,
		Headlamp
	}
}
