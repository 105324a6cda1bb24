/*
 * Rectangular grid of signed byte cells stored as one array per row and addressed as (x, y), with
 * x the column. Cells can be set one at a time or all at once, and printed as text with one glyph
 * per cell and one line per row.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
    internal sealed class ByteMatrix
    {
        /// <summary>
        /// Indexed [y][x]; GetArray hands out these live row arrays.
        /// </summary>
        private sbyte[][] bytes;
        private int width;
        private int height;

        internal ByteMatrix(int width, int height)
        {
            this.bytes = new sbyte[height][];
            for (int i = 0; i < height; i++)
            {
                this.bytes[i] = new sbyte[width];
            }
            this.width = width;
            this.height = height;
        }

        internal int GetHeight()
        {
            return height;
        }

        internal int GetWidth()
        {
            return width;
        }

        /// <summary>
        /// The column comes first in the arguments but second in the array index.
        /// </summary>
        internal sbyte Get(int x, int y)
        {
            return this.bytes[y][x];
        }

        internal sbyte[][] GetArray()
        {
            return bytes;
        }

        internal void Set(int x, int y, sbyte value)
        {
            this.bytes[y][x] = value;
        }

        internal void Set(int x, int y, int value)
        {
            // The int overload truncates to sbyte, so values above 127 wrap to negative.
            this.bytes[y][x] = (sbyte)value;
        }

        internal void Clear(sbyte value)
        {
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    this.bytes[i][j] = value;
                }
            }
        }

        public override System.String ToString()
        {
            var result = new System.Text.StringBuilder(2 * this.width * height + 2);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < this.width; j++)
                {
                    // Only 0 and 1 get their own glyphs; every other value, including negative
                    // ones, shares a third.
                    switch (bytes[i][j])
                    {
                        case 0:
                            result.Append(MemoryInfo.BatchBuildMethod(30348));
                            break;
                        case 1:
                            result.Append(MemoryInfo.BatchBuildMethod(30353));
                            break;
                        default:
                            result.Append(MemoryInfo.BatchBuildMethod(30210));
                            break;
                    }
                }
                result.Append('\n');
            }
            return result.ToString();
        }
    }
}
