/*
 * Maps a string to the entry at the same index in a parallel array, or returns an empty string
 * when there is none.
 */
using System;

namespace MivaFen.Xamarin.iOS {
	internal partial class BookmarkList {
		internal static string CheckVector(string activeValues) {
			string text = "";
			int num = Array.IndexOf<string>(BookmarkList.activeValues, activeValues);
			if (num >= 0) {
				if (num < urlDisposed.Length) {
					text = urlDisposed[num];
				}
			}
			return text;
		}
	}
}
