/*
 * Bit-flag constants; colorHandle, 0x70, is currentLog, firstId and parentFilter combined (0x10 |
 * 0x20 | 0x40).
 */
namespace MivaFen.Wpf
{
	internal class DatabaseTable
	{
		internal const int valuesEnabled = 0x02;
		internal const int optionsCollection = 0x04;
		internal const int currentMessage = 0x08;
		internal const int currentLog = 0x10;
		internal const int firstId = 0x20;
		internal const int parentFilter = 0x40;
		internal const int colorHandle = 0x70;
	}
}
