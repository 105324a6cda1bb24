/*
 * Stores doubles in a growable array that works as both a stack and a queue. Values are pushed at
 * the top and removed from either the top or the bottom. They can also be read by offset from the
 * bottom, and the topmost block can be rotated in place. Every member shares the top and bottom
 * indices, and the live count is top minus bottom plus one. When a removal empties the buffer,
 * both indices reset so the consumed slots are reused.
 */
using System;



namespace SeldaZo
{
    internal class ActivityDesigner
    {
        /// <summary>
        /// Slots below dataCount have already been consumed; they are only reused after a reset.
        /// </summary>
        private double[] optionsHandle;
        /// <summary>
        /// Index of the newest value; -1 when empty.
        /// </summary>
        private int handlerToken;
        /// <summary>
        /// Index of the oldest live value.
        /// </summary>
        private int dataCount;
        private bool activeCancel;

        internal ActivityDesigner() : this(128)
        {

        }

        internal ActivityDesigner(int activeCancel) : this(activeCancel, false)
        {

        }

        internal ActivityDesigner(int activeCancel, bool optionsHandle)
        {
            this.optionsHandle = new double[activeCancel];
            handlerToken = -1;
            dataCount = 0;
            this.activeCancel = optionsHandle;
        }

        internal int DeleteConnection
        {
            get
            {
                // Example: top 4 and bottom 2 give 3 values; the empty state (-1, 0) gives 0.
                return handlerToken - dataCount + 1;
            }
        }

        internal void OrderAssistant(double activeCancel)
        {
            // Grows by 128 slots, copying to the same indices so both indices stay valid.
            if (handlerToken + 1 >= optionsHandle.Length)
            {
                double[] tempStack = new double[optionsHandle.Length + 128];
                Array.Copy(optionsHandle, 0, tempStack, 0, optionsHandle.Length);
                optionsHandle = tempStack;
            }

            handlerToken++;
            optionsHandle[handlerToken] = activeCancel;
        }

        internal double PrintResource()
        {
            if (DeleteConnection == 0)
            {
                // An empty buffer returns 0, which looks the same as a stored 0.
                return 0f;
            }
            return optionsHandle[handlerToken];
        }

        internal double AllocateContext()
        {
            if (DeleteConnection == 0)
            {
                return 0f;
            }

            double value = optionsHandle[handlerToken];
            handlerToken -- ;
            // Resetting once empty lets the next push start again at slot 0.
            if(DeleteConnection == 0)
            {
                FormatResource();
            }
            return value;
        }

        internal double LoadView()
        {
            if (DeleteConnection == 0)
            {
                return 0f;
            }

            // Takes the oldest value, so this removal is first-in first-out.
            double value = optionsHandle[dataCount];
            dataCount++;
            if (DeleteConnection == 0)
            {
                FormatResource();
            }
            return value;
        }

        internal void FormatResource()
        {
            handlerToken = -1;
            dataCount = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("JoinNode")]
        internal double this[int activeCancel]
        {
            get
            {
                // Offset 0 is the oldest live value; offsets are not checked against the top.
                return optionsHandle[activeCancel + dataCount];
            }
        }

        /// <summary>
        /// Rotates the top activeCancel values by optionsHandle places, wrapping within that block.
        /// Example: a,b,c (c on top) shifted by 1 becomes c,a,b.
        /// </summary>
        internal void ChangeActivity(int activeCancel, int optionsHandle)
        {
            // A zero count, a zero shift, or a shift that is a multiple of the count leaves the
            // values unchanged.
            if ((activeCancel != 0) && (optionsHandle != 0) && (optionsHandle % activeCancel != 0))
            {
                optionsHandle = optionsHandle % activeCancel;

                double[] temp = new double[activeCancel];
                if (optionsHandle > 0)
                {
                    int tempIndex = optionsHandle;
                    for (int i = 0; i < activeCancel; i++)
                    {
                        temp[tempIndex] = this.optionsHandle[(handlerToken - activeCancel + 1) + i];
                        tempIndex++;
                        if (tempIndex >= temp.Length)
                        {
                            tempIndex = 0;
                        }
                    }
                }
                else
                {
                    // A negative shift fills from the end. Example: count 3, shift -1 starts at
                    // slot 1 and turns a,b,c into b,c,a.
                    int tempIndex = (temp.Length + optionsHandle) - 1;
                    for (int i = activeCancel - 1; i >= 0; i--)
                    {
                        temp[tempIndex] = this.optionsHandle[handlerToken - ((activeCancel - 1) - i)];
                        tempIndex--;
                        if (tempIndex < 0)
                        {
                            tempIndex = temp.Length - 1;
                        }
                    }
                }

                // Writes the rotated block back over the same top slots.
                Array.Copy(temp, 0, this.optionsHandle, (handlerToken - temp.Length) + 1, temp.Length);
            }
        }
    }
}
