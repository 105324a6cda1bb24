/*
 * Handles variant 3 of ActivityResolver, in which every position of the rule has its own
 * AspectDictionary in one of three arrays. MenuItemEventArgs wraps each array so that position i
 * is tested against dictionary i, and the identity lists from CopyEmulator serve as the position
 * values for matching.
 */
namespace MivaFen.Win {
    internal class ImageSettings : ActivityResolver {
        private PartitionSerializer fontCollection;

        internal ImageSettings(PartitionSerializer previousMessage) {
            this.fontCollection = previousMessage;
        }

        public override bool UnregisterPartition(TeltanexType previousMessage) {
            MenuItemEventArgs sizes = new MenuItemEventArgs(fontCollection.ExitBookmark);
            MenuConverter entry = new MenuConverter(new MenuItemEventArgs(fontCollection.CopyEditor), null, sizes, null, new MenuItemEventArgs(fontCollection.ReplaceAspect), null);
            // The count leaves out the first ExitBookmark entry, and the start offset 1 skips it
            // in the index list.
            return GenerateDeployment(previousMessage, fontCollection.ExitBookmark.Length - 1, sizes.CopyEmulator, 1, fontCollection.CopyEditor.Length, fontCollection.ReplaceAspect.Length, fontCollection.CheckClient, entry);
        }

        public override bool FormatReference(DomainContext previousMessage) {
            // Rejects the entry early unless the PartitionSerializer's UpdateAssistant accepts the
            // current ListMethod.
            if (!fontCollection.UpdateAssistant(previousMessage.ToggleRegistry.BatchBuildMenuItem().ListMethod)) return false;
            MenuItemEventArgs sizes = new MenuItemEventArgs(fontCollection.ExitBookmark);
            MenuItemEventArgs fonts = new MenuItemEventArgs(fontCollection.CopyEditor);
            MenuItemEventArgs paragraphs = new MenuItemEventArgs(fontCollection.ReplaceAspect);
            MenuConverter entry = new MenuConverter(fonts, null, sizes, null, paragraphs, null);
            return IncreaseSymbol(previousMessage, fontCollection.ExitBookmark.Length - 1, sizes.CopyEmulator, 1, fonts.CopyEmulator, fontCollection.CopyEditor.Length, paragraphs.CopyEmulator, fontCollection.ReplaceAspect.Length, fontCollection.CheckClient, entry);
        }

        /// <summary>
        /// Each override returns a new wrapper over the same array that the matching above uses for
        /// that role.
        /// </summary>
        protected override ContextStack.PathConverter RebuildXmlFile() {
            return new MenuItemEventArgs(fontCollection.ExitBookmark);
        }

        protected override ContextStack.PathConverter RemoveContext() {
            return new MenuItemEventArgs(fontCollection.ReplaceAspect);
        }

        protected override ContextStack.PathConverter BuildSelection() {
            return new MenuItemEventArgs(fontCollection.CopyEditor);
        }
    }
}
