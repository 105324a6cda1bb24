/*
 * Reads a 16-bit count and then that many ContextQueue records, which sit one after another. Each
 * record gets this table's start as the base for its offset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
  internal class MenuType: OtfTable {
    private ushort keywordsLength;
    private ContextQueue[] messageList;
    internal MenuType() {
    }
    internal ushort UncheckLine {
      get { return keywordsLength; }
      set { keywordsLength = value;}
    }
    internal ContextQueue[] ToggleServer {
      get { return messageList; }
      set { messageList=value; }
    }
    internal static MenuType OrderDirectory(Stream versionID, int lastData) {
      long rawSource = versionID.Position;
      MenuType interval = new MenuType();
      // The check runs only for a positive lastData. For example, at position 100 with lastData 20
      // in a 110-byte stream, 120 > 110 sets IsValid to false.
      if(lastData > 0) {
        interval.IsValid = rawSource + lastData <= versionID.Length;
      }
      interval.keywordsLength=MenuType.QuoteFile(versionID, ref interval.isValid);
      interval.messageList = new ContextQueue[interval.keywordsLength];
      for(int index = 0; index < interval.keywordsLength ; index++){
        // Each ContextQueue restores the stream position after its jump, so the loop reads the
        // records back to back.
        interval.messageList[index] = ContextQueue.OrderDirectory(versionID, 0, rawSource);
      }
      return interval;
    }
  }
}
