/*
 * Converts a linked GraphicPath into a compact command-and-coordinate form, and tests whether a
 * path is a single axis-aligned rectangle. ShowStub walks the items from path.Start through Next,
 * writes one letter-code byte for each recognised item and that item's coordinates in order, then
 * passes both arrays to the ClientEditor. AttachClient walks the same chain but accepts only a
 * move, three line segments and a close, and it updates the bounding box through its out
 * parameters as it reads each point.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class AssemblyTable
    {
        public AssemblyTable() {}

        /// <summary>
        /// Each item maps to one ASCII command letter, and its coordinates are appended in item
        /// order, so the two arrays stay in step. For example, move, line, close gives the commands
        /// m, l, h and the points x0, y0, x1, y1. Item kinds outside 1 to 6 add nothing to either
        /// array.
        /// </summary>
        internal static void ShowStub(GraphicPath path, ClientEditor clientEditor)
        {
            byte[] commands = new byte[path.OperatorCount];
            int commandsCount = 0;
            double[] commandsPoints = new double[path.PointCount];
            int commandsPointsCount = 0;
            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case 1: // move to
                        commands[commandsCount++] = 109; //m command
                        commandsPoints[commandsPointsCount++] = item.Points[0];
                        commandsPoints[commandsPointsCount++] = item.Points[1];
                        break;
                    case 2: // line to
                        commands[commandsCount++] = 108; //l command
                        commandsPoints[commandsPointsCount++] = item.Points[0];
                        commandsPoints[commandsPointsCount++] = item.Points[1];
                        break;
                    case 3: // curve to
                        commands[commandsCount++] = 99; //c command
                        commandsPoints[commandsPointsCount++] = item.Points[0];
                        commandsPoints[commandsPointsCount++] = item.Points[1];
                        commandsPoints[commandsPointsCount++] = item.Points[2];
                        commandsPoints[commandsPointsCount++] = item.Points[3];
                        commandsPoints[commandsPointsCount++] = item.Points[4];
                        commandsPoints[commandsPointsCount++] = item.Points[5];
                        break;
                    case 4: // curve to, first control point at current point
                        commands[commandsCount++] = 118; //v command
                        commandsPoints[commandsPointsCount++] = item.Points[0];
                        commandsPoints[commandsPointsCount++] = item.Points[1];
                        commandsPoints[commandsPointsCount++] = item.Points[2];
                        commandsPoints[commandsPointsCount++] = item.Points[3];
                        break;
                    case 5: // curve to, second control point at end point
                        commands[commandsCount++] = 121; //y command
                        commandsPoints[commandsPointsCount++] = item.Points[0];
                        commandsPoints[commandsPointsCount++] = item.Points[1];
                        commandsPoints[commandsPointsCount++] = item.Points[2];
                        commandsPoints[commandsPointsCount++] = item.Points[3];
                        break;
                    case 6: // close path
                        commands[commandsCount++] = 104; //h command
                        break;
                }
            }

            // The whole arrays are passed rather than the filled counts, so any slot left
            // unwritten reaches the receiver as zero.
            clientEditor.RebuildTextFile(commands, commandsPoints);
        }

        /// <summary>
        /// Returns true only for a move, then three line-to items that each change exactly one
        /// coordinate, then a close whose implied edge back to the start is also axis-aligned.
        /// Example: move (0,0), line (10,0), line (10,5), line (0,5), close returns true with
        /// bounds 0, 0, 10, 5. The bounds are updated as points are read, so they hold partial
        /// values when the method returns false.
        /// </summary>
        internal static bool AttachClient(GraphicPath path, out double minLeft, out double minTop, out double maxRight, out double maxBottom)
        {
            // Sentinel starting values: the first real coordinate replaces them in each
            // comparison.
            minLeft = minTop = 999999;
            maxRight = maxBottom = -999999;

            GraphicPathItem item = path.Start;
            // A path that does not begin with a move is rejected.
            if (item.ItemCommand != 1)
                return false;

            double previousX = item.Points[0];
            double previousY = item.Points[1];
            if (previousX < minLeft)
                minLeft = previousX;
            if (previousY < minTop)
                minTop = previousY;
            if (previousX > maxRight)
                maxRight = previousX;
            if (previousY > maxBottom)
                maxBottom = previousY;

            double startX = previousX;
            double startY = previousY;

            double x = 0;
            double y = 0;

            int defferentDirectionsCount = 0;

            item = item.Next;
            while (item != null)
            {
                if (item.ItemCommand != 2)
                    return false;

                x = item.Points[0];
                y = item.Points[1];

                if (x < minLeft)
                    minLeft = x;
                if (y < minTop)
                    minTop = y;
                if (x > maxRight)
                    maxRight = x;
                if (y > maxBottom)
                    maxBottom = y;

                // A segment counts only when exactly one coordinate changes, so a diagonal or
                // zero-length segment rejects the path at once.
                if ((previousX == x && previousY != y) ||
                    (previousX != x && previousY == y))
                {
                    previousX = x;
                    previousY = y;
                    defferentDirectionsCount++;
                }
                else
                {
                    return false;
                }

                // item advances before the count test, so after the third segment it already
                // points at the item that must close the path.
                item = item.Next;
                if (defferentDirectionsCount == 3)
                    break;
            }

            if (defferentDirectionsCount != 3)
                return false;

            // Three segments with nothing after them leave the figure open, and that is rejected.
            if (item == null)
                return false;

            //close path at first point
            if (item.ItemCommand == 6)
            {
                // In the example, the closing edge runs from (0,5) back to (0,0) and changes only
                // y, so it passes.
                if ((previousX == startX && previousY != startY) ||
                    (previousX != startX && previousY == startY))
                {
                    // After the close, only these tails are accepted: the end of the path, one
                    // more close, a lone move, or a move followed by a close. Anything longer
                    // returns false.
                    bool lastPoint = item.Next == null;
                    bool nextClosePath = false;
                    bool nextMove = false;
                    bool nextLineAndClosePath = false;

                    if (lastPoint == false)
                    {
                        nextClosePath = item.Next.ItemCommand == 6 && item.Next.Next == null;
                        nextMove = item.Next.ItemCommand == 1 && item.Next.Next == null;
                        if (item.Next.Next != null)
                            nextLineAndClosePath = item.Next.ItemCommand == 1 && item.Next.Next.ItemCommand == 6 && item.Next.Next.Next == null;
                    }

                    return lastPoint || nextClosePath || nextMove || nextLineAndClosePath;
                }
                return false;
            }

            return false;
        }
    }
}
