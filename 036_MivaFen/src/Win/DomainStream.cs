/*
 * Flags enumeration whose zero member means no bits are set.
 */
using System;

namespace MivaFen.Win
{
	[Flags]
	internal enum DomainStream
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 4,
		handlerHandle = 8,
		wrapperMap = 16,
		/// <summary>
		/// 31 is 1|2|4|8|16, every other flag combined.
		/// </summary>
		rootUrl = 31
	}
}
