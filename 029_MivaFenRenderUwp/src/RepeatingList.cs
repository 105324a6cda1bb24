/*
 * A growable buffer of doubles addressed by a start and an end index. Add appends at the end,
 * RemoveLast pops from it, RemoveFirst consumes from the front, and the indexer reads relative to
 * the front. Storage grows in steps of 128 slots and never shrinks. Front slots are reused only
 * after the list empties and Clear resets both indices.
 */
using System;


namespace MivaFen.Render.Uwp
{
    internal class RepeatingList
    {
        bool m_Repeating = false;
        private double[] m_StorageArray;
        private int m_EndIndex;
        private int m_StartIndex;

        // default initial capacity of RepeatingList
        internal RepeatingList() : this(128)
        {
        }

        internal RepeatingList(int capacity) : this(capacity, false)
        {

        }

        internal RepeatingList(int capacity, bool repeating)
        {
            m_StorageArray = new double[capacity];
            m_EndIndex = -1;
            m_StartIndex = 0;
            m_Repeating = repeating;
        }

        internal int Count
        {
            get
            {
                return (m_EndIndex - m_StartIndex) + 1; ;
            }
        }

        internal void Add(double x)
        {
            // Grows by 128 and copies the whole array, including front slots already consumed.
            // With capacity 0, the first Add allocates 128 slots.
            if (m_EndIndex + 1 >= m_StorageArray.Length)
            {
                double[] data = new double[m_StorageArray.Length + 128];
                System.Array.Copy(m_StorageArray, 0, data, 0, m_StorageArray.Length);
                this.m_StorageArray = data;
            }


            m_EndIndex += 1;

            m_StorageArray[m_EndIndex] = x;
        }

        internal double Last()
        {
            // Returns 0 on an empty list, which callers cannot tell apart from a stored 0. Both
            // Remove methods do the same.
            if ((m_EndIndex - m_StartIndex) == -1)
            {
                return 0;
            }

            return m_StorageArray[m_EndIndex];
        }

        internal double RemoveLast()
        {
            if ((m_EndIndex - m_StartIndex) == -1)
            {
                return 0;
            }

            double x = m_StorageArray[m_EndIndex];

            m_EndIndex -= 1;

            if ((m_EndIndex - m_StartIndex) == -1)
            {
                Clear();
            }

            return x;
        }


        internal double RemoveFirst()
        {
            if ((m_EndIndex - m_StartIndex) == -1)
            {
                return 0;
            }

            double x = m_StorageArray[m_StartIndex];

            m_StartIndex += 1;

            // Once the last element is consumed, resetting the indices lets later Adds reuse the
            // array from slot 0 instead of growing it.
            if ((m_EndIndex - m_StartIndex) == -1)
            {
                Clear();
            }

            return x;
        }

        internal void Clear()
        {
            m_EndIndex = -1;
            m_StartIndex = 0;
        }

        internal double this[int index]
        {
            get
            {
                // Checked only against the array length, so an index at or past Count can return a
                // stale value rather than throw.
                return m_StorageArray[index + m_StartIndex];
            }
        }

        /// <summary>
        /// Shifts elements in list.
        /// </summary>
        internal void Shift(int countInList, int shiftCount)
        {
            // Rotates the last countInList elements, which end at m_EndIndex. For example, with
            // tail a,b,c and shiftCount 1, slots 1,2,0 receive a,b,c, giving c,a,b. A multiple of
            // countInList leaves the block unchanged.
            if (countInList == 0 || shiftCount == 0 || (shiftCount % countInList) == 0)
            {
                return;
            }

            shiftCount = shiftCount % countInList;
            double[] shiftIndex = new double[countInList];

            if (shiftCount > 0)
            {
                int j = shiftCount;
                for (int i = 0; i < countInList; i++)
                {
                    shiftIndex[j] = m_StorageArray[(m_EndIndex - countInList + 1 + i)];
                    j += 1;


                    if (j >= shiftIndex.Length)
                    {
                        j = 0;
                    }
                }
            }
            else
            {
                // The C# remainder keeps its sign, so shiftCount -1 with three elements starts j
                // at 1. Filling c,b,a into slots 1,0,2 gives b,c,a, a left rotation.
                int j = shiftIndex.Length + shiftCount - 1;
                for (int i = (countInList - 1); i > -1; i--)
                {
                    shiftIndex[j] = m_StorageArray[(m_EndIndex - ((countInList - 1) - i))];
                    j -= 1;

                    if (j < 0)
                    {
                        j = shiftIndex.Length - 1;
                    }
                }
            }

            System.Array.Copy(shiftIndex, 0, m_StorageArray, (m_EndIndex - shiftIndex.Length + 1), shiftIndex.Length);
        }
    }
}
