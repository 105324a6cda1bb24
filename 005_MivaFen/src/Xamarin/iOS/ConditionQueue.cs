/*
 * Hashes a string with FNV-1a over its UTF-16 characters; null yields 0, and an empty string
 * yields the offset basis.
 */
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class ConditionQueue
	{
		internal static uint ShowMemory(string nodeInitialized)
		{
			uint value;

			if (nodeInitialized != null)
			{
				// hash function.
				uint hash = 2166136261;

				for (int i = 0; i < nodeInitialized.Length; i++)
				{
					// Overflow wraps modulo 2^32 under default unchecked arithmetic.
					hash = (nodeInitialized[i] ^ hash) * 16777619;
				}

				value = hash;
			}
			else
			{
				value = 0;
			}

			return value;
		}
	}


}
