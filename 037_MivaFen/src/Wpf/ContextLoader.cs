/*
 * Token chosen for format 4. It reads a count and then pairs of ushort values into a dictionary
 * that maps the first value of each pair to the second. DetachFunction looks up its first argument
 * in that dictionary and returns 0 when the value is absent.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ContextLoader : ActionToken
    {
        private Dictionary<ushort, ushort> firstWrapper;

        internal ContextLoader()
        {
        }

        internal static ContextLoader UncheckOutline(Stream logPosition)
        {
            ContextLoader contextLoader = new ContextLoader();
            uint num = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref contextLoader.isValid);
            // The stored count is one less than the number of pairs, and num2 counts ushorts. For
            // example, num = 2 gives 3 pairs, 6 ushorts and 12 bytes, which is the num2 * 2
            // compared below. Using long keeps num + 1 from wrapping at the uint maximum.
            long num2 = ((long)num + 1) * 2;
            if (num2 * 2 > logPosition.Length - logPosition.Position)
            {
                contextLoader.isValid = false;
                num2 = 0;
            }
            ushort[] array = new ushort[num2];
            MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(logPosition, array, ref contextLoader.isValid);
            contextLoader.firstWrapper = new Dictionary<ushort, ushort>();
            // The array length is always even, so i + 1 stays in range. A repeated key keeps the
            // value from its last pair.
            for (int i = 0; i < array.Length; i += 2)
            {
                contextLoader.firstWrapper[array[i]] = array[i + 1];
            }
            return contextLoader;
        }

        /// <summary>
        /// Only the first argument is used; the second is ignored.
        /// </summary>
        internal override uint DetachFunction(ushort logPosition, ushort managerInitialized)
        {
            if (!firstWrapper.ContainsKey(logPosition))
            {
                return 0u;
            }
            return firstWrapper[logPosition];
        }
    }
}
