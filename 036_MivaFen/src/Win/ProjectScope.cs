/*
 * Matches sequences that start with the resolver's current value: CheckAssistant finds the row in
 * FindIcon, each ProcessEditor there lists the values that must follow, and the first one that
 * fits is applied. SelectSolution matches the live sequence through
 * ActivatorCollection.EditDatabase and AttachStream, while DisconnectMemory only compares a given
 * command with the stored lists.
 */
using System;

namespace MivaFen.Win
{
    internal class ProjectScope : ProcessAttribute
    {
        private StubLayout m_ear;

        internal ProjectScope(StubLayout ear)
        {
            this.m_ear = ear;
        }

        public override bool DisconnectMemory(CommandAttribute loader)
        {
            // The lookup key is the command's element at FindTemplate, which need not be its first
            // element.
            int index = this.m_ear.CheckAssistant.LoadServer(loader.GenerateToolbar[loader.FindTemplate]);

            if (index == -1)
            {
                return false;
            }

            ProcessEditor[] serverList = this.m_ear.FindIcon[index];

            for (int i = 0; i < serverList.Length; i++)
            {
                if (this.PrintToolbar(loader, serverList[i]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool PrintToolbar(CommandAttribute loader, ProcessEditor serv)
        {
            // A candidate fits only when the command is exactly one longer than PublishFile and
            // its elements from 1 onward equal PublishFile. For {7, 9}, SelectDisk must be 3 with
            // 7 and 9 at positions 1 and 2; element 0 is not compared here.
            if (loader.SelectDisk != (serv.PublishFile.Length + 1))
            {
                return false;
            }

            for (int i = 1; i < loader.SelectDisk; i++)
            {
                if (loader.GenerateToolbar[i] != serv.PublishFile[i - 1])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool SelectSolution(ResourceResolver loader)
        {
            OutlineDesigner headerFooter = loader.DisposeSymbol.QuoteDeployment();

            int index00 = headerFooter.AllocatePartition;
            int index0 = this.m_ear.CheckAssistant.LoadServer(index00);

            if (index0 == -1)
            {
                return false;
            }

            ProcessEditor[] searchEditorList = this.m_ear.FindIcon[index0];

            for (int i = 0; i < searchEditorList.Length; i++)
            {
                if (this.SortSolution(loader, searchEditorList[i]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool SortSolution(ResourceResolver loader, ProcessEditor se)
        {
            // A candidate with nothing to follow matches at once, and its DisconnectDomain goes
            // straight to SelectToolbar.
            if (se.PublishFile.Length == 0)
            {
                loader.SelectToolbar(se.DisconnectDomain);

                return true;
            }

            // AttachStream reads shift and rootIndexer[0] afterwards, so they carry what
            // EditDatabase leaves in them; shift has room for 64 positions.
            int[] rootIndexer = new int[1];
            int valAddition = 0;
            int[] shift = new int[64];

            if (ActivatorCollection.EditDatabase(loader,
                                          se.PublishFile.Length,
                                          se.PublishFile,
                                          0,
                                          new ActivatorCollection.ReferenceDictionary(),
                                          null,
                                          ref valAddition,
                                          shift,
                                          rootIndexer))
            {
                return this.AttachStream(loader, se.PublishFile.Length, shift, valAddition, se.DisconnectDomain, rootIndexer[0]);
            }

            // On failure, valAddition goes to RebuildResource with the current position and false
            // is returned, so the caller tries the next candidate.
            loader.DisposeSymbol.RebuildResource(loader.DisposeSymbol.EnableTemplate, valAddition);

            return false;
        }

        private bool AttachStream(ResourceResolver loader, int serverListLen, int[] shift, int valAddition, int serverFinal, int rootFinal)
        {
            ConfigCollection connection = loader.DisposeSymbol;

            connection.DeleteToolbox(connection.EnableTemplate, valAddition);

            // b ends up true when the first matched item has neither ExtractCommand nor
            // DeleteOptions set, or when any later matched item lacks DeleteOptions, because that
            // case clears both b1 and b2.
            bool b1 = connection.AttachStream[shift[0]].ExtractCommand();
            bool b2 = connection.AttachStream[shift[0]].DeleteOptions();

            int i;
            for (i = 0; i < serverListLen; i++)
            {
                if (!connection.AttachStream[shift[i + 1]].DeleteOptions())
                {
                    b1 = false;
                    b2 = false;
                    break;
                }
            }

            bool b = !b1 && !b2;

            OutlineDesigner headerFooter = connection.QuoteDeployment();

            // headerid (0x4) and targetmode (the low three bits of ToggleOptions) are nonzero only
            // when b is true.
            int headerid = b ? 0x4 : 0x0;
            int targetmode = b ? connection.ToggleOptions() & 0x07 : 0x0;

            int rootColor = headerFooter.RemoveNetwork();

            int valvar = headerFooter.EnableDevice();

            int sroot = valvar;

            if (b)
            {
                headerFooter.TestEditor(targetmode, rootFinal);
                if (headerFooter.DisconnectPartition() == 0xC)
                {
                    headerFooter.LoadOptions(0x7);
                }
            }

            loader.SortBookmark(serverFinal, headerid);

            for (i = 0; i < serverListLen; i++)
            {
                headerFooter = connection.QuoteDeployment();
                // Each item between matched positions is passed with PrintOptions until
                // EnableTemplate reaches shift[i + 1]. When b is true, the item first gets
                // ShowActivity with vcs = sroot - valvar + min(xcs, valvar), where a zero xcs
                // counts as valvar.
                while (connection.EnableTemplate < shift[i + 1])
                {
                    if (b)
                    {
                        int xcs = headerFooter.ExtractBookmark();
                        xcs = (xcs == 0x0) ? valvar : xcs;
                        // With valvar 3 and sroot 3, an xcs of 2 gives vcs 2 and an xcs of 0 gives
                        // 3; after a later position with EnableDevice 2, sroot is 5 and an xcs of
                        // 1 gives 4.
                        int vcs = sroot - valvar + Math.Min(xcs, valvar);
                        headerFooter.ShowActivity(targetmode, vcs);
                    }

                    bool cas = connection.PrintOptions();

                    headerFooter = connection.QuoteDeployment();
                }

                // At each matched position, rootColor and valvar are read again, sroot adds
                // valvar, and EnableTemplate steps past the position.
                rootColor = headerFooter.RemoveNetwork();
                valvar = headerFooter.EnableDevice();
                sroot += valvar;
                connection.EnableTemplate++;
            }

            // Items after the last match get the same ShowActivity adjustment while they share
            // rootColor and have a nonzero ExtractBookmark; the walk stops at the first item that
            // fails either test or at SortControl.
            if (!b2 && (rootColor != 0))
            {
                int m = connection.EnableTemplate;
                while (m < connection.SortControl)
                {
                    if (rootColor != connection.AttachStream[m].RemoveNetwork())
                    {
                        break;
                    }

                    int xcs = connection.AttachStream[m].ExtractBookmark();
                    if (xcs == 0)
                    {
                        break;
                    }

                    int vcs = sroot - valvar + Math.Min(xcs, valvar);
                    connection.AttachStream[m].ShowActivity(targetmode, vcs);
                    m++;
                }
            }

            return true;
        }
    }
}
