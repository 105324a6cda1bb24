/*
 * Writes into the single flat byte array of a NodeSettings, addressed row-major with the
 * container's timer as the row length. SplitBookmark forwards each TextFileQueue entry. Join first
 * unpacks ints into a reusable scratch byte buffer. ToggleResource copies rows from another
 * NodeSettings and can take an optional flat second buffer. All three hand their data to
 * GroupInformation.AddProcess with an offset of ((row - origin row) * timer + (column - origin
 * column)) multiplied by a HideSolution factor.
 */
using System;

namespace MivaFen.Inspector
{
  internal class ActivatorSet : AspectSerializer
  {
    /// <summary>
    /// Destination. Its RemoveToolbar is one contiguous byte array, and its timer and
    /// generatorCache set the stride and origin of every computed offset.
    /// </summary>
    private NodeSettings firstContainer;
    private byte[] activeAddress;
    private const int userDataDisposed = UInt16.MaxValue / 2 + 1;

    /// <summary>
    /// Initializes a new instance of the ActivatorSet class.
    /// </summary>
    internal ActivatorSet(NodeSettings firstContainer)
    {
      this.firstContainer = firstContainer;
      // Reused by every Join call, so one instance must not run Join on two threads at once. Its
      // fixed size caps how many ints one call can unpack.
      activeAddress = new byte[PaneScopeAspectDesigner.HideSolution(45584)];
    }
    
    internal override void SplitBookmark(TextFileQueue firstContainer)
    {
      int addressSet = firstContainer.GenerateForm;
      int addressMap = firstContainer.QuoteReference();
      int behaviour = PaneScopeAspectDesigner.HideSolution(45456);
      while ((behaviour > addressMap ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(45468))
      {
        MenuQueue queryHeader = firstContainer.generatorCache[behaviour];
        // Worked offset: GenerateForm 5, origin row 2, timer 100, entry column 7 and origin column
        // 3 give an element index of (5-2)*100 + (7-3) = 304. The HideSolution factor then scales
        // that index.
        GroupInformation.AddProcess(this.firstContainer.RemoveToolbar, ((addressSet - this.firstContainer.generatorCache.activeAddress) * this.firstContainer.timer + (queryHeader.firstContainer - this.firstContainer.generatorCache.firstContainer)) * PaneScopeAspectDesigner.HideSolution(45460), queryHeader.activeAddress, firstContainer.userDataID, firstContainer.previousContainer, queryHeader.userDataDisposed);
        behaviour += PaneScopeAspectDesigner.HideSolution(45464);
      }
    }
    
    internal override void Join(int firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap)
    {
      // Each source int is cut into four bytes by shifts and masks. The bytes are written at
      // positions that advance with _loc_ by a fixed stride.
      for (int _loc_ = PaneScopeAspectDesigner.HideSolution(45472); _loc_ < userDataDisposed; _loc_ += PaneScopeAspectDesigner.HideSolution(45532))
      {
        this.activeAddress[_loc_ * PaneScopeAspectDesigner.HideSolution(45476) + PaneScopeAspectDesigner.HideSolution(45480)] = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45484) & PaneScopeAspectDesigner.HideSolution(45488));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45492) * _loc_] = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45496) & PaneScopeAspectDesigner.HideSolution(45500));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45504) * _loc_ + PaneScopeAspectDesigner.HideSolution(45508)] = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45512) & PaneScopeAspectDesigner.HideSolution(45516));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45520) * _loc_ + PaneScopeAspectDesigner.HideSolution(45524)] = (byte)(currentNode[addressSet + _loc_] & PaneScopeAspectDesigner.HideSolution(45528));
      }
      GroupInformation.AddProcess(this.firstContainer.RemoveToolbar, ((activeAddress - this.firstContainer.generatorCache.activeAddress) * this.firstContainer.timer + (firstContainer - this.firstContainer.generatorCache.firstContainer)) * PaneScopeAspectDesigner.HideSolution(45536), userDataDisposed, this.activeAddress, addressSet * PaneScopeAspectDesigner.HideSolution(45540), queryHeader, addressMap);
    }
    
    /// <summary>
    /// The flat second buffer is read at queryHeader2 * lengthRowStride + addressSet2. By default
    /// the stride is firstContainer.timer and the start is activeAddress. A null timer replaces
    /// both with HideSolution values and uses a freshly filled array of firstContainer.timer bytes.
    /// A non-null timer must be an OutlineFactory, or the cast throws.
    /// </summary>
    internal override void ToggleResource(ConfigFactory firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, DeploymentTree timer, int managerInstance)
    {
      byte[] byteArray = ((NodeSettings)firstContainer).RemoveToolbar;
      int addressSet2 = activeAddress;
      int lengthRowStride = firstContainer.timer;
      byte[] byteArray2;
      if (timer == null)
      {
        managerInstance = PaneScopeAspectDesigner.HideSolution(45544);
        addressSet2 = PaneScopeAspectDesigner.HideSolution(45548);
        lengthRowStride = PaneScopeAspectDesigner.HideSolution(45552);
        byteArray2 = new byte[firstContainer.timer];
        for (int _loc_ = PaneScopeAspectDesigner.HideSolution(45556); _loc_ < firstContainer.timer; _loc_ += PaneScopeAspectDesigner.HideSolution(45564))
          byteArray2[_loc_] = (byte)PaneScopeAspectDesigner.HideSolution(45560);
      }
      else
        byteArray2 = ((OutlineFactory)timer).RemoveToolbar;

      // Both offsets are row-major. The destination uses this container's timer and origin, the
      // source uses the parameter's, and each is scaled by its own HideSolution factor.
      for (int queryHeader2 = PaneScopeAspectDesigner.HideSolution(45568); queryHeader2 < addressSet; queryHeader2 += PaneScopeAspectDesigner.HideSolution(45580))
        GroupInformation.AddProcess(this.firstContainer.RemoveToolbar, ((queryHeader2 + addressMap - this.firstContainer.generatorCache.activeAddress) * this.firstContainer.timer + (queryHeader - this.firstContainer.generatorCache.firstContainer)) * PaneScopeAspectDesigner.HideSolution(45572), currentNode, byteArray, ((queryHeader2 + userDataDisposed - firstContainer.generatorCache.activeAddress) * firstContainer.timer + (activeAddress - firstContainer.generatorCache.firstContainer)) * PaneScopeAspectDesigner.HideSolution(45576), byteArray2, queryHeader2 * lengthRowStride + addressSet2);
    }
  }
}
