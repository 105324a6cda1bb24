/*
 * Holds doubles in a growable array that works as both a stack and a queue: values are pushed at
 * the top, taken off the top or the bottom, and read by position counted from the bottom. When a
 * removal empties the buffer, both ends reset so later pushes start again at slot zero.
 * AttachMemory rotates the newest values in place.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class FileHelper
    {
        private bool option;
        private double[] values;
        private int top;
        private int bottom;

        internal FileHelper()
            : this(128)
        {

        }

        internal FileHelper(int capacity)
            : this(capacity, false)
        {

        }

        internal FileHelper(int capacity, bool v)
        {
            this.values = new double[capacity];
            // An empty buffer has top one below bottom, so the count is zero.
            top = -1;
            bottom = 0;
            this.option = v;
        }

        internal int JoinImage
        {
            get
            {
                // For example, top 4 and bottom 2 give a count of 3.
                return top - bottom + 1;
            }
        }

        internal void FormatStream(double value)
        {
            // Grows by 128 slots whenever the next push would pass the end of the array.
            if (top + 1 >= values.Length)
            {
                double[] array = new double[values.Length + 128];
                Array.Copy(values, 0, array, 0, values.Length);
                values = array;
            }

            top++;
            values[top] = value;
        }

        internal double InsertStream()
        {
            // An empty buffer returns 0, the same as a stored 0.
            if (JoinImage == 0)
                return 0d;

            return values[top];
        }

        internal double FreeTextFile()
        {
            if (JoinImage == 0)
                return 0d;

            double color = values[top];
            top--;

            if (JoinImage == 0)
            {
                PublishAspect();
            }

            return color;
        }

        internal double CheckLine()
        {
            if (JoinImage == 0)
                return 0d;

            double color = values[bottom];
            bottom++;

            if (JoinImage == 0)
            {
                PublishAspect();
            }

            return color;
        }

        [System.Runtime.CompilerServices.IndexerName("ChangeFile")]
        internal double this[int index]
        {
            get
            {
                // Index 0 is the oldest value still held.
                return values[index + bottom];
            }
        }

        internal void AttachMemory(int count, int shift)
        {
            // Skips the work when a full turn would leave the order unchanged; C# remainder keeps
            // the sign, so a negative shift stays negative.
            if (count == 0 || shift == 0 || shift % count == 0)
                return;

            shift = shift % count;

            double[] array = new double[count];

            // For a, b, c with shift 1, the result is c, a, b; with shift -1 it is b, c, a.
            if (shift > 0)
            {
                int index = shift;

                for (int i = 0; i < count; i++)
                {
                    array[index] = this.values[top - count + 1 + i];

                    index++;

                    if (index >= array.Length)
                        index = 0;
                }
            }
            else
            {
                int index = array.Length + shift - 1;

                for (int i = count - 1; i >= 0; i--)
                {
                    array[index] = this.values[top - (count - 1 - i)];

                    index--;

                    if (index < 0)
                        index = array.Length - 1;
                }
            }

            // Writes the rotated values back over the same count slots ending at top.
            Array.Copy(array, 0, this.values, top - array.Length + 1, array.Length);
        }

        internal void PublishAspect()
        {
            top = -1;
            bottom = 0;
        }
    }
}
