/*
 * Holds doubles in a growable array that acts as both a stack and a queue. Values are pushed at
 * top and removed from either top or bottom, and the indexer reads by position from bottom. When a
 * removal empties the store, both indices reset so the slots freed at the front are reused.
 * BatchBuildMethod rotates the topmost values in place.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class WindowEditor
    {
        private bool flag;

        private double[] values;

        private int top;

        private int bottom;

        internal WindowEditor()
            : this(128)
        {
        }

        internal WindowEditor(int capacity)
            : this(capacity, false)
        {
        }

        internal WindowEditor(int capacity, bool flag)
        {
            this.values = new double[capacity];
            // Starting top one below bottom makes SplitStore, the live count, zero.
            top = (-1);
            bottom = 0;
            this.flag = flag;
        }

        internal int SplitStore => top - bottom + 1;

        internal void ProcessDockingPane(double value)
        {
            // The array grows by 128 slots when the next push would run past its end; slots below
            // bottom are reclaimed only by a reset.
            if (top + 1 >= values.Length)
            {
                double[] array = new double[values.Length + 128];
                Array.Copy(values, 0, array, 0, values.Length);
                values = array;
            }
            top++;
            values[top] = value;
        }

        internal double ShowQueue()
        {
            if (SplitStore == 0)
            {
                // Reading an empty store returns 0.0 rather than throwing.
                return 0.0;
            }
            return values[top];
        }

        internal double RebuildAddin()
        {
            if (SplitStore == 0)
            {
                return 0.0;
            }
            double result = values[top];
            top--;
            // Resetting once empty lets later pushes start again at index 0.
            if (SplitStore == 0)
            {
                RegisterAssembly();
            }
            return result;
        }

        internal double RebuildTextFile()
        {
            if (SplitStore == 0)
            {
                return 0.0;
            }
            double result = values[bottom];
            bottom++;
            if (SplitStore == 0)
            {
                RegisterAssembly();
            }
            return result;
        }

        internal void RegisterAssembly()
        {
            top = -1;
            bottom = 0;
        }

        [IndexerName("FreeDisk")]
        internal double this[int index] => values[index + bottom];

        internal void BatchBuildMethod(int count, int shift)
        {
            // Returns early when the rotation would move nothing.
            if (count == 0 || shift == 0 || shift % count == 0)
            {
                return;
            }
            shift %= count;
            double[] array = new double[count];
            // A positive shift moves each value toward top, wrapping around: with count 3 and a,
            // b, c (c on top), shift 1 gives c, a, b.
            if (shift > 0)
            {
                int num = shift;
                for (int i = 0; i < count; i++)
                {
                    array[num] = this.values[top - count + 1 + i];
                    num++;
                    if (num >= array.Length)
                    {
                        num = 0;
                    }
                }
            }
            else
            {
                // A C# remainder keeps its sign, so a negative shift fills from the end instead:
                // shift -1 on a, b, c gives b, c, a.
                int num2 = array.Length + shift - 1;
                for (int num3 = count - 1; num3 >= 0; num3--)
                {
                    array[num2] = this.values[top - (count - 1 - num3)];
                    num2--;
                    if (num2 < 0)
                    {
                        num2 = array.Length - 1;
                    }
                }
            }
            // Writes the rotated block back over the same top count slots.
            Array.Copy(array, 0, this.values, top - array.Length + 1, array.Length);
        }
    }
}
