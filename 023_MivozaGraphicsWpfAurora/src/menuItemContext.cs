/*
 * Converts a linked list of path items into parallel arrays of one-byte operator codes and
 * coordinates for a DatabaseStream. It also tests whether a path is an axis-aligned rectangle and
 * reports that rectangle's bounds. Both methods walk the list from GraphicPath.Start through Next,
 * and neither keeps state between calls.
 */
using MivaFen.Rendering.Core;


namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class MenuItemContext
	{
		public MenuItemContext()
		{
		}

		/// <summary>
		/// Walks the items once, appending one operator byte per item and that item's coordinates
		/// in order, then hands both arrays to PrintDevice in a single call. The arrays are sized
		/// from OperatorCount and PointCount, so those counts must cover every item and coordinate
		/// in the list. A command not listed in the switch adds nothing but still advances.
		/// </summary>
		internal static void UpdateTextFile(GraphicPath messageInitialized, DatabaseStream userDataCache)
		{
			byte[] operators = new byte[messageInitialized.OperatorCount];
			int operatorsCounter = 0;
			double[] operands = new double[messageInitialized.PointCount];
			int operandsCounter = 0;
			GraphicPathItem nextItem = messageInitialized.Start;
			while (nextItem != null)
			{
				switch (nextItem.ItemCommand)
				{
					case GraphicPathItem.GraphicPathItemCommand.MoveTo:
						// The single-letter codes match PDF path operators.
						operators[operatorsCounter++] = (byte)'m';
						operands[operandsCounter++] = nextItem.Points[0];
						operands[operandsCounter++] = nextItem.Points[1];
						break;

					case GraphicPathItem.GraphicPathItemCommand.LineTo:
						operators[operatorsCounter++] = (byte)'l';
						operands[operandsCounter++] = nextItem.Points[0];
						operands[operandsCounter++] = nextItem.Points[1];
						break;

					case GraphicPathItem.GraphicPathItemCommand.BezierCurveTo:
						operators[operatorsCounter++] = (byte)'c';
						operands[operandsCounter++] = nextItem.Points[0];
						operands[operandsCounter++] = nextItem.Points[1];
						operands[operandsCounter++] = nextItem.Points[2];
						operands[operandsCounter++] = nextItem.Points[3];
						operands[operandsCounter++] = nextItem.Points[4];
						operands[operandsCounter++] = nextItem.Points[5];
						break;

					// The two shortened curve forms carry four coordinates (two points) instead of
					// six.
					case GraphicPathItem.GraphicPathItemCommand.Bezier23CurveTo:
						operators[operatorsCounter++] = (byte)'v';
						operands[operandsCounter++] = nextItem.Points[0];
						operands[operandsCounter++] = nextItem.Points[1];
						operands[operandsCounter++] = nextItem.Points[2];
						operands[operandsCounter++] = nextItem.Points[3];
						break;

					case GraphicPathItem.GraphicPathItemCommand.Bezier13CurveTo:
						operators[operatorsCounter++] = (byte)'y';
						operands[operandsCounter++] = nextItem.Points[0];
						operands[operandsCounter++] = nextItem.Points[1];
						operands[operandsCounter++] = nextItem.Points[2];
						operands[operandsCounter++] = nextItem.Points[3];
						break;

					case GraphicPathItem.GraphicPathItemCommand.ClosePath:
						// ClosePath writes an operator but no operands, so the operator and
						// operand counts differ.
						operators[operatorsCounter++] = (byte)'h';
						break;
				}

				nextItem = nextItem.Next;
			}

			userDataCache.PrintDevice(operators, operands);
		}

		/// <summary>
		/// Returns true only for a MoveTo followed by exactly three axis-aligned LineTo segments
		/// and a ClosePath whose closing edge is also axis-aligned. The out values are then min X,
		/// min Y, max X and max Y. Example: (0,0),(10,0),(10,5),(0,5) then ClosePath gives true
		/// with 0, 0, 10, 5. On false the outputs hold whatever partial bounds were reached.
		/// </summary>
		internal static bool ListVector(GraphicPath messageInitialized, out double userDataCache, out double currentData, out double timerEnabled, out double captionDisposed)
		{
			// The minimums start above and the maximums below any expected coordinate, so the
			// first point replaces them.
			userDataCache = currentData = 999999d;
			timerEnabled = captionDisposed = -999999d;
			GraphicPathItem nextItem = messageInitialized.Start;
			if (nextItem.ItemCommand != GraphicPathItem.GraphicPathItemCommand.MoveTo)
			{
				return false;
			}

			double firstX = nextItem.Points[0];
			double firstY = nextItem.Points[1];

			if (firstX < userDataCache)
			{
				userDataCache = firstX;
			}

			if (firstY < currentData)
			{
				currentData = firstY;
			}

			if (firstX > timerEnabled)
			{
				timerEnabled = firstX;
			}

			if (firstY > captionDisposed)
			{
				captionDisposed = firstY;
			}
			double firstInitialX = firstX, firstInitialY = firstY;

			double secondX = 0.0, secondY = 0.0;

			int linesCounter = 0;
			nextItem = nextItem.Next;
			while (nextItem != null)
			{
				if (nextItem.ItemCommand != GraphicPathItem.GraphicPathItemCommand.LineTo)
				{
					return false;
				}

				secondX = nextItem.Points[0];
				secondY = nextItem.Points[1];

				if (secondX < userDataCache)
				{
					userDataCache = secondX;
				}

				if (secondY < currentData)
				{
					currentData = secondY;
				}

				if (secondX > timerEnabled)
				{
					timerEnabled = secondX;
				}

				if (secondY > captionDisposed)
				{
					captionDisposed = secondY;
				}

				// A segment qualifies only if exactly one coordinate changes, so both diagonal and
				// zero-length segments reject the path.
				if ((firstX == secondX && firstY != secondY) || (firstX != secondX && firstY == secondY))
				{
					firstX = secondX;
					firstY = secondY;
					linesCounter++;
				}
				else
				{
					return false;
				}
				nextItem = nextItem.Next;

				// Stopping after three lines leaves nextItem on the item after them, which must be
				// the ClosePath; a fourth LineTo fails there.
				if (linesCounter == 3)
				{
					break;
				}
			}

			if (linesCounter != 3)
			{
				return false;
			}

			// last close path pdf style.
			if (nextItem == null)
			{
				return false;
			}

			if (nextItem.ItemCommand == GraphicPathItem.GraphicPathItemCommand.ClosePath)
			{
				// firstX and firstY now hold the last corner, and the edge back to the start must
				// also change exactly one coordinate.
				if ((firstX == firstInitialX && firstY != firstInitialY) || (firstX != firstInitialX && firstY == firstInitialY))
				{
					bool endOfCurve = (nextItem.Next == null);
					bool SecondCommandEndsCurve = false;
					bool thirdCommandIsMoveTo = false;
					bool fourthCommandEndsCurve = false;
					if (!endOfCurve)
					{
						SecondCommandEndsCurve = (nextItem.Next.ItemCommand == GraphicPathItem.GraphicPathItemCommand.ClosePath) && ((nextItem.Next.Next == null));
						thirdCommandIsMoveTo = (nextItem.Next.ItemCommand == GraphicPathItem.GraphicPathItemCommand.MoveTo && nextItem.Next.Next == null);
						if (nextItem.Next.Next != null)
						{
							fourthCommandEndsCurve = ((nextItem.Next.ItemCommand == GraphicPathItem.GraphicPathItemCommand.MoveTo && nextItem.Next.Next.ItemCommand == GraphicPathItem.GraphicPathItemCommand.ClosePath) && nextItem.Next.Next.Next == null);
						}
					}

					// Accepted tails after the ClosePath are nothing, a second ClosePath, a lone
					// MoveTo, or a MoveTo then ClosePath; anything longer fails.
					return endOfCurve || SecondCommandEndsCurve || thirdCommandIsMoveTo || fourthCommandEndsCurve;
				}
				return false;
			}
			return false;
		}
	}
}
