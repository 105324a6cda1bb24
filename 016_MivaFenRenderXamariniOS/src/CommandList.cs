/*
 * Keeps a growable buffer of doubles whose live values run from firstValue to lastValue, used as a
 * stack at the end and a queue at the front. Add appends, Pop removes the last value, Peek removes
 * the first, and Dequeue reads the last without removing it. Each returns 0.0 on an empty list,
 * and a removal that empties it resets both indices so filling restarts at slot 0. Rotate
 * cyclically shifts the last length values in place.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class CommandList
    {
        private double[] earliestValue;
        private int lastValue;
        private int firstValue;
        private bool activeValues;
        /// <summary>
        /// With lastValue at -1 and firstValue at 0, an empty list counts 0.
        /// </summary>
        internal int Count
        {
            get
            {
                return this.lastValue - this.firstValue + 1;
            }
        }
        /// <summary>
        /// Index 0 is the oldest value still held, offset by firstValue.
        /// </summary>
        internal double this[int index]
        {
            get
            {
                return this.earliestValue[index + this.firstValue];
            }
        }
        internal CommandList() : this(128)
        {
        }
        internal CommandList(int initialCapacity) : this(initialCapacity, false)
        {
        }
        internal CommandList(int initialCapacity, bool dynamicCapacity)
        {
            this.earliestValue = new double[initialCapacity];
            this.lastValue = -1;
            this.firstValue = 0;
            this.activeValues = dynamicCapacity;
        }
        internal void Add(double val)
        {
            // When the end slot is taken, the array grows by 128 (128 to 256); slots before
            // firstValue are carried over, not compacted.
            if (this.lastValue + 1 >= this.earliestValue.Length)
            {
                double[] destinationArray = new double[this.earliestValue.Length + 128];
                Array.Copy(this.earliestValue, 0, destinationArray, 0, this.earliestValue.Length);
                this.earliestValue = destinationArray;
            }
            this.lastValue++;
            this.earliestValue[this.lastValue] = val;
        }
        internal double Dequeue()
        {
            if (this.Count == 0)
            {
                return 0.0;
            }
            return this.earliestValue[this.lastValue];
        }
        internal double Pop()
        {
            if (this.Count == 0)
            {
                return 0.0;
            }
            double result = this.earliestValue[this.lastValue];
            this.lastValue--;
            if (this.Count == 0)
            {
                this.Clear();
            }
            return result;
        }
        internal double Peek()
        {
            if (this.Count == 0)
            {
                return 0.0;
            }
            double result = this.earliestValue[this.firstValue];
            // Front slots are skipped rather than shifted down; Clear reclaims them only once the
            // window is empty.
            this.firstValue++;
            if (this.Count == 0)
            {
                this.Clear();
            }
            return result;
        }
        internal void Clear()
        {
            this.lastValue = -1;
            this.firstValue = 0;
        }
        internal void Rotate(int length, int shift)
        {
            if (length == 0 || shift == 0 || shift % length == 0)
            {
                return;
            }
            // C# keeps the sign of the remainder, so a negative shift still means a left rotation.
            shift %= length;
            double[] array = new double[length];
            // Value i lands at (i + shift) mod length: [a,b,c] with shift 1 becomes [c,a,b].
            if (shift > 0)
            {
                int num = shift;
                for (int i = 0; i < length; i++)
                {
                    array[num] = this.earliestValue[this.lastValue - length + 1 + i];
                    num++;
                    if (num >= array.Length)
                    {
                        num = 0;
                    }
                }
            }
            else
            {
                // Shift -1 on [a,b,c] starts at slot 1 and fills backwards with wraparound, giving
                // [b,c,a].
                int num2 = array.Length + shift - 1;
                for (int j = length - 1; j >= 0; j--)
                {
                    array[num2] = this.earliestValue[this.lastValue - (length - 1 - j)];
                    num2--;
                    if (num2 < 0)
                    {
                        num2 = array.Length - 1;
                    }
                }
            }
            // The rotated block overwrites the same last length slots it was read from, counted
            // back from lastValue.
            Array.Copy(array, 0, this.earliestValue, this.lastValue - array.Length + 1, array.Length);
        }
    }
}
