namespace MivaFen.Inspector
{
	internal class ScanlineSpan
	{
		internal int x;

		internal int length;

		internal int coverOffset;
	}
}
