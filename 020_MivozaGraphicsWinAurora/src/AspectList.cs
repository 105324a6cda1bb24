/*
 * Turns a GraphicPath, a linked list of items walked from Start through Next, into the operator
 * and coordinate arrays that a DockingPaneSerializer consumes. It also tests whether a path traces
 * an axis-aligned four-sided outline and reports that path's bounding box. Both methods read each
 * item's ItemCommand and Points and keep no state between calls.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora;

internal class AspectList
{
	/// <summary>
	/// Both arrays are sized from the path's own OperatorCount and PointCount, so those totals must
	/// match what the loop writes. Commands 1 and 2 add two coordinates, 3 adds six, 4 and 5 add
	/// four, and 6 adds an operator with no coordinates. Other command values write nothing.
	/// </summary>
	internal static void SelectRegistry(GraphicPath path, DockingPaneSerializer target)
	{
		byte[] operators = new byte[path.OperatorCount];
		int operatorIndex = 0;
		double[] coordinates = new double[path.PointCount];
		int coordinateIndex = 0;
		GraphicPathItem item = path.Start;
		GraphicPathItem next;
		while (item != null)
		{
			switch (item.ItemCommand)
			{
			case 1:
				operators[operatorIndex++] = 109;
				coordinates[coordinateIndex++] = item.Points[0];
				coordinates[coordinateIndex++] = item.Points[1];
				break;
			case 2:
				operators[operatorIndex++] = 108;
				coordinates[coordinateIndex++] = item.Points[0];
				coordinates[coordinateIndex++] = item.Points[1];
				break;
			case 3:
				operators[operatorIndex++] = 99;
				coordinates[coordinateIndex++] = item.Points[0];
				coordinates[coordinateIndex++] = item.Points[1];
				coordinates[coordinateIndex++] = item.Points[2];
				coordinates[coordinateIndex++] = item.Points[3];
				coordinates[coordinateIndex++] = item.Points[4];
				coordinates[coordinateIndex++] = item.Points[5];
				break;
			case 4:
				operators[operatorIndex++] = 118;
				coordinates[coordinateIndex++] = item.Points[0];
				coordinates[coordinateIndex++] = item.Points[1];
				coordinates[coordinateIndex++] = item.Points[2];
				coordinates[coordinateIndex++] = item.Points[3];
				break;
			case 5:
				operators[operatorIndex++] = 121;
				coordinates[coordinateIndex++] = item.Points[0];
				coordinates[coordinateIndex++] = item.Points[1];
				coordinates[coordinateIndex++] = item.Points[2];
				coordinates[coordinateIndex++] = item.Points[3];
				break;
			case 6:
				operators[operatorIndex++] = 104;
				break;
			}
			next = item.Next;
			item = next;
		}
		target.ViewImage(operators, coordinates);
	}

	/// <summary>
	/// Returns true only for one move, three lines and a close, where every edge changes exactly
	/// one axis. Example: move (0,0), lines to (10,0), (10,5) and (0,5), then close. The closing
	/// edge from (0,5) back to (0,0) changes only y, so the result is true with bounds 0,0 to 10,5.
	/// The bounds are also written when the result is false.
	/// </summary>
	internal static bool CloseOptions(GraphicPath path, out double minX, out double minY, out double maxX, out double maxY)
	{
		// These sentinels are replaced by the first point, so bounds beyond ±999999 are still
		// tracked correctly.
		minX = (minY = 999999.0);
		maxX = (maxY = -999999.0);
		GraphicPathItem item = path.Start;
		if (item.ItemCommand != 1)
		{
			return false;
		}
		double x = item.Points[0];
		double y = item.Points[1];
		if (x < minX)
		{
			minX = x;
		}
		if (y < minY)
		{
			minY = y;
		}
		if (x > maxX)
		{
			maxX = x;
		}
		if (y > maxY)
		{
			maxY = y;
		}
		double startX = x;
		double startY = y;
		double currentX = 0.0;
		double currentY = 0.0;
		int sides = 0;
		item = item.Next;
		while (item != null)
		{
			if (item.ItemCommand != 2)
			{
				return false;
			}
			currentX = item.Points[0];
			currentY = item.Points[1];
			if (currentX < minX)
			{
				minX = currentX;
			}
			if (currentY < minY)
			{
				minY = currentY;
			}
			if (currentX > maxX)
			{
				maxX = currentX;
			}
			if (currentY > maxY)
			{
				maxY = currentY;
			}
			// A diagonal step or a zero-length step fails here, because exactly one coordinate
			// must differ from the previous corner.
			if ((x == currentX && y != currentY) || (x != currentX && y == currentY))
			{
				x = currentX;
				y = currentY;
				sides++;
			}
			else
			{
				return false;
			}
			item = item.Next;
			// The loop stops after the third line has been read and item has moved on. A fourth
			// line then fails the close check below.
			if (sides == 3)
			{
				break;
			}
		}
		if (sides != 3)
		{
			return false;
		}
		if (item == null)
		{
			return false;
		}
		if (item.ItemCommand == 6)
		{
			if ((x == startX && y != startY) || (x != startX && y == startY))
			{
				bool atEnd = item.Next == null;
				bool closedAgain = false;
				bool trailingMove = false;
				bool trailingMoveClose = false;
				// After the close, the accepted tails are nothing, one more close, one move, or a
				// move followed by a close.
				if (!atEnd)
				{
					closedAgain = item.Next.ItemCommand == 6 && item.Next.Next == null;
					trailingMove = item.Next.ItemCommand == 1 && item.Next.Next == null;
					if (item.Next.Next != null)
					{
						bool moveThenClose;
						if (item.Next.ItemCommand == 1 && item.Next.Next.ItemCommand == 6)
						{
							moveThenClose = item.Next.Next.Next == null;
						}
						else
						{
							moveThenClose = false;
						}
						trailingMoveClose = moveThenClose;
					}
				}
				return atEnd | closedAgain | trailingMove | trailingMoveClose;
			}
			return false;
		}
		return false;
	}
}
