/*
 * Holds one point with its integer type and the next node in a pool chain.
 */
namespace SeldaZo
{
	internal class LineType
	{
		internal double firstFont, categoryMap;
		internal int fontInstance;
		internal LineType childNode;

		internal LineType(double x, double y, int type)
		{
			this.firstFont = x;
			this.categoryMap = y;
			this.fontInstance = type;
		}
	}
}
