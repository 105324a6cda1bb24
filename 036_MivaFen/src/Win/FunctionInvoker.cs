/*
 * Replaces the current entry with one of a list of ushort values. The choice is the field that the
 * current entry's GenerateDeployment mask selects from DomainContext.DisposeMethod.
 */
namespace MivaFen.Win {
    internal class FunctionInvoker : ActivityLayout {
        private BuilderEventArgs fontCollection;

        internal FunctionInvoker(BuilderEventArgs previousMessage) {
            this.fontCollection = previousMessage;
        }

        public override bool FormatReference(DomainContext previousMessage) {
            bool result = false;
            AssistantSerializer assistant = previousMessage.ToggleRegistry.BatchBuildMenuItem();
            int listMethod = assistant.ListMethod;
            int sexIndex = this.fontCollection.DeleteStore.SearchConnection(assistant.ListMethod);
            if (sexIndex >= 0) {
                if (sexIndex < this.fontCollection.SelectMethod.Length) {
                    ushort[] deploymentTokens = this.fontCollection.SelectMethod[sexIndex];
                    int tokensLength = deploymentTokens.Length;
                    if (tokensLength > 0) {
                        int sexMask = previousMessage.ToggleRegistry.BatchBuildMenuItem().GenerateDeployment;
                        int sexField = previousMessage.DisposeMethod;
                        // The shift right-aligns the masked bits: DisposeMethod 0x35 with mask
                        // 0xF0 gives 0x30 >> 4 = 3, which picks deploymentTokens[2].
                        int shiftIndex = ListMethod(sexField);
                        int sex = (sexField & sexMask) >> shiftIndex;
                        // A field value of 255 with RegisterDeployment set picks at random in
                        // 1..tokensLength, after UpdateStream has been applied across
                        // ToggleRegistry.
                        if (sex == 255 && previousMessage.RegisterDeployment) {
                            previousMessage.ToggleRegistry.UpdateStream(0, previousMessage.ToggleRegistry.DisposeMethod);
                            sex = new System.Random().Next() % tokensLength + 1;
                        }
                        // A field of 0, or one above tokensLength, leaves the entry alone and
                        // returns false.
                        if (sex > 0 && sex <= tokensLength) {
                            previousMessage.ConnectVector(deploymentTokens[sex - 1]);
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts trailing zero bits: x &amp; -x keeps the lowest set bit, and each mask test
        /// narrows its position. Example: 0xF0 keeps 0x10, giving 32-1-16-8-2-1 = 4; an input of 0
        /// returns 32.
        /// </summary>
        private int ListMethod(int previousMessage) {
            int sex = 32;
            previousMessage &= -previousMessage;
            if (previousMessage != 0) sex--;
            if ((previousMessage & 0x0000FFFF) != 0) sex -= 16;
            if ((previousMessage & 0x00FF00FF) != 0) sex -= 8;
            if ((previousMessage & 0x0F0F0F0F) != 0) sex -= 4;
            if ((previousMessage & 0x33333333) != 0) sex -= 2;
            if ((previousMessage & 0x55555555) != 0) sex -= 1;
            return sex;
        }
    }
}
