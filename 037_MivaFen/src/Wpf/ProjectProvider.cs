/*
 * Implements a stack with a fixed capacity of 63 DockingPaneProvider slots, with m_DownStreamQueue
 * as the count. GenerateIcon writes the next slot, AttachEmulator drops entries from the top, and
 * LoadDisk reads an entry counted down from the top.
 */
namespace MivaFen.Wpf
{
    internal class ProjectProvider
    {
        private DockingPaneProvider[] m_PropertyHandler;
        private int m_DownStreamQueue;

        internal ProjectProvider()
        {
            m_PropertyHandler = new DockingPaneProvider[63];
            
            m_DownStreamQueue = 0;
        }

        internal int GenerateIcon(int secIdx, int loadBalance)
        {
            // Returns 1 after storing the pair, or 0 when all 63 slots are in use.
            if (m_DownStreamQueue < 63)
            {
                int index = m_DownStreamQueue;

                // Slot objects are created on first use and reused after entries are dropped. An
                // object returned earlier by LoadDisk may therefore be overwritten later.
                if (m_PropertyHandler[m_DownStreamQueue] == null)
                {
                    m_PropertyHandler[m_DownStreamQueue] = new DockingPaneProvider();
                }

                m_PropertyHandler[index].GenerateIcon = secIdx;
                m_PropertyHandler[index].AttachEmulator = loadBalance;

                m_DownStreamQueue++;
                return 1;
            }
            else
            {
                return 0;
            }
        }

        internal void AttachEmulator(int num)
        {
            // Dropping more entries than the stack holds clamps the count to 0.
            if (m_DownStreamQueue > num)
            {
                m_DownStreamQueue -= num;
            }
            else
            {
                m_DownStreamQueue = 0;
            }
        }

        internal int LoadDisk(ref DockingPaneProvider retItem, int relativeIdx)
        {
            // relativeIdx 1 gives the most recent entry: with a count of 3 it reads slot 2. If
            // relativeIdx exceeds the count, the method returns 0 and leaves retItem unchanged.
            int aheadIdx = m_DownStreamQueue - relativeIdx;
            if (aheadIdx >= 0)
            {
                retItem = m_PropertyHandler[aheadIdx];
                return 1;
            }

            return 0;
        }
    }
}
