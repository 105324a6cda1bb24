/*
 * Reduces packed ints to two bytes each and writes them into the byte rows of an AspectEventArgs.
 * ReplaceConnection performs this reduction on a single int. Join applies it to a run of ints in a
 * reusable scratch buffer, then passes the result to GroupInformation.HideSolution. SplitBookmark
 * and ToggleResource pass TextFileQueue entries, or rows of another AspectEventArgs, to the same
 * call without reducing them. Each destination row is rebased on generatorCache.activeAddress, and
 * column differences from generatorCache.firstContainer are scaled into byte offsets.
 */
using System;

namespace MivaFen.Inspector
{
  internal class MenuItemStack : AspectSerializer
  {
    private AspectEventArgs firstContainer;
    private byte[] activeAddress;
    private const int userDataDisposed = UInt16.MaxValue + 1;
    
    /// <summary>
    /// Initializes a new instance of the MenuItemStack class.
    /// </summary>
    internal MenuItemStack(AspectEventArgs firstContainer)
    {
      this.firstContainer = firstContainer;
      // Join writes two bytes per int into this buffer, so its fixed length bounds the count Join
      // accepts.
      activeAddress = new byte[PaneScopeAspectDesigner.HideSolution(45756)];
    }
    
    /// <summary>
    /// Takes four bytes out of the int by shift and mask. It divides the sum of the bytes named
    /// green, blue and alpha by a HideSolution value, then ORs the quotient under the byte named
    /// red shifted left. The sum is at most 765, so it cannot overflow, and the byte cast keeps
    /// only the low eight bits of the quotient.
    /// </summary>
    internal override int ReplaceConnection(int firstContainer) {
      byte red = (byte)(firstContainer >> PaneScopeAspectDesigner.HideSolution(45588) & PaneScopeAspectDesigner.HideSolution(45592));
      byte green = (byte)(firstContainer >> PaneScopeAspectDesigner.HideSolution(45596) & PaneScopeAspectDesigner.HideSolution(45600));
      byte blue = (byte)(firstContainer >> PaneScopeAspectDesigner.HideSolution(45604) & PaneScopeAspectDesigner.HideSolution(45608));
      byte alpha = (byte)(firstContainer & PaneScopeAspectDesigner.HideSolution(45612));
      byte gray = (byte)((green + blue + alpha) / PaneScopeAspectDesigner.HideSolution(45616));
      int color = red << PaneScopeAspectDesigner.HideSolution(45620) | gray;
      return color;
    }

    internal override void SplitBookmark(TextFileQueue firstContainer) {
      int addressSet = firstContainer.GenerateForm;
      int addressMap = firstContainer.QuoteReference();
      int behaviour = PaneScopeAspectDesigner.HideSolution(45624);
      // Fetched once before the loop. Every pass indexes it by GenerateForm minus the origin row,
      // so all entries of one call land in the same row.
      byte[][] byteArray = this.firstContainer.RemoveToolbar; 
      while ((behaviour > addressMap ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(45636))
      {
        MenuQueue queryHeader = firstContainer.generatorCache[behaviour];
        // Example: an entry at column 9 with origin column 4 has a difference of 5, which the
        // HideSolution factor turns into the byte offset inside that row.
        GroupInformation.HideSolution(byteArray[addressSet - this.firstContainer.generatorCache.activeAddress], (queryHeader.firstContainer - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(45628), queryHeader.activeAddress, firstContainer.userDataID, firstContainer.previousContainer, queryHeader.userDataDisposed);
        behaviour += PaneScopeAspectDesigner.HideSolution(45632);
      }
    }
    
    internal override void Join(int firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap) {
      int _loc_ = PaneScopeAspectDesigner.HideSolution(45640);
      byte red, green, blue, alpha;
      // For each int, the reduced byte is written at a fixed multiple of _loc_, and the red byte
      // at that position plus a fixed offset.
      for (; _loc_ < userDataDisposed; _loc_ += PaneScopeAspectDesigner.HideSolution(45688))
      {
        red = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45644) & PaneScopeAspectDesigner.HideSolution(45648));
        green = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45652) & PaneScopeAspectDesigner.HideSolution(45656));
        blue = (byte)(currentNode[addressSet + _loc_] >> PaneScopeAspectDesigner.HideSolution(45660) & PaneScopeAspectDesigner.HideSolution(45664));
        alpha = (byte)(currentNode[addressSet + _loc_] & PaneScopeAspectDesigner.HideSolution(45668));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45672) * _loc_] = (byte)((green + blue + alpha) / PaneScopeAspectDesigner.HideSolution(45676));
        this.activeAddress[PaneScopeAspectDesigner.HideSolution(45680) * _loc_ + PaneScopeAspectDesigner.HideSolution(45684)] = red;
      }
      byte[][] byteArray = this.firstContainer.RemoveToolbar;
      // The scratch buffer is filled from its start, so the copy reads it from offset zero.
      GroupInformation.HideSolution(byteArray[activeAddress - this.firstContainer.generatorCache.activeAddress], (firstContainer - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(45692), userDataDisposed, this.activeAddress, 0, queryHeader, addressMap);
    }
    
    /// <summary>
    /// A null timer makes the second argument a one-row jagged array of firstContainer.timer equal
    /// bytes and resets addressSet2. Otherwise timer must be a Client, and its rows are read with a
    /// different row stride.
    /// </summary>
    internal override void ToggleResource(ConfigFactory firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, DeploymentTree timer, int managerInstance) {
      byte[][] byteArray = ((AspectEventArgs)firstContainer).RemoveToolbar;
      int addressSet2 = activeAddress;
      int lengthRowStride = PaneScopeAspectDesigner.HideSolution(45700);
      byte[][] byteArray2;
      int _loc_;
      if (timer == null)
      {
        managerInstance = PaneScopeAspectDesigner.HideSolution(45704);
        addressSet2 = PaneScopeAspectDesigner.HideSolution(45708);
        byteArray2 = new byte[PaneScopeAspectDesigner.HideSolution(45712)][];
        byteArray2[PaneScopeAspectDesigner.HideSolution(45716)] = new byte[firstContainer.timer];
        _loc_ = PaneScopeAspectDesigner.HideSolution(45720);
        for (; _loc_ < firstContainer.timer; _loc_ += PaneScopeAspectDesigner.HideSolution(45732))
          byteArray2[PaneScopeAspectDesigner.HideSolution(45724)][_loc_] = (byte)PaneScopeAspectDesigner.HideSolution(45728);
      }
      else
      {
        lengthRowStride = PaneScopeAspectDesigner.HideSolution(45736);
        byteArray2 = ((Client)timer).RemoveToolbar;
      }

      byte[][] byteArray3 = this.firstContainer.RemoveToolbar;
      // Each pass copies source row _loc_2 + userDataDisposed, less the source's origin row, into
      // destination row _loc_2 + addressMap, less this container's origin row. The source and
      // destination offsets are each multiplied by a HideSolution factor.
      for (int _loc_2 = PaneScopeAspectDesigner.HideSolution(45740); _loc_2 < addressSet; _loc_2 += PaneScopeAspectDesigner.HideSolution(45752))
        GroupInformation.HideSolution(byteArray3[_loc_2 + addressMap - this.firstContainer.generatorCache.activeAddress], (queryHeader - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(45744), currentNode, byteArray[_loc_2 + userDataDisposed - firstContainer.generatorCache.activeAddress], activeAddress * PaneScopeAspectDesigner.HideSolution(45748), byteArray2[_loc_2 * lengthRowStride], addressSet2);
    }
  }
}
