/*
 * Six named integer constants numbered zero through five in declaration order, with no other
 * members.
 */
namespace MivaFen.Wpf
{
	internal class ViewProvider
	{
		internal const int generator = 0;

		internal const int currentManager = 1;

		internal const int parentAddress = 2;

		internal const int syncObjectLength = 3;

		internal const int childName = 4;

		internal const int keywordsHandle = 5;
	}
}
