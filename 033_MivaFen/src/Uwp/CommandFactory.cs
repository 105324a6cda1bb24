/*
 * Groups five fixed 32-bit integer constants that can be reached anywhere in the assembly.
 */
namespace MivaFen.Uwp;

internal class CommandFactory
{
	internal const int activeCategory = 1229472850;

	internal const int nextLine = 1347179589;

	internal const int manager = 1229209940;

	internal const int idToken = 1229278788;

	internal const int userDataToken = 1951551059;
}
