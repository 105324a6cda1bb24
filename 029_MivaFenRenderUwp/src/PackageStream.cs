namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// The first four of those same names, in the same order.
	/// </summary>
	internal enum PackageStream
	{
		childSession,
		firstId,
		query,
		windowEnabled
	}
}
