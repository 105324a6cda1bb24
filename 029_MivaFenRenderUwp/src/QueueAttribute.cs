namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One codespace range of a CMap (Pane): codes of CloseConnection bytes from HideRegistry to
	/// RebuildActivity (see Pane.SortImage).
	/// </summary>
	internal class QueueAttribute
	{
		internal ushort CloseConnection;
		internal ushort HideRegistry;
		internal ushort RebuildActivity;

		internal QueueAttribute(ushort byteCount, ushort low, ushort high)
		{
			CloseConnection = byteCount;
			HideRegistry = low;
			RebuildActivity = high;
		}
	}
}
