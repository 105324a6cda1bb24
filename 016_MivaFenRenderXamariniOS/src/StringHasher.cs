/*
 * Computes a 32-bit FNV-1a hash over each UTF-16 char of the text. Null text returns 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal sealed class StringHasher
	{
		internal static uint ComputeHash(string text)
		{
			uint hash = default(uint);
			if (text != null)
			{
				hash = 2166136261u;
				int index = 0;
				while (index < text.Length)
				{
					// The product is computed as a long and then cast to uint, which keeps the low
					// 32 bits.
					hash = (uint)((text[index] ^ hash) * 16777619);
					index++;
				}
			}
			return hash;
		}
	}
}
