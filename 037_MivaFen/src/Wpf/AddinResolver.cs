/*
 * An internal enumeration whose members start at -1 and then count up by one to currentWrapper at
 * 6.
 */
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Cff.CharacterStrings;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Cff.Charsets;
using MivaFen.Graphics.Fonts.Cff.Encodings;
using MivaFen.Graphics.Fonts.Cff.Indexes;
using MivaFen.Core.Security;
using MivaFen.FileStructure;
using System.Security.Cryptography;

namespace MivaFen.Wpf
{
	internal enum AddinResolver
	{
		/// <summary>
		/// This is the only negative member. The explicit 0 on colorHeader restarts the count, so
		/// propStoreAvailable is 1 and keywordsPosition is 5.
		/// </summary>
		urlList = -1,
		colorHeader = 0,
		propStoreAvailable,
		nodeCount,
		activeVersion,
		keywordsCache,
		keywordsPosition,
		currentWrapper
	}
}
