/*
 * DriveScope is an OutlineService that either builds a default attribute store or adopts a
 * supplied one. The default store includes an empty QueueOptions under namesAvailable and a nested
 * QueueType of event entries. The adopted store is given a QueueOptions under namesAvailable if it
 * lacks one. SearchConnection turns the names in UncheckEmulator into indexes through
 * valuesPosition.OrderPackage, or applies CleanEditor as text when there are no names. After the
 * base call it sets ReplaceTemplate and JoinForm from whichever of three flag words qualifies.
 * DeleteProject is one bit group of the shared DisposeActivator word.
 */
using System.Collections.Generic;
namespace MivaFen.Inspector {
  public class DriveScope : OutlineService {
    /// <summary>
    /// SearchAction is computed only after all defaults are in GenerateResource. The two EditStub
    /// entries get their FormatDisk and DeployDockingPane only after AttachAspect has run.
    /// </summary>
    public DriveScope(string firstContainer)
      : base(firstContainer) {
      BuildDialog(firstContainer);
      ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1637351);
      GenerateResource[SolutionEventArgs.wrapperHandle] = SolutionEventArgs.namesToken;
      GenerateResource[SolutionEventArgs.childContainer] = SolutionEventArgs.uriLength;
      GenerateResource[SolutionEventArgs.pathID] = SolutionEventArgs.userDataCache;
      // timerValues is filled at two indexes and wrapped in a QueueOptions stored under
      // timerHandle.
      double[] timerValues = new double[PaneScopeAspectDesigner.HideSolution(1637355)];
      timerValues[PaneScopeAspectDesigner.HideSolution(1637359)] = PaneScopeAspectDesigner.ReduceAspect(1637363);
      timerValues[PaneScopeAspectDesigner.HideSolution(1637371)] = PaneScopeAspectDesigner.ReduceAspect(1637375);
      GenerateResource[SolutionEventArgs.timerHandle] = new QueueOptions(timerValues);
      GenerateResource[SolutionEventArgs.uri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1637383));
      GenerateResource[SolutionEventArgs.versionInitialized] = new ControlConverter(firstContainer);
      GenerateResource[SolutionEventArgs.namesAvailable] = new QueueOptions();
      // eventQueues is a nested QueueType stored as a single value under activeOutput.
      QueueType eventQueues = new QueueType();
      eventQueues[SolutionEventArgs.messageDisposed] = SolutionEventArgs.messageDisposed;
      eventQueues[SolutionEventArgs.queryToken] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1637391));
      GenerateResource[SolutionEventArgs.activeOutput] = eventQueues;
      SearchAction = LineCollection.SplitBookmark(GenerateResource);
      AttachAspect(PaneScopeAspectDesigner.HideSolution(1637399) != 0);
      EditStub[PaneScopeAspectDesigner.HideSolution(1637403)].FormatDisk = new ProcessStream((DeviceInvoker)PaneScopeAspectDesigner.HideSolution(1637407), PaneScopeAspectDesigner.ReduceAspect(1637411));
      EditStub[PaneScopeAspectDesigner.HideSolution(1637419)].DeployDockingPane = new OptionsOptions((byte)PaneScopeAspectDesigner.HideSolution(1637423), (byte)PaneScopeAspectDesigner.HideSolution(1637427), (byte)PaneScopeAspectDesigner.HideSolution(1637431));
    }
    /// <summary>
    /// Unlike the public constructor, this skips BuildDialog. If the supplied store has no
    /// QueueOptions under namesAvailable (missing, or another type), an empty one is written into
    /// the caller's QueueType itself. DisconnectDirectory runs last, after AttachAspect.
    /// </summary>
    internal DriveScope(string firstContainer, QueueType activeAddress, bool userDataDisposed, bool currentNode)
      : base(firstContainer) {
      ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1637435);
      QueueOptions cache = activeAddress[SolutionEventArgs.namesAvailable] as QueueOptions;
      if (cache == null) {
        cache = new QueueOptions();
        activeAddress[SolutionEventArgs.namesAvailable] = cache;
      }
      GenerateResource = activeAddress;
      if (userDataDisposed) {
        timer = firstContainer;
        SearchAction = LineCollection.SplitBookmark(GenerateResource);
      }
      AttachAspect(currentNode);
      DisconnectDirectory();
    }
    /// <summary>
    /// Read-modify-write of one bit group in DisposeActivator: the getter masks and compares, and
    /// the setter ORs in or ANDs out its mask, keeping the other bits.
    /// </summary>
    public bool DeleteProject {
      get {
        int sequence = DisposeActivator;
        return (sequence & PaneScopeAspectDesigner.HideSolution(1637215)) == PaneScopeAspectDesigner.HideSolution(1637219);
      }
      set {
        int sequence = DisposeActivator;
        if (value) {
          sequence |= PaneScopeAspectDesigner.HideSolution(1637223);
        }
        else {
          sequence &= PaneScopeAspectDesigner.HideSolution(1637227);
        }
        DisposeActivator = sequence;
      }
    }
    /// <summary>
    /// With no names, the CleanEditor text goes through ChangeVector. Otherwise each name is looked
    /// up in turn, and indexes that pass the comparison are collected in name order, with
    /// duplicates kept. IncreaseDevice is assigned only when the count exceeds a constant;
    /// otherwise the earlier selection stays.
    /// </summary>
    internal override void SearchConnection(ConditionHelper firstContainer) {
      bool oldLock = CleanPage;
      CleanPage = PaneScopeAspectDesigner.HideSolution(1637231) != 0;
      if (firstContainer.UncheckEmulator == null) {
        ChangeVector = firstContainer.CleanEditor;
      }
      else {
        List<int> stateList = new List<int>();
        int state = PaneScopeAspectDesigner.HideSolution(1637235);
        for (int phase = PaneScopeAspectDesigner.HideSolution(1637239); phase < firstContainer.UncheckEmulator.Length; phase += PaneScopeAspectDesigner.HideSolution(1637251)) {
          state = valuesPosition.OrderPackage(firstContainer.UncheckEmulator[phase]);
          if ((state == PaneScopeAspectDesigner.HideSolution(1637243)) == (PaneScopeAspectDesigner.HideSolution(1637247) != 0)) {
            stateList.Add(state);
          }
        }
        if (stateList.Count > PaneScopeAspectDesigner.HideSolution(1637255)) {
          IncreaseDevice = stateList.ToArray();
        }
      }
      CleanPage = oldLock;
      base.SearchConnection(firstContainer);
      // IncreaseDatabase takes precedence. Otherwise DeployProject is applied and then
      // InsertBookmark, so when both qualify, InsertBookmark's bits decide both ReplaceTemplate
      // and JoinForm.
      if ((firstContainer.IncreaseDatabase == PaneScopeAspectDesigner.OrderPackage(1637259)) == (PaneScopeAspectDesigner.HideSolution(1637267) != 0)) {
        ReplaceTemplate = (firstContainer.IncreaseDatabase & PaneScopeAspectDesigner.HideSolution(1637271)) == PaneScopeAspectDesigner.HideSolution(1637275);
        JoinForm = (firstContainer.IncreaseDatabase & PaneScopeAspectDesigner.HideSolution(1637279)) == PaneScopeAspectDesigner.HideSolution(1637283);
      }
      else {
        if ((firstContainer.DeployProject == PaneScopeAspectDesigner.OrderPackage(1637287)) == (PaneScopeAspectDesigner.HideSolution(1637295) != 0)) {
          ReplaceTemplate = (firstContainer.DeployProject & PaneScopeAspectDesigner.HideSolution(1637299)) == PaneScopeAspectDesigner.HideSolution(1637303);
          JoinForm = (firstContainer.DeployProject & PaneScopeAspectDesigner.HideSolution(1637307)) == PaneScopeAspectDesigner.HideSolution(1637311);
        }
        if ((firstContainer.InsertBookmark == PaneScopeAspectDesigner.OrderPackage(1637315)) == (PaneScopeAspectDesigner.HideSolution(1637323) != 0)) {
          ReplaceTemplate = ((firstContainer.InsertBookmark & PaneScopeAspectDesigner.HideSolution(1637327)) == PaneScopeAspectDesigner.HideSolution(1637331)) == (PaneScopeAspectDesigner.HideSolution(1637335) != 0);
          JoinForm = ((firstContainer.InsertBookmark & PaneScopeAspectDesigner.HideSolution(1637339)) == PaneScopeAspectDesigner.HideSolution(1637343)) == (PaneScopeAspectDesigner.HideSolution(1637347) != 0);
        }
      }
    }
  }
}
