/*
 * Looks up a category's position in one static array and returns the string at that position in a
 * parallel array, or an empty string.
 */
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace MivaFen.Uwp
{
    internal partial class ServerQueue
    {
		private static String[] activeCategory;
		private static String[] nextLine;

		internal static String IncreaseFunction(String activeCategory)
		{
			String functionOption = "";

			// The class-qualified name is needed because the parameter shadows the static field.
			int index = Array.IndexOf(ServerQueue.activeCategory, activeCategory);
			if (index >= 0)
			{
				// Guards against nextLine being shorter than the category array.
				if (index < nextLine.Length)
				{
					functionOption = (String)nextLine[index];
				}
			}

			return functionOption;
		}
	}
}
