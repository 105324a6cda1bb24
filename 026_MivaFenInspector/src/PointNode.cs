namespace MivaFen.Inspector
{
	/// <summary>
	/// Pooled node in which x1 and y1 hold x and y, and operatorFlag
	/// holds the flags.
	/// </summary>
	internal class PointNode
	{
		internal double x1;

		internal double y1;

		internal int operatorFlag;

		internal PointNode next;

		internal PointNode(double x, double y, int flags)
		{
			x1 = x;
			y1 = y;
			operatorFlag = flags;
		}
	}
}
