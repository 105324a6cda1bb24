using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Flattens one cubic Bézier into pooled points, read back in curve order through NextVertex
    /// or NextVertexWithFlag.
    /// </summary>
    internal class CubicBezierFlattener
    {
		/// <summary>
		/// Cross products at or below this count as a control point lying on the chord.
		/// </summary>
		private const double ScalingError = 1E-30f;

		private double _distanceTolerance;
		private double _collinearTolerance;
		private int _readIndex;
		private List<PointNode> _points;
		private PointNodePool _pool;

		internal CubicBezierFlattener(double x1,
						   double y1,
						   double x2,
						   double y2,
						   double x3,
						   double y3,
						   double x4,
						   double y4,
						   double scale,
						   PointNodePool pool)
		{
			_points = new List<PointNode>();
		}

		internal void Reset()
		{
			_points.Clear();
			_readIndex = 0;
		}

		internal void Flatten(double x1,
									  double y1,
									  double x2,
									  double y2,
									  double x3,
									  double y3,
									  double x4,
									  double y4,
									  double scale,
									  PointNodePool pool)
		{
			this._pool = pool;
			_points.Clear();

			// Fixed tolerances. 0.25 caps the squared distance of a control point from the chord,
			// which means 0.5 units. 4.0 caps the collinear case.
			_distanceTolerance = 0.25;
			_collinearTolerance = 4.0;

			// All eight coordinates are multiplied by scale. The fixed tolerances then
			// act in that scaled space, so a larger factor yields more, shorter segments.
			AddCurve(x1 * scale,
							  y1 * scale,
						      x2 * scale,
						      y2 * scale,
						      x3 * scale,
						      y3 * scale,
							  x4 * scale,
							  y4 * scale);

			// Points are divided back to input scale for any factor but 0.
			if (scale != 0.0f)
			{
				int i = 0;

				while (i < _points.Count)
				{
					_points[i].x1 = _points[i].x1 / scale;
					_points[i].y1 = _points[i].y1 / scale;
					i++;
				}
			}
			this._readIndex = 0;
		}

		internal void Rewind()
		{
			_readIndex = 0;
		}

		internal int NextVertex(ref double x,
								ref double y)
		{
			// Returns 0 once every point is read, 1 for the first point and 2 for later ones.
			if (_readIndex >= _points.Count)
				return 0;
			PointNode point = _points[_readIndex++];
			x = point.x1;
			y = point.y1;
			if (_readIndex == 1)
				return 1;
			return 2;
		}

		/// <summary>
		/// Also returns the stored flag: 0 at both curve ends, 128 for interior points.
		/// </summary>
		internal int NextVertexWithFlag(ref double x,
									ref double y,
									ref int flag)
		{
			if (_readIndex >= _points.Count)
				return 0;
			PointNode point = _points[_readIndex++];
			x = point.x1;
			y = point.y1;
			flag = point.operatorFlag;
			if (_readIndex == 1)
				return 1;
			return 2;
		}

		internal int PointCount()
		{
			return _points.Count;
		}

		internal void AddCurve(double x1,
									   double y1,
									   double x2,
									   double y2,
									   double x3,
									   double y3,
									   double x4,
									   double y4)
		{
			_points.Add(_pool.Acquire(x1, y1, 0));

			Subdivide(x1,
							  y1,
							  x2,
							  y2,
							  x3,
							  y3,
							  x4,
							  y4,
							  0);

			_points.Add(_pool.Acquire(x4,
																 y4,
																 0));
		}

		internal void Subdivide(double x1,
									   double y1,
									   double x2,
									   double y2,
									   double x3,
									   double y3,
									   double x4,
									   double y4,
									   int depth)
		{
			// A piece reached at depth 13 adds no point, so recursion stops even if the tolerance
			// is never met.
			if (depth > 12)
				return;

			// This is a de Casteljau split at t = 0.5, and (x1234, y1234) is the point on the
			// curve. For example, (0,0), (0,4), (4,4), (4,0) gives (2,3).
			double x12 = (x1 + x2) / 2.0;
			double y12 = (y1 + y2) / 2.0;
			double x23 = (x2 + x3) / 2.0;
			double y23 = (y2 + y3) / 2.0;
			double x34 = (x3 + x4) / 2.0;
			double y34 = (y3 + y4) / 2.0;
			double x123 = (x12 + x23) / 2.0;
			double y123 = (y12 + y23) / 2.0;
			double x234 = (x23 + x34) / 2.0;
			double y234 = (y23 + y34) / 2.0;
			double x1234 = (x123 + x234) / 2.0;
			double y1234 = (y123 + y234) / 2.0;

			double dx = x4 - x1;
			double dy = y4 - y1;

			// Cross products with the chord start-end. d3 is for the first control point and d2
			// for the second. Each equals that point's distance from the chord times the chord
			// length.
			double d3 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			double d2 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);

			switch ((d3 > ScalingError ? 2 : 0) + (d2 > ScalingError ? 1 : 0))
			{
				case 0:
					// Sum of second differences. It is 0 when the control points are evenly spaced
					// along a line.
					double secondDifferences = Math.Abs(x1 + x3 - x2 - x2) +
					  Math.Abs(y1 + y3 - y2 - y2) +
					  Math.Abs(x2 + x4 - x3 - x3) +
					  Math.Abs(y2 + y4 - y3 - y3);

					if (secondDifferences <= _collinearTolerance)
					{
						_points.Add(_pool.Acquire(x1234, y1234, 128));
						return;
					}

					break;

				case 1:
					// This holds when the control point lies within 0.5 of the chord. The midpoint
					// of the two control points is stored, not the curve point.
					if (d2 * d2 <= _distanceTolerance * (dx * dx + dy * dy))
					{
						_points.Add(_pool.Acquire(x23, y23, 128));
						return;
					}

					break;

				case 2:
					if (d3 * d3 <= _distanceTolerance * (dx * dx + dy * dy))
					{
						_points.Add(_pool.Acquire(x23, y23, 128));
						return;
					}

					break;

				case 3:
					if ((d3 + d2) * (d3 + d2) <= _distanceTolerance * (dx * dx + dy * dy))
					{
						_points.Add(_pool.Acquire(x23, y23, 128));
						return;
					}

					break;
			}

			// The first half is flattened before the second so points stay in order along the
			// curve.
			Subdivide(x1, y1, x12, y12, x123, y123, x1234,
				y1234, depth + 1);

			Subdivide(x1234, y1234, x234, y234, x34, y34, x4, y4,
				depth + 1);
		}
	}
}
