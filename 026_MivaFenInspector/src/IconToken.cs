/*
 * Holds a font program's metadata in plain fields behind properties, and resolves character codes
 * through a chosen character-map table. ChangeDevice picks the active table from the
 * subclass-supplied SaveComponent array and stores it in currentSyncObject. SelectMenu and
 * ProcessMethod then look codes up in that table's EnableAddin dictionary. Until ChangeDevice or
 * the ResolveXmlFile setter assigns a table, SelectMenu returns only its default value. JoinPlugin
 * caches per-code QueueSite objects, which subclasses build in CleanAssistant, and records the
 * resolver passed with each request.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    abstract partial class IconToken
    {
        /// <summary>
        /// The resolver from the most recent JoinPlugin call. It is overwritten on every call,
        /// cache hits included, and read through ResolveDialog.
        /// </summary>
        private ActivatorResolver nextWrapper;
        /// <summary>
        /// Exposed read-only through ChangeNetwork, so only this class and its subclasses can
        /// assign it.
        /// </summary>
        protected DialogScope managerEnabled;
        private int idAvailable;
        private int rootWindow;
        private int sessionDisposed;
        private int firstPath;
        private int lineHeader;
        private string reasonPosition;
        private string nameCount;
        private int currentCategory;
        /// <summary>
        /// The active character-map table. While it is null, SelectMenu skips every lookup and
        /// returns its default.
        /// </summary>
        protected AssistantDesigner currentSyncObject;
        protected string[] pathCount;
        protected PartitionAttribute windowSet;
        protected ushort captionCache;
        protected short lastUrl;
        protected short childContainer;
        protected short keywordsLength;
        protected short generatorSet;
        protected short nextVariable;
        protected short managerHandle;
        protected short lastSyncObject;
        /// <summary>
        /// Per-code cache used by JoinPlugin. Nothing here removes entries, so each code keeps its
        /// first built object for the life of the instance.
        /// </summary>
        private Dictionary<int, QueueSite> variableAvailable;

        internal IconToken()
        {
            // Created here so JoinPlugin can use the cache on its first call without a null check.
            this.variableAvailable = new Dictionary<int, QueueSite>();
        }

        /// <summary>
        /// Picks and runs the reader of a font program: from the first bytes of the stream
        /// (TrueType/OpenType, Type 1), then from the PDF font subtype (the CFF kinds, CID Type 0,
        /// Type 3), then from the file name (a system font). The subtype names it compares are
        /// strings of the hidden table in this part, and the readers' own probes read hidden
        /// numbers, so this stand-in throws that the table is not shipped (its caller,
        /// ContextService.HidePartition, then leaves the font without a program).
        /// </summary>
        internal static IconToken ReplaceStore(System.IO.Stream stream, string subtype, string fileName, int bufferSize, bool fontFileInMemory, bool isSymbolic)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>
        /// Null until the first JoinPlugin call; after that it is the resolver passed to the latest
        /// call.
        /// </summary>
        internal ActivatorResolver ResolveDialog
        {
            get
            {
                return this.nextWrapper;
            }
        }

        internal DialogScope ChangeNetwork
        {
            get
            {
                return this.managerEnabled;
            }
        }

        internal int CloseAssistant
        {
            get
            {
                return this.idAvailable;
            }
            set
            {
                this.idAvailable = value;
            }
        }

        internal int ReplaceMenu
        {
            get
            {
                return this.rootWindow;
            }
            set
            {
                this.rootWindow = value;
            }
        }

        internal int FreeMenu
        {
            get
            {
                return this.sessionDisposed;
            }
            set
            {
                this.sessionDisposed = value;
            }
        }

        internal int RegisterMemory
        {
            get
            {
                return this.firstPath;
            }
            set
            {
                this.firstPath = value;
            }
        }

        internal int JoinAction
        {
            get
            {
                return this.lineHeader;
            }
            set
            {
                this.lineHeader = value;
            }
        }

        internal string ViewProject
        {
            get
            {
                return this.reasonPosition;
            }
            set
            {
                this.reasonPosition = value;
            }
        }

        internal string ToggleMethod
        {
            get
            {
                return this.nameCount;
            }
            set
            {
                this.nameCount = value;
            }
        }

        internal int EditProcess
        {
            get
            {
                return this.currentCategory;
            }
            set
            {
                this.currentCategory = value;
            }
        }

        /// <summary>
        /// Virtual, but SelectMenu and ChangeDevice use the field directly, so an override of this
        /// getter does not change which table lookups use.
        /// </summary>
        internal virtual AssistantDesigner ResolveXmlFile
        {
            get
            {
                return this.currentSyncObject;
            }
            set
            {
                this.currentSyncObject = value;
            }
        }

        /// <summary>
        /// The font's character-map tables; each font kind reads them from its own data.
        /// </summary>
        internal abstract AssistantDesigner[] SaveComponent
        {
            get;
        }

        internal virtual string[] CleanSolution
        {
            get
            {
                return this.pathCount;
            }
            set
            {
                this.pathCount = value;
            }
        }

        internal PartitionAttribute ConnectConfig
        {
            get
            {
                return this.windowSet;
            }
            set
            {
                this.windowSet = value;
            }
        }

        internal ushort LoadBitmap
        {
            get
            {
                return this.captionCache;
            }
            set
            {
                this.captionCache = value;
            }
        }

        internal short InsertDisk
        {
            get
            {
                return this.lastUrl;
            }
            set
            {
                this.lastUrl = value;
            }
        }

        internal short FormatEmulator
        {
            get
            {
                return this.childContainer;
            }
            set
            {
                this.childContainer = value;
            }
        }

        internal short EnableReference
        {
            get
            {
                return this.keywordsLength;
            }
            set
            {
                this.keywordsLength = value;
            }
        }

        internal short SelectBitmap
        {
            get
            {
                return this.generatorSet;
            }
            set
            {
                this.generatorSet = value;
            }
        }

        internal short OrderAssistant
        {
            get
            {
                return this.nextVariable;
            }
            set
            {
                this.nextVariable = value;
            }
        }

        internal short DisableStore
        {
            get
            {
                return this.managerHandle;
            }
            set
            {
                this.managerHandle = value;
            }
        }

        internal short ProcessDomain
        {
            get
            {
                return this.lastSyncObject;
            }
            set
            {
                this.lastSyncObject = value;
            }
        }

        /// <summary>
        /// The base version ignores its argument and returns the value SaveLine gives for its fixed
        /// key; subclasses may override it.
        /// </summary>
        internal virtual int DetachForm(string lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(88626);
        }

        /// <summary>
        /// Resolves a code in up to three lookups, each through SelectMenu. When the first result
        /// equals the SaveLine(88630) value, the code is retried shifted by the SaveLine(88634)
        /// value.
        /// </summary>
        internal int ProcessMethod(int lineAvailable)
        {
            int destroyToken = this.SelectMenu(lineAvailable);
            if (destroyToken == PaneManagerContextEditor.SaveLine(88630))
            {
                destroyToken = this.SelectMenu(PaneManagerContextEditor.SaveLine(88634) + lineAvailable);
            }
            // With a nonzero result, the third lookup depends only on SaveLine(88642) being
            // nonzero. With a zero result, it runs only when the original code equals the
            // SaveLine(88638) value. For example, if both earlier lookups gave 0 and the code
            // matches that value, the result becomes the entry for the SaveLine(88646) key.
            if (destroyToken != 0 ? PaneManagerContextEditor.SaveLine(88642) != 0 : lineAvailable == PaneManagerContextEditor.SaveLine(88638)) destroyToken = this.SelectMenu(PaneManagerContextEditor.SaveLine(88646));
            return destroyToken;
        }

        /// <summary>
        /// Returns the active table's entry for the code, or the SaveLine(88650) default when there
        /// is no table or no matching key.
        /// </summary>
        internal virtual int SelectMenu(int lineAvailable)
        {
            int signatureLookup = PaneManagerContextEditor.SaveLine(88650);
            if (this.currentSyncObject != null)
            {
                // The code is cast to ushort before the lookup, so a code above 65535 wraps; for
                // example, 65537 is looked up as 1.
                if (this.currentSyncObject.EnableAddin.ContainsKey((ushort)lineAvailable))
                {
                    signatureLookup = this.currentSyncObject.EnableAddin[(ushort)lineAvailable];
                }
                else if (lineAvailable == PaneManagerContextEditor.SaveLine(88654))
                {
                    if (this.currentSyncObject.EnableAddin.ContainsKey(PaneManagerContextEditor.SaveLine(88658)))
                    {
                        signatureLookup = this.currentSyncObject.EnableAddin[PaneManagerContextEditor.SaveLine(88662)];
                    }
                }
                else if (lineAvailable == PaneManagerContextEditor.SaveLine(88666))
                {
                    if (this.currentSyncObject.EnableAddin.ContainsKey(PaneManagerContextEditor.SaveLine(88670)))
                    {
                        signatureLookup = this.currentSyncObject.EnableAddin[PaneManagerContextEditor.SaveLine(88674)];
                    }
                }
            }
            return signatureLookup;
        }

        /// <summary>
        /// Records the resolver before checking the cache, so even a cached answer updates
        /// ResolveDialog. The cache key is the code alone, so a later call for the same code
        /// returns the object built from the first call's activeMessage and lastPropStore, ignoring
        /// its own.
        /// </summary>
        internal QueueSite JoinPlugin(int lineAvailable, ActivatorResolver managerInitialized, double activeMessage, BuilderSerializer lastPropStore)
        {
            this.nextWrapper = managerInitialized;
            if (this.variableAvailable.ContainsKey(lineAvailable))
            {
                return this.variableAvailable[lineAvailable];
            }
            else
            {
                // If the builder throws, nothing is stored, and the next call for that code tries
                // to build it again.
                QueueSite item = this.CleanAssistant(lineAvailable, activeMessage, lastPropStore);
                this.variableAvailable[lineAvailable] = item;
                return item;
            }
        }

        /// <summary>
        /// Builds the object for one code (cached above); each font kind builds it from its own data.
        /// </summary>
        protected abstract QueueSite CleanAssistant(int lineAvailable, double managerInitialized, BuilderSerializer activeMessage);

        /// <summary>
        /// The base version ignores the code and returns the value SaveLine gives for its fixed
        /// key; subclasses may override it.
        /// </summary>
        internal virtual int ShowProject(int lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(88678);
        }

        /// <summary>
        /// Picks the active table in two passes over SaveComponent, a strict one and then a looser
        /// one. If SaveComponent is null or no table qualifies, currentSyncObject keeps its
        /// previous value. SaveComponent is abstract, so each access in these loops calls the
        /// subclass getter again.
        /// </summary>
        internal void ChangeDevice()
        {
            if (this.SaveComponent != null)
            {
                // The index starts SaveLine(88682) below the array length and is reduced by
                // SaveLine(88718) each step. With positive values, the scan runs from the end, so
                // a later qualifying table is chosen before an earlier one.
                for (int childEntry = this.SaveComponent.Length - PaneManagerContextEditor.SaveLine(88682); (childEntry < PaneManagerContextEditor.SaveLine(88722) ? 1 : 0) == PaneManagerContextEditor.SaveLine(88726); childEntry -= PaneManagerContextEditor.SaveLine(88718))
                {
                    // A non-null table is considered only when its Encoding, taken as an int,
                    // equals the SaveLine(88686) value.
                    if (this.SaveComponent[childEntry] == null ? PaneManagerContextEditor.SaveLine(88690) != 0 : (int)this.SaveComponent[childEntry].Encoding == PaneManagerContextEditor.SaveLine(88686))
                    {
                        bool matches;
                        // When both EnableServer and FormatCondition equal their SaveLine values,
                        // SaveLine(88710) decides the match. Otherwise, an EnableServer of 0
                        // requires FormatCondition to equal the SaveLine(88702) value, and any
                        // other EnableServer defers to SaveLine(88706).
                        if (this.SaveComponent[childEntry].EnableServer != PaneManagerContextEditor.SaveLine(88694) || this.SaveComponent[childEntry].FormatCondition != PaneManagerContextEditor.SaveLine(88698))
                        {
                            if (this.SaveComponent[childEntry].EnableServer == 0)
                                matches = this.SaveComponent[childEntry].FormatCondition == PaneManagerContextEditor.SaveLine(88702);
                            else
                                matches = PaneManagerContextEditor.SaveLine(88706) != 0;
                        }
                        else
                        {
                            matches = PaneManagerContextEditor.SaveLine(88710) != 0;
                        }
                        if (matches)
                        {
                            // A table that qualifies but has no more than SaveLine(88714) entries
                            // is passed over, and the scan continues toward lower indexes.
                            if (this.SaveComponent[childEntry].EnableAddin.Count > PaneManagerContextEditor.SaveLine(88714))
                            {
                                // Stops at the first hit, so the remaining tables are never
                                // examined.
                                this.currentSyncObject = this.SaveComponent[childEntry];
                                return;
                            }
                        }
                    }
                }
                // Runs only when the strict pass found nothing. It keeps the encoding and size
                // tests and drops the EnableServer/FormatCondition test, so any non-empty table
                // with the right encoding can be chosen.
                for (int inPoolIndex = this.SaveComponent.Length - PaneManagerContextEditor.SaveLine(88730); (inPoolIndex < PaneManagerContextEditor.SaveLine(88750) ? 1 : 0) == PaneManagerContextEditor.SaveLine(88754); inPoolIndex -= PaneManagerContextEditor.SaveLine(88746))
                {
                    if (this.SaveComponent[inPoolIndex] == null ? PaneManagerContextEditor.SaveLine(88738) != 0 : (int)this.SaveComponent[inPoolIndex].Encoding == PaneManagerContextEditor.SaveLine(88734))
                    {
                        // The size threshold here comes from SaveLine(88742), separate from the
                        // one used in the first pass.
                        if (this.SaveComponent[inPoolIndex].EnableAddin.Count > PaneManagerContextEditor.SaveLine(88742))
                        {
                            this.currentSyncObject = this.SaveComponent[inPoolIndex];
                            return;
                        }
                    }
                }
            }
        }
    }
}
