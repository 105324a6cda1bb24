/*
 * Base for records that begin with a format number: AttachView peeks at that number, rewinds, and
 * lets the matching subclass parse the whole record, returning null for any other format or a
 * failed read. BatchBuildImage forwards to the RegistryOptions that a subclass filled in.
 */
using System.IO;
using LibSource = MivaFen.Graphics.Fonts.Otf.OtfTable;

namespace MivaFen.Xamarin.iOS {
internal class ViewInvoker : StubContext {

  protected short managerList;
  protected short childKeywords;
  /// <summary>
  /// Protected so the subclass parsers can fill these fields directly.
  /// </summary>
  protected RegistryOptions node;

  public ViewInvoker() {
    this.node = null;
  }

  internal short PrintDatabase {
    get {
      return managerList;
    }
    set {
      managerList = value;
    }
  }

  internal short IncreaseTreeNode {
    get {
      return childKeywords;
    }
  }

  internal RegistryOptions ShowVector {
    get {
      return node;
    }
  }

  internal static ViewInvoker AttachView(Stream stream) {
    long streamStartPosition = stream.Position;
    ViewInvoker info = null;

    bool isValid = true;
    ushort maxBinaryLength = LibSource.ClearAssistant(stream, ref isValid);

    if (isValid) {
      // Moving back two bytes, the size of the ushort just read, lets the chosen parser start at
      // the record start and take that position as the base for its offsets.
      stream.Seek(-2L, SeekOrigin.Current);
      switch (maxBinaryLength) {
        case 0x0001: { info = ReferenceEventArgs.ReplaceBuilder(stream); } break;
        case 0x0002: { info = ConfigSite.EnablePage(stream); } break;
        default: break;
      }
    }

    return info;
  }

  internal override bool BatchBuildImage(int eventServiceIndex) {
    // node is assigned by ReferenceEventArgs only when its offset was nonzero; otherwise it keeps
    // the null set in the constructor.
    return this.node.BatchBuildImage(eventServiceIndex);
  }
}

}
