/*
 * Groups six integer constants, from 1 down to -4, as named values for use elsewhere.
 */
namespace MivaFen.Mono
{
	internal class ConnectionResolver
	{
		internal const int parentUserData = 1;

		internal const int urlEnabled = 0;

		internal const int categoryHeader = -1;

		internal const int propStoreHeader = -2;

		internal const int childSyncObject = -3;

		internal const int pathMap = -4;
	}
}
