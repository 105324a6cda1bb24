/*
 * Holds DialogHelper's first four names with values 0 to 3, as a separate enum type that needs
 * casts to convert.
 */
using Android.Graphics;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Resources;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Security;

namespace MivaFen.Render.Xamarin.Android
{
	internal enum SolutionSet
	{
		keywordsInstance,
		valuesID,
		userDataHandle,
		logInitialized,
	}
}
