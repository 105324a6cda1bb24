/*
 * Handles a lookup with a LineEventArgs table. LoadDisk finds the current item's DeletePath value,
 * takes the int sequence stored at that index in ReplaceMemory, and ReduceDisk applies the
 * sequence to the cache. ConnectPath accepts only args that carry exactly one value.
 */
namespace MivaFen.Wpf
{
    internal class DeploymentToken : DialogService
    {
        private LineEventArgs m_LookupTable;

        internal DeploymentToken(LineEventArgs lookupTable)
        {
            m_LookupTable = lookupTable;
        }

        public override bool ConnectPath(ViewEventArgs attr)
        {
            if (attr.CloseConnection == 1)
            {
                // Delegates to OpenTeltanex with that single value.
                return m_LookupTable.DeleteXmlFile.OpenTeltanex(attr.SelectActivator[0]);
            }

            return false;
        }

        public override bool LoadDisk(QueueSettings cache)
        {
            int operationNonce = cache.ToggleQueue.BatchBuildDomain().DeletePath;
            int index = m_LookupTable.DeleteXmlFile.CopyConfig(operationNonce);

            if (index == -1)
                return false;

            int[] sequence = m_LookupTable.ReplaceMemory[index];

            return ReduceDisk(cache, sequence);
        }

        /// <summary>
        /// A sequence of length 1 becomes one BuildRegistry call, and an empty sequence detaches
        /// the current package. A longer sequence is added element by element and then
        /// OrderTeltanex is called.
        /// </summary>
        private bool ReduceDisk(QueueSettings cache, int[] sequence)
        {
            int l = sequence.Length;

            if (l == 1)
            {
                cache.BuildRegistry(sequence[0]);
                return true;
            }

            if (l == 0)
            {
                cache.ToggleQueue.DetachPackage();
                return true;
            }

            // flags and loadNextList are read once, from the item that is current before any
            // element is added. Flags is 2 when that item's AttachAssembly is true, otherwise 0.
            int flags = cache.ToggleQueue.BatchBuildDomain().AttachAssembly() ? 2 : 0;

            int loadNextList = cache.ToggleQueue.BatchBuildDomain().ShowProcess();
            for (int i = 0; i < l; i++)
            {
                // When ShowProcess returned 0, the current item gets ToggleStream(i) before each
                // element is added.
                if (loadNextList == 0)
                {
                    cache.ToggleQueue.BatchBuildDomain().ToggleStream(i);
                }

                cache.AttachAssembly(sequence[i], flags);
            }

            cache.ToggleQueue.OrderTeltanex();

            return true;
        }
    }
}
