/*
 * Numbers twenty-one names from 0 to 20 in declaration order, so inserting a member shifts every
 * later value.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum OptionsDesigner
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
		nodeID
	}
}
