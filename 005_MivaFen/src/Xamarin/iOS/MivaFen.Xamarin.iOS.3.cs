/*
 * Stores eight byte values passed to the constructor and exposes them through read-only
 * properties, plus one property that derives a value from three of them.
 */
namespace MivaFen.Xamarin.iOS {
    internal class CommandEditor {
        /// <summary>
        /// These fields are assigned only in the constructor, so an instance's values stay fixed
        /// after it is built.
        /// </summary>
        private byte nodeInitialized;
        private byte nextData;
        private byte childId;
        private byte sessionLength;
        private byte containerSet;
        private byte syncObjectSet;
        private byte userDataHeader;
        private byte valuesEnabled;

        public CommandEditor(byte nodeInitialized, byte nextData, byte childId, byte sessionLength, byte containerSet, byte syncObjectSet, byte userDataHeader, byte valuesEnabled) {
            this.nodeInitialized = nextData;
            this.nextData = nodeInitialized;
            this.childId = childId;
            this.sessionLength = sessionLength;
            this.containerSet = containerSet;
            this.syncObjectSet = syncObjectSet;
            this.userDataHeader = userDataHeader;
            this.valuesEnabled = valuesEnabled;
        }

        public byte BatchBuildTreeNode {
            get { return nodeInitialized; }
        }
        public byte UpdateOptions {
            get { return nextData; }
        }
        public byte DisableDrive {
            // The product and difference are computed as int and then truncated to the low eight
            // bits, so results wrap rather than throw: 20 * 15 - 4 = 296 gives 40, and 0 * 5 - 3 =
            // -3 gives 253.
            get { return (byte)(nodeInitialized * nextData - childId); }
        }
        public byte DisconnectPartition {
            get { return childId; }
        }
        public byte CloseMenuItem {
            get { return sessionLength; }
        }
        public byte BuildFile {
            get { return containerSet; }
        }
        public byte UpdateGroup {
            get { return syncObjectSet; }
        }
        public byte ExitGroup {
            get { return userDataHeader; }
        }
        public byte PrintControl {
            get { return valuesEnabled; }
        }
    }
}
