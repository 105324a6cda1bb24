/*
 * Holds the state of one grid of elements and writes it out or fills it in. The state includes the
 * grid size, four fill bytes, a working buffer and an optional linked CommandTree. CheckTeltanex
 * writes the buffer to a stream, either as is or through one of two encoders picked by DriveType:
 * EditStub builds a MemoryTable and ListConfig builds a MenuItemManager. JoinFile fills the
 * buffer's SaveActivator array with the fill bytes. SaveActivator and HideTreeNode fill spans of
 * rows instead. HideTreeNode picks one of four writers from lastColor times RemoveEmulator: a
 * bit-mask writer, or writers storing one, three or four fill bytes per position.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    public class CommandTree
    {
        ImageCollection firstContainer;
        bool activeAddress;
        NetworkDictionary userDataDisposed;

        /// <summary>
        /// currentNode and addressSet bound every encoding loop, the inner loop to currentNode and
        /// the outer to addressSet. The span writers use currentNode as the row width when they
        /// turn a row number into a buffer offset.
        /// </summary>
        int currentNode;
        int addressSet;

        double queryHeader;
        double addressMap;
        double timer;
        double managerInstance;

        string previousContainer;
        OutlineStack[] generatorCache;

        /// <summary>
        /// The working buffer. CheckTeltanex needs it to be non-null. JoinFile and the span writers
        /// cast it to ActivityTree and write into its SaveActivator array.
        /// </summary>
        MemoryTree userDataID;
        /// <summary>
        /// Optional linked grid. When its size matches this one, ListConfig may read one extra byte
        /// per element from its buffer and put that byte into each encoded chunk.
        /// </summary>
        CommandTree handler;

        /// <summary>
        /// Bounds for the per-element range test in ListConfig. Whether it is null, and its length,
        /// also decide whether ListConfig keeps using the linked grid's buffer.
        /// </summary>
        int[] lockAvailable;
        int lastColor;
        ImageAttribute managerLength;

        byte[] valuesPosition;
        /// <summary>
        /// The fill values. CleanPage writes only nameSet. ExitReference writes nameSet,
        /// outputLength and colorMap. DisablePane and the four-value pattern in JoinFile also write
        /// parentFont.
        /// </summary>
        byte nameSet;
        byte outputLength;
        byte colorMap;
        byte parentFont;

        internal CommandTree()
        {
            // All four fill bytes start with one shared value, so JoinFile's first test sees them
            // equal until internal setters change them.
            parentFont = colorMap = outputLength = nameSet = (byte)PaneScopeAspectDesigner.HideSolution(2630024);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public CommandTree(CommandTree firstContainer): this()
        {
            // Copies the source's fields into the new instance. The generatorCache and
            // lockAvailable arrays and the managerLength object are assigned by reference, so the
            // copy and the source share them.
            this.firstContainer = firstContainer.firstContainer;
            this.activeAddress = firstContainer.activeAddress;
            this.userDataDisposed = firstContainer.userDataDisposed;
            this.currentNode = firstContainer.currentNode;
            this.addressSet = firstContainer.addressSet;
            this.queryHeader = firstContainer.queryHeader;
            this.addressMap = firstContainer.addressMap;
            this.timer = firstContainer.timer;
            this.managerInstance = firstContainer.managerInstance;
            this.previousContainer = firstContainer.previousContainer;
            this.generatorCache = firstContainer.generatorCache;
            // The buffer comes from the source buffer's GenerateResource call instead of being
            // assigned directly like the other reference fields.
            this.userDataID = firstContainer.userDataID.GenerateResource();
            this.lastColor = firstContainer.lastColor;
            this.managerLength = firstContainer.managerLength;
            this.lockAvailable = firstContainer.lockAvailable;

            // The linked grid goes through this same constructor, so a chain of linked grids is
            // rebuilt level by level. Only a null link ends the chain.
            if (firstContainer.handler != null)
            {
                this.handler = new CommandTree(firstContainer.handler);
            }
        }

        public ImageCollection ClearDomain
        {
            get { return firstContainer; }
            internal set { this.firstContainer = value; }
        }

        public bool Allocate
        {
            get { return activeAddress; }
            internal set { this.activeAddress = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool NavigateDevice
        {
            get
            {
                // The result starts from a fixed default. The `as` cast gives null when the entry
                // under SolutionEventArgs.activeQuery is missing or is not an OptionsInvoker, and
                // then that default is returned unchanged.
                bool b = PaneScopeAspectDesigner.HideSolution(2628972) != 0;
                OptionsInvoker c = firstContainer[SolutionEventArgs.activeQuery] as OptionsInvoker;
                if (c != null)
                {
                    b = c.DisconnectToolbar;
                }
                return b;
            }
        }

        public NetworkDictionary SearchConnection
        {
            get { return userDataDisposed; }
            internal set { this.userDataDisposed = value; }
        }

        public int FreeCommand
        {
            get { return currentNode; }
            internal set { this.currentNode = value; }
        }

        public int AllocatePane
        {
            get { return addressSet; }
            internal set { this.addressSet = value; }
        }

        public double SortActivator
        {
            get { return queryHeader; }
            internal set { this.queryHeader = value; }
        }

        public double ChangeNetwork
        {
            get { return addressMap; }
            internal set { this.addressMap = value; }
        }

        public double DisconnectXmlFile
        {
            get { return timer; }
            internal set { this.timer = value; }
        }

        public double InsertProject
        {
            get { return managerInstance; }
            internal set { this.managerInstance = value; }
        }

        public string FindBuilder
        {
            get { return previousContainer; }
            internal set { this.previousContainer = value; }
        }

        public OutlineStack[] PublishServer
        {
            get { return generatorCache; }
            internal set
            {
                this.generatorCache = value;
                // Assigning the array also overwrites SortActivator and ChangeNetwork. Each is the
                // square root of two products of differences, built from HideSolution components
                // in the first term and OrderPackage components in the second. The new array must
                // have entries at every index used here, and a negative sum makes Math.Sqrt return
                // NaN.
                this.queryHeader = (double)System.Math.Sqrt((generatorCache[PaneScopeAspectDesigner.HideSolution(2628976)].HideSolution - generatorCache[PaneScopeAspectDesigner.HideSolution(2628980)].HideSolution) * (generatorCache[PaneScopeAspectDesigner.HideSolution(2628984)].HideSolution - generatorCache[PaneScopeAspectDesigner.HideSolution(2628988)].HideSolution) +
                            (generatorCache[PaneScopeAspectDesigner.HideSolution(2628992)].OrderPackage - generatorCache[PaneScopeAspectDesigner.HideSolution(2628996)].OrderPackage) * (generatorCache[PaneScopeAspectDesigner.HideSolution(2629000)].OrderPackage - generatorCache[PaneScopeAspectDesigner.HideSolution(2629004)].OrderPackage));

                this.addressMap = (double)System.Math.Sqrt(
                    (generatorCache[PaneScopeAspectDesigner.HideSolution(2629008)].HideSolution - generatorCache[PaneScopeAspectDesigner.HideSolution(2629012)].HideSolution) * (generatorCache[PaneScopeAspectDesigner.HideSolution(2629016)].HideSolution - generatorCache[PaneScopeAspectDesigner.HideSolution(2629020)].HideSolution) + 
                    (generatorCache[PaneScopeAspectDesigner.HideSolution(2629024)].OrderPackage - generatorCache[PaneScopeAspectDesigner.HideSolution(2629028)].OrderPackage) * (generatorCache[PaneScopeAspectDesigner.HideSolution(2629032)].OrderPackage - generatorCache[PaneScopeAspectDesigner.HideSolution(2629036)].OrderPackage));
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public MemoryTree GenerateResource
        {
            get { return userDataID; }
            set { this.userDataID = value; }
        }

        public CommandTree SearchAction
        {
            get { return handler; }
            internal set { this.handler = value; }
        }   

        public int[] QuoteView
        {
            get { return lockAvailable; }
            internal set { this.lockAvailable = value; }
        }

        public int DisposeActivator
        {
            get { return lastColor; }
            internal set { this.lastColor = value; }
        }

        public ImageAttribute SortDisk
        {
            get { return managerLength; }
            internal set { this.managerLength = value; }
        }

        public byte[] NavigateIcon
        {
            get { return valuesPosition; }
            internal set { this.valuesPosition = value; }
        }

        public void CheckTeltanex(Stream firstContainer, DriveType activeAddress)
        {
            if (this.userDataID == null)
            {
                // Every branch below reads or repositions the buffer, so a missing buffer is
                // rejected before any bytes reach the stream.
                throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(650943));
            }

            // One DriveType value skips encoding and the replacement check, and copies the buffer
            // to the stream as it is.
            if (activeAddress == (DriveType)PaneScopeAspectDesigner.HideSolution(2629040))
            {
                this.userDataID.WriteTo(firstContainer);
                    
            }
            else
            {
                MemoryTree activeQuery = this.userDataID;

                // When userDataDisposed equals the first compared value the answer is fixed.
                // Otherwise it is true only when userDataDisposed equals the second value.
                bool createNewConfig = this.userDataDisposed == (NetworkDictionary)PaneScopeAspectDesigner.HideSolution(2629044) ? PaneScopeAspectDesigner.HideSolution(2629052) != 0 : this.userDataDisposed == (NetworkDictionary)PaneScopeAspectDesigner.HideSolution(2629048);
                
                if (createNewConfig)
                {
                    // The replacement grid is built from the shared ImageCollection. Its buffer is
                    // what gets encoded, while this.userDataID is left as the source of nothing
                    // but the final Position reset.
                    CommandTree locale = ResourceScope.AddProcess(this.firstContainer);
                    activeQuery = locale.GenerateResource;
                }

                // Any DriveType value not listed here writes nothing to the stream in this branch,
                // but the buffer's Position is still reset below.
                switch (activeAddress)
                {
                    case DriveType.queryHeader :
                        activeQuery.WriteTo(firstContainer);
                        break;
                    case DriveType.firstContainer:
                    case DriveType.activeAddress:
                    case DriveType.userDataDisposed:
                        // The DriveType value is passed on as an integer, and EditStub hands it
                        // unchanged to MemoryTable.FreeCommand, so the three values listed here
                        // give three output variants of one encoder.
                        EditStub(activeQuery, firstContainer, (int)activeAddress);
                        break;
                    case DriveType.currentNode:
                        ListConfig(activeQuery, firstContainer);
                        break;
                }        
            }

            // Runs after every path, including the raw write, so the next read or write of the
            // buffer starts from a set Position instead of wherever WriteTo or the encoders left
            // it.
            this.userDataID.Position = PaneScopeAspectDesigner.HideSolution(2629056);
        }

        private void EditStub(MemoryTree firstContainer,Stream activeAddress, int userDataDisposed)
        {
            // The mode starts from a default, is taken from managerLength when one is set, and for
            // one mode value is replaced by the mode of the XmlFileSerializer's UpdateIcon.
            ImageService mode = (ImageService)PaneScopeAspectDesigner.HideSolution(2629060);
            if (this.managerLength != null)
            {
                mode = this.managerLength.SortDisk;
            }

            if (mode == (ImageService)PaneScopeAspectDesigner.HideSolution(2629064))
            {
                mode = (this.managerLength as XmlFileSerializer).UpdateIcon.SortDisk;
            }

            // When lastColor differs from the compared value the first branch is always taken.
            // Otherwise it is taken only for one mode.
            if (lastColor != PaneScopeAspectDesigner.HideSolution(2629068) ? PaneScopeAspectDesigner.HideSolution(2629076) != 0 : mode == (ImageService)PaneScopeAspectDesigner.HideSolution(2629072))
            {
                // DatabaseLayout turns the buffer into a new MemoryTree through AllocatePane. That
                // new tree, not the original buffer, is what the MemoryTable writes.
                DatabaseLayout force = new DatabaseLayout(this.currentNode, this.addressSet, firstContainer, PaneScopeAspectDesigner.HideSolution(2629080) != 0);

                MemoryTree search = force.AllocatePane();
                force = null;

                // nav keeps its default when firstContainer has no entry under
                // SolutionEventArgs.currentId and the variableCollection entry is missing or is
                // not a QueueType. Otherwise it is set from the first of those two that is
                // present, by one of two values picked by a ProcessImage call.
                short nav = (short)PaneScopeAspectDesigner.HideSolution(2629084);

                if (this.firstContainer[SolutionEventArgs.currentId] != null)
                {
                    nav = (short)(this.firstContainer.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(501475), PaneScopeAspectDesigner.HideSolution(2629088) != 0) ? PaneScopeAspectDesigner.HideSolution(2629096) : PaneScopeAspectDesigner.HideSolution(2629092));
                }
                else
                {
                    QueueType pageListener = this.firstContainer[SolutionEventArgs.variableCollection] as QueueType;
                    if (pageListener != null)
                    {
                        nav = (short)(pageListener.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(498956), PaneScopeAspectDesigner.HideSolution(2629100) != 0) ? PaneScopeAspectDesigner.HideSolution(2629108) : PaneScopeAspectDesigner.HideSolution(2629104));
                    }     
                }

                MemoryTable writer = new MemoryTable(this.currentNode, this.addressSet, search);
                writer.PrintNetwork = this.lastColor;
                writer.SearchConnection = nav;
                // The int passed in from CheckTeltanex is given to FreeCommand here as the output
                // variant.
                writer.FreeCommand(activeAddress, PaneScopeAspectDesigner.HideSolution(2629112), userDataDisposed, PaneScopeAspectDesigner.HideSolution(2629116));
            }
            else
            {
                // This branch writes the original buffer. Only the default case below swaps in a
                // re-encoded stream through CopyConfig.
                MemoryTable writer = new MemoryTable(this.currentNode, this.addressSet, firstContainer);
                writer.PrintNetwork = this.lastColor;

                ImageService activityHelper = this.managerLength.SortDisk;
                ImageService enabler = activityHelper;
                // The mode is shifted by a fixed base, so the case labels are offsets from that
                // base. The switch itself allows several modes to share one SearchConnection
                // value, such as offsets 0 and 4.
                switch ((int)enabler - PaneScopeAspectDesigner.HideSolution(2629120))
                {
                    case 0:
                    case 4:
                        writer.SearchConnection = (short)PaneScopeAspectDesigner.HideSolution(2629124);
                        break;
                    case 2:
                    case 3:
                        writer.SearchConnection = (short)PaneScopeAspectDesigner.HideSolution(2629128);
                        break;
                    case 7:
                        {
                            // Calling AllocatePane on the CommandAttribute must come before
                            // ShowBookmark is read, because the writer's Allocate flag is copied
                            // from it right after.
                            writer.SearchConnection = (short)PaneScopeAspectDesigner.HideSolution(2629132);
                            ((object)this.managerLength as CommandAttribute).AllocatePane();
                            writer.Allocate = (this.managerLength as CommandAttribute).ShowBookmark;
                            break;
                        }
                    case 1:
                        {
                            writer.SearchConnection = (short)PaneScopeAspectDesigner.HideSolution(2629136);
                            break;
                        }
                    default:
                        // For any other mode, every element is passed through
                        // managerLength.Allocate and the results are collected in a new stream.
                        // The writer then uses that stream in place of the buffer.
                        DeploymentOptions forward = new DeploymentOptions();

                        byte[] splitter = new byte[PaneScopeAspectDesigner.HideSolution(2629140)];

                        // Both arrays hold one element's worth of values, RemoveEmulator entries
                        // each. Each Read takes that many bytes from the buffer, so every inner
                        // step moves on by one element.
                        byte[] store = new byte[this.managerLength.RemoveEmulator];
                        double[] image = new double[this.managerLength.RemoveEmulator];

                        for (int langRow = PaneScopeAspectDesigner.HideSolution(2629144); langRow < this.addressSet; langRow += PaneScopeAspectDesigner.HideSolution(2629192))
                        {
                            for (int god = PaneScopeAspectDesigner.HideSolution(2629148); god < this.currentNode; god += PaneScopeAspectDesigner.HideSolution(2629188))
                            {
                                int package = firstContainer.Read(store, PaneScopeAspectDesigner.HideSolution(2629152), store.Length);
                                for (int sender = PaneScopeAspectDesigner.HideSolution(2629156); sender < image.Length; sender += PaneScopeAspectDesigner.HideSolution(2629168))
                                {
                                    // Each raw byte is divided by a fixed ReduceAspect value,
                                    // which puts it on the scale managerLength.Allocate receives.
                                    image[sender] = (store[sender] / PaneScopeAspectDesigner.ReduceAspect(2629160));
                                }

                                // Allocate fills splitter from the scaled values, and a fixed
                                // slice of splitter is appended to the output stream for this
                                // element.
                                this.managerLength.Allocate(image, PaneScopeAspectDesigner.HideSolution(2629172), splitter, PaneScopeAspectDesigner.HideSolution(2629176));
                                forward.Write(splitter, PaneScopeAspectDesigner.HideSolution(2629180), PaneScopeAspectDesigner.HideSolution(2629184));
                            }         
                        }

                        // The output stream is repositioned before it is handed to the writer, so
                        // the writer does not start reading from the end of what was just written.
                        forward.Position = PaneScopeAspectDesigner.HideSolution(2629196);

                        writer.CopyConfig = forward;
                        writer.SearchConnection = (short)PaneScopeAspectDesigner.HideSolution(2629200);
                        break;
                }

                writer.FreeCommand(activeAddress, PaneScopeAspectDesigner.HideSolution(2629204), userDataDisposed, PaneScopeAspectDesigner.HideSolution(2629208));
            }
        }

        private void ListConfig(MemoryTree firstContainer,Stream activeAddress)
        {
            // changeParent starts from a fixed value. It becomes true-or-false again when a usable
            // linked buffer is found, and may be overridden once more by the lockAvailable check.
            bool changeParent = PaneScopeAspectDesigner.HideSolution(2629212) != 0;

            MemoryTree clone = null;

            // The linked grid is used only when it exists. If its size equals this grid's, its
            // DisposeActivator must also match the compared value; if the size differs, a fixed
            // value decides.
            if (this.handler != null && (this.handler.FreeCommand == this.FreeCommand && this.handler.AllocatePane == this.AllocatePane ? this.handler.DisposeActivator == PaneScopeAspectDesigner.HideSolution(2629216) : PaneScopeAspectDesigner.HideSolution(2629220) != 0))
            {
                clone = this.handler.userDataID;
                // The linked buffer is repositioned first because the loops below read it one byte
                // per element with ReadByte.
                clone.Position = PaneScopeAspectDesigner.HideSolution(2629224);
                changeParent = PaneScopeAspectDesigner.HideSolution(2629228) != 0;
            }

            // A null lockAvailable gives a fixed outcome. Otherwise the length test against a
            // minimum decides whether changeParent is reset.
            if (this.lockAvailable == null ? PaneScopeAspectDesigner.HideSolution(2629240) != 0 : (this.lockAvailable.Length < PaneScopeAspectDesigner.HideSolution(2629232) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2629236))
            {
                changeParent = PaneScopeAspectDesigner.HideSolution(2629244) != 0;
            }

            // The mode is found the same way as in EditStub: default, then managerLength, then the
            // XmlFileSerializer's UpdateIcon for one mode value.
            ImageService mixClip = (ImageService)PaneScopeAspectDesigner.HideSolution(2629248);

            if (this.managerLength != null)
            {
                mixClip = this.managerLength.SortDisk;
            }
                
            if (mixClip == (ImageService)PaneScopeAspectDesigner.HideSolution(2629252))
            {
                mixClip = (this.managerLength as XmlFileSerializer).UpdateIcon.SortDisk;
            }

            // Four listed modes take this branch under a fixed outcome, and one more mode is
            // tested separately. Every other mode goes to the re-encoding branch below.
            if (mixClip == (ImageService)PaneScopeAspectDesigner.HideSolution(2629256) || mixClip == (ImageService)PaneScopeAspectDesigner.HideSolution(2629260) || mixClip == (ImageService)PaneScopeAspectDesigner.HideSolution(2629264) || mixClip == (ImageService)PaneScopeAspectDesigner.HideSolution(2629268) ? PaneScopeAspectDesigner.HideSolution(2629276) != 0 : mixClip == (ImageService)PaneScopeAspectDesigner.HideSolution(2629272))
            {
                    // Without managerLength or without changeParent the result is fixed. Otherwise
                    // two specific managerLength modes decide whether the buffer is rewritten
                    // chunk by chunk before encoding.
                    if (!(this.managerLength != null && changeParent) ? PaneScopeAspectDesigner.HideSolution(2629292) != 0 : this.managerLength.SortDisk == (ImageService)PaneScopeAspectDesigner.HideSolution(2629280) ? PaneScopeAspectDesigner.HideSolution(2629288) != 0 : this.managerLength.SortDisk == (ImageService)PaneScopeAspectDesigner.HideSolution(2629284))
                    {
                        byte[] forward = new byte[PaneScopeAspectDesigner.HideSolution(2629296)];
                        firstContainer.Position = PaneScopeAspectDesigner.HideSolution(2629300);
                        DeploymentOptions image = new DeploymentOptions();

                        // Runs currentNode times addressSet times, reading one fixed-size chunk
                        // per pass. For example, a 4 by 3 grid gives 12 chunks.
                        for (int i = PaneScopeAspectDesigner.HideSolution(2629304); i < (this.currentNode * this.addressSet); i += PaneScopeAspectDesigner.HideSolution(2629392))
                        {
                            int count = firstContainer.Read(forward, PaneScopeAspectDesigner.HideSolution(2629308), PaneScopeAspectDesigner.HideSolution(2629312));

                            if (clone != null)
                            {
                                // With a linked buffer the marker slot of each chunk is copied
                                // from the linked buffer. Without one it is computed from the
                                // range test below.
                                forward[PaneScopeAspectDesigner.HideSolution(2629316)] = (byte)clone.ReadByte();
                            }
                            else
                            {
                                byte signTree = (byte)PaneScopeAspectDesigner.HideSolution(2629320);

                                // The chunk's entries are compared with lower and upper bounds
                                // from lockAvailable. The marker byte keeps its default or takes a
                                // second value depending on whether the entries fall inside those
                                // bounds.
                                if (!(forward[PaneScopeAspectDesigner.HideSolution(2629324)] >= this.lockAvailable[PaneScopeAspectDesigner.HideSolution(2629328)] && forward[PaneScopeAspectDesigner.HideSolution(2629332)] <= this.lockAvailable[PaneScopeAspectDesigner.HideSolution(2629336)] && forward[PaneScopeAspectDesigner.HideSolution(2629340)] >= this.lockAvailable[PaneScopeAspectDesigner.HideSolution(2629344)] && forward[PaneScopeAspectDesigner.HideSolution(2629348)] <= this.lockAvailable[PaneScopeAspectDesigner.HideSolution(2629352)] && forward[PaneScopeAspectDesigner.HideSolution(2629356)] >= this.lockAvailable[PaneScopeAspectDesigner.HideSolution(2629360)]) ? PaneScopeAspectDesigner.HideSolution(2629376) != 0 : (forward[PaneScopeAspectDesigner.HideSolution(2629364)] > this.lockAvailable[PaneScopeAspectDesigner.HideSolution(2629368)] ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2629372))
                                {
                                    signTree = (byte)PaneScopeAspectDesigner.HideSolution(2629380);
                                }
                                
                                forward[PaneScopeAspectDesigner.HideSolution(2629384)] = signTree;
                            }

                            image.Write(forward, PaneScopeAspectDesigner.HideSolution(2629388), forward.Length);
                        }

                        image.Position = PaneScopeAspectDesigner.HideSolution(2629396);

                        // The parameter now points at the rewritten stream, so MenuItemManager
                        // below encodes the chunks with their markers. The caller's buffer object
                        // is not replaced.
                        firstContainer = image;
                    }

                    MenuItemManager downBy = new MenuItemManager(this.currentNode, this.addressSet, firstContainer);

                    downBy.PrintNetwork = this.lastColor;
                    if (this.managerLength == null)
                    {
                        // With no managerLength the encoder gets a fixed default mode. Otherwise
                        // it gets managerLength's own mode.
                        downBy.InsertProject = (ImageService)PaneScopeAspectDesigner.HideSolution(2629400);
                    }
                    else
                    {
                        downBy.InsertProject = this.managerLength.SortDisk;
                        // For this one mode, the CommandAttribute is prepared with AllocatePane
                        // before its ShowBookmark is copied into the encoder, the same way as in
                        // EditStub.
                        if (this.managerLength.SortDisk == (ImageService)PaneScopeAspectDesigner.HideSolution(2629404))
                        {
                            ((object)this.managerLength as CommandAttribute).AllocatePane();
                            downBy.Allocate = (this.managerLength as CommandAttribute).ShowBookmark;
                        }
                    }

                    downBy.IncreaseDatabase(activeAddress);
            }
            else
            {
                // Every element is converted through managerLength.Allocate into a fixed-size
                // chunk. When a linked buffer is in use, each chunk grows by a fixed number of
                // bytes and one slot is filled from that buffer.
                DeploymentOptions image = new DeploymentOptions();

                int length = PaneScopeAspectDesigner.HideSolution(2629408);

                if (clone != null)
                {
                    length += PaneScopeAspectDesigner.HideSolution(2629412);
                }

                byte[] forward = new byte[length];
                byte[] o = new byte[this.managerLength.RemoveEmulator];
                double[] m = new double[this.managerLength.RemoveEmulator];

                for (int i = PaneScopeAspectDesigner.HideSolution(2629416); i < this.addressSet; i +=PaneScopeAspectDesigner.HideSolution(2629464))
                {
                    for (int j = PaneScopeAspectDesigner.HideSolution(2629420); j < this.currentNode; j +=PaneScopeAspectDesigner.HideSolution(2629460))
                    {
                        int f = firstContainer.Read(o, PaneScopeAspectDesigner.HideSolution(2629424), o.Length);
                        for (int n = PaneScopeAspectDesigner.HideSolution(2629428); n < m.Length; n +=PaneScopeAspectDesigner.HideSolution(2629440))
                        {
                            // Same scaling as in EditStub: each raw byte is divided by a fixed
                            // ReduceAspect value before Allocate sees it.
                            m[n] = (o[n] / PaneScopeAspectDesigner.ReduceAspect(2629432));
                        }

                        this.managerLength.Allocate(m, PaneScopeAspectDesigner.HideSolution(2629444), forward, PaneScopeAspectDesigner.HideSolution(2629448));

                        if (clone != null)
                        {
                            forward[PaneScopeAspectDesigner.HideSolution(2629452)] = (byte)clone.ReadByte();
                        }

                        image.Write(forward, PaneScopeAspectDesigner.HideSolution(2629456), forward.Length);
                    }
                }

                // The stream is repositioned before MenuItemManager reads it, then encoded with
                // this grid's size and lastColor.
                image.Position = PaneScopeAspectDesigner.HideSolution(2629468);

                MenuItemManager writer = new MenuItemManager(this.currentNode, this.addressSet, image);
                writer.PrintNetwork = this.lastColor;
                writer.IncreaseDatabase(activeAddress);
            }

            if (clone != null)
            {
                // The linked buffer's Position is set again after the ReadByte calls above moved
                // it, so later users of that buffer do not continue from where this pass stopped.
                clone.Position = PaneScopeAspectDesigner.HideSolution(2629472);
            }
        }

        internal void JoinFile()
        {
            // JoinFile fills the whole target array in SaveActivator with the same values that
            // HideTreeNode writes to spans, so it acts as the whole-grid form of those writers.
            ActivityTree layout = this.userDataID as ActivityTree;
            byte[] height = layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629652)];
            // When nameSet, outputLength and colorMap are all zero, the array is cleared if
            // parentFont equals the compared value. When any of the three is non-zero the outcome
            // is fixed.
            if (!(this.nameSet == 0 && this.outputLength == 0 && this.colorMap == 0) ? PaneScopeAspectDesigner.HideSolution(2629660) != 0 : this.parentFont == PaneScopeAspectDesigner.HideSolution(2629656))
            {
                Array.Clear(height, PaneScopeAspectDesigner.HideSolution(2629664), height.Length);
            }
            else
            {
                int bits = this.lastColor;
                // lastColor must equal one of four compared values to choose a fill. The extra <=
                // and > tests only split those four into two groups, and any other value clears
                // the array.
                if (bits <= PaneScopeAspectDesigner.HideSolution(2629668) && bits == PaneScopeAspectDesigner.HideSolution(2629672))
                {
                    // In this mode each byte becomes one of two values, depending only on whether
                    // nameSet is zero.
                    byte empty = (byte)(this.nameSet == 0 ? PaneScopeAspectDesigner.HideSolution(2629692) : PaneScopeAspectDesigner.HideSolution(2629688));
                    VectorAttribute.EditConfig(height, empty);
                }
                else if (bits <= PaneScopeAspectDesigner.HideSolution(2629668) && bits == PaneScopeAspectDesigner.HideSolution(2629676))
                {
                    VectorAttribute.EditConfig(height, this.nameSet);
                }
                else if (bits > PaneScopeAspectDesigner.HideSolution(2629668) && bits == PaneScopeAspectDesigner.HideSolution(2629680))
                {
                    // The three fill values are placed in a small pattern that is copied
                    // repeatedly.
                    byte[] reader = new byte[PaneScopeAspectDesigner.HideSolution(2629696)];
                    reader[PaneScopeAspectDesigner.HideSolution(2629700)] = this.nameSet;
                    reader[PaneScopeAspectDesigner.HideSolution(2629704)] = this.outputLength;
                    reader[PaneScopeAspectDesigner.HideSolution(2629708)] = this.colorMap;
                    // The loop bound and the destination offset use the same stride. The pattern
                    // lands only at whole-stride offsets, and any bytes left after the last whole
                    // stride keep their old values.
                    for (int i = PaneScopeAspectDesigner.HideSolution(2629712); i < height.Length / PaneScopeAspectDesigner.HideSolution(2629720); i += PaneScopeAspectDesigner.HideSolution(2629728))
                    {
                        Buffer.BlockCopy(reader, PaneScopeAspectDesigner.HideSolution(2629716), height, PaneScopeAspectDesigner.HideSolution(2629720) * i, PaneScopeAspectDesigner.HideSolution(2629724));
                    }
                }
                else if (bits > PaneScopeAspectDesigner.HideSolution(2629668) && bits == PaneScopeAspectDesigner.HideSolution(2629684))
                {
                    // Same repeated fill as the three-value case, but the pattern also carries
                    // parentFont.
                    byte[] forward = new byte[PaneScopeAspectDesigner.HideSolution(2629732)];
                    forward[PaneScopeAspectDesigner.HideSolution(2629736)] = this.nameSet;
                    forward[PaneScopeAspectDesigner.HideSolution(2629740)] = this.outputLength;
                    forward[PaneScopeAspectDesigner.HideSolution(2629744)] = this.colorMap;
                    forward[PaneScopeAspectDesigner.HideSolution(2629748)] = this.parentFont;

                    for (int i = PaneScopeAspectDesigner.HideSolution(2629752); i < height.Length / PaneScopeAspectDesigner.HideSolution(2629760); i += PaneScopeAspectDesigner.HideSolution(2629768))
                    {
                        Buffer.BlockCopy(forward, PaneScopeAspectDesigner.HideSolution(2629756), height, PaneScopeAspectDesigner.HideSolution(2629760) * i, PaneScopeAspectDesigner.HideSolution(2629764));
                    }
                }
                else
                {
                    // Any lastColor value outside the four handled ones clears the array instead
                    // of throwing, unlike HideTreeNode.
                    Array.Clear(height, PaneScopeAspectDesigner.HideSolution(2629772), height.Length);
                }
            }
        }

        internal void SaveActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
        {
            // Applies the same column span to each row in a range, starting from activeAddress.
            // Each row index i is passed to HideTreeNode as its row argument.
            for (int i = activeAddress; (i > currentNode ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2629780); i +=PaneScopeAspectDesigner.HideSolution(2629776))
            {
                this.HideTreeNode(firstContainer, userDataDisposed, i);
            }
        }

        internal void HideTreeNode(int firstContainer, int activeAddress, int userDataDisposed)
        {
            // One value of the end argument ends the call early with nothing written, before the
            // arguments are reordered.
            if (activeAddress == PaneScopeAspectDesigner.HideSolution(2629784))
            {
                return;
            }

            // The start and end are put in order, so HideTreeNode(7, 2, row) treats the span as
            // columns 2 to 7.
            if (activeAddress < firstContainer)
            {
                int temp = activeAddress;
                activeAddress = firstContainer;
                firstContainer = temp;
            }

            int modeSetting = PaneScopeAspectDesigner.HideSolution(2629788);

            // When Allocate is set the outcome is fixed. Otherwise the product is used only when
            // managerLength is present.
            if (this.Allocate ? PaneScopeAspectDesigner.HideSolution(2629792) != 0 : this.managerLength != null)
            {
                // The writer is chosen by lastColor times RemoveEmulator. For instance, 2 and 3
                // give 6, which must then equal one of the four values tested below.
                modeSetting = (this.lastColor * this.managerLength.RemoveEmulator);
            }

            if (modeSetting <= PaneScopeAspectDesigner.HideSolution(2629796) && modeSetting == PaneScopeAspectDesigner.HideSolution(2629800))
            {
                DeployRegistry(firstContainer, activeAddress, userDataDisposed);
                return;
            }
            if (modeSetting <= PaneScopeAspectDesigner.HideSolution(2629796) && modeSetting == PaneScopeAspectDesigner.HideSolution(2629804))
            {
                CleanPage(firstContainer, activeAddress, userDataDisposed);
                return;
            }
            if (modeSetting > PaneScopeAspectDesigner.HideSolution(2629796) && modeSetting == PaneScopeAspectDesigner.HideSolution(2629808))
            {
                ExitReference(firstContainer, activeAddress, userDataDisposed);
                return;
            }
            if (modeSetting > PaneScopeAspectDesigner.HideSolution(2629796) && modeSetting == PaneScopeAspectDesigner.HideSolution(2629812))
            {
                DisablePane(firstContainer, activeAddress, userDataDisposed);
                return;
            }

            // A product that matches none of the four writers throws, so callers must keep
            // lastColor and RemoveEmulator in one of the four combinations.
            throw new FunctionCollection(ImageOptionsAspectDesigner.BuildDomain(651042));
        }

        private void DeployRegistry(int mediaListener,int firstContainer,int activeAddress)
        {
            ActivityTree layout = this.userDataID as ActivityTree;
            // Works on packed bits. The span length comes from end minus start plus a fixed
            // amount, and the row stride comes from currentNode, rounded through an
            // add-then-divide.
            int bitsRemaining = firstContainer - mediaListener + PaneScopeAspectDesigner.HideSolution(2629816);
            int bitNo = (this.currentNode + PaneScopeAspectDesigner.HideSolution(2629820)) / PaneScopeAspectDesigner.HideSolution(2629824);
            // The start column is split into a byte index within the row and a bit position within
            // that byte. The first byte is updated alone because the span may begin partway
            // through it.
            int offset = bitNo * activeAddress + mediaListener / PaneScopeAspectDesigner.HideSolution(2629828);
            int bit = mediaListener % PaneScopeAspectDesigner.HideSolution(2629832);
            byte precache = layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629836)][offset];

            // The first byte takes no more bits than remain in the span and no more than fit after
            // the start bit. That way a short span that begins and ends inside one byte touches
            // only its own bits.
            int bitCountToProcess = Math.Min(bitsRemaining, PaneScopeAspectDesigner.HideSolution(2629840) - bit);
            int bitValue = PaneScopeAspectDesigner.HideSolution(2629844) >> (bit & PaneScopeAspectDesigner.HideSolution(2629848));
            bitValue = bitValue << ((PaneScopeAspectDesigner.HideSolution(2629852) - (bit + bitCountToProcess)) & PaneScopeAspectDesigner.HideSolution(2629856));

            // The stored bits are cleared when nameSet equals the compared value. Otherwise they
            // are set by OR, so bits outside the mask are preserved.
            if (this.nameSet == PaneScopeAspectDesigner.HideSolution(2629860))
            {
                bitValue = ~bitValue;
                precache = (byte)(precache & bitValue);
            }
            else
            {
                precache = (byte)(precache | bitValue);
            }

            layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629864)][offset] = precache;
            offset +=PaneScopeAspectDesigner.HideSolution(2629868);
            bitsRemaining -= bitCountToProcess;
            // Whole middle bytes are written directly as all-clear or all-set bytes.
            while ((bitsRemaining < PaneScopeAspectDesigner.HideSolution(2629884) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2629888))
            {
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629872)][offset] = (byte)(nameSet == 0 ? 0 : 0xFF);
                offset +=PaneScopeAspectDesigner.HideSolution(2629876);
                bitsRemaining -= PaneScopeAspectDesigner.HideSolution(2629880);
            }

            // Leftover bits that do not fill a whole byte go into one last byte through a mask
            // built from bitsRemaining. They are cleared or set by the same nameSet rule as the
            // first byte.
            if (bitsRemaining > PaneScopeAspectDesigner.HideSolution(2629892))
            {
                precache = layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629896)][offset];
                bitValue = (PaneScopeAspectDesigner.HideSolution(2629900) << ((PaneScopeAspectDesigner.HideSolution(2629904) - bitsRemaining) & PaneScopeAspectDesigner.HideSolution(2629908)));
                if (this.nameSet == PaneScopeAspectDesigner.HideSolution(2629912))
                {
                    bitValue = ~bitValue;
                    precache = (byte)(precache & bitValue);
                }
                else
                {
                    precache = (byte)(precache | bitValue);
                }

                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629916)][offset] = precache;
            }
        }

        private void CleanPage(int firstContainer, int activeAddress, int userDataDisposed)
        {
            ActivityTree layout = this.userDataID as ActivityTree;
            // The start offset is currentNode times the row plus the start column. nameSet is then
            // written at each step up to the end column.
            int bitNo = this.currentNode * userDataDisposed + firstContainer;

            for (int i = firstContainer; (i > activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2629932); i += PaneScopeAspectDesigner.HideSolution(2629928))
            {
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629920)][bitNo] = this.nameSet;
                bitNo += PaneScopeAspectDesigner.HideSolution(2629924);
            }
        }

        private void ExitReference(int firstContainer, int activeAddress, int userDataDisposed)
        {
            ActivityTree layout = this.userDataID as ActivityTree;
            // Each position holds three values, so both the row width and the start column are
            // scaled by a fixed step. The loop writes nameSet, outputLength and colorMap in that
            // order for each position.
            int bitNo = this.currentNode * PaneScopeAspectDesigner.HideSolution(2629936);
            int offset = bitNo * userDataDisposed + PaneScopeAspectDesigner.HideSolution(2629940) * firstContainer;

            for (int i = firstContainer; (i > activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2629972); i += PaneScopeAspectDesigner.HideSolution(2629968))
            {
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629944)][offset] = this.nameSet;
                offset += PaneScopeAspectDesigner.HideSolution(2629948);
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629952)][offset] = this.outputLength;
                offset += PaneScopeAspectDesigner.HideSolution(2629956);
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629960)][offset] = this.colorMap;
                offset += PaneScopeAspectDesigner.HideSolution(2629964);
            }
        }

        private void DisablePane(int firstContainer, int activeAddress, int userDataDisposed)
        {
            ActivityTree layout = this.userDataID as ActivityTree;
            // Same layout as ExitReference, but each position holds four values, with parentFont
            // written last.
            int bitNo = this.currentNode * PaneScopeAspectDesigner.HideSolution(2629976);
            int offset = bitNo * userDataDisposed + PaneScopeAspectDesigner.HideSolution(2629980) * firstContainer;

            for (int i = firstContainer; (i > activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2630020); i += PaneScopeAspectDesigner.HideSolution(2630016))
            {
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629984)][offset] = this.nameSet;
                offset += PaneScopeAspectDesigner.HideSolution(2629988);
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2629992)][offset] = this.outputLength;
                offset += PaneScopeAspectDesigner.HideSolution(2629996);
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2630000)][offset] = this.colorMap;
                offset += PaneScopeAspectDesigner.HideSolution(2630004);
                layout.SaveActivator[PaneScopeAspectDesigner.HideSolution(2630008)][offset] = this.parentFont;
                offset += PaneScopeAspectDesigner.HideSolution(2630012);
            }
        }
    }
}
