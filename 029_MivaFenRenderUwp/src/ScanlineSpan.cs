namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One run of covered pixels in a scan line (ScanLine): the first pixel's x, the run length
	/// and the index of its first coverage byte in the scan line's coverage array.
	/// </summary>
	internal class ScanlineSpan
	{
		internal int x;
		internal int length;
		internal int coverOffset;
	}
}
