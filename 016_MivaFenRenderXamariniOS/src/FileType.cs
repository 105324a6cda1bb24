/*
 * Drives a DriveType rasterizer line by line and hands each line to a ClientAttribute filler. Both
 * passes run only when CopyFile returns true, set up the line from rootValues, then loop for as
 * long as AddWindow reports another line.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS;

internal class FileType
{
    internal int[] versionAvailable;

    internal FileType(int[] buffer)
    {
        this.versionAvailable = buffer;
    }

    internal void TestAction(DriveType rasterizer, ToolbarConverter line, ClientAttribute filler, bool evenOdd)
    {
        if (rasterizer.CopyFile())
        {
            line.ReduceOptions(rasterizer.rootValues.currentCaption, rasterizer.rootValues.queryHeader, null);

            while (rasterizer.AddWindow(line, evenOdd))
            {
                filler.BatchBuildActivator(line);
            }
        }
    }

    internal void EnableDialog(DriveType rasterizer, ToolbarConverter line, ClientAttribute filler, ImageToken source)
    {
        if (rasterizer.CopyFile())
        {
            line.ReduceOptions(rasterizer.rootValues.currentCaption, rasterizer.rootValues.queryHeader, null);

            // GenerateFile runs once before the first line, and this pass always passes false as
            // the evenOdd argument.
            source.GenerateFile();

            while (rasterizer.AddWindow(line, false))
            {
                SaveMenu(line, filler, source);
            }
        }
    }


    internal void SaveMenu(ToolbarConverter line, ClientAttribute filler, ImageToken source)
    {
        int y = line.UnregisterBitmap;

        int l_Count = line.BatchBuildProcess();

        // For each entry, the shared buffer is first given to source.DetachTeltanex with that
        // entry's x, y and count, then read from index 0 as colors by EnableComponent. The buffer
        // must therefore be at least as long as the largest count.
        for (int i = 1; i <= l_Count; i++)
        {
            source.DetachTeltanex(this.versionAvailable, 0, line.generatorHeader[i].versionAvailable,
                y, line.generatorHeader[i].previousCancel);

            filler.EnableComponent(line.generatorHeader[i].versionAvailable, y, line.generatorHeader[i].previousCancel,
                this.versionAvailable, 0, line.colorInitialized, line.generatorHeader[i].valuesID);
        }
    }
}
