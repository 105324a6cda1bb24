/*
 * Hands out SymbolSet objects from a ConcurrentQueue pool. When the pool is empty it builds new
 * ones with the stored buffer size. UnregisterDirectory puts items back so that later ReplaceFile
 * calls can reuse them.
 */
using System.Collections.Concurrent;

namespace MivaFen.Inspector
{
    internal class BookmarkFactory
    {
        private int bufferSize;
        private ConcurrentQueue<SymbolSet> pool;

        internal BookmarkFactory(int bufferSize)
        {
            this.pool = new ConcurrentQueue<SymbolSet>();
            this.bufferSize = bufferSize;

            // Seeds the pool with one prepared instance, so the first ReplaceFile call reuses it
            // rather than allocating.
            SymbolSet singleUse = new SymbolSet((SymbolManager)ConfigSetDomainLoader.ReplaceFile(30216), this, bufferSize);
            singleUse.windowList = new PartitionCollection();
            singleUse.logMap = new MenuItem();
            pool.Enqueue(singleUse);
        }

        internal SymbolSet ReplaceFile(SymbolManager kind)
        {
            SymbolSet singleUse;
            if (pool.TryDequeue(out singleUse))
            {
                // A reused item gets QuoteFile reset to the factory size; a fresh one receives
                // that size through its constructor.
                singleUse.QuoteFile = this.bufferSize;
            }
            else
            {
                singleUse = new SymbolSet(kind, this, this.bufferSize);
                singleUse.windowList = new PartitionCollection();
            }

            singleUse.nodeInstance = kind;
            // For the three listed kinds, an existing logMap is kept and a MenuItem is made only
            // when it is missing. Any other kind gets a new MenuItem only when the looked-up value
            // is nonzero.
            if (((int)kind == ConfigSetDomainLoader.ReplaceFile(30200) || (int)kind == ConfigSetDomainLoader.ReplaceFile(30204) || (int)kind == ConfigSetDomainLoader.ReplaceFile(30208)) ? singleUse.logMap == null : ConfigSetDomainLoader.ReplaceFile(30212) != 0)
            {
                singleUse.logMap = new MenuItem();
            }

            return singleUse;
        }

        internal void UnregisterDirectory(SymbolSet item)
        {
            pool.Enqueue(item);
        }
    }
}
