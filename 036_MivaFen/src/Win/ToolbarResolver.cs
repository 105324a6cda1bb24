/*
 * Twenty-one named values numbered zero to twenty by declaration order; reordering members
 * renumbers later ones.
 */
namespace MivaFen.Win
{
	internal enum ToolbarResolver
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
	}
}
