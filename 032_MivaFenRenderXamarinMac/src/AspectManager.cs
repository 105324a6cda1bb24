/*
 * Stores doubles in one growable array that works as a stack (push, peek and pop at top) and as a
 * queue (removal from bottom), with top and bottom marking the live range. Emptying from either
 * end resets both indices, so slots left behind at the bottom get reused. Reads on an empty buffer
 * return 0.0 instead of throwing.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class AspectManager
    {
        private bool flag;
        private double[] items;
        private int top;
        private int bottom;

        internal AspectManager() : this(128)
        {
        }

        internal AspectManager(int capacity) : this(capacity, false)
        {
        }

        internal AspectManager(int capacity, bool flag)
        {
            this.items = new double[capacity];
            top = -1;
            bottom = 0;
            this.flag = flag;
        }

        /// <summary>
        /// Live element count: top starts at -1 and bottom at 0, so an empty buffer gives 0.
        /// </summary>
        internal int DisableForm
        {
            get { return top - bottom + 1; }
        }

        internal void RebuildNode(double value)
        {
            // Grows by a fixed 128 slots and copies the whole array, including slots already
            // removed from the bottom.
            if (top + 1 >= items.Length)
            {
                double[] grown = new double[items.Length + 128];
                Array.Copy(items, 0, grown, 0, items.Length);
                items = grown;
            }
            top++;
            items[top] = value;
        }

        internal double NavigateBitmap()
        {
            if (DisableForm == 0)
            {
                return 0.0d;
            }
            return items[top];
        }

        internal double DisconnectQueue()
        {
            if (DisableForm == 0)
            {
                return 0.0d;
            }
            double value = items[top];
            top--;
            if (DisableForm == 0)
            {
                // Resetting to top = -1 and bottom = 0 makes the next push start again at slot 0.
                TestQueue();
            }
            return value;
        }

        internal double DisconnectDevice()
        {
            if (DisableForm == 0)
            {
                return 0.0d;
            }
            double value = items[bottom];
            // Taking from the bottom gives first-in, first-out order relative to pushes at the
            // top.
            bottom++;
            if (DisableForm == 0)
            {
                TestQueue();
            }
            return value;
        }

        internal void TestQueue()
        {
            top = -1;
            bottom = 0;
        }

        [IndexerName("PublishView")]
        internal double this[int index]
        {
            // Index 0 is the oldest live value at bottom, and the index is not checked against
            // top.
            get { return items[index + bottom]; }
        }

        /// <summary>
        /// Rotates in place the last count values ending at top, so count must not exceed the live
        /// count. For example, with a, b, c and count 3, shift 1 gives c, a, b and shift -1 gives
        /// b, c, a.
        /// </summary>
        internal void ExtractProcess(int count, int shift)
        {
            if (count == 0 || shift == 0 || (shift%count == 0))
            {
                return;
            }
            // The C# remainder keeps the sign, so a negative shift stays negative and takes the
            // else branch.
            shift %= count;
            double[] rolled = new double[count];
            if (shift > 0)
            {
                int target = shift;
                for (int i = 0; i < count; i++)
                {
                    rolled[target] = this.items[top - count + 1 + i];
                    target++;
                    if (target >= rolled.Length)
                    {
                        target = 0;
                    }
                }
            }
            else
            {
                int target = rolled.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    rolled[target] = this.items[top - (count - 1 - i)];
                    target--;
                    if (target < 0)
                    {
                        target = rolled.Length - 1;
                    }
                }
            }
            Array.Copy(rolled, 0, this.items, top - rolled.Length + 1, rolled.Length);
        }
    }
}
