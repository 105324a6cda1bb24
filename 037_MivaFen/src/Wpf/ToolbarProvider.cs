/*
 * Extends the font metrics with per-code width lookups and per-code array lookups that fall back
 * to stored defaults. Widths come from SelectOutline. A code that is not listed gets the default
 * width from SelectVector, halved for single-byte codes when the assigned encoding is a
 * ConditionStream. Array lookups come from RebuildActivity and fall back to the ClearPane array.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class ToolbarProvider : PdfFontMetrics
    {

        /// <summary>
        /// Starts empty, so every code falls back to the default width until entries are added.
        /// </summary>
        private Dictionary<int, double> versionPosition;

        /// <summary>
        /// Null until assigned, and HideWindow reports whether it has been set.
        /// </summary>
        private Dictionary<int, double[]> valuesLength;

        /// <summary>
        /// True only while the assigned encoding is a ConditionStream. The SelectImage setter keeps
        /// it in step.
        /// </summary>
        private bool caption;

        private PdfEncoding urlList;

        private double parentWrapper;

        private double[] colorList;

        internal ToolbarProvider(string generator, double currentManager, double parentAddress, double syncObjectLength, double childName, double keywordsHandle, double rootGenerator, double nodeInstance, double syncObjectList, double wrapperCount, double[] reasonAvailable)
            : base(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator, nodeInstance, syncObjectList, wrapperCount, reasonAvailable)
        {
            this.versionPosition = new Dictionary<int, double>();
            this.caption = false;
            /* default widths */
            this.colorList = new double[] { -1000, 500, 880 };
        }

        internal override bool HideWindow
        {
            get { return (this.valuesLength != null); }
        }

        internal Dictionary<int, double> SelectOutline
        {
            get { return this.versionPosition; }
            set { this.versionPosition = value; }
        }

        internal Dictionary<int, double[]> RebuildActivity
        {
            get { return this.valuesLength; }
            set { this.valuesLength = value; }
        }

        internal PdfEncoding SelectImage
        {
            get { return this.urlList; }
            set
            {
                this.urlList = value;
                this.caption = (this.urlList is ConditionStream);
            }
        }

        internal double SelectVector
        {
            get { return this.parentWrapper; }
            set { this.parentWrapper = value; }
        }

        internal double[] ClearPane
        {
            get { return this.colorList; }
            set { this.colorList = value; }
        }

        /// <summary>
        /// A listed code returns its stored width. Otherwise, with a default of 1000 and the flag
        /// set, 0x41 and 0xB1 give 500 while 0x8140 gives 1000. The result is truncated to int, so
        /// a default of 1001 halved gives 500.
        /// </summary>
        internal override int NavigateBuilder(int generator)
        {
            double currentManager = 0;
            if (!this.versionPosition.TryGetValue(generator, out currentManager))
            {
                currentManager = this.parentWrapper;
                if (this.caption)
                {
                    /* calculate for cp932 */
                    if ((generator < 0x80) || (generator >= 0xA1) && (generator <= 0xDF))
                    {
                        currentManager /= 2;
                    }
                }
            }
            return (int)currentManager;
        }

        /// <summary>
        /// RebuildActivity must be assigned first, because a null dictionary makes TryGetValue
        /// throw. An unlisted code gets the default array object itself, so a change to that array
        /// affects later lookups.
        /// </summary>
        internal override double[] ReduceControl(int generator)
        {
            double[] parentAddress = null;
            if (!this.valuesLength.TryGetValue(generator, out parentAddress))
            {
                parentAddress = this.colorList;
            }
            return parentAddress;
        }
    }
}
