/*
 * An enum of three values, 0–2, with the same names as ServerConverter's first three.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal enum ToolbarOptions
	{
		versionAvailable,
		previousCancel,
		valuesID
	}
}
