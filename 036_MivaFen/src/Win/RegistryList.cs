/*
 * Marked as flags, yet members take implicit sequential values 0 through 6.
 */
using System;
namespace MivaFen.Win
{
	[Flags]
	internal enum RegistryList
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
		handlerHandle,
		wrapperMap,
		rootUrl,
	}
}
