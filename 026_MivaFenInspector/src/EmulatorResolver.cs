/*
 * Copies the byte runs of a TextFileQueue straight into the flat array of an OutlineFactory with
 * Buffer.BlockCopy. DetachControl returns that same OutlineFactory as it was given to the
 * constructor.
 */
using System;

namespace MivaFen.Inspector
{
  internal class EmulatorResolver : AspectSerializer
  {
    private OutlineFactory addressSet;
    
    /// <summary>
    /// Initializes a new instance of the EmulatorResolver class.
    /// </summary>
    internal EmulatorResolver(OutlineFactory firstContainer)
    {
      addressSet = firstContainer;
    }
    
    internal override DeploymentTree DetachControl() {
      return addressSet;
    }

    internal override void SplitBookmark(TextFileQueue firstContainer) {
      int addressSet = firstContainer.GenerateForm;
      int addressMap = firstContainer.QuoteReference();
      int behaviour = PaneScopeAspectDesigner.HideSolution(46324);
      while ((behaviour > addressMap ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(46332))
      {
        MenuQueue queryHeader = firstContainer.generatorCache[behaviour];
        // Copies queryHeader.activeAddress bytes from previousContainer, starting at
        // queryHeader.userDataDisposed, to a row-major index that uses timer as the stride.
        // BlockCopy throws ArgumentException if either range runs past its array. The local
        // addressSet hides the field, which is reached only as this.addressSet.
        System.Buffer.BlockCopy(firstContainer.previousContainer, queryHeader.userDataDisposed, this.addressSet.RemoveToolbar, (addressSet - this.addressSet.generatorCache.activeAddress) * this.addressSet.timer + (queryHeader.firstContainer - this.addressSet.generatorCache.firstContainer), queryHeader.activeAddress);
        behaviour += PaneScopeAspectDesigner.HideSolution(46328);
      }
    }
  }
}
