/*
 * Stores per-item data in packed integer fields and offers bit-level accessors for it. JoinXmlFile
 * classifies the code value held in optionsHandle and fills the 16-bit currentGenerator: a
 * five-bit category in bits 0-4, flags in bits 5-7 and an extra value from bit 8 up. It also sets
 * bits in a DeploymentLayout, and most other methods read or rewrite parts of currentGenerator.
 * rootKeywords holds separate single-bit flags, and uriInstance packs a three-bit value, a flag
 * and a four-bit value. The nested classes supply predicates and an IComparer built on these
 * accessors.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class PluginDictionary
    {
        #region Private Fields

        private byte activeCancel;
        private int optionsHandle;
        private int handlerToken;
        /// <summary>
        /// Only its low three bits are rewritten here, by OrderResource when managerDisposed
        /// changes.
        /// </summary>
        private int dataCount;
        /// <summary>
        /// FormInfo compares this value for equality, and OrderResource watches it for changes.
        /// </summary>
        private int managerDisposed;
        /// <summary>
        /// Bits 0-4 hold the category and bits 5, 6 and 7 are flags. Bits 8-15 hold a value that
        /// TestCommand or ReduceContext reads, depending on the category. No property exposes the
        /// field directly.
        /// </summary>
        private short currentGenerator;
        /// <summary>
        /// Holds separate flags in bits 1 to 6, each tested by its own method. The whole value is
        /// exposed through OpenStore.
        /// </summary>
        private short rootKeywords;
        /// <summary>
        /// Bits 5-7 hold the value OrderPartition returns and bit 4 is the flag CleanDialog tests.
        /// Bits 0-3 hold the value that SelectEditor and UpdateQueue return.
        /// </summary>
        private byte uriInstance;
        private byte lineLength;
        private byte parentFilter;
        private byte propStoreHandle;
        private int childUserData;

        #endregion Private Fields

        #region Internal Constants

        /// <summary>
        /// Value 16; JoinXmlFile ORs it into a DeploymentLayout's uriSet for code 0x34f.
        /// </summary>
        internal const int childId = 1 << 4;

        #endregion Internal Constants

        #region Internal Constructors

        internal PluginDictionary()
        {
        }

        internal PluginDictionary(PluginDictionary activeCancel)
        {
            // Copies every field, including the packed ones, so the new instance starts with
            // identical flags.
            this.FormatMenu(activeCancel);
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal byte UnregisterProcess
        {
            get
            {
                return this.activeCancel;
            }
            set
            {
                this.activeCancel = value;
            }
        }

        internal int ExtractIcon
        {
            get
            {
                return this.optionsHandle;
            }
            set
            {
                this.optionsHandle = value;
            }
        }

        internal int DeleteFile
        {
            get
            {
                return this.handlerToken;
            }
            set
            {
                this.handlerToken = value;
            }
        }

        internal int AllocateComponent
        {
            get
            {
                return this.dataCount;
            }
            set
            {
                this.dataCount = value;
            }
        }

        internal int PublishFunction
        {
            get
            {
                return this.managerDisposed;
            }
            set
            {
                this.managerDisposed = value;
            }
        }

        internal short OpenStore
        {
            get
            {
                return this.rootKeywords;
            }
            set
            {
                this.rootKeywords = value;
            }
        }

        internal byte CheckClient
        {
            get
            {
                return this.uriInstance;
            }
            set
            {
                this.uriInstance = value;
            }
        }

        internal byte DetachDomain
        {
            get
            {
                return this.lineLength;
            }
            set
            {
                this.lineLength = value;
            }
        }

        internal byte IncreaseDomain
        {
            get
            {
                return this.parentFilter;
            }
            set
            {
                this.parentFilter = value;
            }
        }

        internal byte ConnectPartition
        {
            get
            {
                return this.propStoreHandle;
            }
            set
            {
                this.propStoreHandle = value;
            }
        }

        /// <summary>
        /// TestDialog, AllocateRegistry, FreeBitmap and DisconnectProcess all read and write
        /// parentFilter, the same field as IncreaseDomain. Setting any one of these five changes
        /// all of them.
        /// </summary>
        internal byte TestDialog
        {
            get
            {
                return this.parentFilter;
            }
            set
            {
                this.parentFilter = value;
            }
        }

        internal byte AllocateRegistry
        {
            get
            {
                return this.parentFilter;
            }
            set
            {
                this.parentFilter = value;
            }
        }

        /// <summary>
        /// IncreaseEditor, SavePartition and IncreaseComponent all share propStoreHandle with
        /// ConnectPartition.
        /// </summary>
        internal byte IncreaseEditor
        {
            get
            {
                return this.propStoreHandle;
            }
            set
            {
                this.propStoreHandle = value;
            }
        }

        internal byte FreeBitmap
        {
            get
            {
                return this.parentFilter;
            }
            set
            {
                this.parentFilter = value;
            }
        }

        internal byte SavePartition
        {
            get
            {
                return this.propStoreHandle;
            }
            set
            {
                this.propStoreHandle = value;
            }
        }

        internal byte DisconnectProcess
        {
            get
            {
                return this.parentFilter;
            }
            set
            {
                this.parentFilter = value;
            }
        }

        internal byte IncreaseComponent
        {
            get
            {
                return this.propStoreHandle;
            }
            set
            {
                this.propStoreHandle = value;
            }
        }

        internal int QuoteIcon
        {
            get
            {
                return this.childUserData;
            }
            set
            {
                this.childUserData = value;
            }
        }

        #endregion Internal Properties

        #region Public Methods

        /// <summary>
        /// Shows only the code value, as a decimal number; no other field appears.
        /// </summary>
        public override string ToString()
        {
            return this.optionsHandle.ToString();
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Copies all twelve fields from the given instance, which must not be null. This includes
        /// currentGenerator, which has no property.
        /// </summary>
        internal void FormatMenu(PluginDictionary activeCancel)
        {
            this.optionsHandle = activeCancel.optionsHandle;
            this.activeCancel = activeCancel.UnregisterProcess;
            this.handlerToken = activeCancel.DeleteFile;
            this.dataCount = activeCancel.dataCount;
            this.managerDisposed = activeCancel.managerDisposed;
            this.currentGenerator = activeCancel.currentGenerator;
            this.rootKeywords = activeCancel.rootKeywords;
            this.uriInstance = activeCancel.uriInstance;
            this.lineLength = activeCancel.lineLength;
            this.parentFilter = activeCancel.parentFilter;
            this.propStoreHandle = activeCancel.propStoreHandle;
            this.childUserData = activeCancel.childUserData;
        }

        /// <summary>
        /// Rebuilds currentGenerator from scratch, discarding its earlier flags, and only ever adds
        /// bits to the layout's uriSet. Codes below 128 keep just the category from
        /// ComponentQueue.FormatResource and leave the layout untouched.
        /// </summary>
        internal void JoinXmlFile(DeploymentLayout activeCancel)
        {
            int category = ComponentQueue.FormatResource(this.optionsHandle);

            int flags = category;
            // From 128 up, bit 0 of uriSet is set. When ComponentQueue.JoinNode accepts the code,
            // bit 1 of uriSet and bit 5 of flags are also set, and the listed codes add bit 6 or
            // bit 8.
            if (this.optionsHandle >= 128)
            {
                activeCancel.uriSet |= 1;
                if (ComponentQueue.JoinNode(this.optionsHandle))
                {
                    activeCancel.uriSet |= 2;
                    flags |= 1 << 5;
                    if (this.optionsHandle == 0x200C)
                    {
                        flags |= 1 << 5;
                    }
                    else if (this.optionsHandle == 0x200D)
                    {
                        flags |= 1 << 8;
                    }
                    else if (StoreQueue.DeleteBookmark(this.optionsHandle, 0x180B, 0x180D, 0x180F, 0x180F))
                    {
                        flags |= 1 << 6;
                    }
                    else if (StoreQueue.DeleteBookmark(this.optionsHandle, 0xE0020, 0xE007F))
                    {
                        flags |= 1 << 6;
                    }
                    else if (this.optionsHandle == 0x34f)
                    {
                        activeCancel.uriSet |= childId;
                        flags |= 1 << 6;
                    }
                }

                // When ServerToken.FormatMenu accepts the category, bit 7 is set and
                // ComponentQueue.QuoteBuilder's result is stored from bit 8 up. ToggleConnection
                // later applies the same test, which is how TestCommand finds this value. Example:
                // category 4 and QuoteBuilder 9, with JoinNode rejecting the code, give 0x984.
                if (ServerToken.FormatMenu(category))
                {
                    flags |= 1 << 7;
                    flags |= ComponentQueue.QuoteBuilder(this.optionsHandle) << 8;
                }
            }

            // The cast keeps only the low 16 bits. A QuoteBuilder result above 127 reaches bit 15
            // and makes the stored short negative.
            this.currentGenerator = (short)flags;
        }

        /// <summary>
        /// Returns the category from bits 0-4, a value from 0 to 31.
        /// </summary>
        internal int ClearXmlFile()
        {
            return this.currentGenerator & 0x1F;
        }

        /// <summary>
        /// Replaces the category, keeps bits 5-7 and clears every bit from 8 up. The argument is
        /// ORed in unmasked, so a value above 31 also sets flag bits. Example: 0x1A5 becomes 0xA3
        /// after ReplaceFunction(3).
        /// </summary>
        internal void ReplaceFunction(int activeCancel)
        {
            this.currentGenerator = (short)(activeCancel | (this.currentGenerator & 0xE0));
        }

        /// <summary>
        /// Returns the bits from 8 up only for a category that ServerToken.FormatMenu accepts, and
        /// 0 otherwise. The shift is arithmetic, so a negative currentGenerator gives a negative
        /// result.
        /// </summary>
        internal int TestCommand()
        {
            if (!this.ToggleConnection())
            {
                return 0;
            }

            return this.currentGenerator >> 8;
        }

        /// <summary>
        /// For an accepted category, writes the value into bits 8 up and keeps the category and
        /// flags; for any other category it does nothing.
        /// </summary>
        internal void QuoteDialog(int activeCancel)
        {
            if (!this.ToggleConnection())
            {
                return;
            }

            this.currentGenerator = (short)((activeCancel << 8) | (this.currentGenerator & 0xFF));
        }

        internal bool ToggleConnection()
        {
            return ServerToken.FormatMenu(this.currentGenerator & 0x1F);
        }

        internal bool CopyMenu()
        {
            return (this.rootKeywords & 0x8) != 0;
        }

        internal bool DisableComponent()
        {
            return this.ClearXmlFile() == 29;
        }

        /// <summary>
        /// Category 29 stores an AssemblyConverter in bits 8 up; any other category reads as
        /// AssemblyConverter.activeCancel.
        /// </summary>
        internal AssemblyConverter ReduceContext()
        {
            if (!this.DisableComponent())
            {
                return AssemblyConverter.activeCancel;
            }

            return (AssemblyConverter)(this.currentGenerator >> 8);
        }

        /// <summary>
        /// Writes the AssemblyConverter into bits 8 up while keeping the low byte; it does nothing
        /// unless the category is 29.
        /// </summary>
        internal void GenerateXmlFile(AssemblyConverter activeCancel)
        {
            if (!this.DisableComponent())
            {
                return;
            }

            this.currentGenerator = (short)(((int)activeCancel << 8) | (this.currentGenerator & 0xFF));
        }

        /// <summary>
        /// IncreaseFile sets and DisposeProcess clears bit 7, the bit that JoinVector tests and
        /// that JoinXmlFile sets for accepted categories.
        /// </summary>
        internal void IncreaseFile()
        {
            this.currentGenerator |= (1 << 7);
        }

        internal void DisposeProcess()
        {
            this.currentGenerator = (short)(this.currentGenerator & 0xFF7F);
        }

        internal bool JoinVector()
        {
            return (this.currentGenerator & 0x80) != 0;
        }

        /// <summary>
        /// Category 1 gates the next three tests. CloseTreeNode needs bit 8, RegisterContext needs
        /// bit 5, and ReduceCondition needs either, since 0x120 covers bits 5 and 8.
        /// </summary>
        internal bool NavigateDialog()
        {
            return this.ClearXmlFile() == 1;
        }

        internal bool CloseTreeNode()
        {
            return this.NavigateDialog() &&
                    (this.currentGenerator & 0x0100) != 0;
        }

        internal bool RegisterContext()
        {
            return this.NavigateDialog() &&
                    (this.currentGenerator & (1 << 5)) != 0;
        }

        internal bool ReduceCondition()
        {
            return this.NavigateDialog() &&
                    (this.currentGenerator & 0x120) != 0;
        }

        internal bool HideNode()
        {
            return (this.rootKeywords & (1 << 2)) != 0;
        }

        internal bool ShowTextFile()
        {
            return (this.rootKeywords & (1 << 5)) != 0;
        }

        internal bool RegisterTreeNode()
        {
            return (this.rootKeywords & (1 << 6)) != 0;
        }

        internal void LoadMemory()
        {
            // Clears bits 5 and 6 of rootKeywords, the two flags CheckTeltanex reads.
            this.rootKeywords = (short)(this.rootKeywords & 0xFF9F);
        }

        /// <summary>
        /// True only when bit 5 of rootKeywords is set and bit 6 is clear.
        /// </summary>
        internal bool CheckTeltanex()
        {
            if (this.ShowTextFile())
            {
                return !this.RegisterTreeNode();
            }

            return false;
        }

        /// <summary>
        /// Tests bit 5 of currentGenerator, not of rootKeywords, and also requires bit 4 of
        /// rootKeywords to be clear.
        /// </summary>
        internal bool ChangeProject()
        {
            if ((this.currentGenerator & (1 << 5)) != 0)
            {
                return !this.ShowMenu();
            }
            return false;
        }

        internal bool ShowMenu()
        {
            return (this.rootKeywords & (0x1 << 4)) != 0;
        }

        internal void SaveDisk()
        {
            this.rootKeywords = (short)(this.rootKeywords & 0xFFEF);
        }

        internal bool CleanForm()
        {
            return (this.rootKeywords & (1 << 1)) != 0;
        }

        /// <summary>
        /// Like ChangeProject, but bit 6 of currentGenerator must also be clear: the bits under
        /// mask 0x60 must equal exactly 0x20.
        /// </summary>
        internal bool ReplaceCommand()
        {
            if ((this.currentGenerator & (0x3 << 5)) == (1 << 5))
            {
                return !this.ShowMenu();
            }
            return false;
        }

        /// <summary>
        /// Same as the two-argument form with 0, so a changed value clears the low three bits of
        /// dataCount.
        /// </summary>
        internal void OrderResource(int activeCancel)
        {
            this.OrderResource(activeCancel, 0);
        }

        /// <summary>
        /// Rewrites the low three bits of dataCount only when the stored managerDisposed changes;
        /// repeating the same value leaves dataCount alone. Example: with dataCount 13 and
        /// managerDisposed 4, OrderResource(9, 2) gives dataCount 10, and a second call
        /// OrderResource(9, 5) changes nothing.
        /// </summary>
        internal void OrderResource(int activeCancel, int optionsHandle)
        {
            if (this.managerDisposed != activeCancel)
            {
                this.dataCount = ((this.dataCount & ~7) | (optionsHandle & 0x7));
            }
            this.managerDisposed = activeCancel;
        }

        /// <summary>
        /// Clears bit 6 of currentGenerator, the bit JoinXmlFile sets for the listed codes.
        /// </summary>
        internal void ResolvePackage()
        {
            this.currentGenerator = (short)(this.currentGenerator & 0xFFBF);
        }

        internal int OrderPartition()
        {
            return this.uriInstance >> 5;
        }

        /// <summary>
        /// Returns the low nibble of uriInstance when rootKeywords is nonzero and bit 4 of
        /// uriInstance is set; in every other case it returns 1.
        /// </summary>
        internal int UpdateQueue()
        {
            if (this.rootKeywords * 0x4 != 0)
            {
                if (this.CleanDialog())
                {
                    return this.uriInstance & 0x0F;
                }
            }

            return 1;
        }

        /// <summary>
        /// Uses the opposite test from UpdateQueue: the low nibble is returned only when bit 4 is
        /// clear, and 0 otherwise.
        /// </summary>
        internal int SelectEditor()
        {
            if (this.CleanDialog())
            {
                return 0;
            }

            return this.uriInstance & 0xF;
        }

        /// <summary>
        /// Puts the first argument in bits 5-7, sets bit 4 and puts the second argument's low
        /// nibble in bits 0-3. The byte cast drops high bits when the first argument is above 7.
        /// Example: EditSelection(3, 9) stores 121, so OrderPartition gives 3, SelectEditor 0, and
        /// UpdateQueue 9 when rootKeywords is nonzero.
        /// </summary>
        internal void EditSelection(int activeCancel, int optionsHandle)
        {
            this.uriInstance = (byte)((activeCancel << 5) + (1 << 4) + (optionsHandle & 0xF));
        }

        internal void DisconnectBitmap(int activeCancel)
        {
            this.CopyAspect(0, activeCancel);
        }

        /// <summary>
        /// Uses the same packing as EditSelection but leaves bit 4 clear; DisconnectBitmap passes 0
        /// for the upper value.
        /// </summary>
        internal void CopyAspect(int activeCancel, int optionsHandle)
        {
            this.uriInstance = (byte)((activeCancel << 5) + (optionsHandle & 0xF));
        }

        #endregion Internal Methods

        #region Private Methods

        private bool CleanDialog()
        {
            return (this.uriInstance & 0x10) != 0;
        }

        #endregion Private Methods

        #region Internal Classes

        /// <summary>
        /// Base two-item predicate that rejects every pair; subclasses override EditStore.
        /// </summary>
        internal class BookmarkInfo
        {
            #region Public Constructors

            public BookmarkInfo()
            {
            }

            #endregion Public Constructors

            #region Internal Methods

            internal virtual bool EditStore(PluginDictionary activeCancel, PluginDictionary optionsHandle)
            {
                return false;
            }

            #endregion Internal Methods
        }

        internal class ProcessQueue : PluginDictionary.BookmarkInfo
        {
            #region Public Constructors

            public ProcessQueue()
            {
            }

            #endregion Public Constructors

            #region Internal Methods

            /// <summary>
            /// Ignores the first item and accepts when the second has bit 7 of currentGenerator
            /// set.
            /// </summary>
            internal override bool EditStore(PluginDictionary activeCancel, PluginDictionary optionsHandle)
            {
                return optionsHandle.JoinVector();
            }

            #endregion Internal Methods
        }

        internal class FormInfo : PluginDictionary.BookmarkInfo
        {
            #region Public Constructors

            public FormInfo()
            {
            }

            #endregion Public Constructors

            #region Internal Methods

            /// <summary>
            /// Accepts when both items have the same managerDisposed value.
            /// </summary>
            internal override bool EditStore(PluginDictionary activeCancel, PluginDictionary optionsHandle)
            {
                return activeCancel.PublishFunction == optionsHandle.PublishFunction;
            }

            #endregion Internal Methods
        }

        internal class PackageAttribute : IComparer<PluginDictionary>
        {
            #region Public Constructors

            public PackageAttribute()
            {
            }

            #endregion Public Constructors

            #region Public Methods

            /// <summary>
            /// Sorts ascending by TestCommand, so items whose category fails ServerToken.FormatMenu
            /// sort together with items whose stored value is 0. A null argument throws
            /// NullReferenceException.
            /// </summary>
            public int Compare(PluginDictionary x, PluginDictionary y)
            {
                int lxOrder = x.TestCommand();
                int lyOrder = y.TestCommand();
                if (lxOrder < lyOrder)
                {
                    return -1;
                }
                else if (lxOrder == lyOrder)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }

            #endregion Public Methods
        }

        internal class WindowToken
        {
            #region Public Constructors

            public WindowToken()
            {
            }

            #endregion Public Constructors

            #region Internal Methods

            /// <summary>
            /// Base one-item predicate that rejects every item.
            /// </summary>
            internal virtual bool EditStore(PluginDictionary activeCancel)
            {
                return false;
            }

            #endregion Internal Methods
        }

        internal class DirectoryContext : PluginDictionary.WindowToken
        {
            #region Public Constructors

            public DirectoryContext()
            {
            }

            #endregion Public Constructors

            #region Internal Methods

            /// <summary>
            /// Accepts the items for which ChangeProject is true.
            /// </summary>
            internal override bool EditStore(PluginDictionary activeCancel)
            {
                return activeCancel.ChangeProject();
            }

            #endregion Internal Methods
        }

        #endregion Internal Classes
    }
}
