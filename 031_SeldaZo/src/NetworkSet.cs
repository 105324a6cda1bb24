/*
 * Holds doubles in a growable array that acts as a stack but can also be drained from the bottom.
 * Values are pushed at topIndex and read or removed there, or removed from bottomIndex, so the
 * live values are bottomIndex..topIndex. Once a removal empties it, both indices reset and the
 * array is reused from slot 0. SelectGroup rotates the topmost values in place.
 */
using System;

namespace SeldaZo
{
    internal class NetworkSet
    {
        private bool flag;
        private double[] items;
        /// <summary>
        /// Slot of the newest value, or -1 when empty, so the count is topIndex - bottomIndex + 1.
        /// </summary>
        private int topIndex;
        private int bottomIndex;
        internal NetworkSet() : this(128) { }
        internal NetworkSet(int capacity) : this(capacity, false) { }
        internal NetworkSet(int capacity, bool flag)
        {
            this.items = new double[capacity];
            topIndex = -1;
            bottomIndex = 0;
            this.flag = flag;
        }
        internal int AddDatabase
        {
            get { return topIndex - bottomIndex + 1; }
        }
        internal void ChangeGroup(double value)
        {
            if (topIndex + 1 >= items.Length)
            {
                // Grows by a fixed 128 slots; slots below bottomIndex are not reclaimed until a
                // reset.
                double[] data = new double[items.Length + 128];
                Array.Copy(items, 0, data, 0, items.Length);
                items = data;
            }
            topIndex++;
            items[topIndex] = value;
        }
        internal double CloneXmlFile()
        {
            // An empty set yields 0, which looks the same as a stored 0.
            if (AddDatabase == 0) return 0;
            return items[topIndex];
        }
        internal double HideActivity()
        {
            if (AddDatabase == 0) return 0;
            double v = items[topIndex];
            topIndex--;
            if (AddDatabase == 0) Build();
            return v;
        }
        internal double BatchBuildForm()
        {
            if (AddDatabase == 0) return 0;
            double v = items[bottomIndex];
            bottomIndex++;
            if (AddDatabase == 0) Build();
            return v;
        }
        internal void Build()
        {
            topIndex = -1;
            bottomIndex = 0;
        }
        [System.Runtime.CompilerServices.IndexerName("ExitView")]
        internal double this[int index]
        {
            // Index 0 is the oldest remaining value, at bottomIndex.
            get { return items[index + bottomIndex]; }
        }
        internal void SelectGroup(int count, int shift)
        {
            if (count == 0) return;
            if (shift == 0) return;
            if (shift % count == 0) return;
            // The C# remainder keeps the sign, so a shift of -4 with count 3 becomes -1 and goes
            // to the else branch.
            shift %= count;
            double[] rotated = new double[count];
            if (shift > 0)
            {
                // Window item i lands at (i + shift) mod count: with count 3 and shift 1, a,b,c
                // becomes c,a,b.
                int col = shift;
                for (int i = 0; i < count; i++)
                {
                    rotated[col] = this.items[topIndex - count + 1 + i];
                    col++;
                    if (col >= rotated.Length) col = 0;
                }
            }
            else
            {
                // Fills from the top down: with count 3 and shift -1, col starts at 1 and a,b,c
                // becomes b,c,a.
                int col = rotated.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    rotated[col] = this.items[topIndex - (count - 1 - i)];
                    col--;
                    if (col < 0) col = rotated.Length - 1;
                }
            }
            // Writes the rotated window back over the same top count slots.
            Array.Copy(rotated, 0, this.items, topIndex - rotated.Length + 1, rotated.Length);
        }
    }
}
