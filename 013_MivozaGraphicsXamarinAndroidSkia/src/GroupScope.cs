/*
 * Plain record of nine integer fields with no logic, handed out and reused by BookmarkDictionary.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class GroupScope
	{
		internal int fontCache;
		internal int lastHandler;
		internal int pathList;
		internal int variable;
		internal int versionHandle;
		internal int generatorSet;
		internal int outputAvailable;
		internal int reasonSet;
		internal int lockHeader;
	}
}
