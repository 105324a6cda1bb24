/*
 * Works on a GraphicPath, a linked list of items reached from Start and followed through Next.
 * NavigateProject flattens the list into an operator byte array and a coordinate array and hands
 * both to a CommandInvoker in one ListImage call. DetachAction walks the same list to decide
 * whether it is a single axis-aligned four-sided outline and reports its bounding box. The two
 * methods share no state and can be called in any order.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ActivatorFactory
    {
        /// <summary>
        /// Each item adds one operator byte and its coordinates in list order: Move and Line add
        /// two values, Bezier six, BezierV and BezierY four, and Close none. The arrays are sized
        /// from OperatorCount and PointCount, so those counts must equal what this loop writes.
        /// Larger counts leave trailing zeros, and smaller ones throw IndexOutOfRangeException.
        /// </summary>
        internal static void NavigateProject(GraphicPath path, CommandInvoker renderer)
        {
            var operators = new byte[path.OperatorCount];
            var operatorIndex = 0;
            var coordinates = new double[path.PointCount];
            var coordinateIndex = 0;
            GraphicPathItem item = path.Start;
            while (item != null)
            {
                // An item whose command matches none of these cases adds nothing to either array.
                switch (item.ItemCommand)
                {
                    case GraphicPathItem.Move:
                        operators[operatorIndex++] = (byte)'m';
                        coordinates[coordinateIndex++] = item.Points[0];
                        coordinates[coordinateIndex++] = item.Points[1];
                        break;
                    case GraphicPathItem.Line:
                        operators[operatorIndex++] = (byte)'l';
                        coordinates[coordinateIndex++] = item.Points[0];
                        coordinates[coordinateIndex++] = item.Points[1];
                        break;
                    case GraphicPathItem.Bezier:
                        operators[operatorIndex++] = (byte)'c';
                        coordinates[coordinateIndex++] = item.Points[0];
                        coordinates[coordinateIndex++] = item.Points[1];
                        coordinates[coordinateIndex++] = item.Points[2];
                        coordinates[coordinateIndex++] = item.Points[3];
                        coordinates[coordinateIndex++] = item.Points[4];
                        coordinates[coordinateIndex++] = item.Points[5];
                        break;
                    case GraphicPathItem.BezierV:
                        operators[operatorIndex++] = (byte)'v';
                        coordinates[coordinateIndex++] = item.Points[0];
                        coordinates[coordinateIndex++] = item.Points[1];
                        coordinates[coordinateIndex++] = item.Points[2];
                        coordinates[coordinateIndex++] = item.Points[3];
                        break;
                    case GraphicPathItem.BezierY:
                        operators[operatorIndex++] = (byte)'y';
                        coordinates[coordinateIndex++] = item.Points[0];
                        coordinates[coordinateIndex++] = item.Points[1];
                        coordinates[coordinateIndex++] = item.Points[2];
                        coordinates[coordinateIndex++] = item.Points[3];
                        break;
                    case GraphicPathItem.Close:
                        operators[operatorIndex++] = (byte)'h';
                        break;
                }

                item = item.Next;
            }

            renderer.ListImage(operators, coordinates);
        }



        /// <summary>
        /// Returns true only for a Move, then exactly three Line items, then a Close. The Close may
        /// be followed by nothing, a Close, a Move, or a Move and a Close. Every edge, including
        /// the implied closing edge back to the start, must change exactly one of x or y. The
        /// bounds are written as points are read, so on false they hold partial values. For
        /// Move(0,0), Line(10,0), Line(10,5), Line(0,5), Close, there are three edges and the last
        /// point (0,5) differs from the start only in y. It returns true with min (0,0) and max
        /// (10,5).
        /// </summary>
        internal static bool DetachAction(GraphicPath path, out double minX, out double minY, out double maxX, out double maxY)
        {
            // These sentinels are replaced by the first point when its coordinates lie within plus
            // or minus 999999. Start must not be null.
            minX = minY = 999999;
            maxX = maxY = -999999;

            GraphicPathItem item = path.Start;

            if (item.ItemCommand != GraphicPathItem.Move)
            {
                return false;
            }

            double currentX = item.Points[0];
            double currentY = item.Points[1];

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

            double startX = currentX;
            double startY = currentY;

            double nextX = 0;
            double nextY = 0;

            int edgeCount = 0;

            item = item.Next;
            while (item != null)
            {
                if (item.ItemCommand != GraphicPathItem.Line)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];

                if (nextX < minX)
                {
                    minX = nextX;
                }
                if (nextY < minY)
                {
                    minY = nextY;
                }

                if (nextX > maxX)
                {
                    maxX = nextX;
                }
                if (nextY > maxY)
                {
                    maxY = nextY;
                }

                // A zero-length edge (both coordinates equal) or a diagonal edge (both differ)
                // falls to the else branch and rejects the path. Edges are not required to
                // alternate between horizontal and vertical.
                if (currentX == nextX && currentY != nextY)
                {
                    currentX = nextX;
                    currentY = nextY;
                    edgeCount++;
                }
                else if (currentX != nextX && currentY == nextY)
                {
                    currentX = nextX;
                    currentY = nextY;
                    edgeCount++;
                }
                else
                {
                    return false;
                }

                item = item.Next;
                // Stops right after the third edge, so item now refers to whatever follows it,
                // which must be a Close.
                if (edgeCount == 3)
                {
                    break;
                }
            }

            if (edgeCount != 3)
            {
                return false;
            }

            // A path that ends after three lines has no Close and is rejected.
            if (item == null)
            {
                return false;
            }

            if (item.ItemCommand == GraphicPathItem.Close)
            {
                // The closing edge from the last point back to the start must also be axis-aligned
                // and of non-zero length.
                if (currentX == startX && currentY != startY ||
                    currentX != startX && currentY == startY)
                {
                    // Only these four tails after the Close are accepted; any longer or different
                    // tail returns false.
                    bool endsAtClose = item.Next == null;
                    bool endsWithClose = false;
                    bool endsWithMove = false;
                    bool endsWithMoveClose = false;
                    if (!endsAtClose)
                    {
                        endsWithClose = item.Next.ItemCommand == GraphicPathItem.Close &&
                            item.Next.Next == null;
                        endsWithMove = item.Next.ItemCommand == GraphicPathItem.Move &&
                            item.Next.Next == null;
                        if (item.Next.Next != null)
                        {
                            endsWithMoveClose =
                                (item.Next.ItemCommand == GraphicPathItem.Move &&
                                item.Next.Next.ItemCommand == GraphicPathItem.Close) &&
                                item.Next.Next.Next == null;
                        }
                    }

                    return endsAtClose || endsWithClose || endsWithMove || endsWithMoveClose;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
