/*
 * Internal enum of 24 named members with default values 0 through 23. Its first five names match
 * ProjectEventArgs, and its first three match EmulatorLayout.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal enum DatabaseQueue
	{
		versionCache,
		currentHandler,
		activeTimer,
		optionsCount,
		sessionSet,
		nodeCache,
		lastWrapper,
		lineDisposed,
		containerPosition,
		messageHandle,
		rootCancel,
		rootReason,
		currentCategory,
		previousTimer,
		idPosition,
		windowPosition,
		valuesHeader,
		windowList,
		optionsDisposed,
		pathToken,
		userDataDisposed,
		parentFont,
		lockLength,
		childOutput
	}
}
