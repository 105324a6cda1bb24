/*
 * Holds font metrics that extend a base metrics class with per-code widths and per-code arrays,
 * each lookup falling back to a default when the code has no dictionary entry. Setting the
 * encoding also decides whether default widths are halved for certain codes. Two smaller classes
 * follow: one whose overridable members return fixed defaults, and one that stores eight bytes
 * behind read-only properties.
 */
using MivaFen.Core.Encodings;

using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    internal class PartitionOptions : MivaFen.Graphics.PdfFontMetrics
    {
        internal PartitionOptions (
        string versionCache,
        double currentHandler,
        double activeTimer,
        double optionsCount,
        double sessionSet,
        double nodeCache,
        double lastWrapper,
        double lineDisposed,
        double containerPosition,
        double messageHandle,
        double[] rootCancel
        )
        : base (
            versionCache,
            currentHandler,
            activeTimer,
            optionsCount,
            sessionSet,
            nodeCache,
            lastWrapper,
            lineDisposed,
            containerPosition,
            messageHandle,
            rootCancel
        )
        {
            // Starts with an empty width table and halving off; the fallback array returned by
            // ViewLine for unknown codes has three entries.
            currentCategory = new Dictionary<int, double> ();
            idPosition = false;
            windowList = new double [] { -1000, 500, 880 };
        }

        internal override bool CleanMethod
        {
            // Stays false as constructed, because previousTimer starts null; it becomes true once
            // a dictionary is assigned through RebuildToolbox.
            get { return this.previousTimer != null; }
        }

        private Dictionary<int, double> currentCategory;

        internal Dictionary<int, double> PrintTreeNode
        {
            get { return this.currentCategory; }
            set { this.currentCategory = value; }
        }

        private Dictionary<int, double[]> previousTimer;

        internal Dictionary<int, double[]> RebuildToolbox
        {
            get { return this.previousTimer; }
            set { this.previousTimer = value; }
        }

        private bool idPosition;
        private PdfEncoding windowPosition;

        internal PdfEncoding RegisterWindow
        {
            get { return this.windowPosition; }
            set
            {
                this.windowPosition = value;
                // Recomputed on every assignment, so halving in ReduceIcon follows the current
                // encoding; assigning null or any other encoding turns it off.
                this.idPosition = this.windowPosition is MenuItemService;
            }
        }

        private double valuesHeader;

        internal double RegisterContext
        {
            get { return this.valuesHeader; }
            set { this.valuesHeader = value; }
        }

        private double[] windowList;

        internal double[] PublishActivity
        {
            get { return this.windowList; }
            set { this.windowList = value; }
        }

        /// <summary>
        /// Returns the stored width when the code is present. Otherwise it uses the default width
        /// RegisterContext, halved when the encoding is a MenuItemService and the code is below 128
        /// or between 161 and 223. Example: a default of 1000 with code 65 and halving on gives
        /// 500; 999 gives 499 because the cast truncates.
        /// </summary>
        internal override int ReduceIcon (int versionCache)
        {
            double result;
            if (!this.currentCategory.TryGetValue (versionCache, out result))
            {
                result = this.valuesHeader;
                if (this.idPosition)
                {
                    if ((versionCache < 128) || ((versionCache >= 161) && (versionCache <= 223)))
                    {
                        result /= 2;
                    }
                }
            }

            return (int)result;
        }

        internal override double[] ViewLine (int versionCache)
        {
            double[] result = null;
            if (!this.previousTimer.TryGetValue (versionCache, out result))
            {
                // The fallback is the PublishActivity array instance itself, so changing its
                // elements changes what every unknown code returns.
                result = this.windowList;
            }

            return result;
        }
    }

    internal class RegistryTable
    {
        public RegistryTable () { }

        /// <summary>
        /// The defaults are no converted bytes and int.MaxValue.
        /// </summary>
        internal virtual byte[] ConnectForm (byte[] versionCache) { return null; }

        internal virtual int ShowDomain (byte[] versionCache) { return int.MaxValue; }
    }

    internal class SolutionFactory
    {
        byte versionCache;
        byte currentHandler;
        byte activeTimer;
        byte optionsCount;
        byte sessionSet;
        byte nodeCache;
        byte lastWrapper;
        byte lineDisposed;

        public SolutionFactory (byte versionCache, byte currentHandler, byte activeTimer, byte optionsCount, byte sessionSet, byte nodeCache, byte lastWrapper, byte lineDisposed)
        {
            // The first two arguments are stored crosswise, so FindCommand returns the second
            // argument and PrintImage returns the first.
            this.versionCache = currentHandler;
            this.currentHandler = versionCache;
            this.activeTimer = activeTimer;
            this.optionsCount = optionsCount;
            this.sessionSet = sessionSet;
            this.nodeCache = nodeCache;
            this.lastWrapper = lastWrapper;
            this.lineDisposed = lineDisposed;
        }

        public byte FindCommand
        {
            get { return versionCache; }
        }

        public byte PrintImage
        {
            get { return currentHandler; }
        }

        public byte TestAction
        {
            // Computed as an int and cast to byte, so the result wraps modulo 256. For example, 3
            // * 100 - 20 = 280 becomes 24, and 2 * 3 - 10 = -4 becomes 252.
            get { return (byte)(versionCache * currentHandler - activeTimer); }
        }

        public byte FindDisk
        {
            get { return activeTimer; }
        }

        public byte OpenPackage
        {
            get { return optionsCount; }
        }

        public byte RebuildIcon
        {
            get { return sessionSet; }
        }

        public byte DisconnectCommand
        {
            get { return nodeCache; }
        }

        public byte RemoveServer
        {
            get { return lastWrapper; }
        }

        public byte CloneDomain
        {
            get { return lineDisposed; }
        }
    }
}
