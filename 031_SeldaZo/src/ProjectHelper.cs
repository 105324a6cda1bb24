/*
 * Holds per-font metric tables as flat int arrays of fixed-width records and looks codes up in
 * them. Each record starts with an inclusive [first, last] code range followed by values, and the
 * length of the default array supplied with a lookup sets the record width. ResolveFile searches
 * managerCollection with activeName as default. RebuildBookmark searches rootHandler with idToken
 * as default and falls back to the first lookup. CopyRegistry turns a code into a glyph index
 * through previousManager, the font in windowAvailable and the nextPropStore remap.
 */
using System;

namespace SeldaZo
{
    internal class ProjectHelper
    {
        private int addressDisposed;
        private double parentSession;
        private double urlDisposed;
        private double categoryPosition;
        private double addressLength;
        private double versionDisposed;
        private double queryCount;
        private DialogSet windowAvailable;
        private bool wrapperCollection;
        private bool dataInstance;
        private EmulatorStack parentLog;
        private EmulatorStack managerHeader;
        private EmulatorStack previousManager;
        private ushort[] nextPropStore;
        private ushort[] lastMessage;
        private int[] activeName;
        private int[] managerCollection;
        private int[] idToken;
        private int[] rootHandler;

        /// <summary>
        /// Defaults are single records covering 0 to 0xffff, so a lookup with no table copies them:
        /// activeName has width 3, idToken width 5. lastMessage starts empty rather than null and
        /// dataInstance starts true; the remaining arrays and references start null.
        /// </summary>
        internal ProjectHelper()
        {
            this.activeName = new int[]
            {
                0,
                0xffff,
                1000
            };
            this.idToken = new int[]
            {
                0,
                0xffff,
                -1000,
                500,
                0x370
            };
            this.lastMessage = new ushort[0];
            this.dataInstance = true;
        }

        internal int InsertConfig
        {
            get
            {
                return this.addressDisposed;
            }
            set
            {
                this.addressDisposed = value;
            }
        }

        internal double ProcessTemplate
        {
            get
            {
                return this.parentSession;
            }
            set
            {
                this.parentSession = value;
            }
        }

        internal double ListPane
        {
            get
            {
                return this.urlDisposed;
            }
            set
            {
                this.urlDisposed = value;
            }
        }

        internal double BatchBuildStore
        {
            get
            {
                return this.categoryPosition;
            }
            set
            {
                this.categoryPosition = value;
            }
        }

        internal double QuoteBookmark
        {
            get
            {
                return this.addressLength;
            }
            set
            {
                this.addressLength = value;
            }
        }

        internal double FindTextFile
        {
            get
            {
                return this.versionDisposed;
            }
            set
            {
                this.versionDisposed = value;
            }
        }

        internal double EnableMenuItem
        {
            get
            {
                return this.queryCount;
            }
            set
            {
                this.queryCount = value;
            }
        }

        internal DialogSet ToggleAction
        {
            get
            {
                return this.windowAvailable;
            }
            set
            {
                this.windowAvailable = value;
            }
        }

        internal bool TogglePartition
        {
            get
            {
                return this.wrapperCollection;
            }
            set
            {
                this.wrapperCollection = value;
            }
        }

        internal bool DeleteToolbar
        {
            get
            {
                return this.dataInstance;
            }
            set
            {
                this.dataInstance = value;
            }
        }

        internal EmulatorStack NavigateDisk
        {
            get
            {
                return this.parentLog;
            }
            set
            {
                this.parentLog = value;
            }
        }

        internal EmulatorStack ExtractConnection
        {
            get
            {
                return this.managerHeader;
            }
            set
            {
                this.managerHeader = value;
            }
        }

        internal EmulatorStack FormatFile
        {
            get
            {
                return this.previousManager;
            }
            set
            {
                this.previousManager = value;
            }
        }

        internal ushort[] DetachQueue
        {
            get
            {
                return this.nextPropStore;
            }
            set
            {
                this.nextPropStore = value;
            }
        }

        internal ushort[] UpdateMenu
        {
            get
            {
                return this.lastMessage;
            }
            set
            {
                this.lastMessage = value;
            }
        }

        internal int[] PrintImage
        {
            get
            {
                return this.activeName;
            }
            set
            {
                this.activeName = value;
            }
        }

