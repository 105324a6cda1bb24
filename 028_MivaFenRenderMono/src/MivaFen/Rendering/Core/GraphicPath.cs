/*
 * Stores a drawing path as two parallel arrays, doubles for x,y coordinates and bytes for operator
 * codes, each with a start index and count marking the live window. OperatorPointCounts gives how
 * many doubles each operator takes, so ToString and AsRectangle walk points and operators in step.
 * Constructors either copy a window into compact arrays or wrap the caller's arrays directly.
 * Append, Transform and GetBounds work on the stored coordinates, while AsRectangle and
 * FromRectangle convert between axis-aligned rectangles and a move-to, three line-to, close-path
 * sequence.
 */
using System;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Render.Mono;
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicPath
	{
		internal const int DoubleSize = sizeof(double);

		/// <summary>
		/// Operator codes that index OperatorPointCounts and OperatorNames; only the entries from
		/// operatorsStart for operatorsCount entries belong to the path.
		/// </summary>
		protected byte[] operators;
		protected int operatorsStart;
		protected int operatorsCount;
		/// <summary>
		/// Flat x,y coordinate pairs; the live window runs from pointsStart to pointsStart +
		/// pointsCount.
		/// </summary>
		protected double[] points;
		protected int pointsStart;
		protected int pointsCount;

		internal GraphicPath()
		{
			this.points = null;
			this.pointsCount = 0;
			this.pointsStart = 0;
			this.operators = null;
			this.operatorsCount = 0;
			this.operatorsStart = 0;
		}

		/// <summary>
		/// Copies only the requested window into new arrays, so the result starts at index 0 and
		/// shares no storage with the source.
		/// </summary>
		internal GraphicPath (double[] sourcePoints, int pointsOffset, int pointsLength, byte[] sourceOperators, int operatorsOffset, int operatorsLength)
		{
			this.points = new double[pointsLength];
			this.pointsCount = pointsLength;

			Buffer.BlockCopy(sourcePoints, pointsOffset * DoubleSize, this.points, 0, pointsLength * DoubleSize);

			this.operators = new byte[operatorsLength];
			this.operatorsCount = operatorsLength;

			Buffer.BlockCopy(sourceOperators, operatorsOffset, this.operators, 0, operatorsLength);
		}

		/// <summary>
		/// Wraps the given arrays without copying, so the caller and this path share storage and
		/// every element counts as live.
		/// </summary>
		internal GraphicPath (double[] points, byte[] operators)
		{
			this.points = points;
			this.pointsCount = points.Length;
			this.pointsStart = 0;

			this.operators = operators;
			this.operatorsCount = operators.Length;
			this.operatorsStart = 0;
		}

		/// <summary>
		/// Copies the source's entire arrays, not just its window, and counts every element as
		/// live.
		/// </summary>
		internal GraphicPath(GraphicPath source)
		{
			this.points = new double[source.Points.Length];
			this.pointsCount = this.points.Length;

			Buffer.BlockCopy(source.Points, 0, this.points, 0, source.Points.Length * DoubleSize);

			this.operators = new byte[source.Operators.Length];
			this.operatorsCount = this.operators.Length;

			Buffer.BlockCopy(source.Operators, 0, this.operators, 0, source.Operators.Length);
		}

		/// <summary>
		/// Parallel tables indexed by operator code: the letter ToString writes and the number of
		/// doubles the operator takes, two per point.
		/// </summary>
		internal static char[] OperatorNames = new char[] { 'm', 'l', 'c', 'v', 'y', 'h' };
		internal static int[] OperatorPointCounts = new int[] { 2, 2, 6, 4, 4, 0 };

		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] Operators
		{
			get
			{
				return operators;
			}
		}

		public int OperatorsStart
		{
			get
			{
				return operatorsStart;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int OperatorsCount
		{
			get
			{
				return operatorsCount;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Points
		{
			get
			{
				return points;
			}
		}

		public int PointsStart
		{
			get
			{
				return pointsStart;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int PointsCount
		{
			get
			{
				return pointsCount;
			}
		}

		/// <summary>
		/// Scans every x,y pair in the window; on an empty path the sentinels stay, leaving the
		/// minimum 999999 above the maximum -999999.
		/// </summary>
		internal void GetBounds (ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			minX = +999999.0;
			minY = +999999.0;
			maxX = -999999.0;
			maxY = -999999.0;

			for (int j = pointsStart; j < pointsStart + pointsCount; j += 2)
			{
				if (points[j] < minX)
				{
					minX = points[j];
				}
				if (points[j] > maxX)
				{
					maxX = points[j];
				}
				if (points[j + 1] < minY)
				{
					minY = points[j + 1];
				}
				if (points[j + 1] > maxY)
				{
					maxY = points[j + 1];
				}
			}
		}

		internal virtual void Append (GraphicPath path)
		{
			// Allocates arrays sized to this path's full arrays plus the appended window, copies
			// the whole existing arrays, then places the other path's window after them.
			double[] newPoints = new double[points.Length + path.PointsCount];

			Buffer.BlockCopy(points, 0, newPoints, 0, points.Length * sizeof(double));
			Buffer.BlockCopy(path.Points, path.PointsStart * sizeof(double), newPoints, points.Length * sizeof(double), path.PointsCount * sizeof(double));
			points = newPoints;
			pointsCount = newPoints.Length - pointsStart;

			byte[] newOperators = new byte[operators.Length + path.Operators.Length];

			Buffer.BlockCopy(operators, 0, newOperators , 0, operators.Length);
			Buffer.BlockCopy(path.Operators, path.OperatorsStart, newOperators , operators.Length, path.OperatorsCount);
			operatorsCount = operators.Length + path.OperatorsCount - operatorsStart;
			operators = newOperators;
		}

		internal virtual void ClosePath ()
		{
		}

		internal void Transform (PdfMatrix matrix)
		{
			Transform(matrix, 0);
		}
		
		/// <summary>
		/// startPoint counts doubles from pointsStart, and only the remainder of the window is
		/// passed to the matrix.
		/// </summary>
		internal void Transform (PdfMatrix matrix, int startPoint)
		{
			matrix.TransformPoints(points, pointsStart + startPoint, pointsCount - startPoint);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] AsRectangle ()
		{
			// T, M, R and U track the minimum x, minimum y, maximum x and maximum y.
			double T = +999999.0;
			double M = +999999.0;
			double R = -999999.0;
			double U = -999999.0;

			// The path must start with a move-to, operator code 0.
			if (operators.Length == 0 || operators[this.operatorsStart] != 0)
			{
				return null;
			}

			int k = this.pointsStart; // moveTo operator

			// First time..
			double v0_X = this.points[k++];
			double v0_Y = this.points[k++];
			if (v0_X < T)
			{
				T = v0_X;
			}
			if (v0_Y < M)
			{
				M = v0_Y;
			}
			if (v0_X > R)
			{
				R = v0_X;
			}
			if (v0_Y > U)
			{
				U = v0_Y;
			}

			double v0_X_first = v0_X;
			double v0_Y_first = v0_Y;
			double x = 0;
			double y = 0;

			int counter = 0;

			int n = this.operatorsStart + 1;
			while (n < this.operatorsStart + this.operatorsCount)
			{
				const byte lineToOperator = 1;

				if (this.operators[n] != lineToOperator)
				{
					return null;
				}

				x = this.points[k];
				y = this.points[k + 1];

				if (x < T)
				{
					T = x;
				}

				if (y < M)
				{
					M = y;
				}

				if (x > R)
				{
					R = x;
				}

				if (y > U)
				{
					U = y;
				}

				// Accepts the vertex only if it shares exactly one coordinate with the previous
				// vertex.
				if (
					(v0_X == x && v0_Y != y) ||
					(v0_X != x && v0_Y == y))
				{
					v0_X = x;
					v0_Y = y;
					++counter;
				}
				else
				{
					return null;
				}

				k += 2;
				++n;

				if (counter == 3)
				{
					break;
				}
			}

			if (counter != 3)
			{
				return null;
			}

			// Three segments with nothing after them do not form a closed rectangle.
			if (n == this.operatorsStart + this.operatorsCount)
			{
				return null;
			}

			bool isRectangle = false;

			// After a close-path, the third vertex must share exactly one coordinate with the
			// first, so the implied closing edge is axis-aligned. Example: m 0 0, l 10 0, l 10 5,
			// l 0 5, h leaves the vertex (0,5), which shares x with (0,0), so {0, 0, 10, 5} is
			// returned.
			if (this.operators[n] == 5)
			{
				// One or two line segments closing the path and rectangle is returned.

				if (v0_X == v0_X_first && v0_Y != v0_Y_first || v0_X != v0_X_first && v0_Y == v0_Y_first)
				{
					// The allowed endings after the close-path are nothing, a second close-path, a
					// move-to, or a move-to followed by a close-path.
					bool b1 = (n + 1 == this.operatorsStart + this.operatorsCount);

					bool b2 = false;
					bool b3 = false;
					bool b4 = false;

					if (!b1)
					{
						b2 = (this.operators[n + 1] == 5) && ((n + 2) == this.operatorsStart + this.operatorsCount);
						b3 = (this.operators[n + 1] == 0) && ((n + 2) == this.operatorsStart + this.operatorsCount);

						if ((n + 2) < this.operatorsStart + this.operatorsCount)
						{
							b4 = this.operators[n + 1] == 0 && this.operators[n + 2] == 5 && (n + 3) == this.operatorsStart + this.operatorsCount;
						}
					}

					isRectangle = b1 || b2 || b3 || b4;
				}
			}
			else
			{
				// One line segment.
				if (operators[n] == 1 && this.points[k] == v0_X_first && this.points[k + 1] == v0_Y_first)
				{
					// The fourth line-to must land exactly on the first vertex and may be followed
					// by at most one close-path.
					if ((n + 1) == this.operatorsStart + this.operatorsCount || ((this.operators[n + 1] == 5) && ((n + 2) == this.operatorsStart + this.operatorsCount)))
					{
						isRectangle = true;
					}
				}
			}

			if (isRectangle == false)
			{
				return null;
			}

			return new double[] { T, M, R, U };
		}

		/// <summary>
		/// Expects {x1, y1, x2, y2} and lists the corners (x1,y1), (x2,y1), (x2,y2), (x1,y2) under
		/// a move-to, three line-tos and a close-path.
		/// </summary>
		internal static GraphicPath FromRectangle (double[] rectangle)
		{
			return new GraphicPath(new double[]
			{ 
				rectangle[0], rectangle[1], 
				rectangle[2], rectangle[1], 
				rectangle[2], rectangle[3], 
				rectangle[0], rectangle[3] 
			}, 
			new byte[]
			{
				0, 1, 1, 1, 5
			});
		}

		public override string ToString ()
		{
			StringBuilder builder = new StringBuilder();
			int pointIndex = this.pointsStart;
			int pointsCount = 0;
			for (int operatorIndex = this.operatorsStart; operatorIndex < this.operatorsStart + this.operatorsCount; ++operatorIndex)
			{
				// For each operator, writes as many numbers as OperatorPointCounts gives, then its
				// letter from OperatorNames, using format strings fetched from
				// PaneStack.CloneDirectory.
				pointsCount = OperatorPointCounts[(int)operators[operatorIndex]];

				for (; pointsCount > 0; --pointsCount)
				{
					builder.AppendFormat(PaneStack.CloneDirectory(29015), points[pointIndex++]);
				}

				builder.AppendFormat(PaneStack.CloneDirectory(29042), OperatorNames[(int)operators[operatorIndex]]);
			}
			return builder.ToString();
		}
	}
}
