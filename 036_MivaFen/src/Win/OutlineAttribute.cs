/*
 * Named integer constants from 0 to 8.
 */
namespace MivaFen.Win
{
	internal class OutlineAttribute
	{
		internal const int namesList = 0;

		internal const int nextUri = 1;

		internal const int nameInstance = 2;

		internal const int lineHeader = 3;

		/// <summary>
		/// Same value as lineHeader, so the two cannot be told apart by value.
		/// </summary>
		internal const int outputID = 3;

		internal const int containerSet = 4;

		internal const int activeVariable = 5;

		internal const int currentQuery = 6;

		internal const int colorMap = 7;

		internal const int pathInitialized = 8;
	}
}
