/*
 * Splits incoming DatabaseType tiles into batches, processes each batch on a dedicated worker
 * thread and hands the results back through a SynchronizationContext.
 * OutlineConverter.ReplaceConnection maps the tiles and collects those not yet pending. It
 * computes their shared bounds on a 512 grid and queues one VectorInvoker through
 * DeploymentDictionary.PrintNetwork. The worker in DeploymentDictionary.RemoveEmulator takes each
 * batch, synchronously asks the batch's context (CleanEditor) whether to go on, and passes a
 * shared int surface to ToolbarSettings.EnablePage. It then either slices that surface into each
 * tile's own buffer and posts FormatPackage, or, when the batch's FormQueue was joined, sends
 * DetachControl. Shutdown runs the other way: OutlineConverter.Dispose raises the worker's stop
 * flag and blocks until the worker has left its loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Pairs a primary ProjectSerializer with a list of further ones and a Join flag.
    /// OutlineConverter passes one of these into each VectorInvoker, and ToggleResource is what
    /// sets the flag.
    /// </summary>
    internal class FormQueue
    {
        private ProjectSerializer firstContainer;
        private List<ProjectSerializer> activeAddress;
        private ToolbarToken userDataDisposed;
        private bool currentNode;
        internal FormQueue(ProjectSerializer firstContainer, int activeAddress)
        {
            this.firstContainer = firstContainer;
            // The capacity is the caller's count scaled by a factor read from
            // PaneScopeAspectDesigner.HideSolution. It only presizes the list, so Count still
            // starts at zero.
            this.activeAddress = new List<ProjectSerializer>(activeAddress * PaneScopeAspectDesigner.HideSolution(6008));
        }
        internal ProjectSerializer Publish
        {
            get
            {
                return this.firstContainer;
            }
        }
        internal List<ProjectSerializer> ReduceAspect
        {
            get
            {
                return this.activeAddress;
            }
        }
        internal ToolbarToken SplitBookmark
        {
            get
            {
                return this.userDataDisposed;
            }
            set
            {
                this.userDataDisposed = value;
            }
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Join
        {
            get
            {
                return this.currentNode;
            }
        }
        /// <summary>
        /// Marks the queue as joined and closes every StreamSettings chain. It walks each chain
        /// through its nameSet links to the tail and appends a node built from DialogTable.Yes,
        /// first for the primary container and then for each non-null list entry. Every visited
        /// container needs a non-null HideSolution, since each walk starts by reading the head's
        /// nameSet.
        /// </summary>
        internal void ToggleResource()
        {
            this.currentNode = true;
            StreamSettings nameSet = this.firstContainer.HideSolution;
            while (nameSet.nameSet != null)
            {
                nameSet = nameSet.nameSet;
            }
            nameSet.nameSet = new StreamSettings(DialogTable.Yes);
            for (int i = 0; i < this.activeAddress.Count; i++)
            {
                if (this.activeAddress[i] != null)
                {
                    nameSet = this.activeAddress[i].HideSolution;
                    while (nameSet.nameSet != null)
                    {
                        nameSet = nameSet.nameSet;
                    }
                    nameSet.nameSet = new StreamSettings(DialogTable.Yes);
                }
            }
        }
    }
    /// <summary>
    /// Plain holder that bundles a SynchronizationContext, an XmlFileInvoker, a ContextSite and a
    /// FormQueue with a settable Exception slot and a flag that starts true; it has no behaviour of
    /// its own.
    /// </summary>
    internal class RegistryList
    {
        private System.Threading.SynchronizationContext firstContainer;
        private XmlFileInvoker activeAddress;
        private ContextSite userDataDisposed;
        private FormQueue currentNode;
        private Exception addressSet;
        private bool queryHeader;
        internal RegistryList(System.Threading.SynchronizationContext firstContainer, XmlFileInvoker activeAddress, ContextSite userDataDisposed, FormQueue currentNode)
        {
            this.firstContainer = firstContainer;
            this.activeAddress = activeAddress;
            this.userDataDisposed = userDataDisposed;
            this.currentNode = currentNode;
            this.queryHeader = true;
        }
        internal System.Threading.SynchronizationContext SplitBookmark
        {
            get
            {
                return this.firstContainer;
            }
        }
        internal XmlFileInvoker Join
        {
            get
            {
                return this.activeAddress;
            }
        }
        internal ContextSite ToggleResource
        {
            get
            {
                return this.userDataDisposed;
            }
        }
        internal FormQueue ReplaceConnection
        {
            get
            {
                return this.currentNode;
            }
        }
        internal Exception DetachControl
        {
            get
            {
                return this.addressSet;
            }
            set
            {
                this.addressSet = value;
            }
        }
        internal bool FormatPackage
        {
            get
            {
                return this.queryHeader;
            }
            set
            {
                this.queryHeader = value;
            }
        }
    }
    /// <summary>
    /// One tile of a larger surface. Its identity and grid position are packed into a single 64-bit
    /// key (SearchConnection), and its size is held in GenerateResource and SearchAction. Its own
    /// int buffer lives in a SymbolHelper that ListConfig creates and ClearDomain releases once.
    /// </summary>
    internal class DatabaseType : IDisposable
    {
        /// <summary>
        /// Grid step: FindBuilder and PublishServer multiply the packed positions by 512.
        /// </summary>
        internal const int firstContainer = 512;
        private const int activeAddress = 0x000000FF;
        private const int userDataDisposed = 8;
        private const int currentNode = 16;
        private const int addressSet = 0x0000FFFF;
        private const int queryHeader = 32;
        private const int addressMap = 0x00FFFFFF;
        private const int timer = 56;
        private const int managerInstance = 0x0000007F;
        private const int previousContainer = 63;
        private const int generatorCache = 1;
        private TemplateConverter userDataID;
        private int handler;
        private long lockAvailable;
        private int lastColor;
        private int managerLength;
        private bool valuesPosition;
        private int[] nameSet;
        private bool outputLength;
        private bool colorMap;
        private SymbolHelper parentFont = null;
        /// <summary>
        /// Builds the key from the owner's fields: bits 56–63 hold activeAddress, 48–55
        /// DisposeCondition, 40–47 RemoveToolbar.ReduceAspect, 32–39 userDataDisposed, 24–31
        /// currentNode, and addressSet sits in the low bits. For inputs 1, 2, 3, 4, 5, 6 the key is
        /// 0x0102030405000006. The values are OR-ed without masking, so each must fit its slot for
        /// the accessors to read it back. queryHeader and addressMap become the width and height.
        /// </summary>
        internal DatabaseType(BookmarkStack firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap)
        {
            this.userDataID = firstContainer;
            this.lastColor = queryHeader;
            this.managerLength = addressMap;
            this.valuesPosition = true;
            this.lockAvailable = ((long)activeAddress << 56) | ((long)firstContainer.DetachDisk.DisposeCondition << 48);
            this.lockAvailable = this.lockAvailable | ((long)firstContainer.RemoveToolbar.ReduceAspect << 40) | ((long)userDataDisposed << 32) | ((long)currentNode << 24) | (long)addressSet;
            this.handler = firstContainer.QuoteLine;
        }
        /// <summary>
        /// Same packing as the BookmarkStack overload, except that the byte at bits 48–55 comes
        /// from JoinRegistry.DetachDisk and the byte at bits 40–47 from
        /// ReduceDockingPane.CheckDisk.
        /// </summary>
        internal DatabaseType(PluginType firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap)
        {
            this.userDataID = firstContainer;
            this.lastColor = queryHeader;
            this.managerLength = addressMap;
            this.valuesPosition = true;
            this.lockAvailable = ((long)activeAddress << 56) | ((long)firstContainer.JoinRegistry.DetachDisk.DisposeCondition << 48);
            this.lockAvailable = this.lockAvailable | ((long)firstContainer.ReduceDockingPane.CheckDisk << 40) | ((long)userDataDisposed << 32) | ((long)currentNode << 24) | (long)addressSet;
            this.handler = firstContainer.QuoteLine;
            this.valuesPosition = true;
        }
        internal TemplateConverter Allocate
        {
            get
            {
                return this.userDataID;
            }
            set
            {
                this.userDataID = value;
            }
        }
        internal int NavigateDevice
        {
            get
            {
                return this.handler;
            }
            set
            {
                this.handler = value;
            }
        }
        /// <summary>
        /// The packed key; OutlineConverter uses it as the dictionary key for active and pending
        /// tiles.
        /// </summary>
        internal long SearchConnection
        {
            get
            {
                return this.lockAvailable;
            }
        }
        /// <summary>
        /// This and the next four accessors unpack one byte each, from the top down, while
        /// InsertProject reads the low 16 bits; for key 0x0102030405000006 they give 1, 2, 3, 4, 5.
        /// </summary>
        internal int FreeCommand
        {
            get
            {
                return (int)((this.lockAvailable >> 56) & 0x000000FF);
            }
        }
        internal int AllocatePane
        {
            get
            {
                return (int)((this.lockAvailable >> 48) & 0x000000FF);
            }
        }
        internal int SortActivator
        {
            get
            {
                return (int)((this.lockAvailable >> 40) & 0x000000FF);
            }
        }
        internal int ChangeNetwork
        {
            get
            {
                return (int)((this.lockAvailable >> 32) & 0x000000FF);
            }
        }
        internal int DisconnectXmlFile
        {
            get
            {
                return (int)((this.lockAvailable >> 24) & 0x000000FF);
            }
        }
        internal int InsertProject
        {
            get
            {
                // Low 16 bits; for key 0x0102030405000006 this is 6, so FindBuilder is 3072.
                return (int)(this.lockAvailable & 0x0000FFFF);
            }
        }
        internal int FindBuilder
        {
            get
            {
                // Left edge on the 512 grid. InsertBookmark and DeploymentDictionary.Allocate use
                // it together with PublishServer as the tile's origin.
                return this.InsertProject * 512;
            }
        }
        internal int PublishServer
        {
            get
            {
                // Top edge: a DisconnectXmlFile value of 5 gives 2560.
                return this.DisconnectXmlFile * 512;
            }
        }
        internal int GenerateResource
        {
            get
            {
                return this.lastColor;
            }
        }
        internal int SearchAction
        {
            get
            {
                return this.managerLength;
            }
        }
        internal bool QuoteView
        {
            get
            {
                return this.valuesPosition;
            }
            set
            {
                this.valuesPosition = value;
            }
        }
        internal int[] DisposeActivator
        {
            get
            {
                return this.nameSet;
            }
            set
            {
                this.nameSet = value;
            }
        }
        /// <summary>
        /// True once ClearDomain has run; CleanEditor checks it before handing a batch back to
        /// StoreFactory.
        /// </summary>
        internal bool SortDisk
        {
            get
            {
                return this.outputLength;
            }
        }
        /// <summary>
        /// Set to true by FormatPackage and by the veto branch of CleanEditor, so it is set
        /// whenever a batch has been handed back, whether that batch was processed or refused.
        /// </summary>
        internal bool NavigateIcon
        {
            get
            {
                return this.colorMap;
            }
            set
            {
                this.colorMap = value;
            }
        }
        /// <summary>
        /// Adopts another tile's key, size, owner and handler. The buffer, the disposal state and
        /// the two flags are left as they were, so an existing SymbolHelper is kept.
        /// </summary>
        internal void CheckTeltanex(DatabaseType firstContainer)
        {
            this.lockAvailable = firstContainer.SearchConnection;
            this.lastColor = firstContainer.GenerateResource;
            this.managerLength = firstContainer.SearchAction;
            this.userDataID = firstContainer.Allocate;
            this.handler = firstContainer.NavigateDevice;
        }
        /// <summary>
        /// Finalizer path; it runs the same one-time release as Dispose.
        /// </summary>
        ~DatabaseType()
        {
            this.ClearDomain(false);
        }
        /// <summary>
        /// Releases the buffer and suppresses finalization, so the finalizer does not call
        /// ClearDomain a second time.
        /// </summary>
        public void Dispose()
        {
            this.ClearDomain(true);
            GC.SuppressFinalize(this);
        }
        internal SymbolHelper EditStub
        {
            get
            {
                return this.parentFont;
            }
        }
        /// <summary>
        /// Creates the tile's buffer, sized from the width and height with the ratio narrowed to
        /// float, then zeroes it through DeployRegistry.
        /// </summary>
        internal void ListConfig(bool firstContainer, double activeAddress)
        {
            this.parentFont = new SymbolHelper(this.lastColor, this.managerLength, (float)activeAddress);
            this.DeployRegistry(firstContainer);
        }
        /// <summary>
        /// True after ListConfig has run and until ClearDomain releases the buffer; CleanEditor
        /// allocates only for tiles where this is false.
        /// </summary>
        internal bool UpdateIcon
        {
            get
            {
                return this.parentFont != null;
            }
        }
        internal void JoinFile()
        {
        }
        internal void SaveActivator()
        {
        }
        /// <summary>
        /// Copies this tile's rectangle out of a larger row-major int surface. activeAddress and
        /// userDataDisposed are the tile's column and row offset in that surface, and currentNode
        /// is the surface row length. Each of the managerLength rows copies lastColor ints from
        /// surface index (j + y) * stride + x to buffer index j * lastColor. Buffer.BlockCopy
        /// counts bytes, hence the sizeof(int) factors. Example: x 512, y 0, stride 1024 and width
        /// 512 copy surface ints 512–1023 into buffer ints 0–511 for row 0. ListConfig must have
        /// run first.
        /// </summary>
        internal void HideTreeNode(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode)
        {
            int[] nameSet = this.parentFont.ReduceAspect;
            for (int j = 0; j < this.managerLength; j++)
            {
                Buffer.BlockCopy(firstContainer, ((j + userDataDisposed) * currentNode + activeAddress) * sizeof(int), nameSet, (j * this.lastColor) * sizeof(int), this.lastColor * sizeof(int));
            }
        }
        /// <summary>
        /// The outputLength guard makes the release one-time: the first call disposes and drops the
        /// buffer, and later calls do nothing. The bool argument does not change what is released.
        /// </summary>
        protected virtual void ClearDomain(bool firstContainer)
        {
            if (this.outputLength == false)
            {
                if (this.parentFont != null)
                {
                    this.parentFont.Dispose();
                    this.parentFont = null;
                }
                this.outputLength = true;
            }
        }
        /// <summary>
        /// Zeroes the existing buffer; when there is no buffer it does nothing.
        /// </summary>
        internal void DeployRegistry(bool firstContainer)
        {
            if (this.parentFont != null)
            {
                int[] nameSet = this.parentFont.ReduceAspect;
                Array.Clear(nameSet, 0, nameSet.Length);
            }
        }
    }

    /// <summary>
    /// Front end on the owner's side. It maps incoming tiles and batches the new ones into
    /// VectorInvoker jobs for its DeploymentDictionary worker, then receives the worker's
    /// callbacks. It owns the StoreFactory used to map and return tiles, and a reusable int surface
    /// sized to the largest batch seen.
    /// </summary>
    internal class OutlineConverter : IDisposable
    {
        private uint firstContainer;
        private TemplateDesigner activeAddress;
        private DeploymentDictionary userDataDisposed;
        private int[] currentNode;
        private StoreFactory addressSet;
        internal OutlineConverter(TemplateDesigner firstContainer)
        {
            this.activeAddress = firstContainer;
            this.addressSet = new StoreFactory();
            // Creating the DeploymentDictionary starts its worker thread at once. The callbacks
            // are attached before any batch exists, because batches are queued only by
            // ReplaceConnection.
            this.userDataDisposed = new DeploymentDictionary(this);
            this.userDataDisposed.handler += new SendOrPostCallback(this.FormatPackage);
            this.userDataDisposed.lastColor += new SendOrPostCallback(this.DetachControl);
            this.userDataDisposed.userDataID += new SendOrPostCallback(this.CleanEditor);
            this.userDataDisposed.lockAvailable += new SendOrPostCallback(this.UncheckEmulator);
            // The batch sequence number starts at 0x80000000 and is post-incremented for each
            // batch.
            this.firstContainer = unchecked((uint)int.MinValue);
        }
        internal TemplateDesigner ReduceAspect
        {
            get
            {
                return this.activeAddress;
            }
        }
        internal StoreFactory SplitBookmark
        {
            get
            {
                return this.addressSet;
            }
        }
        /// <summary>
        /// Hands the editor to the worker side; DeploymentDictionary forwards it to its
        /// ToolbarSettings only once the worker thread has created that object.
        /// </summary>
        internal OptionsEditor Join
        {
            get
            {
                return this.userDataDisposed.QuoteReference;
            }
            set
            {
                this.userDataDisposed.QuoteReference = value;
            }
        }
        /// <summary>
        /// True while the worker has queued or in-progress work, and false once it has gone idle on
        /// its monitor.
        /// </summary>
        internal bool ToggleResource
        {
            get
            {
                return this.userDataDisposed.EnablePage;
            }
        }
        /// <summary>
        /// Maps every tile in firstContainer through StoreFactory.ToggleResource and returns them
        /// keyed for the caller. Tiles whose QuoteView is false keep their incoming key and are not
        /// queued. The rest are keyed by their packed SearchConnection. Those whose incoming key is
        /// missing from the pending dictionary activeAddress are added to it and to this call's
        /// batch. A non-empty batch is queued on the worker, and the method returns without waiting
        /// for it.
        /// </summary>
        internal Dictionary<long, DatabaseType> ReplaceConnection(Dictionary<long, DatabaseType> firstContainer, Dictionary<long, DatabaseType> activeAddress, int userDataDisposed, double currentNode, double addressSet)
        {
            Dictionary<long, DatabaseType> connected = new Dictionary<long, DatabaseType>();
            List<DatabaseType> connecting = new List<DatabaseType>();
            using (Dictionary<long, DatabaseType>.Enumerator e = firstContainer.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    KeyValuePair<long, DatabaseType> i = e.Current;
                    DatabaseType node = this.addressSet.ToggleResource(i.Value);
                    if (node.QuoteView == false)
                    {
                        connected.Add(i.Key, node);
                        continue;
                    }
                    // Only tiles whose key is not already pending join the batch, so repeated
                    // calls do not queue a tile already recorded in activeAddress.
                    if (activeAddress.ContainsKey(i.Key) == false)
                    {
                        connecting.Add(node);
                        node.JoinFile();
                        activeAddress.Add(node.SearchConnection, node);
                    }
                    connected.Add(node.SearchConnection, node);
                }
            }

            // The first tile's owner stands for the whole batch: its type decides how the
            // FormQueue is obtained, and its callbacks later handle the entire list.
            if (connecting.Count > 0)
            {
                BookmarkStack toolbarControl = connecting[0].Allocate as BookmarkStack;
                if (toolbarControl != null)
                {
                    toolbarControl.DisconnectToolbar();
                }
                int[] connectingBounds = this.InsertBookmark(connecting);
                FormQueue connectingForm = null;
                ProjectSerializer connectingContainer = null;
                if (toolbarControl != null)
                {
                    connectingForm = this.activeAddress.ShowBitmap.GenerateForm(this.activeAddress, toolbarControl.RemoveToolbar.ToggleResource);
                    connectingContainer = connectingForm.Publish;
                }
                else
                {
                    PluginType pdfPage = connecting[0].Allocate as PluginType;
                    XmlFileInvoker pdfFile = pdfPage.ReduceDockingPane.DisposeDirectory.ToggleResource;
                    ContextSite pdfDeployment = pdfPage.ReduceDockingPane.OpenDeployment;
                    int deploymentIndex = pdfFile.GenerateImage.IndexOf(pdfDeployment);

                    // ShowBookmark is consumed once. The next batch for this page uses
                    // QuoteReference for the current deployment, and the flag is then cleared so
                    // that later batches use GenerateForm for the whole file.
                    if (pdfPage.ReduceDockingPane.ShowBookmark)
                    {
                        connectingForm = this.activeAddress.ShowBitmap.QuoteReference(this.activeAddress, pdfDeployment);
                        pdfPage.ReduceDockingPane.ShowBookmark = false;
                    }
                    else
                    {
                        connectingForm = this.activeAddress.ShowBitmap.GenerateForm(this.activeAddress, pdfFile);
                    }
                    // The container is chosen by the deployment's position in the file plus the
                    // caller's offset: index 2 with offset 1 takes entry 3. IndexOf gives -1 when
                    // the deployment is absent, in which case the entry taken is offset − 1.
                    connectingContainer = connectingForm.ReduceAspect[1 * deploymentIndex + userDataDisposed];
                }
                // The surface buffer is shared by every batch and reallocated only when a larger
                // one is needed, so its contents belong to whichever batch the worker is
                // processing at the moment.
                this.currentNode = this.BuildFile(connectingBounds);
                VectorInvoker vector = new VectorInvoker(this.activeAddress.DetachConnection, connecting, connectingBounds, currentNode, addressSet, connectingForm, connectingContainer, this.currentNode);
                // The caller's offset becomes the batch's QuoteReference, which DetachControl and
                // FormatPackage pass back to the owner.
                vector.QuoteReference = userDataDisposed;
                vector.IncreaseDatabase = this.firstContainer++;
                this.userDataDisposed.PrintNetwork(vector);
            }
            return connected;
        }
        /// <summary>
        /// The worker sends this, waiting on the batch's context, when the FormQueue has been
        /// joined. The owner is told through FormatMenu, and the tiles go back to StoreFactory
        /// without being filled.
        /// </summary>
        private void DetachControl(object firstContainer)
        {
            VectorInvoker vector = (VectorInvoker)firstContainer;
            vector.UncheckEmulator[0].Allocate.FormatMenu(vector.UncheckEmulator, vector.QuoteReference);
            this.addressSet.SplitBookmark(vector.UncheckEmulator);
        }
        /// <summary>
        /// Posted by the worker after the surface has been sliced into the tiles. Every tile is
        /// flagged through QuoteView and NavigateIcon, and the first tile's owner is then notified
        /// for the whole list with the batch's QuoteReference.
        /// </summary>
        private void FormatPackage(object firstContainer)
        {
            VectorInvoker vector = (VectorInvoker)firstContainer;
            using (List<DatabaseType>.Enumerator e = vector.UncheckEmulator.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    DatabaseType node = e.Current;
                    node.QuoteView = true;
                    node.NavigateIcon = true;
                }
            }
            vector.UncheckEmulator[0].Allocate.NavigateIcon(vector.UncheckEmulator, true, vector.QuoteReference);
        }
        /// <summary>
        /// The worker sends this before processing a batch, so it runs on the batch's context while
        /// the worker waits, and its result is vector.EnablePage. It starts by allowing the batch
        /// and vetoes it when a tile's owner reports CleanPage against the designer's size. When
        /// the batch is allowed, it makes sure every tile has a zeroed buffer; when vetoed, the
        /// owner is notified and the tiles are handed back.
        /// </summary>
        private void CleanEditor(object firstContainer)
        {
            VectorInvoker vector = (VectorInvoker)firstContainer;
            vector.EnablePage = true;
            // When the first tile's AllocatePane differs from the designer's DisposeCondition,
            // whether the check runs depends on HideSolution(6640) being non-zero. Otherwise it
            // runs only when the tile's ChangeNetwork equals DetachCondition.
            if (vector.UncheckEmulator[0].AllocatePane != this.activeAddress.DisposeCondition ? PaneScopeAspectDesigner.HideSolution(6640) != 0 : vector.UncheckEmulator[0].ChangeNetwork == this.activeAddress.DetachCondition)
            {
                for (int i = 0; i < vector.UncheckEmulator.Count; i++)
                {
                    // The first tile for which CleanPage returns true vetoes the batch, and later
                    // tiles are not checked.
                    if (vector.UncheckEmulator[i].Allocate.CleanPage(vector.UncheckEmulator[i], this.activeAddress.DisableOutline.Width, this.activeAddress.DisableOutline.Height))
                    {
                        vector.EnablePage = false;
                        break;
                    }
                }
            }
            if (vector.EnablePage)
            {
                double controlRatio = this.activeAddress.DisposeControl;
                for (int i = 0; i < vector.UncheckEmulator.Count; i++)
                {
                    if (vector.UncheckEmulator[i].UpdateIcon == false)
                    {
                        // Buffers are created here, on the batch's context, before the worker
                        // copies into them, so Allocate finds a buffer for each tile of an
                        // approved batch.
                        vector.UncheckEmulator[i].ListConfig((vector.UncheckEmulator[i].Allocate.CloneMethod == true), controlRatio);
                        vector.UncheckEmulator[i].JoinFile();
                    }
                }
            }
            else
            {
                vector.UncheckEmulator[0].Allocate.FormatMenu(vector.UncheckEmulator, vector.QuoteReference);
                using (List<DatabaseType>.Enumerator e = vector.UncheckEmulator.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        DatabaseType node = e.Current;
                        node.NavigateIcon = true;
                        if (node.SortDisk == false)
                        {
                            // StoreFactory.SplitBookmark receives the full list once for each tile
                            // that is not yet disposed, rather than once per batch.
                            this.addressSet.SplitBookmark(vector.UncheckEmulator);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Posted by the worker when its queue runs dry after it has processed at least one batch;
        /// it calls ReduceNetwork on the designer.
        /// </summary>
        private void UncheckEmulator(object firstContainer)
        {
            this.activeAddress.ReduceNetwork();
        }
        internal void IncreaseDatabase(int firstContainer)
        {
            this.addressSet.ReplaceConnection(firstContainer);
        }
        internal void DeployProject()
        {
            this.addressSet.DetachControl();
        }
        /// <summary>
        /// Computes the union bounds of the batch as [left, top, right, bottom], where right and
        /// bottom are origin plus width or height. Two 512×512 tiles at origins (0,0) and (512,0)
        /// give [0, 0, 1024, 512]. It is called only with a non-empty list, since an empty one
        /// would return the int.MaxValue and int.MinValue seeds.
        /// </summary>
        private int[] InsertBookmark(List<DatabaseType> firstContainer)
        {
            int minL = int.MaxValue;
            int minT = int.MaxValue;
            int maxW = int.MinValue;
            int maxH = int.MinValue;
            using (List<DatabaseType>.Enumerator e = firstContainer.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    DatabaseType node = e.Current;
                    if (node.FindBuilder < minL)
                    {
                        minL = node.FindBuilder;
                    }

                    if (node.PublishServer < minT)
                    {
                        minT = node.PublishServer;
                    }

                    if (node.FindBuilder + node.GenerateResource > maxW)
                    {
                        maxW = node.FindBuilder + node.GenerateResource;
                    }

                    if (node.PublishServer + node.SearchAction > maxH)
                    {
                        maxH = node.PublishServer + node.SearchAction;
                    }
                }
            }
            int[] uncheckEmulator = new int[4];
            uncheckEmulator[0] = minL;
            uncheckEmulator[1] = minT;
            uncheckEmulator[2] = maxW;
            uncheckEmulator[3] = maxH;
            return uncheckEmulator;
        }

        /// <summary>
        /// Returns the shared surface, reusing it when it holds at least w × h ints and otherwise
        /// allocating it with a margin of 4 on each dimension. Bounds [0,0,1024,512] need 524,288
        /// ints, and a fresh buffer gets 1028 × 516 = 530,448. The buffer is not cleared between
        /// batches.
        /// </summary>
        internal int[] BuildFile(int[] firstContainer)
        {
            int w = firstContainer[2] - firstContainer[0];
            int h = firstContainer[3] - firstContainer[1];
            if ((this.currentNode == null) || (this.currentNode.Length < (w * h)))
            {
                this.currentNode = new int[((w + 4) * (h + 4))];
            }
            return this.currentNode;
        }
        /// <summary>
        /// Stops the worker first. CopyConfig raises its stop flag and wakes it, and Wait blocks
        /// until the worker has left its loop and set the event. Only then are the handlers removed
        /// and the StoreFactory disposed.
        /// </summary>
        public void Dispose()
        {
            using (System.Threading.ManualResetEventSlim waiter = new System.Threading.ManualResetEventSlim(false))
            {
                this.userDataDisposed.CopyConfig(waiter);
                waiter.Wait();
            }
            this.userDataDisposed.handler -= new SendOrPostCallback(this.FormatPackage);
            this.userDataDisposed.lastColor -= new SendOrPostCallback(this.DetachControl);
            this.userDataDisposed.userDataID -= new SendOrPostCallback(this.CleanEditor);
            this.userDataDisposed = null;
            this.addressSet.Dispose();
        }
    }
    /// <summary>
    /// Single-consumer work queue with its own foreground thread. Batches arrive through
    /// PrintNetwork and are drained by the thread in RemoveEmulator, which talks back through each
    /// batch's SynchronizationContext using the four callback fields. When idle, the thread sleeps
    /// in Monitor.Wait on firstContainer, and CopyConfig is the only way to end its loop.
    /// </summary>
    internal class DeploymentDictionary
    {
        private object firstContainer;
        private OutlineConverter activeAddress;
        private Thread userDataDisposed;
        private System.Collections.Concurrent.ConcurrentQueue<VectorInvoker> currentNode;
        private RegistryScope addressSet;
        /// <summary>
        /// Stop flag set by CopyConfig; it is volatile so that the worker's checks outside the lock
        /// see it.
        /// </summary>
        private volatile bool queryHeader;
        private VectorInvoker addressMap;
        private OptionsEditor timer;
        private ToolbarSettings managerInstance;
        private System.Threading.ManualResetEventSlim previousContainer;
        /// <summary>
        /// AllocatePane of the most recently queued batch. The worker skips any batch whose value
        /// differs, so queuing a batch with a new value drops older ones still waiting.
        /// </summary>
        private int generatorCache;
        internal System.Threading.SendOrPostCallback userDataID;
        internal System.Threading.SendOrPostCallback handler;
        internal System.Threading.SendOrPostCallback lockAvailable;
        internal System.Threading.SendOrPostCallback lastColor;
        /// <summary>
        /// Busy flag: it is set under the lock when work is queued and cleared under the same lock
        /// just before the worker waits.
        /// </summary>
        private bool managerLength;
        internal DeploymentDictionary(OutlineConverter firstContainer)
        {
            this.firstContainer = new object();
            this.activeAddress = firstContainer;
            this.currentNode = new System.Collections.Concurrent.ConcurrentQueue<VectorInvoker>();
            this.addressSet = new RegistryScope();
            this.userDataDisposed = new System.Threading.Thread(new ThreadStart(this.RemoveEmulator));
            // A foreground thread keeps the process alive until CopyConfig stops it, which here
            // happens through OutlineConverter.Dispose.
            this.userDataDisposed.IsBackground = false;
            this.userDataDisposed.Name = ImageOptionsAspectDesigner.BuildDomain(16009);
            this.userDataDisposed.Start();
        }
        internal OptionsEditor QuoteReference
        {
            get
            {
                return this.timer;
            }
            // ToolbarSettings exists only after RemoveEmulator has started on the worker thread.
            // An editor set before that is stored but is not forwarded until the setter runs
            // again.
            set
            {
                this.timer = value;
                if (this.managerInstance != null)
                {
                    if (this.timer != null)
                    {
                        this.managerInstance.BuildFile = this.timer.AddProcess();
                        return;
                    }
                    this.managerInstance.BuildFile = null;
                }
            }
        }
        internal bool EnablePage
        {
            get
            {
                return this.managerLength;
            }
        }
        /// <summary>
        /// Records the batch's AllocatePane before enqueuing, so the worker already compares
        /// against the new value when it takes this batch. The busy flag is set and the monitor
        /// pulsed under the lock that the worker holds while it checks before waiting, so the
        /// wake-up cannot slip in between that check and its Wait.
        /// </summary>
        internal void PrintNetwork(VectorInvoker firstContainer)
        {
            this.generatorCache = firstContainer.UncheckEmulator[0].AllocatePane;
            this.currentNode.Enqueue(firstContainer);
            lock (this.firstContainer)
            {
                this.managerLength = true;
                System.Threading.Monitor.Pulse(this.firstContainer);
            }
        }
        /// <summary>
        /// The event is stored before the volatile stop flag is written, so a worker that sees the
        /// flag also sees the event it must set. Batches still waiting in the queue are not
        /// processed after this.
        /// </summary>
        internal void CopyConfig(System.Threading.ManualResetEventSlim firstContainer)
        {
            this.previousContainer = firstContainer;
            this.queryHeader = true;
            lock (this.firstContainer)
            {
                System.Threading.Monitor.Pulse(this.firstContainer);
            }
        }
        /// <summary>
        /// Worker loop. For each batch taken from the queue it skips stale batches, sends
        /// CleanEditor and moves on if that vetoed, and runs ToolbarSettings.EnablePage over the
        /// batch bounds. It then either slices the surface into the tiles and posts FormatPackage,
        /// or sends DetachControl when the FormQueue is joined. With the queue empty it posts
        /// UncheckEmulator once to the last context used and waits for a pulse.
        /// </summary>
        internal void RemoveEmulator()
        {
            // ToolbarSettings is created on this thread, so it exists only after the thread has
            // started.
            this.managerInstance = new ToolbarSettings(0, 0);
            this.managerInstance.previousContainer += new MenuItemAttribute(this.ClearDomain);
            this.managerInstance.GenerateForm = new StreamSettings.ConfigStream();
            bool canDequeueNode = false;
            SynchronizationContext syncContext = null;
            TemplateConverter component;
            while (true)
            {
                if (canDequeueNode = this.currentNode.TryDequeue(out this.addressMap))
                {
                    syncContext = this.addressMap.CleanEditor;
                    if (this.generatorCache != this.addressMap.UncheckEmulator[0].AllocatePane)
                    {
                        continue;
                    }
                    // Send blocks until CleanEditor has finished on the batch's context, so the
                    // EnablePage decision and any buffer allocation are complete before the worker
                    // goes on.
                    syncContext.Send(this.userDataID, this.addressMap);
                    if (this.addressMap.EnablePage == false)
                    {
                        continue;
                    }
                    component = this.addressMap.UncheckEmulator[0].Allocate;
                    this.addressSet.ChangeNetwork = component.CloneMethod ? 1 : 0;
                    try
                    {
                        // The batch bounds are passed as origin plus size, so [0,0,1024,512]
                        // becomes 0, 0, 1024, 512, and the LineList is the owner's rectangle as
                        // left, top, right, bottom. Any exception is swallowed, and the batch then
                        // goes on to the hand-back step.
                        this.managerInstance.EnablePage(0, this.addressMap.GenerateForm, new LineList(component.ListReference, component.InsertActivator, component.ListReference + component.DisposeAspect, component.InsertActivator + component.SearchMethod), component.QuoteView, component.DisposeActivator, this.addressMap.DeployProject[0], this.addressMap.DeployProject[1], this.addressMap.DeployProject[2] - this.addressMap.DeployProject[0], this.addressMap.DeployProject[3] - this.addressMap.DeployProject[1], this.addressMap.PrintNetwork, this.addressMap.CopyConfig, this.addressMap.BuildFile, this.addressSet);
                    }
                    catch
                    {
                    }
                    if (this.addressMap.InsertBookmark.Join == false)
                    {
                        // Each tile's region is copied out of the shared surface before the post.
                        // Post does not wait, so the worker can take the next batch, which may
                        // overwrite the surface, while the owner handles this one.
                        this.Allocate(this.addressMap.GenerateForm, this.addressMap.UncheckEmulator, this.addressMap.DeployProject, true);
                        syncContext.Post(this.handler, this.addressMap);
                    }
                    else
                    {
                        syncContext.Send(this.lastColor, this.addressMap);
                    }
                }
                // The stop flag is checked after each processed item, so once CopyConfig has run
                // the remaining batches are not drained.
                if (this.queryHeader)
                {
                    break;
                }
                if (canDequeueNode == false)
                {
                    if (syncContext != null)
                    {
                        // syncContext is cleared below, so UncheckEmulator is posted only once per
                        // idle period, to the context of the last batch taken.
                        syncContext.Post(this.lockAvailable, null);
                    }
                    lock (this.firstContainer)
                    {
                        syncContext = null;
                        // The emptiness and stop checks are repeated under the lock, so a batch
                        // queued or a stop requested after TryDequeue failed prevents the wait
                        // instead of being missed.
                        if (this.currentNode.IsEmpty && this.queryHeader == false)
                        {
                            this.managerLength = false;
                            System.Threading.Monitor.Wait(this.firstContainer);
                        }
                    }
                }
            }
            this.managerInstance.previousContainer -= new MenuItemAttribute(this.ClearDomain);
            // Releases the thread blocked in OutlineConverter.Dispose.
            this.previousContainer.Set();
            this.activeAddress = null;
        }
        private void ClearDomain()
        {
            if (this.queryHeader == false)
            {
            }
        }
        /// <summary>
        /// Slices the shared surface back into the tiles. Each tile's origin is made relative to
        /// the batch bounds and its rectangle is copied using the batch width as the row stride;
        /// QuoteView is then set from currentNode. Bounds [0,0,1024,512] and a tile at (512,0) copy
        /// from column 512, row 0, with stride 1024.
        /// </summary>
        private void Allocate(int[] firstContainer, List<DatabaseType> activeAddress, int[] userDataDisposed, bool currentNode)
        {
            int offsetX = userDataDisposed[0];
            int offsetY = userDataDisposed[1];
            int w = userDataDisposed[2] - userDataDisposed[0];
            int h = userDataDisposed[3] - userDataDisposed[1];
            using (List<DatabaseType>.Enumerator e = activeAddress.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    DatabaseType node = e.Current;
                    int nX = node.FindBuilder;
                    int nY = node.PublishServer;
                    node.HideTreeNode(firstContainer, nX - offsetX, nY - offsetY, w);
                    node.QuoteView = (currentNode == true);
                }
            }
        }
    }
    /// <summary>
    /// LineStream subclass that adds one settable flag, which starts true.
    /// </summary>
    public class ActivatorEventArgs : LineStream
    {
        private bool queryHeader;
        public ActivatorEventArgs(WindowService firstContainer)
            : base(firstContainer)
        {
            this.queryHeader = true;
        }
        public bool RemoveEmulator
        {
            get
            {
                return this.queryHeader;
            }
            set
            {
                this.queryHeader = value;
            }
        }
    }
    /// <summary>
    /// LineStream subclass carrying two PackageStack references fixed at construction and two
    /// settable flags, with AllocatePane starting true and SortActivator false.
    /// </summary>
    public class BitmapSerializer : LineStream
    {
        private bool userDataID;
        private bool handler;
        private PackageStack lockAvailable;
        private PackageStack lastColor;
        internal BitmapSerializer(WindowService firstContainer, PackageStack activeAddress, PackageStack userDataDisposed) : base(firstContainer)
        {
            this.lockAvailable = activeAddress;
            this.lastColor = userDataDisposed;
            this.userDataID = true;
            this.handler = false;
        }

        public bool AllocatePane
        {
            get
            {
                return this.userDataID;
            }
            set
            {
                this.userDataID = value;
            }
        }
        public bool SortActivator
        {
            get
            {
                return this.handler;
            }
            set
            {
                this.handler = value;
            }
        }
        public PackageStack ChangeNetwork
        {
            get
            {
                return this.lockAvailable;
            }
        }
        public PackageStack DisconnectXmlFile
        {
            get
            {
                return this.lastColor;
            }
        }
    }
}
