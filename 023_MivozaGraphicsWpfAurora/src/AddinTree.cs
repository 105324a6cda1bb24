/*
 * Flattens one range of a GraphicPath into two compact arrays, one letter per path operator plus a
 * run of coordinates, and passes both to the given AddinOptions. The operators are read from
 * OperatorsStart for OperatorsCount entries. A separate cursor walks the shared Points array from
 * PointsStart, so each operator must consume exactly as many doubles as were stored for it.
 */
using System.Xml.Schema;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class AddinTree
    {
        internal static void CloseDisk(GraphicPath lastPropStore, AddinOptions userDataSet)
        {
            // Both arrays are sized from the path's own counts, so PointsCount is expected to
            // equal the total number of doubles the operators below consume.
            var ops = new byte[lastPropStore.OperatorsCount];
            var opsIndex = 0;
            var points = new double[lastPropStore.PointsCount];
            var pointsIndex = 0;

            // This cursor into Points advances only by what each operator takes. For example, the
            // operators m, l, c, h consume 2+2+6+0 = 10 doubles.
            var pointsStart = lastPropStore.PointsStart;
            for (var i = lastPropStore.OperatorsStart; i < lastPropStore.OperatorsStart + lastPropStore.OperatorsCount; i++)
            {
                switch (lastPropStore.Operators[i])
                {
                    // Codes 0 and 1 take one x,y pair, code 2 takes three pairs, codes 3 and 4
                    // take two pairs, and code 5 takes none. Any other code adds no letter and no
                    // point, so the unused slots at the end of ops stay zero.
                    case 0:
                        ops[opsIndex++] = (byte)'m';
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];

                        break;
                    case 1:
                        ops[opsIndex++] = (byte)'l';
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        break;
                    case 2:
                        ops[opsIndex++] = (byte)'c';
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        break;
                    case 3:
                        ops[opsIndex++] = (byte)'v';
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        break;
                    case 4:
                        ops[opsIndex++] = (byte)'y';
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        points[pointsIndex++] = lastPropStore.Points[pointsStart++];
                        break;
                    case 5:
                        ops[opsIndex++] = (byte)'h';
                        break;
                }
            }
            userDataSet.BuildToolbar(ops, points);
        }
    }
}
