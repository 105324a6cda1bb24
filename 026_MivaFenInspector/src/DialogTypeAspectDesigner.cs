/*
 * Holds per-item state as public fields: counters, a double, an array of
 * DeploymentTypeAspectDesigner objects in queryHeader, and a double array.
 */
namespace MivaFen.Inspector
{
    #region Public Classes

    /// <summary>
    /// <see cref="DialogTypeAspectDesigner"/> class, holding per-item decoding state.
    /// </summary>
    internal class DialogTypeAspectDesigner
    {
        #region Public Fields

        public int firstContainer;
        public int activeAddress, userDataDisposed, currentNode;
        public uint addressSet;
        public DeploymentTypeAspectDesigner[] queryHeader;
        public int addressMap;
        public double timer;
        public uint previousContainer;
        /// <summary>
        /// The field initializer allocates this array, so each instance gets its own array of
        /// looked-up length even though the constructor body is empty.
        /// </summary>
        public double[] managerInstance = new double[PaneScopeAspectDesigner.HideSolution(2727002)];

        #endregion Public Fields

        #region Public Constructors
        public DialogTypeAspectDesigner()
        {

        }

        #endregion Public Constructors

    }


    #endregion Public Classes
}
