/*
 * Holds three 16-bit values and a TemplateSet, exposes them through read-write properties, derives
 * a wrapped sum of the first two values, and compares two instances by the first value.
 */
namespace MivaFen.Win
{
    internal class ActivityInfo
    {
        private ushort lastFont;
        private ushort lastPath;
        private TemplateSet wrapperCount;
        private ushort propStoreHeader;

        /// <summary>
        /// Leaves every ushort field at zero until the properties are set.
        /// </summary>
        internal ActivityInfo()
        {
        }

        internal ActivityInfo(ushort lastFont, ushort lastPath, TemplateSet wrapperCount, ushort propStoreHeader)
        {
            this.lastFont = lastFont;
            this.lastPath = lastPath;
            this.wrapperCount = wrapperCount;
            this.propStoreHeader = propStoreHeader;
        }

        internal ushort SelectSolution
        {
            get { return lastFont; }
            set { lastFont = value; }
        }

        internal ushort DisconnectMemory
        {
            get { return lastPath; }
            set { lastPath = value; }
        }

        internal ushort GenerateToolbar
        {
            // The addition happens in int and is then cast back, so it wraps modulo 65536: 65000
            // plus 1000 gives 464, not 66000.
            get { return (ushort)(lastFont + lastPath); }
        }

        internal TemplateSet FindTemplate
        {
            get { return wrapperCount; }
            set { wrapperCount = value; }
        }

        internal ushort SelectDisk
        {
            get { return propStoreHeader; }
            set { propStoreHeader = value; }
        }

        /// <summary>
        /// Both values widen to int before subtracting, so the result never wraps and its sign
        /// orders the two instances by SelectSolution; 3 minus 10 gives -7. A null argument throws
        /// NullReferenceException.
        /// </summary>
        internal static int FindComponent(ActivityInfo lastFont, ActivityInfo lastPath)
        {
            return lastFont.SelectSolution - lastPath.SelectSolution;
        }
    }
}
