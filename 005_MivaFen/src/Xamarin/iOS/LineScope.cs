/*
 * Compile-time int constants: two equal to 15, then 0, 1, 2, -2, -3, -5, and the powers of two
 * 16384 and 1024.
 */
namespace MivaFen.Xamarin.iOS {
	static class LineScope {
		internal const int managerCache = 15;
		internal const int uriCache = 15;
		internal const int handlerInitialized = 0;
		internal const int cancelPosition = 1;
		internal const int idCache = 2;
		internal const int timerMap = -2;
		internal const int handlerCache = -3;
		internal const int containerCount = -5;
		internal const int firstMessage = 1 << 14;
		internal const int previousCancel = 1 << 10;
	}
}
