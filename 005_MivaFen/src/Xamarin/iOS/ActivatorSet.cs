/*
 * Stores a rectangular grid of signed bytes as an array of rows, so every access is cells[y][x]
 * with the row first. Width and height are fixed at construction. Cells can be read and written
 * one at a time, filled all at once, or reached through the live row array. ToString renders each
 * row as one text line, mapping cell values 0, 1 and anything else to three strings fetched from
 * SolutionQueue.TestLine.
 */
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents a 2D array of cells's.The first dimension is the row index and the second is the column index. 
    /// 
    /// </summary>
    internal sealed class ActivatorSet
    {
        private sbyte[][] cells;
        private int width;
        private int height;

        /// <summary>
        /// Gets the height of the <see cref="MivaFen.Xamarin.iOS.ActivatorSet"/>.
        /// </summary>
        /// <returns></returns>
        internal int CopyPackage()
        {
            return height;
        }

        /// <summary>
        /// Gets the width of the <see cref="MivaFen.Xamarin.iOS.ActivatorSet"/>.
        /// </summary>
        /// <returns></returns>
        internal int DisconnectWindow()
        {
            return width;
        }

        /// <summary>
        /// Initializes a new instance with the given width and height.
        /// </summary>
        internal ActivatorSet(int width, int height)
        {
            // Each row is allocated separately with the same width, so the jagged array stays
            // rectangular; a zero width or height gives an empty grid whose ToString is an empty
            // string.
            this.cells = new sbyte[height][];
            for (int i = 0; i < height; i++)
            {
                this.cells[i] = new sbyte[width];
            }

            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Gets the value of the specified position
        /// </summary>
        /// <param name="x">The x position</param>
        /// <param name="y">The y position</param>
        /// <returns>The value at the position (x,y)</returns>
        internal sbyte TestIcon(int x, int y)
        {
            // There is no bounds check here or in the setters: an x or y outside the grid surfaces
            // as the array's IndexOutOfRangeException.
            return this.cells[y][x];
        }

        /// <returns> the 2D array containing the cells's
        /// </returns>
        internal sbyte[][] OpenPlugin()
        {
            // The returned array is the grid's own storage, so writes through it change this
            // object.
            return cells;
        }


        /// <summary>
        /// Sets the value of the specified position
        /// </summary>
        /// <param name="x">The x position</param>
        /// <param name="y">The y position</param>
        /// <param name="value">The new value</param>
        internal void ReplaceToolbar(int x, int y, sbyte value)
        {
            this.cells[y][x] = value;
        }


        internal void ReplaceToolbar(int x, int y, int value)
        {
            // The cast keeps only the low eight bits in an unchecked context, so 200 is stored as
            // -56 and 256 as 0.
            this.cells[y][x] = (sbyte)value;
        }


        /// <summary>
        /// Sets the value of the at the specific location
        /// </summary>
        /// <param name="value">A char to set at every location</param>
        internal void OpenContext(sbyte value)
        {
            for (int i = 0; i < height; i++)
            {
                for (int x = 0; x < width; x++)
                {
                    this.cells[i][x] = value;
                }
            }
        }

        public override string ToString()
        {
            // The capacity only presizes the builder; it grows if the appended strings are longer.
            var result = new StringBuilder(2 * width * height + 2);
            for (int y = 0; y < height; y++)
            {
                for (int j = 0; j < width; j++)
                {
                    switch (cells[y][j])
                    {
                        case (sbyte)0:
                            result.Append(SolutionQueue.TestLine(79717));
                            continue;
                        case (sbyte)1:
                            result.Append(SolutionQueue.TestLine(79722));
                            continue;
                        default:
                            result.Append(SolutionQueue.TestLine(79579));
                            continue;
                    }
                }
                // Every row, including the last, ends with a newline.
                result.Append('\n');
            }
            return result.ToString();
        }
    }
}
