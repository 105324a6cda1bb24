/*
 * Stores lookup data in two slots, indexed 0 and 1. The first part is a PackageInfo list keyed by
 * BookmarkHelper, which must be sorted for its binary searches. The second part gives each slot a
 * flat list of BookmarkEventArgs that TeltanexScope end offsets split into ranges. The lookup
 * methods search with one reused probe and return defaults for absent keys. TestPath walks one
 * slot range by range: it configures a StubSerializer for each entry, runs FindVector on it, and
 * applies the range's MemoryTable if there is one. EditStub and LoadAssembly pick the slot through
 * the DialogTree they build.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class MethodSet
    {
        /// <summary>
        /// An entry keyed by fontHeader that also acts as its own comparer. The parameterless
        /// constructor allocates both two-element arrays; the other constructor leaves them null.
        /// </summary>
        internal class PackageInfo : IComparer<PackageInfo>
        {
            internal BookmarkHelper fontHeader;
            internal uint[] reasonPosition;

            internal PackageInfo()
            {
                reasonPosition = new uint[2];
                messageToken = new uint[2];
            }

            internal PackageInfo(BookmarkHelper fontHeader)
            {
                this.fontHeader = fontHeader;
            }

            internal uint[] messageToken;
            internal int outputHeader;
            internal int dataList;
            internal int nodeCollection;
            internal bool variableList;
            internal bool valuesList;
            internal bool childSession;
            internal bool categoryEnabled;
            internal bool colorEnabled;

            public int Compare(PackageInfo x, PackageInfo y)
            {
                // Returns 1, 0 or -1 from BookmarkHelper's comparison operators and ignores every
                // other field.
                if (x.fontHeader >= y.fontHeader)
                {
                    return x.fontHeader > y.fontHeader ? 1 : 0;
                }

                return -1;
            }
        }

        /// <summary>
        /// One entry of a slot's flat list, ordered by its ushort fontHeader. TestPath copies its
        /// fields into the StubSerializer.
        /// </summary>
        internal class BookmarkEventArgs : IComparer<BookmarkEventArgs>
        {
            internal ushort fontHeader;
            internal bool reasonPosition;
            internal bool messageToken;
            internal bool outputHeader;
            internal bool dataList;
            internal int nodeCollection;
            internal BookmarkHelper variableList;

            public int Compare(BookmarkEventArgs x, BookmarkEventArgs y)
            {
                if (x.fontHeader >= y.fontHeader)
                {
                    return x.fontHeader > y.fontHeader ? 1 : 0;
                }

                return -1;
            }
        }

        /// <summary>
        /// Marks a range: fontHeader is the exclusive end offset into the same slot's
        /// nodeCollection, and reasonPosition is an optional MemoryTable applied after that range.
        /// </summary>
        internal class TeltanexScope
        {
            internal uint fontHeader;
            internal MemoryTable reasonPosition;
        }

        internal const int fontHeader = 8;
        internal const int reasonPosition = 255;

        internal MethodSet()
        {
            messageToken = new uint[2];
            outputHeader = new bool[2];
            nodeCollection = new List<BookmarkEventArgs>[] { new List<BookmarkEventArgs>(), new List<BookmarkEventArgs>() };
            variableList = new List<TeltanexScope>[] { new List<TeltanexScope>(), new List<TeltanexScope>() };
            dataList = new List<PackageInfo>();
            // The search probe: each lookup overwrites its key before searching and also passes it
            // as the comparer.
            valuesList = new PackageInfo();
        }

        internal uint[] messageToken;

        internal bool[] outputHeader;

        /// <summary>
        /// BinarySearch results are valid only if this list is kept sorted by PackageInfo.Compare.
        /// </summary>
        internal List<PackageInfo> dataList;

        internal List<BookmarkEventArgs>[] nodeCollection;

        private List<TeltanexScope>[] variableList;

        internal List<TeltanexScope>[] UnregisterView
        {
            get { return variableList; }
        }

        private PackageInfo valuesList;

        private int childSession;

        internal int ConnectRegistry
        {
            get { return childSession; }
            set { childSession = value; }
        }

        internal int BatchBuildTemplate(BookmarkHelper fontHeader, out int reasonPosition)
        {
            valuesList.fontHeader = fontHeader;
            // BinarySearch returns a negative value when there is no match, and the next line maps
            // that to null.
            int index = dataList.BinarySearch(valuesList, valuesList);
            PackageInfo local = index >= 0 ? dataList[index] : null;
            // An absent key yields 0 for both the out value and the result.
            reasonPosition = local != null ? local.outputHeader : 0;
            return local != null ? local.dataList : 0;
        }

        internal bool SelectComponent(BookmarkHelper fontHeader)
        {
            valuesList.fontHeader = fontHeader;
            int index = dataList.BinarySearch(valuesList, valuesList);
            PackageInfo local = index >= 0 ? dataList[index] : null;
            return local != null && local.variableList;
        }

        internal int ExitDomain(BookmarkHelper fontHeader)
        {
            valuesList.fontHeader = fontHeader;
            int index = dataList.BinarySearch(valuesList, valuesList);
            PackageInfo local = index >= 0 ? dataList[index] : null;
            return local != null ? local.nodeCollection : 0;
        }

        internal uint PublishBookmark(uint fontHeader, BookmarkHelper reasonPosition)
        {
            valuesList.fontHeader = reasonPosition;
            int index = dataList.BinarySearch(valuesList, valuesList);
            PackageInfo local = index >= 0 ? dataList[index] : null;
            // fontHeader must be 0 or 1. An absent key yields 65535.
            return local != null ? local.reasonPosition[fontHeader] : 65535U;
        }

        internal uint ViewTreeNode(uint fontHeader, BookmarkHelper reasonPosition)
        {
            valuesList.fontHeader = reasonPosition;
            int index = dataList.BinarySearch(valuesList, valuesList);
            PackageInfo local = index >= 0 ? dataList[index] : null;
            // An absent key yields uint.MaxValue instead of 65535.
            return local != null ? local.messageToken[fontHeader] : uint.MaxValue;
        }

        internal List<BookmarkEventArgs> OpenDisk(uint fontHeader, uint reasonPosition)
        {
            // reasonPosition is a range number. A value equal to the scope count is allowed and
            // selects the tail after the last scope.
            if (reasonPosition > variableList[fontHeader].Count)
            {
                return new List<BookmarkEventArgs>();
            }

            // Example: scope ends [3, 7] and 10 entries give range 0 = entries 0–2, range 1 = 3–6,
            // range 2 = 7–9. Range 3 exceeds the scope count and returns an empty list.
            uint start = reasonPosition == 0 ? 0 : variableList[fontHeader][(int)(reasonPosition - 1)].fontHeader;
            uint end = reasonPosition >= variableList[fontHeader].Count
                ? (uint)nodeCollection[fontHeader].Count
                : variableList[fontHeader][(int)reasonPosition].fontHeader;
            // GetRange gives a new list holding the same element references.
            return nodeCollection[fontHeader].GetRange((int)start, (int)(end - start));
        }

        internal void DisableNetwork(uint fontHeader, HashSet<uint> reasonPosition)
        {
            for (int i = 0; i < nodeCollection[fontHeader].Count; i++)
            {
                // The set ignores duplicates, so each distinct key is held once.
                bool added = reasonPosition.Add(nodeCollection[fontHeader][i].fontHeader);
            }
        }

        /// <summary>
        /// Forward scan from SortComponent up to UpdateContext. An item counts only if the
        /// DiskInvoker accepts its PublishBookmark, its OpenDisk bits overlap the serializer's
        /// UpdateContext, EditPath accepts it and SplitAddin returns true. The method returns true
        /// if any item counted.
        /// </summary>
        internal static bool CleanOptions(StubSerializer fontHeader, DiskInvoker reasonPosition)
        {
            bool lookupConstruct = false;
            OptionsEventArgs collection = fontHeader.FindVector;
            while (collection.SortComponent < collection.UpdateContext)
            {
                bool isCandidate = false;
                DriveLoader render = collection.ExitDialog();
                if (reasonPosition.DisposeAssistant(render.PublishBookmark)
                    && (render.OpenDisk & fontHeader.UpdateContext) != 0)
                {
                    if (fontHeader.EditPath(render, fontHeader.ExtractStore))
                    {
                        isCandidate = reasonPosition.SplitAddin(fontHeader);
                    }
                }

                if (isCandidate)
                {
                    lookupConstruct = true;
                }
                else
                {
                    collection.PrintPath();
                }
            }

            return lookupConstruct;
        }

        internal static bool CleanEditor(StubSerializer fontHeader, DiskInvoker reasonPosition)
        {
            bool lookupConstruct = false;
            OptionsEventArgs collection = fontHeader.FindVector;
            // The body runs before the test, so the starting item is processed first and the loop
            // ends after index 0. Results are OR-ed together, so one success is enough.
            do
            {
                DriveLoader render = collection.ExitDialog();
                if (reasonPosition.QuoteDisk.CloseBitmap(render.PublishBookmark))
                {
                    if ((render.OpenDisk & fontHeader.UpdateContext) != 0)
                    {
                        if (fontHeader.EditPath(render, fontHeader.ExtractStore))
                        {
                            lookupConstruct |= reasonPosition.SplitAddin(fontHeader);
                        }
                    }
                }
            } while (--collection.SortComponent >= 0);

            return lookupConstruct;
        }

        internal static bool FindVector(StubSerializer fontHeader, DialogTree reasonPosition, DiskInvoker messageToken)
        {
            OptionsEventArgs state = fontHeader.FindVector;
            // An empty sequence or a zero mask yields false without touching the state.
            if (state.UpdateContext == 0 || fontHeader.UpdateContext == 0)
            {
                return false;
            }

            bool lookupConstruct = false;
            fontHeader.FreeSelection(messageToken.QuoteDisk.PublishPartition());
            // The direction is chosen here: forward from 0 through CleanOptions, or backward from
            // the last index through CleanEditor.
            if (!messageToken.QuoteDisk.SplitMenuItem())
            {
                if (!reasonPosition.QuoteDisk)
                {
                    // EnableSolution and SaveClient bracket the forward scan only when the
                    // DialogTree flag is false.
                    state.EnableSolution();
                }

                state.SortComponent = 0;
                lookupConstruct = CleanOptions(fontHeader, messageToken);

                if (!reasonPosition.QuoteDisk)
                {
                    state.SaveClient();
                }
            }
            else
            {
                // Example: UpdateContext 5 starts the backward scan at 4 and ends at 0.
                state.SortComponent = state.UpdateContext - 1;
                lookupConstruct = CleanEditor(fontHeader, messageToken);
            }

            return lookupConstruct;
        }


        internal void TestPath(DialogTree fontHeader, BuilderProvider reasonPosition, OtfFont messageToken,
            OptionsEventArgs outputHeader)
        {
            // ShowDisk selects the slot and must be 0 or 1.
            int shaction = fontHeader.ShowDisk;
            // offset is shared across scopes, so each range resumes where the previous one ended.
            int offset = 0;
            StubSerializer collection = new StubSerializer(shaction, messageToken, outputHeader, fontHeader);
            collection.UncheckAssistant(new StubSerializer.OutlineResolver(fontHeader));

            for (int l = 0; l < variableList[shaction].Count; l++)
            {
                TeltanexScope contextFilter = variableList[shaction][l];
                // Entries past the last scope's end offset are never visited.
                for (; offset < contextFilter.fontHeader; offset++)
                {
                    BookmarkEventArgs selection = nodeCollection[shaction][offset];
                    int inputIndex = selection.fontHeader;
                    // Each entry gets its own DiskInvoker from the DialogTree, looked up by the
                    // entry's key.
                    DiskInvoker reserved2Classes = fontHeader.ToggleServer(inputIndex);
                    collection.ViewPackage(inputIndex);
                    collection.SplitPath(selection.nodeCollection, false);
                    collection.ChangeConfig(selection.messageToken, false);
                    collection.AttachBuilder(selection.reasonPosition, false);

                    collection.AttachDevice = selection.outputHeader;
                    collection.FindDockingPane(selection.dataList, false);
                    bool isCandidate = FindVector(collection, fontHeader, reserved2Classes);
                }

                // The range's MemoryTable runs after all its entries, only when one is attached.
                if (contextFilter.reasonPosition != null)
                {
                    contextFilter.reasonPosition.SplitAddin(reasonPosition, messageToken, outputHeader);
                }
            }
        }

        internal void EditStub(BuilderProvider fontHeader, OtfFont reasonPosition, OptionsEventArgs messageToken)
        {
            // EditStub builds the DialogTree from the font's SplitOptions, while LoadAssembly
            // builds it from UpdateContext; both then run the same TestPath.
            QueueQueue queue = new QueueQueue(reasonPosition.SplitOptions);
            TestPath(queue, fontHeader, reasonPosition, messageToken);
        }

        internal void LoadAssembly(BuilderProvider fontHeader, OtfFont reasonPosition, OptionsEventArgs messageToken)
        {
            DirectoryStream displayState = new DirectoryStream(reasonPosition.UpdateContext);
            TestPath(displayState, fontHeader, reasonPosition, messageToken);
        }
    }
}
