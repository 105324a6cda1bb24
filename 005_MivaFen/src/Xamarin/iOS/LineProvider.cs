/*
 * Hashes a string to 32 bits with FNV-1a, XORing in each char and then multiplying; null gives 0.
 */
namespace MivaFen.Xamarin.iOS {
	sealed class LineProvider {
		internal static uint RebuildNetwork (string text) {
			uint hash = 0;
			if (null != text) {
				hash = 2166136261u;
				for (int i = 0; (i < text.Length); i++) {
					hash = (text [i] ^ hash) * 16777619u;
				}
			}
			return hash;
		}
	}
}
