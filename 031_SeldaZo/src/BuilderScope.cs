/*
 * Holds static lookup tables that turn small integer codes into WPF stroke and fill values: 0, 1,
 * 2 give Miter, Round, Bevel or Flat, Round, Square, and 0, 1 give EvenOdd or Nonzero.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Windows.Media;

namespace SeldaZo
{
	internal class BuilderScope
	{


		internal static PenLineJoin[] activeName = new PenLineJoin[] {
			PenLineJoin.Miter,
			PenLineJoin.Round,
			PenLineJoin.Bevel,
		};

		internal static PenLineCap[] keywordsDisposed = new PenLineCap[] {
			PenLineCap.Flat,
			PenLineCap.Round,
			PenLineCap.Square,
		};

		internal static FillRule[] filterID = new FillRule[] { FillRule.EvenOdd, FillRule.Nonzero };
	}
}
