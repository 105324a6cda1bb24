/*
 * Turns a linked list of path items into operator and operand arrays for a WindowService. It also
 * tests whether a path is one move, three horizontal or vertical lines and a close, and reports
 * that path's bounding box. Both methods walk from path.Start through Next in list order without
 * changing the list.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    internal class EmulatorStream
    {
        /// <summary>
        /// OperatorCount must cover every item that writes an operator, and PointCount every
        /// coordinate written. Each operator's coordinates follow those of the previous operator in
        /// the operands array.
        /// </summary>
        internal static void Deploy(MivaFen.Rendering.Core.GraphicPath path, WindowService window)
        {
            byte[] operators = new byte[path.OperatorCount];
            int operatorIndex = 0;
            double[] operands = new double[path.PointCount];
            int operandIndex = 0;

            MivaFen.Rendering.Core.GraphicPathItem graphicPathitem;
            graphicPathitem = path.Start;

            while (graphicPathitem != null)
            {
                // Commands 1 and 2 carry two values, 3 carries six, 4 and 5 carry four, and 6
                // carries none. Any other command adds nothing to either array.
                switch (graphicPathitem.ItemCommand)
                {
                    case 1:
                        operators[operatorIndex++] = 109;
                        operands[operandIndex++] = graphicPathitem.Points[0];
                        operands[operandIndex++] = graphicPathitem.Points[1];
                        break;
                    case 2:
                        operators[operatorIndex++] = 108;
                        operands[operandIndex++] = graphicPathitem.Points[0];
                        operands[operandIndex++] = graphicPathitem.Points[1];
                        break;
                    case 3:
                        operators[operatorIndex++] = 99;
                        operands[operandIndex++] = graphicPathitem.Points[0];
                        operands[operandIndex++] = graphicPathitem.Points[1];
                        operands[operandIndex++] = graphicPathitem.Points[2];
                        operands[operandIndex++] = graphicPathitem.Points[3];
                        operands[operandIndex++] = graphicPathitem.Points[4];
                        operands[operandIndex++] = graphicPathitem.Points[5];
                        break;
                    case 4:
                        operators[operatorIndex++] = 118;
                        operands[operandIndex++] = graphicPathitem.Points[0];
                        operands[operandIndex++] = graphicPathitem.Points[1];
                        operands[operandIndex++] = graphicPathitem.Points[2];
                        operands[operandIndex++] = graphicPathitem.Points[3];
                        break;
                    case 5:
                        operators[operatorIndex++] = 121;
                        operands[operandIndex++] = graphicPathitem.Points[0];
                        operands[operandIndex++] = graphicPathitem.Points[1];
                        operands[operandIndex++] = graphicPathitem.Points[2];
                        operands[operandIndex++] = graphicPathitem.Points[3];
                        break;
                    case 6:
                        operators[operatorIndex++] = 104;
                        break;
                }

                graphicPathitem = graphicPathitem.Next;
            }

            window.CopyAddin(operators, operands);
        }

        /// <summary>
        /// Returns true for a command-1 start, exactly three command-2 steps, then a command 6
        /// whose implied edge back to the start also changes only one axis. The outputs are min x,
        /// min y, max x and max y, and they keep their partial values when it returns false.
        /// Example: points (0,0),(10,0),(10,5),(0,5) and a close give true with 0, 0, 10, 5.
        /// </summary>
        internal static bool ProcessConfig(MivaFen.Rendering.Core.GraphicPath path, out double extractHeader, out double metadataLoc, out double headerCount, out double parentKey)
        {
            // Minimums start high and maximums start low, so the first point inside ±999999
            // replaces all four.
            extractHeader = metadataLoc = 999999;
            headerCount = parentKey = -999999;

            MivaFen.Rendering.Core.GraphicPathItem graphicPathitem;

            graphicPathitem = path.Start;            

            // The path fails here before any bound is updated.
            if (graphicPathitem.ItemCommand != 1)
            {
                return false;
            }

            double x1 = graphicPathitem.Points[0];
            double y1 = graphicPathitem.Points[1];

            if (x1 < extractHeader)
            {
                extractHeader = x1;
            }
            if (y1 < metadataLoc)
            {
                metadataLoc = y1;
            }
            if (x1 > headerCount)
            {
                headerCount = x1;
            }
            if (y1 > parentKey)
            {
                parentKey = y1;
            }

            double xs = x1;
            double ys = y1;

            double x2 = 0;
            double y2 = 0;

            int lineCounter = 0;

            graphicPathitem = graphicPathitem.Next;

            while (graphicPathitem != null)
            {
                if (graphicPathitem.ItemCommand != 2)
                {
                    return false;
                }
                x2 = graphicPathitem.Points[0];
                y2 = graphicPathitem.Points[1];

                if (x2 < extractHeader)
                {
                    extractHeader = x2;
                }
                if (y2 < metadataLoc)
                {
                    metadataLoc = y2;
                }
                if (x2 > headerCount)
                {
                    headerCount = x2;
                }
                if (y2 > parentKey)
                {
                    parentKey = y2;
                }


                // A step passes only if exactly one coordinate changes. A repeated point such as
                // (3,3) to (3,3) fails, and so does a diagonal such as (0,0) to (2,2).
                if ((x1 == x2) && (y1 != y2))
                {
                }
                else if ((x1 != x2) && (y1 == y2))
                {
                }
                else
                {
                    return false;
                }

                x1 = x2;
                y1 = y2;

                lineCounter++;

                graphicPathitem = graphicPathitem.Next;

                // The loop stops after the third line, so the next item is tested as the close. A
                // fourth line then fails the command-6 check.
                if (lineCounter == 3)
                {
                    break;
                }
            }

            if (lineCounter != 3)
            {
                return false;
            }

            if (graphicPathitem == null)
            {
                return false;
            }

            if (graphicPathitem.ItemCommand == 6)
            {
                // The closing edge runs from the last line's end back to (xs, ys) and must follow
                // the same one-axis rule.
                if ((x1 == xs) && (y1 != ys))
                {
                }
                else if ((x1 != xs) && (y1 == ys))
                {
                }
                else
                {
                    return false;
                }


                // After the close, four tails are accepted: nothing, one more close, one more
                // move, or a move followed by a close. Anything longer fails.
                bool isValid = graphicPathitem.Next == null;
                bool isValid1 = false;
                bool isValid2 = false;
                bool isValid3 = false;

                if (!isValid)
                {
                    isValid1 = (graphicPathitem.Next.ItemCommand == 6) && (graphicPathitem.Next.Next == null);
                    isValid2 = (graphicPathitem.Next.ItemCommand == 1) && (graphicPathitem.Next.Next == null);

                    if (graphicPathitem.Next.Next != null)
                    {
                        isValid3 = (graphicPathitem.Next.ItemCommand == 1) && (graphicPathitem.Next.Next.ItemCommand == 6) && (graphicPathitem.Next.Next.Next == null);
                    }
                }

                return isValid | isValid1 | isValid2 | isValid3;
            }

            // Any item other than command 6 after the three lines rejects the path.
            return false;
        }
    }
}
