/*
 * Parses one format of the subtable family that ConnectionFactory dispatches on, and applies it in
 * ViewContext. ReduceDatabase reads an OutlineLayout, an AddinEventArgs that maps an id to an
 * index into the rule sets, and a list of TemplateLayout rules per set. ViewContext walks an id
 * array; where a rule matches the ids that follow, it rewrites the matched ids through entries
 * reached via UncheckBuilder.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class StubManager : ConnectionFactory
    {
        private OutlineLayout messageEnabled;
        
        private AddinEventArgs queryHandle;

        private TemplateLayout[][] dataAvailable;

        internal StubManager()
        {
        }

        internal AddinEventArgs OrderSelection
        {
            get { return queryHandle; }
        }

        internal TemplateLayout[][] DetachComponent
        {
            get { return dataAvailable; }
        }

        internal static StubManager ReduceDatabase(Stream namesList)
        {
            long startPosition = namesList.Position;

            StubManager table = new StubManager();

            // Header order: format value, coverage offset, class-definition offset, rule-set
            // count, then that many rule-set offsets; all offsets count from the subtable start.
            table.nameEnabled = CloneProject(namesList, ref table.isValid);
            ushort coverageOffset = CloneProject(namesList, ref table.isValid);
            ushort classDefOffset = CloneProject(namesList, ref table.isValid);
            ushort classCount = CloneProject(namesList, ref table.isValid);

            ushort[] classOffsets = new ushort[classCount];
            DisconnectSymbol(namesList, classOffsets, ref table.isValid);

            if (coverageOffset > 0)
            {
                long endPosition = namesList.Seek((startPosition + coverageOffset), SeekOrigin.Begin);
                table.messageEnabled = OutlineLayout.SelectMenu(namesList);
            }

            if (classDefOffset > 0)
            {
                long endPosition = namesList.Seek((startPosition + classDefOffset), SeekOrigin.Begin);
                table.queryHandle = AddinEventArgs.SelectMenu(namesList);
            }

            table.dataAvailable = new TemplateLayout[classCount][];
            for (int i = 0; i < classCount; i++)
            {
                // A zero offset leaves that rule set null, and ViewContext checks for null before
                // using it.
                if (classOffsets[i] != 0)
                {
                    long endPosition = namesList.Seek((startPosition + classOffsets[i]), SeekOrigin.Begin);
                    ushort ruleCount = CloneProject(namesList, ref table.isValid);
                    ushort[] ruleOffsets = new ushort[ruleCount];
                    DisconnectSymbol(namesList, ruleOffsets, ref table.isValid);

                    table.dataAvailable[i] = new TemplateLayout[ruleCount];
                    for (int j = 0; j < ruleCount; j++)
                    {
                        // Rule offsets count from their rule set, not from the subtable, so both
                        // offsets are added to the start.
                        namesList.Seek((startPosition + classOffsets[i] + ruleOffsets[j]), SeekOrigin.Begin);
                        table.dataAvailable[i][j] = TemplateLayout.SelectMenu(namesList);
                    }
                }
            }

            return table;
        }

        internal override bool RegisterServer(int namesList)
        {
            return messageEnabled.RegisterServer(namesList);
        }

        /// <summary>
        /// The output always has as many ids as the input, because a match copies its span back
        /// with some ids replaced and every other id is copied unchanged; the list is therefore
        /// sized to the input.
        /// </summary>
        internal override ushort[] ViewContext(params ushort[] namesList)
        {
            List<ushort> storageSet = new List<ushort>(namesList.Length);

            for(int i = 0; i < namesList.Length; i++)
            {
                bool processed = false;
                // Only ids the OutlineLayout finds (index not -1) are tried against rules; all
                // others are copied as they are.
                int index = messageEnabled.SplitNode(namesList[i]);
                if(index != -1)
                {
                    int classIndex = queryHandle.OpenServer(namesList[i]);
                    // The index must fall inside the rule-set array and point at a parsed set;
                    // otherwise the id is copied unchanged.
                    if (classIndex != -1 && classIndex < dataAvailable.Length && dataAvailable[classIndex] != null)
                    {
                        foreach(TemplateLayout inputRule in dataAvailable[classIndex])
                        {
                            int j;
                            int n;
                            // RegisterStream lists the values required for the ids after the
                            // current one. The loop stops at the first mismatch or at the end of
                            // the input, so a sequence cut off by the end never matches.
                            for (j = 0, n = i + 1; n < namesList.Length && j < inputRule.RegisterStream.Length; n++, j++)
                            {
                                classIndex = queryHandle.OpenServer(namesList[n]);
                                if (classIndex != inputRule.RegisterStream[j])
                                {
                                    break;
                                }
                            }
                           
                            if (j == inputRule.RegisterStream.Length)
                            {
                                int[] contextCollection = inputRule.InsertRegistry;
                                ushort[] matched = namesList.Skip(i).Take(inputRule.RegisterStream.Length + 1).ToArray();
                                // InsertRegistry holds pairs: a position in the span and an index
                                // into UncheckBuilder.OrderWindow.SearchProcess, whose entry's
                                // ToggleCommand replaces the id at that position. Positions
                                // outside the span are skipped. UncheckBuilder is assigned by
                                // ConnectionFactory.SelectMenu, so parsing through ReduceDatabase
                                // alone leaves it unset.
                                for (j = 0; j < contextCollection.Length; j += 2)
                                {
                                    int offset = contextCollection[j];
                                    int stipulationIndex = contextCollection[j + 1];
                                    if (offset < 0 || offset > inputRule.RegisterStream.Length)
                                    {
                                        continue;
                                    }
                                    int currentNameIndex = matched[offset];
                                    currentNameIndex = (ushort)(UncheckBuilder.OrderWindow.SearchProcess[stipulationIndex] as ClientContext).ToggleCommand(currentNameIndex);
                                    matched[offset] = (ushort)currentNameIndex;
                                }
                                storageSet.AddRange(matched);
                                
                                processed = true;
                                // Example: input 10, 20, 30 where 10 is covered and a rule of
                                // length 2 matches 20 and 30, with pair (1, 7) mapping 20 through
                                // entry 7. All three ids are emitted and i becomes 2, so the
                                // loop's increment ends the walk. The first matching rule wins.
                                i = i + inputRule.RegisterStream.Length;
                                break;
                            }
                        }
                    }
                }

                if (!processed)
                {
                    storageSet.Add(namesList[i]);
                }
            }
                     
            return storageSet.ToArray();
        }

        public override string ToString()
        {
            return DeploymentList.DeleteControl(0x281dc);
        }
    }
}
