/*
 * Static class of int constants. sessionCount and activePath are both 0x0F, parentFilter, logToken
 * and urlSet are negative, and lastNames is 16384 while wrapper is 1024.
 */
namespace MivaFen.Xamarin.iOS
{
	internal static class ServerFactory
	{
		internal const int sessionCount = 0x0F;
		internal const int activePath = 0x0F;
		internal const int filterInitialized = 0x00;
		internal const int parentQuery = 0x01;
		internal const int optionsCollection = 0x02;
		internal const int parentFilter = -2;
		internal const int logToken = -3;
		internal const int urlSet = -5;
		internal const int lastNames = 0x4000;
		internal const int wrapper = 0x400;
	}
}
