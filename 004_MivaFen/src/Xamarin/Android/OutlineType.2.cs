/*
 * Finds the string in versionCache and returns rootContainer's entry at the same index, or an
 * empty string if the string is absent or the index is beyond rootContainer.
 */
using System;

namespace MivaFen.Xamarin.Android {
	internal partial class OutlineType {
		internal static string NavigateMenuItem(string versionCache) {
			string outdatedTitle = ""; 
			int outdatedId = Array.IndexOf(OutlineType.versionCache, versionCache);
			if (outdatedId >= 0) {
				if (outdatedId < rootContainer.Length) {
					outdatedTitle = rootContainer[outdatedId];
				}
			}
			return outdatedTitle;
		}
	}
}
