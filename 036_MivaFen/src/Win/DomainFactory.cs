/*
 * Declares an internal enum of three members, valued zero through two.
 */
namespace MivaFen.Win
{
	internal enum DomainFactory
	{
		dataSet,
		keywordsList,
		lineList
	}
}
