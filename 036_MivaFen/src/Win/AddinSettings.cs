/*
 * Defines twenty-five named values numbered zero to twenty-four by declaration order, so inserting
 * or reordering members shifts every later number.
 */
namespace MivaFen.Win
{
	internal enum AddinSettings
	{
		reasonSet,
		wrapperSet,
		queryID,
		containerHeader,
		valuesSet,
		dataPosition,
		messageMap,
		colorToken,
		nodeSet,
		variableLength,
		keywordsSet,
		containerToken,
		session,
		versionList,
		parentCaption,
		rootLine,
		currentCaption,
		querySet,
		activeVersion,
		outputToken,
		sessionToken,
		rootName,
		lastFont,
		managerSet,
		handlerHeader
	}
}
