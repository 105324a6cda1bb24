/*
 * An internal enumeration of eleven members with implicit values, from urlList at 0 up to
 * firstData at 10, each one greater than the last.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal enum ActivatorQueue
	{
		urlList,
		colorHeader,
		propStoreAvailable,
		nodeCount,
		activeVersion,
		keywordsCache,
		keywordsPosition,
		currentWrapper,
		lastId,
		lastPath,
		firstData
	}
}
