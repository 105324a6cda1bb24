/*
 * Internal enumeration of twenty-four members with implicit values 0 through 23 in declaration
 * order; reordering the members changes their numeric values.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum DeploymentConverter
	{
		activeOptions,
		parentFilter,
		messageCount,
		cancelID,
		versionPosition,
		pathSet,
		namesInstance,
		pathInitialized,
		lastFilter,
		activePropStore,
		userDataHeader,
		urlEnabled,
		queryToken,
		idHandle,
		variableHandle,
		currentNames,
		uriCount,
		parentLine,
		handlerPosition,
		firstAddress,
		currentWrapper,
		nameHeader,
		lastAddress,
		currentAddress
	}
}
