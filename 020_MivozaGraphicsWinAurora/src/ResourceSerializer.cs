/*
 * Flattens one slice of a GraphicPath into a one-byte code per operator and a flat array of
 * coordinates, then hands both to the sink through UncheckMemory. Operators and points come from
 * shared arrays, starting at OperatorsStart and PointsStart, and each array has its own cursor
 * (position for codes, k for source points, s for output coordinates).
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ResourceSerializer
    {
        internal static void AllocateWindow(GraphicPath path, ConnectionScope sink)
        {
            // Holds one code per operator. coords holds PointsCount values, filled in order as
            // each operator consumes its points.
            byte[] opCodes = new byte[path.OperatorsCount];
            int position = 0;

            double[] coords = new double[path.PointsCount];
            int s = 0;

            int k = path.PointsStart;
            // Each operator consumes a fixed number of point values: moveto and lineto take two,
            // curveto takes six, curveto1 and curveto2 take four, and closeSubpath takes none. For
            // example, moveto, lineto, curveto and closeSubpath give four codes and ten
            // coordinates.
            for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    case (byte)OrphanPurgeAgent.moveto:
                        opCodes[position++] = 0x6d;
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        break;
                    case (byte)OrphanPurgeAgent.lineto:
                        opCodes[position++] = 0x6c;
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        break;

                    case (byte)OrphanPurgeAgent.curveto:
                        opCodes[position++] = 0x63;
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        break;
                    case (byte)OrphanPurgeAgent.curveto1:
                        opCodes[position++] = 0x76;
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];

                        break;
                    case (byte)OrphanPurgeAgent.curveto2:
                        opCodes[position++] = 0x79;
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        coords[s++] = path.Points[k++];
                        break;
                    case (byte)OrphanPurgeAgent.closeSubpath:
                        opCodes[position++] = 0x68;
                        // An operator value not listed here writes no code and consumes no points,
                        // which leaves a zero byte at the end of opCodes.
                        break;
                }
            }

            // Passes the arrays at their allocated sizes, including any unused trailing entries.
            sink.UncheckMemory(opCodes, coords);
        }
    }
}
