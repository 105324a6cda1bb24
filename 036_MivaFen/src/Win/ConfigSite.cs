/*
 * Keeps a stack of DeviceLoader items with a depth cap. The two factory methods only build items.
 * FormatReference pushes an item only while the stack holds fewer than DisposeMethod + 2, and the
 * pop and peek methods return null rather than throw when the stack is empty.
 */
namespace MivaFen.Win {
    internal class ConfigSite {
        private System.Collections.Generic.Stack<DeviceLoader> previousMessage;

        internal ConfigSite() {
            previousMessage = new System.Collections.Generic.Stack<DeviceLoader>();
        }

        internal int RebuildEmulator {
            get {
                return previousMessage.Count;
            }
        }

        internal DeviceLoader ReplaceReference(int previousMessage, NodeSerializer wrapperInitialized) {
            DeviceLoader li = new DeviceLoader();
            li.CopyEmulator = previousMessage;
            li.FormatReference = wrapperInitialized;
            li.UnregisterPartition = false;
            return li;
        }

        /// <summary>
        /// Same as ReplaceReference, except that UnregisterPartition takes the argument instead of
        /// false.
        /// </summary>
        internal DeviceLoader CopyEmulator(int previousMessage, NodeSerializer wrapperInitialized, bool fontCollection) {
            DeviceLoader li = new DeviceLoader();
            li.CopyEmulator = previousMessage;
            li.FormatReference = wrapperInitialized;
            li.UnregisterPartition = fontCollection;
            return li;
        }

        internal void FormatReference(PathContext previousMessage, DeviceLoader wrapperInitialized) {
            // A full stack drops the item without notice; with DisposeMethod 3, at most 5 items
            // fit.
            if (this.previousMessage.Count < previousMessage.DisposeMethod + 2) {
                this.previousMessage.Push(wrapperInitialized);
            }
        }

        internal DeviceLoader UnregisterPartition() {
            DeviceLoader li = null;
            if (previousMessage.Count > 0) {
                li = previousMessage.Pop();
            }
            return li;
        }

        internal DeviceLoader RebuildXmlFile() {
            DeviceLoader li = null;
            if (previousMessage.Count > 0) {
                li = previousMessage.Peek();
            }
            return li;
        }
    }
}
