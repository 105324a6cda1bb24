/*
 * Contains only three integer constants, valued 0, 1 and 2.
 */
namespace MivaFen.Uwp;

internal class NetworkResolver
{
	internal const int nameMap = 0;

	internal const int currentHandler = 1;

	internal const int containerInstance = 2;
}
