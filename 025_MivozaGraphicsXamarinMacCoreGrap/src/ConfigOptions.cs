/*
 * Holds three version-style string constants and an empty constructor; the class keeps no state
 * and has no behavior of its own.
 */
using CGRect = System.Drawing.RectangleF;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System.Security.Cryptography;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.GlyphCache;
using MivaFen.Rendering.RenderingSurfaces;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ConfigOptions
	{
		const string version = "14.0.2";
		internal const string valuesInitialized = "14.0.2.0";



		internal const string windowEnabled = "14.0.2";

		public ConfigOptions() {
		}

	}
}
