/*
 * Computes a 32-bit hash of a string by XOR-ing each UTF-16 character into a running value and
 * multiplying by a fixed constant, wrapping modulo 2^32 in the default unchecked context.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal sealed class XmlFileAttribute
	{
		internal static uint TestPane(string value) 
		{
			uint hash = default;

			// Null returns 0, while an empty string returns the starting value unchanged.
			if (value != null)

			{
				hash = 2166136261;
				var index = 0;
				while (index < value.Length)
				{
					hash = (value[index] ^ hash) * 16777619;
					index++;
				}
			}

			return hash;
		}
	}
}
