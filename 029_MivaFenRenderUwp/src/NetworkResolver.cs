namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Five members named the same as the vertex fields, in the same order.
	/// </summary>
	internal enum NetworkResolver
	{
		childSession,
		firstId,
		query,
		windowEnabled,
		activeTimer
	}
}
