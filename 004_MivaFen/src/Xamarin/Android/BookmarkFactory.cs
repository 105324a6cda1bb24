/*
 * Calls BuildWindow on each of the first DisposeActivity entries of the tree's ReducePackage
 * array, in index order, and returns false.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class BookmarkFactory : ComponentSettings
	{
	    public BookmarkFactory()
	    {
	
	    }

		public bool JoinImage(ResourceStream versionCache, OtfFont currentHandler, SolutionTree activeTimer)
		{
			EditorDictionary[] registerRequest = activeTimer.ReducePackage;
			int optionsCount = activeTimer.DisposeActivity;
			int configInfo = 0;
			
			// A zero count skips the loop.
			while(configInfo < optionsCount)
			{
				registerRequest[configInfo].BuildWindow();
			
				++configInfo;
			}
			
			return false;
		}
	}
}
