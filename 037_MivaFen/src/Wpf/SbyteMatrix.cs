/*
 * Stores a rectangular grid of signed bytes as m row arrays of n entries, addressed by (x, y) as
 * column then row. It renders the grid as text with one line per row. Only the values 0 and 1 get
 * their own text; every other value shares a third one.
 */
using System.Linq;
using System.Text;

namespace MivaFen.Wpf
{
    internal sealed class SbyteMatrix
    {
        sbyte[][] buffer;
        int n, m;

        internal SbyteMatrix(int n, int m)
        {
            buffer = new sbyte[m][];
            for (int i = 0; i < m; i++)
                buffer[i] = new sbyte[n];
            this.n = n;
            this.m = m;
        }

        /// <summary>
        /// M is the row count and N the column count, matching the buffer[y][x] layout.
        /// </summary>
        internal int M()
        {
            return m;
        }

        internal int N()
        {
            return n;
        }

        internal sbyte GetSbytePixel(int x, int y)
        {
            return buffer[y][x];
        }

        /// <summary>
        /// Returns the live row arrays, so changes made through the result change this matrix.
        /// </summary>
        internal sbyte[][] GetSbytePixels()
        {
            return buffer;
        }

        internal void SetSbytePixel(int x, int y, sbyte value)
        {
            buffer[y][x] = value;
        }

        /// <summary>
        /// In an unchecked context the cast keeps only the low eight bits, so 200 is stored as -56.
        /// </summary>
        internal void SetSbytePixel(int x, int y, int value)
        {
            buffer[y][x] = (sbyte)value;
        }

        internal void Fill(sbyte value)
        {
            for (int i = 0; i < m; i++)
                for (int j = 0; j < n; j++)
                    buffer[i][j] = value;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(2 * n * m + 2);
            for (int i = 0; i < m; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    switch (buffer[i][j])
                    {
                        case 0x00: sb.Append(CommandFactory.RegisterTemplate(0x0000_7550)); break;
                        case 0x01: sb.Append(CommandFactory.RegisterTemplate(0x0000_7555)); break;
                        default: sb.Append(CommandFactory.RegisterTemplate(0x0000_74c6)); break;
                    }
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }
    }
}
