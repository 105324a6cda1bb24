/*
 * Declares twenty-one assembly-internal constants, numbered 0 through 20 in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum NetworkDictionary
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized,
		queryAvailable,
		nextWindow,
		filterCollection,
		containerCollection,
		session,
		optionsMap,
		rootMessage,
		wrapper,
		versionHeader,
		categorySet,
		variableEnabled,
		versionInstance,
		valuesSet,
		activeContainer,
		childId,
		/// <summary>
		/// cancelCache holds 20; members added after it leave all earlier values unchanged.
		/// </summary>
		cancelCache
	}
}
