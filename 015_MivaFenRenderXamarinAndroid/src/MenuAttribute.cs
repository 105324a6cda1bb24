/*
 * Stores a 2-D point and measures its distance to another point, caching the result.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Clipping;
using MivaFen.Rendering.BlendModes;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Shadings;
using MivaFen.Rendering.Core.ColorSpaces;

namespace MivaFen.Render.Xamarin.Android {
	/// <summary>
	/// Represents 2-dimensional point on infinite plane.
	/// </summary>
	internal class MenuAttribute {
		internal const double handlerDisposed = 9.9999998245167e-15;
		internal double logID;
		internal double variable;
		internal double nextGenerator;
		/// <summary>
		/// Constructor.
		/// </summary>
		internal MenuAttribute(double x, double y) {
			logID = x;
			variable = y;
			nextGenerator = 0;
		}
		/// <summary>
		/// Caches the Euclidean distance in nextGenerator and reports whether it exceeds the
		/// handlerDisposed threshold. For example, (0,0) to (3,4) stores 5 and returns true, while
		/// identical points store 0 and return false.
		/// </summary>
		internal bool ExtractRegistry(MenuAttribute other) {
			double dx = other.logID - logID;
			double dy = other.variable - variable;
			nextGenerator = Math.Sqrt(dx * dx + dy * dy);
			return nextGenerator > handlerDisposed;
		}
	}
}
