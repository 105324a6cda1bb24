/*
 * Holds a set of values and lookup tables and resolves integer codes against them. Range tables
 * are flat int arrays of fixed-width records, each beginning with an inclusive low and high code
 * bound. CopyDatabase binary-searches such a table and copies the matching record, or a default
 * record, into a caller's double array. ReduceProcess searches the three-slot tables, and
 * ReduceDisk searches the five-slot ones, falling back to half of a three-slot value.
 * DeleteCommand maps a code through SplitPartition and the DriveToken's EnableNetwork, then
 * through UpdateVector when the result indexes it.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class DirectoryService
    {
        internal int DetachCondition
        {
            get { return this.nodeDisposed; }
            set { this.nodeDisposed = value; }
        }

        internal double UnregisterEditor
        {
            get { return this.rootVariable; }
            set { this.rootVariable = value; }
        }

        internal double ShowTextFile
        {
            get { return this.lockEnabled; }
            set { this.lockEnabled = value; }
        }

        internal double ChangeImage
        {
            get { return this.nextLog; }
            set { this.nextLog = value; }
        }

        internal double LoadDomain
        {
            get { return this.childGenerator; }
            set { this.childGenerator = value; }
        }

        internal double ResolveResource
        {
            get { return this.variableCount; }
            set { this.variableCount = value; }
        }

        internal double ClearAspect
        {
            get { return this.captionCache; }
            set { this.captionCache = value; }
        }

        internal DriveToken OrderDirectory
        {
            get { return this.firstFont; }
            set { this.firstFont = value; }
        }

        internal bool CopySymbol
        {
            get { return this.logCollection; }
            set { this.logCollection = value; }
        }

        internal bool TogglePlugin
        {
            get { return this.lineDisposed; }
            set { this.lineDisposed = value; }
        }

        internal WindowOptions UnregisterCondition
        {
            get { return this.lastTimer; }
            set { this.lastTimer = value; }
        }

        internal WindowOptions DisposeNode
        {
            get { return this.generator; }
            set { this.generator = value; }
        }

        internal WindowOptions SplitPartition
        {
            get { return this.rootContainer; }
            set { this.rootContainer = value; }
        }

        internal ushort[] UpdateVector
        {
            get { return this.messageLength; }
            set { this.messageLength = value; }
        }

        internal ushort[] ViewDeployment
        {
            get { return this.cancelCollection; }
            set { this.cancelCollection = value; }
        }

        internal int[] BatchBuildAspect
        {
            get { return this.syncObjectEnabled; }
            set { this.syncObjectEnabled = value; }
        }

        internal int[] DisposeQueue
        {
            get { return this.lastManager; }
            set { this.lastManager = value; }
        }

        internal int[] FormatImage
        {
            get { return this.filterHeader; }
            set { this.filterHeader = value; }
        }

        internal int[] TestLine
        {
            get { return this.generatorLength; }
            set { this.generatorLength = value; }
        }

        /// <summary>
        /// Searches DisposeQueue with BatchBuildAspect as the default record, so result needs room
        /// for BatchBuildAspect.Length values (three by default); returns true only when a table
        /// record matched.
        /// </summary>
        internal bool ReduceProcess(int code, double[] result)
        {
            return this.CopyDatabase(code, result, this.DisposeQueue, this.BatchBuildAspect);
        }

        /// <summary>
        /// Searches TestLine with FormatImage as the default, so result needs at least five slots.
        /// On a miss, result keeps the defaults except slot 3, which becomes half the third value
        /// of the three-slot lookup; a matched record {32, 126, 600} gives result[3] = 300, and
        /// with both tables null the defaults give 1000 / 2 = 500.
        /// </summary>
        internal void ReduceDisk(int code, double[] result)
        {
            if (!this.CopyDatabase(code, result, this.TestLine, this.FormatImage))
            {
                double[] temp = new double[3];
                this.CopyDatabase(code, temp, this.DisposeQueue, this.BatchBuildAspect);
                result[3] = temp[2] / 2;
            }
        }

        /// <summary>
        /// Treats ranges as records of defaults.Length ints whose slots 0 and 1 hold an inclusive
        /// code range; records must be sorted by range and must not overlap for the search to find
        /// the right one. A match copies the whole record, bounds included; a null table, an empty
        /// table or a miss copies defaults instead, so result always receives stride values.
        /// </summary>
        internal bool CopyDatabase(int code, double[] result, int[] ranges, int[] defaults)
        {
            int stride = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
                Array.Copy(defaults, result, stride);
            }
            else
            {
                int low = 0;
                // Integer division drops trailing ints that do not fill a whole record; an empty
                // table gives high = -1 and skips the loop.
                int high = ranges.Length / stride - 1;
                while (low <= high)
                {
                    // Parsed as (low + high) >> 1, since + binds tighter than >>. With stride 3,
                    // ranges {0,31,500, 32,126,600} and code 40: high = 1, mid = 0, 40 > 31 so low
                    // = 1; then mid = 1 and 32 <= 40 <= 126, so {32,126,600} is copied.
                    int mid = low + high >> 1;
                    if (code < ranges[stride * mid])
                    {
                        high = mid - 1;
                    }
                    else if (code > ranges[stride * mid + 1])
                    {
                        low = mid + 1;
                    }
                    else
                    {
                        Array.Copy(ranges, stride * mid, result, 0, stride);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Array.Copy(defaults, result, stride);
                }
            }
            return found;
        }

        /// <summary>
        /// Returns code unchanged when the DriveToken has no EnableNetwork, as after
        /// DriveToken.ConnectActivator caught an exception. Otherwise, only when SplitPartition is
        /// set, the code passes through SplitPartition.ConnectActivator and then
        /// EnableNetwork.LoadSelection.
        /// </summary>
        internal int DeleteCommand(int code)
        {
            if (this.OrderDirectory.EnableNetwork != null)
            {
                if (this.SplitPartition != null)
                {
                    code = this.SplitPartition.ConnectActivator(code);
                    code = this.OrderDirectory.EnableNetwork.LoadSelection(code);
                }
                // This step runs even without SplitPartition; negative or out-of-range codes pass
                // through unmapped.
                if (this.UpdateVector != null && code < this.UpdateVector.Length && code >= 0)
                {
                    return (int)this.UpdateVector[code];
                }
                return code;
            }
            return code;
        }

        /// <summary>
        /// BatchBuildAspect gets {0, 65535, 1000} and FormatImage {0, 65535, -1000, 500, 880}, each
        /// shaped like a record of its table. The range tables stay null, so until they are set
        /// every lookup copies these defaults and reports no match.
        /// </summary>
        internal DirectoryService()
        {
            int[] defaultMetrics = new int[3];
            defaultMetrics[1] = 65535;
            defaultMetrics[2] = 1000;
            this.syncObjectEnabled = defaultMetrics;
            int[] defaultVerticalMetrics = new int[5];
            defaultVerticalMetrics[0] = 0;
            defaultVerticalMetrics[1] = 65535;
            defaultVerticalMetrics[2] = -1000;
            defaultVerticalMetrics[3] = 500;
            defaultVerticalMetrics[4] = 880;
            this.filterHeader = defaultVerticalMetrics;
            this.cancelCollection = new ushort[0];
            this.lineDisposed = true;
        }

        private int nodeDisposed;

        private double rootVariable;

        private double lockEnabled;

        private double nextLog;

        private double childGenerator;

        private double variableCount;

        private double captionCache;

        private DriveToken firstFont;

        private bool logCollection;

        private bool lineDisposed;

        private WindowOptions lastTimer;

        private WindowOptions generator;

        private WindowOptions rootContainer;

        private ushort[] messageLength;

        private ushort[] cancelCollection;

        /// <summary>
        /// Its length sets the record stride used when DisposeQueue is searched.
        /// </summary>
        private int[] syncObjectEnabled;

        private int[] lastManager;

        /// <summary>
        /// Its length sets the record stride used when TestLine is searched.
        /// </summary>
        private int[] filterHeader;

        private int[] generatorLength;
    }
}
