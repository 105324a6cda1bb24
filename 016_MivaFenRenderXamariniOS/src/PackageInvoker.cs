/*
 * Computes a 32-bit FNV-1a-style hash over each UTF-16 char; null yields 0, and an empty string
 * yields the starting basis.
 */
namespace MivaFen.Render.Xamarin.iOS {
	using System;

	internal sealed class PackageInvoker {
		internal static UInt32 CleanSolution(String value) {
			UInt32 hash = default(UInt32);

			if (value != null) {
				hash = 2166136261u;

				int index = 0;
				while (index < value.Length) {
					hash = (value[index] ^ hash) * 16777619;
					index++;
				}
			}

			return hash;
		}
	}
}
