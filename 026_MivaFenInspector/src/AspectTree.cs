/*
 * Keeps a SymbolStack element with an optional link to another SymbolStack and a boolean flag held
 * in BatchBuildQueue, and writes the flag to XML as one of two attribute values and reads it back.
 * SearchGroup keeps the linked object's UncheckCondition pointing back here; DetachActivator and
 * SelectTextFile set the link field directly.
 */
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Xml;
using MivaFen.Inspector.Properties;

namespace MivaFen.Inspector {
    public class AspectTree : SymbolStack {
        private SymbolStack cancelSet;

        /// <summary>
        /// Seeds the messageID entry and a three-zero SolutionList under activePropStore; the
        /// loading constructor leaves these to the data it receives.
        /// </summary>
        public AspectTree() {
            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.categoryID;
            BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new[] {0.0, 0.0, 0.0});
            sessionDisposed = StoreContext.idAvailable;
        }

        internal AspectTree(AddinHelper lineAvailable):base(lineAvailable, true) {
            sessionDisposed = StoreContext.idAvailable;
        }

        public SymbolStack SearchGroup {
            get {
                return cancelSet;
            }
            // Clears the previous group's back-reference before linking the new one; assigning
            // null only unlinks.
            set {
                if (cancelSet != null) {
                    cancelSet.UncheckCondition = null;
                }
                cancelSet = value;
                if (cancelSet != null) {
                    cancelSet.UncheckCondition = this;
                }
            }
        }

        public bool ToggleBuilder {
            get {
                return BatchBuildQueue.SaveMemory(SelectionLoader.fontCache, true);
            }
            set {
                BatchBuildQueue[SelectionLoader.fontCache] = new StubResolver(value);
            }
        }
		
        internal void DetachActivator() {
            BatchBuildQueue[SelectionLoader.urlSet] = null;
            cancelSet = null;
        }

        /// <summary>
        /// Shares the other stack's BatchBuildQueue under urlSet and sets the field directly, so no
        /// UncheckCondition is changed.
        /// </summary>
        internal void SelectTextFile(SymbolStack lineAvailable) {
            BatchBuildQueue[SelectionLoader.urlSet] = lineAvailable.BatchBuildQueue;
            cancelSet = lineAvailable;
        }

        protected override bool CleanAssistant(XmlWriter lineAvailable) {
            lineAvailable.WriteStartElement(Resources.Outline);
            return true;
        }

        protected override void SelectMenu(XmlWriter lineAvailable) {
            base.SelectMenu(lineAvailable);

            lineAvailable.WriteAttributeString(Resources.PropSubtype, ToggleBuilder ? Resources.ValAlpha : Resources.ValLuminosity);
        }

        internal override void ResolveXmlFile(Core.Xml.XmlNode lineAvailable, XmlNameCache managerInitialized) {
            base.ResolveXmlFile(lineAvailable, managerInitialized);

            string paneLimit;
            // Only an exact match with ValAlpha sets the flag true; any other value sets it false,
            // and a missing attribute leaves it unchanged.
            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(Resources.PropSubtype), out paneLimit)) {
                ToggleBuilder = paneLimit == Resources.ValAlpha;
            }
        }
    }
}
