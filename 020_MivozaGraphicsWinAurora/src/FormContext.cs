/*
 * Converts a slice of a graphic path into a byte array of operator codes and a flat array of
 * coordinates, then passes both to the template object's FindTemplate. Each operator is read in
 * turn, and the coordinates it uses are copied in the same order.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Provides helper unsafe methods.
    /// </summary>
    internal class FormContext
    {
        public FormContext()
        {
        }

        /// <param name="path">Graphics path.</param>
        /// <param name="template">Unsafe graphics path.</param>
        internal static void InsertMethod(MivaFen.Rendering.Core.GraphicPath path, XmlFileScope template)
        {
            // One byte is kept per source operator, so both arrays are sized from the path's
            // counts, not from its whole buffers.
            byte[] array = new byte[path.OperatorsCount];
            double[] array2 = new double[path.PointsCount];
            // num and num2 are the write positions in the two output arrays; i and num3 are the
            // read positions in the path's shared point and operator buffers.
            int num = 0;
            int num2 = 0;
            int i = path.PointsStart;
            int num3 = path.OperatorsStart;
            while (num3 < path.OperatorsStart + path.OperatorsCount)
            {
                // Each case writes one code and moves i forward by the number of coordinates that
                // operator uses. An unmatched value consumes no points and writes nothing, so the
                // last byte slot stays zero.
                switch (path.Operators[num3])
                {
                    case 0:
                        array[num++] = 109;
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        break;
                    case 1:
                        array[num++] = 108;
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        break;
                    // This case copies six coordinates; cases 3 and 4 copy four each.
                    case 2:
                        array[num++] = 99;
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        break;
                    case 3:
                        array[num++] = 118;
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        break;
                    case 4:
                        array[num++] = 121;
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        array2[num2++] = path.Points[i++];
                        break;
                    // This operator uses no coordinates, so i is not advanced.
                    case 5:
                        array[num++] = 104;
                        break;
                }
                num3++;
            }
            // The two arrays stay aligned only because each operator's coordinates are copied in
            // read order.
            template.FindTemplate(array, array2);
        }
    }
}
