/*
 * Holds data only: three four-element arrays (one bool, two int) and five int fields, with no
 * logic.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class SolutionDictionary
	{
		internal bool[] variableID = new bool[4];

		internal int categoryHeader;

		internal int[] urlID = new int[4];

		internal int[] parentKeywords = new int[4];

		internal int activeUrl;

		internal int childColor;

		internal int firstAddress;

		internal int previousUri;
	}
}
