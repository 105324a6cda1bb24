/*
 * Builds and updates editing state on the current node, which every method here treats as an
 * XmlFileInvoker. ShowBookmark does the full setup: it pushes a fresh PaneDesigner, creates a new
 * CleanEditor collection holding a MethodList, and stores a new QueueOptions in the node's
 * SaveActivator slot wrapperCount. SplitBookmark resets the invoker and restarts that queue.
 * CheckDisk closes the current collection and queues a new one. Join, BuildDialog and AttachAspect
 * all read CleanEditor, which is assigned only by ShowBookmark, SplitBookmark and CheckDisk, so
 * one of those must have run first.
 */
using System;
namespace MivaFen.Inspector
{
    public class AspectProvider : DialogEventArgs
    {
        /// <summary>
        /// The base gets the invoker; the inherited addressSet gets a MethodList whose first flag
        /// comes from a constant and whose other two come from the arguments.
        /// </summary>
        internal AspectProvider(XmlFileInvoker firstContainer, bool activeAddress, bool userDataDisposed) : base(firstContainer)
        {
            addressSet.ChangePartition = new MethodList(PaneScopeAspectDesigner.HideSolution(1398585) != 0, activeAddress, userDataDisposed);
        }
        /// <summary>
        /// Acts only when addressSet holds a MethodList; otherwise the call does nothing. It
        /// serializes the four values of the argument plus the invoker's JoinFile into memory, then
        /// hands the bytes to CleanPage.
        /// </summary>
        internal void DisposeDirectory(DialogDictionary firstContainer)
        {
            if (addressSet.ChangePartition is MethodList methods)
            {
                // currentNode must be an XmlFileInvoker here: the as-cast gives null otherwise and
                // reading JoinFile throws.
                int joinFile = (currentNode as XmlFileInvoker).JoinFile;
                System.IO.MemoryStream stream = new System.IO.MemoryStream(PaneScopeAspectDesigner.HideSolution(1398477));
                StreamOptions.IncreaseDatabase(stream, firstContainer.HideSolution, firstContainer.OrderPackage, firstContainer.ReduceAspect, firstContainer.SplitBookmark, joinFile);
                // GetBuffer returns the whole backing array, which can be longer than the data
                // written, so the length passed is what bounds the valid bytes.
                methods.CleanPage(stream.GetBuffer(), PaneScopeAspectDesigner.HideSolution(1398481), (int)stream.Length);
            }
        }
        /// <summary>
        /// Clears the queue in slot wrapperCount and starts a fresh CleanEditor handed to it
        /// through DisposeOutline. The slot must hold a QueueOptions, as ShowBookmark stores, or
        /// queue is null.
        /// </summary>
        internal override void SplitBookmark()
        {
            (currentNode as XmlFileInvoker).FindQueue = PaneScopeAspectDesigner.HideSolution(1398485) != 0;
            (currentNode as XmlFileInvoker).FreeDisk((BookmarkLayout)PaneScopeAspectDesigner.HideSolution(1398489));
            (currentNode as XmlFileInvoker).CloneMethod = null;
            QueueOptions queue = currentNode.SaveActivator[SolutionEventArgs.wrapperCount] as QueueOptions;
            queue.DeployPartition();
            CleanEditor = new ImageCollection();
            CleanEditor.ChangePartition = new MethodList(PaneScopeAspectDesigner.HideSolution(1398493) != 0, PaneScopeAspectDesigner.HideSolution(1398497) != 0, PaneScopeAspectDesigner.HideSolution(1398501) != 0);
            CleanEditor.ExitFunction = PaneScopeAspectDesigner.HideSolution(1398505) != 0;
            queue.DisposeOutline(CleanEditor);
        }
        /// <summary>
        /// Finishes the current collection: ExitReference on its list, currentMessage into its
        /// uriAvailable slot, and ChangePartition replaced by DisablePane's result. It then takes
        /// the index SortConfig returns for it and passes a new collection to DeleteProject at that
        /// index plus a constant offset.
        /// </summary>
        public void CheckDisk()
        {
            MethodList methods = CleanEditor.ChangePartition as MethodList;
            methods.ExitReference();
            CleanEditor[SolutionEventArgs.uriAvailable] = (WindowLoader)SolutionEventArgs.currentMessage;
            CleanEditor.ChangePartition = methods.DisablePane();
            QueueOptions queue = currentNode.SaveActivator[SolutionEventArgs.wrapperCount] as QueueOptions;
            int index = queue.SortConfig(CleanEditor);
            CleanEditor = new ImageCollection();
            // methods still refers to the finished list, so the new MethodList inherits its
            // DeployRegistry setting.
            CleanEditor.ChangePartition = new MethodList(PaneScopeAspectDesigner.HideSolution(1398509) != 0, methods.DeployRegistry, PaneScopeAspectDesigner.HideSolution(1398513) != 0);
            CleanEditor.ExitFunction = PaneScopeAspectDesigner.HideSolution(1398517) != 0;
            queue.DeleteProject(index + PaneScopeAspectDesigner.HideSolution(1398521), CleanEditor);
        }
        /// <summary>
        /// Copies the closing steps of CheckDisk onto addressSet rather than CleanEditor, which is
        /// left as is. When CleanEditor holds no MethodList, nothing changes.
        /// </summary>
        public override void Join()
        {
            if (CleanEditor.ChangePartition is MethodList methods)
            {
                addressSet[SolutionEventArgs.uriAvailable] = (WindowLoader)SolutionEventArgs.currentMessage;
                addressSet.ChangePartition = methods.DisablePane();
            }
        }
        /// <summary>
        /// Discards any previous pane stack and builds the queue that SplitBookmark and CheckDisk
        /// later fetch from slot wrapperCount, plus a QueueType in slot dataDisposed.
        /// </summary>
        public void ShowBookmark()
        {
            queryHeader.Clear();
            PaneDesigner pane = new PaneDesigner();
            pane.SelectProcess = PaneScopeAspectDesigner.ReduceAspect(1398525);
            pane.DisableProject = new double[PaneScopeAspectDesigner.HideSolution(1398533)];
            pane.ReplaceActivity = (StoreService)PaneScopeAspectDesigner.HideSolution(1398537);
            pane.CopyDomain = (WindowSettings)PaneScopeAspectDesigner.HideSolution(1398541);
            userDataDisposed = PaneScopeAspectDesigner.HideSolution(1398545);
            queryHeader.Push(pane);
            CleanEditor = new ImageCollection();
            CleanEditor.ChangePartition = new MethodList(PaneScopeAspectDesigner.HideSolution(1398549) != 0, PaneScopeAspectDesigner.HideSolution(1398553) != 0, PaneScopeAspectDesigner.HideSolution(1398557) != 0);
            CleanEditor.ExitFunction = PaneScopeAspectDesigner.HideSolution(1398561) != 0;
            QueueOptions queue = new QueueOptions();
            // The queue goes into the slot before DisposeOutline, so later lookups of wrapperCount
            // find this same instance.
            currentNode.SaveActivator[SolutionEventArgs.wrapperCount] = (WindowLoader)queue;
            queue.DisposeOutline(CleanEditor);
            currentNode.SaveActivator[SolutionEventArgs.dataDisposed] = (WindowLoader)new QueueType();
        }
        /// <summary>
        /// Precondition: invoker.DisableProject must be set, or InvalidOperationException is thrown
        /// before any state changes. The text from currentNode.ShowBookmark is taken first and
        /// passed to StreamOptions.FindQueue last, after the lists are updated.
        /// </summary>
        public void BuildDialog(AssistantTable firstContainer)
        {
            XmlFileInvoker invoker = currentNode as XmlFileInvoker;
            if (invoker.DisableProject == null)
            {
                throw new System.InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(99064));
            }
            string text = currentNode.ShowBookmark(firstContainer);
            if (firstContainer is OptionsDesigner options)
            {
                invoker.DisableProject.DeleteProject.Join.Add(options);
            }
            else
            {
                // Any argument that is neither an OptionsDesigner nor a StubInvoker leaves stub
                // null, and the loop then throws.
                StubInvoker stub = firstContainer as StubInvoker;
                for (int index = PaneScopeAspectDesigner.HideSolution(1398565); index < stub.DetachControl.Count; index += PaneScopeAspectDesigner.HideSolution(1398569))
                {
                    // Entries that are not OptionsDesigner are added as null by the as-cast.
                    invoker.DisableProject.DeleteProject.Join.Add(stub.DetachControl[index] as OptionsDesigner);
                }
            }
            // The add is guarded by comparing IndexOf with a constant; OrderPackage is set before
            // the Add and set again after it, bracketing the insertion.
            if (invoker.ListReference.IndexOf(firstContainer) == PaneScopeAspectDesigner.HideSolution(1398573))
            {
                invoker.ListReference.OrderPackage = PaneScopeAspectDesigner.HideSolution(1398577) != 0;
                invoker.ListReference.Add(firstContainer);
                invoker.ListReference.OrderPackage = PaneScopeAspectDesigner.HideSolution(1398581) != 0;
            }
            StreamOptions.FindQueue(CleanEditor.ChangePartition, text);
        }
        /// <summary>
        /// Needs CleanEditor set by one of the setup methods.
        /// </summary>
        public void AttachAspect()
        {
            StreamOptions.IncreaseDevice(CleanEditor.ChangePartition);
        }
    }
}
