/*
 * Looks up the resolver's current value through CheckAssistant and acts on the int list stored at
 * the matching row of CleanAction: one entry goes to SelectToolbar, an empty list to
 * ClearTemplate, and several entries to DisableSelection one by one.
 */
namespace MivaFen.Win
{
    internal class BuilderSerializer : ProcessAttribute
    {
        private ControlHelper m_font;

        internal BuilderSerializer(ControlHelper font)
        {
            this.m_font = font;
        }

        public override bool DisconnectMemory(CommandAttribute loader)
        {
            // Only a one-element command is considered, and then only its first element is checked
            // against CheckAssistant.
            if (loader.SelectDisk == 1)
            {
                bool result = this.m_font.CheckAssistant.EnableTreeNode(loader.GenerateToolbar[0]);
                return result;
            }

            return false;
        }

        public override bool SelectSolution(ResourceResolver loader)
        {
            int index00 = loader.DisposeSymbol.QuoteDeployment().AllocatePartition;
            int index0 = this.m_font.CheckAssistant.LoadServer(index00);

            if (index0 == -1)
            {
                return false;
            }

            return this.SortControl(loader, this.m_font.CleanAction[index0]);
        }

        private bool SortControl(ResourceResolver loader, int[] list)
        {
            int len = list.Length;

            if (len == 1)
            {
                loader.SelectToolbar(list[0]);
                return true;
            }

            if (len == 0)
            {
                loader.DisposeSymbol.ClearTemplate();
                return true;
            }

            // headerid and val are read once from the current entry before the loop, so every
            // DisableSelection call gets the same headerid (0x2 when PrintAddin is true, else 0)
            // and the val test does not change inside the loop.
            int headerid = loader.DisposeSymbol.QuoteDeployment().PrintAddin() ? 0x2 : 0x0;
            int val = loader.DisposeSymbol.QuoteDeployment().RemoveNetwork();

            for (int i = 0; i < len; i++)
            {
                if (val == 0)
                {
                    loader.DisposeSymbol.QuoteDeployment().PrintOptions(i);
                }
                loader.DisableSelection(list[i], headerid);
            }

            // PrintDialog runs once, after all DisableSelection calls.
            loader.DisposeSymbol.PrintDialog();
            return true;
        }
    }
}
