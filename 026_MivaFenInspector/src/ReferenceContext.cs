using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Reads the metrics of a Type 1 font from its AFM file, for EmulatorInvoker: the library's own
    /// AFM reader (MivaFen.NetCore.ProjectQueue) does the parsing, and its values are passed on in
    /// the form PageTree gives for a PFM file.
    /// </summary>
    internal static class ReferenceContext
    {
        internal static TreeNode OrderPartition(Stream stream)
        {
            MivaFen.NetCore.DatabaseLayout metrics = MivaFen.NetCore.ProjectQueue.ReducePage(stream);
            TreeNode result = new TreeNode()
            {
                AddAssembly = metrics.EnableForm,
                ExitToolbar = metrics.UnregisterNode,
                CloneMenuItem = metrics.DisposeStore,
                DetachVector = metrics.IncreaseIcon,
                DetachRegistry = metrics.SearchSolution,
                FreeView = metrics.PublishPackage,
                OrderComponent = metrics.GenerateStore,
                ViewVector = metrics.FreeOptions,
                BuildBitmap = metrics.SplitPane,
                ClearResource = metrics.ToggleTemplate,
                ResolveImage = metrics.ResolveTextFile,
                ChangeDomain = metrics.FindAssembly
            };
            foreach (var width in metrics.OpenResource)
            {
                result.LoadReference[width.Key] = width.Value;
            }
            return result;
        }
    }
}
