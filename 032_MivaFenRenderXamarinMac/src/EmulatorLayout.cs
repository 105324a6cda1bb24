/*
 * Computes a 32-bit FNV-1a hash over each UTF-16 char of the string; null gives 0, and an empty
 * string gives the offset basis 2166136261.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal sealed class EmulatorLayout
	{
		internal static uint ResolveIcon(string activeOptions)
		{
			uint hash = 0U;
			if (activeOptions != null)
			{
				hash = 2166136261U;
				int index = 0;
				while (index < activeOptions.Length)
				{
					hash = ((uint)activeOptions[index] ^ hash) * 16777619U;
					index++;
				}
			}
			return hash;
		}
	}
}
