/*
 * Applies rules from a DirectoryResolver chosen by the current entry's ListMethod, trying each
 * FunctionStack candidate in order until one succeeds. A candidate with an empty AttachBuilder
 * applies its ToggleSymbol through ConnectVector alone. Otherwise ContextStack.SaveToolbox matches
 * the AttachBuilder values, and TestPage walks ToggleRegistry across the matched positions,
 * calling OpenDomain and adjusting the entries it passes with SearchNetwork. UnregisterPartition
 * only tests a TeltanexType against the candidates and changes nothing.
 */
namespace MivaFen.Win {
    internal class BookmarkConverter : ActivityLayout {
        private DirectoryResolver fontCollection;

        internal BookmarkConverter(DirectoryResolver previousMessage) {
            fontCollection = previousMessage;
        }

        public override bool UnregisterPartition(TeltanexType previousMessage) {
            // The candidate set is chosen by the element at RemoveContext, and -1 means there are
            // none.
            int sex = fontCollection.DeleteStore.SearchConnection(previousMessage.RebuildXmlFile[previousMessage.RemoveContext]);
            if (sex == -1) return false;
            FunctionStack[] stubDictionary = fontCollection.CloseClient[sex];
            for (int counter = 0; counter < stubDictionary.Length; counter++) {
                if (this.ExitContext(previousMessage, stubDictionary[counter])) return true;
            }
            return false;
        }

        private bool ExitContext(TeltanexType previousMessage, FunctionStack wrapperInitialized) {
            // Matches only when BuildSelection is one more than AttachBuilder.Length and elements
            // 1 onward equal AttachBuilder in order; example: a,b,c with BuildSelection 3 matches
            // b,c.
            if (previousMessage.BuildSelection != wrapperInitialized.AttachBuilder.Length + 1) return false;
            for (int index = 1; index < previousMessage.BuildSelection; index++) {
                if (previousMessage.RebuildXmlFile[index] != wrapperInitialized.AttachBuilder[index - 1]) return false;
            }
            return true;
        }

        public override bool FormatReference(DomainContext previousMessage) {
            AssistantSerializer assistant = previousMessage.ToggleRegistry.BatchBuildMenuItem();
            int sex = fontCollection.DeleteStore.SearchConnection(assistant.ListMethod);
            if (sex == -1) return false;
            FunctionStack[] stubDictionary = fontCollection.CloseClient[sex];
            for (int counter = 0; counter < stubDictionary.Length; counter++) {
                if (this.HideMethod(previousMessage, stubDictionary[counter])) return true;
            }
            return false;
        }

        private bool HideMethod(DomainContext previousMessage, FunctionStack wrapperInitialized) {
            // An empty AttachBuilder needs no further match, so the candidate succeeds at once.
            if (wrapperInitialized.AttachBuilder.Length == 0) {
                previousMessage.ConnectVector(wrapperInitialized.ToggleSymbol);
                return true;
            }
            int[] fontCollection = new int[1];
            int handlerDisposed = 0;
            int[] windowCollection = new int[64];
            // windowCollection receives positions, which TestPage reads at index 0 and at 1 up to
            // AttachBuilder.Length; handlerDisposed receives the range end that JoinDevice is
            // given on failure.
            if (!ContextStack.SaveToolbox(previousMessage, wrapperInitialized.AttachBuilder.Length, wrapperInitialized.AttachBuilder, 0, new ContextStack.WindowInvoker(), null, ref handlerDisposed, windowCollection, fontCollection)) {
                previousMessage.ToggleRegistry.JoinDevice(previousMessage.ToggleRegistry.SearchDisk, handlerDisposed);
                return false;
            }
            // HideMethod reports success once the match succeeds, whatever TestPage returns.
            bool uriLength = this.TestPage(previousMessage, wrapperInitialized.AttachBuilder.Length, windowCollection, handlerDisposed, wrapperInitialized.ToggleSymbol, fontCollection[0]);
            return true;
        }

