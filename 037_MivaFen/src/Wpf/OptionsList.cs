/*
 * Collects bytes in a 65536-byte array and writes the first childNode of them to the wrapped
 * stream when CheckProcess runs.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class OptionsList
    {
        internal byte[] firstFont;
        internal int categoryMap;
        internal int fontInstance;
        internal int childNode;
        private Stream rootFilter;

        internal OptionsList(Stream output)
        {
            this.rootFilter = output;
            this.categoryMap = 65536;
            this.firstFont = new byte[this.categoryMap];
            this.fontInstance = 0;
            this.childNode = 0;
        }

        internal bool CheckProcess()
        {
            if (this.childNode > 0)
            {
                this.rootFilter.Write(this.firstFont, 0, this.childNode);
                // Both counters are reset only after a write; the method returns true whether or
                // not bytes were pending.
                this.childNode = 0;
                this.fontInstance = 0;
            }

            return true;
        }
    }
}
