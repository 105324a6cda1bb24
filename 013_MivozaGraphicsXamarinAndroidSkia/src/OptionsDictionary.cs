/*
 * Computes an axis-aligned bounding box of a path, returned as [minX, minY, maxX, maxY] in the
 * space the matrix maps to. The path is a linked list walked through Next; each listed point is
 * transformed and merged into the box, and an optional stroke margin is added last. The state
 * overload takes matrix, line width and miter limit from a graphics state and never includes the
 * origin.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	sealed class OptionsDictionary
	{
		internal static double[] GetPathBounds(GraphicPathItem path, PdfGraphicsState state, bool includeStroke)
		{
			return OptionsDictionary.GetPathBounds(path, state.CTM, state.LineWidth, state.MiterLimit, includeStroke, false);
		}

		internal static double[] GetPathBounds(GraphicPathItem path, PdfMatrix matrix, double lineWidth, double miterLimit, bool includeStroke, bool includeOrigin)
		{
			// With a null path and no origin the box stays all zero, plus the margin if stroke is
			// requested.
			double[] bounds = new double[4];

			PdfPoint point = new PdfPoint();
			if (path != null)
			{
				point.X = path.Points[0];
				point.Y = path.Points[1];
				point = matrix.TransformPoint(point);
				bounds[0] = bounds[2] = point.X;
				bounds[1] = bounds[3] = point.Y;
			}
			if (includeOrigin)
			{
				point.X = 0;
				point.Y = 0;
				point = matrix.TransformPoint(point);
				bounds = OptionsDictionary.IncludePoint(bounds, point);
			}
			while (path != null)
			{
				// Commands not listed here add no points.
				switch (path.ItemCommand)
				{
					case PathCommands.MoveTo:
					case PathCommands.LineTo:
						point.X = path.Points[0];
						point.Y = path.Points[1];
						point = matrix.TransformPoint(point);
						bounds = OptionsDictionary.IncludePoint(bounds, point);
						break;
					// Control points are merged too, so a curve's box can be larger than the curve
					// itself.
					case PathCommands.Bezier:
						point.X = path.Points[0];
						point.Y = path.Points[1];
						point = matrix.TransformPoint(point);
						bounds = OptionsDictionary.IncludePoint(bounds, point);
						point.X = path.Points[2];
						point.Y = path.Points[3];
						point = matrix.TransformPoint(point);
						bounds = OptionsDictionary.IncludePoint(bounds, point);
						point.X = path.Points[4];
						point.Y = path.Points[5];
						point = matrix.TransformPoint(point);
						bounds = OptionsDictionary.IncludePoint(bounds, point);
						break;
					case PathCommands.Curve1:
					case PathCommands.Curve2:
						point.X = path.Points[0];
						point.Y = path.Points[1];
						point = matrix.TransformPoint(point);
						bounds = OptionsDictionary.IncludePoint(bounds, point);
						point.X = path.Points[2];
						point.Y = path.Points[3];
						point = matrix.TransformPoint(point);
						bounds = OptionsDictionary.IncludePoint(bounds, point);
						break;
				}
				path = path.Next;
			}

			//apply stroke bounding box
			if (includeStroke)
			{
				// The margin is not transformed by the matrix and is half the larger of
				// sin(miterLimit / 2) and the line width. Line width 4 gives a margin of 2 on
				// every side, since the sine never exceeds 1.
				var sin = System.Math.Sin(miterLimit * 0.5);
				var extent = System.Math.Max(sin, lineWidth) * 0.5;
				bounds[0] -= extent;
				bounds[1] -= extent;
				bounds[2] += extent;
				bounds[3] += extent;
			}

			return bounds;
		}

		/// <summary>
		/// Widens the box in place to contain point and returns the same array.
		/// </summary>
		private static double[] IncludePoint(double[] bounds, PdfPoint point)
		{
			if (point.X < bounds[0])
			{
				bounds[0] = point.X;
			}
			if (point.Y < bounds[1])
			{
				bounds[1] = point.Y;
			}
			if (point.X > bounds[2])
			{
				bounds[2] = point.X;
			}
			if (point.Y > bounds[3])
			{
				bounds[3] = point.Y;
			}
			return bounds;
		}
	}
}
