/*
 * An internal enumeration of four members with implicit values from urlList at 0 to nodeCount at
 * 3. No member sets a value, so reordering the members renumbers them.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.TextExtraction;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Cff.CharacterStrings;
using MivaFen.Graphics.Fonts.Cff.Charsets;
using MivaFen.Graphics.Fonts.Cff.Encodings;
using MivaFen.Graphics.Fonts.Cff.Indexes;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Wpf
{
    internal enum DatabaseManager
	{
		urlList,
		colorHeader,
		propStoreAvailable,
		nodeCount
	}
}
