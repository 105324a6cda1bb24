namespace MivaFen.Inspector
{
	/// <summary>
	/// Fills a run of a coverage row with one value (ScanLine's scanline spans).
	/// </summary>
	internal static class ByteArrayFill
	{
		internal static void Fill(byte[] buffer, int offset, byte value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = value;
			}
		}
	}
}
