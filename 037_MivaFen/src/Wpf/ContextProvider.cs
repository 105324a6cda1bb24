/*
 * Handles a lookup by mapping the current item's DeletePath value to a number through an
 * XmlFileConverter, then passing that number to cache.BuildRegistry. The mode in HideEmulator
 * picks the mapping: mode 1 adds an offset and masks the sum, mode 2 reads a table at the index of
 * the lookup. It returns true only when a number was produced.
 */
namespace MivaFen.Wpf
{
    internal class ContextProvider : DialogService
    {
        private XmlFileConverter m_LookupTable;

        internal ContextProvider(XmlFileConverter lookupTable)
        {
            m_LookupTable = lookupTable;
        }

        private int ResolveSolution()
        {       
            int nullMask = 0xFFFF;

            return nullMask;
        }

        /// <summary>
        /// Fails when the value is not found in DeleteXmlFile or when HideEmulator is neither 1 nor
        /// 2, because both leave container at -1.
        /// </summary>
        public override bool LoadDisk(QueueSettings cache)
        {
            bool retVal = false;
            AspectTable b = cache.ToggleQueue.BatchBuildDomain();
            int level = b.DeletePath;

            int index = m_LookupTable.DeleteXmlFile.CopyConfig(b.DeletePath);

            if (index != -1)
            {
                int container = -1;

                switch (m_LookupTable.HideEmulator)
                {
                    case 1:
                        {
                            int offset = (int)m_LookupTable.RegisterClient;
                            int mask =  ResolveSolution();
                            // The mask keeps the sum in 0..65535. For example, level 0xFFF0 plus
                            // offset 0x20 gives 0x10010, which becomes 0x0010. The result is never
                            // -1, so mode 1 succeeds whenever the lookup found an index.
                            container = (level + offset) & mask;
                            break;
                        }

                    case 2:
                        {
                            // An index outside EditAssembly leaves container at -1, so the method
                            // returns false.
                            if (index >= 0 && index < m_LookupTable.EditAssembly.Length)
                                container = m_LookupTable.EditAssembly[index];
                            break;
                        }
                }

                if (container != -1)
                {
                    cache.BuildRegistry(container);
                    retVal = true;
                }
            }

            return retVal;
        }
    }
}
