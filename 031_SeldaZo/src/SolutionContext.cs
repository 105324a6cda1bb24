/*
 * Stores doubles in a growable array that serves as a stack at the top and a queue from the
 * bottom. Values can also be read by offset from the bottom, and the topmost block can be rotated
 * in place. Two indices, top and bottom, share the array, and their difference plus one is the
 * count. When a removal empties it, both indices reset so the front slots are reused.
 */
using System;

namespace SeldaZo
{
    class SolutionContext
    {
        private bool addressDisposed = false;
        private double[] parentSession;
        private int urlDisposed = -1;
        private int categoryPosition = 0;

        /// <summary>
        /// Default capacity is 128 slots.
        /// </summary>
        internal SolutionContext()
            :
            this(128)
        {
        }

        internal SolutionContext(int addressDisposed)
            :
            this(addressDisposed, false)
        {
        }

        internal SolutionContext(int addressDisposed, bool parentSession)
        {
            this.parentSession = new double[addressDisposed];
            this.urlDisposed = -1;
            this.categoryPosition = 0;
            this.addressDisposed = parentSession;
        }

        /// <summary>
        /// Count of held values; top starts at -1 and bottom at 0, so a fresh instance gives -1 - 0
        /// + 1 = 0.
        /// </summary>
        internal int JoinMemory
        {
            get { return (this.urlDisposed - this.categoryPosition + 1); }
        }

        internal void CopyAssistant(double addressDisposed)
        {
            // Grows by 128 slots once the top reaches the last slot; slots before the bottom index
            // are kept, not compacted.
            if (this.urlDisposed + 1 >= this.parentSession.Length)
            {
                double[] array = new double[this.parentSession.Length + 128];
                Array.Copy(this.parentSession, 0, array, 0, this.parentSession.Length);
                this.parentSession = array;
            }

            this.urlDisposed += 1;
            this.parentSession[this.urlDisposed] = addressDisposed;
        }

        internal double GenerateTeltanex()
        {
            // An empty instance yields 0 rather than throwing.
            if (this.JoinMemory == 0)
                return 0;  
            return this.parentSession[this.urlDisposed];
        }

        internal double ChangeVector()
        {
            if (this.JoinMemory == 0)
                return 0; 
            double result = this.parentSession[this.urlDisposed];
            this.urlDisposed -= 1;
            // Resets both indices once the last value leaves, so space freed at the front becomes
            // reusable.
            if (this.JoinMemory == 0)
                this.InsertXmlFile();
            return result;
        }

        internal double ReduceBuilder()
        {
            if (this.JoinMemory == 0)
                return 0; 
            // Takes from the bottom, giving first-in-first-out order alongside the stack
            // operations.
            double result = this.parentSession[this.categoryPosition];
            this.categoryPosition += 1;
            if (this.JoinMemory == 0)
                this.InsertXmlFile();
            return result;
        }

        internal void InsertXmlFile()
        {
            this.urlDisposed = -1;
            this.categoryPosition = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("ResolveClient")]
        internal double this[int addressDisposed]
        {
            // Index 0 is the bottom (oldest) held value.
            get { return this.parentSession[addressDisposed + this.categoryPosition]; }
        }

        /// <summary>
        /// Rotates the top n values (first argument) by k places (second). For n=3 and block a,b,c
        /// with c on top, k=1 gives c,a,b and k=-1 gives b,c,a. Zero n, zero k, or k a multiple of
        /// n leaves everything unchanged.
        /// </summary>
        internal void ListPartition(int addressDisposed, int parentSession)
        {
            if (addressDisposed == 0)
                return; 
            if (parentSession == 0 ||
                (parentSession % addressDisposed) == 0)
                return; 
            // C# remainder keeps the sign of k, so a negative k stays negative and takes the
            // second branch.
            parentSession = parentSession % addressDisposed;
            double[] array = new double[addressDisposed];
            if (parentSession > 0)
            {
                int property = parentSession;
                for (int index = 0; index < addressDisposed; index++)
                {
                    array[property] = this.parentSession[this.urlDisposed - addressDisposed + 1 + index];
                    property += 1;
                    if (property >= array.Length)
                        property = 0;
                }
            }
            else
            {
                int expression = array.Length + parentSession - 1;
                for (int index = (addressDisposed - 1); index >= 0; index--)
                {
                    array[expression] = this.parentSession[this.urlDisposed - ((addressDisposed - 1) - index)];
                    expression -= 1;
                    if (expression < 0)
                        expression = array.Length - 1;
                }
            }

            // Writes the rotated block back over the same top n slots.
            Array.Copy(array, 0, this.parentSession, this.urlDisposed - array.Length + 1, array.Length);
        }
    }
}
