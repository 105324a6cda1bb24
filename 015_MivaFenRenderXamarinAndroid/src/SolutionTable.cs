/*
 * Keeps a growable array of doubles that works as both a stack and a queue: values are pushed at
 * the top, taken from the top by AllocateTemplate or from the bottom by RemoveAssistant, and read
 * by index relative to the bottom. Both removals call UpdateMethod once the table empties, so
 * indices restart at zero. ChangeFunction rotates the topmost entries in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    class SolutionTable
    {
        bool flag;
        double[] values;
        int top;
        int bottom;
        internal SolutionTable() : this(128) { }
        internal SolutionTable(int capacity) : this(capacity, false) { }
        internal SolutionTable(int capacity, bool flag)
        {
            this.values = new double[capacity];
            top = -1; // the last element
            bottom = 0; // the first active element
            this.flag = flag;
        }
        /// <summary>
        /// Number of live entries from bottom to top inclusive; zero after construction because top
        /// starts at -1.
        /// </summary>
        internal int EditToolbox { get { return top - bottom + 1; } }
        internal void DeleteOptions(double value)
        {
            // Grows by a fixed 128 slots when the next push would pass the end; entries keep their
            // indices, so bottom stays valid.
            if (top + 1 >= values.Length)
            {
                var buffer = new double[values.Length + 128];
                Array.Copy(values, 0, buffer, 0, values.Length);
                values = buffer;
            }
            top++;
            values[top] = value;
        }
        internal double DisableBitmap()
        {
            // An empty table yields 0.0 instead of throwing.
            if (EditToolbox == 0)
            {
                return (0.0d);
            }
            return (values[top]);
        }
        internal double AllocateTemplate()
        {
            if (EditToolbox == 0)
            {
                return (0.0d);
            }
            var result = values[top];
            top--;
            // Resetting once empty reclaims the slots left below bottom by earlier RemoveAssistant
            // calls.
            if (EditToolbox == 0)
            {
                UpdateMethod();
            }
            return (result);
        }
        internal double RemoveAssistant()
        {
            double result = 0.0d;
            if (EditToolbox == 0)
            {
                return (0.0d);
            }
            // Takes the oldest entry; its slot is only skipped by advancing bottom, not cleared.
            result = values[bottom];
            bottom++;
            if (EditToolbox == 0)
            {
                UpdateMethod();
            }
            return (result);
        }
        internal void UpdateMethod()
        {
            top = -1;
            bottom = 0;
        }
        [System.Runtime.CompilerServices.IndexerName("OpenMenuItem")]
        internal double this[int index] // 'index' in range 0..N-1
        {
            get
            {
                // Offset by bottom so index 0 is the oldest live entry.
                return (values[index + bottom]);
            }
        }
        /// <summary>
        /// Moves the entry at offset i within the top count entries to offset (i + shift) mod
        /// count; count 5, shift 2 turns a,b,c,d,e into d,e,a,b,c.
        /// </summary>
        internal void ChangeFunction(int count, int shift)
        {
            if (count == 0 || shift == 0)
            {
                return;
            }
            if (shift % count == 0)
            {
                return;
            }
            // A shift of 7 with count 5 becomes 2; a negative shift keeps its sign.
            shift %= count;
            var buffer = new double[count];
            if (shift > 0)
            {
                var position = shift;
                for (int i = 0; i < count; i++)
                {
                    buffer[position] = this.values[top - count + 1 + i];

                    position++;
                    if (position >= buffer.Length)
                    {
                        position = 0;
                    }
                }
            }
            else
            {
                // With count 5 and shift -2 the last entry lands at 2, and walking down wraps
                // entry 0 to 3, the same (i + shift) mod count mapping.
                var position = buffer.Length + shift - 1; // in C# negative remainder -1 % 10 = -1
                for (int i = count - 1; i >= 0; i--)
                {
                    buffer[position] = this.values[top - (count - 1 - i)];
                    position--;
                    if (position < 0)
                    {
                        position = buffer.Length - 1;
                    }
                }
            }
            // Writes the rotated block back over the same top count slots.
            Array.Copy(buffer, 0, this.values, top - buffer.Length + 1, buffer.Length);
        }
    }
}
