/*
 * Parses a table from a stream and uses it to rewrite a sequence of 16-bit ids. ConnectAction
 * reads a header, a coverage-like MemoryLayout and an array of rule sets, with every offset taken
 * relative to the table's starting stream position. Connect then walks the input, looks each id up
 * through activeNames to choose a rule set, and tries the rules in order against the ids after,
 * before and further after it. The first full match emits replacement ids produced by external
 * objects. Ids that match no rule are copied through unchanged.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
    internal class DatabaseList : NetworkQueue
    {
        /// <summary>
        /// Returns a value produced by BookmarkContext.AttachNetwork for a fixed argument, not a
        /// description built from this table's contents.
        /// </summary>
        public override string ToString()
        {
            return BookmarkContext.AttachNetwork(92829);
        }
        /// <summary>
        /// Outer index is the rule-set index returned by activeNames.ExitPage; inner index is the
        /// rule within that set; a set whose offset was zero stays null.
        /// </summary>
        private ReferenceList[][] valuesCollection;
        private MemoryLayout activeNames;
        internal DatabaseList()
        {
        }
        internal MemoryLayout UpdateVector
        {
            get
            {
                return this.activeNames;
            }
        }
        internal ReferenceList[][] CleanPlugin
        {
            get
            {
                return this.valuesCollection;
            }
        }
        /// <summary>
        /// The stream must be positioned at the table start; the three header values are read in
        /// order as optionsList, the MemoryLayout offset and the rule-set count, followed by one
        /// offset per rule set. Read problems are recorded through the ref isValid flag and do not
        /// throw here.
        /// </summary>
        internal static DatabaseList ConnectAction(System.IO.Stream timerList)
        {
            // Saved because every later Seek adds an offset to this start position rather than to
            // the current one.
            long positionCache = timerList.Position;
            DatabaseList attributeLocation = new DatabaseList();
            attributeLocation.optionsList = MivaFen.Graphics.Fonts.Otf.OtfTable.SearchIcon(timerList, ref attributeLocation.isValid);
            ushort swapOutput = MivaFen.Graphics.Fonts.Otf.OtfTable.SearchIcon(timerList, ref attributeLocation.isValid);
            ushort routeScope = MivaFen.Graphics.Fonts.Otf.OtfTable.SearchIcon(timerList, ref attributeLocation.isValid);
            ushort[] restoreList = new ushort[(int)routeScope];
            MivaFen.Graphics.Fonts.Otf.OtfTable.SelectOutline(timerList, restoreList, ref attributeLocation.isValid);

            // A zero offset skips the MemoryLayout, leaving activeNames unset.
            if (swapOutput > 0)
            {
                long ResultName = timerList.Seek(positionCache + swapOutput, System.IO.SeekOrigin.Begin);
                attributeLocation.activeNames = MemoryLayout.QuoteOptions(timerList);
            }

            attributeLocation.valuesCollection = new ReferenceList[(int)routeScope][];
            for (int IndexInfo = 0; IndexInfo < routeScope; IndexInfo++)
            {
                // A zero offset marks an empty slot and leaves that entry null.
                if (restoreList[IndexInfo] != 0)
                {
                    long ProfileArray = timerList.Seek(positionCache + restoreList[IndexInfo], System.IO.SeekOrigin.Begin);
                    ushort keyStream = MivaFen.Graphics.Fonts.Otf.OtfTable.SearchIcon(timerList, ref attributeLocation.isValid);
                    ushort[] lastLocal = new ushort[(int)keyStream];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.SelectOutline(timerList, lastLocal, ref attributeLocation.isValid);
                    attributeLocation.valuesCollection[IndexInfo] = new ReferenceList[(int)keyStream];
                    for (int LimitSpot = 0; LimitSpot < keyStream; LimitSpot++)
                    {
                        // Rule offsets are relative to their rule set, so both offsets are added
                        // to the table start; for example, start 100, set offset 20 and rule
                        // offset 6 seek to 126.
                        long ScopeName = timerList.Seek(positionCache + restoreList[IndexInfo] + lastLocal[LimitSpot], System.IO.SeekOrigin.Begin);
                        attributeLocation.valuesCollection[IndexInfo][LimitSpot] = ReferenceList.QuoteOptions(timerList);
                    }
                }
            }
            return attributeLocation;
        }
        /// <summary>
        /// Produces a new array and never modifies the input. Example: input [a,b,c] and a rule
        /// with SaveResource [b], empty SaveClient, ViewMenu [c] and HideDevice [0,k] at a emits
        /// the k-mapped value of a, skips b and then continues at c.
        /// </summary>
        internal override ushort[] Connect(params ushort[] timerList)
        {
            List<ushort> CategoryManager = new List<ushort>(timerList.Length);

            for (int switchChannel = 0; switchChannel < timerList.Length; switchChannel++)
            {
                bool handlerList = false;
                // A result of -1 means the id has no entry, so no rule is tried and the id is
                // copied through.
                int optionLimit = this.activeNames.ExitPage(timerList[switchChannel]);
                if (optionLimit != -1 && optionLimit < this.valuesCollection.Length)
                {
                    foreach (ReferenceList xOutput in this.valuesCollection[optionLimit])
                    {
                        int monitorClient = 0;
                        int variableName = switchChannel + 1;

                        // Compares the ids that follow the current position with SaveResource;
                        // running off the end of the input stops the loop short, which fails the
                        // match.
                        while (variableName < timerList.Length && monitorClient < xOutput.SaveResource.Length)
                        {
                            if (timerList[variableName] != xOutput.SaveResource[monitorClient])
                                break;
                            variableName++;
                            monitorClient++;
                        }
                        if (monitorClient == xOutput.SaveResource.Length)
                        {
                            monitorClient = 0;
                            // SaveClient is compared walking backwards, so its first element must
                            // equal the id just before the current one.
                            variableName = switchChannel - 1;
                            for (; variableName >= 0 && monitorClient < xOutput.SaveClient.Length; variableName--, monitorClient++)
                            {
                                if (timerList[variableName] != xOutput.SaveClient[monitorClient])
                                    break;
                            }
                            if (monitorClient == xOutput.SaveClient.Length)
                            {
                                monitorClient = 0;
                                // Lookahead begins right after the current id plus the
                                // SaveResource run that was just matched.
                                variableName = switchChannel + xOutput.SaveResource.Length + 1;
                                while (variableName < timerList.Length && monitorClient < xOutput.ViewMenu.Length)
                                {
                                    if (timerList[variableName] != xOutput.ViewMenu[monitorClient])
                                        break;
                                    variableName++;
                                    monitorClient++;
                                }
                                if (monitorClient == xOutput.ViewMenu.Length)
                                {
                                    // HideDevice is read as pairs: a position, where 0 means the
                                    // current id and n means SaveResource[n-1], followed by an
                                    // index into DeleteOptions. One output value is emitted per
                                    // pair.
                                    int[] appendBuffer = xOutput.HideDevice;
                                    for (monitorClient = 0; monitorClient < appendBuffer.Length; monitorClient += 2)
                                    {
                                        int handleTable = appendBuffer[monitorClient];
                                        int codeRegistry = appendBuffer[monitorClient + 1];
                                        int linkNotify = handleTable == 0 ? timerList[switchChannel] : xOutput.SaveResource[handleTable - 1];
                                        linkNotify = (ushort)(SplitMenuItem.CloseTeltanex.DeleteOptions[codeRegistry] as FunctionSerializer).SelectAssistant(linkNotify);
                                        CategoryManager.Add((ushort)linkNotify);
                                    }
                                    handlerList = true;
                                    // Together with the loop's own increment, this skips the
                                    // matched SaveResource ids, so they are never copied unless a
                                    // pair emits them.
                                    switchChannel += xOutput.SaveResource.Length;
                                    // Stops at the first matching rule, so rule order within a set
                                    // decides which one applies.
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!handlerList)
                    CategoryManager.Add(timerList[switchChannel]);
            }

            return CategoryManager.ToArray();
        }
        /// <summary>
        /// Delegates the check entirely to activeNames.
        /// </summary>
        internal override bool JoinRegistry(int timerList)
        {
            return this.activeNames.JoinRegistry(timerList);
        }
    }
}
