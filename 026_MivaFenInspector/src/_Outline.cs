/*
 * Passes byte rows to queryHeader.OrderPackage. Source rows come from a ComponentInfo<byte>'s
 * RemoveToolbar table, offset by that table's generatorCache origin. SplitBookmark walks a
 * TextFileQueue's generatorCache entries. Join first unpacks a run of ints into the activeAddress
 * scratch buffer, four bytes per int, and then passes that buffer on. ToggleResource pairs rows
 * from two byte tables and builds a single filled row itself when no DeploymentTree is given.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the <see cref="System.Byte"/> aspect serializer.
    /// </summary>
    internal class OutlineStream : AspectSerializer
    {
        #region Fields

        /// <summary>
        /// Source byte table. Every call below subtracts its generatorCache origin from row and
        /// column values before indexing RemoveToolbar.
        /// </summary>
        private ComponentInfo<byte> firstContainer;
        /// <summary>
        /// Scratch buffer sized once in the constructor. Each Join call overwrites it, so nothing
        /// unpacked by one call survives to the next.
        /// </summary>
        private byte[] activeAddress;

        #endregion Fields

        #region Constructors

        internal OutlineStream(ComponentInfo<byte> firstContainer)
        {
            this.firstContainer = firstContainer;

            activeAddress = new byte[PaneScopeAspectDesigner.HideSolution(46480)];
        }

        #endregion Constructors

        private const int userDataDisposed = 65536;

        #region Methods

        internal override void SplitBookmark(TextFileQueue firstContainer)
        {
            // colorInfo selects the RemoveToolbar row for every entry in this pass.
            int colorInfo = firstContainer.GenerateForm;

            int end = firstContainer.QuoteReference();

            // Same loop shape as ActionSettings.OrderPackage. The loop continues while the 1-or-0
            // result of i > end equals a HideSolution value.
            for (int i = PaneScopeAspectDesigner.HideSolution(46336); (i > end ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(46348); i += PaneScopeAspectDesigner.HideSolution(46344))
            {
                MenuQueue arrayColorInfo = firstContainer.generatorCache[i];

                // The row is colorInfo minus generatorCache.activeAddress, so colorInfo 12 with an
                // origin of 10 reads row 2. The column offset is the entry's firstContainer minus
                // generatorCache.firstContainer, scaled by HideSolution(46340).
                this.queryHeader.OrderPackage(
                    this.firstContainer.RemoveToolbar[colorInfo - this.firstContainer.generatorCache.activeAddress],
                    (arrayColorInfo.firstContainer - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(46340),
                    arrayColorInfo.activeAddress
                    , firstContainer.userDataID,
                    firstContainer.previousContainer,
                    arrayColorInfo.userDataDisposed);
            }
        }

        internal override void Join(int firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap)
        {
            // Each int currentNode[addressSet + x] is split into four bytes by shifting and
            // masking. The bytes land at x times a HideSolution factor plus HideSolution offsets,
            // so the scratch buffer must be long enough for userDataDisposed ints or the write
            // throws.
            for (int x = PaneScopeAspectDesigner.HideSolution(46352); x < userDataDisposed; x += PaneScopeAspectDesigner.HideSolution(46412))
            {
                this.activeAddress[PaneScopeAspectDesigner.HideSolution(46356) * x + PaneScopeAspectDesigner.HideSolution(46360)] = (byte)((currentNode[addressSet + x] >> PaneScopeAspectDesigner.HideSolution(46364)) & PaneScopeAspectDesigner.HideSolution(46368));
                this.activeAddress[PaneScopeAspectDesigner.HideSolution(46372) * x] = (byte)((currentNode[addressSet + x] >> PaneScopeAspectDesigner.HideSolution(46376)) & PaneScopeAspectDesigner.HideSolution(46380));
                this.activeAddress[PaneScopeAspectDesigner.HideSolution(46384) * x + PaneScopeAspectDesigner.HideSolution(46388)] = (byte)((currentNode[addressSet + x] >> PaneScopeAspectDesigner.HideSolution(46392)) & PaneScopeAspectDesigner.HideSolution(46396));
                this.activeAddress[PaneScopeAspectDesigner.HideSolution(46400) * x + PaneScopeAspectDesigner.HideSolution(46404)] = (byte)(currentNode[addressSet + x] & PaneScopeAspectDesigner.HideSolution(46408));
            }

            // OrderPackage sees the buffer only after every int in the run has been unpacked. The
            // starting position addressSet is rescaled by HideSolution(46420) before it is passed.
            this.queryHeader.OrderPackage(
                this.firstContainer.RemoveToolbar[activeAddress - this.firstContainer.generatorCache.activeAddress],
                (firstContainer - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(46416),
                userDataDisposed,
                this.activeAddress,
                addressSet * PaneScopeAspectDesigner.HideSolution(46420),
                queryHeader,
                addressMap);
        }

        internal override void ToggleResource(ConfigFactory firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, DeploymentTree timer, int managerInstance)
        {
            // firstContainer must be a ComponentInfo<byte>. Any other ConfigFactory makes the as
            // cast yield null, and reading RemoveToolbar then throws.
            byte[][] bufferArray = (firstContainer as ComponentInfo<byte>).RemoveToolbar;

            int arrayColorStart = activeAddress;

            int arrayColorAdvance = PaneScopeAspectDesigner.HideSolution(46424);

            byte[][] bufferArray2;

            // With no DeploymentTree, the method builds a one-row table of length
            // firstContainer.timer and sets every byte to the same HideSolution value.
            // arrayColorStart is overridden on this path, so the caller's activeAddress no longer
            // sets it.
            if (timer == null)
            {
                managerInstance = PaneScopeAspectDesigner.HideSolution(46428);
                arrayColorStart = PaneScopeAspectDesigner.HideSolution(46432);

                bufferArray2 = new byte[PaneScopeAspectDesigner.HideSolution(46436)][];

                bufferArray2[PaneScopeAspectDesigner.HideSolution(46440)] = new byte[firstContainer.timer];

                for (int a = PaneScopeAspectDesigner.HideSolution(46444); a < firstContainer.timer; a += PaneScopeAspectDesigner.HideSolution(46456))
                {
                    bufferArray2[PaneScopeAspectDesigner.HideSolution(46448)][a] = (byte)PaneScopeAspectDesigner.HideSolution(46452);
                }
            }
            else
            {
                // With a DeploymentTree, it must be a Client. Its RemoveToolbar rows are stepped
                // through at the stride arrayColorAdvance.
                arrayColorAdvance = PaneScopeAspectDesigner.HideSolution(46460);

                bufferArray2 = (timer as Client).RemoveToolbar;
            }

            // For each of addressSet rows, the destination row is a + addressMap and the first
            // source row is a + userDataDisposed, each shifted by its own table's
            // generatorCache.activeAddress. The second source row is a * arrayColorAdvance.
            for (int a = PaneScopeAspectDesigner.HideSolution(46464); a < addressSet; a += PaneScopeAspectDesigner.HideSolution(46476))
            {
                this.queryHeader.OrderPackage(
                  this.firstContainer.RemoveToolbar[a + addressMap - this.firstContainer.generatorCache.activeAddress],
                  (queryHeader - this.firstContainer.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(46468),
                  currentNode,
                  bufferArray[a + userDataDisposed - firstContainer.generatorCache.activeAddress],
                  activeAddress * PaneScopeAspectDesigner.HideSolution(46472),
                  bufferArray2[a * arrayColorAdvance],
                  arrayColorStart);
            }
        }

        #endregion Methods
    }
}
