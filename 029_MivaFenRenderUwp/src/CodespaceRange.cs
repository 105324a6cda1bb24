namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One codespace range of a CMap: codes of ByteCount bytes from Low to
	/// High (see CMap.ReadCode).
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
