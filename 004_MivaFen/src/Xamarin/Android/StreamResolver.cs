/*
 * For ReplaceSymbol 1, joins the item at AttachPartition to a partner found by
 * NavigateDrive.SearchView. It picks the MethodTable in BuildPane whose JoinNetwork equals the
 * partner's OpenReference. Through TextFileInfo.FreeDialog, that table's SplitMenu is applied to
 * the current item and its ProcessWindow to the partner, and AttachPartition then moves on to the
 * partner.
 */
using System;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class StreamResolver : MemorySet
  {
    private SelectionType versionCache;
    internal StreamResolver(SelectionType versionCache)
      : base(FunctionResolver.OpenNode(82306))
    {
      this.versionCache = versionCache;
    }
    public override bool QuoteSolution(Bookmark versionCache)
    {
      ActivatorSerializer LCSProject = versionCache.SortCommand;
      Int32 LookupIndex = this.versionCache.CloneCondition(LCSProject.DeleteLine().OpenReference);
      if (LookupIndex == -1) { return false; }

      if (this.versionCache.ReplaceSymbol == 1) { return OpenTreeNode(versionCache, LookupIndex); }
      else if (this.versionCache.ReplaceSymbol == 2) { return OpenReference(versionCache, LookupIndex); }
      else { return false; }
    }
    private Boolean OpenTreeNode(Bookmark versionCache, Int32 rootContainer)
    {
      ActivatorSerializer LCSProject = versionCache.SortCommand;
      RegistryInvoker RegisterFilename = versionCache.NavigateDrive;
      RegisterFilename.ExtractMethod(LCSProject.AttachPartition);

      Int32[] DragXY = new Int32[1];
      // If no partner is found, FindSolution runs up to the position SearchView left in DragXY[0].
      if (!RegisterFilename.SearchView(DragXY))
      {
        LCSProject.FindSolution(LCSProject.AttachPartition, DragXY[0]);
        return false;
      }

      Int32 Filename = RegisterFilename.RebuildToolbar;
      SelectionInvoker WrapTreeNodes = (SelectionInvoker)(object)this.versionCache;
      MethodTable[] FormRegistrys = WrapTreeNodes.BuildPane[rootContainer];
      MethodTable FormRegistry = null;
      // The first MethodTable whose JoinNetwork matches is used; if none matches, FindSolution
      // runs up to Filename + 1 and the method returns false.
      for (Int32 j = 0; j < FormRegistrys.Length; j++)
      {
        if (FormRegistrys[j].JoinNetwork == LCSProject.DisableOptions[Filename].OpenReference) { FormRegistry = FormRegistrys[j]; break; }
      }
      if (FormRegistry != null)
      {
        Boolean CursorDialog = FormRegistry.SplitMenu != null && TextFileInfo.FreeDialog(versionCache, FormRegistry.SplitMenu, LCSProject.DisposeIcon[LCSProject.AttachPartition]);
        Boolean WindowDialog = FormRegistry.ProcessWindow != null && TextFileInfo.FreeDialog(versionCache, FormRegistry.ProcessWindow, LCSProject.DisposeIcon[Filename]);
        // FindSolution runs if either FreeDialog call succeeded. Both calls have already run, so
        // the non-short-circuit | changes nothing.
        if (CursorDialog | WindowDialog)
        {
          LCSProject.FindSolution(LCSProject.AttachPartition, Filename + 1);
        }
        // Take AttachPartition 3 and a partner at 4. Without ProcessWindow, AttachPartition ends
        // at 4. With one, EnableSymbol(3, 6) runs and AttachPartition ends at 5.
        if (FormRegistry.ProcessWindow != null)
        {
          Filename++;
          LCSProject.EnableSymbol(LCSProject.AttachPartition, Filename + 1);
        }
        LCSProject.AttachPartition = Filename;
        return true;
      }
      LCSProject.FindSolution(LCSProject.AttachPartition, Filename + 1);
      return false;
    }
    private Boolean OpenReference(Bookmark versionCache, Int32 rootContainer)
    {
      return false;
    }
  }
}
