/*
 * One mesh vertex: transformed x and y, then red, green and blue in the 0 to 1 range.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class PartitionCollection
	{
		internal double addressInstance;
		internal double queryHeader;

		internal double currentCategory;
		internal double urlHandle;
		internal double lockHeader;
	}
}
