/*
 * Finds the rows for the item returned by SortCommand.DeleteLine() through CloseNetwork and
 * OrderPath. Each ResourceSerializer is then tried in turn with the inherited SplitTeltanex, and
 * the first success returns true.
 */
using System;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class StoreType : ProcessSettings
  {
    private ConfigConverter containerCache;
    internal StoreType(ConfigConverter versionCache)
      : base()
    {
      containerCache = versionCache;
    }
    public override bool QuoteSolution(Bookmark versionCache)
    {
      Int32 InterfaceRegistry = containerCache.CloseNetwork.CheckDeployment(versionCache.SortCommand.DeleteLine().OpenReference);
      if (InterfaceRegistry == -1) { return false; }
      WindowInfo.ProcessLayout Interval = new WindowInfo.ProcessLayout();
      // One ProcessLayout instance fills the first, third and fifth slots of the OutlineEditor.
      OutlineEditor ShellController = new OutlineEditor(Interval, null, Interval, null, Interval, null);
      // An index past the end of OrderPath returns false rather than throwing.
      if (InterfaceRegistry >= containerCache.OrderPath.Length) { return false; }
      ResourceSerializer[] SceneName = containerCache.OrderPath[InterfaceRegistry];
      return EditFunction(SceneName, versionCache, ShellController);
    }

    private Boolean EditFunction(ResourceSerializer[] versionCache, Bookmark rootContainer, OutlineEditor containerCache)
    {
      for (Int32 j = 0; j < versionCache.Length; j++)
      {
        // Each row's ConnectSelection, AttachContext and DetachActivator arrays go in with their
        // own lengths, together with its ExtractQueue.
        if (SplitTeltanex(rootContainer, versionCache[j].ConnectSelection.Length, versionCache[j].ConnectSelection, 0, versionCache[j].AttachContext, versionCache[j].AttachContext.Length, versionCache[j].DetachActivator, versionCache[j].DetachActivator.Length, versionCache[j].ExtractQueue, containerCache)) { return true; }
      }
      return false;
    }
  }
}
