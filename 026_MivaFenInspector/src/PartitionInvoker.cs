/*
 * Reduces packed ints to two bytes each and writes them into the flat byte array of a
 * NodeSettings, addressed row-major with timer as the row length, through
 * GroupInformation.BuildDomain. ReplaceConnection performs the reduction on one int, and Join
 * applies it to a run of ints in a reusable scratch buffer. SplitBookmark and ToggleResource
 * forward TextFileQueue entries, or rows of another NodeSettings, without reducing them.
 * Destination offsets are plain row-major indices with no factor applied. ToggleResource scales
 * only the source offset.
 */
using System;

namespace MivaFen.Inspector
{
   internal class PartitionInvoker : AspectSerializer
  {
    /// <summary>
    /// Destination. Its timer is the row length, and its generatorCache is the origin for every
    /// destination index.
    /// </summary>
    private NodeSettings firstContainer;
    private byte[] activeAddress;
    private const int userDataDisposed = UInt16.MaxValue / 4 + 1;

    /// <summary>
    /// Initializes a new instance of the PartitionInvoker class.
    /// </summary>
    internal PartitionInvoker(NodeSettings firstContainer)
    {
      this.firstContainer = firstContainer;
      // Join's two writes per int must stay inside this fixed-size buffer.
      activeAddress = new byte[PaneScopeAspectDesigner.HideSolution(46216)];
    }
    
    /// <summary>
    /// Takes four bytes out of the int by shift and mask. It divides the sum of green, blue and
    /// alpha, at most 765, by a HideSolution value and keeps the low eight bits. The result is ORed
    /// under the red byte shifted left.
    /// </summary>
    internal override int ReplaceConnection(int firstContainer) {
      byte red = (byte)(firstContainer >> PaneScopeAspectDesigner.HideSolution(46076) & PaneScopeAspectDesigner.HideSolution(46080));
      byte green = (byte)(firstContainer >> PaneScopeAspectDesigner.HideSolution(46084) & PaneScopeAspectDesigner.HideSolution(46088));
      byte blue = (byte)(firstContainer >> PaneScopeAspectDesigner.HideSolution(46092) & PaneScopeAspectDesigner.HideSolution(46096));
      byte alpha = (byte)(firstContainer & PaneScopeAspectDesigner.HideSolution(46100));
      byte gray = (byte)((green + blue + alpha) / PaneScopeAspectDesigner.HideSolution(46104));
      int color = red << PaneScopeAspectDesigner.HideSolution(46108) | gray;
      return color;
    }

    internal override void SplitBookmark(TextFileQueue firstContainer) {
      int addressSet = firstContainer.GenerateForm;
      int addressMap = firstContainer.QuoteReference();
      int behaviour = PaneScopeAspectDesigner.HideSolution(46112);
      while ((behaviour > addressMap ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(46120))
      {
        MenuQueue queryHeader = firstContainer.generatorCache[behaviour];
        // Worked index: GenerateForm 4, origin row 1, timer 64, entry column 10 and origin column
        // 2 give (4-1)*64 + (10-2) = 200.
        GroupInformation.BuildDomain(this.firstContainer.RemoveToolbar, (addressSet - this.firstContainer.generatorCache.activeAddress) * this.firstContainer.timer + (queryHeader.firstContainer - this.firstContainer.generatorCache.firstContainer), queryHeader.activeAddress, firstContainer.userDataID, firstContainer.previousContainer, queryHeader.userDataDisposed);
        behaviour += PaneScopeAspectDesigner.HideSolution(46116);
      }
    }
    
    internal override void Join(int firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap) {
      // For each int, the reduced byte goes to a fixed multiple of _loc_, and red goes to that
      // position plus a fixed offset. The run is then read from offset zero of the scratch buffer.
      for (int _loc_ = PaneScopeAspectDesigner.HideSolution(46124); _loc_ < userDataDisposed; _loc_ += PaneScopeAspectDesigner.HideSolution(46172))
      {
        byte red = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(46128) & PaneScopeAspectDesigner.HideSolution(46132));
        byte green = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(46136) & PaneScopeAspectDesigner.HideSolution(46140));
        byte blue = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(46144) & PaneScopeAspectDesigner.HideSolution(46148));
        byte alpha = (byte)(currentNode[addressSet + _loc_] & PaneScopeAspectDesigner.HideSolution(46152));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(46156) * _loc_] = (byte)((green + blue + alpha) / PaneScopeAspectDesigner.HideSolution(46160));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(46164) * _loc_ + PaneScopeAspectDesigner.HideSolution(46168)] = red;
      }
      GroupInformation.BuildDomain(this.firstContainer.RemoveToolbar, (activeAddress - this.firstContainer.generatorCache.activeAddress) * this.firstContainer.timer + (firstContainer - this.firstContainer.generatorCache.firstContainer), userDataDisposed, this.activeAddress, 0, queryHeader, addressMap);
    }
    
    /// <summary>
    /// A null timer replaces the flat second buffer with a new array of firstContainer.timer equal
    /// bytes and sets both its start and its per-row stride to HideSolution values. Otherwise timer
    /// must be an OutlineFactory, read at queryHeader2 * firstContainer.timer + activeAddress.
    /// </summary>
    internal override void ToggleResource(ConfigFactory firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, DeploymentTree timer, int managerInstance) {
      byte[] byteArray = ((NodeSettings)firstContainer).RemoveToolbar;
      int addressSet2 = activeAddress;
      int lengthRowStride = firstContainer.timer;
      byte[] byteArray2;
      if (timer == null)
      {
        managerInstance = PaneScopeAspectDesigner.HideSolution(46180);
        addressSet2 = PaneScopeAspectDesigner.HideSolution(46184);
        lengthRowStride = PaneScopeAspectDesigner.HideSolution(46188);
        byteArray2 = new byte[firstContainer.timer];
        for (int _loc_ = PaneScopeAspectDesigner.HideSolution(46192); _loc_ < firstContainer.timer; _loc_ += PaneScopeAspectDesigner.HideSolution(46200))
          byteArray2[_loc_] = (byte)PaneScopeAspectDesigner.HideSolution(46196);
      }
      else
        byteArray2 = ((OutlineFactory)timer).RemoveToolbar;
      // The source index, (row - source origin row) * source timer + activeAddress, is scaled as a
      // whole by a HideSolution factor. The destination index stays unscaled.
      for (int queryHeader2 = PaneScopeAspectDesigner.HideSolution(46204); queryHeader2 < addressSet; queryHeader2 += PaneScopeAspectDesigner.HideSolution(46212))
        GroupInformation.BuildDomain(this.firstContainer.RemoveToolbar, (queryHeader2 + addressMap - this.firstContainer.generatorCache.activeAddress) * this.firstContainer.timer + (queryHeader - this.firstContainer.generatorCache.firstContainer), currentNode, byteArray, ((queryHeader2 + userDataDisposed - firstContainer.generatorCache.activeAddress) * firstContainer.timer + activeAddress) * PaneScopeAspectDesigner.HideSolution(46208), byteArray2, queryHeader2 * lengthRowStride + addressSet2);
    }
  }
}
