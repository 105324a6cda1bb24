/*
 * Flattens a GraphicPath's range of numeric operator codes into a byte array of operator letters
 * and a matching array of coordinates, then hands both to the AssemblyProvider through
 * AttachXmlFile.
 */
using System.Security.Cryptography;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    class ToolboxLayout
    {
        internal static void CloseOutline(GraphicPath path, AssemblyProvider context)
        {
            byte[] ops = new byte[path.OperatorsCount];
            int oc = 0;
            double[] pts = new double[path.PointsCount];
            int pc = 0;
            int pi = path.PointsStart;

            // Walks only the path's own range of operators; pi starts at PointsStart and advances
            // by the number of coordinates each operator uses.
            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                // Any other code is skipped without consuming coordinates, leaving a zero byte at
                // the end of ops.
                switch (path.Operators[i])
                {
                    // Codes 0 and 1 (m, l) take one point, 2 (c) three, 3 and 4 (v, y) two, and 5
                    // (h) none. Example: codes 0, 1, 5 with points 0,0 and 10,0 give ops m l h and
                    // pts 0, 0, 10, 0.
                    case 0:
                        ops[oc++] = (byte)'m';
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        break;
                    case 1:
                        ops[oc++] = (byte)'l';
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        break;
                    case 2:
                        ops[oc++] = (byte)'c';
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        break;
                    case 3:
                        ops[oc++] = (byte)'v';
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        break;
                    case 4:
                        ops[oc++] = (byte)'y';
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        pts[pc++] = path.Points[pi++];
                        break;
                    case 5:
                        ops[oc++] = (byte)'h';
                        break;
                }
            }

            context.AttachXmlFile(ops, pts);
        }
    }
}
