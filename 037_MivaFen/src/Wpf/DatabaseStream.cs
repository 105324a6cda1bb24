/*
 * Six integer constants with no behaviour of their own, counting down one at a time from 1 through
 * 0 to -4.
 */
namespace MivaFen.Wpf
{
	internal class DatabaseStream
	{
		internal const int generator = 1;

		internal const int currentManager = 0;

		internal const int parentAddress = -1;

		internal const int syncObjectLength = -2;

		internal const int childName = -3;

		internal const int keywordsHandle = -4;
	}
}
