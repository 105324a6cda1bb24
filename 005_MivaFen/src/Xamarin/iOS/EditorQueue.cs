/*
 * Bit masks: single bits 0 to 4, containerSet uniting bits 1 to 3, a field spanning bits 5 to 7,
 * and eight bits from bit 8 up.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class EditorQueue
	{
		internal const int nodeInitialized = (1 << 0);
		internal const int nextData = (1 << 1);
		internal const int childId = (1 << 2);
		internal const int sessionLength = (1 << 3);
		internal const int containerSet = nextData | childId | sessionLength;
		internal const int syncObjectSet = (1 << 4);
		internal const int userDataHeader = (1 << 5) | (1 << 6) | (1 << 7);
		internal const int valuesEnabled = 0xFF << 8;
	}
}
