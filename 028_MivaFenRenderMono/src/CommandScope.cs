/*
 * Holds fixed integer, double and float constants and no state or code. Some come in related
 * pairs: handlerEnabled and propStoreAvailable are negatives of each other, and containerHandle
 * and firstSession are each one more than idHeader and lastAddress.
 */
namespace MivaFen.Render.Mono
{
	internal class CommandScope
	{
		internal const int propStoreAvailable = -1048576;
		internal const int handlerEnabled = 1048576;
		internal const double logDisposed = 2.2204460492503131E-16;
		internal const double colorHandle = 1.4142135623730951;
		internal const int rootSession = 32;
		internal const float handlerCache = 3.14159274f;
		internal const int timerInitialized = 17;
		internal const int lastReason = 15;
		internal const int addressInstance = 256;
		internal const int rootQuery = 8;
		internal const int lastAddress = 256;
		internal const int firstSession = 255;
		internal const int firstNode = 12;
		internal const int containerHandle = 4096;
		internal const int idHeader = 4095;
	}
}
