/*
 * Describes one rectangular region and owns the buffer that holds its int data. The constructors
 * pack a flag bit, two values from the source and three small coordinates into one 64-bit key
 * (SaveForm). ViewToken and MenuItemEditor use that key as a dictionary key, and the getters
 * unpack it, with CheckSelection and ShowMenuItem scaling two fields by 512. FreePackage creates
 * the ActivityResolver buffer, InsertXmlFile copies rows into it, and Dispose releases it once.
 * DisconnectAspect lets a cached instance take over another region's identity while keeping its
 * own buffer.
 */
using System;
using System.Runtime.InteropServices;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    internal class ImageContext : IDisposable
    {
        /// <summary>
        /// Scale factor 512 applied to the two low 8-bit fields in CheckSelection and ShowMenuItem.
        /// </summary>
        internal const int userDataCollection = 0x200;
        private const int urlDisposed = 0xFF;
        private const int valuesAvailable = 0x8;
        private const int captionSet = 0x10;
        private const int parentWrapper = 0xFFFF;
        private const int variableHeader = 0x20;
        private const int outputDisposed = 0xFFFFFF;
        /// <summary>
        /// Bit offsets in the key: 63 holds one bit, 56 holds seven bits, 32 (variableHeader) holds
        /// 24 bits and 16 (captionSet) holds 16 bits; the bytes at 8 and 0 use literal shifts.
        /// </summary>
        private const int dataList = 56;
        private const int nodeAvailable = 0x7F;
        internal const int parentMessage = 0x3F;
        internal const int firstKeywords = 0x1;

        private FileQueue activeManager;
        private int previousNode;
        /// <summary>
        /// The packed key. Each part must fit its slot because the parts are ORed in unmasked: keys
        /// goes to bit 63 (only its lowest bit survives the shift), the first source value to bits
        /// 56–62, the second to bits 32–55, top to bits 16–31, bottom to bits 8–15 and left to bits
        /// 0–7. A keys value of 1 sets the sign bit, so the key is negative.
        /// </summary>
        private long urlHandle;
        private int keywords;
        private int syncObjectLength;
        private bool syncObjectAvailable;

        private int[] logInstance;
        private bool activeNames;
        private bool currentVersion;
        private ActivityResolver optionsPosition;

        internal ImageContext(RegistryCollection source, int keys, int top, int bottom, int left, int right, int checkPosition)
        {
            this.activeManager = source;
            // right becomes the width (IncreaseDeployment) and checkPosition the height
            // (CloseAssistant); neither is part of the key.
            this.keywords = right;
            this.syncObjectLength = checkPosition;
            this.syncObjectAvailable = true;
            // Example: keys 0, first source value 2, second 9, top 5, bottom 3 and left 4 give
            // (2<<56)|(9<<32)|(5<<16)|(3<<8)|4. ShowDockingPane then reads 4, ClearDirectory 3 and
            // SplitMenu 5.
            this.urlHandle = (((long)keys << ImageContext.parentMessage) | ((long)source.ClosePartition.ViewDrive << ImageContext.dataList));
            this.urlHandle |= ((long)source.TestSolution.JoinSelection << ImageContext.variableHeader) | ((long)top << ImageContext.captionSet) | ((long)bottom << 8) | left;
            // ViewToken.ConnectGroup reuses a cached context only when this value matches the
            // requester's.
            this.previousNode = source.UncheckOptions;
        }

        /// <summary>
        /// Same layout as the RegistryCollection constructor, with the two source fields taken
        /// through CleanConnection and ViewActivator.
        /// </summary>
        internal ImageContext(ConfigInfo source, int keys, int top, int bottom, int left, int right, int checkPosition)
        {
            this.activeManager = source;
            this.keywords = right;
            this.syncObjectLength = checkPosition;
            syncObjectAvailable = true;
            this.urlHandle = (((long)keys << ImageContext.parentMessage) | ((long)source.CleanConnection.ClosePartition.ViewDrive << ImageContext.dataList));
            this.urlHandle |= ((long)source.ViewActivator.ViewStore << ImageContext.variableHeader) | ((long)top << ImageContext.captionSet) | ((long)bottom << 8) | left;
            this.previousNode = source.UncheckOptions;
            this.syncObjectAvailable = true;
        }

        internal FileQueue UnregisterActivator
        {
            get { return this.activeManager; }
            set { this.activeManager = value; }
        }

        internal int ViewStore
        {
            get { return this.previousNode; }
            set { this.previousNode = value; }
        }

        internal long SaveForm
        {
            get { return this.urlHandle; }
        }

        internal int DisablePartition
        {
            get { return (int)((this.urlHandle >> ImageContext.parentMessage) & 0x1L); }
        }

        internal int InsertClient
        {
            get { return (int)((this.urlHandle >> ImageContext.dataList) & 0x7F); }
        }

        internal int ShowDialog
        {
            get { return (int)((this.urlHandle >> ImageContext.variableHeader) & 0xFFFFFF); }
        }

        internal int SplitMenu
        {
            get { return (int)((this.urlHandle >> ImageContext.captionSet) & 0xFFFF); }
        }

        internal int ClearDirectory
        {
            get { return (int)((this.urlHandle >> 8) & 0xFF); }
        }

        internal int ShowDockingPane
        {
            get { return (int)(this.urlHandle & 0xFF); }
        }

        /// <summary>
        /// Horizontal offset: the low byte times 512, so 3 gives 1536. MenuItemEditor adds
        /// IncreaseDeployment to it to get the right edge.
        /// </summary>
        internal int CheckSelection
        {
            get { return this.ShowDockingPane * ImageContext.userDataCollection; }
        }

        /// <summary>
        /// Vertical offset from bits 8–15 times 512, so 2 gives 1024; it is paired with
        /// CloseAssistant for the bottom edge.
        /// </summary>
        internal int ShowMenuItem
        {
            get { return this.ClearDirectory * ImageContext.userDataCollection; }
        }

        internal int IncreaseDeployment
        {
            get { return this.keywords; }
        }

        internal int CloseAssistant
        {
            get { return this.syncObjectLength; }
        }

        /// <summary>
        /// Starts true. While true, MenuItemEditor.BuildReference schedules the context for
        /// rendering, and its PrintFile callback clears the flag.
        /// </summary>
        internal bool LoadPackage
        {
            get { return this.syncObjectAvailable; }
            set { this.syncObjectAvailable = value; }
        }

        internal int[] CheckDockingPane
        {
            get { return this.logInstance; }
            set { this.logInstance = value; }
        }

        /// <summary>
        /// True once OrderReference has run; ViewToken.EditMethod refuses to cache such a context.
        /// </summary>
        internal bool ReplaceReference
        {
            get { return this.activeNames; }
        }

        /// <summary>
        /// Set by ViewToken.ConnectGroup when the context is handed out and cleared by
        /// MenuItemEditor.PrintFile; while it is set, ViewToken.EditMethod will not store the
        /// context.
        /// </summary>
        internal bool AllocateStore
        {
            get { return currentVersion; }
            set { currentVersion = value; }
        }

        /// <summary>
        /// Copies key, width, height, source and ViewStore from another context but keeps this
        /// one's buffer and flags, so a cached buffer of the same size can serve a new region.
        /// </summary>
        internal void DisconnectAspect(ImageContext source)
        {
            this.urlHandle = source.SaveForm;
            this.keywords = source.IncreaseDeployment;
            this.syncObjectLength = source.CloseAssistant;
            this.activeManager = source.UnregisterActivator;
            this.previousNode = source.ViewStore;
        }

        ~ImageContext()
        {
            this.OrderReference(false);
        }

        public void Dispose()
        {
            this.OrderReference(true);
            GC.SuppressFinalize(this);
        }

        internal ActivityResolver DeployPath
        {
            get { return this.optionsPosition; }
        }

        /// <summary>
        /// Allocates the buffer from the current width and height, with offset narrowed to float;
        /// InsertXmlFile needs it to exist first.
        /// </summary>
        internal void FreePackage(bool source, double offset, SymbolProvider update)
        {
            this.optionsPosition = new ActivityResolver(this.keywords, this.syncObjectLength, (float)offset, update);
            this.ReplaceDrive(source);
        }

        internal bool UncheckPane
        {
            get { return this.optionsPosition != null; }
        }

        internal void ResolveVector()
        {
        }

        internal void FormatPlugin()
        {
        }

        /// <summary>
        /// Copies CloseAssistant rows of IncreaseDeployment ints each into the buffer. module is
        /// read with a row stride of totalCount ints, starting at row progressIndex and column
        /// offsetColumn, and each destination row begins width*4 bytes after the previous one.
        /// Example: width 4, height 2, stride 10, progressIndex 3 and offsetColumn 5 copy
        /// module[35..38] to bytes 0–15 and module[45..48] to bytes 16–31.
        /// </summary>
        internal void InsertXmlFile(int[] module, int offsetColumn, int progressIndex, int totalCount)
        {
            for (int i = 0; i < this.syncObjectLength; ++i)
            {
                Marshal.Copy(module, (i + progressIndex) * totalCount + offsetColumn, IntPtr.Add(this.optionsPosition.TogglePage, i * (this.keywords) * 4), this.keywords);
            }
        }

        /// <summary>
        /// Releases the buffer at most once, whether called from Dispose or the finalizer, and
        /// marks the context disposed for ReplaceReference.
        /// </summary>
        protected virtual void OrderReference(bool disposing)
        {
            if (!this.activeNames)
            {
                if (this.optionsPosition != null)
                {
                    this.optionsPosition.Dispose();
                    this.optionsPosition = null;
                }
                this.activeNames = true;
            }
        }

        internal void ReplaceDrive(bool source)
        {
        }
    }
}
