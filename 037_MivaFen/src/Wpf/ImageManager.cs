/*
 * Token chosen for format 2. It reads a uint multiplier followed by a ClientResolver record.
 * DetachFunction scales the difference of its two arguments by that multiplier.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class ImageManager : ActionToken
    {
        private uint variableHeader;

        private ClientResolver childSyncObject;

        internal ImageManager()
        {
        }

        internal static ImageManager UncheckOutline(Stream logPosition)
        {
            ImageManager imageManager = new ImageManager();
            imageManager.variableHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref imageManager.isValid);
            imageManager.childSyncObject = ClientResolver.UncheckOutline(logPosition, 0u);
            return imageManager;
        }

        internal override uint DetachFunction(ushort logPosition, ushort managerInitialized)
        {
            // For example, 5 and 2 with a multiplier of 10 give 30. The product is computed as
            // long and then cast to uint, so a negative difference wraps to a large unsigned
            // value.
            return (uint)((logPosition - managerInitialized) * (long)variableHeader);
        }
    }
}
