/*
 * Enumerates four parameter names as members with the default values zero through three.
 */
namespace MivaFen.Render.Uwp
{
	internal enum OutlineInfo
	{
		BitsPerCoordinate,
		BitsPerComponent,
		BitsPerFlag,
		VerticesPerRow
	}
}
