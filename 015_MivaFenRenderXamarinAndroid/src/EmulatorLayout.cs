/*
 * Internal enum with three members, valued 0, 1 and 2 by default.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal enum EmulatorLayout
	{
		versionCache,
		currentHandler,
		activeTimer
	}
}