        internal int[] ToggleAssembly
        {
            get
            {
                return this.managerCollection;
            }
            set
            {
                this.managerCollection = value;
            }
        }

        internal int[] UncheckProcess
        {
            get
            {
                return this.idToken;
            }
            set
            {
                this.idToken = value;
            }
        }

        internal int[] AttachIcon
        {
            get
            {
                return this.rootHandler;
            }
            set
            {
                this.rootHandler = value;
            }
        }

        /// <summary>
        /// Fills parentSession with the managerCollection record containing the code, or with the
        /// activeName default. parentSession needs room for activeName.Length values. Returns
        /// whether a table record matched.
        /// </summary>
        internal bool ResolveFile(int addressDisposed, double[] parentSession)
        {
            return this.CloneControl(addressDisposed, parentSession, this.managerCollection, this.activeName);
        }

        /// <summary>
        /// Looks in rootHandler first. On a miss, parentSession already holds the idToken default,
        /// and slot 3 is then replaced by half of slot 2 from the managerCollection lookup; with
        /// the default activeName record {0,0xffff,1000} it becomes 500. parentSession needs at
        /// least idToken.Length elements, and activeName must not exceed 3 elements to fit the
        /// temporary array.
        /// </summary>
        internal void RebuildBookmark(int addressDisposed, double[] parentSession)
        {
            if (!this.CloneControl(addressDisposed, parentSession, this.rootHandler, this.idToken))
            {
                double[] horizontalMetrics = new double[3];
                this.CloneControl(addressDisposed, horizontalMetrics, this.managerCollection, this.activeName);
                parentSession[3] = horizontalMetrics[2] / 2.0;
            }
        }

        /// <summary>
        /// Binary search over records of categoryPosition.Length ints; records must be sorted by
        /// start and must not overlap. A record matches when first ≤ code ≤ last, and the whole
        /// record is copied into parentSession, int widened to double. Example with stride 3, table
        /// {32,126,500,160,255,600} and code 200: middle 0 gives 200&gt;126, so low=1; middle 1
        /// gives 160≤200≤255, copying {160,255,600}. A null table, an empty one or no match copies
        /// the default and returns false. A trailing partial record is never searched.
        /// </summary>
        internal bool CloneControl(int addressDisposed, double[] parentSession, int[] urlDisposed, int[] categoryPosition)
        {
            int stride = categoryPosition.Length;
            bool found = false;
            if (urlDisposed == null)
            {
                Array.Copy(categoryPosition, parentSession, stride);
            }
            else
            {
                int low = 0;
                int high = urlDisposed.Length / stride - 1;
                while (low <= high)
                {
                    // Shift binds looser than +, so this is (low+high)/2.
                    int middle = low + high >> 1;
                    if (addressDisposed < urlDisposed[stride * middle])
                    {
                        high = middle - 1;
                    }
                    else
                    {
                        if (addressDisposed <= urlDisposed[stride * middle + 1])
                        {
                            Array.Copy(urlDisposed, stride * middle, parentSession, 0, stride);
                            found = true;
                            break;
                        }
                        low = middle + 1;
                    }
                }
                if (!found)
                {
                    Array.Copy(categoryPosition, parentSession, stride);
                }
            }
            return found;
        }

        /// <summary>
        /// Requires windowAvailable to be non-null. Without a font in ReduceBuilder, the code is
        /// returned untouched. With previousManager set, the code passes through SelectConnection
        /// and then SortTreeNode to become a glyph index. nextPropStore, when present, then
        /// replaces any value inside its bounds whether or not previousManager is set; out-of-range
        /// or negative values are returned as they are.
        /// </summary>
        internal int CopyRegistry(int addressDisposed)
        {
            if (this.windowAvailable.ReduceBuilder != null)
            {
                if (this.previousManager != null)
                {
                    addressDisposed = this.previousManager.SelectConnection(addressDisposed);
                    addressDisposed = this.windowAvailable.ReduceBuilder.SortTreeNode(addressDisposed);
                }
                if (this.nextPropStore != null && addressDisposed < this.nextPropStore.Length && addressDisposed >= 0)
                {
                    return (int)this.nextPropStore[addressDisposed];
                }
                return addressDisposed;
            }
            else
            {
                return addressDisposed;
            }
        }
    }
}
