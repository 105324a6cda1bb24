/*
 * Holds doubles in a growable array that works as a stack and can also be drained from its oldest
 * end. The live values sit in items from index bottom up to index top. Push, Pop and Peek work at
 * top, and PopBottom consumes from bottom. When either pop empties the store, Clear resets both
 * indices so the array is filled again from index zero. Roll rotates the topmost values in place.
 */
namespace SeldaZo
{
    internal class ImageHelper
    {
        #region Private

        private bool flag;
        private double[] items;
        private int top;
        private int bottom;

        #endregion Private

        internal ImageHelper() :
            this(128)
        {
        }

        internal ImageHelper(int capacity) :
            this(capacity, false)
        {
        }

        internal ImageHelper(int capacity, bool flag)
        {
            this.items = new double[capacity];

            // Starting top at -1 with bottom 0 makes Count equal zero.
            top = -1;
            bottom = 0;

            this.flag = flag;
        }

        internal int Count
        {
            get
            {
                return (top - bottom) + 1;
            }
        }

        internal void Push(double value)
        {
            // When the array is full it grows by a fixed 128 slots and the old contents are copied
            // over.
            if (top + 1 >= items.Length)
            {
                double[] temp = new double[items.Length + 128];

                System.Array.Copy(items, 0, temp, 0, items.Length);
                items = temp;
            }

            top++;

            items[top] = value;
        }

        internal double Peek()
        {
            // An empty store gives 0 rather than throwing, and Pop and PopBottom do the same.
            if (Count == 0)
            {
                return 0;
            }

            return items[top];
        }

        internal double Pop()
        {
            if (Count == 0)
            {
                return 0;
            }

            double value = items[top];
            top--;

            if (Count == 0)
            {
                Clear();
            }

            return value;
        }

        internal double PopBottom()
        {
            if (Count == 0)
            {
                return 0;
            }

            double value = items[bottom];
            bottom++;

            // Because bottom only moves upward, resetting it here is the only way the space before
            // it is reused.
            if (Count == 0)
            {
                Clear();
            }

            return value;
        }

        internal void Clear()
        {
            top = -1;
            bottom = 0;
        }

        internal double this[int index]
        {
            get
            {
                // Index 0 is the oldest live value, not array slot 0.
                return items[index + bottom];
            }
        }

        internal void Roll(int count, int shift)
        {
            if (count == 0)
            {
                return;
            }

            if (shift == 0)
            {
                return;
            }

            if (shift % count == 0)
            {
                return;
            }

            // The top count values move up by shift places, and values pushed past the top wrap
            // around to the bottom of that range. With count 3 and top values a, b, c (c on top),
            // shift 1 gives c, a, b and shift -1 gives b, c, a.
            shift = shift % count;

            double[] temp = new double[count];

            if (shift > 0)
            {
                int j = shift;

                for (int i = 0; i < count; i++)
                {
                    temp[j] = this.items[(top - count) + 1 + i];
                    j++;

                    if (j >= temp.Length)
                    {
                        j = 0;
                    }
                }
            }
            else
            {
                int j = temp.Length + shift - 1;

                for (int i = count - 1; i >= 0; i--)
                {
                    temp[j] = this.items[top - ((count - 1) - i)];
                    j--;

                    if (j < 0)
                    {
                        j = temp.Length - 1;
                    }
                }
            }

            System.Array.Copy(temp, 0, this.items, top - temp.Length + 1, temp.Length);
        }
    }
}
