/*
 * Writes data into the rows of a byte-based ComponentInfo through three entry points that all end
 * in GroupInformation.AddProcess. SplitBookmark walks the entries of a TextFileQueue. Join first
 * unpacks ints into a reusable scratch byte buffer. ToggleResource copies rows from another
 * ComponentInfo<byte> and can take an optional second source. Each call picks the destination row
 * by subtracting the container's generatorCache.activeAddress from a row index, and turns the
 * column difference from generatorCache.firstContainer into a byte offset by multiplying it by a
 * HideSolution value. The scratch buffer is shared by all Join calls on one instance, so two
 * concurrent calls would overwrite each other's bytes.
 */
using System;

namespace MivaFen.Inspector
{
  internal class ActivatorConverter : AspectSerializer
  {
    /// <summary>
    /// Destination container. Its RemoveToolbar rows are written, and its generatorCache supplies
    /// the row and column origins that are subtracted from incoming indices.
    /// </summary>
    private ComponentInfo<byte> firstContainer;
    private byte[] activeAddress;
    private const int userDataDisposed = UInt16.MaxValue + 1;
    
    /// <summary>
    /// Initializes a new instance of the ActivatorConverter class.
    /// </summary>
    internal ActivatorConverter(ComponentInfo<byte> firstContainer)
    {
      this.firstContainer = firstContainer;
      // Sized once here and reused by every Join call. Join's count times its per-int stride must
      // fit inside this buffer, or the writes throw IndexOutOfRangeException.
      activeAddress = new byte[PaneScopeAspectDesigner.HideSolution(45452)];
    }
    
    /// <summary>
    /// The parameter firstContainer hides the field here, so the field is reached only through
    /// this.firstContainer. The row index comes from GenerateForm and the loop bound from
    /// QuoteReference(). Each step forwards the entry's activeAddress and userDataDisposed values
    /// with the queue's userDataID and previousContainer.
    /// </summary>
    internal override void SplitBookmark(TextFileQueue firstContainer) {
      int addressSet = firstContainer.GenerateForm;
      int addressMap = firstContainer.QuoteReference();
      // The loop runs while the 1-or-0 result of behaviour > addressMap equals the HideSolution
      // value on the right, and behaviour grows by a HideSolution step each pass.
      int behaviour = PaneScopeAspectDesigner.HideSolution(45308); while ((behaviour > addressMap ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(45320)) {
        MenuQueue queryHeader = firstContainer.generatorCache[behaviour];
        // Example of the column offset: queryHeader.firstContainer 10 and
        // generatorCache.firstContainer 4 give a difference of 6, which the HideSolution factor
        // scales into the byte offset within the row.
        GroupInformation.AddProcess(this.firstContainer.RemoveToolbar[addressSet - this.firstContainer.generatorCache.activeAddress], (queryHeader.firstContainer - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(45312), queryHeader.activeAddress, firstContainer.userDataID, firstContainer.previousContainer, queryHeader.userDataDisposed);
        behaviour += PaneScopeAspectDesigner.HideSolution(45316);
      }
    }
    
    internal override void Join(int firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap) {
      // Each int at currentNode[addressSet + _loc_] is split into four bytes by shifting and
      // masking. The bytes are written at positions that advance with _loc_ by a fixed stride.
      for (int _loc_ = PaneScopeAspectDesigner.HideSolution(45324); _loc_ < userDataDisposed; _loc_ += PaneScopeAspectDesigner.HideSolution(45384))
      {
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45328) * _loc_ + PaneScopeAspectDesigner.HideSolution(45332)] = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45336) & PaneScopeAspectDesigner.HideSolution(45340));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45344) * _loc_] = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45348) & PaneScopeAspectDesigner.HideSolution(45352));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45356) * _loc_ + PaneScopeAspectDesigner.HideSolution(45360)] = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45364) & PaneScopeAspectDesigner.HideSolution(45368));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45372) * _loc_ + PaneScopeAspectDesigner.HideSolution(45376)] = (byte)(currentNode[addressSet + _loc_] & PaneScopeAspectDesigner.HideSolution(45380));
      }
      // The source offset is zero, because the scratch buffer holds the already-unpacked bytes
      // from its start.
      GroupInformation.AddProcess(this.firstContainer.RemoveToolbar[activeAddress - this.firstContainer.generatorCache.activeAddress], (firstContainer - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(45388), userDataDisposed, this.activeAddress, 0, queryHeader, addressMap);
    }
    
    /// <summary>
    /// byteArray holds the source rows, and byteArray2 supplies the extra per-row buffer. When
    /// timer is null, a one-row jagged array of firstContainer.timer bytes is built and filled with
    /// a single HideSolution value, and managerInstance and addressSet2 are reset. Otherwise the
    /// Client's rows are used with a different row stride. Either cast throws InvalidCastException
    /// for other types.
    /// </summary>
    internal override void ToggleResource(ConfigFactory firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, DeploymentTree timer, int managerInstance) {
      byte[][] byteArray = ((ComponentInfo<byte>)firstContainer).RemoveToolbar;
      int addressSet2 = activeAddress;
      int lengthRowStride = PaneScopeAspectDesigner.HideSolution(45396);
      byte[][] byteArray2;
      if (timer == null)
      {
        managerInstance = PaneScopeAspectDesigner.HideSolution(45400);
        addressSet2 = PaneScopeAspectDesigner.HideSolution(45404);
        byteArray2 = new byte[PaneScopeAspectDesigner.HideSolution(45408)][];
        byteArray2[PaneScopeAspectDesigner.HideSolution(45412)] = new byte[firstContainer.timer];
        for (int _loc_ = PaneScopeAspectDesigner.HideSolution(45416); _loc_ < firstContainer.timer; _loc_ += PaneScopeAspectDesigner.HideSolution(45428))
          byteArray2[PaneScopeAspectDesigner.HideSolution(45420)][_loc_] = (byte)PaneScopeAspectDesigner.HideSolution(45424);
      }
      else
      {
        lengthRowStride = PaneScopeAspectDesigner.HideSolution(45432);
        byteArray2 = ((Client)timer).RemoveToolbar;
      }
      // Here firstContainer is the parameter, so source rows are rebased on its generatorCache
      // while destination rows use this container's. The source byte offset is activeAddress times
      // a HideSolution factor, and queryHeader2 * lengthRowStride chooses which row of byteArray2
      // each pass reads.
      for (int queryHeader2 = PaneScopeAspectDesigner.HideSolution(45436); queryHeader2 < addressSet; queryHeader2 += PaneScopeAspectDesigner.HideSolution(45448))
        GroupInformation.AddProcess(this.firstContainer.RemoveToolbar[queryHeader2 + addressMap - this.firstContainer.generatorCache.activeAddress], (queryHeader - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(45440), currentNode, byteArray[queryHeader2 + userDataDisposed - firstContainer.generatorCache.activeAddress], activeAddress * PaneScopeAspectDesigner.HideSolution(45444), byteArray2[queryHeader2 * lengthRowStride], addressSet2);
    }
  }
}
