/*
 * Fixed-size two-dimensional grid of signed bytes, stored as an array of rows with each row an
 * array of cells. Accessors take the column first and the row second, but index the storage row
 * first. SearchGroup sets every cell, and ToString draws the grid as lines of text.
 */
using System.IO.Compression;
using System.Text;

namespace MivaFen.Wpf
{
    /// <summary>
    /// 二维矩阵类
    /// </summary>
    internal sealed class TeltanexInvoker
    {
        /// <summary>
        /// Indexed [row][column]; every row has the same length, the column count.
        /// </summary>
        private sbyte[][] generator;
        private int currentManager;
        private int parentAddress;

        /// <summary>
        /// 二维矩阵构造函数
        /// </summary>
        /// <param name="generator">列数</param>
        /// <param name="currentManager">行数</param>
        internal TeltanexInvoker(int generator, int currentManager)
        {
            // Storage holds currentManager rows of generator cells each, so a 3-column, 2-row
            // matrix is two arrays of three.
            this.generator = new sbyte[currentManager][];
            for (int i = 0; i < currentManager; ++i)
            {
                this.generator[i] = new sbyte[generator];
            }
            this.currentManager = generator;
            parentAddress = currentManager;
        }

        /// <summary>
        /// 行数
        /// </summary>
        internal int SortImage()
        {
            return parentAddress;
        }

        /// <summary>
        /// 列数
        /// </summary>
        internal int FindVector()
        {
            return currentManager;
        }

        /// <summary>
        /// 返回二维矩阵坐标数据
        /// </summary>
        internal sbyte OpenAssistant(int generator, int currentManager)
        {
            // Arguments are (column, row); out-of-range values throw from the array access.
            return this.generator[currentManager][generator];
        }

        /// <summary>
        /// 返回二维矩阵数据
        /// </summary>
        internal sbyte[][] RegisterSymbol()
        {
            // Returns the live storage, not a copy, so changes made through it show in this
            // matrix.
            return generator;
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        internal void RemoveStream(int generator, int currentManager, sbyte parentAddress)
        {
            this.generator[currentManager][generator] = parentAddress;
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        internal void RemoveStream(int generator, int currentManager, int parentAddress)
        {
            // The int is truncated to its low 8 bits as a signed byte, so 200 is stored as -56.
            this.generator[currentManager][generator] = (sbyte)parentAddress;
        }

        internal void SearchGroup(sbyte generator)
        {
            for (int i = 0; i < parentAddress; ++i)
            {
                for (int j = 0; j < currentManager; ++j)
                {
                    this.generator[i][j] = generator;
                }
            }
        }

        public override string ToString()
        {
            // The capacity is only a size hint; each row adds one character per column plus a
            // newline.
            StringBuilder buffer = new StringBuilder(2 * currentManager * parentAddress + 2);
            for (int i = 0; i < parentAddress; ++i)
            {
                for (int j = 0; j < currentManager; ++j)
                {
                    // Cells holding 0 print '.', 1 prints 'X' and any other value '?'. A 2×2
                    // matrix with rows 0,1 and 2,0 prints ".X" and "?." on separate lines.
                    switch (generator[i][j])
                    {
                        case 0:
                            buffer.Append('.');
                            break;
                        case 1:
                            buffer.Append('X');
                            break;
                        default:
                            buffer.Append('?');
                            break;
                    }
                }
                buffer.Append('\n');
            }
            return buffer.ToString();
        }
    }
}
