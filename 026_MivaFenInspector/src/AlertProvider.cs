/*
 * Gives typed access to one AddinHelper dictionary and keeps a list of such dictionaries in step
 * with a collection. DatabaseDictionary reads each property through a lookup helper on the
 * dictionary: CleanPackage for strings, UnregisterWindow for doubles, AttachConnection for ints
 * and SaveMemory for bools. Its setters write a wrapped value or a fixed marker under a
 * SelectionLoader key. DeviceOptions is a Collection of these views that repeats every insert,
 * replace, remove and clear on a backing SolutionList. That list holds the same dictionary objects
 * the views wrap, so a change made through a view is also seen through the list.
 */
namespace MivaFen.Inspector {
    public class DatabaseDictionary {
        /// <summary>
        /// The wrapped dictionary that every property reads and writes. DeviceOptions places this
        /// same object in its SolutionList, so both sides see the same entries.
        /// </summary>
        private AddinHelper lineAvailable;

        public DatabaseDictionary() {
            // Creates an AspectStack and seeds its categoryHandle entry with rootNames before any
            // property is set.
            this.lineAvailable = new AspectStack();
            this.lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.rootNames;
        }

        /// <summary>
        /// Wraps an existing dictionary as it is, without seeding anything. DeviceOptions uses this
        /// when it builds views over a SolutionList it was given.
        /// </summary>
        internal DatabaseDictionary(AddinHelper lineAvailable) {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper NavigateXmlFile {
            get { return this.lineAvailable; }
        }

        public string SaveLine {
            get { return this.lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30316), null); }
            set {
                // Null is rejected here. The setters of RemoveProcess, DisposeMethod,
                // ExitAssistant and EditSymbol accept null instead and store null under their key.
                if (value == null) {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30321));
                }

