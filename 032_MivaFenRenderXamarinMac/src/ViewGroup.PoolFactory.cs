/*
 * Hashes a string FNV-1a style over its UTF-16 chars; null gives 0 and an empty string gives the
 * offset basis.
 */
namespace MivaFen.Render.Xamarin.Mac {
	internal sealed class PaneSite {
		internal static uint SelectAction (string value)
		{
			uint hash = default;
			if (value != null) {
				hash = 2166136261u;
				int index = 0;
				while (index < value.Length) {
					hash = (value [index] ^ hash) * 16777619u;
					index++;
				}
			}
			return hash;
		}
	}
}
