/*
 * Matches the resolver's current item against one of three table layouts chosen by SearchSymbol
 * and, on a match, applies it through ActivatorCollection.EditDatabase and
 * ConfigType.DisposeSymbol. Layouts 1 and 2 look up a row of PageSerializer candidates and try
 * them in order, while layout 3 checks a single sequence. All three paths end in RegisterGroup.
 */
namespace MivaFen.Win
{
    internal class BuilderInvoker : ProcessAttribute
    {
        private FunctionQueue m_FontServer;

        /// <summary>
        /// Scratch buffer of 64 slots that RegisterGroup hands to EditDatabase and then to
        /// ConfigType.DisposeSymbol; it is reused on every match instead of being reallocated.
        /// </summary>
        protected int[] m_bHandle = new int[64];

        internal BuilderInvoker(FunctionQueue fontServer)
        {
            this.m_FontServer = fontServer;
        }

        /// <summary>
        /// SearchSymbol decides which subtype m_FontServer is cast to; any value other than 1, 2 or
        /// 3 returns false without calling into the loader.
        /// </summary>
        public override bool SelectSolution(ResourceResolver loader)
        {
            switch (this.m_FontServer.SearchSymbol)
            {
                case 1:
                    return this.DisconnectFile(loader, (QueueResolver)this.m_FontServer);
                case 2:
                    return this.AllocatePartition(loader, (ClientStack)this.m_FontServer);
                case 3:
                    return this.RemoveAssistant(loader, (BitmapAttribute)this.m_FontServer);
                default:
                    return false;
            }
        }

        private bool DisconnectFile(ResourceResolver loader, QueueResolver fsb)
        {
            // LoadServer gives -1 when AllocatePartition of the current QuoteDeployment is not in
            // the table; otherwise its result picks the row of NavigateActivator.
            int index1 = fsb.CheckAssistant.LoadServer(loader.DisposeSymbol.QuoteDeployment().AllocatePartition);
            if (index1 == -1)
            {
                return false;
            }
            PageSerializer[] page = fsb.NavigateActivator[index1];
            ServerAttribute parameters = new ServerAttribute(null, null, new ActivatorCollection.ReferenceDictionary(), null, null, null);

            return this.UpdateTemplate(page, loader, parameters);
        }

        /// <summary>
        /// Tries each candidate in array order and stops at the first that matches, so earlier
        /// entries win; an empty array gives false.
        /// </summary>
        private bool UpdateTemplate(PageSerializer[] pages, ResourceResolver loader, ServerAttribute parameters)
        {
            bool result = false;

            for (int i = 0; i < pages.Length; i++)
            {
                if (this.FindSolution(pages[i], loader, parameters))
                {
                    return true;
                }
            }

            return result;
        }

        private bool FindSolution(PageSerializer page, ResourceResolver loader, ServerAttribute parameters)
        {
            return this.RegisterGroup(loader, page.BatchBuildNetwork.Length, page.BatchBuildNetwork, 0, page.ExitPartition, parameters);
        }

        private bool AllocatePartition(ResourceResolver loader, ClientStack css)
        {
            if (!this.m_FontServer.EnableTreeNode(loader.DisposeSymbol.QuoteDeployment().AllocatePartition))
            {
                return false;
            }

            TextFileDictionary headerFooterIndexer = css.SplitNetwork;

            int val = headerFooterIndexer.ExtractAspect(loader.DisposeSymbol.QuoteDeployment().AllocatePartition);
            PageSerializer[] pages = css.NavigateActivator[val];
            ServerAttribute parameters = new ServerAttribute(null, null, new ConfigType.ContextSerializer(), headerFooterIndexer, null, null);

            return this.UpdateTemplate(pages, loader, parameters);
        }

        private bool RemoveAssistant(ResourceResolver loader, BitmapAttribute ear)
        {
            // Entry 0 of ReduceEditor must contain the current value before the remaining entries
            // are checked.
            if (ear.ReduceEditor[0].LoadServer(loader.DisposeSymbol.QuoteDeployment().AllocatePartition) == -1)
            {
                return false;
            }

            int[] finalPageIndexer = ear.ExitPartition;

            ConfigType.DiskStack fbv = new ConfigType.DiskStack(ear.ReduceEditor);
            ServerAttribute parameters = new ServerAttribute(null, null, fbv, fbv.OrderDockingPane, null, null);

            // Entry 0 was checked above, so EditDatabase gets ReduceEditor.Length - 1 as the count
            // with a start offset of 1; with three entries, two are left.
            return this.RegisterGroup(loader, ear.ReduceEditor.Length - 1, fbv.OrderDockingPane, 1, finalPageIndexer, parameters);
        }

        private bool RegisterGroup(ResourceResolver loader, int pageIndexersLen, int[] pageIndexers, int hStackAddition, int[] shPageIndexers, ServerAttribute parameters)
        {
            int index = 0;
            // index is passed by reference, so whatever EditDatabase leaves in it reaches
            // UpdatePane on success or RebuildResource on failure.
            if (ActivatorCollection.EditDatabase(loader, pageIndexersLen, pageIndexers, hStackAddition, parameters.SelectDisk, parameters.FindComponent, ref index, this.m_bHandle, null))
            {
                loader.DisposeSymbol.UpdatePane(loader.DisposeSymbol.EnableTemplate, index);
                // The count here is one more than the count given to EditDatabase, and m_bHandle
                // is the same buffer that was passed to it.
                ConfigType.DisposeSymbol(loader, pageIndexersLen + 1, this.m_bHandle, shPageIndexers, index);
                return true;
            }

            loader.DisposeSymbol.RebuildResource(loader.DisposeSymbol.EnableTemplate, index);
            return false;
        }
    }
}
