/*
 * Enumeration in which several members share a value: messageHandle and idLength are 0,
 * fontPosition and previousCancel 1, queryCache and colorMap 6, categoryLength and rootManager 9.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Internal;

namespace MivaFen.Xamarin.iOS
{
	enum DatabaseSite
	{
		messageHandle = 0,
		idLength = 0,
		fontPosition = 1,
		previousCancel = 1,
		childWrapper = 2,
		wrapperAvailable = 3,
		keywordsMap = 4,
		previousMessage = 5,
		queryCache = 6,
		colorMap = 6,
		reasonCount = 7,
		queryLength = 8,
		categoryLength = 9,
		rootManager = 9
	}
}
