/*
 * Holds doubles in a growable array that works as both a stack and a queue. Add appends at the
 * top, Peek and Pop work on the top, and Dequeue and the indexer read from a front offset. The
 * live items run from m_offset through m_count, and Close resets both markers once the last item
 * is removed, so the array is reused from slot zero. Shift rotates a run of items at the top in
 * place.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConfigResolver
    {
        #region Public Constructors

        internal ConfigResolver() : this(128)
        {
        }

        internal ConfigResolver(int size) : this(size, false)
        {
        }

        /// <summary>
        /// Starts empty: m_count of -1 means there is no top item, so Count is -1 - 0 + 1 = 0.
        /// </summary>
        internal ConfigResolver(int size, bool resizeable)
        {
            m_items = new double[size];
            m_count = -1;
            m_offset = 0;
            m_resizable = resizeable;
        }

        #endregion

        #region Public Properties

        internal int Count
        {
            get { return m_count - m_offset + 1; }
        }

        #endregion

        #region Public Methods

        internal void Add(double value)
        {
            // Grows by 128 slots when the next index would fall past the end; with length 128 and
            // m_count 127, the items are first copied into a 256-slot array.
            if (m_count + 1 >= m_items.Length)
            {
                double[] newItems = new double[m_items.Length + 128];
                Array.Copy(m_items, 0, newItems, 0, m_items.Length);
                m_items = newItems;
            }
            m_count++;
            m_items[m_count] = value;
        }

        internal double Peek()
        {
            // An empty store returns 0, so this result alone can't tell a stored 0 from an empty
            // store.
            if (Count == 0)
                return 0;
            return m_items[m_count];
        }

        internal double Pop()
        {
            if (Count == 0)
                return 0;

            double poppedvalue = m_items[m_count];
            m_count--;
            // Resetting once empty lets a store drained this way or by Dequeue start again at slot
            // zero, with no gap left before m_offset.
            if (Count == 0)
                Close();

            return poppedvalue;
        }

        internal double Dequeue()
        {
            if (Count == 0)
                return 0;
            double dequeued = m_items[m_offset];
            m_offset++;
            if (Count == 0)
                Close();

            return dequeued;
        }

        internal void Close()
        {
            m_count = -1;
            m_offset = 0;
        }

        #endregion

        #region Public Indexers

        internal double this[int index]
        {
            // Index 0 is the front item, the one Dequeue would return next.
            get { return m_items[index + m_offset]; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Rotates the last count items, ending at m_count, by offset places, wrapping modulo
        /// count.
        /// </summary>
        internal void Shift(int count, int offset)
        {
            if (count == 0 || offset == 0 || (offset % count) == 0)
                return;

            offset = offset % count;


            double[] newItems = new double[count];
            // A positive offset rotates right: with a, b, c and offset 1, a goes to 1, b to 2 and
            // c wraps to 0, giving c, a, b.
            if (offset > 0)
            {
                int newItemsIndex = offset;
                for (int i = 0; i < count; i++)
                {
                    newItems[newItemsIndex] = m_items[m_count - count + 1 + i];
                    newItemsIndex++;
                    if (newItemsIndex >= newItems.Length)
                    {
                        newItemsIndex = 0;
                    }
                }

            }
            else
            {
                // A negative offset rotates left: C# keeps the sign, so -1 % 3 is -1 and filling
                // starts at index 1, walking down from the top item, which gives b, c, a.
                int newItemsIndex = (newItems.Length + offset - 1);
                for (int i = count - 1; i >= 0; i--)
                {
                    newItems[newItemsIndex] = m_items[m_count - (count - 1 - i)];
                    newItemsIndex--;
                    if (newItemsIndex < 0)
                    {
                        newItemsIndex = newItems.Length - 1;
                    }
                }
            }

            // The rotated run is written back over the same top slots.
            Array.Copy(newItems, 0, m_items, (m_count - newItems.Length + 1), newItems.Length);
        }

        #endregion

        #region Private Fields

        private bool m_resizable;
        private double[] m_items;
        private int m_count;
        private int m_offset;

        #endregion
    }
}
