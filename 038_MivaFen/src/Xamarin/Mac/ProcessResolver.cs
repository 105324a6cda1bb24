/*
 * Hashes a string with 32-bit FNV-1a over its UTF-16 code units. Null yields 0, and an empty
 * string yields 2166136261.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal sealed class ProcessResolver
	{
		internal static uint DeleteGroup(string registryCore)
		{
			const uint offset = 2166136261;
			const uint divKey = 16777619;

			uint a = 0;

			if (registryCore != null)
			{
				a = offset;

				for (int i = 0; i < registryCore.Length; i++)
				{
					a = ((uint)registryCore[i] ^ a) * divKey;
				}
			}

			return a;
		}
	}
}
