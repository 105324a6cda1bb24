/*
 * Converts a linked list of path items, walked from path.Start through Next until null, into forms
 * that other code consumes. UpdateStub flattens the list into one opcode byte per item plus a flat
 * coordinate array and hands both to target.ShowAspect. JoinBuilder checks whether the path traces
 * an axis-aligned rectangle and reports its bounds.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
	using System.Security.Cryptography;
	using MivaFen.Rendering.Core;

	class GroupStream
	{
		private const int MoveCommand = 1;
		private const int LineCommand = 2;
		private const int CubicCommand = 3;
		private const int BezierControl2Command = 4;
		private const int BezierControl1Command = 5;
		private const int CloseCommand = 6;

		internal static void UpdateStub(GraphicPath path, ResourceLoader target)
		{
			// OperatorCount and PointCount must be at least the number of opcodes and doubles
			// written below, since the arrays are sized from them; an item with an unrecognized
			// command writes nothing, leaving trailing zero entries.
			byte[] pathTypes = new byte[path.OperatorCount];
			int currentTypeIndex = 0;
			double[] points = new double[path.PointCount];
			int currentPointIndex = 0;

			GraphicPathItem item = path.Start;
			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case MoveCommand:
					{
						pathTypes[currentTypeIndex++] = (byte)'m';
						points[currentPointIndex++] = item.Points[0];
						points[currentPointIndex++] = item.Points[1];
						break;
					}
					case LineCommand:
					{
						pathTypes[currentTypeIndex++] = (byte)'l';
						points[currentPointIndex++] = item.Points[0];
						points[currentPointIndex++] = item.Points[1];
						break;
					}
					// Cubic segments carry three x,y pairs, and the two shorter Bezier forms carry
					// two pairs each.
					case CubicCommand:
					{
						pathTypes[currentTypeIndex++] = (byte)'c';
						points[currentPointIndex++] = item.Points[0];
						points[currentPointIndex++] = item.Points[1];
						points[currentPointIndex++] = item.Points[2];
						points[currentPointIndex++] = item.Points[3];
						points[currentPointIndex++] = item.Points[4];
						points[currentPointIndex++] = item.Points[5];
						break;
					}
					case BezierControl2Command:
					{
						pathTypes[currentTypeIndex++] = (byte)'v';
						points[currentPointIndex++] = item.Points[0];
						points[currentPointIndex++] = item.Points[1];
						points[currentPointIndex++] = item.Points[2];
						points[currentPointIndex++] = item.Points[3];
						break;
					}
					case BezierControl1Command:
					{
						pathTypes[currentTypeIndex++] = (byte)'y';
						points[currentPointIndex++] = item.Points[0];
						points[currentPointIndex++] = item.Points[1];
						points[currentPointIndex++] = item.Points[2];
						points[currentPointIndex++] = item.Points[3];
						break;
					}
					case CloseCommand:
					{
						pathTypes[currentTypeIndex++] = (byte)'h';
						break;
					}
				}
				item = item.Next;
			}
			target.ShowAspect(pathTypes, points);
		}

		/// <summary>
		/// Returns true only for a move, exactly three lines that each change just one coordinate,
		/// then a close whose implied segment back to the start is also axis-parallel. After the
		/// close it allows nothing, a lone close, a lone move, or a move followed by a close.
		/// </summary>
		internal static bool JoinBuilder(GraphicPath path, out double minX, out double minY, out double maxX, out double maxY)
		{
			minX = minY = 999999d;
			maxX = maxY = -999999d;

			GraphicPathItem item = path.Start;

			if (item.ItemCommand != MoveCommand)
				return false;

			double x1 = item.Points[0];
			double y1 = item.Points[1];

			if (x1 < minX)
				minX = x1;

			if (y1 < minY)
				minY = y1;

			if (x1 > maxX)
				maxX = x1;

			if (y1 > maxY)
				maxY = y1;

			double fillPathStartX = x1;
			double fillPathStartY = y1;

			double x2 = 0d;
			double y2 = 0d;

			int linesCount = 0;
			item = item.Next;

			while (item != null)
			{
				if (item.ItemCommand != LineCommand)
					return false;

				x2 = item.Points[0];
				y2 = item.Points[1];

				if (x2 < minX)
					minX = x2;

				if (y2 < minY)
					minY = y2;

				if (x2 > maxX)
					maxX = x2;

				if (y2 > maxY)
					maxY = y2;

				// A segment passes when exactly one coordinate changes, so a diagonal or
				// zero-length step returns false; e.g. (0,0)→(10,0)→(10,5)→(0,5) passes, and the
				// closing step to (0,0) keeps x, giving bounds from 0,0 to 10,5.
				if ((x1 == x2 && y1 != y2) || (x1 != x2 && y1 == y2))
				{
					x1 = x2;
					y1 = y2;
					linesCount++;
				}
				else
					return false;

				item = item.Next;

				// Stops after the third line so that the next item must be the close; a fourth
				// line instead fails the close check below.
				if (linesCount == 3)
					break;
			}

			if (linesCount != 3)
				return false;

			if (item == null)
				return false;

			if (item.ItemCommand == CloseCommand)
			{
				if ((x1 == fillPathStartX && y1 != fillPathStartY) || (x1 != fillPathStartX && y1 == fillPathStartY))
				{
					bool isLast = item.Next == null;
					bool endsWithClose = false;
					bool endsWithMove = false;
					bool endsWithMoveClose = false;
					if (!isLast)
					{
						endsWithClose = item.Next.ItemCommand == CloseCommand && item.Next.Next == null;
						endsWithMove = item.Next.ItemCommand == MoveCommand && item.Next.Next == null;
						if (item.Next.Next != null)
						{
							bool isMoveClose;
							if (item.Next.ItemCommand == MoveCommand && item.Next.Next.ItemCommand == CloseCommand)
							{
								isMoveClose = item.Next.Next.Next == null;
							}
							else
							{
								isMoveClose = false;
							}
							endsWithMoveClose = isMoveClose;
						}
					}
					return isLast || endsWithClose || endsWithMove || endsWithMoveClose;
				}
			}
			return false;
		}
	}
}
