/*
 * Maps an integer code either to a row of numbers or to another code. Range tables are flat int
 * arrays whose rows begin with an inclusive low and high bound. OrderReference binary-searches
 * them and copies a default row when no range matches; JoinConfig and HideNetwork choose which
 * table and default to use. ClearLine passes a code through ClearEmulator, the resolver held by
 * QuoteGroup and an optional ushort remap table.
 */
using System;
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Shading.Axial;
using MivaFen.Rendering.Core.Shading.Radial;
using MivaFen.Rendering.Core.Shading.TensorProduct;
using MivaFen.Rendering.Core.Shading.Gouraud;
using MivaFen.Rendering.Core.Shading.Coons;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ServerToken
    {
        /// <summary>
        /// Seeds the default rows that also fix the row widths: CheckGroup gives width 3 for
        /// TestContext lookups and SelectStub gives width 5 for RegisterDisk lookups. Both tables
        /// stay null until set, so early lookups return these defaults.
        /// </summary>
        internal ServerToken()
        {
            sessionCollection = new int[] { 0, 65535, 1000 };
            sessionHandle = new int[] { 0, 65535, -1000, 500, 880 };
            messageEnabled = new ushort[0];
            parentId = true;
        }

        private int dataAvailable;

        internal int AllocateTemplate
        {
            get
            {
                return dataAvailable;
            }
            set
            {
                dataAvailable = value;
            }
        }

        private double wrapperEnabled;

        internal double RemoveQueue
        {
            get
            {
                return wrapperEnabled;
            }
            set
            {
                wrapperEnabled = value;
            }
        }

        private double timerList;

        internal double RegisterMethod
        {
            get
            {
                return timerList;
            }
            set
            {
                timerList = value;
            }
        }

        private double syncObjectCollection;

        internal double DisableMethod
        {
            get
            {
                return syncObjectCollection;
            }
            set
            {
                syncObjectCollection = value;
            }
        }

        private double variableCollection;

        internal double SplitTeltanex
        {
            get
            {
                return variableCollection;
            }
            set
            {
                variableCollection = value;
            }
        }

        private double queryID;

        internal double FreeForm
        {
            get
            {
                return queryID;
            }
            set
            {
                queryID = value;
            }
        }

        private double firstReason;

        internal double LoadBuilder
        {
            get
            {
                return firstReason;
            }
            set
            {
                firstReason = value;
            }
        }

        /// <summary>
        /// QuoteGroup must be set before ClearLine runs, since ClearLine reads its ExtractDisk
        /// without a null test.
        /// </summary>
        private AddinList optionsCache;

        internal AddinList QuoteGroup
        {
            get
            {
                return optionsCache;
            }
            set
            {
                optionsCache = value;
            }
        }

        private bool previousWindow;

        internal bool ToggleTextFile
        {
            get
            {
                return previousWindow;
            }
            set
            {
                previousWindow = value;
            }
        }

        private bool parentId;

        internal bool LoadWindow
        {
            get
            {
                return parentId;
            }
            set
            {
                parentId = value;
            }
        }

        private PathResolver filterCollection;

        internal PathResolver OrderStream
        {
            get
            {
                return filterCollection;
            }
            set
            {
                filterCollection = value;
            }
        }

        private PathResolver parentFont;

        internal PathResolver ShowReference
        {
            get
            {
                return parentFont;
            }
            set
            {
                parentFont = value;
            }
        }

        /// <summary>
        /// ClearEmulator is optional for ClearLine: when it is null the resolver step is skipped
        /// and only the CheckForm remap can apply.
        /// </summary>
        private PathResolver timerCount;

        internal PathResolver ClearEmulator
        {
            get
            {
                return timerCount;
            }
            set
            {
                timerCount = value;
            }
        }

        private ushort[] fontHeader;

        internal ushort[] CheckForm
        {
            get
            {
                return fontHeader;
            }
            set
            {
                fontHeader = value;
            }
        }

        private ushort[] messageEnabled;

        internal ushort[] CloneRegistry
        {
            get
            {
                return messageEnabled;
            }
            set
            {
                messageEnabled = value;
            }
        }

        private int[] sessionCollection;

        internal int[] CheckGroup
        {
            get
            {
                return sessionCollection;
            }
            set
            {
                sessionCollection = value;
            }
        }

        /// <summary>
        /// TestContext rows have CheckGroup's width; any trailing elements short of a full row are
        /// never searched.
        /// </summary>
        private int[] generatorHeader;

        internal int[] TestContext
        {
            get
            {
                return generatorHeader;
            }
            set
            {
                generatorHeader = value;
            }
        }

        private int[] sessionHandle;

        internal int[] SelectStub
        {
            get
            {
                return sessionHandle;
            }
            set
            {
                sessionHandle = value;
            }
        }

        private int[] handlerID;

        internal int[] RegisterDisk
        {
            get
            {
                return handlerID;
            }
            set
            {
                handlerID = value;
            }
        }

        /// <summary>
        /// Looks up a code in TestContext and writes the matching row, or CheckGroup on a miss,
        /// into the output, which needs at least CheckGroup.Length elements; returns whether a
        /// range matched.
        /// </summary>
        internal bool JoinConfig(int dataAvailable, double[] wrapperEnabled)
        {
            return OrderReference(dataAvailable, wrapperEnabled, generatorHeader, sessionCollection);
        }

        /// <summary>
        /// Fills the output from RegisterDisk, falling back to the SelectStub row, so the output
        /// needs at least SelectStub.Length elements.
        /// </summary>
        internal void HideNetwork(int dataAvailable, double[] wrapperEnabled)
        {
            // On a miss, element 3 of the default row is replaced by half of the third column of
            // the TestContext row, or of CheckGroup. With no TestContext and the constructor's
            // CheckGroup, b becomes {0, 65535, 1000} and element 3 becomes 500.
            if (!OrderReference(dataAvailable, wrapperEnabled, handlerID, sessionHandle))
            {
                double[] b = new double[3];
                bool found = OrderReference(dataAvailable, b, generatorHeader, sessionCollection);
                wrapperEnabled[3] = b[2] / 2;
            }
        }

        /// <summary>
        /// Binary search over a flat table whose rows are as wide as the default row, with rows
        /// sorted by range and not overlapping. The matching row, or the default row on a miss or a
        /// null table, is copied into the output from index 0.
        /// </summary>
        internal bool OrderReference(int dataAvailable, double[] wrapperEnabled, int[] timerList, int[] syncObjectCollection)
        {
            int columnCount = syncObjectCollection.Length;

            bool found = false;

            if (timerList == null)
            {
                Array.Copy(syncObjectCollection, wrapperEnabled, columnCount);
                return found;
            }

            int first = 0;
            // Example: width 3 and table {32,126,5, 160,255,6} give last = 6/3 - 1 = 1. For key
            // 200, mid 0 has 200 > 126, so first becomes 1; mid 1 covers 160..255, so {160,255,6}
            // is copied.
            int last = (timerList.Length / columnCount) - 1;

            while (first <= last)
            {
                int mid = (first + last) >> 1;

                if (dataAvailable < timerList[columnCount * mid])
                {
                    last = mid - 1;
                }
                else if (dataAvailable > timerList[columnCount * mid + 1])
                {
                    first = mid + 1;
                }
                else
                {
                    Array.Copy(timerList, columnCount * mid, wrapperEnabled, 0, columnCount);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                Array.Copy(syncObjectCollection, wrapperEnabled, columnCount);
            }

            return found;
        }

        /// <summary>
        /// When the resolver and ClearEmulator both exist, the code goes through ClearEmulator's
        /// ExitToolbox and then the resolver's RegisterContext. With no resolver, the input comes
        /// back untouched even if CheckForm is set.
        /// </summary>
        internal int ClearLine(int dataAvailable)
        {
            if (optionsCache.ExtractDisk != null)
            {
                if (timerCount != null)
                {
                    dataAvailable = timerCount.ExitToolbox(dataAvailable);

                    dataAvailable = optionsCache.ExtractDisk.RegisterContext(dataAvailable);
                }

                // CheckForm remaps only a result within 0..Length-1. With CheckForm {10,20,30},
                // code 1 returns 20, while 5 or -1 come back as they are.
                if (fontHeader != null && dataAvailable < fontHeader.Length && dataAvailable >= 0)
                {
                    return fontHeader[dataAvailable];
                }
                else
                {
                    return dataAvailable;
                }
            }
            else
            {
                return dataAvailable;
            }
        }
    }
}
