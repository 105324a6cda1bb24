/*
 * Holds integer and unsigned fields plus an array of AddinListContextEditor records that the
 * constructor allocates and fills.
 */
namespace MivaFen.Inspector
{

    internal class GroupDictionaryContextEditor
    {

        public int @lineAvailable;
        public int @managerInitialized;
        public int @activeMessage;
        public int @lastPropStore;
        public uint @childVariable;
        public uint @messageCollection;
        public uint @activeManager;
        public AddinListContextEditor[] @addressAvailable;
        public uint @lockMap;
        public uint @rootUri;
        public uint @currentName;
        public uint @categoryEnabled;

        public GroupDictionaryContextEditor()
        {
            // The loop runs from a SaveLine start up to the array length in SaveLine steps,
            // creating a record in each slot it visits; any slot it skips stays null.
            @addressAvailable = new AddinListContextEditor[PaneManagerContextEditor.SaveLine(2725555)];
            for (int index = PaneManagerContextEditor.SaveLine(2725559); index < @addressAvailable.Length; index += PaneManagerContextEditor.SaveLine(2725563))
                @addressAvailable[index] = new AddinListContextEditor();
        }
    }
}
