/*
 * Declares an internal enum of four members, valued zero through three.
 */
namespace MivaFen.Win
{
	internal enum BitmapContext
	{
		dataSet,
		keywordsList,
		lineList,
		valuesHandle
	}
}
