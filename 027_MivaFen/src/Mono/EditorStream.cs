/*
 * Parses a rule in which each glyph position has its own resolver, then rewrites glyph runs that
 * match every position in order. Parsing reads a leading value, a resolver count, an action count,
 * the resolver offsets and the action pairs. It then follows each nonzero offset from the table
 * start. SearchComponent scans the input. Wherever the run starting at a glyph is accepted by all
 * resolvers, it emits the glyphs named by the action pairs, each mapped through a lookup found by
 * index. Glyphs outside any match pass through unchanged.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Mono
{
    internal class EditorStream : ViewSettings
    {
        private ConditionResolver[] sessionList;
        private int[] optionsCollection;

        internal EditorStream()
        {

        }

        internal ConditionResolver[] ConnectBookmark
        {
            get
            {
                return sessionList;
            }
        }

        internal int[] InsertActivity
        {
            get
            {
                return optionsCollection;
            }
        }

        internal static EditorStream HideConnection(Stream wrapper)
        {
            // The resolver offsets read below are measured from this start position.
            long
                pathSource = wrapper.Position;

            EditorStream
                passiveList = new EditorStream();

            passiveList.dataCache = OtfTable.AddContext(wrapper, ref passiveList.isValid);

            ushort
                pathPoints = OtfTable.AddContext(wrapper, ref passiveList.isValid);

            ushort
                groupIndex = OtfTable.AddContext(wrapper, ref passiveList.isValid);

            ushort[]
                ruleKey = new ushort[pathPoints];

            OtfTable.SaveTemplate(wrapper, ruleKey, ref passiveList.isValid);

            passiveList.sessionList = new ConditionResolver[pathPoints];

            // Each action is a pair of position and lookup index, so the array holds twice the
            // action count.
            passiveList.optionsCollection = new int[groupIndex * 2];

            OtfTable.SaveTemplate(wrapper, passiveList.optionsCollection, ref passiveList.isValid);

            for (int i = 0; i < ruleKey.Length; i++)
            {
                // A zero offset leaves that resolver slot null, which SearchComponent treats as a
                // failed match.
                if (ruleKey[i] > 0)
                {
                    long
                        snapshotMessage = wrapper.Seek(pathSource + ruleKey[i], SeekOrigin.Begin);

                    passiveList.sessionList[i] = ConditionResolver.RebuildGroup(wrapper);
                }
            }

            return passiveList;
        }

        internal override bool TestSelection(int wrapper)
        {

            // Only the first resolver decides here, so at least one must have been read.
            return sessionList[0].TestSelection(wrapper);

        }

        internal override ushort[] SearchComponent(params ushort[] wrapper)
        {
            List<ushort>
                groupMsg = new List<ushort>(wrapper.Length);

            for (int i = 0; i < wrapper.Length; i++)
            {
                bool
                    menuAddInstruction = false;

                int
                    sessionCollection = 0;

                // Counts how many consecutive glyphs from i are accepted by their resolver. It
                // stops at the first null slot, at a miss (-1), or at the end of input.
                for (int j = i; j < wrapper.Length && sessionCollection < sessionList.Length; j++, sessionCollection++)
                {
                    if (sessionList[sessionCollection] == null || sessionList[sessionCollection].BuildReference(wrapper[j]) == -1)
                    {
                        break;
                    }
                }

                // The actions apply only when every resolver matched. With three resolvers and
                // input [a,b,c,d], a match at i=0 emits the action outputs and sets i to 2, so the
                // loop increment resumes at d.
                if (sessionList.Length > 0 && sessionCollection == sessionList.Length)
                {
                    sessionCollection = 0;

                    for (; sessionCollection < optionsCollection.Length; sessionCollection += 2)
                    {
                        int
                            itemContext = optionsCollection[sessionCollection];

                        int
                            menuClear = optionsCollection[sessionCollection + 1];

                        // Action positions outside the matched run are skipped.
                        if (itemContext < 0 || itemContext >= sessionList.Length)
                        {
                            continue;
                        }

                        int
                            itemSource = wrapper[i + itemContext];

                        // The lookup is taken by index from
                        // SplitConnection.FindCondition.AllocateTeltanex and cast to
                        // WindowAttribute, and the glyph is replaced by its mapped value.
                        itemSource = (ushort)(SplitConnection.FindCondition.AllocateTeltanex[menuClear] as WindowAttribute).PublishOptions(itemSource);

                        // Only glyphs named by actions are emitted, so matched glyphs without an
                        // action are left out of the output.
                        groupMsg.Add((ushort)itemSource);
                    }

                    menuAddInstruction = true;

                    i = i + sessionList.Length - 1;
                }

                if (!menuAddInstruction)
                {
                    groupMsg.Add(wrapper[i]);
                }
            }

            return groupMsg.ToArray();
        }

        public override string ToString()
        {
            return BookmarkList.ProcessBookmark(131152);
        }
    }
}
