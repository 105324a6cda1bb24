namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Specifies a linked entry with a pixel count.
	/// </summary>
	internal class PartitionInfo : ActivatorTree
	{
		/// <summary>
		/// Specifies the pixel count.
		/// </summary>
		internal int previousOutput;
		/// <summary>
		/// Specifies the linked entry.
		/// </summary>
		internal PartitionInfo fontHeader;

		/// <summary>
		/// Initializes a new instance of the <see cref="PartitionInfo"/> class.
		/// </summary>
		/// <param name="first">The first value.</param>
		/// <param name="second">The second value.</param>
		/// <param name="pixelCount">The pixel count.</param>
		internal PartitionInfo(double first, double second, int pixelCount) : base(first, second)
		{
			// The count is kept alongside the two values passed to the base class. fontHeader
			// links to the next entry and is not set here.
			previousOutput = pixelCount;
		}
	}
}
