/*
 * Keeps one loaded document and the viewers attached to it in step. A document arrives as a path,
 * a stream or a ContextConverter. Each PaneInvoker in its NavigateAssembly list is wrapped in a
 * TeltanexEventArgs held by the ReferenceDictionary. Edits to those wrappers, and inserts or
 * removals in the collection, become event objects passed to AddAssembly. AddAssembly updates
 * NavigateAssembly, the pending-request table and the ProjectInvoker cache, then forwards the
 * event to the DiskScope entries in builderCollection. PublishReference and ProcessMenu build
 * ProjectInvoker layouts and queue them on a ConfigFactory, whose lockMap and rootUri events come
 * back into CleanImage and ReplaceXmlFile. Every load goes through ReplaceTextFile first, which
 * tears the previous document down.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace MivaFen.Inspector
{
    [Description("MIVOZA.PDF Visual document")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(DiskScope), "Icons.PdfVisualDocument.bmp")]
    public class DiskType : System.ComponentModel.Component
    {
        /// <summary>
        /// Path of the file opened by CopyLine(string); it stays null when the caller supplied the
        /// stream. HidePartition compares against it to decide whether to write through the open
        /// stream.
        /// </summary>
        string currentPath = null;
        /// <summary>
        /// Set only by CopyLine(string), so only streams this component opened itself are flushed
        /// and closed here on reload and in ReplaceTextFile.
        /// </summary>
        Stream documentStream = null;
        /// <summary>
        /// Id counter behind DetachStore; only DetachStore changes it, and closing a document does
        /// not reset it.
        /// </summary>
        int unparsedShapeIdMax;
        /// <summary>
        /// Cache of finished ProjectInvoker layouts per PaneInvoker, read by ReplaceComponent and
        /// invalidated by AttachDrive and ToggleDatabase.
        /// </summary>
        GroupEventArgs replaceUpdateResult;
        /// <summary>
        /// Created inside CopyLine the first time the leaveSchemaOpen check passes;
        /// PublishReference and ProcessMenu dereference it, so a document must have been loaded
        /// before either is called.
        /// </summary>
        ConfigFactory sendOrPostCallback;
        ContextConverter searchSource;
        /// <summary>
        /// Holds a queued, unfinished request per part, so repeated PublishReference calls for the
        /// same part share one request instead of queuing another.
        /// </summary>
        Dictionary<PaneInvoker, ProjectDictionary> objectLookup;
        Dictionary<SymbolStack, ProjectDictionary> objectReverseLookup;
        ReferenceDictionary capsFile;
        /// <summary>
        /// Serves as the worker state flag: CopyLine creates the ConfigFactory when its value
        /// matches the lookup and then reassigns it, and Dispose waits for and unhooks the worker
        /// only while it is true.
        /// </summary>
        bool leaveSchemaOpen;
        bool disposedValue;
        BuilderInfo builderCollection;

        /// <summary>
        /// Both child collections take this instance as their parent so that their inserts and
        /// removals can report back through AddAssembly and DetachStore.
        /// </summary>
        public DiskType()
        {
            this.builderCollection = new BuilderInfo(this);
            this.capsFile = new ReferenceDictionary(this);
            this.replaceUpdateResult = new GroupEventArgs();
            this.objectLookup = new Dictionary<PaneInvoker, ProjectDictionary>();
            this.objectReverseLookup = new Dictionary<SymbolStack, ProjectDictionary>();
            this.disposedValue = (PaneManagerContextEditor.SaveLine(6448) != 0);
            this.leaveSchemaOpen = (PaneManagerContextEditor.SaveLine(6452) != 0);
        }
        /// <summary>
        /// Designer constructor; registers the component so the container disposes it.
        /// </summary>
        public DiskType(IContainer container) : this()
        {
            container.Add(this);
        }
        internal ContextConverter AttachNetwork
        {
            get { return this.searchSource; }
        }

        internal BuilderInfo ReduceDialog
        {
            get { return this.builderCollection; }
        }

        [Browsable(false)]
        public ReferenceDictionary JoinEmulator
        {
            get { return this.capsFile; }
        }
        /// <summary>
        /// The order of steps matters here. ReplaceTextFile nulls searchSource, so the new storage
        /// is assigned only after it. The capsFile flag is set before the fill and set again after
        /// it; ReferenceDictionary.InsertItem reads it to decide whether each insert is reported
        /// through AddAssembly. The builders then get one OnDocumentLoaded call once the wrappers
        /// exist.
        /// </summary>
        public void CopyLine(ContextConverter documentStorage)
        {
            if ((this.leaveSchemaOpen ? 1 : 0) == PaneManagerContextEditor.SaveLine(6232))
            {
                this.sendOrPostCallback = new ConfigFactory();
                // The handlers are removed again in Dispose, which works with new delegate
                // instances because delegates compare equal by target and method.
                this.sendOrPostCallback.lockMap += new SendOrPostCallback(CleanImage);
                this.sendOrPostCallback.rootUri += new SendOrPostCallback(ReplaceXmlFile);
                this.leaveSchemaOpen = (PaneManagerContextEditor.SaveLine(6236) != 0);
            }
            this.ReplaceTextFile();
            this.searchSource = documentStorage;
            this.capsFile.SaveLine = (PaneManagerContextEditor.SaveLine(6240) != 0);
            for (int index = PaneManagerContextEditor.SaveLine(6244); index < this.searchSource.NavigateAssembly.Count; index += PaneManagerContextEditor.SaveLine(6248))
            {
                this.capsFile.Add(new TeltanexEventArgs(this.searchSource.NavigateAssembly[index]));
            }
            this.capsFile.SaveLine = (PaneManagerContextEditor.SaveLine(6252) != 0);
            // Runs after the wrapper list is complete, so the OnDocumentLoaded handlers see every
            // part.
            for (int index = PaneManagerContextEditor.SaveLine(6256); index < this.builderCollection.Count; index += PaneManagerContextEditor.SaveLine(6260))
            {
                this.builderCollection[index].OnDocumentLoaded();
            }
        }
        public void CopyLine(string drivePath, string picturePath = null)
        {
            // Releases the previous file before the new FileStream opens, which matters when the
            // same path is reopened.
            if (this.documentStream != null)
            {
                this.documentStream.Flush();
                this.documentStream.Close();
                this.documentStream = null;
                this.currentPath = null;
            }
            Stream openedStream = new FileStream(drivePath, (FileMode)PaneManagerContextEditor.SaveLine(6264), (FileAccess)PaneManagerContextEditor.SaveLine(6268), (FileShare)PaneManagerContextEditor.SaveLine(6272));
            this.CopyLine(openedStream, picturePath);
            // These fields are assigned only after the nested CopyLine returns. That call runs
            // ReplaceTextFile, which would otherwise close the stream that has just been opened.
            this.currentPath = drivePath;
            this.documentStream = openedStream;
        }

        /// <summary>
        /// Wraps a caller's stream without recording it in documentStream, so this component never
        /// flushes or closes it; the caller keeps ownership.
        /// </summary>
        public void CopyLine(Stream documentStream, string docPath = null)
        {
            ProjectTree documentSource = new ProjectTree();
            documentSource.SelectMenuItem = PaneManagerContextEditor.SaveLine(6276) != 0;
            ContextConverter documentStorage = new ContextConverter(documentStream, docPath, documentSource);
            this.CopyLine(documentStorage);
        }
        /// <summary>
        /// Teardown order: builders get OnDocumentClosing while the document is still intact. Then
        /// the pending requests, the layout cache and the wrappers are dropped.
        /// capsFile.RebuildAddin is used because ClearItems throws. Last, the part lists are
        /// emptied and an owned stream is closed. A null searchSource (nothing loaded yet) is
        /// allowed.
        /// </summary>
        public void ReplaceTextFile()
        {
            for (int index = PaneManagerContextEditor.SaveLine(6280); index < this.builderCollection.Count; index += PaneManagerContextEditor.SaveLine(6288))
            {
                this.builderCollection[index].OnDocumentClosing(PaneManagerContextEditor.SaveLine(6284) != 0);
            }
            this.objectLookup.Clear();
            this.replaceUpdateResult.ToggleDatabase();
            this.capsFile.RebuildAddin();
            if (this.searchSource != null)
            {
                foreach (PaneInvoker part in this.searchSource.NavigateAssembly)
                {
                    part.CloseSolution.Clear();
                }
                this.searchSource.NavigateAssembly.Clear();
                this.searchSource = null;
            }
            if (this.documentStream != null)
            {
                this.documentStream.Flush();
                this.documentStream.Close();
                this.documentStream = null;
                this.currentPath = null;
            }
        }
        /// <summary>
        /// Saving to the path that is currently open goes through the open stream, because that
        /// stream already holds the file. Any other path is saved by name. A document must be
        /// loaded, since searchSource is dereferenced on both branches.
        /// </summary>
        public void HidePartition(string drivePath)
        {
            if (drivePath == this.currentPath)
            {
                this.searchSource.LoadReference(this.documentStream);
                this.documentStream.Flush();
            }
            else
            {
                this.searchSource.LoadReference(drivePath);
            }
        }
        public void HidePartition(Stream stream)
        {
            this.searchSource.LoadReference(stream);
        }
        /// <summary>
        /// Steps the counter by the looked-up amount and returns the new value. ReferenceDictionary
        /// uses it for wrapper ids (AttachDrive) and for item ids (ExtractOutline).
        /// </summary>
        internal int DetachStore()
        {
            unparsedShapeIdMax += PaneManagerContextEditor.SaveLine(6292);
            return this.unparsedShapeIdMax;
        }
        /// <summary>
        /// A cached layout is returned at once. Otherwise a new part gets a placeholder with two
        /// AttachDrive entries per CloseSolution item: a fresh AddinLayout, then a second
        /// AddinLayout only for PaneEventArgs items. For example, items [a, PaneEventArgs b, c]
        /// give [L, null, L, L, L, null]. The request is recorded in objectLookup and queued with
        /// the visible-page hashes from CollectDevice.
        /// </summary>
        internal ProjectInvoker PublishReference(DiskScope tree, PaneInvoker files)
        {
            files.DetachForm(PaneManagerContextEditor.SaveLine(6296) != 0);
            ProjectInvoker result = this.replaceUpdateResult.ReplaceComponent(files);
            if (result == null)
            {
                // The else branch indexes objectLookup[files], so this first branch is the one for
                // a part that has no pending request.
                if ((this.objectLookup.ContainsKey(files) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6300))
                {
                    result = new ProjectInvoker(new AddinLayout(), files.CloseSolution.Count);
                    for (int index = PaneManagerContextEditor.SaveLine(6304); index < files.CloseSolution.Count; index += PaneManagerContextEditor.SaveLine(6308))
                    {
                        result.AttachDrive.Add(new AddinLayout());
                        AddinLayout layout = (files.CloseSolution[index] is PaneEventArgs) ? new AddinLayout() : null;
                        result.AttachDrive.Add(layout);
                    }
                    ProjectDictionary storeSource = new ProjectDictionary(tree.SyncContext, files, null, result);
                    this.objectLookup.Add(files, storeSource);
                    this.sendOrPostCallback.ExitAssistant(storeSource, CollectDevice());
                }
                else
                {
                    // Returns the placeholder of the already queued request, so callers share one
                    // object until it completes.
                    result = this.objectLookup[files].DisposeMethod;
                }
            }
            return result;
        }
        /// <summary>
        /// Rebuilds the layout for one item. If no layout is cached, it starts from a list of null
        /// pairs, one per item. It does not go through objectLookup, so it queues a request even
        /// when one is pending. When a layout is cached, it overwrites that item's slots in the
        /// cached object in place.
        /// </summary>
        internal ProjectInvoker ProcessMenu(DiskScope tree, SymbolStack item)
        {
            PaneInvoker files = item.FormatPartition;
            ProjectInvoker result = this.replaceUpdateResult.ReplaceComponent(files);
            if (result == null)
            {
                result = new ProjectInvoker(null, files.CloseSolution.Count);
                for (int index = PaneManagerContextEditor.SaveLine(6312); index < files.CloseSolution.Count; index += PaneManagerContextEditor.SaveLine(6316))
                {
                    result.AttachDrive.Add(null);
                    result.AttachDrive.Add(null);
                }
            }
            // The slot positions are derived from the item's index in CloseSolution, using the
            // multipliers and offset looked up on the following lines.
            int partIndex = files.CloseSolution.IndexOf(item);
            result.AttachDrive[PaneManagerContextEditor.SaveLine(6320) * partIndex] = new AddinLayout();
            AddinLayout layout = (item is PaneEventArgs) ? new AddinLayout() : null;
            result.AttachDrive[(PaneManagerContextEditor.SaveLine(6324) * partIndex) + PaneManagerContextEditor.SaveLine(6328)] = layout;
            ProjectDictionary storeSource = new ProjectDictionary(tree.SyncContext, files, item, result);
            this.sendOrPostCallback.ExitAssistant(storeSource, CollectDevice());
            return result;
        }
        /// <summary>
        /// Handles ConfigFactory.lockMap. Only requests whose RemoveProcess is null clear their
        /// pending entry. Their finished layout is stored in the cache subject to a check on
        /// whether the part is still in NavigateAssembly.
        /// </summary>
        private void CleanImage(object sender)
        {
            ProjectDictionary storeSource = sender as ProjectDictionary;
            if (storeSource.RemoveProcess == null)
            {
                this.objectLookup.Remove(storeSource.EditConfig);
                if ((this.searchSource.NavigateAssembly.IndexOf(storeSource.EditConfig) < PaneManagerContextEditor.SaveLine(6332) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6336))
                {
                    this.replaceUpdateResult.RebuildAddin(storeSource.EditConfig, storeSource.DisposeMethod);
                }
            }
        }
        /// <summary>
        /// Handles rootUri by dropping the pending entry without caching anything, so the next
        /// PublishReference for that part queues a new request.
        /// </summary>
        private void ReplaceXmlFile(object sender)
        {
            ProjectDictionary storeSource = sender as ProjectDictionary;
            this.objectLookup.Remove(storeSource.EditConfig);
        }

        /// <summary>
        /// Applies one change event to the shared state. The event kind, offset by a looked-up
        /// value, picks a case. Unlisted kinds skip the switch but still reach the builders.
        /// </summary>
        internal void AddAssembly(ResourceStack docPart, DiskScope docStore)
        {
            DockingPaneTree kind = docPart.ToggleDatabase;
            int index;
            TeltanexEventArgs picture;
            FunctionService update;
            switch ((int)kind - PaneManagerContextEditor.SaveLine(6340))
            {
                // Puts the wrapper's part back into NavigateAssembly at the same index as in
                // capsFile, subject to the IndexOf check, keeping the two lists aligned.
                case 0:
                    index = (docPart as ImageQueue).RemoveProcess;
                    if (this.searchSource.NavigateAssembly.IndexOf(this.capsFile[index].RemoveProcess) == PaneManagerContextEditor.SaveLine(6344))
                    {
                        this.searchSource.NavigateAssembly.Insert(index, this.capsFile[index].RemoveProcess);
                    }
                    break;

                case 1:
                    // The part comes from the event object and not from capsFile[index], because
                    // RemoveItem raises this event after the wrapper has already left capsFile.
                    index = (docPart as ImageQueue).RemoveProcess;
                    picture = (docPart as ImageQueue).DisposeMethod;
                    if ((this.searchSource.NavigateAssembly.IndexOf(picture.RemoveProcess) == PaneManagerContextEditor.SaveLine(6348) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6352))
                    {
                        this.searchSource.NavigateAssembly.RemoveAt(index);
                    }
                    this.objectLookup.Remove(picture.RemoveProcess);
                    this.replaceUpdateResult.AttachDrive(picture.RemoveProcess);
                    break;

                case 5:
                    // Drops both the pending request and the cached layout, so the next
                    // PublishReference rebuilds the part from scratch.
                    index = (docPart as ImageQueue).RemoveProcess;
                    this.objectLookup.Remove(this.capsFile[index].RemoveProcess);
                    this.replaceUpdateResult.AttachDrive(this.capsFile[index].RemoveProcess);
                    break;

                case 6:
                    update = docPart as FunctionService;
                    index = update.RemoveProcess;
                    ProjectInvoker inserted = this.replaceUpdateResult.ReplaceComponent(this.capsFile[index].RemoveProcess);
                    if (inserted != null)
                    {
                        foreach (KeyValuePair<ContextInvoker, int> activeFeature in update.AttachDrive)
                        {
                            activeFeature.Key.ExitImage = (PaneManagerContextEditor.SaveLine(6356) != 0);
                        }
                        // The positions are sorted and inserted in ascending order, so each one
                        // refers to the list as it stands after the earlier inserts. The two null
                        // slots per position are filled later by ProcessMenu.
                        int[] positions = new int[update.AttachDrive.Count];
                        update.AttachDrive.Values.CopyTo(positions, PaneManagerContextEditor.SaveLine(6360));
                        Array.Sort(positions);
                        for (int position = PaneManagerContextEditor.SaveLine(6364); position < positions.Length; position += PaneManagerContextEditor.SaveLine(6376))
                        {
                            inserted.AttachDrive.Insert(PaneManagerContextEditor.SaveLine(6368) * positions[position], null);
                            inserted.AttachDrive.Insert(PaneManagerContextEditor.SaveLine(6372) * positions[position], null);
                        }
                    }
                    break;

                case 11:
                    update = docPart as FunctionService;
                    index = update.RemoveProcess;
                    ProjectInvoker removed = this.replaceUpdateResult.ReplaceComponent(this.capsFile[index].RemoveProcess);
                    if (removed != null)
                    {
                        // A null AttachDrive on the event means every item went away, so the
                        // cached layout is emptied rather than trimmed.
                        if (update.AttachDrive != null)
                        {
                            int[] positions = new int[update.AttachDrive.Count];
                            update.AttachDrive.Values.CopyTo(positions, PaneManagerContextEditor.SaveLine(6380));
                            Array.Sort(positions);
                            // Walks the sorted positions from the end, so removing the slots of a
                            // later position never shifts the slots of an earlier one. Within a
                            // position, the offset slot is removed before the base slot.
                            for (int position = positions.Length - PaneManagerContextEditor.SaveLine(6384); (position < PaneManagerContextEditor.SaveLine(6404) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6408); position -= PaneManagerContextEditor.SaveLine(6400))
                            {
                                removed.AttachDrive.RemoveAt((PaneManagerContextEditor.SaveLine(6388) * positions[position]) + PaneManagerContextEditor.SaveLine(6392));
                                removed.AttachDrive.RemoveAt(PaneManagerContextEditor.SaveLine(6396) * positions[position]);
                            }
                        }
                        else
                        {
                            removed.AttachDrive.Clear();
                        }
                    }
                    break;

                // Kinds 8 and 9 only flag the affected items when the change did not come from a
                // specific viewer.
                case 8:
                    if (docStore == null)
                    {
                        update = docPart as FunctionService;
                        foreach (KeyValuePair<ContextInvoker, int> activeFeature in update.AttachDrive)
                        {
                            activeFeature.Key.ExitImage = (PaneManagerContextEditor.SaveLine(6412) != 0);
                        }
                    }
                    break;

                case 9:
                    if (docStore == null)
                    {
                        update = docPart as FunctionService;
                        foreach (KeyValuePair<ContextInvoker, int> activeFeature in update.AttachDrive)
                        {
                            activeFeature.Key.ExitImage = (PaneManagerContextEditor.SaveLine(6416) != 0);
                        }
                    }
                    break;

            }

            // Each builder is tested by reference against docStore, so the viewer that raised the
            // change is treated differently from the others.
            for (int builderIndex = PaneManagerContextEditor.SaveLine(6420); builderIndex < this.builderCollection.Count; builderIndex += PaneManagerContextEditor.SaveLine(6428))
            {
                if ((object.ReferenceEquals(this.builderCollection[builderIndex], docStore) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6424))
                {
                    this.builderCollection[builderIndex].OnDocumentChanged(docPart);
                }
            }
        }

        /// <summary>
        /// Returns one array per builder, holding the hash codes of the parts behind that builder's
        /// visible pages. The order within an array follows HashSet enumeration, so it carries no
        /// meaning. With no builders, the list is empty.
        /// </summary>
        private List<int[]> CollectDevice()
        {
            List<int[]> storeDrive = new List<int[]>();
            foreach (DiskScope buildSource in this.builderCollection)
            {
                HashSet<ViewerPage> caretArea = buildSource.VisiblePages;
                int[] registryXml = new int[caretArea.Count];
                int position = PaneManagerContextEditor.SaveLine(6432);
                foreach (ViewerPage activeArea in caretArea)
                {
                    registryXml[position] = activeArea.DocumentPage.RemoveProcess.GetHashCode();
                    position += PaneManagerContextEditor.SaveLine(6436);
                }
                storeDrive.Add(registryXml);
            }
            return storeDrive;
        }
        /// <summary>
        /// When the worker exists, EditSymbol receives an event and Dispose blocks on it with no
        /// timeout until the ConfigFactory signals it. The handlers are then removed so the
        /// ConfigFactory keeps no reference back to this component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (this.leaveSchemaOpen)
                {
                    ManualResetEventSlim completed = new ManualResetEventSlim(PaneManagerContextEditor.SaveLine(6440) != 0);
                    this.sendOrPostCallback.EditSymbol(completed);
                    completed.Wait();
                    completed.Dispose();
                    this.sendOrPostCallback.lockMap -= new SendOrPostCallback(CleanImage);
                    this.sendOrPostCallback.rootUri -= new SendOrPostCallback(ReplaceXmlFile);
                }
                base.Dispose(disposing);
                this.disposedValue = PaneManagerContextEditor.SaveLine(6444) != 0;
            }
        }
    }
    /// <summary>
    /// Wraps one non-null PaneInvoker for the ReferenceDictionary. The constructor runs EditConfig
    /// before creating the PaneCollection because the collection is given the item list that
    /// EditConfig builds. The property setters report edits through the owning DiskType, so they
    /// need the wrapper to be in a collection; serializerPart is null otherwise.
    /// </summary>
    public class TeltanexEventArgs
    {
        /// <summary>
        /// Id given by ReferenceDictionary.InsertItem through DiskType.DetachStore.
        /// </summary>
        int unparsedShapeId;
        /// <summary>
        /// Owning component; set on insert and cleared by RemoveItem and RebuildAddin.
        /// </summary>
        DiskType serializerPart;
        PaneInvoker filesPart;
        VectorEventArgs shapePictureList;
        PaneCollection topicList;

        public TeltanexEventArgs(PaneInvoker filesPart)
        {
            if (filesPart == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15819));
            }
            this.filesPart = filesPart;
            this.EditConfig();
            this.topicList = new PaneCollection(this, filesPart.UnregisterTreeNode, this.shapePictureList);
        }

        internal int AttachDrive
        {
            get { return this.unparsedShapeId; }
            set { this.unparsedShapeId = value; }
        }
        internal DiskType ToggleDatabase
        {
            get { return this.serializerPart; }
            set { this.serializerPart = value; }
        }
        /// <summary>
        /// Builds one ContextInvoker per CloseSolution entry. The list flag is set around the fill,
        /// in the same way DiskType.CopyLine sets it around capsFile.
        /// </summary>
        internal void EditConfig()
        {
            this.shapePictureList = new VectorEventArgs(this);
            this.shapePictureList.SaveLine = PaneManagerContextEditor.SaveLine(6456) != 0;
            for (int pictureIndex = PaneManagerContextEditor.SaveLine(6460); pictureIndex < this.filesPart.CloseSolution.Count; pictureIndex += PaneManagerContextEditor.SaveLine(6464))
            {
                this.shapePictureList.Add(ContextInvoker.CleanComponent(this.filesPart.CloseSolution[pictureIndex]));
            }
            this.shapePictureList.SaveLine = PaneManagerContextEditor.SaveLine(6468) != 0;
        }
        public PaneInvoker RemoveProcess
        {
            get
            {
                return this.filesPart;
            }
        }
        public VectorEventArgs DisposeMethod
        {
            get { return this.shapePictureList; }
        }
        public PaneCollection ExitAssistant
        {
            get
            {
                return this.topicList;
            }
        }

        /// <summary>
        /// Setting a value compared against the current one writes it to the part and reports a
        /// DeploymentStack. The wrapper's position comes from IndexOf, a linear search of the
        /// owner's collection.
        /// </summary>
        public int EditSymbol
        {
            get
            {
                return this.filesPart.CleanComponent;
            }
            set
            {
                if ((value == this.filesPart.CleanComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(6472))
                {
                    this.filesPart.CleanComponent = value;
                    this.serializerPart.AddAssembly(new DeploymentStack(this, this.serializerPart.JoinEmulator.IndexOf(this)), null);
                }
            }
        }
        /// <summary>
        /// Uses the same compare, write and report pattern, but by reference and with an ImageQueue
        /// of a looked-up kind.
        /// </summary>
        public ResourceTree AttachNetwork
        {
            get
            {
                return this.filesPart.UnregisterWindow;
            }
            set
            {
                if ((object.ReferenceEquals(value, this.filesPart.UnregisterWindow) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6476))
                {
                    this.filesPart.UnregisterWindow = value;
                    this.serializerPart.AddAssembly(new ImageQueue((DockingPaneTree)PaneManagerContextEditor.SaveLine(6480), this, this.serializerPart.JoinEmulator.IndexOf(this)), null);
                }
            }
        }
        public ResourceTree ReduceDialog
        {
            get
            {
                return this.filesPart.SaveStub;
            }
            set
            {
                if ((object.ReferenceEquals(value, this.filesPart.SaveStub) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6484))
                {
                    this.filesPart.SaveStub = value;
                    this.serializerPart.AddAssembly(new ImageQueue((DockingPaneTree)PaneManagerContextEditor.SaveLine(6488), this, this.serializerPart.JoinEmulator.IndexOf(this)), null);
                }
            }
        }

        /// <summary>
        /// Reports a change for this wrapper without modifying anything.
        /// </summary>
        public void JoinEmulator()
        {
            this.serializerPart.AddAssembly(new ImageQueue((DockingPaneTree)PaneManagerContextEditor.SaveLine(6492), this, this.serializerPart.JoinEmulator.IndexOf(this)), null);
        }
    }

    /// <summary>
    /// Collection of wrappers that stamps ids and owners as items are inserted and reports changes
    /// to the parent DiskType. Clear is not supported; RebuildAddin is the only way to empty it.
    /// </summary>
    public class ReferenceDictionary : Collection<TeltanexEventArgs>
    {
        DiskType parentPart;
        bool nativeDelegation;

        internal ReferenceDictionary(DiskType parentPart)
        {
            this.parentPart = parentPart;
        }
        internal bool SaveLine
        {
            get { return this.nativeDelegation; }
            set { this.nativeDelegation = value; }
        }
        /// <summary>
        /// The base insert runs first, so the wrapper is already in the list when ids are assigned.
        /// Items whose ExtractOutline equals the looked-up sentinel get a fresh id; the others keep
        /// theirs. The insert is reported only when the flag matches, which DiskType.CopyLine uses
        /// during its bulk fill.
        /// </summary>
        protected override void InsertItem(int index, TeltanexEventArgs item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828));
            }
            base.InsertItem(index, item);
            item.AttachDrive = this.parentPart.DetachStore();
            item.ToggleDatabase = this.parentPart;
            for (int partIndex = PaneManagerContextEditor.SaveLine(6496); partIndex < item.DisposeMethod.Count; partIndex += PaneManagerContextEditor.SaveLine(6504))
            {
                if (item.DisposeMethod[partIndex].ExtractOutline == PaneManagerContextEditor.SaveLine(6500))
                {
                    item.DisposeMethod[partIndex].ExtractOutline = this.parentPart.DetachStore();
                }
            }
            if ((this.nativeDelegation ? 1 : 0) == PaneManagerContextEditor.SaveLine(6508))
            {
                this.parentPart.AddAssembly(new ImageQueue((DockingPaneTree)PaneManagerContextEditor.SaveLine(6512), item, index), null);
            }
        }
        /// <summary>
        /// When Count equals the looked-up value, the call returns without removing anything.
        /// Otherwise the owner is detached before the event is raised, and the event carries the
        /// removed wrapper and its former index.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            if (this.Count == PaneManagerContextEditor.SaveLine(6516))
            {
                return;
            }
            TeltanexEventArgs capsObject = this[index];
            base.RemoveItem(index);
            capsObject.ToggleDatabase = null;
            this.parentPart.AddAssembly(new ImageQueue((DockingPaneTree)PaneManagerContextEditor.SaveLine(6520), capsObject, index), null);
        }
        protected override void ClearItems()
        {
            throw new NotSupportedException(IconConverterContextEditor.NavigateXmlFile(15837));
        }
        /// <summary>
        /// Empties each wrapper's item list and detaches its owner, then clears through the base
        /// class, bypassing the throwing override.
        /// </summary>
        internal void RebuildAddin()
        {
            for (int itemIndex = PaneManagerContextEditor.SaveLine(6524); itemIndex < this.Count; itemIndex += PaneManagerContextEditor.SaveLine(6528))
            {
                this[itemIndex].DisposeMethod.RebuildAddin();
                this[itemIndex].ToggleDatabase = null;
            }
            base.ClearItems();
        }
    }
}
