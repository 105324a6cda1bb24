/*
 * Handles variant 2 of ActivityResolver. Once the current ListMethod passes the
 * SelectionCollection's own test, its QuoteOptions value picks a set of DomainSerializer rules,
 * and IncreaseSymbol tries each in turn until one applies. One ProjectManager instance serves as
 * all three callbacks, paired with FormatMenu, QuoteOptions and DisableSelection.
 */
namespace MivaFen.Win {
    internal class EmulatorSerializer : ActivityResolver {
        private SelectionCollection fontCollection;
        internal EmulatorSerializer(SelectionCollection previousMessage) {
            this.fontCollection = previousMessage;
        }

        public override bool FormatReference(DomainContext previousMessage) {
            if (!fontCollection.UpdateAssistant(previousMessage.ToggleRegistry.BatchBuildMenuItem().ListMethod)) return false;
            ProjectManager projectManager = new ProjectManager();
            MenuConverter uriInstance = new MenuConverter(projectManager, fontCollection.FormatMenu, projectManager, fontCollection.QuoteOptions, projectManager, fontCollection.DisableSelection);
            int sex = fontCollection.QuoteOptions.CloseLine(previousMessage.ToggleRegistry.BatchBuildMenuItem().ListMethod);
            // Only values below ReduceStream.Length pick a rule set; larger values fail.
            if (sex < fontCollection.ReduceStream.Length) {
                DomainSerializer[] stubDictionary = fontCollection.ReduceStream[sex];
                return this.ToggleRegistry(stubDictionary, previousMessage, uriInstance);
            }
            return false;
        }

        private bool ToggleRegistry(DomainSerializer[] previousMessage, DomainContext wrapperInitialized, MenuConverter fontCollection) {
            for (int counter = 0; counter < previousMessage.Length; counter++) {
                // Each rule supplies its AttachMemory, IncreaseActivity and QuoteVector arrays
                // with their lengths and its CheckClient action list, starting at offset 0.
                if (IncreaseSymbol(wrapperInitialized, previousMessage[counter].AttachMemory.Length, previousMessage[counter].AttachMemory, 0, previousMessage[counter].IncreaseActivity, previousMessage[counter].IncreaseActivity.Length, previousMessage[counter].QuoteVector, previousMessage[counter].QuoteVector.Length, previousMessage[counter].CheckClient, fontCollection))
                    return true;
            }
            return false;
        }
    }
}
