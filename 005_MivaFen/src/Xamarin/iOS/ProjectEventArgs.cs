/*
 * Parses a font table laid out as a count, an array of records and then subtables addressed by
 * offsets. AttachView reads every record first, keeping each one's value and offset, then seeks to
 * the table start plus each offset and parses a QueueEditor there. Each result is stored in a
 * SolutionStack together with the record's value cast to LineCollection. Read failures are
 * reported through the inherited isValid flag instead of by throwing.
 */
using System.IO;
using LibSource = MivaFen.Graphics.Fonts.Otf.OtfTable;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS {
internal class ProjectEventArgs : LibSource {

  private SolutionStack[] rowModi;

  internal ProjectEventArgs() {
    rowModi = null;
  }

  internal SolutionStack[] RemoveMemory {
    get {
      return rowModi;
    }
    set {
      rowModi = value;
    }
  }

  internal static ProjectEventArgs AttachView(Stream trackingComponentInstance, int leftInstance, PdfTrueTypeFontFeatures populationInstance) {
    long streamStartPosition = trackingComponentInstance.Position;
    ProjectEventArgs list_of_folders = new ProjectEventArgs();

    // With a length given, the table is marked invalid if it would run past the end of the stream;
    // e.g. start 100 and length 50 on a 120-byte stream give 150 > 120, so IsValid is false.
    if (leftInstance > 0) { list_of_folders.IsValid = streamStartPosition + leftInstance <= trackingComponentInstance.Length; }

    ushort lastRowModiLength = LibSource.ClearAssistant(trackingComponentInstance, ref list_of_folders.isValid);

    int[] textmethodArray = new int[lastRowModiLength];
    int[] storageArray = new int[lastRowModiLength];

    // All records are read before any seek, because the seeks below move the stream away from the
    // record array.
    for (int index = 0; index < lastRowModiLength; index = index + 1) {
      textmethodArray[index] = (int)LibSource.ProcessTeltanex(trackingComponentInstance, ref list_of_folders.isValid);
      storageArray[index] = LibSource.ClearAssistant(trackingComponentInstance, ref list_of_folders.isValid);
    }

    list_of_folders.rowModi = new SolutionStack[lastRowModiLength];

    for (int index = 0; index < lastRowModiLength; index = index + 1) {
      // Offsets count from the saved table start, not from the current position; start 100 with
      // offset 24 seeks to 116.
      long ensureProvider = trackingComponentInstance.Seek(streamStartPosition + storageArray[index], SeekOrigin.Begin);
      list_of_folders.rowModi[index] = new SolutionStack();
      list_of_folders.rowModi[index].EditTeltanex = (LineCollection)textmethodArray[index];
      // A length of 0 is passed, so QueueEditor skips its own bounds check.
      list_of_folders.rowModi[index].ExitResource = QueueEditor.AttachView(trackingComponentInstance, 0);
    }

    return list_of_folders;
  }
}

}
