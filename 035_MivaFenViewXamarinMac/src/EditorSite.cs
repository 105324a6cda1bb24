/*
 * Stores the two integers given to its constructor in fontHeader and reasonPosition.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class EditorSite
	{
		internal int fontHeader;
		internal int reasonPosition;

		internal EditorSite(int first, int second)
		{
			this.fontHeader = first;
			this.reasonPosition = second;
		}
	}
}
