/*
 * Hashes a string with 32-bit FNV-1a over its UTF-16 characters; null yields 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal sealed class OptionsToken
	{
		internal static uint TestMenuItem(string value)
		{
			var hash = (uint)0;
		    if (value != null)
		    {
			    hash = 2166136261;
			    for (int i = 0; i < value.Length; i++)
			    {
				    hash = (uint) ((value[i] ^ hash) * 16777619);
			    }
		    }

			return hash;
		}
	}
}
