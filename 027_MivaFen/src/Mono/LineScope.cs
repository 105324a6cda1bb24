/*
 * Holds three single-bit constants and lockHandle, which equals all three combined.
 */
namespace MivaFen.Mono
{
	internal class LineScope
	{
		internal const int rootPath = 1;

		internal const int captionCollection = 2;

		internal const int addressHeader = 4;

		internal const int lockHandle = 7;
	}
}
