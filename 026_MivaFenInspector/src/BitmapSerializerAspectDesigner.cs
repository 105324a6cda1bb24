/*
 * Owns an array of NodeHelperAspectDesigner and an array of ServerEditorAspectDesigner, and tears
 * each down when asked; managerInstance gives how many entries of each are walked. Each teardown
 * clears the array references held by every walked entry and then drops the outer array. Each
 * method returns at once when its array is already null, so a second call does nothing.
 */
namespace MivaFen.Inspector
{
    internal class BitmapSerializerAspectDesigner
    {
        public int firstIndex;
        public int secondIndex;
        public int userDataDisposed;
        public int currentNode;
        public uint addressSet;
        public uint queryHeader;
        public ServerEditorAspectDesigner[] addressMap;
        public NodeHelperAspectDesigner[] timer;
        public uint managerInstance;
        public TemplateDesignerAspectDesigner previousContainer;
        public TemplateDesignerAspectDesigner generatorCache;

        public BitmapSerializerAspectDesigner() { }

        /// <summary>
        /// The loop's start and step come from HideSolution, and its bound is managerInstance, read
        /// once into num; every entry walked must be non-null and within timer's length, since
        /// neither is checked before the fields are cleared.
        /// </summary>
        public void firstContainer()
        {
            if (timer == null)
                return;
            uint num = managerInstance;
            for (uint index = (uint)PaneScopeAspectDesigner.HideSolution(2723978); index < num; index += (uint)PaneScopeAspectDesigner.HideSolution(2723982))
            {
                NodeHelperAspectDesigner helperAspectDesigner = timer[(int)index];
                helperAspectDesigner.userDataDisposed = null;
                helperAspectDesigner.currentNode = null;
                helperAspectDesigner.valuesPosition = null;
            }
            // Dropping timer after the loop makes the null check above end any later call early.
            timer = null;
        }

        /// <summary>
        /// Same teardown as firstContainer but for addressMap: each ServerEditorAspectDesigner
        /// loses its byte buffer and both lazily built arrays, so its firstContainer and
        /// activeAddress would rebuild them on later use.
        /// </summary>
        public void activeAddress()
        {
            if (addressMap == null)
                return;
            uint num = managerInstance;
            for (uint index = (uint)PaneScopeAspectDesigner.HideSolution(2723986); index < num; index += (uint)PaneScopeAspectDesigner.HideSolution(2723990))
            {
                ServerEditorAspectDesigner editorAspectDesigner = addressMap[(int)index];
                editorAspectDesigner.buffer = null;
                editorAspectDesigner.userDataDisposed = null;
                editorAspectDesigner.currentNode = null;
            }
            addressMap = null;
        }
    }
}
