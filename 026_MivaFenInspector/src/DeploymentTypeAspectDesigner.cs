/*
 * Keeps a set of public counters, flags and arrays, plus one method that sizes an int working
 * buffer. firstContainer reads userDataID as the required size and compares it with handler, the
 * size last allocated for. It replaces previousContainer only when the array is missing or that
 * size has grown.
 */
namespace MivaFen.Inspector
{
    #region Public Classes

    /// <summary>
    /// <see cref="DeploymentTypeAspectDesigner" /> class, holding decoding state and a working buffer.
    /// </summary>
    internal class DeploymentTypeAspectDesigner
    {
        #region Public Fields

        public int oz, activeAddress, userDataDisposed, currentNode;
        public uint addressSet, queryHeader, addressMap;
        public LineOptionsAspectDesigner[] timer;
        public uint managerInstance, managerLength, valuesPosition, nameSet;
        public int outputLength;
        public int[] previousContainer, lockAvailable;
        public bool generatorCache;
        public uint userDataID, handler;
        public uint lastColor;

        #endregion Public Fields

        #region Public Constructors

        public DeploymentTypeAspectDesigner()
        {

        }
        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// The buffer never shrinks. With handler at 100, a userDataID of 80 keeps the old array. A
        /// userDataID of 120 allocates a new array, whose length is userDataID divided by a
        /// looked-up value, and sets handler to 120.
        /// </summary>
        public void firstContainer()
        {
            // check if buffer needs to be reinitialized
            if ((previousContainer == null) || ((userDataID > handler) && !generatorCache))
            {
                previousContainer = new int[(int)(userDataID / (uint)PaneScopeAspectDesigner.HideSolution(2726986))];
                // Recording the allocated size here lets later calls skip reallocation when the
                // request has not grown.
                handler = userDataID;
                generatorCache = PaneScopeAspectDesigner.HideSolution(2726990) != 0;
                return;
            }
            // grow buffer if the required size is larger
            if (userDataID > handler)
            {
                previousContainer = new int[(int)(userDataID / (uint)PaneScopeAspectDesigner.HideSolution(2726994))];
                handler = userDataID;
                generatorCache = PaneScopeAspectDesigner.HideSolution(2726998) != 0;
            }
        }
        #endregion Public Methods



    }


    #endregion Public Classes
}
