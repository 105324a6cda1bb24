/*
 * Applies flag-driven adjustments from a FileLoader record to an OptionsOptions accumulator. Each
 * source value is converted through the DiskQueue's font before being added or subtracted.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono;

internal class ActivityProvider
{
    public ActivityProvider ()
    {
    }

    internal static bool SortPane (DiskQueue activeUserData, FileLoader generatorHandle, OptionsOptions filterList)
    {
        bool flag2 = false;
        short num = generatorHandle.SelectConfig;
        OtfFont FreeStore = activeUserData.FreeStore;
        // flag3 is computed once from the owning client's current PluginInfo. It gates bits 4 and
        // 8 in opposite directions, so at most one of those two adjustments can apply.
        bool flag3 = OptionsTree.LoadPath (activeUserData.OpenIcon.InsertDrive.generatorHandle);
        // Each bit of num is tested on its own. For example, num = 5 applies the bit 1 adjustment
        // and, when flag3 holds, the bit 4 one.
        if ((num & 1) == 1)
        {
            filterList.LoadPath += FreeStore.OpenAspect (generatorHandle.RebuildQueue);
        }
        if ((num & 2) == 2)
        {
            filterList.ListOutline += FreeStore.FormatPlugin (generatorHandle.DeployBookmark);
        }
        if ((num & 4) == 4)
        {
            if (flag3)
            {
                filterList.EnablePath += FreeStore.OpenAspect (generatorHandle.ResolveDevice);
            }
        }
        if ((num & 8) == 8)
        {
            if (!flag3)
            {
                // Unlike the other three branches, this one subtracts from its field.
                filterList.UpdateTreeNode -= FreeStore.FormatPlugin (generatorHandle.BatchBuildResource);
            }
        }
        return flag2;
    }
}
