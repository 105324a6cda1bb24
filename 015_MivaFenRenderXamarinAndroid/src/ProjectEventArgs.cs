/*
 * Internal enum of five members valued 0 to 4, named like the first five DatabaseQueue members.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal enum ProjectEventArgs
	{
		versionCache,
		currentHandler,
		activeTimer,
		optionsCount,
		sessionSet
	}
}
