namespace MivaFen.Xamarin.iOS
{
	using System;

	internal sealed class PartitionDesigner
	{
		/// <summary>
		/// Computes the 32-bit FNV-1a hash over the string's UTF-16 chars. Null gives 0 and empty
		/// gives 0x811C9DC5.
		/// </summary>
		internal static UInt32 ResolveMenu(string sessionCount)
		{
			uint hash = 0;
			if (sessionCount != null)
			{
				hash = 0x811C9DC5;
				int i = 0;
				while (i < sessionCount.Length)
				{
					// Multiplication wraps modulo 2^32 under unchecked arithmetic. For example,
					// "a" becomes (0x811C9DC5 ^ 0x61) * 0x01000193 = 0xE40C292C.
					hash = ((uint)sessionCount[i] ^ hash) * 0x01000193;
					i++;
				}
			}

			return hash;
		}
	}
}
