#if XAMARIN
using CoreGraphics;
#else
#endif

namespace MivaFen.Render.Xamarin.iOS
{
    internal class SolutionTable
    {
        internal int[] uriCollection;

        internal SolutionTable(int[] colors)
        {
            this.uriCollection = colors;
        }

        internal void CheckConnection(BookmarkProvider rasterizer, ToolboxDictionary scanline, FormList renderer, bool evenOdd, double gamma)
        {
            if (rasterizer.SaveProject())
            {
                scanline.NavigateCommand(rasterizer.rootVersion.addressMap, rasterizer.rootVersion.childSession, null);
                while (rasterizer.Connect(scanline, evenOdd, gamma))
                {
                    renderer.CloneActivator(scanline);
                }
            }

        }

        internal void SavePartition(BookmarkProvider rasterizer, ToolboxDictionary scanline, FormList renderer, RegistrySerializer spanGenerator)
        {
            if (rasterizer.SaveProject())
            {
                scanline.NavigateCommand(rasterizer.rootVersion.addressMap, rasterizer.rootVersion.childSession, null);
                spanGenerator.AttachTemplate();
                while (rasterizer.Connect(scanline, false, 1.0d))
                {
                    DeployResource(scanline, renderer, spanGenerator);
                }
            }
        }
        internal void DeployResource(ToolboxDictionary scanline, FormList renderer, RegistrySerializer spanGenerator)
        {
            int y = scanline.AttachMenu;
            for (int count = scanline.DisposeStub(), i = 1; i <= count; i++)
            {
                spanGenerator.UncheckDrive(this.uriCollection, 0, scanline.messageInitialized[i].uriCollection, y, scanline.messageInitialized[i].containerCache);
                renderer.NavigateAssembly(scanline.messageInitialized[i].uriCollection, y, scanline.messageInitialized[i].containerCache, this.uriCollection, 0, scanline.syncObjectHandle, scanline.messageInitialized[i].filterInitialized);
            }
        }
    }

}
