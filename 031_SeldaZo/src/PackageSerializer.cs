/*
 * Plain mutable state holder with no methods: it stores uint counters, doubles, flags, arrays and
 * PdfMatrix/PdfPoint references from MivaFen.Graphics.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class PackageSerializer
    {
        /// <summary>
        /// Unlike the uint fields further down that start at zero, these six start at 65535.
        /// </summary>
        internal uint logPosition = 65535;

        internal uint managerInitialized = 65535;

        internal uint pathHeader = 65535;

        internal uint firstWindow = 65535;

        internal uint lockMap = 65535;

        internal uint generatorDisposed = 65535;

        internal bool nextPath = false;

        internal double addressInstance = 0;

        internal double filterMap = 0;

        internal double nextReason = 0;

        internal int nextHandler = 0;

        internal int keywordsList = 2;

        internal uint caption = 1;

        /// <summary>
        /// Both graphics references start null and stay so until something assigns them.
        /// </summary>
        internal PdfMatrix currentNames = null;

        internal bool valuesDisposed = false;

        internal PdfPoint pathHandle = null;

        internal uint lineSet = 0;

        internal double[] uriHeader = null;

        internal double messageEnabled = 0;

        internal uint handlerPosition = 0;

        internal uint syncObjectList = 0;

        internal uint firstId = 0;

        internal uint nameMap = 0;

        internal uint currentNode = 0;

        internal int versionEnabled = 0;

        /// <summary>
        /// One of the few fields with a nonzero, non-65535 start value, alongside keywordsList and
        /// caption.
        /// </summary>
        internal uint reasonToken = 8720;

        /// <summary>
        /// Three more uint fields start at 65535, as does messagePosition at the end.
        /// </summary>
        internal uint variableSet = 65535;

        internal uint activeCaption = 65535;

        internal uint variableCache = 65535;

        internal uint timerHandle = 0;

        internal uint firstVersion = 0;

        internal uint nameEnabled = 0;

        internal int namesLength = 0;

        internal int queryEnabled = 0;

        internal int outputHandle = 0;

        internal int nextLog = 0;

        internal uint messagePosition = 65535;

        /// <summary>
        /// The empty constructor adds nothing, so every starting value comes from the field
        /// initializers.
        /// </summary>
        internal PackageSerializer()
        {
        }
    }
}
