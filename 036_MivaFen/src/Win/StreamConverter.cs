/*
 * Replaces the current entry with a value from a PluginStream when its ListMethod is found in
 * DeleteStore. UpdatePlugin 1 adds a fixed offset, 2 looks the value up by index, and other
 * formats do nothing.
 */
namespace MivaFen.Win {
    internal class StreamConverter : ActivityLayout {
        private PluginStream fontCollection;

        internal StreamConverter(PluginStream previousMessage) {
            fontCollection = previousMessage;
        }

        private int AllocatePartition() {
            return 65535;
        }

        public override bool FormatReference(DomainContext previousMessage) {
            bool result = false;
            AssistantSerializer assistant = previousMessage.ToggleRegistry.BatchBuildMenuItem();
            int listMethod = assistant.ListMethod;
            int sexIndex = fontCollection.DeleteStore.SearchConnection(assistant.ListMethod);
            if (sexIndex != -1) {
                int mask = -1;
                ushort plugin = fontCollection.UpdatePlugin;
                switch (plugin) {
                    case 1:
                        int offset = fontCollection.FreeDisk;
                        int sizeOfData = AllocatePartition();
                        // Wraps into 16 bits, so the result is never -1: ListMethod 2 with
                        // FreeDisk -5 gives 65533.
                        mask = (listMethod + offset) & sizeOfData;
                        break;
                    case 2:
                        if (sexIndex >= 0) {
                            if (sexIndex < fontCollection.AttachPage.Length) {
                                mask = fontCollection.AttachPage[sexIndex];
                            }
                        }
                        break;
                }
                // -1 stands for no value; it stays for unknown formats or an index beyond
                // AttachPage.
                if (mask != -1) {
                    previousMessage.ConnectVector(mask);
                    result = true;
                }
            }
            return result;
        }
    }
}
