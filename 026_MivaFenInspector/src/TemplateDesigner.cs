/*
 * Generic jagged-array store whose rows are created once by an allocator the caller supplies.
 * reasonMap returns a new outer array holding references to count consecutive rows from start, so
 * callers share the row arrays with this object.
 */
using System;

namespace MivaFen.Inspector
{
    class TemplateDesigner<T>
    {
        private PathStream stream;
        private T[][] rows;

        internal TemplateDesigner(int rowCount, int columnCount, DeviceEventArgs allocator)
        {
            stream = null;
            this.rows = allocator(rowCount, columnCount);
        }

        public PathStream ToggleSolution { get { return stream; } set { stream = value; } }

        public T[][] reasonMap(int start, int count)
        {
            // When the requested range runs past the last row, stream.lastUri is called if a
            // stream is attached; with no stream, the method throws instead.
            if (start + count > this.rows.Length)
            {
                if (stream != null)
                    stream.lastUri(BuilderManager.reasonMap);
                else
                    throw new System.InvalidOperationException(VectorTypePageScope.PrintDrive(695827));
            }

            T[][] result = new T[count][];

            // The start index and step both come from ToggleSolution rather than being fixed at 0
            // and 1.
            for (int index = AssemblyTypePageScope.ToggleSolution(2691076); index < count; index += AssemblyTypePageScope.ToggleSolution(2691080))
                result[index] = this.rows[start + index];

            return result;
        }

        internal delegate T[][] DeviceEventArgs(int p0, int p1);
    }
}
