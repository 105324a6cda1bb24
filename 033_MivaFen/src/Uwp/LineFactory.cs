/*
 * Parses a table with an optional offset to a ControlTable followed by a count of ToolboxQueue
 * records. The ControlTable is read by jumping to the offset and returning. The ToolboxQueue
 * records are then read in sequence, each given this table's start as the base for its own
 * offsets.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
  internal class LineFactory : OtfTable {
    private ushort logPosition;
    private ControlTable currentUserData;
    private ushort parentMessage;
    private ToolboxQueue[] previousUserData;
    internal LineFactory() {
    }
    internal ushort LoadDomain {
      get { return logPosition; }
      set { logPosition = value;}
    }
    internal ControlTable GenerateReference {
      get { return currentUserData; }
      set { currentUserData = value;}
    }
    internal ushort NavigateContext {
      get { return parentMessage; }
      set { parentMessage = value;}
    }
    internal ToolboxQueue[] CheckOutline {
      get { return previousUserData; }
      set { previousUserData = value;}
    }
    internal static LineFactory OrderDirectory(Stream versionID, int lastData) {
      long rawSource = versionID.Position;
      LineFactory interval = new LineFactory();
      // A lastData of zero, as ContextQueue passes, skips the bounds check and leaves IsValid
      // unchanged.
      if(lastData > 0) {
        interval.IsValid = rawSource + lastData <= versionID.Length;
      }
      interval.logPosition = LineFactory.QuoteFile(versionID, ref interval.isValid);
      // An offset of zero means no ControlTable, so GenerateReference stays null.
      if(interval.logPosition != 0) {
        long globe = versionID.Position;
        long state = versionID.Seek(rawSource + interval.logPosition, SeekOrigin.Begin);
        interval.currentUserData = ControlTable.OrderDirectory(versionID, 0);
        // Jumping back puts the stream on the count that follows the offset, so it is read next.
        versionID.Position = globe;
      }
      interval.parentMessage = LineFactory.QuoteFile(versionID, ref interval.isValid);
      interval.previousUserData = new ToolboxQueue[interval.parentMessage];
      for(int index = 0; index < interval.parentMessage; index++){
        // Passing rawSource lets each record resolve its offsets from this table's start, not from
        // its own position.
        interval.previousUserData[index] = ToolboxQueue.OrderDirectory(versionID, 0, rawSource);
      }
      return interval;
    }
  }
}
