namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One codespace range of a CMap (Pane): codes of ByteCount bytes from Low to
	/// High (see Pane.SortImage).
	/// </summary>
	internal class CodespaceRange
	{
		internal ushort ByteCount;
		internal ushort Low;
		internal ushort High;

		internal CodespaceRange(ushort byteCount, ushort low, ushort high)
		{
			ByteCount = byteCount;
			Low = low;
			High = high;
		}
	}
}
