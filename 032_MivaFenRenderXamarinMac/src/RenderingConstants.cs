/*
 * Named numeric constants for the rendering code, held in one class with no behaviour; being
 * const, each value is compiled into every place that uses it.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Functions;
using MivaFen.Objects;
using MivaFen.Rendering.Patterns;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Text;
using MivaFen.Rendering.ColorSpaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class RenderingConstants
	{
		internal const int FixedMinusSixteen = (-1 * 1048576);
		internal const int FixedSixteen = 1048576;
		/// <summary>
		/// Machine epsilon for double, not the far smaller double.Epsilon.
		/// </summary>
		internal const double DoubleEpsilon = 2.220446049250313e-16;
		internal const double SquareRootOfTwo = 1.4142135623730951;
		internal const int WordBits = 32;
		internal const float SinglePi = 3.1415927f;
		internal const int Constant17 = 17;
		internal const int Constant15 = 15;
		internal const int ByteLevels = 256;
		internal const int BitsPerByte = 8;
		internal const int ColorLevels = 256;
		internal const int MaxColorValue = 255;
		internal const int Constant12 = 12;
		internal const int TableSize = 4096;
		/// <summary>
		/// TableSize − 1, so i &amp; TableMask wraps any index into 0..4095.
		/// </summary>
		internal const int TableMask = (4095);
	}
}
