using System;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	/// <summary>
	/// The single-bit masks run from 1 to 0x20. currentWrapper is their union: 1+2+4+8+16+32 = 63.
	/// </summary>
	[Flags]
    internal enum NetworkList
	{
		urlList = 0,
		colorHeader = 0x00000001,		//	hex = 0x00000001 (binary =      1),	mask for colorHeader
		propStoreAvailable = 0x00000002,		//  hex = 0x00000002 (binary =     10),	mask for propStoreAvailable
		nodeCount = 0x00000004,		//  hex = 0x00000004 (binary =    100),	mask for nodeCount
		activeVersion = 0x00000008,		//  hex = 0x00000008 (binary =   1000),	mask for activeVersion
		keywordsCache = 0x00000010,		//  hex = 0x00000010 (binary =  10000),	mask for keywordsCache
		keywordsPosition = 0x00000020,	//  hex = 0x00000020 (binary = 100000),	mask for keywordsPosition
		/// <summary>
		/// Testing (x &amp; currentWrapper) == currentWrapper needs all six bits set, not just any
		/// one of them.
		/// </summary>
		currentWrapper = 0x0000003F,	//  hex = 0x0000003F (binary = 111111),	mask for currentWrapper
	}
}
