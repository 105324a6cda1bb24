/*
 * One decoded vertex: transformed x and y, and red, green and blue in u, v and userData.
 */
namespace MivaFen.Render.Mono
{
	internal class CommandSite
	{
		internal double x;
		internal double y;
		internal double u;
		internal double v;
		internal double userData;
	}
}
