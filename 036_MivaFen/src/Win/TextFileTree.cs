using System.IO;
#if PORTABLE
using MivaFen.Utils.Portable;
#else
using System.Security;
#endif

namespace MivaFen.Win
{
    internal class TextFileTree
    {
        private Stream lastFont;
        private BitmapTree lastPath;
        private byte[] wrapperCount = new byte[16384];
        internal TextFileTree(Stream lastFont)
        {
            this.lastFont = lastFont;
            lastPath = new BitmapTree(lastFont, TreeNodeService.lastFont, RegistryToken.previousNode);
        }

        internal void OrderDockingPane(Stream lastFont)
        {
            int lastFontCount = lastFont.Read(wrapperCount, 0, wrapperCount.Length);
            while (lastFontCount > 0)
            {
                int lastFontEncodedCount = lastPath.OpenRegistry(wrapperCount, 0, lastFontCount);
                lastFontCount = lastFont.Read(wrapperCount, 0, wrapperCount.Length);
            }
        }

        internal void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount)
        {
            this.lastPath.OpenRegistry(lastFont, lastPath, wrapperCount);
        }

        internal void SelectSolution()
        {
            lastPath.DisconnectFile();
            lastPath.AllocatePartition();
            lastFont.Position = 0;
        }
    }
}
