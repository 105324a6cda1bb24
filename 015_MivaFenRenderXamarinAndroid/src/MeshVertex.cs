/*
 * Holds one mesh vertex: transformed position and RGB fractions.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class MeshVertex
	{
		internal double x;
		internal double y;
		internal double red;
		internal double green;
		internal double blue;
	}
}
