/*
 * Defines an int-backed enumeration of four members, valued zero through three.
 */
namespace SeldaZo
{
internal enum ReferenceInvoker :
int
{
	urlPosition,
	filterEnabled,
	rootReason,
	versionID
}
}
