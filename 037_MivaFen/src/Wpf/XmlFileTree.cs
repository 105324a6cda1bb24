/*
 * Builds up to seven lookup records for a font, with the handlers wrapped around them, and then
 * runs those handlers over a ToolbarResolver. Build calls ExitView, which asks the template for
 * each tag in firstId. For each tag found, ExitView makes a RegistryList with ToggleStore and
 * wraps it through LineInvoker.AddDatabase. Successful entries are packed at the front of three
 * parallel arrays and counted in valuesEnabled. Slots 0 to 3 come from value pairs in
 * VectorLoader, and slots 4 to 6 come from DatabaseDesigner's tables. ListCondition later walks
 * those entries and hands each one to Component.SortBuilder.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Types;

namespace MivaFen.Wpf
{
    internal class XmlFileTree
    {
        /// <summary>
        /// All three arrays have one slot per tag, so ExitView can never index past them.
        /// </summary>
        internal XmlFileTree()
        {
            valuesEnabled = 0;
            optionsCollection = new int[firstId.Length];
            currentMessage = new RegistryList[firstId.Length];
            currentLog = new StubTree[firstId.Length];
        }

        /// <summary>
        /// Seven tags, each built from four bytes. The last three use the same arguments, so slots
        /// 4, 5 and 6 store the same lookup value, each with a different builder.
        /// </summary>
        private static uint[] firstId = {EditorStack.ChangeGroup(105, 110, 105, 116),
                                         EditorStack.ChangeGroup(109, 101, 100, 105),
                                         EditorStack.ChangeGroup(102, 105, 110, 97),
                                               EditorStack.ChangeGroup(105, 115, 111, 108),
                                               EditorStack.ChangeGroup(114, 108, 105, 103),
                                               EditorStack.ChangeGroup(114, 108, 105, 103),
                                               EditorStack.ChangeGroup(114, 108, 105, 103)};

        /// <summary>
        /// Number of packed entries; only indices below this count hold a built RegistryList.
        /// </summary>
        private int valuesEnabled;

        private int[] optionsCollection;

        private RegistryList[] currentMessage;

        private StubTree[] currentLog;

        internal int ChangeGroup { get { return valuesEnabled; } set { valuesEnabled = value; } }

        internal int[] CloneXmlFile { get { return optionsCollection; } }

        internal RegistryList[] HideActivity { get { return currentMessage; } }

        internal StubTree[] BatchBuildForm { get { return currentLog; } }

        /// <summary>
        /// Returns the tree as soon as ExitView or SelectGroup fills it. SelectGroup returns false,
        /// so a font with no usable tag yields null.
        /// </summary>
        internal static XmlFileTree Build(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection)
        {
            XmlFileTree currentMessage = new XmlFileTree();

            if (currentMessage.ExitView(valuesEnabled, optionsCollection))
            {
                return currentMessage;
            }

            if (currentMessage.SelectGroup(valuesEnabled, optionsCollection))
            {
                return currentMessage;
            }

            return null;
        }

        private bool ExitView(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection)
        {
            LineInvoker currentMessage = new LineInvoker(optionsCollection.ListDevice);

            int currentLog = 0;
            // i selects the tag and the builder, while currentLog is the next packed slot, so tags
            // that are absent or build nothing leave no gap. For example, if only tags 1 and 5
            // succeed, they land in slots 0 and 1 and the count is 2.
            for (int i = 0; i < firstId.Length; i++)
            {
                // Written before the checks, so a value whose build fails is overwritten by the
                // next tag tried. Such a value can remain at the final count, where ListCondition
                // skips it because the matching RegistryList slot is null.
                this.optionsCollection[currentLog] = valuesEnabled.FreeMemory.OrderTreeNode((BuilderEventArgs)firstId[i]);

                if (this.optionsCollection[currentLog] != 0)
                {
                    this.currentMessage[currentLog] = ToggleStore(valuesEnabled, optionsCollection, i);

                    if (this.currentMessage[currentLog] != null)
                    {
                        this.currentLog[currentLog] = currentMessage.AddDatabase(this.currentMessage[currentLog]);
                        currentLog++;
                    }
                }
            }

            this.valuesEnabled = currentLog;

            return currentLog > 0;
        }

        private bool SelectGroup(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection)
        {
            return false;
        }

        private RegistryList ToggleStore(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection, int currentMessage)
        {
            // Indices below 4 select a column of VectorLoader.currentMessage; 4, 5 and 6 select a
            // DatabaseDesigner table; any other index gives null.
            if (currentMessage < 4)
            {
                return OrderTreeNode(valuesEnabled, optionsCollection, currentMessage);
            }
            else
            {
                switch (currentMessage)
                {
                    case 4:

                        return OpenAspect(valuesEnabled, optionsCollection, DatabaseDesigner.currentMessage, 8);

                    case 5:

                        return OpenAspect(valuesEnabled, optionsCollection, DatabaseDesigner.valuesEnabled, 8);

                    case 6:

                        return OpenAspect(valuesEnabled, optionsCollection, DatabaseDesigner.optionsCollection, 0);

                    default:
                        return null;
                }
            }
        }

        private RegistryList OrderTreeNode(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection, int currentMessage)
        {
            // 0x06D4 - 0x0621 = 179, so there is one slot per value in the loop range and the
            // counter cannot overrun.
            int[] currentLog = new int[179];
            int[] currentIndex = new int[179];

            int type = 0;

            int i, j, k, l;
            for (i = 0x0621; i < 0x06D4; i++)
            {
                j = VectorLoader.currentMessage[i - 0x0621][currentMessage];

                k = optionsCollection.JoinDatabase(i, null);
                l = optionsCollection.JoinDatabase(j, null);

                // A pair is kept only when the partner value is nonzero, both values map to
                // glyphs, the two glyphs differ and both fit in 16 bits.
                if (j != 0 && k != -1 && l != -1 && k != l && k <= 65535 && l <= 65535)
                {
                    currentLog[type] = k;
                    currentIndex[type] = l;

                    type++;
                }
            }

            if (type == 0)
            {
                return null;
            }

            // The partner array keeps its full length of 179; only its first 'type' entries line
            // up with the PathList built from the same count. For example, if three values pass,
            // both arrays use indices 0 to 2.
            IconList currentIconType = new IconList();
            currentIconType.ViewProject = 2;
            currentIconType.DetachMenu = new PathList(currentLog, type);
            currentIconType.SaveStub = currentIndex;

            RegistryList currentMessages = new RegistryList();
            currentMessages.ReduceReference = 1;
            currentMessages.ChangeCondition = new ActivatorScope[1];
            currentMessages.ChangeCondition[0] = currentIconType;
            return currentMessages;
        }

        private RegistryList OpenAspect(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection, DatabaseDesigner.AspectDictionary[] currentMessage, int currentLog)
        {
            int[] currentIndex = new int[currentMessage.Length];
            int[] type = new int[currentMessage.Length];
            int num = 0;

            // Scratch buffer sized from the first entry of the first row. The table must therefore
            // be nonempty, and no entry may have more following values than that first entry.
            int[] q = new int[currentMessage[0].ExtractIcon[0].SearchTextFile.Length];
            int i1 = 0;

            int i, j, k;

            // Rows whose first value has no glyph are skipped. type records which row each packed
            // coverage glyph came from.
            for (i = 0; i < currentIndex.Length; i++)
            {
                j = currentMessage[i].SearchTextFile;

                k = optionsCollection.JoinDatabase(j, null);

                if (k != -1)
                {
                    currentIndex[num] = k;
                    type[num] = i;

                    num++;
                }
            }

            ContextSet currentMessages = new ContextSet();
            currentMessages.DetachMenu = new PathList(currentIndex, num);

            List<FileSerializer[]> q1 = new List<FileSerializer[]>();
            for (int s = 0; s < num; s++)
            {
                DatabaseDesigner.AspectDictionary t = currentMessage[type[s]];

                List<FileSerializer> u = new List<FileSerializer>();

                for (int z = 0; z < t.ExtractIcon.Length; z++)
                {
                    FileSerializer size = new FileSerializer();
                    int y = t.ExtractIcon[z].ExtractIcon;

                    int j1= optionsCollection.JoinDatabase(y, null);

                    if (j1!= -1)
                    {
                        size.GenerateContext = j1;

                        int[] l1= t.ExtractIcon[z].SearchTextFile;

                        bool flag5 = true;
                        // i1 restarts for every entry, so q is reused across entries.
                        i1 = 0;
                        for (int m1 = 0; m1 < l1.Length; m1++)
                        {
                            int n1 = t.ExtractIcon[z].SearchTextFile[m1];

                            int o1= optionsCollection.JoinDatabase(n1, null);
                            // A zero following value, or one without a glyph, drops the whole
                            // entry.
                            if (n1 == 0 || o1== -1)
                            {
                                flag5 = false;
                                break;
                            }
                            q[i1++] = o1;
                        }

                        if (flag5)
                        {
                            size.QuoteXmlFile = new int[i1];
                            System.Array.Copy(q, 0, size.QuoteXmlFile, 0, i1);

                            u.Add(size);
                        }
                    }
                }

                // A covered row with no usable entry is passed to CloseNode instead of adding an
                // empty group, so q1 holds only rows that have entries.
                if (u.Count == 0)
                {
                    currentMessages.DetachMenu.CloseNode(currentIndex[s]);
                }
                else
                {
                    q1.Add(u.ToArray());
                }
            }

            // Returns null when no row kept an entry, which makes ExitView skip this tag.
            if (q1.Count == 0)
            {
                return null;
            }

            currentMessages.ShowTeltanex = q1.ToArray();

            RegistryList currentMessage1 = new RegistryList();
            // Marked 4 here, while the pair builder marks its record 1.
            currentMessage1.ReduceReference = 4;
            currentMessage1.ChangeCondition = new ActivatorScope[1];
            currentMessage1.ChangeCondition[0] = currentMessages;
            return currentMessage1;
        }

        internal void ListCondition(MivaFen.Graphics.Fonts.Otf.OtfFont valuesEnabled, ToolbarResolver optionsCollection)
        {
            LineInvoker currentMessage = new LineInvoker(valuesEnabled.ListDevice);

            // A single StubCollection is reused for all entries; SearchTemplate points it at each
            // tag's lookup value before that entry's handler runs.
            StubCollection currentLog = new StubCollection(0, valuesEnabled, optionsCollection, null);

            for (int i = 0; i < this.currentMessage.Length; i++)
            {
                if (this.currentMessage[i] != null)
                {
                    currentLog.SearchTemplate(this.optionsCollection[i], true);

                    if (this.currentLog[i] != null)
                    {
                        // Entries run in packed order, which follows the order of firstId.
                        bool q1 = Component.SortBuilder(currentLog, currentMessage, this.currentLog[i]);
                    }
                }
            }
        }
    }
}
