/*
 * Keeps a pyramid of grids over a rows-by-columns array, each level half the size of the one
 * below, rounded up, until one cell remains, and decodes per-cell values from a bit source
 * top-down. Each node holds a value, which starts at int.MaxValue, and the lower bound reached so
 * far. IncreaseLine walks from the root to the requested cell and reads bits only while a node's
 * bound is below the threshold. Each parent's minimum becomes the starting bound of the child
 * below it. UncheckQueue reads a leaf value without reading any bits.
 */
namespace MivaFen.Mono
{
    using System;

    internal class FileStack
    {
        internal int categoryList;

        /// <summary>
        /// Number of levels; level 0 is the full grid and the last level is the single root cell.
        /// </summary>
        internal int parentValues;

        /// <summary>
        /// Per level and cell, the bound reached so far; the value is known not to be below it
        /// unless already fixed.
        /// </summary>
        internal int[][] nodeCache;

        /// <summary>
        /// Per level and cell, the decoded value, or int.MaxValue while still unknown.
        /// </summary>
        internal int[][] variableID;

        internal int syncObjectEnabled;

        internal FileStack(int rows, int columns)
        {
            if (columns < 0 || rows < 0)
            {
                throw new ArgumentException();
            }
            syncObjectEnabled = columns;
            this.categoryList = rows;
            // An empty grid gets zero levels, so the arrays below are empty.
            if (columns == 0 || rows == 0)
            {
                this.parentValues = 0;
            }
            else
            {
                this.parentValues = 1;
                // Example: 5 rows by 3 columns goes 5x3, 3x2, 2x1, 1x1, so parentValues is 4.
                while (rows != 1 || columns != 1)
                {
                    columns = columns + 1 >> 1;
                    rows = rows + 1 >> 1;
                    this.parentValues++;
                }
            }
            variableID = new int[this.parentValues][];
            nodeCache = new int[this.parentValues][];
            columns = syncObjectEnabled;
            rows = this.categoryList;
            for (int level = 0; level < this.parentValues; level++)
            {
                variableID[level] = new int[rows*columns];
                ProcessFactory.SortActivator(variableID[level], int.MaxValue);
                nodeCache[level] = new int[rows*columns];
                columns = columns + 1 >> 1;
                rows = rows + 1 >> 1;
            }
        }

        internal virtual int DisconnectConnection
        {
            get { return syncObjectEnabled; }
        }

        internal virtual int EnableXmlFile
        {
            get { return categoryList; }
        }

        internal virtual int IncreaseLine(int row, int column, int threshold, EmulatorProvider reader)
        {
            if (row >= this.categoryList || (column >= syncObjectEnabled || threshold < 0))
            {
                throw new ArgumentException();
            }
            int index, state, value;
            int level = this.parentValues - 1;
            int minimumState = this.nodeCache[level][0];
            // Row-major index at this level, where the width is ceil(columns / 2^level); e.g. 3
            // columns, level 1, row 4, column 2 gives (4>>1)*2 + (2>>1) = 5.
            index = (row >> level)*(syncObjectEnabled + (1 << level) - 1 >> level) + (column >> level);
            while (true)
            {
                state = this.nodeCache[level][index];
                value = this.variableID[level][index];
                // A node's bound never starts below its parent's minimum.
                if (state < minimumState)
                {
                    state = minimumState;
                }
                while (threshold > state)
                {
                    // While the value is not yet below the bound, a 0 from the reader raises the
                    // bound and any other result fixes the value at the current bound.
                    if (value >= state)
                    {
                        if (reader.IncreaseLine() == 0)
                        {
                            state++;
                        }
                        else
                        {
                            value = state++;
                        }
                    }
                    else
                    {
                        // The value is already fixed below the bound, so the bound jumps to the
                        // threshold and no more bits are read.
                        state = threshold;
                        break;
                    }
                }
                this.nodeCache[level][index] = state;
                this.variableID[level][index] = value;
                if (level <= 0)
                {
                    break;
                }
                // The next level down starts from the smaller of this node's bound and value.
                minimumState = state < value ? state : value;
                level--;
                index = (row >> level)*(syncObjectEnabled + (1 << level) - 1 >> level) + (column >> level);
            }
            // The leaf's value, which stays int.MaxValue until a bit has fixed it.
            return value;
        }

        internal virtual int UncheckQueue(int row, int column)
        {
            if (row >= this.categoryList || column >= syncObjectEnabled)
            {
                throw new ArgumentException();
            }
            // Level 0 is the full grid, indexed row-major.
            return variableID[0][row*syncObjectEnabled + column];
        }
    }
}
