/*
 * Works on GraphicPath objects by walking their linked list of items from Start through Next. One
 * routine flattens the items into a byte array of single-letter operator codes plus a parallel
 * array of coordinates, then hands both to a ConditionType target. The other checks whether the
 * path is exactly an axis-aligned four-sided outline and reports its bounding box. Both routines
 * are static, and the instance constructor holds no state.
 */
using System;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class SelectionLayout
    {
        public SelectionLayout()
        {
        }

        /// <summary>
        /// Each item adds one command byte and, depending on its kind, zero, two, four or six
        /// coordinates in x,y order. The arrays are sized from the path's OperatorCount and
        /// PointCount, so those counts must cover what the loop writes or an index runs past the
        /// end.
        /// </summary>
        internal static void CopyBookmark(GraphicPath path, ConditionType target)
        {
            const byte CommandMoveTo = (byte)'m';
            const byte CommandLineTo = (byte)'l';
            const byte CommandCurveTo = (byte)'c';
            const byte CommandCurveSegmentTo = (byte)'v';
            const byte CommandCurveSegmentFromFirstPointTo = (byte)'y';
            const byte CommandClosePath = (byte)'h';

            // Byte array for commands.
            byte[] commands = new byte[path.OperatorCount];
            int commandIndex = 0;

            // Double array for points.
            double[] points = new double[path.PointCount];
            int pointIndex = 0;

            GraphicPathItem item = path.Start;

            // An item whose command matches none of the cases below adds nothing to either array.
            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    case GraphicPathItem.Command.MoveTo:
                        commands[commandIndex++] = CommandMoveTo;
                        points[pointIndex++] = item.Points[0];
                        points[pointIndex++] = item.Points[1];
                        break;
                    case GraphicPathItem.Command.LineTo:
                        commands[commandIndex++] = CommandLineTo;
                        points[pointIndex++] = item.Points[0];
                        points[pointIndex++] = item.Points[1];
                        break;
                    case GraphicPathItem.Command.CurveTo:
                        commands[commandIndex++] = CommandCurveTo;
                        points[pointIndex++] = item.Points[0];
                        points[pointIndex++] = item.Points[1];
                        points[pointIndex++] = item.Points[2];
                        points[pointIndex++] = item.Points[3];
                        points[pointIndex++] = item.Points[4];
                        points[pointIndex++] = item.Points[5];
                        break;
                    case GraphicPathItem.Command.CurveSegmentTo:
                        commands[commandIndex++] = CommandCurveSegmentTo;
                        points[pointIndex++] = item.Points[0];
                        points[pointIndex++] = item.Points[1];
                        points[pointIndex++] = item.Points[2];
                        points[pointIndex++] = item.Points[3];
                        break;
                    case GraphicPathItem.Command.CurveSegmentFromFirstPointTo:
                        commands[commandIndex++] = CommandCurveSegmentFromFirstPointTo;
                        points[pointIndex++] = item.Points[0];
                        points[pointIndex++] = item.Points[1];
                        points[pointIndex++] = item.Points[2];
                        points[pointIndex++] = item.Points[3];
                        break;
                    case GraphicPathItem.Command.ClosePath:
                        commands[commandIndex++] = CommandClosePath;
                        break;
                }

                item = item.Next;
            }

            target.DisableQueue(commands, points);
        }

        /// <summary>
        /// Returns true only for a MoveTo followed by three LineTo items and a ClosePath, where
        /// every edge changes exactly one coordinate, including the implicit closing edge back to
        /// the start. For example, MoveTo(0,0), LineTo(10,0), LineTo(10,5), LineTo(0,5), ClosePath
        /// gives true with min (0,0) and max (10,5). When the result is false, the bounds still
        /// hold whatever points were visited before the check failed.
        /// </summary>
        internal static bool DisposePane(GraphicPath path, out double minX, out double minY, out double maxX, out double maxY)
        {
            // These starting values are replaced by the first point, because the MoveTo
            // coordinates are compared against them before any other point.
            minX = 999999d;
            minY = 999999d;
            maxX = -999999d;
            maxY = -999999d;

            GraphicPathItem item = path.Start;

            if (item.ItemCommand != GraphicPathItem.Command.MoveTo)
            {
                return false;
            }

            double x = item.Points[0];
            double y = item.Points[1];

            if (x < minX) minX = x;
            if (y < minY) minY = y;

            if (x > maxX) maxX = x;
            if (y > maxY) maxY = y;

            double startX = x;
            double startY = y;

            double nextX = 0;
            double nextY = 0;

            int segmentCount = 0;

            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != GraphicPathItem.Command.LineTo)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];

                if (nextX < minX) minX = nextX;
                if (nextY < minY) minY = nextY;

                if (nextX > maxX) maxX = nextX;
                if (nextY > maxY) maxY = nextY;

                // Exactly one coordinate must change, so a diagonal step or a repeated point fails
                // the shape test.
                if (x == nextX && y != nextY || x != nextX && y == nextY)
                {
                    x = nextX;
                    y = nextY;
                    segmentCount++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                // Stopping after the third edge leaves item pointing at the entry that must close
                // the outline.
                if (segmentCount == 3)
                {
                    break;
                }
            }

            if (segmentCount != 3)
            {
                return false;
            }

            if (item == null)
            {
                return false;
            }

            if (item.ItemCommand != GraphicPathItem.Command.ClosePath)
            {
                return false;
            }

            // The implicit closing edge, from the last corner back to the start, must also be
            // horizontal or vertical.
            if (!(x == startX && y != startY || x != startX && y == startY))
            {
                return false;
            }

            bool isLast = item.Next == null;

            bool isDoubleClose = false;
            bool isTrailingMove = false;
            bool isTrailingMoveClose = false;

            // After the close, only a second ClosePath, a lone MoveTo, or a MoveTo followed by a
            // ClosePath may end the path. Any longer tail is rejected.
            if (!isLast)
            {
                isDoubleClose = item.Next.ItemCommand == GraphicPathItem.Command.ClosePath && item.Next.Next == null;
                isTrailingMove = item.Next.ItemCommand == GraphicPathItem.Command.MoveTo && item.Next.Next == null;

                if (item.Next.Next != null)
                {
                    isTrailingMoveClose = item.Next.ItemCommand == GraphicPathItem.Command.MoveTo && item.Next.Next.ItemCommand == GraphicPathItem.Command.ClosePath && item.Next.Next.Next == null;
                }
            }

            return isLast || isDoubleClose || isTrailingMove || isTrailingMoveClose;
        }

    }
}
