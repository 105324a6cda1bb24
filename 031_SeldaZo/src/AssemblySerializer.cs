/*
 * Defines an int-backed enumeration of five members, valued zero through four.
 */
namespace SeldaZo
{
/// <summary>
/// Its first three member names match AddinOptions, but the types are distinct and need a cast to
/// convert.
/// </summary>
internal enum AssemblySerializer :
int
{
	urlPosition,
	filterEnabled,
	rootReason,
	versionID,
	keywordsInstance
}
}
