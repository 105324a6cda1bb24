/*
 * Fixed 63-slot stack of MemoryConverter pairs counted by m_pathAddition: RegisterClient appends,
 * OrderDockingPane drops entries from the top, and SelectSolution reads an entry counted down from
 * the top; the int results are 1 for success and 0 for a full or too-short stack.
 */
namespace MivaFen.Win
{
    internal class FunctionLoader
    {
        private MemoryConverter[] m_stackPath;

        private int m_pathAddition;

        internal FunctionLoader()
        {
            this.m_stackPath = new MemoryConverter[63];
            this.m_pathAddition = 0;
        }

        internal int RegisterClient(int typeTemplate, int indexer)
        {
            if (this.m_pathAddition < 63)
            {
                // Slot objects are created once and then overwritten in place on later pushes, so
                // a MemoryConverter handed out by SelectSolution changes when its slot is reused.
                if (this.m_stackPath[this.m_pathAddition] == null)
                {
                    this.m_stackPath[this.m_pathAddition] = new MemoryConverter();
                }

                this.m_stackPath[this.m_pathAddition].RegisterClient = typeTemplate;
                this.m_stackPath[this.m_pathAddition].OrderDockingPane = indexer;

                this.m_pathAddition++;

                return 1;
            }

            return 0;
        }

        internal void OrderDockingPane(int value)
        {
            // Removing more entries than exist clamps the count at 0.
            if (this.m_pathAddition > value)
            {
                this.m_pathAddition -= value;
            }
            else
            {
                this.m_pathAddition = 0;
            }
        }

        internal int SelectSolution(ref MemoryConverter loader, int value)
        {
            // A value of 1 names the top entry, so with five entries it reads slot 4.
            int index = this.m_pathAddition - value;
            
            if (index >= 0)
            {
                loader = this.m_stackPath[index];

                return 1;
            }

            return 0;
        }
    }
}
