namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// A flattened curve point. hlvSegment is 0 at the curve ends and 128 inside.
	/// </summary>
	internal class QueueHelper
	{
		internal double lastItem;
		internal double sourceWidthItem;
		internal int hlvSegment;
		internal QueueHelper hlvNext;

		internal QueueHelper(double itemX,
									   double itemY,
									   int hlvSegment)
		{
			this.lastItem = itemX;
			this.sourceWidthItem = itemY;
			this.hlvSegment = hlvSegment;
		}
	}
}
