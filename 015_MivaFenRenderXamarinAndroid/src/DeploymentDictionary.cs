/*
 * Drives row-by-row rendering of a rasterized path. The rasterizer is prepared with ViewDomain,
 * the scanline is sized to the rasterizer's column range, and each row returned by ExtractMethod
 * is passed to the renderer. ListMemory paints rows from the coverage alone. CheckAddin first has
 * the shader fill the shared color array for each span, then sends those colors together with the
 * span's coverage.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentDictionary
    {
        /// <summary>
        /// Color scratch array shared by every span. The shader writes into it from index 0, so it
        /// must be at least as long as the widest span.
        /// </summary>
        internal int[] nextName;

        // Constructor
        internal DeploymentDictionary(int[] colors)
        {
            nextName = colors;
        }

        internal void ListMemory(IconManager rasterizer, MethodEventArgs scanLine, PageFactory renderer, bool binary)
        {
            if (rasterizer.ViewDomain())
            {
                scanLine.UpdateDialog(rasterizer.dataCount.childOptions, rasterizer.dataCount.captionSet, null);
                while (rasterizer.ExtractMethod(scanLine, binary))
                {
                    renderer.UpdateFile(scanLine);
                }
            }
        }

        internal void CheckAddin(IconManager rasterizer, MethodEventArgs scanLine, PageFactory renderer, StreamSet shader)
        {
            if (rasterizer.ViewDomain())
            {
                scanLine.UpdateDialog(rasterizer.dataCount.childOptions, rasterizer.dataCount.captionSet, null);

                shader.EditServer();

                while (rasterizer.ExtractMethod(scanLine, false))
                {
                    UncheckOptions(scanLine, renderer, shader);
                }
            }
        }

        internal void UncheckOptions(MethodEventArgs scanLine, PageFactory renderer, StreamSet shader)
        {
            int y = scanLine.UpdateAssistant;
            int spanCount = scanLine.ExtractStream();

            for (int i = 1; i <= spanCount; i++)
            {
                shader.DeleteCommand(nextName, 0, scanLine.urlInitialized[i].nextName, y, scanLine.urlInitialized[i].firstOutput);
                renderer.InsertTreeNode(scanLine.urlInitialized[i].nextName, y, scanLine.urlInitialized[i].firstOutput, nextName, 0, scanLine.pathInstance, scanLine.urlInitialized[i].optionsHandle);
            }
        }
    }
}
