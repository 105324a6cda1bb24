/*
 * Bit-flag enumeration whose members each occupy single bits, so they can be combined with bitwise
 * OR and tested with AND or HasFlag.
 */
using System;

namespace MivaFen.Win
{
	[Flags]
	internal enum ConditionTable
	{
		lastFont = 0x1,
		lastPath = 0x2,
		wrapperCount = 0x4,
		propStoreHeader = 0x4000,
		handlerHandle = 0x8000,
		wrapperMap = 0x10000,
		rootUrl = 0x2000000,
		/// <summary>
		/// These two values sit below propStoreHeader despite being declared after it.
		/// </summary>
		urlHandle = 0x1000,
		previousNode = 0x2000,
		handlerInstance = 0x100000,
		nameHandle = 0x400000,
		pathSet = 0x800000,
		lockEnabled = 0x1000000,
		/// <summary>
		/// Shares bit 0x2000000 with rootUrl, so both names denote the same flag.
		/// </summary>
		versionEnabled = 0x2000000,
		userDataCollection = 0x20000,
		lastManager = 0x40000,
		sessionPosition = 0x80000,
		fontInitialized = 0x200000,
		currentReason = 0x4000000
	}
}
