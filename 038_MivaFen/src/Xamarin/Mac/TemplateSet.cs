/*
 * Holds the working state of one pass over an OtfFont: the AssistantInvoker that owns the entries,
 * two Emulator objects, and counters and flags exposed through properties. UnregisterDirectory,
 * AddActivity, CloseQueue and RebuildXmlFile change a value and, when their second argument is
 * true, call CheckOutline so both Emulators are handed this object again; ClearOptions always does
 * so. IncreaseDomain runs a nested lookup through a ToolboxOptions handler under a depth limit.
 * FormatPlugin, AddDomain and DeployStub let LoadCondition rewrite the flags of the invoker's
 * current entry before passing the index on.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class TemplateSet
    {
        private MivaFen.Graphics.Fonts.Otf.AssistantInvoker firstGenerator;
        private MivaFen.Graphics.Fonts.Otf.OtfFont childData;
        private MivaFen.Graphics.Fonts.Otf.FileAttribute addressDisposed;
        private MivaFen.Graphics.Fonts.Otf.ToolbarFactory sessionList;
        private bool nextOptions;
        private MivaFen.Graphics.Fonts.Otf.Emulator currentNames;
        private MivaFen.Graphics.Fonts.Otf.Emulator childManager;
        private int rootMessage;
        private int nextVariable;
        private bool captionID;
        private int lineToken;
        private TemplateSet.ToolboxOptions parentOutput;
        private int rootSession;
        private int categoryAvailable;
        private int lineCount;
        private bool rootOptions;
        private int namesInitialized;
        internal class ToolboxOptions
        {
            private MivaFen.Graphics.Fonts.Otf.OptionsSite firstGenerator;
            internal ToolboxOptions(MivaFen.Graphics.Fonts.Otf.OptionsSite firstGenerator)
            {
                this.firstGenerator = firstGenerator;
            }
            /// <summary>
            /// Fetches the lookup for the index from OptionsSite and points categoryAvailable at
            /// the index and lineCount at a value taken from the lookup. It then lets the lookup's
            /// OpenDrive work on the TemplateSet, restores both saved values and returns
            /// OpenDrive's result.
            /// </summary>
            internal virtual bool RegisterOutline(TemplateSet firstGenerator, int childData)
            {
                MivaFen.Graphics.Fonts.Otf.ImageToken lookup = this.firstGenerator.RebuildRegistry(childData);
                int savedLineCount = firstGenerator.lineCount;
                int savedCategory = firstGenerator.categoryAvailable;
                firstGenerator.ExtractIcon(childData);
                firstGenerator.ClearOptions(lookup.RemoveEditor.InsertSelection());
                bool applied = lookup.OpenDrive(firstGenerator);
                // categoryAvailable is restored before lineCount, so the CheckOutline run inside
                // ClearOptions sees both original values rather than the nested ones.
                firstGenerator.ExtractIcon(savedCategory);
                firstGenerator.ClearOptions(savedLineCount);
                return applied;
            }
        }
        /// <summary>
        /// Remaining nesting budget for IncreaseDomain. Each active call holds one unit, so
        /// starting from 64 the 65th nested call finds 0 and fails.
        /// </summary>
        private int address = 64;
        private bool windowSet = true;
        private bool reasonSet = true;
        /// <summary>
        /// The font table, the invoker's builder and the FreeDirectory flag are read once here.
        /// categoryAvailable, lineToken and rootMessage start at -1, and rootSession starts at 1.
        /// </summary>
        public TemplateSet(int firstGenerator, MivaFen.Graphics.Fonts.Otf.OtfFont childData, MivaFen.Graphics.Fonts.Otf.AssistantInvoker addressDisposed, MivaFen.Graphics.Fonts.Otf.OptionsSite sessionList)
        {
            namesInitialized = firstGenerator;
            this.childData = childData;
            this.firstGenerator = addressDisposed;
            this.addressDisposed = childData.ToggleTreeNode;
            this.sessionList = addressDisposed.GenerateBuilder.childData;
            nextOptions = this.addressDisposed.FreeDirectory;
            currentNames = new MivaFen.Graphics.Fonts.Otf.Emulator();
            childManager = new MivaFen.Graphics.Fonts.Otf.Emulator();
            lineCount = 0;
            windowSet = true;
            reasonSet = true;
            rootOptions = false;
            rootSession = 1;
            categoryAvailable = -1;
            lineToken = -1;
            rootMessage = -1;
            nextVariable = 0;
            CheckOutline();
        }
        internal MivaFen.Graphics.Fonts.Otf.AssistantInvoker BatchBuildDatabase
        {
            get
            {
                return firstGenerator;
            }
        }

        internal MivaFen.Graphics.Fonts.Otf.OtfFont TestCondition
        {
            get
            {
                return childData;
            }
        }

        internal MivaFen.Graphics.Fonts.Otf.ToolbarFactory PrintMemory
        {
            get
            {
                return sessionList;
            }
        }

        internal MivaFen.Graphics.Fonts.Otf.Emulator ReduceMemory
        {
            get
            {
                return currentNames;
            }
        }

        internal MivaFen.Graphics.Fonts.Otf.Emulator OpenDatabase
        {
            get
            {
                return childManager;
            }
        }

        internal int ToggleTreeNode
        {
            get
            {
                return rootMessage;
            }
            set
            {
                rootMessage = value;
            }
        }

        internal int SplitToolbar
        {
            get
            {
                return nextVariable;
            }
            set
            {
                nextVariable = value;
            }
        }

        internal int AddDockingPane
        {
            get
            {
                return rootSession;
            }
        }

        internal int ListVector
        {
            get
            {
                return lineCount;
            }
        }

        internal bool AddPackage
        {
            get
            {
                return windowSet;
            }
            set
            {
                windowSet = value;
            }
        }

        internal bool SplitMemory
        {
            get
            {
                return reasonSet;
            }
            set
            {
                reasonSet = value;
            }
        }

        internal bool EditIcon
        {
            get
            {
                return rootOptions;
            }
        }

        internal int GenerateBuilder
        {
            get
            {
                return namesInitialized;
            }
        }

        internal bool TestProcess
        {
            get
            {
                return captionID;
            }
            set
            {
                captionID = value;
            }
        }
        /// <summary>
        /// ReduceMemory's Emulator is given false and OpenDatabase's Emulator true; callers run
        /// this after changing state so both Emulators work from current values.
        /// </summary>
        private void CheckOutline()
        {
            currentNames.ReplaceDockingPane(this, false);
            childManager.ReplaceDockingPane(this, true);
        }

        /// <summary>
        /// Sets a new rootSession value and resets rootMessage (ToggleTreeNode) to -1 and
        /// nextVariable (SplitToolbar) to 0; passing false leaves the Emulator refresh to a later
        /// CheckOutline.
        /// </summary>
        internal void UnregisterDirectory(int firstGenerator, bool childData)
        {
            rootSession = firstGenerator;
            rootMessage = -1;
            nextVariable = 0;
            if (childData)
            {
                CheckOutline();
            }
        }

        internal void AddActivity(bool firstGenerator, bool childData)
        {
            reasonSet = firstGenerator;
            if (childData)
            {
                CheckOutline();
            }
        }

        internal void CloseQueue(bool firstGenerator, bool childData)
        {
            windowSet = firstGenerator;
            if (childData)
            {
                CheckOutline();
            }
        }

        internal void RebuildXmlFile(bool firstGenerator, bool childData)
        {
            rootOptions = firstGenerator;
            if (childData)
            {
                CheckOutline();
            }
        }

        internal void QuoteForm(TemplateSet.ToolboxOptions firstGenerator)
        {
            parentOutput = firstGenerator;
        }

        internal void ExtractIcon(int firstGenerator)
        {
            categoryAvailable = firstGenerator;
        }

        internal void ClearOptions(int firstGenerator)
        {
            lineCount = firstGenerator;
            CheckOutline();
        }

        /// <summary>
        /// Fails and marks the invoker (OpenDatabase = true) when the depth budget is spent, when
        /// no handler was set with QuoteForm, or when the invoker's call counter was already 0 or
        /// less.
        /// </summary>
        internal bool IncreaseDomain(int firstGenerator)
        {
            // The counter is decremented only when the first two tests pass and is not restored
            // afterwards, so it limits the total number of handler calls rather than their depth.
            if (address == 0 || (parentOutput == null || this.firstGenerator.childData-- <= 0))
            {
                this.firstGenerator.OpenDatabase = true;
                return false;
            }
            address--;
            bool result = parentOutput.RegisterOutline(this, firstGenerator);
            address++;
            return result;
        }

        /// <summary>
        /// Example: entry flags 2 and mask 14 share bit 2, so the entry is rejected. With flags 8
        /// and mask 2 they share no bit, and because bit 8 is set, LoadVector decides.
        /// </summary>
        internal bool AddIcon(MivaFen.Graphics.Fonts.Otf.ConnectionEditor firstGenerator, int childData)
        {
            int flags = firstGenerator.ListTeltanex;
            if ((flags & childData & StreamAttribute.nextOptions) != 0)
            {
                return false;
            }
            if ((flags & StreamAttribute.sessionList) != 0)
            {
                return LoadVector(firstGenerator.DeleteFile, flags, childData);
            }
            return true;
        }

        /// <summary>
        /// Checks an entry value and its flags against a mask. When the mask has bit 16 set, the
        /// bits from 16 upward select an element of the font table's SaveForm, which decides by the
        /// value; for example, mask 0x20010 uses element 2.
        /// </summary>
        internal bool LoadVector(int firstGenerator, int childData, int addressDisposed)
        {
            if ((addressDisposed & StreamAttribute.currentNames) != 0)
            {
                return this.addressDisposed.InsertPlugin.SaveForm[addressDisposed >> 16].SplitVector(firstGenerator);
            }
            // Otherwise the mask's high byte (0xFF00) must be 0 or equal the flags' high byte:
            // mask 0x0300 accepts flags 0x0312 but not flags 0x0212.
            return (addressDisposed & StreamAttribute.rootMessage) == 0 || (addressDisposed & StreamAttribute.rootMessage) == (childData & StreamAttribute.rootMessage);
        }

        /// <summary>
        /// LoadCondition runs first because it rewrites the flags of the invoker's current entry
        /// before the index is handed to EnableActivator.
        /// </summary>
        internal void FormatPlugin(int firstGenerator)
        {
            LoadCondition(firstGenerator, 0, false, false);
            bool added = this.firstGenerator.EnableActivator(firstGenerator);
        }

        internal void AddDomain(int firstGenerator, int childData)
        {
            LoadCondition(firstGenerator, childData, true, false);
            this.firstGenerator.EnableActivator(firstGenerator);
        }
        /// <summary>
        /// Rewrites the flags of the invoker's current entry (FormatVector). Bit 16 is always set,
        /// the third argument sets 32 and clears 64, and the fourth sets 64. BatchBuildDatabase is
        /// overwritten only when lineToken is not -1.
        /// </summary>
        private void LoadCondition(int firstGenerator, int childData, bool addressDisposed, bool sessionList)
        {
            MivaFen.Graphics.Fonts.Otf.ConnectionEditor glyph = this.firstGenerator.FormatVector();
            if (lineToken != -1)
            {
                glyph.BatchBuildDatabase = (byte)lineToken;
            }
            short flags = glyph.ListTeltanex;
            flags |= StreamAttribute.currentNames;
            if (addressDisposed)
            {
                flags |= 32;
                flags &= -65;
            }
            if (sessionList)
            {
                flags |= 64;
            }
            // When the font table's FreeDirectory is set, only bits 16, 32 and 64 (112) are kept,
            // and the remaining bits come from RebuildTeltanex for the index; childData is then
            // ignored.
            if (this.addressDisposed.FreeDirectory)
            {
                flags &= 112;
                glyph.ListTeltanex = (short)(flags | this.addressDisposed.RebuildTeltanex(firstGenerator));
                return;
            }
            // Example: flags 0x05 with the third argument true and childData 0x200 give 0x35,
            // which is masked to 0x30 and stored as 0x230. With childData 0, all original bits are
            // kept.
            if (childData != 0)
            {
                flags &= 112;
                glyph.ListTeltanex = (short)(flags | (short)childData);
                return;
            }
            glyph.ListTeltanex = flags;
        }

        /// <summary>
        /// Follows the same order as AddDomain, but marks the entry with bit 64 and passes the
        /// index to ListDeployment.
        /// </summary>
        internal void DeployStub(int firstGenerator, int childData)
        {
            LoadCondition(firstGenerator, childData, false, true);
            this.firstGenerator.ListDeployment(firstGenerator);
        }
    }
}
