/*
 * Numbers twenty-four names from 0 to 23 in declaration order, so reordering or inserting members
 * changes every later value.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum PluginStack
	{
		nodeInitialized,
		nextData,
		childId,
		sessionLength,
		containerSet,
		syncObjectSet,
		userDataHeader,
		valuesEnabled,
		parentCancel,
		parentAddress,
		filterAvailable,
		parentSession,
		valuesList,
		childNames,
		logID,
		rootNames,
		lineHandle,
		userDataInstance,
		currentCancel,
		generatorID,
		nodeID,
		reason,
		nodeDisposed,
		firstGenerator
	}
}
