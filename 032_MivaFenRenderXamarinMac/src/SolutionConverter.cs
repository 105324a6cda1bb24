/*
 * Declares five constants numbered 0 to 4, named like PathInvoker's first five.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum SolutionConverter
	{
		variableID,
		categoryHeader,
		urlID,
		parentKeywords,
		activeUrl
	}
}
