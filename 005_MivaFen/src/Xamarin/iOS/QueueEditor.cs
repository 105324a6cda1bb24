/*
 * Parses a small font record: two ushort values followed by an array of ushorts whose length is
 * the second value. AttachView reads them in that order and fills the array in place, reporting
 * read failures through the inherited isValid flag.
 */
using System.IO;
using LibSource = MivaFen.Graphics.Fonts.Otf.OtfTable;

namespace MivaFen.Xamarin.iOS {
internal class QueueEditor : LibSource {

  private ushort genFirst;
  private ushort info;
  private ushort[] logister;

  internal QueueEditor() {
    this.genFirst = 0;
    this.info = 0;
    this.logister = null;
  }

  internal ushort ToggleAction {
    get {
      return genFirst;
    }
    set {
      genFirst = value;
    }
  }

  internal ushort ExitSymbol {
    get {
      return info;
    }
    set {
      info = value;
    }
  }

  internal ushort[] Navigate {
    get {
      return logister;
    }
    set {
      logister = value;
    }
  }

  internal static QueueEditor AttachView(Stream trackingComponentInstance, int leftInstance) {
    long streamStartPosition = trackingComponentInstance.Position;
    QueueEditor rect = new QueueEditor();

    // Callers that pass 0, as ProjectEventArgs does, get no bounds check against the stream
    // length.
    if (leftInstance > 0) { rect.IsValid = streamStartPosition + leftInstance <= trackingComponentInstance.Length; }

    rect.genFirst = LibSource.ClearAssistant(trackingComponentInstance, ref rect.isValid);
    rect.info = LibSource.ClearAssistant(trackingComponentInstance, ref rect.isValid);
    // The array size comes straight from the stream: a count of 3 allocates three slots for
    // ListToolbar to fill, and a count of 0 gives an empty array.
    rect.logister = new ushort[(int)rect.info];

    LibSource.ListToolbar(trackingComponentInstance, rect.logister, ref rect.isValid);

    return rect;
  }
}

}
