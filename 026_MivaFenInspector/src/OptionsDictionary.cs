
/*
 * Forwards data into the int rows of a ComponentInfo<int> through GroupInformation.AddProcess,
 * with no conversion and no scratch buffer. Column differences are passed unscaled, as plain
 * differences from the origin column. SplitBookmark forwards each TextFileQueue entry. Join passes
 * the caller's int array through directly. ToggleResource copies int rows from another
 * ComponentInfo<int>.
 */
namespace MivaFen.Inspector
{
  internal class OptionsDictionary : AspectSerializer
  {
    /// <summary>
    /// Destination container. Its generatorCache gives the row origin (activeAddress) and the
    /// column origin (firstContainer) that are subtracted from every destination index.
    /// </summary>
    private ComponentInfo<int> currentNode;
    
    /// <summary>
    /// Initializes a new instance of the OptionsDictionary class.
    /// </summary>
    internal OptionsDictionary(ComponentInfo<int> firstContainer)
    {
      currentNode = firstContainer;
    }

    internal override void SplitBookmark(TextFileQueue firstContainer)
    {
      int addressSet = firstContainer.GenerateForm;
      int addressMap = firstContainer.QuoteReference();
      int behaviour = PaneScopeAspectDesigner.HideSolution(46220);
      while ((behaviour > addressMap ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(46228))
      {
        MenuQueue queryHeader = firstContainer.generatorCache[behaviour];
        // Example: GenerateForm 12 with origin row 10 selects row 2, and an entry column of 8 with
        // origin column 3 starts at offset 5 in that row.
        GroupInformation.AddProcess(currentNode.RemoveToolbar[addressSet - currentNode.generatorCache.activeAddress], queryHeader.firstContainer - currentNode.generatorCache.firstContainer, queryHeader.activeAddress, firstContainer.userDataID, firstContainer.previousContainer, queryHeader.userDataDisposed);
        behaviour += PaneScopeAspectDesigner.HideSolution(46224);
      }
    }
    
    internal override void Join(int firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap)
    {
      // currentNode and addressSet reach AddProcess unchanged. Only the destination row and column
      // are rebased on this container's origin.
      GroupInformation.AddProcess(this.currentNode.RemoveToolbar[activeAddress - this.currentNode.generatorCache.activeAddress], firstContainer - this.currentNode.generatorCache.firstContainer, userDataDisposed, currentNode, addressSet, queryHeader, addressMap);
    }
    
    /// <summary>
    /// With a null timer, a one-row byte array of firstContainer.timer equal values is built and
    /// addressSet2 is reset. Otherwise timer must cast to Client. Source rows are rebased on the
    /// parameter's origin, and destination rows on this container's.
    /// </summary>
    internal override void ToggleResource(ConfigFactory firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, DeploymentTree timer, int managerInstance)
    {
      int[][] int32Array = ((ComponentInfo<int>)firstContainer).RemoveToolbar;
      int addressSet2 = activeAddress;
      int lengthRowStride = PaneScopeAspectDesigner.HideSolution(46232);
      byte[][] byteArray;
      if (timer == null)
      {
        managerInstance = PaneScopeAspectDesigner.HideSolution(46236);
        addressSet2 = PaneScopeAspectDesigner.HideSolution(46240);
        byteArray = new byte[PaneScopeAspectDesigner.HideSolution(46244)][];
        byteArray[PaneScopeAspectDesigner.HideSolution(46248)] = new byte[firstContainer.timer];
        for (int _loc_ = PaneScopeAspectDesigner.HideSolution(46252); _loc_ < firstContainer.timer; _loc_ += PaneScopeAspectDesigner.HideSolution(46264))
          byteArray[PaneScopeAspectDesigner.HideSolution(46256)][_loc_] = (byte)PaneScopeAspectDesigner.HideSolution(46260);
      }
      else
      {
        lengthRowStride = PaneScopeAspectDesigner.HideSolution(46268);
        byteArray = ((Client)timer).RemoveToolbar;
      }

      for (int queryHeader2 = PaneScopeAspectDesigner.HideSolution(46272); queryHeader2 < addressSet; queryHeader2 += PaneScopeAspectDesigner.HideSolution(46276))
        GroupInformation.AddProcess(this.currentNode.RemoveToolbar[queryHeader2 + addressMap - this.currentNode.generatorCache.activeAddress], queryHeader - this.currentNode.generatorCache.firstContainer, currentNode, int32Array[queryHeader2 + userDataDisposed - firstContainer.generatorCache.activeAddress], activeAddress, byteArray[queryHeader2 * lengthRowStride], addressSet2);
    }
  }
}
