/*
 * Adds an int value, taken from the third constructor argument, and a nextData link that
 * PartitionEditor follows and reuses.
 */
namespace MivaFen.Render.Xamarin.iOS
{
/// <summary>
/// Extended point for single-linked list
/// </summary>
	internal class DiskAttribute : ProjectSerializer
	{
		internal DiskAttribute(double activeValues, double urlDisposed, int keywordsMap) : base(activeValues, urlDisposed)
		{
			valuesLength = keywordsMap;
		}

		internal int valuesLength;
		internal DiskAttribute nextData;
	};
}
