/*
 * Translates WindowSettings calls into records for a PdfTileRenderer. A handler first tags the
 * shared record through CloneMenuItem with a RegistryTable member of its own, then sets a base
 * code in childAddress. Next it copies state from the OptionsInvoker it receives (the SortRegistry
 * transform, FindIcon, FreeActivator and others) along with its own payload. Finally it calls
 * RenderCommand with the record and the stored ResourceList. Fields a handler does not assign keep
 * whatever the previous handler left, until QuoteComponent swaps in a freshly constructed record.
 * DetachVector, AddAssembly and CopyMethod also write back into the OptionsInvoker, which changes
 * what later handlers read from it.
 */
using System;
using System.Windows.Forms;

using MivaFen.Graphics;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Turns each captured render step into a record and passes it to the PdfTileRenderer given at
    /// construction, tagged with the ResourceList given at construction. Each handler refills the
    /// single record held in sessionEnabled rather than allocating a new one, except
    /// QuoteComponent.
    /// </summary>
    class MemorySite : WindowSettings
    {
        /// <summary>
        /// Passed unchanged as the second argument of every RenderCommand call.
        /// </summary>
        private ResourceList lockMap;
        /// <summary>
        /// Receiver of every record built here. Nothing in this class reassigns it after
        /// construction.
        /// </summary>
        private PdfTileRenderer categorySet;

        internal MemorySite(PdfTileRenderer lineAvailable, ResourceList managerInitialized)
            : base()
        {
            categorySet = lineAvailable;
            lockMap = managerInitialized;

            // Gives the inherited record a FunctionEditor so SelectMenuItem and CopyMethod can
            // clear its arrays and write its fields. This needs sessionEnabled to exist once
            // base() has run.
            sessionEnabled.rootUri = new FunctionEditor();
        }

        /// <summary>
        /// Exposes the renderer given at construction. There is no setter, so outside code can read
        /// the target but not replace it.
        /// </summary>
        internal PdfTileRenderer ExtractStub
        {
            get
            {
                return categorySet;
            }
        }

        /// <summary>
        /// Copies nothing. It stamps the kind tag onto the inherited record and returns that same
        /// object, which callers assign back to sessionEnabled. Because it is virtual, a subclass
        /// can change which object every handler then fills.
        /// </summary>
        internal virtual DialogOptions CloneMenuItem(RegistryTable lineAvailable)
        {
            sessionEnabled.activeMessage = lineAvailable;

            return sessionEnabled;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DetachStore(OptionsInvoker lineAvailable)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.managerInitialized);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54161);

            sessionEnabled.lastPropStore = lineAvailable.IncreaseDockingPane;

            // Hands the invoker's SortRegistry to the record's existing childVariable instead of
            // replacing that object.
            sessionEnabled.childVariable.DetachVector(lineAvailable.SortRegistry);

            sessionEnabled.messageCollection = lineAvailable.PublishPane;
            sessionEnabled.activeManager = lineAvailable.FormatTeltanex;
            sessionEnabled.addressAvailable = lineAvailable.ProcessControl;
            sessionEnabled.lockMap = lineAvailable.CheckAddin;
            sessionEnabled.currentName = lineAvailable.FindIcon;
            sessionEnabled.categoryEnabled = lineAvailable.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PublishReference(OptionsInvoker lineAvailable)
        {
            // Fills the same fields from the same OptionsInvoker members as DetachStore. The two
            // differ only in the tag and the base code.
            sessionEnabled = CloneMenuItem(RegistryTable.activeMessage);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54169);

            sessionEnabled.lastPropStore = lineAvailable.IncreaseDockingPane;

            sessionEnabled.childVariable.DetachVector(lineAvailable.SortRegistry);

            sessionEnabled.messageCollection = lineAvailable.PublishPane;
            sessionEnabled.activeManager = lineAvailable.FormatTeltanex;
            sessionEnabled.addressAvailable = lineAvailable.ProcessControl;
            sessionEnabled.lockMap = lineAvailable.CheckAddin;
            sessionEnabled.currentName = lineAvailable.FindIcon;
            sessionEnabled.categoryEnabled = lineAvailable.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessMenu(OptionsInvoker lineAvailable)
        {
            // Refreshes only the transform and FindIcon. lastPropStore, messageCollection and the
            // other invoker-derived fields still hold what the previous handler stored.
            sessionEnabled = CloneMenuItem(RegistryTable.lastPropStore);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54177);

            sessionEnabled.childVariable.DetachVector(lineAvailable.SortRegistry);
            sessionEnabled.currentName = lineAvailable.FindIcon;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SelectMenuItem(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, bool activeMessage)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.childVariable);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54185);

            // ResolveImage fills the four box fields in place by ref, in the top, left, bottom,
            // right order that the Min/Max code below assumes.
            lineAvailable.ResolveImage(ref sessionEnabled.logHeader, ref sessionEnabled.sessionEnabled, ref sessionEnabled.dataHeader, ref sessionEnabled.categorySet);

            // The padding is ExtractSelection divided by a fixed value and is applied on all
            // sides: top and left decrease by it, bottom and right increase. For example, with a
            // padding of 1.5, a box 10, 20, 30, 40 becomes 8.5, 18.5, 31.5, 41.5 before it is
            // mapped.
            double enlarge = (managerInitialized.ExtractSelection / PaneManagerContextEditor.AttachDrive(54189));

            sessionEnabled.logHeader -= enlarge;
            sessionEnabled.sessionEnabled -= enlarge;
            sessionEnabled.dataHeader += enlarge;
            sessionEnabled.categorySet += enlarge;

            double mintop, minleft, maxbottom, maxright;

            // All four corners go through the transform, one CopyMethod call each.
            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.logHeader, sessionEnabled.sessionEnabled, out mintop, out minleft);
            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.dataHeader, sessionEnabled.categorySet, out maxbottom, out maxright);
            double othertop, otherleft, otherbottom, otherright;
            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.logHeader, sessionEnabled.categorySet, out othertop, out otherleft);
            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.dataHeader, sessionEnabled.sessionEnabled, out otherbottom, out otherright);

            // Taking the smallest and largest of the four mapped corners gives the axis-aligned
            // box around the transformed rectangle. The box stays ordered even if the mapping
            // flips an axis: if the first coordinate is negated, tops 10 and 30 become -10 and
            // -30, and Min picks -30 as the new top.
            sessionEnabled.logHeader = System.Math.Min(System.Math.Min(mintop, maxbottom), System.Math.Min(othertop, otherbottom));
            sessionEnabled.sessionEnabled = System.Math.Min(System.Math.Min(minleft, maxright), System.Math.Min(otherleft, otherright));
            sessionEnabled.dataHeader = System.Math.Max(System.Math.Max(mintop, maxbottom), System.Math.Max(othertop, otherbottom));
            sessionEnabled.categorySet = System.Math.Max(System.Math.Max(minleft, maxright), System.Math.Max(otherleft, otherright));

            // The serializer itself becomes the step's payload.
            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);

            // When the flag is set, the base code set earlier is replaced by a different SaveLine
            // value, not added to.
            if (activeMessage)
            {
                sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54197);
            }

            sessionEnabled.messageCollection = managerInitialized.PublishPane;
            sessionEnabled.activeManager = managerInitialized.FormatTeltanex;
            sessionEnabled.addressAvailable = managerInitialized.ProcessControl;
            sessionEnabled.lockMap = managerInitialized.CheckAddin;

            // Array.Clear zeroes elements in place, so rootUri keeps the same two array objects
            // while its other fields are refilled below.
            System.Array.Clear(sessionEnabled.rootUri.messageCollection, PaneManagerContextEditor.SaveLine(54201), sessionEnabled.rootUri.messageCollection.Length);
            System.Array.Clear(sessionEnabled.rootUri.activeManager, PaneManagerContextEditor.SaveLine(54205), sessionEnabled.rootUri.activeManager.Length);

            // rootUri mixes invoker values with fixed ones from PaneManagerContextEditor. Its
            // rootUri and childAddress members are bools, derived by comparing a SaveLine result
            // with zero.
            sessionEnabled.rootUri.managerInitialized = managerInitialized.SaveEmulator;
            sessionEnabled.rootUri.activeMessage = managerInitialized.AddMethod;
            sessionEnabled.rootUri.lastPropStore = managerInitialized.ExtractSelection;
            sessionEnabled.rootUri.childVariable = managerInitialized.SavePage;
            sessionEnabled.rootUri.addressAvailable = PaneManagerContextEditor.SaveLine(54209);
            sessionEnabled.rootUri.lockMap = PaneManagerContextEditor.SaveLine(54213);
            sessionEnabled.rootUri.rootUri = PaneManagerContextEditor.SaveLine(54217) != 0;
            sessionEnabled.rootUri.currentName = managerInitialized.PublishProcess;
            sessionEnabled.rootUri.categoryEnabled = managerInitialized.PublishBookmark;
            sessionEnabled.rootUri.childAddress = PaneManagerContextEditor.SaveLine(54221) != 0;
            sessionEnabled.rootUri.logHeader = PaneManagerContextEditor.SaveLine(54225);
            sessionEnabled.rootUri.sessionEnabled = PaneManagerContextEditor.AttachDrive(54229);

            sessionEnabled.currentName = managerInitialized.FindIcon;
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisableAssistant(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, MenuLoader activeMessage, bool lastPropStore)
        {
            // Uses the same corner mapping as SelectMenuItem but skips the padding step. Its
            // invoker fields come from DetachClient, LoadCommand, EditView and NavigateAssembly
            // instead of the PublishPane group.
            sessionEnabled = CloneMenuItem(RegistryTable.messageCollection);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54241);

            lineAvailable.ResolveImage(ref sessionEnabled.logHeader, ref sessionEnabled.sessionEnabled, ref sessionEnabled.dataHeader, ref sessionEnabled.categorySet);

            double mintop, minleft, maxbottom, maxright;

            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.logHeader, sessionEnabled.sessionEnabled, out mintop, out minleft);
            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.dataHeader, sessionEnabled.categorySet, out maxbottom, out maxright);
            double othertop, otherleft, otherbottom, otherright;
            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.logHeader, sessionEnabled.categorySet, out othertop, out otherleft);
            managerInitialized.SortRegistry.CopyMethod(sessionEnabled.dataHeader, sessionEnabled.sessionEnabled, out otherbottom, out otherright);

            sessionEnabled.logHeader = System.Math.Min(System.Math.Min(mintop, maxbottom), System.Math.Min(othertop, otherbottom));
            sessionEnabled.sessionEnabled = System.Math.Min(System.Math.Min(minleft, maxright), System.Math.Min(otherleft, otherright));
            sessionEnabled.dataHeader = System.Math.Max(System.Math.Max(mintop, maxbottom), System.Math.Max(othertop, otherbottom));
            sessionEnabled.categorySet = System.Math.Max(System.Math.Max(minleft, maxright), System.Math.Max(otherleft, otherright));

            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);

            sessionEnabled.messageCollection = managerInitialized.DetachClient;
            sessionEnabled.activeManager = managerInitialized.LoadCommand;
            sessionEnabled.addressAvailable = managerInitialized.EditView;
            sessionEnabled.lockMap = managerInitialized.NavigateAssembly;
            sessionEnabled.currentName = managerInitialized.FindIcon;
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54245);

            // The code is built up additively. An extra amount is added when lastPropStore is true
            // and another for MenuLoader.managerInitialized, so with both set the record carries
            // the sum of all three values.
            if (lastPropStore)
            {
                sessionEnabled.childAddress += (uint)PaneManagerContextEditor.SaveLine(54249);
            }

            // Checks the MenuLoader.managerInitialized case explicitly. Every other MenuLoader value leaves
            // childAddress at the base value.
            if (activeMessage == MenuLoader.managerInitialized)
            {
                sessionEnabled.childAddress += (uint)PaneManagerContextEditor.SaveLine(54257);
            }

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddAssembly(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, MenuLoader activeMessage, bool lastPropStore)
        {
            // Bumps the caller's AttachSymbol before anything else, so the change stays in the
            // OptionsInvoker after this call and is seen by whatever reads it next. CopyMethod
            // does the same with a different step.
            managerInitialized.AttachSymbol = managerInitialized.AttachSymbol + PaneManagerContextEditor.SaveLine(54261);

            sessionEnabled = CloneMenuItem(RegistryTable.addressAvailable);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54269);

            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);

            // lockMap and the four box fields are not assigned here, so they keep the previous
            // record's values.
            sessionEnabled.messageCollection = managerInitialized.DetachClient;
            sessionEnabled.activeManager = managerInitialized.LoadCommand;
            sessionEnabled.addressAvailable = managerInitialized.EditView;
            sessionEnabled.currentName = managerInitialized.FindIcon;
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54273);

            if (activeMessage == MenuLoader.managerInitialized)
            {
                sessionEnabled.childAddress += (uint)PaneManagerContextEditor.SaveLine(54281);
            }

            if (lastPropStore)
            {
                sessionEnabled.childAddress += (uint)PaneManagerContextEditor.SaveLine(54285);

                // OpenQueue is masked to a fixed width and shifted into a higher position of the
                // code. For example, if the masked value were 3 and the shift 4, the code would
                // grow by 48.
                uint start_mask = (uint)(managerInitialized.OpenQueue & PaneManagerContextEditor.SaveLine(54289));

                sessionEnabled.childAddress += (start_mask << PaneManagerContextEditor.SaveLine(54293));
            }

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CopyMethod(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized)
        {
            // Fills rootUri the same way SelectMenuItem does, but computes no box and assigns no
            // lockMap. Those fields keep the last handler's values.
            managerInitialized.AttachSymbol = managerInitialized.AttachSymbol + PaneManagerContextEditor.SaveLine(54297);

            sessionEnabled = CloneMenuItem(RegistryTable.lockMap);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54305);

            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);

            sessionEnabled.messageCollection = managerInitialized.PublishPane;
            sessionEnabled.activeManager = managerInitialized.FormatTeltanex;
            sessionEnabled.addressAvailable = managerInitialized.ProcessControl;

            System.Array.Clear(sessionEnabled.rootUri.messageCollection, PaneManagerContextEditor.SaveLine(54309), sessionEnabled.rootUri.messageCollection.Length);
            System.Array.Clear(sessionEnabled.rootUri.activeManager, PaneManagerContextEditor.SaveLine(54313), sessionEnabled.rootUri.activeManager.Length);

            sessionEnabled.rootUri.managerInitialized = managerInitialized.SaveEmulator;
            sessionEnabled.rootUri.activeMessage = managerInitialized.AddMethod;
            sessionEnabled.rootUri.lastPropStore = managerInitialized.ExtractSelection;
            sessionEnabled.rootUri.childVariable = managerInitialized.SavePage;
            sessionEnabled.rootUri.addressAvailable = PaneManagerContextEditor.SaveLine(54317);
            sessionEnabled.rootUri.lockMap = PaneManagerContextEditor.SaveLine(54321);
            sessionEnabled.rootUri.rootUri = PaneManagerContextEditor.SaveLine(54325) != 0;
            sessionEnabled.rootUri.currentName = managerInitialized.PublishProcess;
            sessionEnabled.rootUri.categoryEnabled = managerInitialized.PublishBookmark;
            sessionEnabled.rootUri.childAddress = PaneManagerContextEditor.SaveLine(54329) != 0;
            sessionEnabled.rootUri.logHeader = PaneManagerContextEditor.SaveLine(54333);
            sessionEnabled.rootUri.sessionEnabled = PaneManagerContextEditor.AttachDrive(54337);

            sessionEnabled.currentName = managerInitialized.FindIcon;
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisposeGroup(ActionDictionary lineAvailable, OptionsInvoker managerInitialized, bool activeMessage, bool lastPropStore)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.currentName);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54349);

            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);
            // lastPropStore picks which invoker value goes into addressAvailable: ProcessControl
            // when true, EditView when false. FreeView makes the same choice.
            sessionEnabled.addressAvailable = lastPropStore ? managerInitialized.ProcessControl : managerInitialized.EditView;

            sessionEnabled.currentName = managerInitialized.FindIcon;
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            // The extra amount is added to the base code set at the top, which is still in place
            // at this point.
            if (activeMessage)
            {
                sessionEnabled.childAddress += (uint)PaneManagerContextEditor.SaveLine(54353);
            }

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SaveAspect(ActivitySet lineAvailable, OptionsInvoker managerInitialized)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.categoryEnabled);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54361);

            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);
            sessionEnabled.addressAvailable = managerInitialized.EditView;

            sessionEnabled.currentName = managerInitialized.FindIcon;
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            // Uses bitwise OR rather than addition. Bits the base code already has stay unchanged,
            // whereas += would carry into higher bits.
            sessionEnabled.childAddress |= (uint)PaneManagerContextEditor.SaveLine(54365);

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OrderComponent(ActivitySet lineAvailable, OptionsInvoker managerInitialized)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.childAddress);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54373);

            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);

            sessionEnabled.messageCollection = managerInitialized.DetachClient;
            sessionEnabled.activeManager = managerInitialized.LoadCommand;
            sessionEnabled.addressAvailable = managerInitialized.EditView;
            sessionEnabled.lockMap = managerInitialized.NavigateAssembly;
            sessionEnabled.currentName = managerInitialized.FindIcon;
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExitToolbar(ResourceEditor lineAvailable, OptionsInvoker managerInitialized)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.logHeader);

            // Refreshes only the transform and categoryEnabled. currentName, addressAvailable and
            // the invoker arrays are carried over from the previous record.
            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54381);

            sessionEnabled.lastPropStore = lineAvailable;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);
            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EditBuilder(ResourceEditor lineAvailable)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.sessionEnabled);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54389);

            sessionEnabled.lastPropStore = lineAvailable;

            // No OptionsInvoker is passed here, so instead of loading a transform the record gets
            // a fresh ActionEventArgs.
            sessionEnabled.childVariable = new ActionEventArgs();

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FreeView(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, ActionEventArgs activeMessage, bool lastPropStore)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.dataHeader);
            // The payload is a new object[] on each call, holding the serializer and, chosen by
            // lastPropStore, CheckAddin or NavigateAssembly at SaveLine indices. Later handlers
            // replace the record's reference to it but never write into this array.
            object[] viewArgs = new object[PaneManagerContextEditor.SaveLine(54397)];

            viewArgs[PaneManagerContextEditor.SaveLine(54401)] = lineAvailable;
            viewArgs[PaneManagerContextEditor.SaveLine(54405)] = lastPropStore ? managerInitialized.CheckAddin : managerInitialized.NavigateAssembly;
            sessionEnabled.lastPropStore = viewArgs;

            sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);

            // The flag selects between two base codes directly, so no separate addition follows.
            sessionEnabled.childAddress = (uint)(lastPropStore ? PaneManagerContextEditor.SaveLine(54413) : PaneManagerContextEditor.SaveLine(54409));
            sessionEnabled.addressAvailable = lastPropStore ? managerInitialized.ProcessControl : managerInitialized.EditView;

            sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveGroup(double[] lineAvailable, OptionsInvoker managerInitialized)
        {
            // Without a FreeActivator nothing is recorded or sent, and sessionEnabled keeps the
            // previous record untouched. After DetachVector nulls FreeActivator on an invoker,
            // this handler and ShowConnection stay silent for that invoker until the field is set
            // again.
            if (managerInitialized.FreeActivator != null)
            {
                sessionEnabled = CloneMenuItem(RegistryTable.categorySet);

                sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54421);

                object[] groupArgs = new object[PaneManagerContextEditor.SaveLine(54425)];

                groupArgs[PaneManagerContextEditor.SaveLine(54429)] = managerInitialized.FreeActivator;
                groupArgs[PaneManagerContextEditor.SaveLine(54433)] = lineAvailable;
                sessionEnabled.lastPropStore = groupArgs;

                sessionEnabled.categoryEnabled = managerInitialized.FreeActivator;

                sessionEnabled.childVariable.DetachVector(managerInitialized.SortRegistry);

                categorySet.RenderCommand(sessionEnabled, lockMap);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ShowConnection(OptionsInvoker lineAvailable)
        {
            // Same guard as RemoveGroup.
            if (lineAvailable.FreeActivator != null)
            {
                sessionEnabled = CloneMenuItem(RegistryTable.nextWrapper);

                sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54441);

                sessionEnabled.lastPropStore = lineAvailable.FreeActivator;
                sessionEnabled.categoryEnabled = lineAvailable.FreeActivator;

                sessionEnabled.childVariable.DetachVector(lineAvailable.SortRegistry);

                categorySet.RenderCommand(sessionEnabled, lockMap);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SelectProcess(OptionsInvoker lineAvailable)
        {
            // Unlike ShowConnection, this handler has no null check, so a null FreeActivator is
            // sent as both the payload and categoryEnabled.
            sessionEnabled = CloneMenuItem(RegistryTable.managerEnabled);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54449);

            sessionEnabled.lastPropStore = lineAvailable.FreeActivator;
            sessionEnabled.categoryEnabled = lineAvailable.FreeActivator;

            sessionEnabled.childVariable.DetachVector(lineAvailable.SortRegistry);

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DetachVector(double[] lineAvailable, double[] managerInitialized, OptionsInvoker activeMessage, TextFileService lastPropStore)
        {
            sessionEnabled = CloneMenuItem(RegistryTable.sessionDisposed);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54457);

            // Packs the text service and both arrays into one new object[], so the renderer
            // receives all three as a single payload.
            object[] vectorArgs = new object[PaneManagerContextEditor.SaveLine(54461)];

            vectorArgs[PaneManagerContextEditor.SaveLine(54465)] = lastPropStore;
            vectorArgs[PaneManagerContextEditor.SaveLine(54469)] = managerInitialized;
            vectorArgs[PaneManagerContextEditor.SaveLine(54473)] = lineAvailable;
            sessionEnabled.lastPropStore = vectorArgs;

            sessionEnabled.childVariable.DetachVector(activeMessage.SortRegistry);
            // The invoker's EditView, FindIcon and FreeActivator are copied into the record before
            // the lines below reset them. Swapping the order would record the reset values
            // instead. ProcessControl is reset too but is not copied.
            sessionEnabled.addressAvailable = activeMessage.EditView;

            sessionEnabled.currentName = activeMessage.FindIcon;
            sessionEnabled.categoryEnabled = activeMessage.FreeActivator;

            // Resets the invoker's state to fixed values from PaneManagerContextEditor. The record
            // already holds the old values when RenderCommand runs.
            activeMessage.EditView = PaneManagerContextEditor.AttachDrive(54477);
            activeMessage.ProcessControl = PaneManagerContextEditor.AttachDrive(54485);
            activeMessage.FindIcon = (PdfBlendMode)PaneManagerContextEditor.SaveLine(54493);
            activeMessage.FreeActivator = null;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildBitmap(OptionsInvoker lineAvailable, TextFileService managerInitialized)
        {
            // Like EditBuilder, this starts a fresh ActionEventArgs instead of loading the
            // invoker's transform. It still takes EditView, FindIcon and FreeActivator from the
            // invoker.
            sessionEnabled = CloneMenuItem(RegistryTable.firstPath);

            sessionEnabled.childAddress = (uint)PaneManagerContextEditor.SaveLine(54501);

            sessionEnabled.lastPropStore = managerInitialized;

            sessionEnabled.childVariable = new ActionEventArgs();

            sessionEnabled.addressAvailable = lineAvailable.EditView;

            sessionEnabled.currentName = lineAvailable.FindIcon;
            sessionEnabled.categoryEnabled = lineAvailable.FreeActivator;

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void QuoteComponent()
        {
            // Replaces the shared record with a new one instead of refilling it, so a receiver
            // holding the previous object keeps its contents. The new record has only the tag,
            // code and box set, with everything else null or zero. Later handlers then fill this
            // new object.
            sessionEnabled = new DialogOptions(RegistryTable.lineHeader);

            categorySet.RenderCommand(sessionEnabled, lockMap);
        }
    }
}
