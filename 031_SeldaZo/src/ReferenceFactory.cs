/*
 * Holds doubles in a growable array that works as both a stack and a queue: values are pushed at
 * the top and removed from either the top or the bottom. The two indices top and bottom bound the
 * live values, and all removal and inspection methods read the count derived from them. When a
 * removal leaves nothing stored, both indices are reset so the array is reused from index zero.
 */
using System;

namespace SeldaZo
{
    internal class ReferenceFactory
    {
        private bool flag;
        private double[] values;
        /// <summary>
        /// Index of the newest value; -1 when nothing has been pushed.
        /// </summary>
        private int top = -1;
        /// <summary>
        /// Index of the oldest live value; slots below it are no longer counted.
        /// </summary>
        private int bottom = 0 ;
        
        internal ReferenceFactory()
            : this(128)
        {
        }

        internal ReferenceFactory(int capacity)
            : this(capacity, false)
        {
        }
        internal ReferenceFactory(int capacity, bool flag)
        {
            this.values = new double[capacity];
            this.top = -1 ;
            this.bottom = 0 ;
            this.flag = flag;
        }

        /// <summary>
        /// Number of live values, for example top 4 and bottom 2 give 3.
        /// </summary>
        internal int SortBookmark { get { return this.top - this.bottom + 1; } }

        internal void ListBitmap(double value)
        {
            // Growth is checked against top only, so the array grows by 128 slots when the top
            // reaches its end.
            if (this.top + 1 >= this.values.Length)
            {
                double[] dTemp = new double[this.values.Length + 128];
                System.Array.Copy(this.values, 0, dTemp, 0, this.values.Length);
                this.values = dTemp;
            }

            this.top++;
            this.values[this.top] = value;
        }


        internal double SearchAspect()
        {
            // An empty store yields 0 rather than throwing.
            if (this.SortBookmark == 0)
                return 0;

            return this.values[this.top];
        }

        internal double DisconnectPage()
        {
            if (this.SortBookmark == 0)
                return 0;

            double dItem = this.values[this.top];

            this.top--;

            // Resetting here lets later pushes start again from slot zero.
            if (this.SortBookmark == 0)
                this.UncheckPlugin();

            return dItem;
        }


        internal double AllocateStub()
        {
            if (this.SortBookmark == 0)
                return 0;

            double dResult = this.values[this.bottom];

            this.bottom++;

            if (this.SortBookmark == 0)
                this.UncheckPlugin();

            return dResult;
        }

        internal void UncheckPlugin()
        {
            this.top = -1;
            this.bottom = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("QuoteMethod")]
        internal double this[int index]
        {
            get
            {
                // Positions are relative to the oldest live value, so index 0 reads
                // values[bottom].
                return this.values[index + this.bottom];
            }
        }

        /// <summary>
        /// Rotates the topmost entries of the stack.
        /// </summary>
        /// <param name="count">Number of entries to rotate.</param>
        /// <param name="shift">Amount and direction of the rotation.</param>
        internal void AllocateProject(int count, int shift)
        {
            if (count == 0 || shift == 0 || shift % count == 0)
                return;

            // C# keeps the sign of the remainder, so shift -4 with count 3 becomes -1; count is
            // assumed not to exceed the stored values.
            shift = shift % count;
            double[] temp = new double[count];
            if (shift > 0)
            {
                // With count 3 over a,b,c (c on top) and shift 1, temp becomes c,a,b: entries move
                // up and the top wraps to the lowest slot.
                int position = shift;
                for (int i = 0; i < count; i++)
                {
                    temp[position] = this.values[this.top - count + 1 + i];
                    position++;
                    if (position >= temp.Length)
                        position = 0;
                }
            }
            else
            {
                // With shift -1 the same a,b,c becomes b,c,a: entries move down and the lowest
                // wraps to the top.
                int position = temp.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    temp[position] = this.values[this.top - (count - 1 - i)];
                    position--;
                    if (position < 0)
                        position = temp.Length - 1;
                }
            }
            
            // Writes the rotated block back over the same topmost slots.
            System.Array.Copy(temp, 0, this.values, this.top - temp.Length + 1, temp.Length);
        }
    }


}
