/*
 * Parses a record that starts at offset. It reads three values at offset, offset+4 and offset+8,
 * and the third is a count of 16-bit entries that start at offset+12 and are stored in
 * rootManager. Static helpers convert fixed-point numbers to and from doubles.
 */
using System;

namespace MivaFen.Mono
{
    internal class VectorInfo : DockingPaneCollection
    {
        internal int[] rootManager;
        internal int fontHeader;
        internal int fontList;
        internal int lastHandler;

        /// <summary>
        /// Initializes a new instance of the VectorInfo class
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        protected internal VectorInfo(int tag, byte[] data, int offset)
            : base(tag, data, offset, offset + 8)
        {
            lastHandler = NodeInfo.TestToolbar(data, offset);
            this.fontList = NodeInfo.TestToolbar(data, offset + 4);
            this.fontHeader = NodeInfo.TestToolbar(data, offset + 8);

            // The count is clamped to 0..available so the reads stay inside the array; for
            // example, length 40 and offset 0 give available 14, so a count of 20 becomes 14.
            int available = Math.Max(0, (data.Length - offset - 12) / 2);
            if (this.fontHeader < 0)
                this.fontHeader = 0;
            else if (this.fontHeader > available)
                this.fontHeader = available;

            this.rootManager = new int[this.fontHeader];
            
            for (int index = 0; index < this.fontHeader; index++)
            {
                // The mask keeps each entry unsigned, from 0 to 65535.
                this.rootManager[index] = NodeInfo.DetachRegistry(data, offset + 12 + index * 2) & 0xFFFF;
            }
        }
        

        /// <summary>
        /// Converts a 16-bit fraction to a double value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static double ReplaceAssembly(int value)
        {
            // Maps 65535 to 1.0 and 0 to 0.0.
            double result =  value / (double)0xFFFF;
            return result;
        }

        internal static short ViewPlugin(double value)
        {
            // Rounds to the nearest integer; for example, 0.25 gives 16384.
            return (short)Math.Floor((value * 0xffff) + 0.5);
        }

        internal static double ListSymbol(int value)
        {
            // Divides by 256; for example, 384 gives 1.5.
            double result = value / (double)0x100;
            return result; 
        }

        internal int AllocateAction(int index)
        {
            return this.rootManager[index];
        }
    }
}
