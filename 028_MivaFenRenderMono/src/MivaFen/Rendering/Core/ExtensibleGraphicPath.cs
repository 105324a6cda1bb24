/*
 * Builds a path step by step by appending points and operator codes to growable arrays inherited
 * from GraphicPath, with a start index and count marking the live window. Drawing calls such as
 * MoveTo, LineTo and the curve methods reserve room through EnsureCapacity, then write their
 * coordinates and one operator. Relative forms compute absolute coordinates from the last stored
 * point. SetSubpath, or Reset with an operator, seeds the window with one zeroed operator so the
 * relative forms have a last point to read. SkipFirstOperator and PrependMoveTo shift the front of
 * the window, and ToGraphicPath snapshots the window into a compact GraphicPath.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ExtensibleGraphicPath : GraphicPath
	{
		/// <summary>
		/// These codes index GraphicPath.OperatorPointCounts and OperatorNames, so their order must
		/// match those tables.
		/// </summary>
		public const byte MOVE_TO = 0;
		public const byte LINE_TO = 1;
		public const byte C_CURVE_TO = 2;
		public const byte V_CURVE_TO = 3;
		public const byte Y_CURVE_TO = 4;
		public const byte CLOSE_PATH = 5;

		/// <summary>
		/// Pending offset that the next RelativeMoveTo adds once and then clears.
		/// </summary>
		private Double tempX;
		private Double tempY;

		public ExtensibleGraphicPath()
		{
			// Starts with room for 16384 doubles and 16384 operators, then seeds a move-to at the
			// origin.
			this.points = new Double[16384];
			this.operators = new Byte[16384];
			SetSubpath();
		}

		/// <summary>
		/// Allocates arrays of the given size but, unlike the public constructor, writes no
		/// operator; the caller fills the arrays itself.
		/// </summary>
		protected ExtensibleGraphicPath(int size)
		{
			this.points = new Double[size];
			this.pointsCount = 0;
			this.pointsStart = 0;

			this.operators = new Byte[size];
			this.operatorsCount = 0;
			this.operatorsStart = 0;

			this.tempX = this.tempY = 0;
		}

		/// <summary>
		/// this() seeds a move-to, and zeroing the counts discards it so the copy begins exactly
		/// like the source path.
		/// </summary>
		internal ExtensibleGraphicPath(GraphicPath path): this()
		{
			this.pointsCount = 0;
			this.operatorsCount = 0;
			Append(path);
		}

		private Double LastX
		{
			get
			{
				// Reads the x of the last stored pair counted from index 0 of the array, so at
				// least one point must already be written.
				return points[pointsCount - 2];
			}
		}

		private Double LastY
		{
			get
			{
				return points[pointsCount - 1];
			}
		}

		internal void Reset ()
		{
			this.tempX = this.tempY = 0;
			this.pointsCount = 0;
			this.pointsStart = 0;
			this.operatorsCount = 0;
			this.operatorsStart = 0;
		}

		internal void Reset (Byte firstOperator)
		{
			this.tempX = this.tempY = 0;
			this.pointsCount = 0;
			this.pointsStart = 0;

			// An unknown operator code reserves no points but is still stored as the only
			// operator; for MOVE_TO, two slots are reserved and cleared, giving a start point of
			// (0,0).
			if (firstOperator <= GraphicPath.OperatorPointCounts.Length - 1)
			{
				this.pointsCount = GraphicPath.OperatorPointCounts[firstOperator];
				Array.Clear(this.points, 0, this.pointsCount);
			}

			this.operators[0] = firstOperator;
			this.operatorsCount = 1;
			this.operatorsStart = 0;
		}

		internal void SetSubpath ()
		{
			Reset((Byte)MOVE_TO);
		}

		/// <summary>
		/// Grows an array when start plus count plus the request exceeds its length, to the larger
		/// of length plus a fixed step or the exact need, and moves the window to index 0. Example:
		/// 16384 doubles, start 0, count 16380 and a request of 6 need 16386, so the new length is
		/// max(24576, 16386) = 24576.
		/// </summary>
		private void EnsureCapacity (int pointCount, int operatorCount)
		{
			if (this.pointsStart + this.pointsCount + pointCount > this.points.Length)
			{
				Double[] newPoints = new Double[Math.Max(this.points.Length + 8192, this.pointsCount + pointCount)];
				Buffer.BlockCopy(this.points, this.pointsStart * sizeof(Double), newPoints, 0, this.pointsCount * sizeof(Double));
				this.points = newPoints;
				this.pointsStart = 0;
			}
			if (this.operatorsStart + this.operatorsCount + operatorCount > this.operators.Length)
			{
				Byte[] newOperators = new Byte[Math.Max(this.operators.Length + 4096, this.operatorsCount + operatorCount)];
				Buffer.BlockCopy(this.operators, this.operatorsStart, newOperators, 0, this.operatorsCount * sizeof(Byte));
				this.operators = newOperators;
				this.operatorsStart = 0;
			}
		}

		internal override void Append (GraphicPath path)
		{
			EnsureCapacity(path.PointsCount, path.OperatorsCount);

			// Copies only the source's live window, placing it directly after this path's window.
			Buffer.BlockCopy(path.Points, path.PointsStart * sizeof(Double), this.points, (this.pointsStart + this.pointsCount) * sizeof(Double), path.PointsCount * sizeof(Double));
			this.pointsCount += path.PointsCount;

			Buffer.BlockCopy(path.Operators, path.OperatorsStart, this.operators, this.operatorsStart + this.operatorsCount, path.OperatorsCount * sizeof(Byte));
			this.operatorsCount += path.OperatorsCount;
		}

		/// <summary>
		/// Drops the leading operator and its points by moving both starts forward; does nothing
		/// when no points remain.
		/// </summary>
		internal void SkipFirstOperator ()
		{
			if (this.pointsCount > 0)
			{
				this.pointsStart += GraphicPath.OperatorPointCounts[operators[this.operatorsStart]];
				this.pointsCount -= GraphicPath.OperatorPointCounts[operators[this.operatorsStart]];
				++this.operatorsStart;
				--this.operatorsCount;
			}
		}

		internal void PrependMoveTo (Double x, Double y)
		{
			// Needs free slots in front of the window, such as those left by SkipFirstOperator on
			// an operator with at least two points.
			this.pointsStart -= 2;
			points[pointsStart] = x;
			points[pointsStart + 1] = y;
			pointsCount += 2;
			--this.operatorsStart;
			operators[operatorsStart] = ExtensibleGraphicPath.MOVE_TO;
			this.operatorsCount += 1;
		}

		internal override void ClosePath ()
		{
			EnsureCapacity(0, 1);
			// CLOSE_PATH takes no points, so only an operator is added.
			operators[operatorsCount++] = CLOSE_PATH;
		}

		internal void SetPendingOffset(Double x, Double y)
		{
			this.tempX = x;
			this.tempY = y;
		}

		internal void MoveTo (Double x, Double y)
		{
			EnsureCapacity(2, 1);
			points[pointsCount++] = x;
			points[pointsCount++] = y;
			operators[operatorsCount++] = ExtensibleGraphicPath.MOVE_TO;
		}

		internal void MoveToOrReplace (Double x, Double y)
		{
			// A move-to that directly follows another move-to overwrites that one's coordinates
			// instead of adding a second operator.
			if (this.operatorsCount > 0)
			{
				if (this.operators[this.operatorsCount - 1] == ExtensibleGraphicPath.MOVE_TO)
				{
					this.points[this.pointsCount - 2] = x;
					this.points[this.pointsCount - 1] = y;
					return;
				}
			}
			MoveTo(x, y);
		}

		internal void RelativeMoveTo (Double dx, Double dy)
		{
			// Example: last point (10,20), pending offset (5,0) and delta (1,1) give a move to
			// (16,21); the offset is then cleared.
			MoveTo(this.tempX + LastX + dx, this.tempY + LastY + dy);
			this.tempX = this.tempY = 0;
		}

		internal void LineTo(Double x, Double y)
		{
			EnsureCapacity(2, 1);
			points[pointsCount++] = x;
			points[pointsCount++] = y;
			operators[operatorsCount++] = LINE_TO;
		}

		internal void RelativeLineTo(Double dx, Double dy)
		{
			LineTo(LastX + dx, LastY + dy);
		}

		internal void CurveTo (Double x1, Double y1, Double x2, Double y2, Double x3, Double y3)
		{
			EnsureCapacity(6, 1);
			points[pointsCount++] = x1;
			points[pointsCount++] = y1;
			points[pointsCount++] = x2;
			points[pointsCount++] = y2;
			points[pointsCount++] = x3;
			points[pointsCount++] = y3;
			operators[operatorsCount++] = C_CURVE_TO;
		}

		internal void CurveToV (Double x2, Double y2, Double x3, Double y3)
		{
			EnsureCapacity(4, 1);
			points[pointsCount++] = x2;
			points[pointsCount++] = y2;
			points[pointsCount++] = x3;
			points[pointsCount++] = y3;
			operators[operatorsCount++] = V_CURVE_TO;
		}

		internal void CurveToY (Double x1, Double y1, Double x3, Double y3)
		{
			EnsureCapacity(4, 1);
			points[pointsCount++] = x1;
			points[pointsCount++] = y1;
			points[pointsCount++] = x3;
			points[pointsCount++] = y3;
			operators[operatorsCount++] = Y_CURVE_TO;
		}

		internal void RelativeCurveTo (Double dx1, Double dy1, Double dx2, Double dy2, Double dx3, Double dy3)
		{
			// Each delta is relative to the previous control point, not to the start point: from
			// (0,0), deltas (1,0), (1,0), (1,0) give (1,0), (2,0), (3,0).
			CurveTo(LastX + dx1, LastY + dy1,
				LastX + dx1 + dx2,
				LastY + dy1 + dy2,
				LastX + dx1 + dx2 + dx3, LastY + dy1 + dy2 + dy3);
		}

		internal void QuadraticCurveTo (Double controlX, Double controlY, Double x, Double y)
		{
			// Converts a quadratic segment to a cubic one by placing each control point two-thirds
			// of the way from an endpoint toward the quadratic control. Example: last (0,0),
			// control (3,3) and end (6,0) give controls (2,2) and (4,2).
			Double x1 = (LastX + controlX * 2) / 3;
			Double y1 = (LastY + controlY * 2) / 3;

			Double x2 = (x + controlX * 2) / 3;
			Double y2 = (y + controlY * 2) / 3;

			CurveTo(x1, y1, x2, y2, x, y);
		}

		internal GraphicPath ToGraphicPath ()
		{
			// The constructor copies the window into new arrays of exact size, so later edits to
			// this path do not change the result.
			return new GraphicPath(points, pointsStart, pointsCount, operators, operatorsStart, operatorsCount);
		}
	}

}
