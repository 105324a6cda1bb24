/*
 * Holds five doubles in public-to-assembly fields, with no behavior.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using System.Collections.Concurrent;
	using SkiaSharp;

	internal class ValueSet
	{
		internal double First;
		internal double Second;
		internal double Third;
		internal double Fourth;
		internal double Fifth;
	}
}
