/*
 * Declares an internal enum of three members, valued zero through two.
 */
namespace MivaFen.Win
{
	internal enum ServerSerializer
	{
		dataSet,
		keywordsList,
		lineList
	}
}
