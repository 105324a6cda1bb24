/*
 * Defines an int-backed enumeration of three members, valued zero through two.
 */
namespace SeldaZo
{
internal enum AddinOptions :
int
{
	urlPosition,
	filterEnabled,
	rootReason
}
}
