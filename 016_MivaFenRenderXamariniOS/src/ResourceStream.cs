/*
 * Holds doubles in an array-backed stack that can also be drained from its bottom end, so it works
 * as both a stack and a queue. Push adds at the top, while Pop and PopBottom remove from either
 * end and return 0 when empty. Whichever removal empties it resets both indices, so the array is
 * reused from slot 0. Roll rotates the topmost values in place.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ResourceStream
    {
        private bool flag;

        private double[] items;
        /// <summary>
        /// top is the index of the newest item and bottom that of the oldest live one; -1 and 0
        /// mean empty.
        /// </summary>
        private int top;
        private int bottom;

        internal ResourceStream() : this(128)
        {
        }

        internal ResourceStream(int capacity) : this(capacity, false)
        {
        }

        internal ResourceStream(int capacity, bool flag)
        {
            this.items = new double[capacity];
            top = -1;
            bottom = 0;
            this.flag = flag;
        }

        internal int Count
        {
            get
            {
                return top - bottom + 1;
            }
        }

        internal void Push(double value)
        {
            // Grows by 128 slots at a time; slots freed by PopBottom are not reused until the
            // stack empties.
            if (top + 1 >= this.items.Length)
            {
                double[] destinationArray = new double[this.items.Length + 128];
                Array.Copy(this.items, 0, destinationArray, 0, this.items.Length);
                this.items = destinationArray;
            }
            top++;
            this.items[top] = value;
        }

        internal double Peek()
        {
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

            // Resetting here lets the next Push start at slot 0 again.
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
                // Index 0 is the oldest live item, counted from bottom.
                return items[index + bottom];
            }
        }

        internal void Roll(int count, int shift)
        {

            // A shift of zero, or any whole multiple of count, leaves the order unchanged, so it
            // returns early.
            if (count <= 0 || count > Count || shift == 0 || (shift % count) == 0)
            {
                return;
            }

            // The C# remainder keeps the sign, so a negative shift stays negative and takes the
            // else branch.
            shift = shift % count;

            double[] source = new double[count];

            if (shift > 0)
            {
                // Example: count 3, shift 1 on [a,b,c] with c on top gives [c,a,b]; shift -1 gives
                // [b,c,a].
                int index = shift;

                for (int i = 0; i < count; i++)
                {
                    source[index] = this.items[top - count + 1 + i];
                    index++;
                    if (index >= source.Length)
                    {
                        index = 0;
                    }
                }
            }
            else
            {
                int index = source.Length + shift - 1;

                for (int i = (count - 1); i >= 0; i--)
                {
                    source[index] = this.items[top - (count - 1 - i)];
                    index--;
                    if (index < 0)
                    {
                        index = source.Length - 1;
                    }
                }
            }

            // Writes the rotated block back over the same top count slots.
            Array.Copy(source, 0, this.items, top - source.Length + 1, source.Length);

        }
    }
}
