using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Most methods return bool for success and report results through out parameters. Out values
    /// must be assigned by the implementation even when it returns false, as the language requires.
    /// Callers should read them only after a true result.
    /// </summary>
    internal interface SolutionDesignerContextEditor
    {
        bool NavigateAssembly(AddinTreeContextEditor lineAvailable, out ActivatorServiceContextEditor managerInitialized, VectorTypeContextEditor activeMessage);

        bool FreeActivator(AddinTreeContextEditor lineAvailable, ActivatorServiceContextEditor managerInitialized, VectorTypeContextEditor activeMessage);

        /// <summary>
        /// This has eight out parameters. The unsigned ones cannot represent negative results, so
        /// any failure indication must come through the bool return.
        /// </summary>
        bool ExtractTemplate(out uint lineAvailable, out uint managerInitialized, out int activeMessage, out int lastPropStore, out int childVariable, out int messageCollection, out uint activeManager, out bool addressAvailable, AddinTreeContextEditor lockMap, VectorTypeContextEditor rootUri);

        /// <summary>
        /// The byte array comes paired with a uint. Nothing here enforces that the uint stays
        /// within the array's length.
        /// </summary>
        bool OpenQueue(uint lineAvailable, byte[] managerInitialized, uint activeMessage, AddinTreeContextEditor lastPropStore, VectorTypeContextEditor childVariable);

        bool TestOutline(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized);

        void IncreaseDockingPane();

        void ExtractOutline(FileContextContextEditor lineAvailable);

        /// <summary>
        /// A uint is paired with a uint array. The interface does not require the count to match
        /// the array length.
        /// </summary>
        bool ExitImage(uint lineAvailable, uint[] managerInitialized, VectorTypeContextEditor activeMessage);

        bool AddAspect(ActivatorServiceContextEditor lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable, VectorTypeContextEditor messageCollection);

        bool DeployNode(AddinTreeContextEditor lineAvailable, ActivatorServiceContextEditor managerInitialized, VectorTypeContextEditor activeMessage, uint lastPropStore);

        bool TestSelection(uint lineAvailable, VectorTypeContextEditor managerInitialized);

        bool QuoteWindow(uint lineAvailable);
    }
}
