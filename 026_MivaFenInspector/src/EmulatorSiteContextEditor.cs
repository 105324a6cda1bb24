/*
 * Owns two arrays of child records and releases them on request. Each method walks the entries of
 * one array below lockMap, clears that child's array references, then drops the array itself. Both
 * loops share lockMap as their bound, so a lockMap larger than an array's length makes the
 * indexing throw.
 */
namespace MivaFen.Inspector
{

    internal class EmulatorSiteContextEditor
    {

        public int @oh;
        public int @oi;
        public int @activeMessage;
        public int @lastPropStore;
        public uint @childVariable;
        public uint @messageCollection;
        public ToolbarScopeContextEditor[] @activeManager;
        public SelectionFactoryContextEditor[] @addressAvailable;
        public uint @lockMap;
        public ProcessSettingsContextEditor @rootUri;
        public ProcessSettingsContextEditor @currentName;

        /// <summary>
        /// Returns at once when addressAvailable is already null, so a second call does nothing.
        /// </summary>
        public void @lineAvailable()
        {
            if (@addressAvailable == null)
                return;
            uint num = @lockMap;
            for (uint index = (uint)PaneManagerContextEditor.SaveLine(2725539); index < num; index += (uint)PaneManagerContextEditor.SaveLine(2725543))
            {
                // Entries below lockMap must be non-null, since clearing a null entry's fields
                // would throw.
                SelectionFactoryContextEditor factoryContextEditor = @addressAvailable[(int)index];
                factoryContextEditor.@activeMessage = null;
                factoryContextEditor.@lastPropStore = null;
                factoryContextEditor.@categorySet = null;
            }
            // The children lose their array references before the array is dropped, so any code
            // still holding a child sees those arrays as null.
            @addressAvailable = null;
        }

        /// <summary>
        /// Same release pattern as lineAvailable, applied to the activeManager array of
        /// ToolbarScopeContextEditor records.
        /// </summary>
        public void @managerInitialized()
        {
            if (@activeManager == null)
                return;
            uint num = @lockMap;
            for (uint index = (uint)PaneManagerContextEditor.SaveLine(2725547); index < num; index += (uint)PaneManagerContextEditor.SaveLine(2725551))
            {
                ToolbarScopeContextEditor toolbarScopeContextEditor = @activeManager[(int)index];
                toolbarScopeContextEditor.@of = null;
                toolbarScopeContextEditor.@activeMessage = null;
                toolbarScopeContextEditor.@lastPropStore = null;
            }
            @activeManager = null;
        }
    }
}