        /// <summary>
        /// Walks from the current entry through each matched position, calling SearchNetwork on the
        /// entries passed over; always returns true.
        /// </summary>
        private bool TestPage(DomainContext previousMessage, int wrapperInitialized, int[] fontCollection, int handlerDisposed, int windowCollection, int uriLength) {
            StubDictionary stubDictionary = previousMessage.ToggleRegistry;
            stubDictionary.AttachCondition(stubDictionary.SearchDisk, handlerDisposed);
            // Both flags come from the first matched entry, and any later matched entry whose
            // CheckView is false clears both.
            bool sex1 = stubDictionary.TestPage[fontCollection[0]].ShowDevice();
            bool sex2 = stubDictionary.TestPage[fontCollection[0]].CheckView();
            int counter;
            for (counter = 0; counter < wrapperInitialized; counter++) {
                if (!stubDictionary.TestPage[fontCollection[counter + 1]].CheckView()) {
                    sex1 = false;
                    sex2 = false;
                    break;
                }
            }
            // sex28 is the case where neither flag holds: uriPath is then 4 and addresses is the
            // low 3 bits of HideXmlFile, 0 to 7; otherwise both are 0.
            bool sex28 = !sex1 && !sex2;
            AssistantSerializer assistant = stubDictionary.BatchBuildMenuItem();
            int uriPath = sex28 ? 4 : 0;
            int addresses = sex28 ? stubDictionary.HideXmlFile() & 7 : 0;
            int sex35 = assistant.CleanMenuItem();
            int sex37 = assistant.UnregisterSelection();
            int sex40 = sex37;
            if (sex28) {
                assistant.CloneActivity(addresses, uriLength);
                if (assistant.RegisterDeployment() == 12) assistant.OrderBitmap(7);
            }
            previousMessage.OpenDomain(windowCollection, uriPath);
            for (int n = 0; n < wrapperInitialized; n++) {
                assistant = stubDictionary.BatchBuildMenuItem();
                // Advances through the entries before the next matched position. When sex28 holds,
                // each gets sex40 - sex37 plus the smaller of its RemoveServer and sex37, using
                // sex37 when RemoveServer is 0. Example: sex40 5 and sex37 2 give 4 for
                // RemoveServer 1 and 5 for RemoveServer 0.
                while (stubDictionary.SearchDisk < fontCollection[n + 1]) {
                    if (sex28) {
                        int stage8 = assistant.RemoveServer();
                        if (stage8 == 0) stage8 = sex37;
                        int stage9 = sex40 - sex37 + System.Math.Min(stage8, sex37);
                        assistant.SearchNetwork(addresses, stage9);
                    }
                    stubDictionary.CloneActivity();
                    assistant = stubDictionary.BatchBuildMenuItem();
                }
                // The matched entry's values become the reference for the next gap, and sex40 adds
                // up UnregisterSelection over all matched entries.
                sex35 = assistant.CleanMenuItem();
                sex37 = assistant.UnregisterSelection();
                sex40 += sex37;
                stubDictionary.SearchDisk++;
            }
            // Entries after SearchDisk up to DisposeMethod that share the last CleanMenuItem get
            // the same SearchNetwork adjustment; the first mismatch or zero RemoveServer stops the
            // walk.
            if (!sex2 && sex35 != 0) {
                int stage12 = stubDictionary.SearchDisk;
                while (stage12 < stubDictionary.DisposeMethod) {
                    if (sex35 != stubDictionary.TestPage[stage12].CleanMenuItem()) break;
                    int stage14 = stubDictionary.TestPage[stage12].RemoveServer();
                    if (stage14 == 0) break;
                    int stage15 = sex40 - sex37 + System.Math.Min(stage14, sex37);
                    stubDictionary.TestPage[stage12].SearchNetwork(addresses, stage15);
                    stage12++;
                }
            }
            return true;
        }
    }
}
