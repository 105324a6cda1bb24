/*
 * Parses a context-matching table and applies its rules to a glyph sequence. Parsing reads a
 * leading value, offsets to one ConditionResolver and three SelectionCollections, and offsets to
 * rule sets of ClientSettings rules, all measured from the table start. SearchComponent walks the
 * input. Where the resolver accepts a glyph, the middle collection gives the glyph's class, which
 * picks a rule set. Each rule is checked against the classes of the following glyphs, the
 * preceding glyphs and the glyphs after the match. The first rule that fits rewrites the run
 * through lookups found by index, and the scan skips past it.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MivaFen.Mono
{
    internal class PathDesigner : AddinStream
    {
        private ConditionResolver currentFont;
        private SelectionCollection handlerSet;
        private SelectionCollection messageCollection;
        private SelectionCollection urlCache;
        private ClientSettings[][] reasonSet;

        internal PathDesigner()
        {

        }
        internal ConditionResolver DeployPartition
        {
            get
            {
                return currentFont;
            }
        }
        internal SelectionCollection JoinEmulator
        {
            get
            {
                return handlerSet;
            }
        }
        internal SelectionCollection ProcessIcon
        {
            get
            {
                return messageCollection;
            }
        }
        internal SelectionCollection DeployStream
        {
            get
            {
                return urlCache;
            }
        }
        internal ClientSettings[][] UncheckRegistry
        {
            get
            {
                return reasonSet;
            }
        }
        internal static PathDesigner CloseFunction(Stream wrapper)
        {
            // Every offset in this table, including the rule-set offsets, is added to this
            // position.
            long
                pathSource = wrapper.Position;

            PathDesigner
                pathSortable = new PathDesigner();

            pathSortable.dataCache = OtfTable.AddContext(wrapper, ref pathSortable.isValid);

            ushort
                pathPoints = OtfTable.AddContext(wrapper, ref pathSortable.isValid);

            ushort
                pathCache = OtfTable.AddContext(wrapper, ref pathSortable.isValid);

            ushort
                pathOffset = OtfTable.AddContext(wrapper, ref pathSortable.isValid);

            ushort
                pathBrown = OtfTable.AddContext(wrapper, ref pathSortable.isValid);

            ushort
                ruleList = OtfTable.AddContext(wrapper, ref pathSortable.isValid);

            ushort[]
                ruleKey = new ushort[ruleList];

            OtfTable.SaveTemplate(wrapper, ruleKey, ref pathSortable.isValid);

            // A zero offset leaves the matching field null; the matching code expects the resolver
            // and all three collections to be present.
            if (pathPoints > 0)
            {
                wrapper.Seek(pathSource + pathPoints, SeekOrigin.Begin);
                pathSortable.currentFont = ConditionResolver.RebuildGroup(wrapper);
            }

            if (pathCache > 0)
            {
                long
                    bitLenght = wrapper.Seek(pathSource + pathCache, SeekOrigin.Begin);

                pathSortable.handlerSet = SelectionCollection.RebuildGroup(wrapper);
            }

            if (pathOffset > 0)
            {
                wrapper.Seek(pathSource + pathOffset, SeekOrigin.Begin);
                pathSortable.messageCollection = SelectionCollection.RebuildGroup(wrapper);
            }

            if (pathBrown > 0)
            {
                long
                    listValue = wrapper.Seek(pathSource + pathBrown, SeekOrigin.Begin);

                pathSortable.urlCache = SelectionCollection.RebuildGroup(wrapper);
            }

            // Has one slot per rule-set offset. Slots whose offset is zero stay null, which
            // SearchComponent checks before use.
            pathSortable.reasonSet = new ClientSettings[ruleList][];

            for (int i = 0; i < ruleList; i++)
            {
                if (ruleKey[i] != 0)
                {
                    long
                        snapshotMessage = wrapper.Seek(pathSource + ruleKey[i], SeekOrigin.Begin);

                    // Each rule set begins with a rule count followed by that many rule offsets,
                    // each measured from the rule set's own start.
                    ushort
                        windowArgs = OtfTable.AddContext(wrapper, ref pathSortable.isValid);

                    ushort[]
                        settingsTitle = new ushort[windowArgs];

                    OtfTable.SaveTemplate(wrapper, settingsTitle, ref pathSortable.isValid);

                    pathSortable.reasonSet[i] = new ClientSettings[windowArgs];

                    for (int j = 0; j < windowArgs; j++)
                    {
                        long
                            listKey = wrapper.Seek(pathSource + ruleKey[i] + settingsTitle[j], SeekOrigin.Begin);

                        pathSortable.reasonSet[i][j] = ClientSettings.RebuildGroup(wrapper);
                    }
                }
            }

            return pathSortable;

        }

        internal override ushort[] SearchComponent(params ushort[] wrapper)
        {
            List<ushort>
                toolCMD = new List<ushort>(wrapper.Length);

            for (int i = 0; i < wrapper.Length; i++)
            {
                bool
                    pathRelative = false;

                // A result of -1 means the resolver does not accept this glyph, so it is copied
                // through unchanged.
                int
                    sessionCollection = currentFont.BuildReference(wrapper[i]);

                if (sessionCollection != -1)
                {
                    // The glyph's class in the middle collection picks the rule set. A class of
                    // -1, one past the end of reasonSet, or a null set all fall through to copying
                    // the glyph.
                    int
                        settingsName = messageCollection.SearchBookmark(wrapper[i]);

                    if (settingsName != -1 && settingsName < reasonSet.Length && reasonSet[settingsName] != null)
                    {
                        foreach (ClientSettings item in reasonSet[settingsName])
                        {
                            int
                                menuBeginGroup = 0;

                            // Matches the glyphs after i against the rule's RegisterPackage
                            // classes in order. Running out of input leaves the count short, so
                            // the rule fails.
                            for (int j = i + 1; j < wrapper.Length && menuBeginGroup < item.RegisterPackage.Length; j++, menuBeginGroup++)
                            {
                                settingsName = messageCollection.SearchBookmark(wrapper[j]);

                                if (settingsName != item.RegisterPackage[menuBeginGroup])
                                {
                                    break;
                                }
                            }

                            if (menuBeginGroup == item.RegisterPackage.Length)
                            {
                                menuBeginGroup = 0;

                                // Walks backwards from i-1 using handlerSet. DisableControl[0] is
                                // compared with the glyph just before i, DisableControl[1] with
                                // the one before that, and so on.
                                for (int j = i - 1; j >= 0 && menuBeginGroup < item.DisableControl.Length; j--, menuBeginGroup++)
                                {
                                    settingsName = handlerSet.SearchBookmark(wrapper[j]);

                                    if (settingsName != item.DisableControl[menuBeginGroup])
                                    {
                                        break;
                                    }
                                }

                                if (menuBeginGroup == item.DisableControl.Length)
                                {
                                    menuBeginGroup = 0;

                                    // Starts just after the matched run and uses urlCache. With
                                    // i=2 and a two-class RegisterPackage, the run covers 2..4, so
                                    // this check begins at 5.
                                    for (int j = i + item.RegisterPackage.Length + 1; j < wrapper.Length && menuBeginGroup < item.DisposeClient.Length; j++, menuBeginGroup++)
                                    {
                                        settingsName = urlCache.SearchBookmark(wrapper[j]);

                                        if (settingsName != item.DisposeClient[menuBeginGroup])
                                        {
                                            break;
                                        }
                                    }

                                    if (menuBeginGroup == item.DisposeClient.Length)
                                    {
                                        int[]
                                            settingsSelected = item.InsertActivity;

                                        // Copies the run, the first glyph plus
                                        // RegisterPackage.Length following ones, so the actions
                                        // edit the copy and not the input.
                                        ushort[]
                                            sequenceGlyphs = wrapper.Skip(i).Take(item.RegisterPackage.Length + 1).ToArray();

                                        // Actions are pairs of position and lookup index; the +1
                                        // guard ignores a trailing unpaired value.
                                        for (menuBeginGroup = 0; menuBeginGroup + 1 < settingsSelected.Length; menuBeginGroup += 2)
                                        {
                                            int
                                                itemContext = settingsSelected[menuBeginGroup];

                                            int
                                                menuClear = settingsSelected[menuBeginGroup + 1];

                                            // A position may equal RegisterPackage.Length because
                                            // the copy holds one more glyph than that; any other
                                            // out-of-range position is skipped.
                                            if (itemContext < 0 || itemContext > item.RegisterPackage.Length)
                                            {
                                                continue;
                                            }

                                            int
                                                itemSource = sequenceGlyphs[itemContext];

                                            itemSource = (ushort)(SplitConnection.FindCondition.AllocateTeltanex[menuClear] as WindowAttribute).PublishOptions(itemSource);

                                            sequenceGlyphs[itemContext] = (ushort)itemSource;
                                        }

                                        toolCMD.AddRange(sequenceGlyphs);

                                        pathRelative = true;

                                        // Advances past the following glyphs of the run, and the
                                        // loop increment then moves beyond its last glyph. With
                                        // i=2 and a length of 2, i becomes 4 and scanning resumes
                                        // at 5.
                                        i += item.RegisterPackage.Length;

                                        // Only the first matching rule in the set is applied.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (!pathRelative)
                {
                    toolCMD.Add(wrapper[i]);
                }
            }

            return toolCMD.ToArray();
        }

        internal override bool TestSelection(int wrapper)
        {

            // Delegates to the resolver read from the first offset, which must have been present.
            return currentFont.TestSelection(wrapper);

        }

        public override string ToString()
        {
            return BookmarkList.ProcessBookmark(130883);
        }
    }
}
