/*
 * A reusable options object with an atomic countdown. Each consumer calls ProcessMenu once, and
 * the call that brings the count to zero returns the object to its DatabaseInfo pool.
 */
using System.Threading;

namespace MivaFen.Inspector
{
    internal class ConditionScope : DialogOptions
    {
        private DatabaseInfo pool;
        private int pendingCount;
        internal ConditionScope(RegistryTable type, DatabaseInfo pool, int width)
            : base(type)
        {
            this.pool = pool;
            this.pendingCount = width;
        }

        internal int PublishReference
        {
            get
            {
                return this.pendingCount;
            }
            set
            {
                this.pendingCount = value;
            }
        }

        internal void ProcessMenu()
        {
            // Interlocked means only one caller sees zero, even when workers finish at the same
            // moment. With a count of 3, the third call returns the object.
            if (Interlocked.Decrement(ref this.pendingCount) == 0)
            {
                this.pool.RebuildAddin(this);
            }
        }
    }
}
