/*
 * Holds one decoded vertex: transformed position and RGB colour in 0..1.
 */
namespace MivaFen.Render.Uwp
{
	internal class SolutionSerializer
	{
		internal double x;
		internal double y;
		internal double r;
		internal double g;
		internal double b;
	}
}
