/*
 * Holds a byte buffer and two arrays of small records together with integer bounds. lineAvailable
 * creates the record arrays once, and managerInitialized sizes the buffer from the bounds,
 * replacing it only when the needed size exceeds the capacity kept in currentName.
 */
namespace MivaFen.Inspector
{

    internal class ToolbarScopeContextEditor
    {

        public byte[] @of;
        public uint @og;
        public ActivatorSetContextEditor[] @activeMessage;
        public MenuContextContextEditor[] @lastPropStore;
        public int @childVariable;
        public int @messageCollection;
        public int @activeManager;
        public int @addressAvailable;
        public uint @lockMap;
        public uint @rootUri;
        public uint @currentName;
        public uint @categoryEnabled;
        public uint @childAddress;
        public uint @logHeader;

        /// <summary>
        /// Each array is allocated and filled only while it is null, so repeat calls keep the
        /// existing records.
        /// </summary>
        public void @lineAvailable()
        {
            if (@activeMessage == null)
            {
                @activeMessage = new ActivatorSetContextEditor[PaneManagerContextEditor.SaveLine(2725483)];
                for (uint index = (uint)PaneManagerContextEditor.SaveLine(2725487); index < (uint)PaneManagerContextEditor.SaveLine(2725495); index += (uint)PaneManagerContextEditor.SaveLine(2725491))
                    @activeMessage[(int)index] = new ActivatorSetContextEditor();
            }
            // Returning early here is fine because activeMessage was already handled above,
            // independently of lastPropStore.
            if (@lastPropStore != null)
                return;
            @lastPropStore = new MenuContextContextEditor[PaneManagerContextEditor.SaveLine(2725499)];
            for (uint index = (uint)PaneManagerContextEditor.SaveLine(2725503); index < (uint)PaneManagerContextEditor.SaveLine(2725511); index += (uint)PaneManagerContextEditor.SaveLine(2725507))
                @lastPropStore[(int)index] = new MenuContextContextEditor();
        }

        public void @managerInitialized()
        {
            // Needed size is a SaveLine base plus (activeManager minus childVariable) times
            // (addressAvailable minus messageCollection) times a SaveLine factor, computed as int
            // then cast to uint; with base b, spans 3 and 4 and factor f it is b + 12f.
            uint num = (uint)(PaneManagerContextEditor.SaveLine(2725515) + (@activeManager - @childVariable) * (@addressAvailable - @messageCollection) * PaneManagerContextEditor.SaveLine(2725519));
            // currentName holds the largest size allocated so far, so a request that is smaller or
            // equal keeps the current buffer and its contents.
            if (num <= @currentName)
                return;
            // A fresh buffer replaces the old one, so its previous bytes are lost; one
            // SaveLine-indexed byte is set and og reset before currentName takes the new size.
            @of = new byte[(int)num + PaneManagerContextEditor.SaveLine(2725523)];
            @of[PaneManagerContextEditor.SaveLine(2725527)] = (byte)PaneManagerContextEditor.SaveLine(2725531);
            @og = (uint)PaneManagerContextEditor.SaveLine(2725535);
            @currentName = num;
        }
    }
}
