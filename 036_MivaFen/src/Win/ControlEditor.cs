/*
 * Builds one handler per ExitPane entry of an OptionsSite and calls them in order, stopping at the
 * first that reports success. The ExtractToolbar value chooses the handler type. Values outside 1
 * to 6, or a type-6 entry for which ViewVector returns null, leave the slot null. The base field
 * wrapperInitialized keeps the OptionsSite for the CopyEmulator test.
 */
namespace MivaFen.Win {
    internal class ControlEditor : AssemblySite {
        private ViewDesigner[] previousMessage;

        public ControlEditor(OptionsSite previousMessage) {
            wrapperInitialized = previousMessage;
            this.previousMessage = new ViewDesigner[previousMessage.ExitPane.Length];
            for (int count = 0; count < this.previousMessage.Length; count++) {
                switch (previousMessage.ExitPane[count].ExtractToolbar) {
                    case 1:
                        this.previousMessage[count] = new StreamConverter((PluginStream) previousMessage.ExitPane[count]);
                        break;
                    case 2:
                        this.previousMessage[count] = new StreamToken((ConnectionStream) previousMessage.ExitPane[count]);
                        break;
                    case 3:
                        this.previousMessage[count] = new FunctionInvoker((BuilderEventArgs) previousMessage.ExitPane[count]);
                        break;
                    case 4:
                        this.previousMessage[count] = new BookmarkConverter((DirectoryResolver) previousMessage.ExitPane[count]);
                        break;
                    case 5:
                        this.previousMessage[count] = new DatabaseEditor((MenuList) previousMessage.ExitPane[count]);
                        break;
                    case 6:
                        this.previousMessage[count] = ActivityResolver.ViewVector((DiskSettings) previousMessage.ExitPane[count]);
                        break;
                }
            }
        }

        internal override bool ReplaceReference(DomainContext previousMessage) {
            bool result = false;
            for (int counter = 0; counter < this.previousMessage.Length; counter++) {
                // Null slots are skipped; the result is the last handler's answer, so false when
                // none succeed or every slot is null.
                if (this.previousMessage[counter] == null) continue;
                result = this.previousMessage[counter].FormatReference(previousMessage);
                if (result) break;
            }
            return result;
        }

        internal override bool FormatReference(TeltanexType previousMessage) {
            bool result = false;
            // Input with a BuildSelection of zero, or whose first element fails the OptionsSite's
            // UpdateAssistant, is rejected before any handler runs.
            if (previousMessage.BuildSelection == 0)
                return result;
            if (!CopyEmulator(previousMessage.RebuildXmlFile[0]))
                return result;
            for (int counter = 0; counter < this.previousMessage.Length; counter++) {
                result = this.previousMessage[counter].UnregisterPartition(previousMessage);
                if (result) break;
            }
            return result;
        }

        internal override bool CopyEmulator(int previousMessage) {
            return wrapperInitialized.UpdateAssistant(previousMessage);
        }
    }
}
