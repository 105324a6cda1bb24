/*
 * Turns one slice of a GraphicPath into single-letter operator bytes and a compact array of
 * coordinates, then passes both to PathFactory.QuoteEmulator in a single call. The loop covers
 * OperatorsCount operators starting at OperatorsStart. A second cursor starts at PointsStart and
 * reads coordinates in step, so each operator takes exactly its own values in order.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class PathGeometryBuilder
    {
        /// <summary>
        /// Each code has a fixed number of coordinates: move and line take 2, the full curve takes
        /// 6, the two shorter curve forms take 4 each, and close takes none.
        /// </summary>
        private const int MoveTo = 0;
        private const int LineTo = 1;
        private const int CurveTo = 2;
        private const int CurveToInitialFirstPoint = 3;
        private const int CurveToInitialSecondPoint = 4;
        private const int CloseSubpath = 5;

        public PathGeometryBuilder()
        {

        }

        internal static void BuildGeometry(GraphicPath path, PathFactory geometry)
        {
            // Each output array starts at zero, whatever offsets the source slice has, and the two
            // are sized from OperatorsCount and PointsCount.
            var operators = new byte[path.OperatorsCount];
            var operatorsIndex = 0;

            var points = new double[path.PointsCount];
            var pointsIndex = 0;

            // This source cursor is kept apart from pointsIndex. For example, with PointsStart 10,
            // a MoveTo followed by a LineTo reads Points[10..13] into points[0..3].
            var index = path.PointsStart;
            for (var i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case MoveTo:
                        operators[operatorsIndex++] = (byte)'m';
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        break;
                    case LineTo:
                        operators[operatorsIndex++] = (byte)'l';
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        break;
                    case CurveTo:
                        operators[operatorsIndex++] = (byte)'c';
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        break;
                    // The 'v' and 'y' forms each copy four values, two x,y pairs.
                    case CurveToInitialFirstPoint:
                        operators[operatorsIndex++] = (byte)'v';
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        break;
                    case CurveToInitialSecondPoint:
                        operators[operatorsIndex++] = (byte)'y';
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        points[pointsIndex++] = path.Points[index++];
                        break;
                    case CloseSubpath:
                        operators[operatorsIndex++] = (byte)'h';
                        break;
                }
            }
            geometry.QuoteEmulator(operators, points);
        }
    }
}
