/*
 * An internal Flags enumeration whose seven members hold 0 through 6, so OR-ing colorHeader (1)
 * with propStoreAvailable (2) gives nodeCount (3).
 */
using System;
using MivaFen.FileStructure;
using MivaFen.Core.Security;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	[Flags]
    internal enum DeviceLayout
	{
		urlList = 0,
		colorHeader = 1,
		propStoreAvailable = 2,
		nodeCount = 3,
		activeVersion = 4,
		keywordsCache = 5,
		keywordsPosition = 6,
	}
}
