/*
 * Tries one of three table layouts on the item returned by SortCommand.DeleteLine(), chosen by
 * containerCache.ReplaceSymbol. Each layout casts the same containerCache object to its own type,
 * finds the rows for the item and wraps its data in an OutlineEditor. Each ends in FreeConfig,
 * which runs WindowInfo.PrintCommand. On a match it then calls EnableSymbol and
 * ProcessSettings.SortCommand; on a miss it calls FindSolution.
 */
using System;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class RegistryToken : ToolboxList
  {
    private EditorCollection containerCache;
    /// <summary>
    /// A 64-slot buffer that PrintCommand fills and ProcessSettings.SortCommand reads within one
    /// FreeConfig call; the same array is reused on every call on this instance.
    /// </summary>
    protected Int32[] cancelEnabled = new Int32[64];
    internal RegistryToken(EditorCollection versionCache)
      : base()
    {
      containerCache = versionCache;
    }
    public override bool QuoteSolution(Bookmark versionCache)
    {
      // The cast through object throws InvalidCastException if containerCache is not the type its
      // ReplaceSymbol value selects; any other value returns false.
      switch (containerCache.ReplaceSymbol)
      {
        case 1: return OpenTreeNode(versionCache, (AspectCollection)(object)containerCache);
        case 2: return OpenReference(versionCache, (ServerInfo)(object)containerCache);
        case 3: return NavigateDrive(versionCache, (MemoryInvoker)(object)containerCache);
        default: return false;
      }
    }
    private Boolean OpenTreeNode(Bookmark versionCache, AspectCollection rootContainer)
    {
      Int32 InterfaceRegistry = rootContainer.CloseNetwork.CheckDeployment(versionCache.SortCommand.DeleteLine().OpenReference);
      if (InterfaceRegistry == -1) { return false; }
      MenuItemResolver[] DatabaseProject = rootContainer.RegisterXmlFile[InterfaceRegistry];
      OutlineEditor ShellController = new OutlineEditor(null, null, new WindowInfo.ProcessLayout(), null, null, null);
      return EditFunction(DatabaseProject, versionCache, ShellController);
    }

    /// <summary>
    /// Rows are tried in order and the first success returns true; an empty array returns false.
    /// </summary>
    private Boolean EditFunction(MenuItemResolver[] versionCache, Bookmark rootContainer, OutlineEditor containerCache)
    {
      Boolean OldProject = false;
      for (Int32 j = 0; j < versionCache.Length; j++)
      {
        if (RegisterTreeNode(versionCache[j], rootContainer, containerCache)) { return true; }
      }
      return OldProject;
    }

    private Boolean RegisterTreeNode(MenuItemResolver versionCache, Bookmark rootContainer, OutlineEditor containerCache)
    {
      return FreeConfig(rootContainer, versionCache.ConnectSelection.Length, versionCache.ConnectSelection, 0, versionCache.ExtractQueue, containerCache);
    }
    private Boolean OpenReference(Bookmark versionCache, ServerInfo rootContainer)
    {
      // DisconnectMemory only tests membership; the row index comes from DisableDrive on
      // NavigateComponent.
      if (!containerCache.DisconnectMemory(versionCache.SortCommand.DeleteLine().OpenReference)) { return false; }
      BookmarkLayout RetrieveMenu = rootContainer.NavigateComponent;
      Int32 GetListStyle = RetrieveMenu.DisableDrive(versionCache.SortCommand.DeleteLine().OpenReference);
      MenuItemResolver[] DatabaseProject = rootContainer.RegisterXmlFile[GetListStyle];
      OutlineEditor ShellController = new OutlineEditor(null, null, new ProcessSettings.DialogFactory(), RetrieveMenu, null, null);
      return EditFunction(DatabaseProject, versionCache, ShellController);
    }
    private Boolean NavigateDrive(Bookmark versionCache, MemoryInvoker rootContainer)
    {
      // Only JoinConnection[0] is used for the lookup. FreeConfig then gets JoinConnection.Length
      // - 1 as the count and 1 as the fourth argument, where RegisterTreeNode passes 0; with 3
      // entries the count is 2.
      Int32 InterfaceRegistry = rootContainer.JoinConnection[0].CheckDeployment(versionCache.SortCommand.DeleteLine().OpenReference);
      if (InterfaceRegistry == -1) { return false; }

      Int32[] BuildFile = rootContainer.ExtractQueue;
      ProcessSettings.OptionsDesigner WindowOption = new ProcessSettings.OptionsDesigner(rootContainer.JoinConnection);
      OutlineEditor ShellController = new OutlineEditor(null, null, WindowOption, WindowOption.OrderMenuItem, null, null);
      return FreeConfig(versionCache, rootContainer.JoinConnection.Length - 1, WindowOption.OrderMenuItem, 1, BuildFile, ShellController);
    }

    private Boolean FreeConfig(Bookmark versionCache, Int32 rootContainer, Int32[] containerCache, Int32 cancelEnabled, Int32[] outputList, OutlineEditor activeCancel)
    {
      Int32 AllocateScript = 0;
      // AllocateScript is set through ref and used as the end position on both outcomes; if
      // PrintCommand leaves it untouched, it stays 0.
      if (WindowInfo.PrintCommand(versionCache, rootContainer, containerCache, cancelEnabled, activeCancel.NavigateRegistry, activeCancel.RemoveStream, ref AllocateScript, this.cancelEnabled, null))
      {
        versionCache.SortCommand.EnableSymbol(versionCache.SortCommand.AttachPartition, AllocateScript);
        // The count goes on plus one, so a row of 2 entries is passed as 3.
        ProcessSettings.SortCommand(versionCache, rootContainer + 1, this.cancelEnabled, outputList, AllocateScript);
        return true;
      }
      versionCache.SortCommand.FindSolution(versionCache.SortCommand.AttachPartition, AllocateScript);
      return false;
    }
  }
}
