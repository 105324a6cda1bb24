/*
 * Handles the item returned by SortCommand.DeleteLine() once its OpenReference is found in
 * CloseNetwork. ReplaceSymbol 1 uses the single SelectDrive for every match, ReplaceSymbol 2 uses
 * the OrderTreeNode entry at the lookup index, and other values return false. Both paths pass the
 * chosen DriveContext and DisposeIcon[AttachPartition] to TextFileInfo.FreeDialog, then move
 * AttachPartition forward by one.
 */
using System;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class Resource : MemorySet
  {
    private DockingPaneResolver versionCache;
    internal Resource(DockingPaneResolver versionCache)
      : base(FunctionResolver.OpenNode(82335))
    {
      this.versionCache = versionCache;
    }

    public override bool QuoteSolution(Bookmark versionCache)
    {
      ActivatorSerializer LCSProject = versionCache.SortCommand;
      Int32 LookupIndex = this.versionCache.CloseNetwork.CheckDeployment(LCSProject.DeleteLine().OpenReference);
      if (LookupIndex == -1) { return false; }

      if (this.versionCache.ReplaceSymbol == 1) { return OpenTreeNode(versionCache); }
      else if (this.versionCache.ReplaceSymbol == 2) { return OpenReference(versionCache, LookupIndex); }
      else { return false; }
    }
    private Boolean OpenTreeNode(Bookmark versionCache)
    {
      ActivatorSerializer LCSProject = versionCache.SortCommand;
      ProjectQueue WrapTreeNodes = (ProjectQueue)(object)this.versionCache;
      DriveContext SelectDrive = WrapTreeNodes.SelectDrive;
      // The result of FreeDialog is not checked; this path returns true and advances
      // AttachPartition either way.
      Boolean WindowDialog = TextFileInfo.FreeDialog(versionCache, SelectDrive, LCSProject.DisposeIcon[LCSProject.AttachPartition]);
      LCSProject.AttachPartition++;
      return true;
    }
    private Boolean OpenReference(Bookmark versionCache, Int32 rootContainer)
    {
      ActivatorSerializer LCSProject = versionCache.SortCommand;
      AspectOptions WrapTreeNodes = (AspectOptions)(object)this.versionCache;
      // An index past the end of OrderTreeNode returns false and leaves AttachPartition where it
      // was.
      if (rootContainer >= WrapTreeNodes.OrderTreeNode.Length) { return false; }
      DriveContext SelectDrive = WrapTreeNodes.OrderTreeNode[rootContainer];
      Boolean WindowDialog = TextFileInfo.FreeDialog(versionCache, SelectDrive, LCSProject.DisposeIcon[LCSProject.AttachPartition]);
      LCSProject.AttachPartition++;
      return true;
    }
  }
}
