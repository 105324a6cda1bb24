/*
 * Keeps two shared TextFileHelper instances created once in static fields, one with false and one
 * with true; the constructor passes that flag to FileHelper.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class TextFileHelper : FileHelper
	{
		private static TextFileHelper lockHandle = new TextFileHelper(false);

		private static TextFileHelper nextPath = new TextFileHelper(true);

		internal static TextFileHelper SelectBookmark
		{
			get
			{
				return lockHandle;
			}
		}

		internal static TextFileHelper OrderSymbol
		{
			get
			{
				return nextPath;
			}
		}

		internal TextFileHelper(bool previousFilter)
			: base(previousFilter)
		{
		}
	}
}
