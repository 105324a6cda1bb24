/*
 * Holds numbers in a growable array used as a stack whose oldest entries can also be taken from
 * the front. Two indices, top and bottom, bound the live values. Once a removal leaves it empty,
 * both indices reset to reuse the array from the start.
 */
using System;
using System.Runtime.CompilerServices;
namespace MivaFen.Render.Win {
    class ConfigStack {
        bool option;
        double[] values;
        /// <summary>
        /// top is the index of the newest value (-1 when empty); bottom is the index of the oldest
        /// live value.
        /// </summary>
        int top;
        int bottom;
        internal ConfigStack() : this(128) {}
        internal ConfigStack(int capacity) : this(capacity, false) {}
        internal ConfigStack(int capacity, bool option) {
            this.values = new double[capacity];
            top = -1;
            bottom = 0;
            this.option = option;
        }
        internal int IncreaseDomain { get { return top - bottom + 1; } }
        internal void LoadAddin(double value) {
            // Grows by 128 slots whenever the next push would pass the end.
            if (top + 1 >= values.Length) {
                double[] grown = new double[values.Length + 128];
                Array.Copy(values, 0, grown, 0, values.Length);
                values = grown;
            }
            top += 1;
            values[top] = value;
        }
        internal double RegisterDisk() {
            // An empty stack yields 0 instead of throwing.
            if (IncreaseDomain == 0) return 0;
            return values[top];
        }
        internal double NavigateXmlFile() {
            if (IncreaseDomain == 0) return 0;
            double result = values[top];
            top -= 1;
            if (IncreaseDomain == 0) ResolveStream();
            return result;
        }
        internal double ClearBitmap() {
            if (IncreaseDomain == 0) return 0;
            // Takes the oldest value and advances bottom.
            double result = values[bottom];
            bottom += 1;
            if (IncreaseDomain == 0) ResolveStream();
            return result;
        }
        internal void ResolveStream() {
            top = -1;
            bottom = 0;
        }
        [IndexerName("PrintPlugin")]
        internal double this[int index] { get { return values[index + bottom]; } }
        internal void PrintPath(int count, int shift) {
            if (count == 0 || shift == 0 || (shift % count == 0)) return;
            // C# keeps the sign of shift here, so -4 with count 3 becomes -1.
            shift = (shift % count);
            double[] rotated = new double[count];
            // With a, b, c on top (c newest), shift 1 gives c, a, b.
            if (shift > 0) {
                int target = (shift);
                for (int i = 0; i < count; i++) {
                    rotated[target] = this.values[top - count + 1 + i];
                    target += 1;
                    if (target >= rotated.Length) target = 0;
                }
            } else {
                // With a, b, c on top, shift -1 gives b, c, a.
                int target = (rotated.Length + shift - 1);
                for (int i = count - 1; i >= 0; i--) {
                    rotated[target] = this.values[top - (count - 1 - i)];
                    target -= 1;
                    if (target < 0) target = (rotated.Length - 1);
                }
            }
            Array.Copy(rotated, 0, this.values, top - rotated.Length + 1, rotated.Length);
        }
    }
}
