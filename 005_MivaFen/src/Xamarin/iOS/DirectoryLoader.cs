/*
 * Holds only 32-bit integer constants, so it is used through its type name and never needs an
 * instance.
 */
namespace MivaFen.Xamarin.iOS
{
	internal struct DirectoryLoader
	{
		/// <summary>
		/// Several members share a value. logToken, nextPropStore and parentManager are all 0, and
		/// wrapper and urlInstance are both 1. Two of these cannot both be case labels in one
		/// switch, because that would be a duplicate-label compile error.
		/// </summary>
		internal const int sessionCount = 0x62706C63;
		internal const int activePath = 0x72657363;
		internal const int filterInitialized = 0x63646566;
		internal const int parentQuery = 0x636F6C72;
		internal const int optionsCollection = 0x636D6170;
		internal const int parentFilter = 0x6A703263;
		internal const int logToken = 0x00000000;
		internal const int urlSet = 0x00000011;
		internal const int lastNames = 0x00000010;
		internal const int wrapper = 0x00000001;
		internal const int nextPropStore = 0x00000000;
		internal const int colorToken = 0x72657364;
		internal const int previousGenerator = 0x66747970;
		internal const int propStoreHandle = 0x6A703220;
		internal const int childLine = 0x69686472;
		internal const int managerList = 0x00000007;
		internal const int parentManager = 0x00000000;
		internal const int urlInstance = 0x00000001;
		internal const int activeQuery = 0x00000100;

		internal const int idPosition = 0x64703269;
		internal const int outputList = 0x6A703268;
		internal const int addressPosition = 0x6A502020;
		internal const int cancelPosition = 0x70636C72;
		internal const int currentCancel = 0x72726571;
		internal const int idCount = 0x72657320;
		internal const int nameList = 0x75726C20;
		internal const int captionPosition = 0x75756964;
		internal const int reasonToken = 0x75696E66;
		internal const int propStoreLength = 0x75637374;
		internal const int cancelLength = 0x786D6C20;
	}
}
