/*
 * Holds the state for processing one StubDictionary against an OtfFont. The selection and the
 * PublishPath flag are captured at construction, and the two ServerEventArgs are rebuilt through
 * OrderBitmap whenever a setting they depend on changes. SplitDrive hands work to the StoreType
 * editor under two budgets: its own depth counter and a counter on the dictionary.
 * PublishComponent and RebuildPartition test an item's flag word against a code, and CloseDisk
 * writes that flag word on an item taken from the dictionary before ConnectVector, OpenDomain or
 * OrderResource pass it on.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class DomainContext
    {
        private int _fontPath;
        private OtfFont _otf;
        private StubDictionary _context;
        private DirectoryManager _fontCollection;
        private SelectionContext _selection;
        private bool _fontRect;
        private ServerEventArgs _fontName;
        private ServerEventArgs _fontDisposed;
        private int _fontYear;
        private int _fontNumber;
        private bool _registered;
        private int _fontDate;
        /// <summary>
        /// Set by ProcessRegistry; until then it is null and SplitDrive fails.
        /// </summary>
        private StoreType _editor;
        private int _editItem;
        private int _index;
        private int _fontPosition;
        private bool _fontUpdated;
        /// <summary>
        /// Depth budget for SplitDrive, starting at 64.
        /// </summary>
        private int _number;
        private bool _enable;
        private bool _flag;

        internal StubDictionary ToggleRegistry
        {
            get { return _context; }
        }

        internal OtfFont UnregisterEmulator
        {
            get { return _otf; }
        }

        internal SelectionContext CloseMemory
        {
            get { return _selection; }
        }

        internal ServerEventArgs ClearToolbox
        {
            get { return _fontName; }
        }

        internal ServerEventArgs ExitContext
        {
            get { return _fontDisposed; }
        }

        internal int HideMethod
        {
            get { return _fontYear; }
            set { _fontYear = value; }
        }

        internal int TestPage
        {
            get { return _fontNumber; }
            set { _fontNumber = value; }
        }

        internal int DisposeMethod
        {
            get { return _editItem; }
        }

        internal int AllocatePartition
        {
            get { return _fontPosition; }
        }

        internal bool BatchBuildDialog
        {
            get { return _enable; }
            set { _enable = value; }
        }

        internal bool OpenBuilder
        {
            get { return _flag; }
            set { _flag = value; }
        }

        internal bool SearchDisk
        {
            get { return _fontUpdated; }
        }

        internal int DeployEmulator
        {
            get { return _fontPath; }
        }

        internal bool RegisterDeployment
        {
            get { return _registered; }
            set { _registered = value; }
        }

        public DomainContext(int instance, OtfFont otf, StubDictionary frame,
                             StubEditor chunk)
        {
            _fontPath = instance;
            _otf = otf;
            _context = frame;
            _fontCollection = otf.HideMethod;
            _selection = frame.RegisterDeployment.wrapperInitialized;
            _fontRect = _fontCollection.PublishPath;
            _fontName = new ServerEventArgs();
            _fontDisposed = new ServerEventArgs();
            _fontPosition = 0;
            _enable = true;
            _flag = true;
            _fontUpdated = false;
            _editItem = 1;
            _index = -1;
            _fontDate = -1;
            _fontYear = -1;
            _fontNumber = 0;
            _number = 64;
            // OrderBitmap runs last so both ServerEventArgs are rebuilt from fully initialized
            // fields.
            OrderBitmap();
        }

        void OrderBitmap()
        {
            // The first ServerEventArgs is rebuilt with false and the second with true; each
            // setter below that takes a refresh flag re-runs both.
            _fontName.RebuildXmlFile(this, false);
            _fontDisposed.RebuildXmlFile(this, true);
        }

        internal void UpdateFunction(int windowChrome, bool builder)
        {
            _editItem = windowChrome;
            // A new _editItem also resets _fontYear and _fontNumber to their constructor defaults.
            _fontYear = -1;
            _fontNumber = 0;
            if (builder)
                OrderBitmap();
        }

        internal void IncreaseAssistant(bool builder, bool frame)
        {
            _flag = builder;
            if (frame)
                OrderBitmap();
        }

        internal void FindActivity(bool dialog, bool builder)
        {
            _enable = dialog;
            if (builder)
                OrderBitmap();
        }

        internal void CheckView(bool view, bool builder)
        {
            _fontUpdated = view;
            if (builder)
                OrderBitmap();
        }

        internal void ProcessRegistry(StoreType editor)
        {
            _editor = editor;
        }

        internal void OrderDisk(int menu)
        {
            _index = menu;
        }

        internal void RegisterComponent(int menuItem)
        {
            _fontPosition = menuItem;
            OrderBitmap();
        }

        internal bool SplitDrive(int windowChrome)
        {
            // Fails and sets the dictionary's HideMethod when the depth budget is spent, no editor
            // is set, or the dictionary counter was already at or below 0. The counter is
            // post-decremented whenever the first two checks pass, even on failure: a counter of 1
            // lets one call through and leaves 0, so the next call fails and leaves -1.
            if (_number == 0 || (_editor == null ||
                _context.wrapperInitialized-- <= 0))
            {
                _context.HideMethod = true;
                return false;
            }
            // The budget is lowered only while the editor runs, so a SplitDrive call nested inside
            // it sees one less; after 64 nested levels it fails.
            _number--;
            bool retVal = _editor.RebuildEmulator(this, windowChrome);
            _number++;
            return retVal;
        }

        internal bool PublishComponent(AssistantSerializer item, int code)
        {
            int node = item.SaveToolbox;
            // Returns false if item and code share any of bits 2, 4 or 8 (for example node 8 and
            // code 8 give 8 & 8 & 14 = 8). Otherwise an item with bit 8 is checked further by
            // RebuildPartition, and any other item passes.
            if (((int)(node) & (int)(code) & (int)(14)) != 0)
                return false;
            if (((int)(node) & (int)(8)) != 0)
            {
                return RebuildPartition(item.ListMethod, node, code);
            }
            else
            {
                return true;
            }
        }

        internal bool RebuildPartition(int prefixMask, int item, int code)
        {
            // With bit 16 set, code >> 16 selects the PrintDatabase entry that judges the mask.
            // Otherwise the item passes when code's 0xFF00 byte is zero or equals the item's: code
            // 0x0300 matches item 0x0308 but not 0x0408.
            if (((int)(code) & (int)(16)) != 0)
            {
                return this._fontCollection.ShowBitmap.
                    PrintDatabase[code >> 16].UpdateAssistant(prefixMask);
            }
            return (((int)(code) & (int)(65280)) == 0 ||
                ((int)(code) & (int)(65280)) == ((int)(item) & (int)(65280)));
        }

        internal void ConnectVector(int menuItem)
        {
            CloseDisk(menuItem, 0, false, false);
            // CloseDisk writes the flags on the item before BatchBuildQueue is called; the
            // returned result is not used.
            bool result = this._context.BatchBuildQueue(menuItem);
        }

        internal void OpenDomain(int menuItem, int exposedIndex)
        {
            CloseDisk(menuItem, exposedIndex, true, false);
            bool test = this._context.BatchBuildQueue(menuItem);
        }

        private void CloseDisk(int prefixMask, int index, bool result,
                               Boolean branch)
        {
            AssistantSerializer p = this._context.BatchBuildMenuItem();
            if (_fontDate != -1)
                p.ToggleRegistry = (byte)_fontDate;
            short code = p.SaveToolbox;
            // Bit 16 is always set; result sets 32 and clears 64, and branch sets 64 afterwards,
            // so branch wins. For example, with SaveToolbox 0x05, result true, index 3 and
            // PublishPath false: 0x05 | 16 | 32 = 0x35, then & 112 = 0x30, then | 3 = 0x33.
            code = (short)((int)(code) | 16);
            if (result)
            {
                code = (short)((int)(code) | 32);
                code = (short)((int)(code) & ~64);
            }
            if (branch)
            {
                code = (short)((int)(code) | 64);
            }
            // This reads the live PublishPath, not the _fontRect copy taken at construction. In
            // the first two branches, & 112 keeps only bits 16, 32 and 64 before the new low bits
            // are added.
            if (this._fontCollection.PublishPath)
            {
                code = (short)((int)(code) & 112);
                p.SaveToolbox = (short)((int)(code) |
                    (short)this._fontCollection.DisconnectFile(prefixMask));
            }
            else
            if (index != 0)
            {
                code = (short)((int)(code) & 112);
                p.SaveToolbox = (short)((int)(code) | (short)index);
            }
            else
            {
                p.SaveToolbox = (short)(code);
            }
        }

        internal void OrderResource(int prefixMask, int exposedIndex)
        {
            CloseDisk(prefixMask, exposedIndex, false, true);
            bool result = this._context.AllocateTreeNode(prefixMask);
        }

        internal class StoreType
        {
            private StubEditor _context;
            internal StoreType(StubEditor context)
            {
                _context = context;
            }

            internal virtual bool RebuildEmulator(DomainContext owner, int lookupIndex)
            {
                // Temporarily points the owner at lookupIndex and at j's position, runs j, then
                // restores both values. The local _fontPath holds owner._index. Each
                // RegisterComponent call re-runs OrderBitmap, so the ServerEventArgs are rebuilt
                // for the temporary state and again after the restore.
                AssemblySite j = _context.FormatReference(lookupIndex);
                int _fontPrevDate = owner._fontPosition;
                int _fontPath = owner._index;
                owner.OrderDisk(lookupIndex);
                owner.RegisterComponent(j.UnregisterPartition.CheckDockingPane());
                bool result = j.ReplaceReference(owner);
                owner.OrderDisk(_fontPath);
                owner.RegisterComponent(_fontPrevDate);
                return result;
            }
        }
    }
}
