/*
 * Maps a key to the string at the same index in a parallel static array, or returns an empty
 * string.
 */
using System;
namespace MivaFen.Uwp
{
	internal partial class ContextOptions
	{
		private static string[] keywordsSet;
		private static string[] handlerInstance;
		internal static string OrderPane(string keywordsSet)
		{
			string result = "";
			int num = Array.IndexOf<string>(ContextOptions.keywordsSet, keywordsSet);
			if (num >= 0)
			{
				// A key whose index lies past the end of the second array also yields the empty
				// string.
				if (num < ContextOptions.handlerInstance.Length)
				{
					result = ContextOptions.handlerInstance[num];
				}
			}
			return result;
		}
	}
}
