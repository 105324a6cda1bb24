/*
 * Nine consecutive integer codes, 0 through 8, named by constants. Every value fits in four bits.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DeviceStack
	{
		public const int nodeInitialized = 0;
		public const int nextData = 1;
		public const int childId = 2;
		public const int sessionLength = 3;
		public const int containerSet = 4;
		public const int syncObjectSet = 5;
		public const int userDataHeader = 6;
		public const int valuesEnabled = 7;
		public const int parentCancel = 8;

	}
}
