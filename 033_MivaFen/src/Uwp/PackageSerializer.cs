/*
 * Attaches the current entry of a sequence to an earlier one: HideDockingPane checks the current
 * entry against one index table, scans backward for a candidate, looks that candidate up in a
 * second table, and DeleteMemory writes the difference between two points into the current entry's
 * record. The ProcessService carries TestDrive and ViewSelection between calls, so a later call
 * scans only entries added since the previous one.
 */
using System;

namespace MivaFen.Uwp
{
  internal class PackageSerializer
    : ResourceContext
  {
    private NodeConverter logCollection;

    internal PackageSerializer(NodeConverter logCollection)
      : base("MarkToBaseAttachment")
    {
      this.logCollection = logCollection;
    }

    public override bool HideDockingPane(ProcessService logCollection)
    {
      ActionEventArgs expliciteParams = logCollection.ListCommand;

      int paragraph = this.logCollection.JoinDialog.CloneReference(expliciteParams.CloseFile().EnableOptions);

      if (paragraph < 0)
      {
        return false;
      }

      ProjectService batchMenu = logCollection.ReplaceMenu;

      batchMenu.BatchBuildEmulator(8);

      // A saved bound beyond the current count is stale, so the bound and the remembered candidate
      // are both reset and the scan starts over.
      if (logCollection.TestDrive > expliciteParams.SelectAssistant)
      {
        logCollection.TestDrive = 0;
        logCollection.ViewSelection = -1;
      }

      // Walks backward down to, but not including, the saved bound; with SelectAssistant 5 and
      // TestDrive 2 it checks entries 4, 3 and 2, stopping at the first whose result stays zero.
      for (int loop = expliciteParams.SelectAssistant; loop > logCollection.TestDrive; loop--)
      {
        ProjectService.CommanselneNoer driveTeltanex = batchMenu.OpenFunction(expliciteParams.ToggleFile[loop - 1]);

        if (driveTeltanex == 0)
        {
          // When ViewPartition rejects the entry and the second table lacks it, the result becomes
          // the keywordsEnabled member, which the check below compares with zero.
          if (!ViewPartition(expliciteParams, loop - 1))
          {
            if (-1 == this.logCollection.FindDomain.CloneReference(expliciteParams.ToggleFile[loop - 1].EnableOptions))
            {
              driveTeltanex = ProjectService.CommanselneNoer.keywordsEnabled;
            }
          }
        }

        if (driveTeltanex == 0)
        {
          logCollection.ViewSelection = loop - 1;
          break;
        }
      }

      // Records the count just scanned so the next call resumes from here.
      logCollection.TestDrive = expliciteParams.SelectAssistant;

      // With no candidate, DeletePath receives the range from 0 to SelectAssistant + 1 before
      // false is returned.
      if (logCollection.ViewSelection == -1)
      {
        expliciteParams.DeletePath(0, expliciteParams.SelectAssistant + 1);
        return false;
      }

      int ways = logCollection.ViewSelection;

      int keywordsEnabled = this.logCollection.FindDomain.CloneReference(expliciteParams.ToggleFile[ways].EnableOptions);

      if (keywordsEnabled == -1)
      {
        expliciteParams.DeletePath(ways, expliciteParams.SelectAssistant + 1);

        return false;
      }

      PageOptions attachTypeArrowStyle = this.logCollection.HideDevice[paragraph];

      int dig = attachTypeArrowStyle.SortConfig;

      EditorSerializer column = this.logCollection.IncreaseDialog(keywordsEnabled, dig);

      return DeleteMemory(logCollection, attachTypeArrowStyle, column, this.logCollection.LoadXmlFile, ways);
    }

    /// <summary>
    /// Returns false only when the entry and the one before it both pass CloseFile, the earlier one
    /// fails PrintControl, both give the same RebuildBuilder value and the entry's nonzero
    /// RegisterGroup is exactly one above the earlier one's, e.g. groups 2 and 1; entry 0 and every
    /// other case return true.
    /// </summary>
    private bool ViewPartition(ActionEventArgs logCollection, int childUrl)
    {
      if (logCollection.ToggleFile[childUrl].CloseFile())
      {
        if (logCollection.ToggleFile[childUrl].RegisterGroup() != 0)
        {
          if (childUrl != 0)
          {
            if (!logCollection.ToggleFile[childUrl - 1].PrintControl())
            {
              if (logCollection.ToggleFile[childUrl - 1].CloseFile())
              {
                if (logCollection.ToggleFile[childUrl].RebuildBuilder() == logCollection.ToggleFile[childUrl - 1].RebuildBuilder())
                {
                  return !(logCollection.ToggleFile[childUrl].RegisterGroup() == logCollection.ToggleFile[childUrl - 1].RegisterGroup() + 1);
                }
              }
            }
          }

          return true;
        }
      }

      return true;
    }

    /// <summary>
    /// Instance form of the static overload: it finds the record by index in HideDevice and gets
    /// the second point source from IncreaseDialog, returning false before changing anything when
    /// that is null.
    /// </summary>
    private bool DeleteMemory(ProcessService logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance)
    {
      ActionEventArgs license = logCollection.ListCommand;

      PageOptions peer = this.logCollection.HideDevice[childUrl];

      int dig = peer.SortConfig;

      EditorSerializer editor = peer.EnableSymbol;

      EditorSerializer column = this.logCollection.IncreaseDialog(keywordsEnabled, dig);

      if (column == null)
      {
        return false;
      }

      license.UpdateSymbol(nameInstance, license.SelectAssistant + 1);

      double elementIn, anchorIn;

      editor.ShowConfig(logCollection.ShowPackage, out elementIn, out anchorIn);

      double verticalIn, horizontalIn;

      column.ShowConfig(logCollection.ShowPackage, out verticalIn, out horizontalIn);

      ComponentLayout timestamp = license.ExtractEmulator();

      timestamp.HideDeployment = (int)Math.Round(verticalIn - elementIn);

      timestamp.ViewPartition = (int)Math.Round(horizontalIn - anchorIn);

      timestamp.DeleteFile = 1;

      timestamp.DeleteMemory = (short)(nameInstance - license.SelectAssistant);

      license.syncObjectCount |= 8;

      ActionEventArgs node = license;

      int requestToken = license.SelectAssistant;

      node.SelectAssistant = requestToken + 1;

      return true;
    }

    /// <summary>
    /// Both point sources are evaluated against ShowPackage before ExtractEmulator supplies the
    /// record for the current position, which receives their rounded differences.
    /// </summary>
    internal static bool DeleteMemory(ProcessService logCollection, PageOptions childUrl, EditorSerializer keywordsEnabled, int addressList, int nameInstance)
    {
      ActionEventArgs license = logCollection.ListCommand;

      int dig = childUrl.SortConfig;

      EditorSerializer editor = childUrl.EnableSymbol;

      if (keywordsEnabled == null)
      {
        return false;
      }

      license.UpdateSymbol(nameInstance, license.SelectAssistant + 1);

      double elementIn, anchorIn;

      editor.ShowConfig(logCollection.ShowPackage, out elementIn, out anchorIn);

      double verticalIn, horizontalIn;

      keywordsEnabled.ShowConfig(logCollection.ShowPackage, out verticalIn, out horizontalIn);

      ComponentLayout compList = license.ExtractEmulator();

      // Math.Round rounds halves to even, so 2.5 becomes 2; with the record's point at (120.4, 30)
      // and the other at (100, 55.6) the fields get -20 and 26.
      compList.HideDeployment = (int)Math.Round(verticalIn - elementIn);

      compList.ViewPartition = (int)Math.Round(horizontalIn - anchorIn);

      compList.DeleteFile = 1;

      // Stores how far back the attached entry lies: nameInstance 3 with SelectAssistant 5 gives
      // -2.
      compList.DeleteMemory = (short)(nameInstance - license.SelectAssistant);

      license.syncObjectCount |= 8;

      ActionEventArgs cURI = license;

      int requestToken = license.SelectAssistant;

      // SelectAssistant advances by one only after the record has been filled.
      cURI.SelectAssistant = requestToken + 1;

      return true;
    }
  }
}
