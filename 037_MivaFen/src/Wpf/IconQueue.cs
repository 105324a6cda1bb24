/*
 * Reads pairs of 16-bit values from a stream into a lookup table, then answers lookups against it
 * and returns zero for any key it lacks.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    class IconQueue:PaneTree
    {
        internal IconQueue()
        {
        }
        
        Dictionary<ushort, ushort> firstWrapper;

        internal static IconQueue EnableFunction(Stream valuesEnabled)
        {
            IconQueue queue = new IconQueue();
            // Sized as the value from AttachTemplate plus one, times two: a value of 2 gives 6
            // slots, or three pairs.
            ushort[] pairs = new ushort[(OtfTable.AttachTemplate(valuesEnabled, ref queue.isValid) + 1) * 2];
            OtfTable.GenerateComponent(valuesEnabled, pairs, ref queue.isValid);
            queue.firstWrapper = new Dictionary<ushort, ushort>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // Even slots are keys and odd slots are values, so a repeated key keeps the last
                // value read.
                queue.firstWrapper[pairs[i]] = pairs[i + 1];
            }

            return queue;
        }

        /// <summary>
        /// Only the first argument is looked up; the second is ignored.
        /// </summary>
        internal override uint AddMenu(ushort valuesEnabled, ushort optionsCollection)
        {
            if (!firstWrapper.ContainsKey(valuesEnabled))
            {
                return 0;
            }

            return firstWrapper[valuesEnabled];
        }
    }
}
