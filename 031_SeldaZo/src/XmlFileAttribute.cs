/*
 * Stores doubles in a growable array that serves as both a stack and a queue: values are pushed at
 * top, popped from top or taken from bottom, and the live range is bottom..top. The count, the
 * indexer and the rotation all work relative to these two indices. When a removal empties the
 * range, both indices reset so the array is reused from its start.
 */
using System;

namespace SeldaZo
{
    internal class XmlFileAttribute
    {
        private bool flag;

        private double[] items;

        /// <summary>
        /// Index of the newest value; -1 when nothing has been pushed since the last reset.
        /// </summary>
        private int top;

        /// <summary>
        /// Index of the oldest live value; dequeues advance it, so slots below it stay dead until a
        /// reset.
        /// </summary>
        private int bottom;

        internal XmlFileAttribute()
            : this(128)
        {
        }

        internal XmlFileAttribute(int capacity)
            : this(capacity, false)
        {
        }

        internal XmlFileAttribute(int capacity, bool flag)
        {
            this.items = new double[capacity];
            top = -1;
            bottom = 0;
            this.flag = flag;
        }

        internal int ChangeOutline => top - bottom + 1;

        internal void QuoteXmlFile(double value)
        {
            // Grows by a fixed 128 slots; dead slots below bottom are not reclaimed here.
            if (top + 1 >= items.Length)
            {
                double[] array = new double[items.Length + 128];
                Array.Copy(items, 0, array, 0, items.Length);
                items = array;
            }

            top++;
            items[top] = value;
        }

        internal double SelectOptions()
        {
            if (ChangeOutline == 0)
            {
                // Empty reads yield 0.0, which callers cannot tell apart from a stored zero.
                return 0.0;
            }

            return items[top];
        }

        internal double BuildToolbar()
        {
            if (ChangeOutline == 0)
            {
                return 0.0;
            }

            double result = items[top];
            top--;
            // Resetting on empty stops alternating pushes and dequeues from walking bottom
            // steadily up through the array.
            if (ChangeOutline == 0)
            {
                LoadSolution();
            }

            return result;
        }

        internal double IncreaseConfig()
        {
            if (ChangeOutline == 0)
            {
                return 0.0;
            }

            double result = items[bottom];
            bottom++;
            if (ChangeOutline == 0)
            {
                LoadSolution();
            }

            return result;
        }

        internal void LoadSolution()
        {
            top = -1;
            bottom = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("FormatDrive")]
        internal double this[int index] => items[index + bottom];

        /// <summary>
        /// Rotates the newest count values in place. Example: with top three a,b,c, shift 1 gives
        /// c,a,b and shift -1 gives b,c,a.
        /// </summary>
        internal void ChangeDomain(int count, int shift)
        {
            if (count == 0 || shift == 0 || shift % count == 0)
            {
                return;
            }

            // A negative shift stays negative here because C# % keeps the sign of the dividend.
            shift %= count;
            double[] array = new double[count];
            if (shift > 0)
            {
                int num = shift;
                for (int i = 0; i < count; i++)
                {
                    array[num] = this.items[top - count + 1 + i];
                    num++;
                    if (num >= array.Length)
                    {
                        num = 0;
                    }
                }
            }
            else
            {
                // For a negative shift it fills backward from slot count+shift-1, wrapping to the
                // end.
                int num2 = array.Length + shift - 1;
                for (int num3 = count - 1; num3 >= 0; num3--)
                {
                    array[num2] = this.items[top - (count - 1 - num3)];
                    num2--;
                    if (num2 < 0)
                    {
                        num2 = array.Length - 1;
                    }
                }
            }

            Array.Copy(array, 0, this.items, top - array.Length + 1, array.Length);
        }
    }
}
