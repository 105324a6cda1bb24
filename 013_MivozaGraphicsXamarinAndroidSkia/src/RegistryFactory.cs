/*
 * Holds compile-time constants only: fontCache and lastHandler are -2^20 and 2^20, pathList and
 * variable are double literals, and generatorSet is Math.PI narrowed to float.
 */
using SkiaSharp;
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Shadings;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class RegistryFactory
	{
		internal const int fontCache = -0x1 << 20;
		internal const int lastHandler = 0x1 << 20;

		internal const double pathList = 2.2204460492503131e-16;

		internal const double variable = 1.4142135623730951455;

		internal const int versionHandle = 0x20;

		internal const float generatorSet = (float)Math.PI;

		internal const int outputAvailable = 17, reasonSet = 15;

		internal const int lockHeader = 256;
	}
}
