/*
 * A fixed-size grid of sbyte cells stored as a jagged array of rows and addressed in every method
 * as (column, row). The constructor takes the column count first and the row count second. Single
 * cells are read with ReduceOptions and written with either DisposeOutline overload, while
 * RegisterConnection fills every cell with one value. ToString renders cells 0 and 1 as digits and
 * anything else as blanks.
 */
using System;
using System.Linq;
using System.Text;

namespace MivaFen.Uwp
{
    /// <summary>
    /// The LinkCode array is two-dimensional array of sbyte.
    /// The second constructor parameter 'in rows' specifies the number of rows.
    /// The first constructor parameter 'in columns' specifies the number of columns.
    /// </summary>
    internal sealed class LineScope
    {
        /// <summary>
        /// Indexed [row][column]; every row has the same length.
        /// </summary>
        private sbyte[][] parentLine;
        private int childLock;
        private int currentUrl;

        /// <summary>
        /// Allocates childLock rows of parentLine columns each; new cells start at 0.
        /// </summary>
        internal LineScope(int parentLine, int childLock)
        {
            this.parentLine = new sbyte[childLock][];
            for (int i = 0; i < childLock; i++)
                this.parentLine[i] = new sbyte[parentLine];

            this.childLock = parentLine;
            this.currentUrl = childLock;
        }

        /// <summary>
        /// Returns the row count; RegisterMemory returns the column count.
        /// </summary>
        internal int QuotePlugin()
        {
            return this.currentUrl;
        }

        internal int RegisterMemory()
        {
            return this.childLock;
        }

        internal sbyte ReduceOptions(int parentLine, int childLock)
        {
            return this.parentLine[childLock][parentLine];
        }

        /// <summary>
        /// Hands out the live array rather than a copy, so writes through it change this grid.
        /// </summary>
        internal sbyte[][] OpenCondition()
        {
            return this.parentLine;
        }

        internal void DisposeOutline(int parentLine, int childLock, sbyte currentUrl)
        {
            this.parentLine[childLock][parentLine] = currentUrl;
        }

        /// <summary>
        /// The int keeps only its low 8 bits in an unchecked context, so 200 is stored as -56.
        /// </summary>
        internal void DisposeOutline(int parentLine, int childLock, int currentUrl)
        {
            this.parentLine[childLock][parentLine] = (sbyte)currentUrl;
        }

        internal void RegisterConnection(sbyte parentLine)
        {
            for (int k = 0; k < this.currentUrl; k++)
            {
                for (int j = 0; j < this.childLock; j++)
                    this.parentLine[k][j] = parentLine;
            }
        }

        /// <summary>
        /// Return the contents of the array as a String.
        /// </summary>
        /// <returns>A String Representation of the LinkCode.</returns>
        public override string ToString()
        {
            // Capacity is only a hint: two characters per cell plus two, so the per-row newlines
            // can still make the builder grow.
            StringBuilder sb = new StringBuilder(2 * this.childLock * this.currentUrl + 2);
            for (int i = 0; i < this.currentUrl; i++)
            {
                for (int j = 0; j < this.childLock; j++)
                {
                    switch (this.parentLine[i][j])
                    {
                        case 0:
                            sb.Append(" 0");
                            break;
                        case 1:
                            sb.Append(" 1");
                            break;
                        // Any value other than 0 or 1, such as -1, prints as two spaces, so each
                        // cell stays two characters wide.
                        default:
                            sb.Append("  ");
                            break;
                    }
                }

                sb.Append('\n');
            }

            return sb.ToString();
        }
    }
}
