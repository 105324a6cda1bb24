/*
 * Finds a string's index in lastFont and returns the lastPath entry there, or an empty string when
 * absent.
 */
using System;

namespace MivaFen.Win
{
	internal partial class ConfigLoader
	{
		private static string[] lastFont;
		private static string[] lastPath;

		internal static string RegisterClient(string lastFont)
		{
			string result = "";

			int idx = Array.IndexOf(ConfigLoader.lastFont, lastFont);

			if (idx >= 0 && idx < lastPath.Length)
			{
				result = lastPath[idx];
			}

			return result;
		}
	}
}
