/*
 * Token chosen for format 3. It holds a ushort array whose length is the managerInitialized value
 * that ActionToken forwards. DetachFunction reads that array at the input minus a starting value.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class FileDesigner : ActionToken
    {
        private ushort[] parentFilter;

        internal FileDesigner()
        {
        }

        internal static FileDesigner UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            FileDesigner fileDesigner = new FileDesigner();
            // Each element takes 2 bytes. A count larger than half the remaining bytes marks the
            // token invalid and gives an empty array.
            if (managerInitialized > (logPosition.Length - logPosition.Position) / 2)
            {
                fileDesigner.isValid = false;
                managerInitialized = 0u;
            }
            fileDesigner.parentFilter = new ushort[managerInitialized];
            MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(logPosition, fileDesigner.parentFilter, ref fileDesigner.isValid);
            return fileDesigner;
        }

        /// <summary>
        /// logPosition is the looked-up value and managerInitialized the first value the array
        /// covers. For example, with a start of 10 and 3 elements, 12 returns element 2, while 9 or
        /// 13 returns 0.
        /// </summary>
        internal override uint DetachFunction(ushort logPosition, ushort managerInitialized)
        {
            if (logPosition < managerInitialized || logPosition - managerInitialized >= parentFilter.Length)
            {
                return 0u;
            }
            return parentFilter[logPosition - managerInitialized];
        }
    }
}
