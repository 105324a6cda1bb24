/*
 * Subtable variant that reads a count followed by ushort pairs and stores them as a key-to-value
 * map. TestMethod looks the element up directly and ignores lookup.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class MenuItemInfo : AssemblyContext
    {

        private System.Collections.Generic.Dictionary<ushort, ushort> valuesEnabled;

        internal MenuItemInfo()
        {
        }

        internal static MenuItemInfo CheckDialog(Stream value)
        {
            MenuItemInfo value1 = new MenuItemInfo();
            uint glyphCount = OtfTable.EnableFile(value, ref value1.isValid);
            ushort[] glyphIdArray;
            // count + 1 pairs of two ushorts are read, 4 bytes per pair, and the long arithmetic
            // keeps this size check from wrapping. For example, count 2 needs 12 bytes and reads 6
            // ushorts.
            if (((long)glyphCount + 1) * 4 <= value.Length - value.Position)
            {
                glyphIdArray = new ushort[(glyphCount + 1) * 2];
            }
            else
            {
                value1.isValid = false;
                glyphIdArray = new ushort[0];
            }
            OtfTable.ReduceImage(value, glyphIdArray, ref value1.isValid);
            value1.valuesEnabled = new System.Collections.Generic.Dictionary<ushort, ushort>();

            for (int i = 0; i < glyphIdArray.Length; i += 2)
            {
                // Duplicate keys keep the last pair. An empty array leaves the map empty, so every
                // lookup then returns 0.
                value1.valuesEnabled[glyphIdArray[i]] = glyphIdArray[i + 1];
            }

            return value1;
        }

        internal override uint TestMethod(ushort element, ushort lookup)
        {
            if (!valuesEnabled.ContainsKey(element))
            {
                return 0;
            }

            return valuesEnabled[element];
        }
    }
}
