/*
 * Declares a contract for operations over the inspector's designer types: five return a bool and
 * DisposeDirectory returns nothing. CopyAddin is the only member that also takes raw data, as two
 * unsigned integers and a byte array.
 */
using BitMiracle.Jpeg2k;

namespace MivaFen.Inspector
{
    interface ActionLoaderAspectDesigner
    {
        bool ExitReference(ResourceEditorAspectDesigner firstContainer,
            StubManagerAspectDesigner activeAddress,
            ProcessContextAspectDesigner userDataDisposed);
        bool DisablePane(ResourceEditorAspectDesigner firstContainer,
            ProcessContextAspectDesigner activeAddress);


        bool CopyAddin(
            uint firstContainer, byte[] activeAddress, uint userDataDisposed,
            ResourceEditorAspectDesigner currentNode,
            ProcessContextAspectDesigner addressSet);


        bool OpenDeployment(ResourceEditorAspectDesigner firstContainer,
            ProcessContextAspectDesigner activeAddress);

        /// <summary>
        /// DisposeDirectory takes no arguments and returns nothing, so its effect can only be on
        /// the implementing object's own state.
        /// </summary>
        void DisposeDirectory();

        bool CheckDisk(
            DiskStreamAspectDesigner firstContainer,
            StubManagerAspectDesigner activeAddress,
            ProcessContextAspectDesigner userDataDisposed);
    }
}
