/*
 * Decides whether the item returned by SortCommand.DeleteLine() can be joined to a partner found
 * through NavigateDrive. If it can, the rows for both are handed to
 * BookmarkResolver.ExtractMethod. The current item must be listed in BatchBuildVector. The partner
 * must pass TestActivity, the RebuildDatabase and DetachSymbol values of both items must agree,
 * and the partner must be listed in SearchImage. Each rejection after the search starts calls
 * ExtractFunction with a position and AttachPartition + 1 before returning false.
 */
using System;
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class ProjectOptions : MemorySet
  {
    private PluginType versionCache;
    internal ProjectOptions(PluginType versionCache)
      : base(FunctionResolver.OpenNode(82265))
    {
      this.versionCache = versionCache;
    }

    public override bool QuoteSolution(Bookmark versionCache)
    {
      ActivatorSerializer LCSProject = versionCache.SortCommand;
      Int32 BatchBuildVector = this.versionCache.BatchBuildVector.CheckDeployment(LCSProject.DeleteLine().OpenReference);
      if (BatchBuildVector == -1) { return false; }

      RegistryInvoker RegisterFilename = versionCache.NavigateDrive;
      RegisterFilename.ExtractMethod(LCSProject.AttachPartition);
      // -15 is ...11110001 in binary, so the bits worth 2, 4 and 8 are cleared from TestOptions:
      // 0x0F becomes 0x01.
      RegisterFilename.NavigateRegistry(versionCache.TestOptions & -15);
      Int32[] DragXY = new Int32[1];
      if (!RegisterFilename.AttachAspect(DragXY))
      {
        // When AttachAspect finds no partner, the position it leaves in DragXY[0] is the start
        // passed to ExtractFunction.
        LCSProject.ExtractFunction(DragXY[0], LCSProject.AttachPartition + 1);
        return false;
      }
      if (!LCSProject.DisableOptions[RegisterFilename.RebuildToolbar].TestActivity())
      {
        LCSProject.ExtractFunction(RegisterFilename.RebuildToolbar, LCSProject.AttachPartition + 1);
        return false;
      }
      Int32 Filename = RegisterFilename.RebuildToolbar;
      Int32 RebuildDatabase = LCSProject.DeleteLine().RebuildDatabase();
      Int32 ExportComponent = LCSProject.DisableOptions[Filename].RebuildDatabase();
      Int32 DetachSymbol = LCSProject.DeleteLine().DetachSymbol();
      Int32 AttachSymbol = LCSProject.DisableOptions[Filename].DetachSymbol();
      Boolean IgnoreDiagram = false;
      // Accepted when both RebuildDatabase values are 0, or when both pairs match (such as 2,1 and
      // 2,1). When the RebuildDatabase values differ, it is accepted if either side has a positive
      // RebuildDatabase with DetachSymbol 0; && binds before ||.
      if (RebuildDatabase == ExportComponent)
      {
        if (RebuildDatabase == 0) { IgnoreDiagram = true; }
        else if (DetachSymbol == AttachSymbol) { IgnoreDiagram = true; };
      }
      else if (RebuildDatabase > 0 && DetachSymbol == 0 || ExportComponent > 0 && AttachSymbol == 0) { IgnoreDiagram = true; }
      if (!IgnoreDiagram)
      {
        LCSProject.ExtractFunction(RegisterFilename.RebuildToolbar, LCSProject.AttachPartition + 1);
        return false;
      }
      Int32 WrapTreeNode = this.versionCache.SearchImage.CheckDeployment(LCSProject.DisableOptions[Filename].OpenReference);
      if (WrapTreeNode == -1)
      {
        LCSProject.ExtractFunction(RegisterFilename.RebuildToolbar, LCSProject.AttachPartition + 1);
        return false;
      }

      StreamDictionary NavigateProject = this.versionCache.ProcessTreeNode[BatchBuildVector];
      Int32 DisconnectProcess = NavigateProject.DisconnectProcess;
      DeviceAttribute OpenNode = this.versionCache.DisconnectPane(WrapTreeNode, DisconnectProcess);

      // The partner's position Filename and the length of EnableNetwork[0] go along with the two
      // rows.
      return BookmarkResolver.ExtractMethod(versionCache, NavigateProject, OpenNode, this.versionCache.EnableNetwork[0].Length, Filename);
    }
  }
}
