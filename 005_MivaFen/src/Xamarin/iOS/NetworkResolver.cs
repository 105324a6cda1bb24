/*
 * A plain data holder of two uint fields, four int fields and a byte array.
 */
namespace MivaFen.Xamarin.iOS {
	class NetworkResolver {
		internal uint managerCache;
		internal int uriCache;
		internal int handlerInitialized;
		internal uint cancelPosition;
		internal int idCache;
		internal byte[] timerMap;
		internal int handlerCache;

		public NetworkResolver () {}
	}
}
