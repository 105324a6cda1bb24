/*
 * Defines overridable members that do nothing here; ExtractRegistry returns 0 and leaves its ref
 * arguments unchanged.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BookmarkStack
	{
		public BookmarkStack()
		{
		}

		internal virtual void TestEditor(Double x, Double y, Int32 kind)
		{
		}

		internal virtual void EnablePath(Int32 index)
		{
		}

		internal virtual Int32 ExtractRegistry(ref Double x, ref Double y)
		{
			return 0;
		}

		internal virtual void OrderGroup()
		{
		}
	}
}
