/*
 * Holds three string constants in dotted numeric form; two are identical and the third adds a
 * fourth part.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class AssemblyQueue
	{
		private const string productVersion = "14.0.2";
		internal const string activeTimer = "14.0.2.0";
		internal const string currentContainer = "14.0.2";
	}
}
