/*
 * Holds one decoded vertex: x, y, then red, green and blue in 0–1, as OutlineSettings fills them.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class SolutionOptions
	{
		public SolutionOptions() { }

		internal double userDataCount;
		internal double previousUserData;
		internal double propStoreID;
		internal double optionsPosition;
		internal double firstHandler;
	}
}
