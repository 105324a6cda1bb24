namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// A pooled bezier point; next links to the following record in the pool.
	/// </summary>
	internal class PointNode
	{
		internal PointNode next;

		internal double x1;

		internal double y1;

		internal int operatorFlag;

		internal PointNode(double x1, double y1, int operatorFlag)
		{
			this.operatorFlag = operatorFlag;
			this.x1 = x1;
			this.y1 = y1;
		}
	}
}
