/*
 * Holds integer bounds, an array of EmulatorSiteContextEditor records and a count, and offers one
 * predicate over the bounds.
 */
namespace MivaFen.Inspector
{

    internal class AddinListContextEditor
    {

        public int @oc;
        public int @managerInitialized;
        public int @activeMessage;
        public int @lastPropStore;
        public uint @childVariable;
        public EmulatorSiteContextEditor[] @messageCollection;
        public uint @activeManager;
        public int @addressAvailable;
        public float @lockMap;

        /// <summary>
        /// Returns false unless activeMessage equals oc and lastPropStore minus managerInitialized
        /// matches a SaveLine value; only when both hold does a second SaveLine value being nonzero
        /// decide the result.
        /// </summary>
        public bool @lineAvailable() => @activeMessage - @oc == 0 && @lastPropStore - @managerInitialized == PaneManagerContextEditor.SaveLine(2725419) ? PaneManagerContextEditor.SaveLine(2725423) != 0 : false;
    }
}
