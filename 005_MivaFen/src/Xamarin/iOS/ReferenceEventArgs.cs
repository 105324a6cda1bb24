/*
 * Parses the format 1 variant chosen by ViewInvoker: a short value, an offset, and a flags short
 * that decides which SymbolSite fields follow. When the offset is nonzero the stream is moved to
 * the record start plus that offset and a RegistryOptions is read there; otherwise node stays
 * null.
 */
using System.IO;
using LibSource = MivaFen.Graphics.Fonts.Otf.OtfTable;

namespace MivaFen.Xamarin.iOS {
internal class ReferenceEventArgs : ViewInvoker {

  private SymbolSite keyword;

  internal ReferenceEventArgs() {
    this.keyword = null;
  }

  internal SymbolSite ListOutline {
    get {
      return this.keyword;
    }
  }

  internal static ReferenceEventArgs ReplaceBuilder(Stream entryCore) {
    long streamStartPosition = entryCore.Position;
    ReferenceEventArgs event_args = new ReferenceEventArgs();

    // The leading short is the value ViewInvoker peeked at and rewound over, so it is read again
    // here.
    event_args.managerList = LibSource.ShowAspect(entryCore, ref event_args.isValid);

    ushort beImmutable = LibSource.ClearAssistant(entryCore, ref event_args.isValid);
    event_args.childKeywords = LibSource.ShowAspect(entryCore, ref event_args.isValid);
    event_args.keyword = SymbolSite.ShowToolbox(entryCore, event_args.childKeywords);

    // An offset of 0 means there is no referenced block; with start 200 and offset 12 the read
    // happens at 212.
    if (beImmutable > 0) {
      long ensureProvider = entryCore.Seek(streamStartPosition + beImmutable, SeekOrigin.Begin);
      event_args.node = RegistryOptions.AttachView(entryCore);
    }

    return event_args;
  }

  public override string ToString() {
    return PaneToken.SplitClient(132027);
  }
}

}
