/*
 * Pools GroupScope objects for reuse. AllocateToolbox returns the next one in the list and appends
 * a new one only when the list runs out. QuoteTreeNode rewinds the index, so later calls hand back
 * the same objects with their old field values.
 */
using System.Collections.Generic;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class BookmarkDictionary
	{
		internal List<GroupScope> fontCache;
		internal int lastHandler;

		internal BookmarkDictionary()
		{
			fontCache = new List<GroupScope>();
			lastHandler = 0;
		}
		internal GroupScope AllocateToolbox()
		{
			GroupScope result = null;
			if (lastHandler < fontCache.Count)
			{
				result = fontCache[lastHandler];
			}
			else
			{
				result = new GroupScope();
				fontCache.Add(result);
			}
			lastHandler++;

			return result;
		}
		internal void QuoteTreeNode()
		{
			lastHandler = 0;
		}
	}
}
