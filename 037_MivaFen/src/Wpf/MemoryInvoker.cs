/*
 * An internal enumeration of three members with explicit values 0, 1 and 2, so reordering them
 * keeps their numbers.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.Ttf;

namespace MivaFen.Wpf
{
	internal enum MemoryInvoker
	{
		urlList = 0,
		colorHeader = 1,
		propStoreAvailable = 2,
	}
}
