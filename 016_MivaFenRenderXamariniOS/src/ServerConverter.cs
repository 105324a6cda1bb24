/*
 * An enum of five values, 0–4, with the same names as BuilderContext's first five.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal enum ServerConverter
	{
		versionAvailable,
		previousCancel,
		valuesID,
		addressAvailable,
		currentCaption
	}
}
