
/*
 * Forwards data into the flat int array of a BookmarkTree, addressed row-major with timer as the
 * row length, through GroupInformation.AddProcess. No conversion or scratch buffer is involved.
 * SplitBookmark forwards each TextFileQueue entry. Join passes the caller's int array through
 * unchanged. ToggleResource copies rows from another BookmarkTree and can take an optional flat
 * byte buffer.
 */
namespace MivaFen.Inspector
{
  internal class TeltanexQueue : AspectSerializer
  {
    /// <summary>
    /// Destination. Its timer and generatorCache set the stride and origin of every destination
    /// index.
    /// </summary>
    private BookmarkTree currentNode;
    
    /// <summary>
    /// Initializes a new instance of the TeltanexQueue class.
    /// </summary>
    internal TeltanexQueue(BookmarkTree firstContainer)
    {
      currentNode = firstContainer;
    }
    
    internal override void SplitBookmark(TextFileQueue firstContainer)
    {
      int addressSet = firstContainer.GenerateForm;
      int addressMap = firstContainer.QuoteReference();
      int behaviour = PaneScopeAspectDesigner.HideSolution(46280);
      while ((behaviour > addressMap ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(46288))
      {
        MenuQueue queryHeader = firstContainer.generatorCache[behaviour];
        // Example: GenerateForm 7, origin row 3, timer 20, entry column 6 and origin column 1 give
        // (7-3)*20 + (6-1) = 85 as the element index, with no scaling.
        GroupInformation.AddProcess(currentNode.RemoveToolbar, (addressSet - currentNode.generatorCache.activeAddress) * currentNode.timer + (queryHeader.firstContainer - currentNode.generatorCache.firstContainer), queryHeader.activeAddress, firstContainer.userDataID, firstContainer.previousContainer, queryHeader.userDataDisposed);
        behaviour += PaneScopeAspectDesigner.HideSolution(46284);
      }
    }
    
    internal override void Join(int firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap)
    {
      // Only the destination is rebased. currentNode and addressSet reach AddProcess as given.
      GroupInformation.AddProcess(this.currentNode.RemoveToolbar, (activeAddress - this.currentNode.generatorCache.activeAddress) * this.currentNode.timer + (firstContainer - this.currentNode.generatorCache.firstContainer), userDataDisposed, currentNode, addressSet, queryHeader, addressMap);
    }
    
    /// <summary>
    /// Without a timer, a new byte array of firstContainer.timer equal values is read with a fixed
    /// start and stride. With a timer, the OutlineFactory's array is read at queryHeader2 *
    /// firstContainer.timer + activeAddress. Source indices are row-major in the parameter's own
    /// timer and origin.
    /// </summary>
    internal override void ToggleResource(ConfigFactory firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, DeploymentTree timer, int managerInstance)
    {
      int[] int32Array = ((BookmarkTree)firstContainer).RemoveToolbar;
      int addressSet2 = activeAddress;
      int lengthRowStride = firstContainer.timer;
      byte[] byteArray;
      if (timer == null)
      {
        managerInstance = PaneScopeAspectDesigner.HideSolution(46292);
        addressSet2 = PaneScopeAspectDesigner.HideSolution(46296);
        lengthRowStride = PaneScopeAspectDesigner.HideSolution(46300);
        byteArray = new byte[firstContainer.timer];
        for (int _loc_ = PaneScopeAspectDesigner.HideSolution(46304); _loc_ < firstContainer.timer; _loc_ += PaneScopeAspectDesigner.HideSolution(46312))
          byteArray[_loc_] = (byte)PaneScopeAspectDesigner.HideSolution(46308);
      }
      else
        byteArray = ((OutlineFactory)timer).RemoveToolbar;
      for (int queryHeader2 = PaneScopeAspectDesigner.HideSolution(46316); queryHeader2 < addressSet; queryHeader2 += PaneScopeAspectDesigner.HideSolution(46320))
        GroupInformation.AddProcess(this.currentNode.RemoveToolbar, (queryHeader2 + addressMap - this.currentNode.generatorCache.activeAddress) * this.currentNode.timer + (queryHeader - this.currentNode.generatorCache.firstContainer), currentNode, int32Array, (queryHeader2 + userDataDisposed - firstContainer.generatorCache.activeAddress) * firstContainer.timer + (activeAddress - firstContainer.generatorCache.firstContainer), byteArray, queryHeader2 * lengthRowStride + addressSet2);
    }
  }
}
