/*
 * Holds doubles in a growable array used as both stack and queue: Add appends at the tail, Peek
 * and Pop read the tail, Dequeue reads the head, and Replace rotates the newest values in place.
 * Both ends share one array, and emptying it resets the indices.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class ActivityConverter
    {
        private bool allowFixedSize;
        private double[] values;
        /// <summary>
        /// Live values span head through tail; tail is -1 when empty, so Count is 0.
        /// </summary>
        private int tail;
        private int head;

        internal ActivityConverter() : this(128)
        {
        }

        internal ActivityConverter(int size) : this(size, false)
        {
        }

        internal ActivityConverter(int size, bool allowFixedSize)
        {
            values = new double[size];
            tail = -1;
            head = 0;
            this.allowFixedSize = allowFixedSize;
        }

        internal int Count
        {
            get
            {
                return tail - head + 1;
            }
        }

        internal void Add(double value)
        {
            // Grows by 128 slots; slots below head left by Dequeue are reused only after the store
            // empties.
            if (tail + 1 >= values.Length)
            {
                double[] newValues = new double[values.Length + 128];
                Array.Copy(values, 0, newValues, 0, values.Length);
                values = newValues;
            }

            tail++;
            values[tail] = value;
        }

        internal double Peek()
        {
            // An empty store yields 0 rather than throwing.
            if (Count == 0)
            {
                return 0;
            }

            return values[tail];
        }

        internal double Pop()
        {
            if (Count == 0)
            {
                return 0;
            }

            double result = values[tail];
            tail--;

            // Resetting on empty lets later Adds start again at slot 0.
            if (Count == 0)
            {
                Flush();
            }

            return result;
        }

        internal double Dequeue()
        {
            if (Count == 0)
            {
                return 0;
            }

            double result = values[head];
            head++;

            if (Count == 0)
            {
                Flush();
            }

            return result;
        }

        internal void Flush()
        {
            tail = -1;
            head = 0;
        }

        internal double this[int index]
        {
            get
            {
                // Index 0 is the oldest live value; it is not checked against Count.
                return values[index + head];
            }
        }

        internal void Replace(int size, int shift)
        {
            // Rotating by zero or a multiple of size changes nothing.
            if (size == 0 || shift == 0 || shift % size == 0)
            {
                return;
            }

            // Rotates the newest size values, which must all exist: size 4, values a,b,c,d and
            // shift 1 give d,a,b,c.
            shift %= size;
            double[] shifted = new double[size];

            if (shift > 0)
            {
                int shiftedIndex = shift;

                for (int index = 0; index < size; index++)
                {
                    shifted[shiftedIndex] = values[tail - size + 1 + index];
                    shiftedIndex++;

                    if (shiftedIndex >= shifted.Length)
                    {
                        shiftedIndex = 0;
                    }
                }
            }
            else
            {
                // A negative shift fills backward from slot size+shift-1: with shift -1, d lands
                // in slot 2 and a wraps to slot 3, giving b,c,d,a.
                int shiftedIndex = shifted.Length + shift - 1;

                for (int index = size - 1; index >= 0; index--)
                {
                    shifted[shiftedIndex] = values[tail - (size - 1 - index)];
                    shiftedIndex--;

                    if (shiftedIndex < 0)
                    {
                        shiftedIndex = shifted.Length - 1;
                    }
                }
            }

            Array.Copy(shifted, 0, values, tail - shifted.Length + 1, shifted.Length);
        }
    }
}
