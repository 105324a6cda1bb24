/*
 * A holder with no logic of its own: two strings, a string array, a PdfCosArray and six long
 * values, each exposed through a plain get/set property.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS {
internal class DirectoryCollection {

  private string hsv;
  private string itemEditor;
  private string[] selectorSetter;
  private PdfCosArray variableHalt;

  /// <summary>
  /// All six long fields start at long.MaxValue rather than 0, so a property that was never
  /// assigned reads back as long.MaxValue; code testing whether one was set must compare against
  /// that value, not against zero.
  /// </summary>
  private long palette = long.MaxValue;
  private long set = long.MaxValue;
  private long picture = long.MaxValue;
  private long property = long.MaxValue;
  private long updateValue = long.MaxValue;
  private long sizeEditor = long.MaxValue;

  /// <summary>
  /// variableHalt is not assigned here and keeps its default null.
  /// </summary>
  internal DirectoryCollection() {
    this.hsv = null;
    this.itemEditor = null;
    this.selectorSetter = null;
  }

  internal string EnableForm {
    get {
      return this.hsv;
    }
    set {
      this.hsv = value;
    }
  }

  internal string NavigateNode {
    get {
      return this.itemEditor;
    }
    set {
      this.itemEditor = value;
    }
  }

  internal string[] CheckActivator {
    get {
      return this.selectorSetter;
    }
    set {
      this.selectorSetter = value;
    }
  }

  internal long ReduceMenu {
    get {
      return this.palette;
    }
    set {
      this.palette = value;
    }
  }

  internal long NavigateEditor {
    get {
      return this.set;
    }
    set {
      this.set = value;
    }
  }

  internal long NavigateAction {
    get {
      return this.picture;
    }
    set {
      this.picture = value;
    }
  }

  internal long ResolveReference {
    get {
      return this.property;
    }
    set {
      this.property = value;
    }
  }

  internal long DetachQueue {
    get {
      return this.updateValue;
    }
    set {
      this.updateValue = value;
    }
  }

  internal long SplitLine {
    get {
      return this.sizeEditor;
    }
    set {
      this.sizeEditor = value;
    }
  }

  internal PdfCosArray BatchBuildReference {
    get {
      return this.variableHalt;
    }
    set {
      this.variableHalt = value;
    }
  }
}

}
