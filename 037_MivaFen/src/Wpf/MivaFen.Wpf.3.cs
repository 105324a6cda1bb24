/*
 * Adds shaping behaviour through two Plugin subclasses, along with constant sets and static
 * ligature tables. ActionAttribute registers its ordered ViewLayout steps in RebuildMenu. It
 * blocks or special-cases certain glyph values before handing decomposition and composition to
 * PaneTree. Its GenerateCommand splits one SolutionInvoker.FormatGroup value per buffer entry into
 * two byte fields; the static predicates read the low-byte field and the comparer reads the
 * high-byte field. DirectoryDictionary composes pairs first through PaneTree and then through its
 * own code-point table, and its DeletePane swaps the last two entries of the first three-entry run
 * whose classes match. ComponentSet passes a buffer to a cached or newly obtained AspectToken, and
 * EmulatorStream holds ligature tables keyed by first glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Plugin that configures inherited flags, registers an ordered list of ViewLayout steps,
    /// overrides decomposition and composition for a few glyph values, and classifies buffer
    /// entries so the static predicates below can test them.
    /// </summary>
    internal class ActionAttribute : Plugin
    {
        /// <summary>
        /// Indices 0 to 17. Three of them (syncObjectHandle, parentContainer, parentQuery) are
        /// passed to CommandSet.ShowCondition in ExtractDisk, so changing their values changes that
        /// mask.
        /// </summary>
        internal const int lineCollection = 0;
        internal const int propStoreAvailable = 1;
        internal const int fontHandle = 2;
        internal const int nextVariable = 3;
        internal const int rootManager = 4;
        internal const int versionList = 5;
        internal const int namesPosition = 6;
        internal const int nextColor = 7;
        internal const int childNames = 8;
        internal const int nextKeywords = 9;
        internal const int syncObjectHandle = 10;
        internal const int containerID = 11;
        internal const int wrapperInitialized = 12;
        internal const int dataLength = 13;
        internal const int dataAvailable = 14;
        internal const int parentContainer = 15;
        internal const int parentQuery = 16;
        internal const int rootQuery = 17;
        /// <summary>
        /// url has the same value as containerID (11), so code comparing against one of them also
        /// matches the other.
        /// </summary>
        internal const int url = 11;

        /// <summary>
        /// Sets inherited Plugin fields. pathHeader and managerInitialized take values from
        /// VectorOptions and ResourceProvider rather than booleans.
        /// </summary>
        internal ActionAttribute()
        {
            lockMap = true;
            generatorDisposed = true;
            nextPath = true;
            addressInstance = true;
            filterMap = false;
            nextReason = true;
            nextHandler = true;
            keywordsList = false;
            currentNames = true;
            pathHeader = VectorOptions.firstWindow;
            managerInitialized = ResourceProvider.logPosition;
        }

        /// <summary>
        /// Seventeen steps, each a value built by PathCollection.ShowCondition from four characters
        /// plus a ViewSet flag combination. Order matters: RebuildMenu treats indices 0 to 10 and
        /// 11 to 16 as two groups, so inserting or removing an entry before index 11 moves an entry
        /// across that boundary. Some entries omit ViewSet.managerInitialized; the rest carry all
        /// four flags.
        /// </summary>
        internal static ViewLayout[] messagePosition = new ViewLayout[]
		{
			new ViewLayout(PathCollection.ShowCondition('n', 'u', 'k', 't'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('a', 'k', 'h', 'n'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('r', 'p', 'h', 'f'), ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('r', 'k', 'r', 'f'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('p', 'r', 'e', 'f'), ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('b', 'l', 'w', 'f'), ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('a', 'b', 'v', 'f'), ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('h', 'a', 'l', 'f'), ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('p', 's', 't', 'f'), ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('v', 'a', 't', 'u'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('c', 'j', 'c', 't'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('i', 'n', 'i', 't'), ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('p', 'r', 'e', 's'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('a', 'b', 'v', 's'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('b', 'l', 'w', 's'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('p', 's', 't', 's'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler),
			new ViewLayout(PathCollection.ShowCondition('h', 'a', 'l', 'n'), ViewSet.managerInitialized | ViewSet.firstWindow | ViewSet.lockMap | ViewSet.nextHandler)
		};
        /// <summary>
        /// Registers steps on plan.PrintDisk in a fixed order. First a PaneInvoker group and two
        /// single ClearDisk steps, then a DomainFactory group holding messagePosition[0..10], then
        /// a QueueStream group holding messagePosition[11..]. Every step is passed 1U.
        /// </summary>
        internal override void RebuildMenu(ActionDictionary plan)
        {
            plan.PrintDisk.UncheckGroup(new PaneInvoker());
            plan.PrintDisk.ClearDisk(PathCollection.ShowCondition('l', 'o', 'c', 'l'), ViewSet.nextHandler, 1U);
            plan.PrintDisk.ClearDisk(PathCollection.ShowCondition('c', 'c', 'm', 'p'), ViewSet.nextHandler, 1U);

            // featureIndex is declared outside both loops so the second loop resumes where the
            // first stopped, at 11.
            int featureIndex = 0;
            plan.PrintDisk.UncheckGroup(new DomainFactory());
            // The bound 11 is hard-coded and must match the split point in messagePosition. A
            // table shorter than 11 entries would throw IndexOutOfRangeException here.
            for (; featureIndex < 11; featureIndex++)
            {
                plan.PrintDisk.ListCondition(messagePosition[featureIndex].SortAddin, messagePosition[featureIndex].CopyAddin, 1U);
                // In the first group, every step is followed by UncheckGroup(null). The second
                // group below registers its steps back to back with no such call.
                plan.PrintDisk.UncheckGroup(null);
            }

            plan.PrintDisk.UncheckGroup(new QueueStream());
            // Runs from 11 to the end of the table. If the table had exactly 11 entries, this loop
            // would add nothing after the QueueStream group.
            for (; featureIndex < messagePosition.Length; featureIndex++)
            {
                plan.PrintDisk.ListCondition(messagePosition[featureIndex].SortAddin, messagePosition[featureIndex].CopyAddin, 1U);
            }
        }

        /// <summary>
        /// Registers one UpdateWindow step and then a Plugin.PackageDesigner group, in that order.
        /// </summary>
        internal override void ConnectMemory(ActionDictionary plan)
        {
            plan.PrintDisk.UpdateWindow(PathCollection.ShowCondition('l', 'i', 'g', 'a'));
            plan.PrintDisk.UncheckGroup(new Plugin.PackageDesigner());
        }

        /// <summary>
        /// Returns a new DirectoryProvider bound to the given context on every call; nothing is
        /// cached here.
        /// </summary>
        internal override object CleanWindow(ProcessType context)
        {
            return new DirectoryProvider(context);
        }

        /// <summary>
        /// Delegates to the inherited ListMenu with the same context, buffer and font, after the
        /// ViewAspect property has been accessed.
        /// </summary>
        internal override void ExitComponent(ProcessType context, BuilderStream buffer, OtfFont font)
        {
            _ = context.ViewAspect;

            ListMenu(context, buffer, font);
        }
        /// <summary>
        /// Decides whether a glyph is split into two parts. It returns false for four fixed values
        /// and otherwise returns whatever PaneTree.UpdateWindow reports and writes.
        /// </summary>
        internal override bool RebuildTextFile(BuilderEditor context, int glyph, out int first, out int second)
        {
            // Both outputs are zeroed first, so a false return from the switch leaves first =
            // second = 0.
            first = second = 0;
            switch (glyph)
            {
                // These four values are written in decimal, unlike the hex values elsewhere. Any
                // glyph listed here is never passed to PaneTree.UpdateWindow.
                case 2353:
                case 2524:
                case 2525:
                case 2964:
                    return false;
            }

            return PaneTree.UpdateWindow(context, glyph, out first, out second);
        }
        /// <summary>
        /// Composes a pair into one value. The order is: reject when PaneTree.SelectControl(first)
        /// is disabled by DatabaseSettings, then handle one fixed pair locally, and hand every
        /// other pair to PaneTree.UncheckGroup.
        /// </summary>
        internal override bool FindDeployment(BuilderEditor context, int first, int second, out int composed)
        {
            composed = 0;
            // This test runs before the special pair below. A disabled first value therefore
            // returns false with composed = 0, even for 0x9af.
            if (DatabaseSettings.DisablePackage(PaneTree.SelectControl(first))) return false;

            // Only the exact pair (0x9af, 0x9bc) yields 0x09df here. Either value paired with
            // anything else falls through to PaneTree.
            if (first == 0x9af && second == 0x9bc)
            {
                composed = 0x09df;
                return true;
            }

            return PaneTree.UncheckGroup(context, first, second, out composed);
        }
        /// <summary>
        /// Visits only the first buffer.ViewXmlFile entries of PrintDrive, since the array may be
        /// longer than the live glyph count, and classifies each entry in place.
        /// </summary>
        internal override void GenerateCommand(ProcessType context, BuilderStream buffer, OtfFont font)
        {
            int numberOfGlyphs = buffer.ViewXmlFile;
            StreamContext[] elements = buffer.PrintDrive;
            for (int i = 0; i < numberOfGlyphs; i++)
            {
                FindStream(elements[i]);
            }
        }
        /// <summary>
        /// Packs two fields from one FormatGroup result. For example, fCat = 0x0305 gives
        /// BuildResource = 0x05 and FindPage = 0x03. Bits above 15 are lost by the byte cast.
        /// </summary>
        private void FindStream(StreamContext info)
        {
            int fCat = SolutionInvoker.FormatGroup(info.ListCondition);
            info.BuildResource = (byte)(fCat & 0xff);
            info.FindPage = (byte)(fCat >> 8);
        }
        /// <summary>
        /// Returns false whenever info.ListStream() is true. Otherwise it maps BuildResource
        /// through CommandSet.ProcessSelection and reports whether any bit of mask is set.
        /// BuildResource is written by FindStream.
        /// </summary>
        internal static bool ClonePartition(StreamContext info, int mask)
        {
            if (info.ListStream()) return false;
            return (CommandSet.ProcessSelection(info.BuildResource) & mask) != 0;
        }
        /// <summary>
        /// True when the mapped category matches the bit for 5 or the bit for 6.
        /// </summary>
        internal static bool BatchBuild(StreamContext info)
        {
            return ClonePartition(info, CommandSet.ShowCondition(6) | CommandSet.ShowCondition(5));
        }
        /// <summary>
        /// Builds a seven-bit mask from 1, 2, 10 (syncObjectHandle), 11, 15 (parentContainer), 16
        /// (parentQuery) and 18. A match on any one of them returns true.
        /// </summary>
        internal static bool ExtractDisk(StreamContext info)
        {
            return ClonePartition(info, CommandSet.ShowCondition(1) | CommandSet.ShowCondition(18) | CommandSet.ShowCondition(parentContainer) | CommandSet.ShowCondition(parentQuery) | CommandSet.ShowCondition(2) | CommandSet.ShowCondition(syncObjectHandle) | CommandSet.ShowCondition(11));
        }
        /// <summary>
        /// Single-bit test against CommandSet.ShowCondition(4).
        /// </summary>
        internal static bool DetachReference(StreamContext info)
        {
            return ClonePartition(info, CommandSet.ShowCondition(4));
        }
        /// <summary>
        /// Orders entries by the FindPage byte that FindStream stores.
        /// </summary>
        internal class AssistantSite : IComparer<StreamContext>
        {
            /// <summary>
            /// Returns 1 only when x.FindPage is greater. Equal and smaller values both return -1,
            /// so this comparer never reports two entries as equal, even when x and y are the same
            /// object.
            /// </summary>
            public int Compare(StreamContext x, StreamContext y)
            {
                UInt16 xClass = x.FindPage;
                int yClass = y.FindPage;
                if (xClass > yClass) return 1;
                return -1;
            }
        }
    }

    /// <summary>
    /// Plugin whose composition adds a code-point table after PaneTree, and whose DeletePane
    /// reorders one three-entry pattern.
    /// </summary>
    internal class DirectoryDictionary : Plugin
    {
        /// <summary>
        /// Sets inherited Plugin fields; only nextHandler and keywordsList are true.
        /// </summary>
        internal DirectoryDictionary()
        {
            lockMap = false;
            generatorDisposed = false;
            nextPath = false;
            addressInstance = false;
            filterMap = false;
            nextReason = false;
            nextHandler = true;
            currentNames = false;
            keywordsList = true;
            pathHeader = VectorOptions.lockMap;
            managerInitialized = ResourceProvider.pathHeader;
        }

 
        /// <summary>
        /// Indexed by first - 0x05d0, so its 27 entries cover exactly 0x05d0 to 0x05ea. A 0 marks a
        /// code point with no combined form; there are five such gaps, at indices 7, 13, 15, 18 and
        /// 21. For example, 0x05d1 maps to index 1, giving 0xfb31.
        /// </summary>
        private static int[] parentWrapper = {
                                 0xfb30, 0xfb31, 0xfb32, 0xfb33, 0xfb34, 0xfb35, 0xfb36, 0,
                                 0xfb38, 0xfb39, 0xfb3a, 0xfb3b, 0xfb3c, 0, 0xfb3e, 0,
                                 0xfb40, 0xfb41, 0, 0xfb43, 0xfb44, 0, 0xfb46, 0xfb47,
                                 0xfb48, 0xfb49, 0xfb4a
                           };

        /// <summary>
        /// Tries PaneTree.UncheckGroup first. The local table is consulted only when that fails and
        /// context.ProcessAssistant.ChangeVector is false. If no case below matches, result stays
        /// false and composed keeps whatever PaneTree wrote.
        /// </summary>
        internal override bool FindDeployment(BuilderEditor context, int first, int second, out int composed)
        {
            bool result = PaneTree.UncheckGroup(context, first, second, out composed);
            if (!result)
            {
                // When ChangeVector is true, none of the local compositions apply, and only
                // PaneTree's answer is returned.
                if (!context.ProcessAssistant.ChangeVector)
                {
                    switch (second)
                    {
                        case 0x05b4: // HIRIQ
                            if (first == 0x05d9)
                            {
                                composed = 0xfb1d;
                                result = true;
                            }
                            break;

                        case 0x05b7: // PATAH
                            if (first == 0x05f2)
                            {
                                composed = 0xfb1f;
                                result = true;
                            }
                            else if (first == 0x05d0)
                            {
                                composed = 0xfb2e;
                                result = true;
                            }
                            break;

                        case 0x05b8: // QAMATS
                            if (first == 0x05d0)
                            {
                                composed = 0xfb2f;
                                result = true;
                            }
                            break;

                        case 0x05b9: // HOLAM
                            if (first == 0x05d5)
                            {
                                composed = 0xfb4b;
                                result = true;
                            }
                            break;

                        case 0x05bc: // DAGESH
                            // The range check keeps the parentWrapper index within 0 to 26.
                            if (first >= 0x05d0 && first <= 0x05ea)
                            {
                                composed = parentWrapper[first - 0x05d0];
                                // A gap in the table yields composed = 0 and result = false. For
                                // example, 0x05d7 gives index 7, which holds 0.
                                result = composed != 0;
                            }
                            else if (first == 0xfb2a)
                            {
                                composed = 0xfb2c;
                                result = true;
                            }
                            else if (first == 0xfb2b)
                            {
                                composed = 0xfb2d;
                                result = true;
                            }
                            break;

                        case 0x05bf: // RAFE
                            if (first == 0x05d1)
                            {
                                composed = 0xfb4c;
                                result = true;
                            }
                            else if (first == 0x05db)
                            {
                                composed = 0xfb4d;
                                result = true;
                            }
                            else if (first == 0x05e4)
                            {
                                composed = 0xfb4e;
                                result = true;
                            }
                            break;

                        // Either order of marks reaches the same value when composition is applied
                        // to its own output. Through this case, 0x05e9 gives 0xfb2a, and DAGESH on
                        // 0xfb2a then gives 0xfb2c. Through DAGESH first, 0x05e9 gives index 25
                        // and 0xfb49, and this case then maps 0xfb49 to 0xfb2c.
                        case 0x05c1: // SHIN DOT
                            if (first == 0x05e9)
                            {
                                composed = 0xfb2a;
                                result = true;
                            }
                            else if (first == 0xfb49)
                            {
                                composed = 0xfb2c;
                                result = true;
                            }
                            break;

                        // Mirrors the SHIN DOT case. 0x05e9 gives 0xfb2b, and 0xfb49 gives 0xfb2d,
                        // which is the value DAGESH produces from 0xfb2b.
                        case 0x05c2: // SIN DOT
                            if (first == 0x05e9)
                            {
                                composed = 0xfb2b;
                                result = true;
                            }
                            else if (first == 0xfb49)
                            {
                                composed = 0xfb2d;
                                result = true;
                            }
                            break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Slides a three-entry window over [start, end) and compares the RebuildTeltanex values of
        /// each entry. Ranges shorter than three entries are never examined.
        /// </summary>
        internal override void DeletePane(ProcessType context, BuilderStream buffer, int start, int end)
        {
            StreamContext[] elements = buffer.PrintDrive;
            // i is the last entry of the window, so the window is i-2, i-1, i.
            for (int i = start + 2; i < end; i++)
            {
                int iClass0 = elements[i - 2].RebuildTeltanex();
                int iClass1 = elements[i - 1].RebuildTeltanex();
                int iClass2 = elements[i].RebuildTeltanex();
                // The pattern requires the first class to be 20 or 21, the second 22 or 23, and
                // the third 25 or 220, all three at once.
                if (iClass0 == 20 || iClass0 == 21)
                {
                    if (iClass1 == 22 || iClass1 == 23)
                    {
                        if (iClass2 == 25 || iClass2 == 220)
                        {
                            // GenerateIcon is called for the span i-1 to i+1 before the two
                            // entries swap places, so it sees the original order.
                            buffer.GenerateIcon(i - 1, i + 1);
                            StreamContext tempData = elements[i];
                            elements[i] = elements[i - 1];
                            elements[i - 1] = tempData;
                            // Returns after the first match. Later occurrences in the same range
                            // are left unchanged.
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Named indices 0 to 9. addressInstance and filterMap share the value 7, so a comparison
    /// cannot tell them apart.
    /// </summary>
    internal class TeltanexAttribute
    {
        internal const int logPosition = 0;
        internal const int managerInitialized = 1;
        internal const int pathHeader = 2;
        internal const int firstWindow = 3;
        internal const int lockMap = 4;
        internal const int generatorDisposed = 5;
        internal const int nextPath = 6;
        internal const int addressInstance = 7;
        internal const int filterMap = 7;
        internal const int nextReason = 8;
        internal const int nextHandler = 9;
    }


    /// <summary>
    /// Hands the buffer to an AspectToken, taking it from the current FormEditor or asking
    /// AspectToken.SelectControl for one.
    /// </summary>
    internal class ComponentSet : TreeNodeProvider
    {
        /// <summary>
        /// context.ViewAspect must be a FormEditor, or the cast throws InvalidCastException. It
        /// returns false when page.ShowCondition is false or no AspectToken can be found. It
        /// returns true only after ClearDisk has run.
        /// </summary>
        public bool SortAddin(ProcessType context, OtfFont font, BuilderStream buffer)
        {
            FormEditor page = (FormEditor)context.ViewAspect;
            if (!page.ShowCondition) return false;
            bool b = true;
            AspectToken cache = null;
            // b is cleared at the top of the body and never set again, so this loop body runs
            // exactly once.
            while (b)
            {
                b = false;
                cache = page.ProcessAssistant;
                if (cache == null)
                {
                    // Falls back to SelectControl only when the page has no ProcessAssistant. The
                    // token found this way is used for this call but is not assigned back to the
                    // page here.
                    cache = AspectToken.SelectControl(context, font);
                    if (cache == null) return false;
                }
            }
            cache.ClearDisk(font, buffer);
            return true;
        }
    }
    /// <summary>
    /// Named indices 0 to 8. firstWindow and lockMap share the value 3.
    /// </summary>
    internal class PaneSerializer
    {
        internal const int logPosition = 0;
        internal const int managerInitialized = 1;
        internal const int pathHeader = 2;
        internal const int firstWindow = 3;
        internal const int lockMap = 3;
        internal const int generatorDisposed = 4;
        internal const int nextPath = 5;
        internal const int addressInstance = 6;
        internal const int filterMap = 7;
        internal const int nextReason = 8;
    }

    /// <summary>
    /// Static ligature tables. Each PageResolver holds a first glyph and its candidate entries, and
    /// each ActivityInvoker holds the glyphs that must follow plus the resulting ligature value.
    /// </summary>
    internal class EmulatorStream
    {
        /// <summary>
        /// Two-glyph ligatures, one following glyph per entry. Each resolver starts with a
        /// different first glyph.
        /// </summary>
        internal static PageResolver[] logPosition = {
                                new PageResolver(0xfe91, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee2}, 0xfc08),
                                                                new ActivityInvoker(new int[]{0xfee4}, 0xfc9f),
                                                                new ActivityInvoker(new int[]{0xfea0}, 0xfc9c),
                                                                new ActivityInvoker(new int[]{0xfea4}, 0xfc9d),
                                                                new ActivityInvoker(new int[]{0xfea8}, 0xfc9e),
                                    }
                                    ),
                                new PageResolver(0xfe92, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfeae}, 0xfc6a),
                                                                new ActivityInvoker(new int[]{0xfee6}, 0xfc6d),
                                                                new ActivityInvoker(new int[]{0xfef2}, 0xfc6f),
                                    }
                                    ),
                                new PageResolver(0xfe97, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee2}, 0xfc0e),
                                                                new ActivityInvoker(new int[]{0xfee4}, 0xfca4),
                                                                new ActivityInvoker(new int[]{0xfea0}, 0xfca1),
                                                                new ActivityInvoker(new int[]{0xfea4}, 0xfca2),
                                                                new ActivityInvoker(new int[]{0xfea8}, 0xfca3),
                                    }
                                    ),
                                new PageResolver(0xfe98, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfeae}, 0xfc70),
                                                                new ActivityInvoker(new int[]{0xfee6}, 0xfc73),
                                                                new ActivityInvoker(new int[]{0xfef2}, 0xfc75),
                                    }
                                    ),
                                new PageResolver(0xfe9b, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee2}, 0xfc12),
                                    }
                                    ),
                                new PageResolver(0xfe9f, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee4}, 0xfca8),
                                    }
                                    ),
                                new PageResolver(0xfea3, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee4}, 0xfcaa),
                                    }
                                    ),
                                new PageResolver(0xfea7, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee4}, 0xfcac),
                                    }
                                    ),
                                new PageResolver(0xfeb3, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee4}, 0xfcb0),
                                    }
                                    ),
                                new PageResolver(0xfeb7, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfee4}, 0xfd30),
                                    }
                                    ),
                                new PageResolver(0xfed3, new ActivityInvoker[]{new ActivityInvoker(new int[]{0xfef2}, 0xfc32),
                                    }
                                    ),
			                    new PageResolver(0xfedf, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfe9e }, 0xfc3f),
                                                                new ActivityInvoker(new int[]{ 0xfea0 }, 0xfcc9),
                                                                new ActivityInvoker(new int[]{ 0xfea2 }, 0xfc40),
                                                                new ActivityInvoker(new int[]{ 0xfea4 }, 0xfcca),
                                                                new ActivityInvoker(new int[]{ 0xfea6 }, 0xfc41),
                                                                new ActivityInvoker(new int[]{ 0xfea8 }, 0xfccb),
                                                                new ActivityInvoker(new int[]{ 0xfee2 }, 0xfc42),
                                                                new ActivityInvoker(new int[]{ 0xfee4 }, 0xfccc),
                                                                new ActivityInvoker(new int[]{ 0xfef2 }, 0xfc44),
                                                                new ActivityInvoker(new int[]{ 0xfeec }, 0xfccd),
                                                                new ActivityInvoker(new int[]{ 0xfe82 }, 0xfef5),
                                                                new ActivityInvoker(new int[]{ 0xfe84 }, 0xfef7),
                                                                new ActivityInvoker(new int[]{ 0xfe88 }, 0xfef9),
                                                                new ActivityInvoker(new int[]{ 0xfe8e }, 0xfefb),
                                    }
                                    ),
			                    new PageResolver(0xfee0, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfef0 }, 0xfc86),
                                                                new ActivityInvoker(new int[]{ 0xfe82 }, 0xfef6),
                                                                new ActivityInvoker(new int[]{ 0xfe84 }, 0xfef8),
                                                                new ActivityInvoker(new int[]{ 0xfe88 }, 0xfefa),
                                                                new ActivityInvoker(new int[]{ 0xfe8e }, 0xfefc),
                                    }
                                    ),
			                    new PageResolver(0xfee3, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfea0 }, 0xfcce),
                                                                new ActivityInvoker(new int[]{ 0xfea4 }, 0xfccf),
                                                                new ActivityInvoker(new int[]{ 0xfea8 }, 0xfcd0),
                                                                new ActivityInvoker(new int[]{ 0xfee4 }, 0xfcd1),
                                    }
                                    ),
			                    new PageResolver(0xfee7, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfee2 }, 0xfc4e),
                                                                new ActivityInvoker(new int[]{ 0xfee4 }, 0xfcd5),
                                                                new ActivityInvoker(new int[]{ 0xfea0 }, 0xfcd2),
                                                                new ActivityInvoker(new int[]{ 0xfea4 }, 0xfcd3),
                                    }
                                    ),
			                    new PageResolver(0xfee8, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfef2 }, 0xfc8f),
                                    }
                                    ),
			                    new PageResolver(0xfef3, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfea0 }, 0xfcda),
                                                                new ActivityInvoker(new int[]{ 0xfea4 }, 0xfcdb),
                                                                new ActivityInvoker(new int[]{ 0xfea8 }, 0xfcdc),
                                                                new ActivityInvoker(new int[]{ 0xfee4 }, 0xfcdd),
                                    }
                                    ),
			                    new PageResolver(0xfef4, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfeae }, 0xfc91),
                                                                new ActivityInvoker(new int[]{ 0xfee6 }, 0xfc94)
                                    }
                                    ),
		                    };

        /// <summary>
        /// A single resolver keyed on 0x651, with five one-glyph followers that each give a
        /// different result.
        /// </summary>
        internal static PageResolver[] managerInitialized = {
			                    new PageResolver(0x651, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0x64c }, 0xfc5e),
                                                                new ActivityInvoker(new int[]{ 0x64e }, 0xfc60),
                                                                new ActivityInvoker(new int[]{ 0x64f }, 0xfc61),
                                                                new ActivityInvoker(new int[]{ 0x650 }, 0xfc62),
                                                                new ActivityInvoker(new int[]{ 0x64b }, 0xf2ee),
                                    }
                                    ),
		                    };
        /// <summary>
        /// Three-glyph entries: 0xfedf followed by two components. The entries beginning 0xfee4
        /// overlap the two-glyph pair 0xfedf, 0xfee4 in logPosition, so a caller consulting both
        /// tables must choose which is tried first.
        /// </summary>
        internal static PageResolver[] pathHeader = {
			                    new PageResolver(0xfedf, new ActivityInvoker[]{new ActivityInvoker(new int[]{ 0xfee4, 0xfea4 }, 0xfd88),
                                                                new ActivityInvoker(new int[]{ 0xfee0, 0xfeea }, 0xf201),
                                                                new ActivityInvoker(new int[]{ 0xfee4, 0xfea0 }, 0xf211),
				    }
		    ),
		    };

        /// <summary>
        /// Immutable pair of the glyphs that follow a PageResolver's first glyph and the ligature
        /// they produce. The components array is stored as given and returned as is, not copied.
        /// </summary>
        internal class ActivityInvoker
        {
            private int[] components;
            private int ligature;
            internal ActivityInvoker(int[] components, int ligature)
            {
                this.components = components;
                this.ligature = ligature;
            }
            internal int[] SortAddin { get { return components; } }
            internal int CopyAddin { get { return ligature; } }

        }
        /// <summary>
        /// Groups every ActivityInvoker that shares one first glyph. The entries array is stored
        /// and returned as is, not copied.
        /// </summary>
        internal class PageResolver
        {
            private int firstGlyph;
            private ActivityInvoker[] entries;
            internal PageResolver(int firstGlyph, ActivityInvoker[] entries)
            {
                this.firstGlyph = firstGlyph;
                this.entries = entries;
            }
            internal int SortAddin { get { return firstGlyph; } }
            internal ActivityInvoker[] CopyAddin { get { return entries; } }

        }
    }
}
