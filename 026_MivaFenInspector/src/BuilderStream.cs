namespace MivaFen.Inspector
{
	/// <summary>
	/// Pooled node in which lineAvailable and managerInitialized hold x and y, and activeMessage
	/// holds the flags.
	/// </summary>
	internal class BuilderStream
	{
		internal double lineAvailable;

		internal double managerInitialized;

		internal int activeMessage;

		internal BuilderStream lastPropStore;

		internal BuilderStream(double x, double y, int flags)
		{
			lineAvailable = x;
			managerInitialized = y;
			activeMessage = flags;
		}
	}
}
