/*
 * When the IconScope's BuilderConverter has PrintDockingPane set, rewrites CheckDatabase on each
 * OutlineStack record whose Allocate() is true and sets a flag bit on the stack; both paths return
 * false.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class RegistryHelper : BookmarkInvoker
    {
        public bool ExtractWindow(IconScope addressInstance, OtfFont queryHeader, OutlineStack currentCategory)
        {
            if (!((BuilderConverter)addressInstance.OpenStream).PrintDockingPane)
            {
                return false;
            }

            int numberRecords = currentCategory.CheckDatabase;
            ToolbarDesigner[] records = currentCategory.LoadImage;

            for (int i = 0; i < numberRecords; i++)
            {
                if (records[i].Allocate())
                {
                    int rclt = records[i].RegisterConfig();
                    // Odd RegisterConfig results give 9 and even ones give 8: 4 gives 8, and -3
                    // gives 9 because -3 % 2 is -1.
                    records[i].CheckDatabase = (byte)((rclt % 2 != 0) ? 9 : 8);
                    currentCategory.namesToken = currentCategory.namesToken |= 0x1000000;
                }
            }
            return false;
        }
    }
}
