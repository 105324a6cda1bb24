/*
 * Holds a color as four double components in red, green, blue, alpha order and packs it into one
 * 32-bit value with red in the highest byte and alpha in the lowest.
 */
using System;
using System.Runtime.InteropServices;
namespace Mivoza.Graphics.Win.Aurora {
    internal class AssistantSite{
   internal DockingPaneAttribute userDataCount;
   internal  AssistantSite(Double red, Double green, Double blue, Double alpha){
      this.userDataCount = new DockingPaneAttribute();
      this.userDataCount.userDataCount = red;
      this.userDataCount.previousUserData = green;
      this.userDataCount.propStoreID = blue;
      this.userDataCount.optionsPosition = alpha;
   }
   /// <summary>
   /// Each component is scaled by 255 and rounded by adding 0.5 before truncation, so 1.0 gives 255
   /// and 0.5 gives 128; components are expected in the range 0 to 1 so that each fits its byte.
   /// </summary>
   internal UInt32 ConnectConfig(){
      return ((UInt32)(this.userDataCount.userDataCount * 255.0+0.5) << 24)+((UInt32)(this.userDataCount.previousUserData * 255.0+0.5) << 16)+((UInt32)(this.userDataCount.propStoreID * 255.0+0.5) << 8)+(UInt32)(this.userDataCount.optionsPosition * 255.0+0.5);
   }
    /// <summary>
    /// Sequential layout with Pack 1 keeps the four doubles in order with no padding when
    /// LineOptions and Memory hand this struct to ViewInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)] internal struct DockingPaneAttribute{
      internal Double userDataCount;
      internal Double previousUserData;
      internal Double propStoreID;
      internal Double optionsPosition;
   }
}
}
