/*
 * Fills the detail tree with a breakdown of one ClientInfo. It covers bounds computed over
 * SaveDevice.AddAssembly and its four entries, shown both after page.ReduceOptions and raw, then
 * TestOutline values, template lookups and the optional ExitToolbar and EditBuilder sections. The
 * same bounds and runtime-event groups are then repeated under a row for every OrderComponent
 * entry. Every AppendNode runs inside one BeginUnboundLoad/EndUnboundLoad pair on detailTree, and
 * many rows carry a ProcessDictionary or the component itself as their tag. The method returns the
 * NetworkScope computed for the top-level AddAssembly array.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MivaFen.Inspector.Properties;

namespace MivaFen.Inspector
{
  public partial class BookmarkInvoker : XtraUserControl
  {
    /// <summary>
    /// Appends nodes for lineAvailable and returns the scope that GetPointsBounds computes from
    /// SaveDevice.AddAssembly; the per-function scopes built in the loop are not returned. Nothing
    /// here clears detailTree, so any nodes already present stay and the new root rows are added
    /// after them.
    /// </summary>
    private NetworkScope ShowTextDetails(ClientInfo lineAvailable)
    {
      // BeginUnboundLoad defers the tree's updates until the matching EndUnboundLoad at the end,
      // so the many appends below are applied as one batch.
      detailTree.BeginUnboundLoad();
      // eventObject holds the bounds over the whole AddAssembly array, and MapToPage turns it into
      // a ResourceTree. The first group below shows the mapped values and the second the raw
      // scope, each as a summary row with four child rows.
      NetworkScope eventObject = GetPointsBounds(lineAvailable.SaveDevice.AddAssembly);
      ResourceTree eventResourcesCmdTree = MapToPage(eventObject);
      TreeListNode treeListNode1 = detailTree.AppendNode(new object[] {
        Resources.FilterType, lineAvailable.SaveDevice.HidePartition }, null);
      TreeListNode treeListNode2 = detailTree.AppendNode(new object[] {
        Resources.DocsMasterToken, Resources.FileHandlerKeyword }, null);
      // The summary row formats the four mapped values into QuickityProps, and the four children
      // repeat each value alone through AsyncAddr, so summary and children must be fed the same
      // fields in the same order.
      TreeListNode parentNode1 = detailTree.AppendNode(new object[] {
        Resources.WindowListHelper, string.Format(Resources.QuickityProps, eventResourcesCmdTree.SaveLine, eventResourcesCmdTree.RebuildAddin, eventResourcesCmdTree.AttachDrive, eventResourcesCmdTree.ToggleDatabase) }, treeListNode2);
      detailTree.AppendNode(new object[] {
        Resources.TraceProps, string.Format(Resources.AsyncAddr, eventResourcesCmdTree.SaveLine) }, parentNode1);
      detailTree.AppendNode(new object[] {
        Resources.UnitTests, string.Format(Resources.AsyncAddr, eventResourcesCmdTree.RebuildAddin) }, parentNode1);
      detailTree.AppendNode(new object[] {
        Resources.EngineConnection, string.Format(Resources.AsyncAddr, eventResourcesCmdTree.AttachDrive) }, parentNode1);
      detailTree.AppendNode(new object[] {
        Resources.AddCommands, string.Format(Resources.AsyncAddr, eventResourcesCmdTree.ToggleDatabase) }, parentNode1);
      string str1 = Resources.QuickityProps;
      object[] objArray1 = new object[4] { eventObject.ReplaceComponent, eventObject.AttachDrive, eventObject.ToggleDatabase, eventObject.EditConfig };
      string str2 = string.Format(str1, objArray1);
      // The raw-scope group uses ReplaceComponent, AttachDrive, ToggleDatabase and EditConfig, a
      // different field set from the mapped ResourceTree's SaveLine, RebuildAddin, AttachDrive and
      // ToggleDatabase.
      TreeListNode parentNode2 = detailTree.AppendNode(new object[] {
        Resources.ProcessEvent, str2 }, treeListNode2);
      detailTree.AppendNode(new object[] {
        Resources.SortEvents, string.Format(Resources.AsyncAddr, eventObject.ReplaceComponent) }, parentNode2);
      detailTree.AppendNode(new object[] {
        Resources.OperationProps, string.Format(Resources.AsyncAddr, eventObject.AttachDrive) }, parentNode2);
      detailTree.AppendNode(new object[] {
        Resources.CommandProps, string.Format(Resources.AsyncAddr, eventObject.ToggleDatabase) }, parentNode2);
      detailTree.AppendNode(new object[] {
        Resources.ComponentToggle, string.Format(Resources.AsyncAddr, eventObject.EditConfig) }, parentNode2);
      treeListNode2.Expanded = false;
      // Indexes 0 to 3 of AddAssembly are read directly, so the array needs at least four entries;
      // with fewer, the indexing throws IndexOutOfRangeException. Each entry is passed through
      // page.ReduceOptions, giving the four mapped ActionLists used by the first runtime-event
      // row.
      ActionList[] relationalAssistant = lineAvailable.SaveDevice.AddAssembly;
      ActionList setThreadRestrict = this.page.ReduceOptions(relationalAssistant[0]);
      ActionList updateRover = this.page.ReduceOptions(relationalAssistant[1]);
      ActionList applyControl = this.page.ReduceOptions(relationalAssistant[2]);
      ActionList testConsole = this.page.ReduceOptions(relationalAssistant[3]);
      TreeListNode parentNode3 = detailTree.AppendNode(new object[] {
        Resources.DraftsRuntimeEvents, Resources.AddingUpTo100 }, null);
      // This row shows the page-reduced values of the four entries, eight numbers in
      // AttachNetwork. Its tag is a ProcessDictionary over the whole raw array, and each child row
      // is tagged with a dictionary for its own raw entry, even though the text shows the reduced
      // values.
      TreeListNode parentNode11 = detailTree.AppendNode(new object[] {
        Resources.WindowListHelper, string.Format(Resources.AttachNetwork, setThreadRestrict.SaveLine, setThreadRestrict.RebuildAddin, updateRover.SaveLine, updateRover.RebuildAddin, applyControl.SaveLine, applyControl.RebuildAddin, testConsole.SaveLine, testConsole.RebuildAddin) }, parentNode3, (object) new ProcessDictionary(relationalAssistant));
      detailTree.AppendNode(new object[] {
        Resources.FilterEngine, string.Format(Resources.QueryOutput, setThreadRestrict.SaveLine, setThreadRestrict.RebuildAddin) }, parentNode11, (object) new ProcessDictionary(relationalAssistant[0]));
      detailTree.AppendNode(new object[] {
        Resources.ToplevelToken, string.Format(Resources.QueryOutput, updateRover.SaveLine, updateRover.RebuildAddin) }, parentNode11, (object) new ProcessDictionary(relationalAssistant[1]));
      detailTree.AppendNode(new object[] {
        Resources.ArrayRuntime, string.Format(Resources.QueryOutput, applyControl.SaveLine, applyControl.RebuildAddin) }, parentNode11, (object) new ProcessDictionary(relationalAssistant[2]));
      detailTree.AppendNode(new object[] {
        Resources.ToplevelOptions, string.Format(Resources.QueryOutput, testConsole.SaveLine, testConsole.RebuildAddin) }, parentNode11, (object) new ProcessDictionary(relationalAssistant[3]));
      // Same layout as the row above, but fed the raw entries instead of the ReduceOptions
      // results, so the two sibling rows show reduced and unreduced values of the same four
      // entries with identical tags.
      string str3 = Resources.AttachNetwork;
      object[] objArray2 = new object[8]
      {
        relationalAssistant[0].SaveLine, relationalAssistant[0].RebuildAddin,
        relationalAssistant[1].SaveLine, relationalAssistant[1].RebuildAddin,
        relationalAssistant[2].SaveLine, relationalAssistant[2].RebuildAddin,
        relationalAssistant[3].SaveLine, relationalAssistant[3].RebuildAddin
      };
      string str4 = string.Format(str3, objArray2);
      TreeListNode treeListNode3 = detailTree.AppendNode(new object[] {
        Resources.ProcessEvent, str4 }, parentNode3, (object) new ProcessDictionary(relationalAssistant));
      detailTree.AppendNode(new object[] {
        Resources.FilterEngine, string.Format(Resources.QueryOutput, relationalAssistant[0].SaveLine, relationalAssistant[0].RebuildAddin) }, treeListNode3, (object) new ProcessDictionary(relationalAssistant[0]));
      detailTree.AppendNode(new object[] {
        Resources.ToplevelToken, string.Format(Resources.QueryOutput, relationalAssistant[1].SaveLine, relationalAssistant[1].RebuildAddin) }, treeListNode3, (object) new ProcessDictionary(relationalAssistant[1]));
      detailTree.AppendNode(new object[] {
        Resources.ArrayRuntime, string.Format(Resources.QueryOutput, relationalAssistant[2].SaveLine, relationalAssistant[2].RebuildAddin) }, treeListNode3, (object) new ProcessDictionary(relationalAssistant[2]));
      detailTree.AppendNode(new object[] {
        Resources.ToplevelOptions, string.Format(Resources.QueryOutput, relationalAssistant[3].SaveLine, relationalAssistant[3].RebuildAddin) }, treeListNode3, (object) new ProcessDictionary(relationalAssistant[3]));
      // Only this group is expanded here; the bounds group above and the ExitToolbar and
      // EditBuilder groups below are set collapsed.
      parentNode3.Expanded = true;
      // Six TestOutline values feed the InvestmentRoutingProps summary, and the six child rows
      // repeat them one by one in the same order.
      string str5 = Resources.InvestmentRoutingProps;
      object[] objArray3 = new object[6] { lineAvailable.TestOutline.ToggleDatabase, lineAvailable.TestOutline.EditConfig, lineAvailable.TestOutline.RemoveProcess, lineAvailable.TestOutline.DisposeMethod, lineAvailable.TestOutline.ExitAssistant, lineAvailable.TestOutline.EditSymbol };
      string str6 = string.Format(str5, objArray3);
      TreeListNode parentNode4 = detailTree.AppendNode(new object[] {
        Resources.MethodOperations, str6 }, null);
      detailTree.AppendNode(new object[] {
        Resources.DbToggle, string.Format(Resources.AsyncAddr, lineAvailable.TestOutline.ToggleDatabase) }, parentNode4);
      detailTree.AppendNode(new object[] {
        Resources.ConfigEditor, string.Format(Resources.AsyncAddr, lineAvailable.TestOutline.EditConfig) }, parentNode4);
      detailTree.AppendNode(new object[] {
        Resources.RemovingTheProcess, string.Format(Resources.AsyncAddr, lineAvailable.TestOutline.RemoveProcess) }, parentNode4);
      detailTree.AppendNode(new object[] {
        Resources.DisposingTheMethod, string.Format(Resources.AsyncAddr, lineAvailable.TestOutline.DisposeMethod) }, parentNode4);
      detailTree.AppendNode(new object[] {
        Resources.ExitAction, string.Format(Resources.AsyncAddr, lineAvailable.TestOutline.ExitAssistant) }, parentNode4);
      detailTree.AppendNode(new object[] {
        Resources.SelectionSymbol, string.Format(Resources.AsyncAddr, lineAvailable.TestOutline.EditSymbol) }, parentNode4);
      TreeListNode parentNode5;
      // The row is added only when ReduceDialog differs from the empty string, with PowertoyStyle
      // as its tag; a null ReduceDialog also passes this test and produces a row with a null
      // value.
      if(lineAvailable.ExtractOutline.ReduceDialog != "")
        parentNode5 = detailTree.AppendNode(new object[2]
        {
          Resources.OperationStyle,
          lineAvailable.ExtractOutline.ReduceDialog
        }, null, Resources.PowertoyStyle);
      TreeListNode treeListNode4 = detailTree.AppendNode(new object[] {
        Resources.ToplevelTags, Resources.MenuProps }, null);
      detailTree.AppendNode(new object[2]
      {
        Resources.Icon,
        lineAvailable.FreeActivator
      }, treeListNode4, Resources.Folder);
      detailTree.AppendNode(new object[] {
        Resources.ClientHandler, string.Format(Resources.AsyncAddr, lineAvailable.SaveDevice.ProcessMenu) }, treeListNode4);
      detailTree.AppendNode(new object[] {
        Resources.PingTheServer, lineAvailable.SaveDevice.PublishReference }, treeListNode4);
      // Substring(1) drops the first character of the text CleanPackage returns, so that text must
      // be non-empty, or Substring throws ArgumentOutOfRangeException.
      detailTree.AppendNode(new object[] {
        Resources.AdmitObject, lineAvailable.ExtractTemplate.CleanPackage(SelectionLoader.messageID, Resources.RangeStart).Substring(1) }, treeListNode4);
      // str7 keeps MediaQueryState unless the windowID entry is an AddinHelper or a DriveLoader.
      // The AddinHelper case is tried first and appends MathPowertoyTransformRunAsync when its
      // childCategory entry is non-null; the DriveLoader case shows AddMethod without its first
      // character. A null entry or any other type leaves the default.
      string str7 = Resources.MediaQueryState;
      AddinHelper local1 = lineAvailable.ExtractTemplate[SelectionLoader.windowID] as AddinHelper;
      if(local1 != null)
      {
        str7 = local1.CleanPackage(SelectionLoader.queryToken, Resources.Ellipsis).Substring(1);
        if(local1[SelectionLoader.childCategory] != null)
          str7 += Resources.MathPowertoyTransformRunAsync;
      }
      else
      {
        DriveLoader local2 = lineAvailable.ExtractTemplate[SelectionLoader.windowID] as DriveLoader;
        if(local2 != null)
          str7 = local2.AddMethod.Substring(1);
      }
      detailTree.AppendNode(new object[] {
        Resources.BroadcasterKeyword, str7 }, treeListNode4);
      // The row shows Least when the text CleanPackage returns for nextKeywords contains
      // Resources.Width, and Note otherwise; conceptID is used only for this test.
      string conceptID = lineAvailable.ExtractTemplate.CleanPackage(SelectionLoader.nextKeywords, "");
      detailTree.AppendNode(new object[] {
        Resources.ToplevelRoot, conceptID.IndexOf(Resources.Width) != -1 ? Resources.Least : Resources.Note }, treeListNode4);
      string str8 = Resources.Note;
      AddinHelper local3 = lineAvailable.ExtractTemplate;
      // When previousOptions holds a SolutionList (the descendant fonts), the lookup moves to its
      // one entry. If that entry is not an AddinHelper, local3 becomes null and the row keeps the
      // Note value.
      SolutionList local4 = (object) local3[SelectionLoader.previousOptions] as SolutionList;
      if(local4 != null)
        local3 = (object) local4[0] as AddinHelper;
      // str8 becomes Least only if local3 is an AddinHelper whose log entry is itself an
      // AddinHelper with at least one of wrapperPosition, parentFilter or currentSession non-null;
      // a null or other-typed value at any step leaves Note.
      if(local3 != null && (local3[SelectionLoader.log] is AddinHelper local5 && (local5[SelectionLoader.wrapperPosition] != null || local5[SelectionLoader.parentFilter] != null || local5[SelectionLoader.currentSession] != null)))
        str8 = Resources.Least;
      detailTree.AppendNode(new object[] {
        Resources.RegionKeyword, str8 }, treeListNode4);
      // The whole section is skipped when ExitToolbar is null; EditConfig and its EditBuilder are
      // dereferenced without checks, so they must be non-null whenever ExitToolbar is set.
      if(lineAvailable.SaveDevice.ExitToolbar != null)
      {
        TreeListNode treeListNode5 = detailTree.AppendNode(new object[] {
          Resources.MediaArray, Resources.FolderChild }, null);
        // The GroupsFlush row defaults to ResolveNetwork's ToString() text with a null tag. Value
        // 2 shows SaveAspect tagged EchoLeer, and values 1 and 3 show Note, so a value of 3 gives
        // the Note text and a null tag.
        string str9 = lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.ResolveNetwork.ToString();
        string str10 = (string) null;
        if((int) lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.ResolveNetwork == 2 || (int) lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.ResolveNetwork == 3 || ((int) lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.ResolveNetwork == 1))
        {
          if((int) lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.ResolveNetwork == 2)
          {
            str10 = Resources.EchoLeer;
            str9 = lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.SaveAspect;
          }
          else
            str9 = Resources.Note;
        }
        TreeListNode parentNode6 = detailTree.AppendNode(new object[2]
        {
          Resources.GroupsFlush,
          str9
        }, treeListNode5, str10);
        // For ResolveNetwork 1, the ScreenDictionary row lists every sixth FreeView element from
        // index 0, formatted through EchoLeading with the invariant culture so the output does not
        // follow the user's locale. A 13-element array yields indexes 0, 6 and 12, and a null
        // array leaves the row empty. Any other value shows SaveAspect instead and tags the row
        // with Note.
        string str11 = (string) null;
        double[] freeView = lineAvailable.SaveDevice.ExitToolbar.EditConfig.FreeView;
        StringBuilder stringBuilder = new StringBuilder();
        if((int) lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.ResolveNetwork == 1)
        {
          if(freeView != null)
          {
            for(int startLine = 0; startLine < freeView.Length; startLine += 6)
              stringBuilder.AppendFormat(CultureInfo.InvariantCulture, Resources.EchoLeading, (object) freeView[startLine]);
          }
        }
        else
        {
          StringBuilder stringBuilder2 = stringBuilder.Append(lineAvailable.SaveDevice.ExitToolbar.EditConfig.EditBuilder.SaveAspect);
          str11 = Resources.Note;
        }
        TreeListNode parentNode7 = detailTree.AppendNode(new object[2]
        {
          Resources.ScreenDictionary,
          stringBuilder.ToString()
        }, treeListNode5, str11);
        // The last three rows format single values, DisposeMethod through AsyncAddr and
        // ExitAssistant and EditSymbol through CacheUp, and the group is then collapsed.
        TreeListNode treeListNode6 = detailTree.AppendNode(new object[] {
          Resources.ExecutionProps, string.Format(Resources.AsyncAddr, lineAvailable.SaveDevice.ExitToolbar.DisposeMethod) }, treeListNode5);
        TreeListNode treeListNode7 = detailTree.AppendNode(new object[] {
          Resources.ExactStyle, string.Format(Resources.CacheUp, lineAvailable.SaveDevice.ExitToolbar.ExitAssistant) }, treeListNode5);
        TreeListNode treeListNode8 = detailTree.AppendNode(new object[] {
          Resources.CacheLimit, string.Format(Resources.CacheUp, lineAvailable.SaveDevice.ExitToolbar.EditSymbol) }, treeListNode5);
        treeListNode5.Expanded = false;
      }
      // Builds the same two rows as the ExitToolbar section, read from EditBuilder.SaveLine, with
      // the same handling of ResolveNetwork 1, 2 and 3 and the same every-sixth sampling of
      // FreeView. It has no DisposeMethod, ExitAssistant or EditSymbol rows, and the two sections
      // share no code, so a rule changed in one must be repeated in the other.
      if(lineAvailable.SaveDevice.EditBuilder != null)
      {
        TreeListNode treeListNode9 = detailTree.AppendNode(new object[] {
          Resources.ServerStyle, Resources.FolderChild }, null);
        string str13 = lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.ResolveNetwork.ToString();
        string str14 = (string) null;
        if((int) lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.ResolveNetwork == 2 || (int) lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.ResolveNetwork == 3 || ((int) lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.ResolveNetwork == 1))
        {
          if((int) lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.ResolveNetwork == 2)
          {
            str14 = Resources.EchoLeer;
            str13 = lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.SaveAspect;
          }
          else
            str13 = Resources.Note;
        }
        TreeListNode parentNode8 = detailTree.AppendNode(new object[2]
        {
          Resources.GroupsFlush,
          str13
        }, treeListNode9, str14);
        string str15 = (string) null;
        double[] freeView = lineAvailable.SaveDevice.EditBuilder.SaveLine.FreeView;
        StringBuilder stringBuilder = new StringBuilder();
        if((int) lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.ResolveNetwork == 1)
        {
          if(freeView != null)
          {
            for(int startLine = 0; startLine < freeView.Length; startLine += 6)
              stringBuilder.AppendFormat(CultureInfo.InvariantCulture, Resources.EchoLeading, (object) freeView[startLine]);
          }
        }
        else
        {
          StringBuilder stringBuilder2 = stringBuilder.Append(lineAvailable.SaveDevice.EditBuilder.SaveLine.EditBuilder.SaveAspect);
          str15 = Resources.Note;
        }
        TreeListNode parentNode9 = detailTree.AppendNode(new object[2]
        {
          Resources.ScreenDictionary,
          stringBuilder.ToString()
        }, treeListNode9, str15);
        treeListNode9.Expanded = false;
      }
      // One child follows per OrderComponent entry; with an empty list only this header row is
      // added. Under each child, the bounds, mapped-bounds and runtime-event groups from the top
      // of the method are rebuilt from that component's ExitAssistant.
      TreeListNode parentNode10 = detailTree.AppendNode(new object[] {
        Resources.ProgramCmdRoot, lineAvailable.SaveDevice.HidePartition }, null);
      for(int index = 0; index < lineAvailable.SaveDevice.OrderComponent.Count; ++index)
      {
        // The label is "functions [" plus the index plus EventDiagram, so index 2 gives a label
        // starting "functions [2". The value joins DisposeMethod and ToggleDatabase with the
        // AttachHtml and ProcessPath resources, and the row's tag is the component itself.
        TreeListNode treeListNode5 = detailTree.AppendNode(new object[2]
        {
          "functions [" + (object) index + Resources.EventDiagram,
          lineAvailable.SaveDevice.OrderComponent[index].DisposeMethod + Resources.AttachHtml + lineAvailable.SaveDevice.OrderComponent[index].ToggleDatabase + Resources.ProcessPath
        }, parentNode10, lineAvailable.SaveDevice.OrderComponent[index]);
        // functionEvent is a second name for functionScope; both hold the bounds of this
        // component's ExitAssistant, which MapToPage turns into the ResourceTree shown in the
        // DraftsTemplate group.
        NetworkScope functionScope = GetPointsBounds(lineAvailable.SaveDevice.OrderComponent[index].ExitAssistant);
        NetworkScope functionEvent = functionScope;
        ResourceTree resourceTree = MapToPage(functionEvent);
        TreeListNode treeListNode6 = detailTree.AppendNode(new object[] {
          Resources.TransformSrc, Resources.FolderChild }, treeListNode5, null);
        string str16 = Resources.QuickityProps;
        object[] objArray4 = new object[4] { resourceTree.SaveLine, resourceTree.RebuildAddin, resourceTree.AttachDrive, resourceTree.ToggleDatabase };
        string str17 = string.Format(str16, objArray4);
        TreeListNode parentNode12 = detailTree.AppendNode(new object[] {
          Resources.DraftsTemplate, str17 }, treeListNode6);
        detailTree.AppendNode(new object[] {
          Resources.TraceProps, string.Format(Resources.AsyncAddr, resourceTree.SaveLine) }, parentNode12);
        detailTree.AppendNode(new object[] {
          Resources.UnitTests, string.Format(Resources.AsyncAddr, resourceTree.RebuildAddin) }, parentNode12);
        detailTree.AppendNode(new object[] {
          Resources.EngineConnection, string.Format(Resources.AsyncAddr, resourceTree.AttachDrive) }, parentNode12);
        detailTree.AppendNode(new object[] {
          Resources.AddCommands, string.Format(Resources.AsyncAddr, resourceTree.ToggleDatabase) }, parentNode12);
        string str18 = Resources.QuickityProps;
        object[] objArray5 = new object[4] { functionEvent.ReplaceComponent, functionEvent.AttachDrive, functionEvent.ToggleDatabase, functionEvent.EditConfig };
        string str19 = string.Format(str18, objArray5);
        TreeListNode parentNode13 = detailTree.AppendNode(new object[] {
          Resources.ProcessEvent, str19 }, treeListNode6);
        detailTree.AppendNode(new object[] {
          Resources.SortEvents, string.Format(Resources.AsyncAddr, functionEvent.ReplaceComponent) }, parentNode13);
        detailTree.AppendNode(new object[] {
          Resources.OperationProps, string.Format(Resources.AsyncAddr, functionEvent.AttachDrive) }, parentNode13);
        detailTree.AppendNode(new object[] {
          Resources.CommandProps, string.Format(Resources.AsyncAddr, functionEvent.ToggleDatabase) }, parentNode13);
        detailTree.AppendNode(new object[] {
          Resources.ComponentToggle, string.Format(Resources.AsyncAddr, functionEvent.EditConfig) }, parentNode13);
        // relationalAssistant, the four mapped ActionLists and parentNode3 are reused from the top
        // part and overwritten on each pass, so after the loop they refer to the last component.
        // Like AddAssembly, each ExitAssistant needs at least four entries. The new
        // DraftsRuntimeEvents row hangs under the function row rather than at root, and it is not
        // expanded here.
        relationalAssistant = lineAvailable.SaveDevice.OrderComponent[index].ExitAssistant;
        setThreadRestrict = this.page.ReduceOptions(relationalAssistant[0]);
        updateRover = this.page.ReduceOptions(relationalAssistant[1]);
        applyControl = this.page.ReduceOptions(relationalAssistant[2]);
        testConsole = this.page.ReduceOptions(relationalAssistant[3]);
        parentNode3 = detailTree.AppendNode(new object[] {
          Resources.DraftsRuntimeEvents, Resources.AddingUpTo100 }, treeListNode5);
        string str20 = Resources.AttachNetwork;
        object[] objArray6 = new object[8]
        {
          setThreadRestrict.SaveLine, setThreadRestrict.RebuildAddin,
          updateRover.SaveLine, updateRover.RebuildAddin,
          applyControl.SaveLine, applyControl.RebuildAddin,
          testConsole.SaveLine, testConsole.RebuildAddin
        };
        string str21 = string.Format(str20, objArray6);
        TreeListNode parentNode14 = detailTree.AppendNode(new object[] {
          Resources.WindowListHelper, str21 }, parentNode3, (object) new ProcessDictionary(relationalAssistant));
        detailTree.AppendNode(new object[] {
          Resources.FilterEngine, string.Format(Resources.QueryOutput, setThreadRestrict.SaveLine, setThreadRestrict.RebuildAddin) }, parentNode14, (object) new ProcessDictionary(relationalAssistant[0]));
        detailTree.AppendNode(new object[] {
          Resources.ToplevelToken, string.Format(Resources.QueryOutput, updateRover.SaveLine, updateRover.RebuildAddin) }, parentNode14, (object) new ProcessDictionary(relationalAssistant[1]));
        detailTree.AppendNode(new object[] {
          Resources.ArrayRuntime, string.Format(Resources.QueryOutput, applyControl.SaveLine, applyControl.RebuildAddin) }, parentNode14, (object) new ProcessDictionary(relationalAssistant[2]));
        detailTree.AppendNode(new object[] {
          Resources.ToplevelOptions, string.Format(Resources.QueryOutput, testConsole.SaveLine, testConsole.RebuildAddin) }, parentNode14, (object) new ProcessDictionary(relationalAssistant[3]));
        string str22 = Resources.AttachNetwork;
        object[] objArray7 = new object[8]
        {
          relationalAssistant[0].SaveLine, relationalAssistant[0].RebuildAddin,
          relationalAssistant[1].SaveLine, relationalAssistant[1].RebuildAddin,
          relationalAssistant[2].SaveLine, relationalAssistant[2].RebuildAddin,
          relationalAssistant[3].SaveLine, relationalAssistant[3].RebuildAddin
        };
        string str23 = string.Format(str22, objArray7);
        TreeListNode parentNode15 = detailTree.AppendNode(new object[] {
          Resources.ProcessEvent, str23 }, parentNode3, (object) new ProcessDictionary(relationalAssistant));
        detailTree.AppendNode(new object[] {
          Resources.FilterEngine, string.Format(Resources.QueryOutput, relationalAssistant[0].SaveLine, relationalAssistant[0].RebuildAddin) }, parentNode15, (object) new ProcessDictionary(relationalAssistant[0]));
        detailTree.AppendNode(new object[] {
          Resources.ToplevelToken, string.Format(Resources.QueryOutput, relationalAssistant[1].SaveLine, relationalAssistant[1].RebuildAddin) }, parentNode15, (object) new ProcessDictionary(relationalAssistant[1]));
        detailTree.AppendNode(new object[] {
          Resources.ArrayRuntime, string.Format(Resources.QueryOutput, relationalAssistant[2].SaveLine, relationalAssistant[2].RebuildAddin) }, parentNode15, (object) new ProcessDictionary(relationalAssistant[2]));
        detailTree.AppendNode(new object[] {
          Resources.ToplevelOptions, string.Format(Resources.QueryOutput, relationalAssistant[3].SaveLine, relationalAssistant[3].RebuildAddin) }, parentNode15, (object) new ProcessDictionary(relationalAssistant[3]));
      }
      // Closes the batch opened at the start. The returned scope is the one computed from
      // AddAssembly before the loop.
      detailTree.EndUnboundLoad();
      return eventObject;
    }
  }
}
