/*
 * Holds one bit tree's width and its per-node context bytes for decoding.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class BitTree
	{
		internal int bitCount = 0;

		/// <summary>
		/// Create sizes this to 2^bitCount; Decode reads nodes 1 upward.
		/// </summary>
		internal byte[] contexts = null;
	}
}
