/*
 * Finds, for the item returned by SortCommand.DeleteLine(), the nearest entry before
 * AttachPartition in SortCommand.DisableOptions that NavigateDrive.SortContext classes as 0. The
 * two are then joined through BookmarkResolver.ExtractMethod. Between calls, the Bookmark's own
 * DisableOptions and AllocateDevice fields hold the scan limit and the last index found. Each call
 * therefore scans only the entries added since the previous call.
 */
using System;
using System.Linq;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class WindowEventArgs : MemorySet
  {
    private StoreService versionCache;
    internal WindowEventArgs(StoreService versionCache)
      : base(FunctionResolver.OpenNode(82368))
    {
      this.versionCache = versionCache;
    }
    public override bool QuoteSolution(Bookmark versionCache)
    {
      ActivatorSerializer LCSProject = versionCache.SortCommand;
      Int32 OrderTree = this.versionCache.TestPane.CheckDeployment(LCSProject.DeleteLine().OpenReference);
      if (OrderTree < 0) { return false; }

      RegistryInvoker RegisterFilename = versionCache.NavigateDrive;
      RegisterFilename.NavigateRegistry(8);

      // If AttachPartition has moved below the saved limit, the saved result no longer applies and
      // both fields are reset.
      if (versionCache.DisableOptions > LCSProject.AttachPartition)
      {
        versionCache.DisableOptions = 0;
        versionCache.AllocateDevice = -1;
      }
      // With AttachPartition 5 and a limit of 2, entries 4 and 3 are checked. If neither matches,
      // the index found by an earlier call stays in AllocateDevice.
      for (Int32 CheckDataGridView = LCSProject.AttachPartition; CheckDataGridView > versionCache.DisableOptions; CheckDataGridView--)
      {
        RegistryInvoker.TemplateTable HostService = RegisterFilename.SortContext(LCSProject.DisableOptions[CheckDataGridView - 1]);
        if (HostService == 0) { versionCache.AllocateDevice = CheckDataGridView - 1; break; }
      }
      versionCache.DisableOptions = LCSProject.AttachPartition;
      if (versionCache.AllocateDevice == -1)
      {
        LCSProject.ExtractFunction(0, LCSProject.AttachPartition + 1);
        return false;
      }

      Int32 LeftTreeNode = versionCache.AllocateDevice;
      Int32 SplitProjectDatabases = this.versionCache.UpdateOptions.CheckDeployment(LCSProject.DisableOptions[LeftTreeNode].OpenReference);
      if (SplitProjectDatabases == -1)
      {
        LCSProject.ExtractFunction(LeftTreeNode, LCSProject.AttachPartition + 1);
        return false;
      }

      Int32 OriginalProject = this.versionCache.BuildFile[SplitProjectDatabases].Length;
      // An empty row returns false, since SplitWindow would otherwise be -1.
      if (OriginalProject == 0)
      {
        LCSProject.ExtractFunction(LeftTreeNode, LCSProject.AttachPartition + 1);
        return false;
      }
      Int32 SplitWindow;
      Int32 RenameDrive = LCSProject.DisableOptions[LeftTreeNode].RebuildDatabase();
      Int32 JoinTeltanex = LCSProject.DeleteLine().RebuildDatabase();
      Int32 AttachSymbol = LCSProject.DeleteLine().DetachSymbol();
      // The last entry of the row is used unless both RebuildDatabase values are the same nonzero
      // value and DetachSymbol is positive. A row of 4 with DetachSymbol 2 then gives index 1;
      // otherwise the index is 3.
      if (RenameDrive != 0 && RenameDrive == JoinTeltanex && AttachSymbol > 0)
      {
        SplitWindow = Math.Min(OriginalProject, LCSProject.DeleteLine().DetachSymbol()) - 1;
      }
      else { SplitWindow = OriginalProject - 1; }

      StreamDictionary NavigateProject = this.versionCache.RegisterDatabase[OrderTree];
      Int32 DisconnectProcess = NavigateProject.DisconnectProcess;
      DeviceAttribute OpenNode = this.versionCache.AddOutline(SplitProjectDatabases, SplitWindow, DisconnectProcess);
      return BookmarkResolver.ExtractMethod(versionCache, NavigateProject, OpenNode, this.versionCache.PrintView, LeftTreeNode);
    }
  }
}
