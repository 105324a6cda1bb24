/*
 * Calls PublishPackage on each of the first RebuildSymbol entries of the buffer's PublishAddin
 * array, then reports false.
 */
namespace MivaFen.Xamarin.Mac
{
    using MivaFen.Graphics.Fonts.Otf;

    internal class FileLayout : DeviceTable
    {
        public FileLayout()
        {
        }

        public bool SplitCommand(MenuSite context, OtfFont font, MemoryManager buffer)
        {
            StoreManager[] subroutineTable = buffer.PublishAddin;

            // The count is read once, before the loop starts.
            for (int i = buffer.RebuildSymbol, j = 0; j < i; j++)
            {
                subroutineTable[j].PublishPackage();
            }

            return false;
        }
    }
}
