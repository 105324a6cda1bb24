/*
 * Lays out an encoded string as a row of drawn elements. NavigateActivity gets the characters from
 * AttachSelection and a width from EditStream, and stops early on a keyed sentinel width. It then
 * derives margins from shared fields, optionally measures the ListXmlFile text, and advances
 * through each character with DisableToolbar before passing the text to
 * syncObject.ReplaceComponent. DisableToolbar maps a character to its pattern through
 * variableCache.
 */
using System.Diagnostics;

namespace MivaFen.Inspector {
  public abstract class VectorStream: SolutionEventArgs {
  public VectorStream() {}
  public VectorStream(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    syncObjectID = PaneManagerContextEditor.SaveLine(1291088) != 0;
  }
  protected internal override void NavigateActivity() {
    string nodeContext = AttachSelection();

    double nodeLine = EditStream();
    // This is an exact floating-point comparison against a keyed value; on a match nothing is
    // drawn.
    if(nodeLine == PaneManagerContextEditor.AttachDrive(1291092)) {
      return;
    }
    double propWidth = PaneManagerContextEditor.AttachDrive(1291100);
    double fExemption = PaneManagerContextEditor.AttachDrive(1291108);

    double elementMode = UpdateWindow;
    double hmargin = elementMode - (CopyMenu + IncreaseCommand) * reasonToken;

    double docDirection = EnableProject;
    double imageMargin = nextVersion + CopyMenu * reasonToken;

    string chainID = ListXmlFile();

    // This branch runs only when captionInitialized exceeds a keyed threshold. It measures chainID
    // with nextMessage, then shrinks hmargin by the measured SaveEmulator value and a keyed gap.
    if((int)captionInitialized > PaneManagerContextEditor.SaveLine(1291116)) {
      propWidth = nextMessage.DetachVector(chainID);
      fExemption = nextMessage.SaveEmulator;
      hmargin = hmargin - fExemption - PaneManagerContextEditor.AttachDrive(1291120);
      // When captionInitialized equals the first keyed value, the test reduces to whether another
      // lookup is nonzero; otherwise it checks equality with a second keyed value.
      if((int)captionInitialized == PaneManagerContextEditor.SaveLine(1291128) ? PaneManagerContextEditor.SaveLine(1291136) != 0 : (int)captionInitialized == PaneManagerContextEditor.SaveLine(1291132)) {
        imageMargin = nextVersion + fExemption + PaneManagerContextEditor.AttachDrive(1291140);
      }
    }

    if(activeWindow != null) {
      syncObject.RebuildAddin(managerSet, nextVersion, docDirection, elementMode, activeWindow);
    }

    double _y = CopyRegistry * reasonToken;
    // _y accumulates each character's returned advance plus pathDisposed scaled by reasonToken, so
    // characters are placed one after another.
    for(int i = PaneManagerContextEditor.SaveLine(1291148); i < nodeContext.Length; i += PaneManagerContextEditor.SaveLine(1291152)) {
      double lastDynamic = DisableToolbar(nodeContext[i], _y, imageMargin, hmargin, reasonToken);
      _y = _y + lastDynamic + pathDisposed * reasonToken;
    }

    if((int)captionInitialized > PaneManagerContextEditor.SaveLine(1291156)) {
      ActivityContext pccs = (ActivityContext)(((int)captionInitialized == PaneManagerContextEditor.SaveLine(1291160) || (int)captionInitialized == PaneManagerContextEditor.SaveLine(1291164)) ? PaneManagerContextEditor.SaveLine(1291172) : PaneManagerContextEditor.SaveLine(1291168));
      // ReplaceComponent receives positions recomputed from the fields, not the hmargin and
      // imageMargin adjusted above, together with the measured propWidth.
      syncObject.ReplaceComponent(chainID, nextMessage, managerSet, nextVersion + CopyMenu * reasonToken, EnableProject, elementMode - (CopyMenu + IncreaseCommand) * reasonToken, propWidth, pccs, keywordsCollection, activeWindow);
    }
  }
  internal override double DisableToolbar(char lineAvailable,
    double managerInitialized, double activeMessage, double lastPropStore, double childVariable) {
    // If the entry is missing, accessSet is null. The start is saved, shifted by managerSet, and
    // the return becomes (start + managerSet) - managerSet - start = 0, so the character takes no
    // space.
    var accessSet = (IconHelper)(object)variableCache[lineAvailable];
    var commandMessage = managerInitialized;
    managerInitialized += managerSet;
    if(accessSet != null) {
      // Each pattern byte is checked against five keyed codes. The checks are independent, so an
      // unmatched byte draws nothing but still advances by childVariable.
      for(var i = PaneManagerContextEditor.SaveLine(1291176); i < accessSet.ToggleDatabase.Length; i += PaneManagerContextEditor.SaveLine(1291304)) {
        if(accessSet.ToggleDatabase[i] == PaneManagerContextEditor.SaveLine(1291180)) {
          // All five calls share the same first and third arguments, offset and narrowed by
          // lastQuery. They differ only in the second and fourth arguments, which are derived from
          // activeMessage and lastPropStore.
          syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1291184), activeMessage + lastPropStore / PaneManagerContextEditor.AttachDrive(1291192), childVariable - lastQuery, lastPropStore / PaneManagerContextEditor.AttachDrive(1291200), cancelSet);
        }
        if(accessSet.ToggleDatabase[i] == PaneManagerContextEditor.SaveLine(1291208)) {
          syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1291212), activeMessage, childVariable - lastQuery, lastPropStore, cancelSet);
        }
        if(accessSet.ToggleDatabase[i] == PaneManagerContextEditor.SaveLine(1291220)) {
          syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1291224), activeMessage, childVariable - lastQuery, PaneManagerContextEditor.AttachDrive(1291232) * lastPropStore, cancelSet);
        }
        if(accessSet.ToggleDatabase[i] == PaneManagerContextEditor.SaveLine(1291240)) {
          syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1291244), activeMessage + PaneManagerContextEditor.AttachDrive(1291252) * lastPropStore, childVariable - lastQuery, PaneManagerContextEditor.AttachDrive(1291260) * lastPropStore, cancelSet);
        }
        if(accessSet.ToggleDatabase[i] == PaneManagerContextEditor.SaveLine(1291268)) {
          syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1291272), activeMessage + PaneManagerContextEditor.AttachDrive(1291280) * lastPropStore, childVariable - lastQuery, PaneManagerContextEditor.AttachDrive(1291288) * lastPropStore, cancelSet);
        }
        managerInitialized += childVariable;
        // If the lookup is 1, one extra childVariable step is added only at the last byte. If it
        // is 0, the extra step is added at every other byte, and any other value adds none.
        if((i == accessSet.ToggleDatabase.Length - PaneManagerContextEditor.SaveLine(1291296) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1291300)) {
          managerInitialized += childVariable;
        }
      }
    }
    // Returns only this call's advance. For n pattern bytes it is n times childVariable plus any
    // extra steps, because managerSet and the start are subtracted back out.
    return managerInitialized - managerSet - commandMessage;
  }
  }
}
