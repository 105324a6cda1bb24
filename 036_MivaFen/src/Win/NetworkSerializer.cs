/*
 * Maps the resolver's current value to one replacement when CheckAssistant contains it: layout 1
 * adds a fixed delta, layout 2 reads a per-row value from InsertView, and a found value is passed
 * to SelectToolbar.
 */
namespace MivaFen.Win
{
    internal class NetworkSerializer : ProcessAttribute
    {
        private DiskInfo m_ear;

        internal NetworkSerializer(DiskInfo ear)
        {
            this.m_ear = ear;
        }

        private int ListComponent()
        {
            return 0xffff;
        }

        public override bool SelectSolution(ResourceResolver loader)
        {
            bool result = false;

            OutlineDesigner headerFooter = loader.DisposeSymbol.QuoteDeployment();

            int index00 = headerFooter.AllocatePartition;
            int index0 = this.m_ear.CheckAssistant.LoadServer(headerFooter.AllocatePartition);


            if (index0 != -1)
            {
                int index2 = -1;
                switch (this.m_ear.SearchSymbol)
                {
                    case 1:
                        int def = this.m_ear.HideBuilder;
                        int mask = this.ListComponent();
                        // The sum is masked to 16 bits, so it wraps: 65530 plus a delta of 10
                        // gives 65540, and 65540 & 0xffff is 4.
                        index2 = (index00 + def) & mask;
                        break;
                    case 2:
                        if ((index0 >= 0) && (index0 < this.m_ear.InsertView.Length))
                                index2 = this.m_ear.InsertView[index0];
                        break;
                }

                // index2 stays -1 for other SearchSymbol values or an out-of-range row, and the
                // method then returns false.
                if (index2 != -1)
                {
                    loader.SelectToolbar(index2);
                    result = true;
                }
            }

            return result;
        }
    }
}
