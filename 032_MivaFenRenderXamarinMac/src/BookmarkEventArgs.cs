/*
 * Declares a class whose overridable methods all do nothing; PrintEditor returns 0 and leaves its
 * ref arguments unchanged.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class BookmarkEventArgs
	{
		public BookmarkEventArgs()
		{
		}

		internal virtual void CleanProject(double nextData, double pathCache, int managerAvailable)
		{
		}

		internal virtual void CopyConnection(int nextData)
		{
		}

		internal virtual int PrintEditor(ref double nextData, ref double pathCache)
		{
			return 0;
		}

		internal virtual void PrintFunction()
		{
		}
	}
}
