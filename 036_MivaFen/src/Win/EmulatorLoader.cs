/*
 * Twenty-four named values numbered zero to twenty-three by declaration order; reordering members
 * renumbers all later ones.
 */
namespace MivaFen.Win
{
	internal enum EmulatorLoader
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
	}
}
