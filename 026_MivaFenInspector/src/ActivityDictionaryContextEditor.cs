/*
 * Holds a jagged grid of T0 rows, built once by a caller-supplied allocator delegate from a width
 * and a height, and hands out runs of consecutive rows. A requested range that runs past the last
 * row is reported to the handler set through SaveLine if one is attached; otherwise it raises an
 * InvalidOperationException.
 */
namespace MivaFen.Inspector
{
    using System;

    internal class ActivityDictionaryContextEditor<T0>
    {
        private MenuItemEventArgsContextEditor errorHandler;

        /// <summary>
        /// Row storage returned by the allocator; each inner array is one row, and the constructor
        /// does not check the row lengths against width.
        /// </summary>
        private T0[][] rows;

        internal ActivityDictionaryContextEditor(int width, int height, ActivityDictionaryContextEditor<T0>.SolutionServiceContextEditor allocator)
        {
            errorHandler = null;
            this.rows = allocator(width, height);
        }

        public MenuItemEventArgsContextEditor SaveLine
        {
            get
            {
                return this.errorHandler;
            }

            set
            {
                this.errorHandler = value;
            }
        }

        /// <summary>
        /// Builds a new outer array whose entries are the stored row arrays themselves, so writing
        /// into a returned row changes this grid. Example: with five rows, startRow 3 and numRows 2
        /// pass the check because 3 + 2 = 5.
        /// </summary>
        public T0[][] lineAvailable(int startRow, int numRows)
        {
            if (startRow + numRows > this.rows.Length)
            {
                if (errorHandler != null)
                {
                    errorHandler.activeManager((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2930336));
                }
                else
                {
                    // The exception text comes from the same string id that ErrorManager returns
                    // for its managerEnabled code.
                    throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(778198));
                }
            }

            T0[][] array = new T0[numRows][];
            for (int i = PaneManagerContextEditor.SaveLine(2930340); i < numRows; i += PaneManagerContextEditor.SaveLine(2930344))
            {
                array[i] = this.rows[startRow + i];
            }

            return array;
        }

        /// <summary>
        /// Allocator signature; the constructor passes width as the first argument and height as
        /// the second.
        /// </summary>
        internal delegate T0[][] SolutionServiceContextEditor(int p0, int p1);
    }
}
