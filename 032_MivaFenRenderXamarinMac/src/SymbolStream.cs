/*
 * Keeps doubles in a growable array that acts as a stack at its top and a queue at its front, with
 * the live values running from currentAddress up to containerCount. Values are pushed at the top.
 * EnablePage pops from the top and ToggleFile takes from the front, and either one resets both
 * indices once nothing is left. DisconnectAspect rotates the topmost block of values in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SymbolStream
    {
        private bool messageCache;

        /// <summary>
        /// Backing storage; only slots currentAddress through containerCount hold live values.
        /// </summary>
        private double[] fontList;  

        /// <summary>
        /// Index of the top value, or -1 when nothing has been pushed since the last reset.
        /// </summary>
        private int containerCount;

        /// <summary>
        /// Index of the front value; slots below it were already taken by ToggleFile.
        /// </summary>
        private int currentAddress;

        internal SymbolStream() :

            this(128)
        {

        }

        internal SymbolStream(int messageCache) :

            this(messageCache, false)
        {

        }

        internal SymbolStream(int messageCache, bool fontList)
        {
            this.fontList = new double[messageCache];

            // Starting at -1 with the front at 0 makes ProcessSymbol yield zero.
            containerCount = -1;

            currentAddress = 0;

            this.messageCache = fontList;
        }

        internal int ProcessSymbol
        {
            get
            {
                // Live count; for example, front 2 and top 4 give 3.
                return containerCount - currentAddress + 1;
            }
        }

        internal void DisposeMenuItem(double messageCache)
        {
            // Grows by 128 slots when the top is the last slot; slots already taken from the front
            // are not reclaimed.
            if (containerCount + 1 >= fontList.Length)
            {
                double[] temp = new double[fontList.Length + 128];

                Array.Copy(fontList, 0, temp, 0, fontList.Length);

                fontList = temp;
            }

            containerCount++;

            fontList[containerCount] = messageCache;
        }

        internal double ConnectFunction()
        {
            // An empty stream returns 0, which a caller cannot tell apart from a stored 0.
            if (this.ProcessSymbol == 0)
            {
                return 0;
            }

            return fontList[containerCount];
        }

        internal double EnablePage()
        {
            if (this.ProcessSymbol == 0)
            {
                return 0;
            }

            double result = fontList[containerCount];

            containerCount--;

            // Resetting on empty lets later pushes start again from slot zero.
            if (this.ProcessSymbol == 0)
            {
                AddDockingPane();
            }

            return result;
        }

        internal double ToggleFile()
        {
            if (this.ProcessSymbol == 0)
            {
                return 0;
            }

            double result = fontList[currentAddress];

            currentAddress++;

            if (this.ProcessSymbol == 0)
            {
                AddDockingPane();
            }

            return result;
        }

        internal void AddDockingPane()
        {
            containerCount = -1;

            currentAddress = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("DetachStub")]
        internal double this[int messageCache]
        {
            get
            {
                // The index is relative to the front, so 0 is the oldest live value; it is not
                // checked against the top.
                return fontList[messageCache + currentAddress];
            }
        }

        internal void DisconnectAspect(int messageCache, int fontList)
        {
            // Rotates the top messageCache values by fontList places toward the top, wrapping the
            // highest ones to the bottom of that block; for example, a,b,c rotated by 1 becomes
            // c,a,b.
            if (messageCache == 0 || (fontList == 0))
            {
                return;
            }

            if ((fontList % messageCache) == 0)
            {
                return;
            }

            // Keeps the sign, and a negative shift lands on the same result as its positive
            // counterpart, so -1 on a,b,c gives b,c,a, the same as 2.
            fontList %= messageCache;

            double[] array = new double[messageCache];

            if (fontList > 0)
            {
                int counter = fontList;

                for (int i = 0; i < messageCache; i++)
                {
                    array[counter] = this.fontList[containerCount - messageCache + 1 + i];

                    counter++;

                    if (counter >= array.Length)
                    {
                        counter = 0;
                    }
                }
            }
            else
            {
                int counter1 = array.Length + fontList - 1;

                for (int i = messageCache - 1; i >= 0; i--)
                {
                    array[counter1] = this.fontList[containerCount - (messageCache - 1 - i)];

                    counter1--;

                    if (counter1 < 0)
                    {
                        counter1 = array.Length - 1;
                    }
                }
            }

            // Writes the rotated block back over the same top slots.
            Array.Copy(array, 0, this.fontList, containerCount - array.Length + 1, array.Length);
        }
    }
}
