/*
 * Declares an enum of twenty-four named constants whose values run from 0 to 23 without gaps, one
 * per member.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Jbig2;
using MivaFen.Core.Primitives;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Its first three names and values match OutlineDesigner; the type itself carries no behavior.
	/// </summary>
	enum ToolboxManager
	{
		previousMessage = 0,
		firstColor = 1,
		generatorList = 2,
		queryInstance = 3,
		nextCategory = 4,
		managerCollection = 5,
		cancelHandle = 6,
		addressID = 7,
		reasonList = 8,
		urlAvailable = 9,
		syncObjectDisposed = 10,
		colorHandle = 11,
		nextSyncObject = 12,
		outputLength = 13,
		logPosition = 14,
		firstPropStore = 15,
		keywordsID = 16,
		syncObject = 17,
		parentWindow = 18,
		urlInitialized = 19,
		keywordsHeader = 20,
		syncObjectID = 21,
		childId = 22,
		nameToken = 23,
	}
}