                // Strings are stored wrapped in BuilderResolver, while the double and int setters
                // wrap their value in Component.
                this.lineAvailable[SelectionLoader.pathMap] = new BuilderResolver(value);
            }
        }

        public double RebuildAddin {
            get { return this.lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(14654), PaneManagerContextEditor.AttachDrive(24861)); }
            set { this.lineAvailable[SelectionLoader.valuesSet] = new Component(value); }
        }

        public ToolbarEventArgs ReplaceComponent {
            get {
                // This default is what the getter returns when the stored string matches none of
                // the three comparisons below.
                ToolbarEventArgs disposed = (ToolbarEventArgs)PaneManagerContextEditor.SaveLine(24869);

                string models = this.lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2003), IconConverterContextEditor.NavigateXmlFile(30344));

                // The == operator on strings compares their contents, so a string read back from
                // the dictionary matches even when it is a different instance.
                if (models == IconConverterContextEditor.NavigateXmlFile(2003)) {
                    disposed = (ToolbarEventArgs)PaneManagerContextEditor.SaveLine(24873);
                } else if (models == IconConverterContextEditor.NavigateXmlFile(14981)) {
                    disposed = (ToolbarEventArgs)PaneManagerContextEditor.SaveLine(24877);
                } else if (models == IconConverterContextEditor.NavigateXmlFile(30349)) {
                    disposed = (ToolbarEventArgs)PaneManagerContextEditor.SaveLine(24881);
                }
                return disposed;
            }
            set {
                // Each of the four named enum members maps to a SelectionLoader value stored under
                // uriCache. Any other value falls through the switch and leaves the entry
                // unchanged.
                switch (value) {
                    case ToolbarEventArgs.lineAvailable:
                        this.lineAvailable[SelectionLoader.uriCache] = SelectionLoader.outputLength;
                        break;
                    case ToolbarEventArgs.managerInitialized:
                        this.lineAvailable[SelectionLoader.uriCache] = SelectionLoader.uriCache;
                        break;
                    case ToolbarEventArgs.activeMessage:
                        this.lineAvailable[SelectionLoader.uriCache] = SelectionLoader.currentData;
                        break;
                    case ToolbarEventArgs.lastPropStore:
                        this.lineAvailable[SelectionLoader.uriCache] = SelectionLoader.previousTimer;
                        break;
                }
            }
        }

        public int AttachDrive {
            get { return this.lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(30344), PaneManagerContextEditor.SaveLine(24885)); }
            set {
                // In C# the remainder takes the sign of the dividend, so a negative value gives a
                // negative remainder. The uint cast turns that into a very large unsigned number,
                // which is then compared against the bound.
                if ((uint)(value % PaneManagerContextEditor.SaveLine(24889)) > (uint)PaneManagerContextEditor.SaveLine(24893)) {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(30354));
                }
                // AttachDrive and ToggleDatabase both write the outputLength key, so setting one
                // replaces what the other stored.
                this.lineAvailable[SelectionLoader.outputLength] = new Component(value);
            }
        }

        public int ToggleDatabase {
            get { return this.lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(30344), PaneManagerContextEditor.SaveLine(24897)); }
            set {
                // Only this one exact value is rejected; every other int is accepted and stored.
                if (value == PaneManagerContextEditor.SaveLine(24901)) {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(30373));
                }

                this.lineAvailable[SelectionLoader.outputLength] = new Component(value);
            }
        }

        public bool EditConfig {
            get { return this.lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(30396), (PaneManagerContextEditor.SaveLine(24905) != 0)); }
            set {
                // The bool is stored as one of two StubResolver values rather than being wrapped
                // in Component.
                this.lineAvailable[SelectionLoader.categoryInstance] = value ? StubResolver.SaveEmulator : StubResolver.FindIcon;
            }
        }

        public string RemoveProcess {
            get { return this.lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30403), null); }
            set {
                // A null value does not throw here; null is stored under the key in place of the
                // wrapped string.
                if (value != null) { this.lineAvailable[SelectionLoader.lastData] = new BuilderResolver(value); }
                    else { this.lineAvailable[SelectionLoader.lastData] = null; }
                }
            }

        public string DisposeMethod {
            get { return this.lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30410), null); }
            set {
                if (value != null) { this.lineAvailable[SelectionLoader.lastUserData] = new BuilderResolver(value); }
                    else { this.lineAvailable[SelectionLoader.lastUserData] = null; }
                }
            }

        public string ExitAssistant {
            get { return this.lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(25055), null); }
            set { if (value != null) this.lineAvailable[SelectionLoader.firstAddress] = new BuilderResolver(value); else this.lineAvailable[SelectionLoader.firstAddress] = null; }
        }

        public string EditSymbol {
            get { return this.lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30417), null); }
            set { if (value != null) this.lineAvailable[SelectionLoader.lockToken] = new BuilderResolver(value); else this.lineAvailable[SelectionLoader.lockToken] = null; }
        }

        public bool AttachNetwork {
            get { return this.lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(14649), (PaneManagerContextEditor.SaveLine(24909) != 0)); }
            set {
                // The bool is stored as one of two SelectionLoader values, not as a wrapped bool.
                this.lineAvailable[SelectionLoader.previousPath] = value ? SelectionLoader.addressDisposed : SelectionLoader.userDataPosition;
            }
        }
    }

    /// <summary>
    /// Keeps the collection and the underlying SolutionList in step on insert, replace, remove
    /// and clear.
    /// </summary>
    public class DeviceOptions : System.Collections.ObjectModel.Collection<DatabaseDictionary> {
        /// <summary>
        /// The backing list. Through the internal constructor and NavigateXmlFile it can be the
        /// same object the caller holds.
        /// </summary>
        private SolutionList lineAvailable;

        public DeviceOptions() {
            this.lineAvailable = new SolutionList();
        }

        internal DeviceOptions(SolutionList lineAvailable) {
            this.lineAvailable = lineAvailable;

            // Only entries that are AddinHelper become views. Other entries stay in the list with
            // no counterpart in the collection, so a collection index and a list index need not
            // match.
            for (int i = PaneManagerContextEditor.SaveLine(24917); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(24921)) {
                if (lineAvailable[i] is AddinHelper) {
                    DatabaseDictionary deviceOption = new DatabaseDictionary((AddinHelper)lineAvailable[i]);
                    // Calls base.InsertItem directly, so the InsertItem override does not add a
                    // dictionary that is already in the list a second time.
                    base.InsertItem(this.Count, deviceOption);
                }
            }
        }

        internal SolutionList NavigateXmlFile {
            get { return this.lineAvailable; }
        }

        protected override void InsertItem(int index, DatabaseDictionary numberFormat) {
            base.InsertItem(index, numberFormat);

            // AttachBitmap's result for the wrapped dictionary decides whether AddAspect inserts
            // it into the list. When it does, it uses the collection index, which can differ from
            // list positions if the list also holds entries that are not dictionaries.
            if (this.lineAvailable.AttachBitmap(numberFormat.NavigateXmlFile) == PaneManagerContextEditor.SaveLine(24913)) {
                this.lineAvailable.AddAspect(index, numberFormat.NavigateXmlFile);
            }
        }

        /// <summary>
        /// The old dictionary is replaced in the array at its own position, or the new one added
        /// when the old one is not there.
        /// </summary>
        protected override void SetItem(int index, DatabaseDictionary viewport) {
            // The position is found before base.SetItem runs, because afterwards base[index]
            // already returns the new view.
            int arrayIndex = this.lineAvailable.AttachBitmap(base[index].NavigateXmlFile);
            base.SetItem(index, viewport);
            if (arrayIndex == -1) {
                this.lineAvailable.ExtractOutline(viewport.NavigateXmlFile);
            } else {
                // Overwrites the list at the old dictionary's own position, so any other entries
                // of the list keep their places.
                this.lineAvailable[arrayIndex] = viewport.NavigateXmlFile;
            }
        }

        protected override void RemoveItem(int index) {
            // The item is captured before base.RemoveItem, because afterwards base[index] is the
            // next item or out of range.
            DatabaseDictionary removed = base[index];
            base.RemoveItem(index);
            // Removes from the list by the dictionary object rather than by index, since the two
            // indices may differ.
            this.lineAvailable.QuoteWindow(removed.NavigateXmlFile);
        }

        protected override void ClearItems() {
            base.ClearItems();
            // After the collection is emptied, DeployNode is called on the list; it is the only
            // list call in this class that takes no dictionary.
            this.lineAvailable.DeployNode();
        }
    }
}
