namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One output point with its code. hlvNext only links nodes inside the pool.
	/// </summary>
	internal class RegistryTable
	{
		internal int hlvSegment;
		internal double lastItem;
		internal double sourceWidthItem;

		internal RegistryTable hlvNext;

		internal RegistryTable(double itemX,
									   double itemY,
									   int hlvSegment)
		{
			this.hlvSegment = hlvSegment;
			this.lastItem = itemX;
			this.sourceWidthItem = itemY;
		}
	}
}
