/*
 * Emits drawing output into childVariable.RemoveImage through static SelectionLayout calls. Many
 * public methods resolve a DockingPaneStack and/or a FormFactory through JoinEmulator.SelectMenu,
 * emit their numbers, and finish with BuildBitmap, ShowConnection or SelectProcess depending on
 * which of the two are present. Overload families only insert nulls or looked-up defaults before
 * reaching one core method each. JoinEmulator is the top of a DatabaseProvider stack whose Push
 * and Pop pair with SelectionLayout.DisableAssistant and AddAssembly. Calls through
 * IncreaseDockingPane or NavigateAssembly are followed by CheckAddin or FreeActivator.
 * SelectProcess lays out TextFileLoader rows through DetachVector, BuildBitmap and ViewVector.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public partial class NetworkSet
    {
        /// <summary>
        /// Allocated in the constructor with a looked-up length and returned by reference through
        /// DisposeMethod, so a caller that writes into the returned array changes this instance's
        /// buffer.
        /// </summary>
        byte[] lineAvailable;
        /// <summary>
        /// Same arrangement as lineAvailable, with its own looked-up length, returned by reference
        /// through ExitAssistant.
        /// </summary>
        byte[] managerInitialized;

        /// <summary>
        /// Shared id counter. Both NavigateAssembly overloads hand out its current value and then
        /// advance it by a looked-up step. EditSymbol reads or overwrites it, so a value set there
        /// becomes the next id handed out, and setting it back to an id already used lets that id
        /// be issued again.
        /// </summary>
        protected int activeMessage;
        /// <summary>
        /// The TextFileStack given to the constructor. It turns objects into names through
        /// SaveDevice, FormatTeltanex and IncreaseDockingPane, and it is the third argument of
        /// every JoinEmulator.SelectMenu call in this class. When it is also a PaneInvoker,
        /// ViewVector and NavigateAssembly attach regions and streams to it.
        /// </summary>
        protected TextFileStack lastPropStore;
        /// <summary>
        /// Holds RemoveImage, the target of every SelectionLayout call in this class. The field is
        /// read afresh on each call, so replacing the WindowType through ReduceDialog redirects all
        /// later output to the new object.
        /// </summary>
        protected WindowType childVariable;
        /// <summary>
        /// Stack of DatabaseProvider states. Its top entry, read through JoinEmulator, performs
        /// every SelectMenu call. The constructor seeds it with one entry and EditConfig resets it
        /// to one, so Peek has something to return after either.
        /// </summary>
        protected Stack<DatabaseProvider> messageCollection;

        /// <summary>
        /// Seeds the state stack with one DatabaseProvider built from lookups, sets the starting
        /// id, and creates the WindowType with a fresh DirectoryContext so that RemoveImage is
        /// non-null before the first drawing call. The TextFileStack is stored as given, without a
        /// null check.
        /// </summary>
        internal NetworkSet(TextFileStack lineAvailable)
        {
            lastPropStore = lineAvailable;
            messageCollection = new Stack<DatabaseProvider>();
            DatabaseProvider item = new DatabaseProvider();
            item.PublishBookmark = PaneManagerContextEditor.AttachDrive(1397054);
            item.PublishProcess = null;
            item.AddMethod = (FunctionSettings)PaneManagerContextEditor.SaveLine(1397062);
            item.SaveEmulator = (DomainCollection)PaneManagerContextEditor.SaveLine(1397066);
            // Starting value of the id counter that NavigateAssembly draws from.
            activeMessage = PaneManagerContextEditor.SaveLine(1397070);
            messageCollection.Push(item);

            // Every drawing method dereferences childVariable.RemoveImage without a null check, so
            // both objects must exist before any of them runs.
            childVariable = new WindowType();
            childVariable.RemoveImage = new DirectoryContext();
            childVariable.HasMask = PaneManagerContextEditor.SaveLine(1397074) != 0;

            this.lineAvailable = new byte[PaneManagerContextEditor.SaveLine(1397078)];
            managerInitialized = new byte[PaneManagerContextEditor.SaveLine(1397082)];
        }

        internal byte[] DisposeMethod { get { return lineAvailable; } }
        internal byte[] ExitAssistant { get { return managerInitialized; } }

        /// <summary>
        /// Read/write access to the id counter that both NavigateAssembly overloads consume.
        /// </summary>
        internal int EditSymbol
        {
            get { return activeMessage; }
            set { activeMessage = value; }
        }

        internal TextFileStack AttachNetwork { get { return lastPropStore; } }

        /// <summary>
        /// The setter swaps the whole WindowType. Later output then goes to the new object's
        /// RemoveImage, which the drawing methods expect to be non-null.
        /// </summary>
        internal WindowType ReduceDialog { get { return childVariable; } set { childVariable = value; } }

        /// <summary>
        /// Peek on the state stack. Stack&lt;T&gt;.Peek throws InvalidOperationException on an
        /// empty stack, which is why EditConfig pushes a fresh entry right after clearing.
        /// </summary>
        internal DatabaseProvider JoinEmulator { get { return messageCollection.Peek(); } }

        /// <summary>
        /// Prepares the instance for reuse. It clears the queryHandle entry that RemoveProcess
        /// sets, resets RemoveImage in place or creates one if it had been set to null, and leaves
        /// the state stack with exactly one entry. That entry is default-constructed, without the
        /// member values the constructor assigns to its first entry.
        /// </summary>
        internal virtual void EditConfig()
        {
            childVariable[SelectionLoader.queryHandle] = null;

            if (childVariable.RemoveImage != null)
            {
                // Keeps the same DirectoryContext object and sets its length from a lookup, so
                // references to it stay valid; a new one is created only when the reference is
                // null.
                childVariable.RemoveImage.SetLength(PaneManagerContextEditor.SaveLine(1394454));
            }
            else
            {
                childVariable.RemoveImage = new DirectoryContext();
            }

            // Clear followed by Push keeps the stack non-empty. Without the Push, JoinEmulator's
            // Peek would throw on the next drawing call.
            messageCollection.Clear();
            messageCollection.Push(new DatabaseProvider());
        }

        /// <summary>
        /// Draws only when a DockingPaneStack is given; with null the call does nothing. It selects
        /// the source through the current state, emits the four numbers through
        /// SelectionLayout.ResolveImage, then finishes with ShowConnection. There is no FormFactory
        /// variant in this family.
        /// </summary>
        public void CopyLine(DockingPaneStack lineAvailable, double managerInitialized, double activeMessage,
            double lastPropStore, double childVariable)
        {
            if (lineAvailable != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);

                SelectionLayout.ResolveImage(this.childVariable.RemoveImage, managerInitialized, activeMessage, lastPropStore, childVariable);
                SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
            }
        }

        /// <summary>
        /// Unpacks two ActionLists as (SaveLine, RebuildAddin) pairs into the four-number overload.
        /// Both are read before the source check, so neither may be null even when lineAvailable is
        /// null.
        /// </summary>
        public void CopyLine(DockingPaneStack lineAvailable, ActionList managerInitialized, ActionList activeMessage)
        {
            CopyLine(lineAvailable, managerInitialized.SaveLine, managerInitialized.RebuildAddin, activeMessage.SaveLine, activeMessage.RebuildAddin);
        }

        /// <summary>
        /// ReplaceTextFile family. Single-source forms pass null for the other source, and forms
        /// lacking the last number add a looked-up default, so every call ends in the
        /// seven-argument core. Each single-source form that defaults the last number uses its own
        /// lookup.
        /// </summary>
        public void ReplaceTextFile(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable)
        {
            ReplaceTextFile(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1394458));
        }

        public void ReplaceTextFile(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            ReplaceTextFile(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
        }

        public void ReplaceTextFile(FormFactory lineAvailable, double managerInitialized,
           double activeMessage, double lastPropStore, double childVariable)
        {
            ReplaceTextFile(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1394466));
        }

        public void ReplaceTextFile(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            ReplaceTextFile(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
        }

        public void ReplaceTextFile(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            ReplaceTextFile(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, PaneManagerContextEditor.AttachDrive(1394474));
        }

        /// <summary>
        /// Draws when at least one source is given. SelectMenu runs for both sources, even when one
        /// is null. The five numbers go to SelectionLayout.SelectIcon. The finish is BuildBitmap
        /// with both sources, ShowConnection with only the DockingPaneStack, and SelectProcess with
        /// only the FormFactory. HidePartition, PublishReference, ProcessMenu, SelectMenuItem,
        /// AddAssembly and the middle case of DisableAssistant follow this same select, emit,
        /// finish sequence with a different emitting call.
        /// </summary>
        public void ReplaceTextFile(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                SelectionLayout.SelectIcon(this.childVariable.RemoveImage, activeMessage, lastPropStore, childVariable, messageCollection, activeManager);

                // The outer check has already ruled out both sources being null, so the inner else
                // covers exactly one source being present.
                if (lineAvailable != null && managerInitialized != null)
                {
                    SelectionLayout.BuildBitmap(this.childVariable.RemoveImage);
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.SelectProcess(this.childVariable.RemoveImage);
                    }
                }
            }
        }

        /// <summary>
        /// HidePartition family, built the same way as ReplaceTextFile. Missing sources become null
        /// and a missing last number becomes a looked-up default, reaching the nine-argument core.
        /// </summary>
        public void HidePartition(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            HidePartition(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394490));
        }

        public void HidePartition(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            HidePartition(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void HidePartition(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            HidePartition(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394498));
        }

        public void HidePartition(FormFactory lineAvailable, double managerInitialized,
           double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            HidePartition(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void HidePartition(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            HidePartition(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, PaneManagerContextEditor.AttachDrive(1394506));
        }

        /// <summary>
        /// Same sequence as the ReplaceTextFile core, with the seven numbers emitted unchanged
        /// through SelectionLayout.ExtractStub.
        /// </summary>
        public void HidePartition(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, 
            double lockMap)
        {
            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                SelectionLayout.ExtractStub(this.childVariable.RemoveImage, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap);

                if (lineAvailable != null && managerInitialized != null)
                {
                    SelectionLayout.BuildBitmap(this.childVariable.RemoveImage);
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.SelectProcess(this.childVariable.RemoveImage);
                    }
                }
            }
        }

        /// <summary>
        /// DetachStore family, taking a ClientInvoker such as the ones SaveAspect builds. The
        /// FormFactory-only two-argument form reaches the three-argument form with a null
        /// DockingPaneStack, and that form supplies a looked-up default MenuLoader.
        /// </summary>
        public void DetachStore(DockingPaneStack lineAvailable, ClientInvoker managerInitialized)
        {
            DetachStore(lineAvailable, null, managerInitialized);
        }

        public void DetachStore(FormFactory lineAvailable, ClientInvoker managerInitialized)
        {
            DetachStore(null, lineAvailable, managerInitialized);
        }

        public void DetachStore(FormFactory lineAvailable, ClientInvoker managerInitialized, MenuLoader activeMessage)
        {
            DetachStore(null, lineAvailable, managerInitialized, activeMessage);
        }

        public void DetachStore(DockingPaneStack lineAvailable, FormFactory managerInitialized, ClientInvoker activeMessage)
        {
            DetachStore(lineAvailable, managerInitialized, activeMessage, (MenuLoader)PaneManagerContextEditor.SaveLine(1394522));
        }

        /// <summary>
        /// The ClientInvoker is validated first, so a null invoker throws even when both sources
        /// are null. Otherwise the invoker's RemoveProcess content is written into RemoveImage
        /// after both selections. The finish depends on the sources: with both, BuildBitmap or
        /// CloneMenuItem according to a MenuLoader comparison; with only the DockingPaneStack,
        /// ShowConnection whatever the MenuLoader; with only the FormFactory, SelectProcess or
        /// DetachVector according to a second comparison.
        /// </summary>
        public void DetachStore(DockingPaneStack lineAvailable, FormFactory managerInitialized, ClientInvoker activeMessage, MenuLoader lastPropStore)
        {
            if (activeMessage == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(33380), IconConverterContextEditor.NavigateXmlFile(97753));
            }

            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                activeMessage.RemoveProcess.WriteTo(childVariable.RemoveImage);

                if (lineAvailable != null && managerInitialized != null)
                {
                    if (lastPropStore == (MenuLoader)PaneManagerContextEditor.SaveLine(1394534))
                    {
                        SelectionLayout.BuildBitmap(childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.CloneMenuItem(childVariable.RemoveImage);
                    }
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(childVariable.RemoveImage);
                    }
                    else
                    {
                        if (lastPropStore == (MenuLoader)PaneManagerContextEditor.SaveLine(1394538))
                        {
                            SelectionLayout.SelectProcess(childVariable.RemoveImage);
                        }
                        else
                        {
                            SelectionLayout.DetachVector(childVariable.RemoveImage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PublishReference family, built on the same overload pattern as ReplaceTextFile; its core
        /// emits the five numbers through SelectionLayout.LoadCommand.
        /// </summary>
        public void PublishReference(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable)
        {
            PublishReference(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1394542));
        }

        public void PublishReference(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            PublishReference(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
        }

        public void PublishReference(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable)
        {
            PublishReference(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1394550));
        }

        public void PublishReference(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            PublishReference(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
        }

        public void PublishReference(DockingPaneStack lineAvailable, FormFactory managerInitialized, 
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            PublishReference(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, PaneManagerContextEditor.AttachDrive(1394558));
        }

        public void PublishReference(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                SelectionLayout.LoadCommand(this.childVariable.RemoveImage, activeMessage, lastPropStore, childVariable, messageCollection, activeManager);

                if (lineAvailable != null && managerInitialized != null)
                {
                    SelectionLayout.BuildBitmap(this.childVariable.RemoveImage);
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.SelectProcess(this.childVariable.RemoveImage);
                    }
                }
            }
        }

        /// <summary>
        /// ProcessMenu family. Its core emits seven numbers through
        /// SelectionLayout.IncreaseDockingPane together with a looked-up integer and flag.
        /// SelectMenuItem and AddAssembly make the same call with their own looked-up pair, which
        /// is the only thing that differs between the three cores.
        /// </summary>
        public void ProcessMenu(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            ProcessMenu(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394574));
        }

        public void ProcessMenu(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            ProcessMenu(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void ProcessMenu(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            ProcessMenu(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394582));
        }

        public void ProcessMenu(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            ProcessMenu(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void ProcessMenu(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            ProcessMenu(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, PaneManagerContextEditor.AttachDrive(1394590));
        }

        /// <summary>
        /// SaveAspect calls this family once per sample point through the DockingPaneStack
        /// six-number form.
        /// </summary>
        public void ProcessMenu(DockingPaneStack lineAvailable, FormFactory managerInitialized, double activeMessage, 
            double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, double lockMap)
        {
            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                SelectionLayout.IncreaseDockingPane(this.childVariable.RemoveImage, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap, PaneManagerContextEditor.SaveLine(1394602), PaneManagerContextEditor.SaveLine(1394606) != 0);

                if (lineAvailable != null && managerInitialized != null)
                {
                    SelectionLayout.BuildBitmap(this.childVariable.RemoveImage);
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.SelectProcess(this.childVariable.RemoveImage);
                    }
                }
            }
        }

        /// <summary>
        /// The single-source seven-number forms first append the default and land on the
        /// single-source eight-number forms, which then insert the null source, so these reach the
        /// core in two hops.
        /// </summary>
        public void SelectMenuItem(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            SelectMenuItem(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394614));
        }

        public void SelectMenuItem(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            SelectMenuItem(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void SelectMenuItem(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            SelectMenuItem(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394622));
        }

        public void SelectMenuItem(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            SelectMenuItem(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void SelectMenuItem(DockingPaneStack lineAvailable, FormFactory managerInitialized, double activeMessage,
            double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            SelectMenuItem(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, PaneManagerContextEditor.AttachDrive(1394630));
        }

        /// <summary>
        /// Same as the ProcessMenu core apart from the integer and flag read for the
        /// IncreaseDockingPane call.
        /// </summary>
        public void SelectMenuItem(DockingPaneStack lineAvailable, FormFactory managerInitialized, double activeMessage,
            double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, double lockMap)
        {
            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                SelectionLayout.IncreaseDockingPane(this.childVariable.RemoveImage, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap, PaneManagerContextEditor.SaveLine(1394642), PaneManagerContextEditor.SaveLine(1394646) != 0);

                if (lineAvailable != null && managerInitialized != null)
                {
                    SelectionLayout.BuildBitmap(this.childVariable.RemoveImage);
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.SelectProcess(this.childVariable.RemoveImage);
                    }
                }
            }
        }

        /// <summary>
        /// DisableAssistant family, using the same two-hop pattern as SelectMenuItem: the default
        /// is appended first, then the null source is inserted.
        /// </summary>
        public void DisableAssistant(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            DisableAssistant(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, PaneManagerContextEditor.AttachDrive(1394654));
        }

        public void DisableAssistant(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable,
            double lockMap)
        {
            DisableAssistant(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap);
        }

        public void DisableAssistant(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            DisableAssistant(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, PaneManagerContextEditor.AttachDrive(1394662));
        }

        public void DisableAssistant(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, 
            double lockMap)
        {
            DisableAssistant(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap);
        }

        public void DisableAssistant(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, 
            double lockMap)
        {
            DisableAssistant(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap, PaneManagerContextEditor.AttachDrive(1394670));
        }

        /// <summary>
        /// Chooses among three outputs by lockMap. At or below a looked-up floor it delegates to
        /// ProcessMenu. At or above messageCollection divided by a looked-up divisor it delegates
        /// to SelectMenuItem. Otherwise it emits two IncreaseDockingPane passes. Both delegates
        /// drop lockMap, take rootUri as their last number and run their own source check, so these
        /// early returns may come before this method's check.
        /// </summary>
        public void DisableAssistant(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, 
            double lockMap, double rootUri)
        {
            if (lockMap <= PaneManagerContextEditor.AttachDrive(1394678))
            {
                ProcessMenu(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, rootUri);
                return;
            }

            if (lockMap >= messageCollection / PaneManagerContextEditor.AttachDrive(1394690))
            {
                SelectMenuItem(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, rootUri);
                return;
            }

            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                SelectionLayout.IncreaseDockingPane(this.childVariable.RemoveImage, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, rootUri, PaneManagerContextEditor.SaveLine(1394706), PaneManagerContextEditor.SaveLine(1394710) != 0);
                // The second pass adds lockMap to the first two numbers, reduces the third and
                // fourth by looked-up multiples of lockMap, starts where the first pass's range
                // ends and covers the same span negated. Example: activeMessage 10, lastPropStore
                // 20, lockMap 5, activeManager 30 and addressAvailable 90 give 15 and 25, a start
                // of 120 and a span of -90.
                SelectionLayout.IncreaseDockingPane(this.childVariable.RemoveImage, activeMessage + lockMap, lastPropStore + lockMap, childVariable - PaneManagerContextEditor.AttachDrive(1394714) * lockMap, messageCollection - PaneManagerContextEditor.AttachDrive(1394722) * lockMap, activeManager + addressAvailable, -addressAvailable, rootUri, PaneManagerContextEditor.SaveLine(1394730), PaneManagerContextEditor.SaveLine(1394734) != 0);

                if (lineAvailable != null && managerInitialized != null)
                {
                    SelectionLayout.BuildBitmap(this.childVariable.RemoveImage);
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.SelectProcess(this.childVariable.RemoveImage);
                    }
                }
            }
        }

        /// <summary>
        /// AddAssembly family, using the same two-hop pattern as SelectMenuItem before reaching the
        /// nine-argument core.
        /// </summary>
        public void AddAssembly(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            AddAssembly(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394742));
        }

        public void AddAssembly(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            AddAssembly(lineAvailable, null, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void AddAssembly(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            AddAssembly(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, PaneManagerContextEditor.AttachDrive(1394750));
        }

        public void AddAssembly(FormFactory lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            AddAssembly(null, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable);
        }

        public void AddAssembly(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable)
        {
            AddAssembly(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, PaneManagerContextEditor.AttachDrive(1394758));
        }

        /// <summary>
        /// Same as the ProcessMenu core apart from the integer and flag read for the
        /// IncreaseDockingPane call.
        /// </summary>
        public void AddAssembly(DockingPaneStack lineAvailable, FormFactory managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, 
            double lockMap)
        {
            if (lineAvailable != null || managerInitialized != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                SelectionLayout.IncreaseDockingPane(this.childVariable.RemoveImage, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap, PaneManagerContextEditor.SaveLine(1394770), PaneManagerContextEditor.SaveLine(1394774) != 0);

                if (lineAvailable != null && managerInitialized != null)
                {
                    SelectionLayout.BuildBitmap(this.childVariable.RemoveImage);
                }
                else
                {
                    if (lineAvailable != null)
                    {
                        SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
                    }
                    else
                    {
                        SelectionLayout.SelectProcess(this.childVariable.RemoveImage);
                    }
                }
            }
        }

        /// <summary>
        /// Brings a value into the range set by two looked-up bounds by stepping. It subtracts a
        /// looked-up step while the value is at or above the upper bound, then adds another while
        /// it is below the lower bound. It loops once per step of distance, so far-out inputs take
        /// proportionally more iterations. NaN comes back unchanged because both comparisons are
        /// false. SaveAspect applies it to converted DisposeGroup angles.
        /// </summary>
        private static double CopyMethod(double lineAvailable)
        {
            while (lineAvailable >= PaneManagerContextEditor.AttachDrive(1394790))
            {
                lineAvailable -= PaneManagerContextEditor.AttachDrive(1394782);
            }

            while (lineAvailable < PaneManagerContextEditor.AttachDrive(1394810))
            {
                lineAvailable += PaneManagerContextEditor.AttachDrive(1394802);
            }

            return lineAvailable;
        }

        /// <summary>
        /// Sample point produced by SaveAspect. The constructor sets the two coordinates,
        /// lineAvailable and managerInitialized. lastPropStore is later filled from the segment
        /// leaving the point and activeMessage from the segment arriving at it, and a later pass
        /// replaces activeMessage with lastPropStore minus activeMessage.
        /// </summary>
        class PathConverter
        {
            public double lineAvailable, managerInitialized, activeMessage, lastPropStore;
            public PathConverter(double lineAvailable, double managerInitialized)
            {
                this.lineAvailable = lineAvailable;
                this.managerInitialized = managerInitialized;
            }
        }


        /// <summary>
        /// Returns two angles in radians for a pair of points and the value activeMessage. The
        /// direction comes from Math.Atan2 of the point difference and the second term from
        /// Math.Acos. The first slot holds direction minus the Acos term; the second holds a
        /// looked-up offset plus direction plus the Acos term. The Acos argument, distance times a
        /// looked-up factor over activeMessage, is clamped to two looked-up bounds first, since
        /// Math.Acos returns NaN outside [-1, 1].
        /// </summary>
        private static double[] DisposeGroup(PathConverter lineAvailable, PathConverter managerInitialized, double activeMessage)
        {
            double activeManager = managerInitialized.lineAvailable - lineAvailable.lineAvailable;
            double addressAvailable = managerInitialized.managerInitialized - lineAvailable.managerInitialized;
            // Straight-line distance. For identical points it is 0, and Math.Atan2(0, 0) returns
            // 0, so the direction term is then 0 as well.
            double lockMap = Math.Sqrt(activeManager * activeManager + addressAvailable * addressAvailable);

            // A zero activeMessage makes this an infinity, which one of the two clamps replaces.
            // When the distance is also zero the result is NaN, which both comparisons let through
            // to Math.Acos.
            double rootUri = PaneManagerContextEditor.AttachDrive(1394818) * lockMap / activeMessage;
            if (rootUri < PaneManagerContextEditor.AttachDrive(1394826)) rootUri = PaneManagerContextEditor.AttachDrive(1394834);
            if (rootUri > PaneManagerContextEditor.AttachDrive(1394842)) rootUri = PaneManagerContextEditor.AttachDrive(1394850);

            double detachEmulator = Math.Atan2(addressAvailable, activeManager);
            double detachAccount = Math.Acos(rootUri);

            double[] removeMemory = new double[PaneManagerContextEditor.SaveLine(1394858)];

            removeMemory[PaneManagerContextEditor.SaveLine(1394862)] = detachEmulator - detachAccount;
            removeMemory[PaneManagerContextEditor.SaveLine(1394866)] = PaneManagerContextEditor.AttachDrive(1394870) + detachEmulator + detachAccount;

            return removeMemory;
        }

        /// <summary>
        /// Resamples a polyline of ActionList points into PathConverter samples and derives two
        /// per-sample values from neighbouring pairs with DisposeGroup and CopyMethod. It then
        /// emits one shape per sample, either through ClientInvoker paths handed to DetachStore or,
        /// for a DockingPaneStack when childVariable reaches a bound, through separate ProcessMenu
        /// calls. With messageCollection true, each segment is divided into whole equal steps
        /// instead of fixed spacing.
        /// </summary>
        public void SaveAspect(DockingPaneStack lineAvailable, FormFactory managerInitialized, ActionList[] activeMessage, 
            double lastPropStore, double childVariable, bool messageCollection)
        {
            if (lineAvailable != null || managerInitialized != null)
            {
                // childVariable is clamped between looked-up bounds before use. It is later
                // subtracted from every sample's arrival value and chooses between the two
                // DockingPaneStack output styles.
                if (childVariable < PaneManagerContextEditor.AttachDrive(1394882))
                {
                    childVariable = PaneManagerContextEditor.AttachDrive(1394890);
                }

                if (childVariable > PaneManagerContextEditor.AttachDrive(1394898))
                {
                    childVariable = PaneManagerContextEditor.AttachDrive(1394906);
                }

                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);

                List<PathConverter> emulator = new List<PathConverter>();
                // Base sample spacing: lastPropStore scaled by three looked-up factors.
                double memory = PaneManagerContextEditor.AttachDrive(1394914) * lastPropStore * PaneManagerContextEditor.AttachDrive(1394922) / PaneManagerContextEditor.AttachDrive(1394930);
                // The first segment starts from the element at a looked-up offset from the end of
                // the array. The array must be long enough for that index, or
                // IndexOutOfRangeException is thrown.
                ActionList emulatorAvailable = activeMessage[activeMessage.Length - PaneManagerContextEditor.SaveLine(1394938)];

                for (int i = PaneManagerContextEditor.SaveLine(1394942); i < activeMessage.Length; i += PaneManagerContextEditor.SaveLine(1394978))
                {
                    ActionList emulatorInterval = activeMessage[i];
                    // Segment vector and length. The division below normalises the direction, and
                    // a zero-length segment turns both components into NaN through 0/0.
                    double detachAccount = emulatorInterval.SaveLine - emulatorAvailable.SaveLine;
                    double detachImage = emulatorInterval.RebuildAddin - emulatorAvailable.RebuildAddin;
                    double managerConfig = Math.Sqrt(detachAccount * detachAccount + detachImage * detachImage);
                    detachAccount /= managerConfig;
                    detachImage /= managerConfig;
                    double verifyToken = memory;
                    // Adjusts the spacing so the segment divides into whole equal steps. The count
                    // is (int)(length / spacing + a looked-up term), raised to a looked-up
                    // minimum, and the spacing becomes length / count. For length 100 and base
                    // spacing 30 the quotient is 3.33 before the added term; a resulting count of
                    // 3 gives a spacing of 33.33.
                    if (messageCollection)
                    {
                        int signSettings = (int)(managerConfig / memory + PaneManagerContextEditor.AttachDrive(1394946));
                        if (signSettings < PaneManagerContextEditor.SaveLine(1394954)) signSettings = PaneManagerContextEditor.SaveLine(1394958);
                        verifyToken = managerConfig / signSettings;
                    }
                    // Samples are placed from a looked-up start and stop once the position plus a
                    // looked-up multiple of the spacing would reach the segment length. Each
                    // sample is the segment start plus position times the unit direction.
                    for (double dockingPane = PaneManagerContextEditor.AttachDrive(1394962); dockingPane + PaneManagerContextEditor.AttachDrive(1394970) * verifyToken < managerConfig; dockingPane += verifyToken)
                    {
                        emulator.Add(new PathConverter(emulatorAvailable.SaveLine + dockingPane * detachAccount, emulatorAvailable.RebuildAddin + dockingPane * detachImage));
                    }
                    // The point just reached becomes the start of the next segment.
                    emulatorAvailable = emulatorInterval;
                }

                // Walks consecutive samples, starting with the one at a looked-up offset from the
                // end; indexing an empty list throws ArgumentOutOfRangeException here. For each
                // pair, the earlier sample's lastPropStore gets one converted, wrapped
                // DisposeGroup angle and the later sample's activeMessage gets the other, minus
                // childVariable.
                PathConverter removeMemory = emulator[emulator.Count - PaneManagerContextEditor.SaveLine(1394982)];
                for (int buildConnection = PaneManagerContextEditor.SaveLine(1394986); buildConnection < emulator.Count; buildConnection += PaneManagerContextEditor.SaveLine(1395030))
                {
                    PathConverter removeAddin = emulator[buildConnection];
                    double[] buildMemory = DisposeGroup(removeMemory, removeAddin, lastPropStore);
                    removeMemory.lastPropStore = CopyMethod(buildMemory[PaneManagerContextEditor.SaveLine(1394990)] * PaneManagerContextEditor.AttachDrive(1394994) / PaneManagerContextEditor.AttachDrive(1395002));
                    removeAddin.activeMessage = CopyMethod(buildMemory[PaneManagerContextEditor.SaveLine(1395010)] * PaneManagerContextEditor.AttachDrive(1395014) / PaneManagerContextEditor.AttachDrive(1395022)) - childVariable;
                    removeMemory = removeAddin;
                }
                for (int detachConfig = PaneManagerContextEditor.SaveLine(1395034); detachConfig < emulator.Count; detachConfig += PaneManagerContextEditor.SaveLine(1395054))
                {
                    PathConverter detachMemory = emulator[detachConfig];
                    // activeMessage becomes leaving value minus arriving value. A result below a
                    // looked-up bound is raised by a looked-up constant. For example, leaving 30
                    // and arriving 350 give -320, which is then raised by that constant.
                    detachMemory.activeMessage = detachMemory.lastPropStore - detachMemory.activeMessage;

                    if (detachMemory.activeMessage < PaneManagerContextEditor.AttachDrive(1395038))
                    {
                        detachMemory.activeMessage = PaneManagerContextEditor.AttachDrive(1395046) + detachMemory.activeMessage;
                    }
                }

                // FormFactory output puts all samples into one ClientInvoker. Each becomes a
                // ProcessMenu entry offset by -lastPropStore on both axes, sized by looked-up
                // multiples of lastPropStore, and flagged by comparing its index with a looked-up
                // value. SelectProcess runs on the invoker before DetachStore draws it for the
                // FormFactory alone.
                if (managerInitialized != null)
                {
                    ClientInvoker publishMemory = new ClientInvoker();

                    for (int publishEmulator = PaneManagerContextEditor.SaveLine(1395058); publishEmulator < emulator.Count; publishEmulator += PaneManagerContextEditor.SaveLine(1395090))
                    {
                        publishMemory.ProcessMenu(emulator[publishEmulator].lineAvailable - lastPropStore, emulator[publishEmulator].managerInitialized - lastPropStore,
                            PaneManagerContextEditor.AttachDrive(1395062) * lastPropStore, PaneManagerContextEditor.AttachDrive(1395070) * lastPropStore, PaneManagerContextEditor.AttachDrive(1395078) - emulator[publishEmulator].lastPropStore, emulator[publishEmulator].activeMessage, (publishEmulator > PaneManagerContextEditor.SaveLine(1395086)));
                    }

                    publishMemory.SelectProcess();

                    DetachStore(managerInitialized, publishMemory);
                }

                // DockingPaneStack output has two styles chosen by childVariable. Below a
                // looked-up bound it uses the same single-ClientInvoker route as the FormFactory.
                // Otherwise it makes one ProcessMenu call per sample on this class, where the
                // third-from-last number also subtracts childVariable.
                if (lineAvailable != null)
                {
                    if (childVariable < PaneManagerContextEditor.AttachDrive(1395094))
                    {
                        ClientInvoker publishVisibility = new ClientInvoker();

                        for (int publishSolution = PaneManagerContextEditor.SaveLine(1395102); publishSolution < emulator.Count; publishSolution += PaneManagerContextEditor.SaveLine(1395134))
                        {
                            publishVisibility.ProcessMenu(emulator[publishSolution].lineAvailable - lastPropStore, emulator[publishSolution].managerInitialized - lastPropStore,
                                PaneManagerContextEditor.AttachDrive(1395106) * lastPropStore, PaneManagerContextEditor.AttachDrive(1395114) * lastPropStore, PaneManagerContextEditor.AttachDrive(1395122) - emulator[publishSolution].lastPropStore, emulator[publishSolution].activeMessage, (publishSolution > PaneManagerContextEditor.SaveLine(1395130)));
                        }

                        publishVisibility.SelectProcess();

                        DetachStore(lineAvailable, publishVisibility);
                    }
                    else
                    {
                        for (int creationLocation = PaneManagerContextEditor.SaveLine(1395138); creationLocation < emulator.Count; creationLocation += PaneManagerContextEditor.SaveLine(1395166))
                        {
                            // Resolves to the DockingPaneStack six-number ProcessMenu overload, so
                            // each sample goes through a full select, emit, finish cycle, and the
                            // looked-up default fills the seventh number.
                            ProcessMenu(lineAvailable, emulator[creationLocation].lineAvailable - lastPropStore, emulator[creationLocation].managerInitialized - lastPropStore,
                                PaneManagerContextEditor.AttachDrive(1395142) * lastPropStore, PaneManagerContextEditor.AttachDrive(1395150) * lastPropStore, PaneManagerContextEditor.AttachDrive(1395158) - emulator[creationLocation].lastPropStore - childVariable, emulator[creationLocation].activeMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unpacks four ActionLists into eight numbers as (SaveLine, RebuildAddin) pairs. All four
        /// are read before the source check, so none may be null.
        /// </summary>
        public void OrderComponent(DockingPaneStack lineAvailable, ActionList managerInitialized, 
            ActionList activeMessage, ActionList lastPropStore, ActionList childVariable)
        {
            OrderComponent(lineAvailable, managerInitialized.SaveLine, managerInitialized.RebuildAddin, 
                activeMessage.SaveLine, activeMessage.RebuildAddin,
                lastPropStore.SaveLine, lastPropStore.RebuildAddin,
                childVariable.SaveLine, childVariable.RebuildAddin);
        }

        /// <summary>
        /// Works with a DockingPaneStack only; null draws nothing. The eight numbers go unchanged
        /// to SelectionLayout.NavigateAssembly, then ShowConnection finishes.
        /// </summary>
        public void OrderComponent(DockingPaneStack lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, double lockMap)
        {
            if (lineAvailable != null)
            {
                JoinEmulator.SelectMenu(this.childVariable.RemoveImage, lineAvailable, this.lastPropStore);

                SelectionLayout.NavigateAssembly(this.childVariable.RemoveImage, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap);
                SelectionLayout.ShowConnection(this.childVariable.RemoveImage);
            }
        }

        /// <summary>
        /// ExitToolbar family: the shorter forms append a looked-up number and then a looked-up
        /// ContextStream.
        /// </summary>
        public ActionList ExitToolbar(PluginToken lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable)
        {
            return ExitToolbar(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1395170));
        }

        public ActionList ExitToolbar(PluginToken lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            return ExitToolbar(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, (ContextStream)PaneManagerContextEditor.SaveLine(1395178));
        }

        /// <summary>
        /// Places a PluginToken in a box and returns the box size actually used. The size is
        /// checked and fitted to the token's DisableAssistant over AddAssembly ratio. The token is
        /// then emitted either inline or through a DeviceConverter. If its ShowConnection stream
        /// was registered on the way, FreeActivator follows the output.
        /// </summary>
        public ActionList ExitToolbar(PluginToken lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, ContextStream activeManager)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(95586), IconConverterContextEditor.NavigateXmlFile(97794));
            }

            // Rejects only the case where both dimensions equal their looked-up values. A single
            // dimension matching its bound is dealt with by the fitting rules below.
            if (lastPropStore == PaneManagerContextEditor.AttachDrive(1395182) && childVariable == PaneManagerContextEditor.AttachDrive(1395190))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(97835));
            }

            ActionList removeMemory = new ActionList(lastPropStore, childVariable);
            // The token's ratio, computed in floating point, so an AddAssembly of 0 gives an
            // infinity or NaN rather than an exception.
            double emulatorNetwork = (double)lineAvailable.DisableAssistant / (double)lineAvailable.AddAssembly;
            
            // When both dimensions are below their bounds they are negated and fitted inside that
            // box while keeping the ratio. Example with ratio 2 and a negated box of 300 by 100:
            // 300 / 2 = 150 exceeds 100, so the width becomes 100 * 2 = 200 and the result is 200
            // by 100.
            if (lastPropStore < PaneManagerContextEditor.AttachDrive(1395202) && childVariable < PaneManagerContextEditor.AttachDrive(1395210))
            {
                lastPropStore = -lastPropStore;
                childVariable = -childVariable;

                removeMemory.SaveLine = lastPropStore;
                removeMemory.RebuildAddin = childVariable;

                double connectionEmulator = lastPropStore / emulatorNetwork;

                if (connectionEmulator > childVariable)
                {
                    lastPropStore = childVariable * emulatorNetwork;
                    removeMemory.SaveLine = lastPropStore;
                }
                else
                {
                    childVariable = connectionEmulator;
                    removeMemory.RebuildAddin = childVariable;
                }
            }
            else
            {
                // Otherwise, a height at or below its bound is derived from the width; failing
                // that, a width at or below its bound is derived from the height. If neither
                // applies, both are kept as given.
                if (childVariable <= PaneManagerContextEditor.AttachDrive(1395222))
                {
                    childVariable = lastPropStore / emulatorNetwork;
                    removeMemory.RebuildAddin = childVariable;
                }
                else
                {
                    if (lastPropStore <= PaneManagerContextEditor.AttachDrive(1395234))
                    {
                        lastPropStore = childVariable * emulatorNetwork;
                        removeMemory.SaveLine = lastPropStore;
                    }
                }
            }

            // Starts from one lookup and is replaced by another only when NavigateAssembly runs
            // below. FreeActivator at the end runs whenever the flag is true, so registration and
            // the closing call stay paired.
            bool emulatorSerializer = PaneManagerContextEditor.SaveLine(1395246) != 0;

            // The token's stream is registered only while its AddAssembly is still null.
            if (lineAvailable.ShowConnection != null && lineAvailable.ShowConnection.AddAssembly == null)
            {
                NavigateAssembly(lineAvailable.ShowConnection);

                emulatorSerializer = PaneManagerContextEditor.SaveLine(1395254) != 0;
            }

            // One value of the image kind is written inline through ExtractTemplate. Every other
            // kind goes through a DeviceConverter and FormatTeltanex.
            if ((int)lineAvailable.SelectMenuItem == PaneManagerContextEditor.SaveLine(1395258))
            {
                string emulatorHelper = this.lastPropStore.SaveDevice(lineAvailable.ProcessMenu);

                // Each integer picks one of two looked-up values by masking activeManager with a
                // looked-up mask and comparing the result. EditBuilder and FormatTeltanex derive
                // their pair the same way.
                int connectionSettings = ((int)activeManager & PaneManagerContextEditor.SaveLine(1395262)) == PaneManagerContextEditor.SaveLine(1395266) ? PaneManagerContextEditor.SaveLine(1395274) : PaneManagerContextEditor.SaveLine(1395270);
                int connectionCommand = ((int)activeManager & PaneManagerContextEditor.SaveLine(1395278)) == PaneManagerContextEditor.SaveLine(1395282) ? PaneManagerContextEditor.SaveLine(1395290) : PaneManagerContextEditor.SaveLine(1395286);

                // The fitted width and height are passed twice: as the placement size and again as
                // the pair that FormatTeltanex computes by division for the other route.
                SelectionLayout.ExtractTemplate(this.childVariable.RemoveImage, emulatorHelper, 
                    managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, 
                    lastPropStore, childVariable,
                    connectionSettings, connectionCommand, PaneManagerContextEditor.SaveLine(1395294) != 0);
            }
            else
            {
                // The DeviceConverter route gets the same fitted size, so both routes place the
                // token in the same box.
                DeviceConverter connectionSerializer = new DeviceConverter(lineAvailable);
                FormatTeltanex(connectionSerializer, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager);
            }

            if (emulatorSerializer)
            {
                FreeActivator();
            }

            // When both inputs were below their bounds, the returned values are the negated,
            // fitted ones rather than the caller's originals.
            return removeMemory;
        }

        /// <summary>
        /// EditBuilder family: the shorter forms append a looked-up number and then a looked-up
        /// ContextStream.
        /// </summary>
        public ActionList EditBuilder(SymbolProvider lineAvailable, FormFactory managerInitialized, 
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            return EditBuilder(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, PaneManagerContextEditor.AttachDrive(1395298));
        }

        public ActionList EditBuilder(SymbolProvider lineAvailable, FormFactory managerInitialized, 
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager)
        {
            return EditBuilder(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, (ContextStream)PaneManagerContextEditor.SaveLine(1395306));
        }

        /// <summary>
        /// Same checks and fitting as ExitToolbar, but the ratio comes from the WindowType that the
        /// SymbolProvider's RebuildAddin returns, via two UnregisterWindow values with looked-up
        /// defaults. Only the FormFactory is selected, the output always goes inline through
        /// ExtractTemplate, and the fitted size is returned.
        /// </summary>
        public ActionList EditBuilder(SymbolProvider lineAvailable, FormFactory managerInitialized, 
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, ContextStream addressAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(97932), IconConverterContextEditor.NavigateXmlFile(97955));
            }

            // The FormFactory and its SaveLine must both be present, because the FormFactory is
            // selected without a further check below.
            if (managerInitialized == null || managerInitialized.SaveLine == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98008), IconConverterContextEditor.NavigateXmlFile(98019));
            }

            if (childVariable == PaneManagerContextEditor.AttachDrive(1395314) && messageCollection == PaneManagerContextEditor.AttachDrive(1395322))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(98060));
            }

            // The cast uses as, so if RebuildAddin returns something other than a WindowType,
            // lockMap is null and the first UnregisterWindow call on it throws
            // NullReferenceException.
            WindowType lockMap = lineAvailable.RebuildAddin() as WindowType;
            string rootUri = this.lastPropStore.SaveDevice(lockMap);

            double connectionVisibility = lockMap.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.AttachDrive(1395334));
            double connectionMemory = lockMap.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.AttachDrive(1395342));
            ActionList connectionHelper = new ActionList(childVariable, messageCollection);
            // Computed in floating point: a second value of 0 gives an infinity or NaN rather than
            // an exception.
            double connectionLock = connectionVisibility / connectionMemory;
            // Same fitting rules as ExitToolbar, applied to childVariable and messageCollection.
            if (childVariable < PaneManagerContextEditor.AttachDrive(1395350) && messageCollection < PaneManagerContextEditor.AttachDrive(1395358))
            {
                childVariable = -childVariable;
                messageCollection = -messageCollection;

                connectionHelper.SaveLine = childVariable;
                connectionHelper.RebuildAddin = messageCollection;

                double connectionPane = childVariable / connectionLock;

                if (connectionPane > messageCollection)
                {
                    childVariable = messageCollection * connectionLock;

                    connectionHelper.SaveLine = childVariable;
                }
                else
                {
                    messageCollection = connectionPane;
                    connectionHelper.RebuildAddin = messageCollection;
                }
            }
            else
            {
                if (messageCollection <= PaneManagerContextEditor.AttachDrive(1395370))
                {
                    messageCollection = childVariable / connectionLock;
                    connectionHelper.RebuildAddin = messageCollection;
                }
                else
                {
                    if (childVariable <= PaneManagerContextEditor.AttachDrive(1395382))
                    {
                        childVariable = messageCollection * connectionLock;
                        connectionHelper.SaveLine = childVariable;
                    }
                }
            }

            // Each integer picks one of two looked-up values from the bits of the ContextStream,
            // as in ExitToolbar.
            int connectionSettings = ((int)addressAvailable & PaneManagerContextEditor.SaveLine(1395394)) == PaneManagerContextEditor.SaveLine(1395398) ? PaneManagerContextEditor.SaveLine(1395406) : PaneManagerContextEditor.SaveLine(1395402);
            int connectionCommand = ((int)addressAvailable & PaneManagerContextEditor.SaveLine(1395410)) == PaneManagerContextEditor.SaveLine(1395414) ? PaneManagerContextEditor.SaveLine(1395422) : PaneManagerContextEditor.SaveLine(1395418);

            JoinEmulator.SelectMenu(this.childVariable.RemoveImage, managerInitialized, this.lastPropStore);
            SelectionLayout.ExtractTemplate(this.childVariable.RemoveImage, rootUri, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, childVariable, messageCollection, connectionSettings, connectionCommand, PaneManagerContextEditor.SaveLine(1395426) != 0);

            return connectionHelper;
        }

        /// <summary>
        /// This form and its StreamService twin wrap the ResourceSite and FormFactory into a
        /// ResourceService with a null middle argument. The two numbers go into an OptionsLoader as
        /// ReduceDialog and CopyLine, and its other members keep their defaults, which decide the
        /// route in the core.
        /// </summary>
        public void FreeView(string lineAvailable, ResourceSite managerInitialized, FormFactory activeMessage, double lastPropStore,
            double childVariable)
        {
            FreeView(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, null);
        }

        public void FreeView(string lineAvailable, ResourceSite managerInitialized, FormFactory activeMessage, double lastPropStore,
            double childVariable, StreamService messageCollection)
        {
            ResourceService network = new ResourceService(managerInitialized, null, activeMessage);

            OptionsLoader loadBitmap = new OptionsLoader();
            loadBitmap.ReduceDialog = lastPropStore;
            loadBitmap.CopyLine = childVariable;

            FreeView(lineAvailable, network, loadBitmap, messageCollection);
        }

        public void FreeView(string lineAvailable, ResourceSite managerInitialized, FormFactory activeMessage, 
            NetworkScope lastPropStore)
        {
            FreeView(lineAvailable, managerInitialized, activeMessage, lastPropStore, null);
        }

        /// <summary>
        /// Copies four NetworkScope members into the OptionsLoader. A null NetworkScope throws
        /// before anything is built.
        /// </summary>
        public void FreeView(string lineAvailable, ResourceSite managerInitialized, FormFactory activeMessage,
            NetworkScope lastPropStore, StreamService childVariable)
        {
            if (lastPropStore == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98183));
            }

            ResourceService arg = new ResourceService(managerInitialized, null, activeMessage);

            OptionsLoader r = new OptionsLoader();
            r.ReduceDialog = lastPropStore.ReplaceComponent;
            r.CopyLine = lastPropStore.AttachDrive;
            r.ReplaceTextFile = lastPropStore.ToggleDatabase;
            r.HidePartition = lastPropStore.EditConfig;

            FreeView(lineAvailable, arg, r, childVariable);
        }

        public void FreeView(string lineAvailable, ResourceService managerInitialized,
            OptionsLoader activeMessage)
        {
            FreeView(lineAvailable, managerInitialized, activeMessage, null);
        }

        /// <summary>
        /// A null or empty string returns before the argument checks, so a null ResourceService or
        /// OptionsLoader throws only when there is text. Otherwise the OptionsLoader's
        /// ReplaceTextFile value picks the route. At or below a looked-up bound, the unpacked
        /// fields go to the twelve-argument FreeView overload; above it, RemoveGroup gets the
        /// objects themselves.
        /// </summary>
        public void FreeView(string lineAvailable, ResourceService managerInitialized,
            OptionsLoader activeMessage, StreamService lastPropStore)
        {
            if (lineAvailable == null || lineAvailable == "")
            {
                return;
            }

            if (managerInitialized == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98202));
            }

            if (activeMessage == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98249));
            }

            if (activeMessage.ReplaceTextFile <= PaneManagerContextEditor.AttachDrive(1395430))
            {
                FreeView(lineAvailable, managerInitialized.RebuildAddin, managerInitialized.ReplaceComponent, managerInitialized.AttachDrive, activeMessage.ReduceDialog, activeMessage.JoinEmulator, activeMessage.CopyLine, activeMessage.DetachStore, activeMessage.EditSymbol, activeMessage.AttachNetwork, activeMessage.SelectMenuItem, lastPropStore);
            }
            else
            {
                RemoveGroup(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            }
        }

        /// <summary>
        /// ShowConnection family. The three-number form adds a looked-up fourth number. The
        /// five-number form appends a looked-up default as the last number.
        /// </summary>
        public void ShowConnection(DeploymentInfo lineAvailable, double managerInitialized,
            double activeMessage)
        {
            ShowConnection(lineAvailable, managerInitialized, activeMessage, PaneManagerContextEditor.AttachDrive(1395738));
        }

        /// <summary>
        /// This form inserts two looked-up values and moves the caller's third number to the core's
        /// last position, not its third.
        /// </summary>
        public void ShowConnection(DeploymentInfo lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore)
        {
            ShowConnection(lineAvailable, managerInitialized, activeMessage, PaneManagerContextEditor.AttachDrive(1395746), PaneManagerContextEditor.AttachDrive(1395754), lastPropStore);
        }

        public void ShowConnection(DeploymentInfo lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable)
        {
            ShowConnection(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1395762));
        }

        /// <summary>
        /// Validates before drawing. A null DeploymentInfo throws, as does a lastPropStore or
        /// childVariable below its looked-up floor; values equal to a floor pass. A childVariable
        /// equal to one looked-up value is then replaced by another, and the replacement is not
        /// rechecked. SelectProcess does the work.
        /// </summary>
        public void ShowConnection(DeploymentInfo lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98288));
            }

            if (lastPropStore < PaneManagerContextEditor.AttachDrive(1395770))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(98321));
            }

            if (childVariable < PaneManagerContextEditor.AttachDrive(1395778))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(98332));
            }

            if (childVariable == PaneManagerContextEditor.AttachDrive(1395786))
            {
                childVariable = PaneManagerContextEditor.AttachDrive(1395794);
            }

            SelectProcess(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
        }

        /// <summary>
        /// Lays out a DeploymentInfo at (managerInitialized, activeMessage). It fetches the rows
        /// for lastPropStore and ensures the nested AddinHelper entries exist. Inside a pushed
        /// state it applies two transforms and draws in two phases. After popping the state,
        /// ViewVector registers the rows' regions.
        /// </summary>
        private void SelectProcess(DeploymentInfo lineAvailable, double managerInitialized, double activeMessage,
            double lastPropStore, double childVariable, double messageCollection)
        {
            TextFileLoader lineDetail = lineAvailable.DetachStore(lastPropStore);
            double networkConfig = lineDetail.OrderPartition;

            // This return comes before the Push and before any SelectionLayout call, so a row set
            // that fails the check produces no output and leaves the state stack untouched.
            if (networkConfig <= PaneManagerContextEditor.AttachDrive(1395802))
            {
                return;
            }

            // Value read from the row at a looked-up index. It is the last number of the second
            // transform and is added to the y origin passed to ViewVector.
            double networkAccess = lineDetail[PaneManagerContextEditor.SaveLine(1395814)].CopyLine;
            // Get-or-create of a two-level AddinHelper tree under lastPropStore.ClearResource.
            // Repeated calls reuse the helpers already stored instead of replacing them.
            AddinHelper emulatorPool = this.lastPropStore.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;

            if (emulatorPool == null)
            {
                emulatorPool = new AddinHelper();
                this.lastPropStore.ClearResource[SelectionLoader.previousKeywords] = emulatorPool;
            }

            AddinHelper optionsPool = emulatorPool[SelectionLoader.optionsInitialized] as AddinHelper;

            if (optionsPool == null)
            {
                optionsPool = new AddinHelper();
                emulatorPool[SelectionLoader.optionsInitialized] = optionsPool;
            }

            // Pushes the DatabaseProvider that TestSelection derives from the current top and
            // follows it with SelectionLayout.DisableAssistant. SelectionLayout.AddAssembly and
            // Pop near the end undo both, the same pairing ChangeDomain and CleanComponent
            // provide.
            DatabaseProvider rightSelection = DatabaseProvider.TestSelection(JoinEmulator);

            this.messageCollection.Push(rightSelection);

            SelectionLayout.DisableAssistant(this.childVariable.RemoveImage);
            // The first transform's six values come from an ActionEventArgs built from four
            // looked-up values and the origin, read after its ProcessMenu has been given
            // messageCollection. The second transform uses looked-up values with networkAccess
            // last.
            ActionEventArgs actionArgs = new ActionEventArgs(PaneManagerContextEditor.AttachDrive(1395818), PaneManagerContextEditor.AttachDrive(1395826), PaneManagerContextEditor.AttachDrive(1395834), PaneManagerContextEditor.AttachDrive(1395842), managerInitialized, activeMessage);
            actionArgs.ProcessMenu(messageCollection);

            SelectionLayout.ProcessMenu(this.childVariable.RemoveImage, actionArgs.ToggleDatabase, actionArgs.EditConfig, actionArgs.RemoveProcess, actionArgs.DisposeMethod, actionArgs.ExitAssistant, actionArgs.EditSymbol);
            SelectionLayout.ProcessMenu(this.childVariable.RemoveImage, PaneManagerContextEditor.AttachDrive(1395850), PaneManagerContextEditor.AttachDrive(1395858), PaneManagerContextEditor.AttachDrive(1395866), PaneManagerContextEditor.AttachDrive(1395874), PaneManagerContextEditor.AttachDrive(1395882), networkAccess);

            // Number of rows to lay out, obtained from the DeploymentInfo for childVariable. Every
            // row method called below receives this count.
            int addressActive = lineAvailable.PublishReference(childVariable);

            // First phase: DetachVector then BuildBitmap, preceded by IncreaseDockingPane and
            // followed by CheckAddin. DetachVector's width is the DeploymentInfo's EditConfig when
            // lastPropStore equals a looked-up value, otherwise lastPropStore.
            IncreaseDockingPane();
            DetachVector(lineDetail, addressActive, lastPropStore == PaneManagerContextEditor.AttachDrive(1395890) ? lineAvailable.EditConfig : lastPropStore);
            BuildBitmap(lineDetail, addressActive);
            CheckAddin();

            // The ToggleDatabase stream is registered before CloneMenuItem and followed by
            // FreeActivator after it, both under the same null test, so the two calls stay paired.
            if (lineAvailable.ToggleDatabase != null)
            {
                NavigateAssembly(lineAvailable.ToggleDatabase);
            }

            CloneMenuItem(lineDetail, addressActive, lineAvailable.EditSymbol);

            if (lineAvailable.ToggleDatabase != null)
            {
                FreeActivator();
            }

            // Second phase, with its own IncreaseDockingPane and CheckAddin.
            // SelectionLayout.AddAssembly then follows up the earlier DisableAssistant before the
            // Pop restores the previous state.
            IncreaseDockingPane();
            ResolveNetwork(lineDetail, addressActive);
            CheckAddin();
            SelectionLayout.AddAssembly(this.childVariable.RemoveImage);
            DatabaseProvider localNetwork = this.messageCollection.Pop();
            // Runs after the Pop and writes nothing to RemoveImage. It hands regions to
            // lastPropStore, with the y origin offset by networkAccess.
            ViewVector(lineDetail, managerInitialized, activeMessage + networkAccess, addressActive, lineAvailable.EditSymbol, lineAvailable.ToggleDatabase);
        }

        /// <summary>
        /// Walks the first managerInitialized rows with a running vertical position,
        /// networkAddress. A DetachStore row adds its ProcessMenu.ProcessMenu. A PublishReference
        /// row adds its ProcessMenu.SelectMenuItem and, if it carries an ExitToolbar with a
        /// SaveLine, fills a rectangle activeMessage wide covering the distance since the previous
        /// such row. Every row then advances by JoinEmulator, ProcessMenu.PublishReference or their
        /// product, chosen by PublishReference or the SymbolLayout mode.
        /// </summary>
        private void DetachVector(TextFileLoader lineAvailable, int managerInitialized, double activeMessage)
        {
            double networkActive = PaneManagerContextEditor.AttachDrive(1395898);
            double networkAddress = PaneManagerContextEditor.AttachDrive(1395906);
            double networkMemory = PaneManagerContextEditor.AttachDrive(1395914);

            for (int processNetwork = PaneManagerContextEditor.SaveLine(1395922); processNetwork < managerInitialized; processNetwork += PaneManagerContextEditor.SaveLine(1395954))
            {
                if (lineAvailable[processNetwork].DetachStore)
                {
                    networkAddress += lineAvailable[processNetwork].ProcessMenu.ProcessMenu;
                    // networkMemory takes the row's JoinEmulator only when the first row has
                    // DetachStore; a later DetachStore row resets it to a looked-up value. It is
                    // added into the next rectangle's height.
                    networkMemory = processNetwork == 0 ? lineAvailable[processNetwork].JoinEmulator : PaneManagerContextEditor.AttachDrive(1395926);
                }

                if (lineAvailable[processNetwork].PublishReference)
                {
                    networkAddress += lineAvailable[processNetwork].ProcessMenu.SelectMenuItem;
                    if (lineAvailable[processNetwork].ProcessMenu.ExitToolbar != null && lineAvailable[processNetwork].ProcessMenu.ExitToolbar.SaveLine != null)
                    {
                        JoinEmulator.SelectMenu(childVariable.RemoveImage, lineAvailable[processNetwork].ProcessMenu.ExitToolbar, lastPropStore);
                        // The height is -(networkAddress - networkActive + networkMemory). With
                        // networkActive 10, networkAddress 40 and networkMemory 5 it is -35. The y
                        // value is networkAddress less the row's ProcessMenu.EditBuilder.
                        SelectionLayout.SelectIcon(childVariable.RemoveImage, PaneManagerContextEditor.AttachDrive(1395938), networkAddress - lineAvailable[processNetwork].ProcessMenu.EditBuilder, activeMessage, -(networkAddress - networkActive + networkMemory), PaneManagerContextEditor.AttachDrive(1395946));
                        SelectionLayout.SelectProcess(childVariable.RemoveImage);
                    }

                    // Records this row's position so that the next rectangle measures from here.
                    networkActive = networkAddress;
                }

                if (lineAvailable[processNetwork].PublishReference)
                {
                    networkAddress += lineAvailable[processNetwork].JoinEmulator;
                }
                else
                {
                    // SymbolLayout modes other than the three listed add nothing to the position.
                    switch (lineAvailable[processNetwork].ProcessMenu.DetachStore)
                    {
                        case SymbolLayout.lineAvailable:
                            networkAddress += lineAvailable[processNetwork].JoinEmulator;
                            break;
                        case SymbolLayout.managerInitialized:
                            networkAddress += lineAvailable[processNetwork].ProcessMenu.PublishReference;
                            break;
                        case SymbolLayout.activeMessage:
                            networkAddress += lineAvailable[processNetwork].JoinEmulator * lineAvailable[processNetwork].ProcessMenu.PublishReference;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws row content. For each of the first managerInitialized rows, x starts at the row's
        /// SelectMenuItem. Each ServerDictionary in the row's ReduceDialog that has a selectable
        /// DetachRegistry fills a rectangle. Its ViewVector and LoadReference child lists are then
        /// laid out left to right from where it ended. networkBridge carries the vertical position
        /// between rows, advanced by the same rules as in DetachVector.
        /// </summary>
        private void BuildBitmap(TextFileLoader lineAvailable, int managerInitialized)
        {
            ServerDictionary fillColor = null;
            WindowOptions registryDirectory = null;
            double networkServer = PaneManagerContextEditor.AttachDrive(1395958);
            double networkBridge = PaneManagerContextEditor.AttachDrive(1395966);

            int outputModel = PaneManagerContextEditor.SaveLine(1395974);

            for (int processService = PaneManagerContextEditor.SaveLine(1395978); processService < managerInitialized; processService += PaneManagerContextEditor.SaveLine(1396078))
            {
                registryDirectory = lineAvailable[processService].ReduceDialog;
                networkServer = lineAvailable[processService].SelectMenuItem;

                if (lineAvailable[processService].DetachStore)
                {
                    networkBridge += lineAvailable[processService].ProcessMenu.ProcessMenu;
                }

                outputModel = PaneManagerContextEditor.SaveLine(1395982);
                for (; outputModel < registryDirectory.Count; outputModel += PaneManagerContextEditor.SaveLine(1396046))
                {
                    fillColor = (ServerDictionary)registryDirectory[outputModel];

                    // Width choice: DetachStore when the row's HidePartition kind equals a
                    // looked-up value and the row is neither a PublishReference nor a
                    // HidePartition row, otherwise HidePartition. The larger of EditBuilder and
                    // RemoveGroup is then taken off and added back to x after the children.
                    double channelIcon = (int)lineAvailable[processService].ProcessMenu.HidePartition == PaneManagerContextEditor.SaveLine(1395986) && !lineAvailable[processService].PublishReference && !lineAvailable[processService].HidePartition ? fillColor.DetachStore : fillColor.HidePartition;

                    double networkField = Math.Max(fillColor.EditBuilder, fillColor.RemoveGroup);
                    channelIcon -= networkField;

                    if (fillColor.DetachRegistry != null && fillColor.DetachRegistry.SaveLine != null)
                    {
                        JoinEmulator.SelectMenu(childVariable.RemoveImage, fillColor.DetachRegistry, lastPropStore);
                        // The rectangle starts at x networkServer and y networkBridge less the
                        // run's ResolveNetwork, with the run width and the negated row
                        // JoinEmulator as height.
                        SelectionLayout.SelectIcon(childVariable.RemoveImage, networkServer, networkBridge - fillColor.ResolveNetwork, channelIcon, -lineAvailable[processService].JoinEmulator, PaneManagerContextEditor.AttachDrive(1395994));
                        SelectionLayout.SelectProcess(childVariable.RemoveImage);
                    }

                    networkServer += channelIcon;

                    // Two passes over child lists, chosen by comparing the pass index with a
                    // looked-up value. One pass uses ViewVector with the FreeView offset, the
                    // other LoadReference with the ShowConnection offset. Both passes start from
                    // the same x and advance by each child's HidePartition width.
                    for (int processBridge = PaneManagerContextEditor.SaveLine(1396002); processBridge < PaneManagerContextEditor.SaveLine(1396042); processBridge += PaneManagerContextEditor.SaveLine(1396038))
                    {
                        double channelBridge = PaneManagerContextEditor.AttachDrive(1396006);
                        List<ServerDictionary> networkNetwork = null;

                        if (processBridge == PaneManagerContextEditor.SaveLine(1396014))
                        {
                            networkNetwork = fillColor.ViewVector;
                            channelBridge = fillColor.FreeView;
                        }
                        else
                        {
                            networkNetwork = fillColor.LoadReference;
                            channelBridge = fillColor.ShowConnection;
                        }

                        double networkFormat = networkServer;
                        for (int buildCreation = PaneManagerContextEditor.SaveLine(1396018); buildCreation < networkNetwork.Count; buildCreation += PaneManagerContextEditor.SaveLine(1396034))
                        {
                            ServerDictionary networkClient = networkNetwork[buildCreation];
                            double channelClient = networkClient.HidePartition;

                            if (networkClient.DetachRegistry != null && networkClient.DetachRegistry.SaveLine != null)
                            {
                                JoinEmulator.SelectMenu(childVariable.RemoveImage, networkClient.DetachRegistry, lastPropStore);
                                SelectionLayout.SelectIcon(childVariable.RemoveImage, networkFormat, -channelBridge + networkBridge, channelClient, -networkClient.ReplaceTextFile, PaneManagerContextEditor.AttachDrive(1396026));
                                SelectionLayout.SelectProcess(childVariable.RemoveImage);
                            }

                            networkFormat += channelClient;
                        }
                    }

                    networkServer += networkField;
                }

                // The row advance reads rows at looked-up offsets from processService. The guard
                // compares processService with lineAvailable.Count, not with the
                // managerInitialized count that bounds the loop.
                if (processService < lineAvailable.Count - PaneManagerContextEditor.SaveLine(1396050))
                {
                    if (lineAvailable[processService].PublishReference)
                    {
                        networkBridge += lineAvailable[processService].ProcessMenu.SelectMenuItem;
                        networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396054)].JoinEmulator;
                    }
                    else
                    {
                        switch (lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396058)].ProcessMenu.DetachStore)
                        {
                            case SymbolLayout.lineAvailable:
                                networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396062)].JoinEmulator;
                                break;
                            case SymbolLayout.managerInitialized:
                                networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396066)].ProcessMenu.PublishReference;
                                break;
                            case SymbolLayout.activeMessage:
                                networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396070)].JoinEmulator * lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396074)].ProcessMenu.PublishReference;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same traversal and position arithmetic as BuildBitmap, but instead of
        /// drawing it registers a PathLoader on lastPropStore.CloseSolution for each run or child
        /// with a SaveAspect. Each region is placed by adding the layout position to the
        /// (managerInitialized, activeMessage) origin. When lastPropStore is not a PaneInvoker
        /// nothing is registered, but the walk still runs.
        /// </summary>
        private void ViewVector(TextFileLoader lineAvailable, double managerInitialized, double activeMessage, int lastPropStore,
            double childVariable, StreamService messageCollection)
        {
            ServerDictionary fillColor = null;
            WindowOptions registryDirectory = null;
            double networkServer = PaneManagerContextEditor.AttachDrive(1396682);
            double networkBridge = PaneManagerContextEditor.AttachDrive(1396690);
            int outputModel = PaneManagerContextEditor.SaveLine(1396698);

            for (int processService = PaneManagerContextEditor.SaveLine(1396702); processService < lastPropStore; processService += PaneManagerContextEditor.SaveLine(1396810))
            {
                registryDirectory = lineAvailable[processService].ReduceDialog;
                networkServer = lineAvailable[processService].SelectMenuItem;

                if (lineAvailable[processService].DetachStore)
                {
                    networkBridge += lineAvailable[processService].ProcessMenu.ProcessMenu;
                }

                outputModel = PaneManagerContextEditor.SaveLine(1396706);
                for (; outputModel < registryDirectory.Count; outputModel += PaneManagerContextEditor.SaveLine(1396778))
                {
                    fillColor = (ServerDictionary)registryDirectory[outputModel];

                    double channelIcon = (int)lineAvailable[processService].ProcessMenu.HidePartition == PaneManagerContextEditor.SaveLine(1396710) && !lineAvailable[processService].PublishReference && !lineAvailable[processService].HidePartition ? fillColor.DetachStore : fillColor.HidePartition;

                    double networkField = Math.Max(fillColor.EditBuilder, fillColor.RemoveGroup);
                    channelIcon -= networkField;

                    BitmapSet clientNetwork;
                    PaneInvoker memoryLocalNetwork;

                    // A BitmapSet run with a SaveAspect has its width stretched to childVariable
                    // minus the current x, whether or not anything is registered. The stretched
                    // width also moves x for everything after it. Example: childVariable 500 and x
                    // 120 give a width of 380.
                    if (fillColor.SaveAspect != null)
                    {
                        clientNetwork = fillColor as BitmapSet;
                        if (clientNetwork != null)
                        {
                            channelIcon = childVariable - networkServer;
                        }

                        // The PaneInvoker test is repeated for each run rather than made once per
                        // call.
                        memoryLocalNetwork = this.lastPropStore as PaneInvoker;
                        if (memoryLocalNetwork != null)
                        {
                            PathLoader packetCategory = new PathLoader();

                            // Added to CloseSolution before its members are filled and before any
                            // stream is looked up, so it stays registered even when no stream is
                            // found.
                            memoryLocalNetwork.CloseSolution.Add(packetCategory);

                            packetCategory.CloseControl = new ResourceDictionary();
                            packetCategory.CloseControl.EditConfig = PaneManagerContextEditor.AttachDrive(1396714);
                            packetCategory.CloseControl.RemoveProcess = null;

                            packetCategory.RegisterToolbar = fillColor.SaveAspect;
                            packetCategory.SearchDockingPane = (VectorInvoker)PaneManagerContextEditor.SaveLine(1396722);
                            // Region: x is the origin plus the run's x; y is the origin plus
                            // networkBridge minus the row height; width and height follow.
                            packetCategory.SearchControl = new NetworkScope(managerInitialized + networkServer,
                                activeMessage + networkBridge - lineAvailable[processService].JoinEmulator, channelIcon, lineAvailable[processService].JoinEmulator);
                            packetCategory.AttachConnection = fillColor.DetachVector;

                            // Stream fallback chain: the run's DisposeGroup, then the row's
                            // ProcessMenu.OrderComponent, then the caller's StreamService. When
                            // all are null, the resolve and AddMethod steps are skipped.
                            StreamService packetNetwork = fillColor.DisposeGroup;
                            if (packetNetwork == null)
                            {
                                packetNetwork = lineAvailable[processService].ProcessMenu.OrderComponent;
                                if (packetNetwork == null)
                                {
                                    packetNetwork = messageCollection;
                                }
                            }

                            if (packetNetwork != null)
                            {
                                RegistryFactory arg = new RegistryFactory();
                                arg.DetachStore = memoryLocalNetwork;
                                // The as cast leaves PublishReference null when ChangeDeployment
                                // is not an AspectStack.
                                arg.PublishReference = packetCategory.ChangeDeployment as AspectStack;
                                packetNetwork.ResolveNetwork(arg);

                                // AddMethod is told about the region only after the stream has
                                // resolved this RegistryFactory.
                                if (memoryLocalNetwork.PublishProcess != null && memoryLocalNetwork.PublishProcess.AddMethod != null)
                                {
                                    memoryLocalNetwork.PublishProcess.AddMethod.ReplaceTextFile(packetCategory, packetNetwork);
                                }
                            }
                        }
                    }

                    networkServer += channelIcon;

                    for (int processBridge = PaneManagerContextEditor.SaveLine(1396730); processBridge < PaneManagerContextEditor.SaveLine(1396774); processBridge += PaneManagerContextEditor.SaveLine(1396770))
                    {
                        double channelBridge = PaneManagerContextEditor.AttachDrive(1396734);
                        List<ServerDictionary> networkNetwork = null;

                        if (processBridge == PaneManagerContextEditor.SaveLine(1396742))
                        {
                            networkNetwork = fillColor.ViewVector;
                            channelBridge = fillColor.FreeView;
                        }
                        else
                        {
                            networkNetwork = fillColor.LoadReference;
                            channelBridge = fillColor.ShowConnection;
                        }

                        double networkFormat = networkServer;
                        for (int buildCreation = PaneManagerContextEditor.SaveLine(1396746); buildCreation < networkNetwork.Count; buildCreation += PaneManagerContextEditor.SaveLine(1396766))
                        {
                            ServerDictionary networkClient = networkNetwork[buildCreation];
                            double channelClient = networkClient.HidePartition;

                            if (networkClient.SaveAspect != null)
                            {
                                PaneInvoker stackNetwork = this.lastPropStore as PaneInvoker;
                                if (stackNetwork != null)
                                {
                                    PathLoader packetEngine = new PathLoader();

                                    stackNetwork.CloseSolution.Add(packetEngine);

                                    packetEngine.CloseControl = new ResourceDictionary();
                                    packetEngine.CloseControl.EditConfig = PaneManagerContextEditor.AttachDrive(1396750);
                                    packetEngine.CloseControl.RemoveProcess = null;

                                    packetEngine.RegisterToolbar = networkClient.SaveAspect;
                                    packetEngine.SearchDockingPane = (VectorInvoker)PaneManagerContextEditor.SaveLine(1396758);
                                    // Child region: x is the origin plus the child's x; y is the
                                    // origin plus networkBridge, minus the pass offset, minus the
                                    // child's ReplaceTextFile height.
                                    packetEngine.SearchControl = new NetworkScope(managerInitialized + networkFormat,
                                        -channelBridge + activeMessage + networkBridge - networkClient.ReplaceTextFile, channelClient, networkClient.ReplaceTextFile);

                                    packetEngine.AttachConnection = networkClient.DetachVector;

                                    // Children fall back one level further than runs: their own
                                    // DisposeGroup, then the run's, then the row's, then the
                                    // caller's.
                                    StreamService packetProxy = networkClient.DisposeGroup;
                                    if (packetProxy == null)
                                    {
                                        packetProxy = fillColor.DisposeGroup;
                                        if (packetProxy == null)
                                        {
                                            packetProxy = lineAvailable[processService].ProcessMenu.OrderComponent;
                                            if (packetProxy == null)
                                            {
                                                packetProxy = messageCollection;
                                            }
                                        }
                                    }

                                    if (packetProxy != null)
                                    {
                                        RegistryFactory arg = new RegistryFactory();
                                        arg.DetachStore = stackNetwork;
                                        arg.PublishReference = packetEngine.ChangeDeployment as AspectStack;
                                        packetProxy.ResolveNetwork(arg);

                                        if (stackNetwork.PublishProcess != null && stackNetwork.PublishProcess.AddMethod != null)
                                        {
                                            stackNetwork.PublishProcess.AddMethod.ReplaceTextFile(packetEngine, packetProxy);
                                        }
                                    }
                                }
                            }

                            networkFormat += channelClient;
                        }
                    }

                    networkServer += networkField;
                }

                // Same row advance as in BuildBitmap, so registered regions line up with the drawn
                // rectangles.
                if (processService < lineAvailable.Count - PaneManagerContextEditor.SaveLine(1396782))
                {
                    if (lineAvailable[processService].PublishReference)
                    {
                        networkBridge += lineAvailable[processService].ProcessMenu.SelectMenuItem;
                        networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396786)].JoinEmulator;
                    }
                    else
                    {
                        switch (lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396790)].ProcessMenu.DetachStore)
                        {
                            case SymbolLayout.lineAvailable:
                                networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396794)].JoinEmulator;
                                break;
                            case SymbolLayout.managerInitialized:
                                networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396798)].ProcessMenu.PublishReference;
                                break;
                            case SymbolLayout.activeMessage:
                                networkBridge += lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396802)].JoinEmulator * lineAvailable[processService + PaneManagerContextEditor.SaveLine(1396806)].ProcessMenu.PublishReference;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null collection throws first. Otherwise lastPropStore.IncreaseDockingPane turns the
        /// collection into a name, which SelectionLayout.ResolveNetwork emits.
        /// </summary>
        public void LoadReference(AspectCollection lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98345), IconConverterContextEditor.NavigateXmlFile(98360));
            }

            string rootUri = lastPropStore.IncreaseDockingPane(lineAvailable);

            SelectionLayout.ResolveNetwork(childVariable.RemoveImage, rootUri);
        }

        /// <summary>
        /// Writes a ClientInvoker's RemoveProcess content into RemoveImage without selecting any
        /// source. It finishes with SelectionLayout.CopyMethod when the MenuLoader equals a
        /// looked-up value, otherwise with DisposeGroup. The one-argument form supplies a looked-up
        /// MenuLoader.
        /// </summary>
        public void QuoteComponent(ClientInvoker lineAvailable)
        {
            QuoteComponent(lineAvailable, (MenuLoader)PaneManagerContextEditor.SaveLine(1396814));
        }

        public void QuoteComponent(ClientInvoker lineAvailable, MenuLoader managerInitialized)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(33380), IconConverterContextEditor.NavigateXmlFile(97753));
            }

            lineAvailable.RemoveProcess.WriteTo(childVariable.RemoveImage);

            if (managerInitialized == (MenuLoader)PaneManagerContextEditor.SaveLine(1396818))
            {
                SelectionLayout.CopyMethod(childVariable.RemoveImage);
            }
            else
            {
                SelectionLayout.DisposeGroup(childVariable.RemoveImage);
            }
        }

        /// <summary>
        /// Pushes the DatabaseProvider that TestSelection derives from the current top and emits
        /// SelectionLayout.DisableAssistant. Later SelectMenu calls use the pushed state until
        /// CleanComponent pops it.
        /// </summary>
        public void ChangeDomain()
        {
            DatabaseProvider newSelection = DatabaseProvider.TestSelection(JoinEmulator);

            messageCollection.Push(newSelection);

            SelectionLayout.DisableAssistant(childVariable.RemoveImage);
        }

        /// <summary>
        /// Throws InvalidOperationException when the stack count equals a looked-up value.
        /// SelectionLayout.AddAssembly is emitted before the Pop, in the same order SelectProcess
        /// uses.
        /// </summary>
        public void CleanComponent()
        {
            if (messageCollection.Count == PaneManagerContextEditor.SaveLine(1396822))
            {
                throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(98407));
            }

            SelectionLayout.AddAssembly(childVariable.RemoveImage);

            messageCollection.Pop();
        }

        /// <summary>
        /// Sets the queryHandle entry to activeOutput and replaces RemoveImage with whatever
        /// StubService.DisposeMethod returns for it. EditConfig later sets the same entry back to
        /// null.
        /// </summary>
        public virtual void RemoveProcess()
        {
            childVariable[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            childVariable.RemoveImage = StubService.DisposeMethod(childVariable.RemoveImage);
        }

        /// <summary>
        /// lastPropStore turns the ProcessSerializer into a name, which
        /// SelectionLayout.SelectMenuItem emits.
        /// </summary>
        public void ClearResource(ProcessSerializer lineAvailable)
        {
            string dataCommand = lastPropStore.FormatTeltanex(lineAvailable);

            SelectionLayout.SelectMenuItem(childVariable.RemoveImage, dataCommand);
        }

        /// <summary>
        /// Emits six numbers through SelectionLayout.ProcessMenu, the same call SelectProcess uses
        /// for its two transforms. SelectIcon, SaveDevice and ExtractStub fill the six slots in
        /// fixed patterns.
        /// </summary>
        public void ResolveImage(double lineAvailable, double managerInitialized, double activeMessage,
            double lastPropStore, double childVariable, double messageCollection)
        {
            SelectionLayout.ProcessMenu(this.childVariable.RemoveImage, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
        }

        /// <summary>
        /// Places its two arguments in the last two slots and looked-up values in the first four.
        /// </summary>
        public void SelectIcon(double lineAvailable, double managerInitialized)
        {
            ResolveImage(PaneManagerContextEditor.AttachDrive(1396826), PaneManagerContextEditor.AttachDrive(1396834), PaneManagerContextEditor.AttachDrive(1396842), PaneManagerContextEditor.AttachDrive(1396850), lineAvailable, managerInitialized);
        }

        /// <summary>
        /// Places its arguments in the first and fourth slots, the ones that hold the cosine terms
        /// in ExtractStub, with looked-up values elsewhere.
        /// </summary>
        public void SaveDevice(double lineAvailable, double managerInitialized)
        {
            ResolveImage(lineAvailable, PaneManagerContextEditor.AttachDrive(1396858), PaneManagerContextEditor.AttachDrive(1396866), managerInitialized, PaneManagerContextEditor.AttachDrive(1396874), PaneManagerContextEditor.AttachDrive(1396882));
        }

        /// <summary>
        /// Fills the first four slots with cos, sin, -sin, cos of the negated angle scaled by a
        /// looked-up ratio, and the last two with looked-up values. Sine and cosine are rounded to
        /// float before being widened back. An angle of 0 gives 1, 0, 0, 1, up to the sign of zero.
        /// </summary>
        public void ExtractStub(double lineAvailable)
        {
            float sinAngle = (float)Math.Sin(-lineAvailable * PaneManagerContextEditor.AttachDrive(1396890) / PaneManagerContextEditor.AttachDrive(1396898));
            float cosAngle = (float)Math.Cos(-lineAvailable * PaneManagerContextEditor.AttachDrive(1396906) / PaneManagerContextEditor.AttachDrive(1396914));

            ResolveImage(cosAngle, sinAngle, -sinAngle, cosAngle, PaneManagerContextEditor.AttachDrive(1396922), PaneManagerContextEditor.AttachDrive(1396930));
        }

        /// <summary>
        /// The AssemblyStream gets its two numbers and this NetworkSet as owner before
        /// NavigateActivity runs, so that call sees all three.
        /// </summary>
        public void AttachCommand(AssemblyStream lineAvailable, double managerInitialized, double activeMessage)
        {
            lineAvailable.CloneMemory = managerInitialized;
            lineAvailable.AddDockingPane = activeMessage;
            lineAvailable.EditMenuItem = this;
            lineAvailable.NavigateActivity();
        }

        /// <summary>
        /// FormatTeltanex family. The five-number form supplies both the number and the
        /// ContextStream from lookups. Each six-argument form supplies the one it lacks.
        /// </summary>
        public void FormatTeltanex(DeviceConverter lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable)
        {
            FormatTeltanex(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1396938), (ContextStream)PaneManagerContextEditor.SaveLine(1396946));
        }

        public void FormatTeltanex(DeviceConverter lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            FormatTeltanex(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, (ContextStream)PaneManagerContextEditor.SaveLine(1396950));
        }

        public void FormatTeltanex(DeviceConverter lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, ContextStream messageCollection)
        {
            FormatTeltanex(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, PaneManagerContextEditor.AttachDrive(1396954), messageCollection);
        }

        /// <summary>
        /// Validates the converter, and rejects a width or height equal to its looked-up value. A
        /// FormContext whose RegisterMenuItem state matches runs FindProcess. An AttachSelection
        /// stream with no AddAssembly is registered. The ClearResource name goes out through
        /// ExtractTemplate, and FreeActivator follows when the stream was registered.
        /// </summary>
        public void FormatTeltanex(DeviceConverter lineAvailable, double managerInitialized,
            double activeMessage, double lastPropStore, double childVariable, double messageCollection, ContextStream activeManager)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98470), IconConverterContextEditor.NavigateXmlFile(98493));
            }

            if (lastPropStore == PaneManagerContextEditor.AttachDrive(1396962))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(98321), IconConverterContextEditor.NavigateXmlFile(98546));
            }

            if (childVariable == PaneManagerContextEditor.AttachDrive(1396970))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(98332), IconConverterContextEditor.NavigateXmlFile(98613));
            }

            FormContext arg = lineAvailable as FormContext;
            // RegisterMenuItem is turned into 1 or 0 and compared with a looked-up integer;
            // FindProcess runs only on a match.
            if (arg != null && (arg.RegisterMenuItem ? 1 : 0) == PaneManagerContextEditor.SaveLine(1396978))
            {
                arg.FindProcess();
            }

            string managerData = this.lastPropStore.SaveDevice(lineAvailable.ClearResource);
            int settingsConnection = ((int)activeManager & PaneManagerContextEditor.SaveLine(1396986)) == PaneManagerContextEditor.SaveLine(1396990) ? PaneManagerContextEditor.SaveLine(1396998) : PaneManagerContextEditor.SaveLine(1396994);
            int commandConnection = ((int)activeManager & PaneManagerContextEditor.SaveLine(1397002)) == PaneManagerContextEditor.SaveLine(1397006) ? PaneManagerContextEditor.SaveLine(1397014) : PaneManagerContextEditor.SaveLine(1397010);
            bool commandSerializer = PaneManagerContextEditor.SaveLine(1397018) != 0;

            if (lineAvailable.AttachSelection != null && lineAvailable.AttachSelection.AddAssembly == null)
            {
                NavigateAssembly(lineAvailable.AttachSelection);

                commandSerializer = PaneManagerContextEditor.SaveLine(1397026) != 0;
            }

            // The per-axis values are width over QuoteComponent and height over ChangeDomain; for
            // example, width 200 with QuoteComponent 100 gives 2. The last argument records
            // whether the converter is an OutlineTable.
            SelectionLayout.ExtractTemplate(this.childVariable.RemoveImage, managerData, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, lastPropStore / lineAvailable.QuoteComponent, childVariable / lineAvailable.ChangeDomain, settingsConnection, commandConnection, lineAvailable is OutlineTable);

            if (commandSerializer)
            {
                FreeActivator();
            }
        }

        /// <summary>
        /// Both LoadCommand forms forward the name, and optionally the helper, to
        /// SelectionLayout.BatchBuildNetwork on RemoveImage.
        /// </summary>
        public void LoadCommand(string lineAvailable)
        {
            SelectionLayout.BatchBuildNetwork(childVariable.RemoveImage, lineAvailable);
        }

        public void LoadCommand(string lineAvailable, AddinHelper managerInitialized)
        {
            SelectionLayout.BatchBuildNetwork(childVariable.RemoveImage, lineAvailable, managerInitialized);
        }

        /// <summary>
        /// Sends a looked-up name with categoryHandle set to nextVersion. Within this class each
        /// call is followed by CheckAddin.
        /// </summary>
        public void IncreaseDockingPane()
        {
            AddinHelper arg = new AddinHelper();
            arg[SelectionLoader.categoryHandle] = SelectionLoader.nextVersion;
            LoadCommand(IconConverterContextEditor.NavigateXmlFile(98682), arg);
        }

        /// <summary>
        /// Emits SelectionLayout.DetachClient. FreeActivator produces the same output after
        /// NavigateAssembly registrations.
        /// </summary>
        public void CheckAddin()
        {
            SelectionLayout.DetachClient(childVariable.RemoveImage);
        }

        /// <summary>
        /// Binds a stream to the current id. A stream with no owner, or owned by lastPropStore, is
        /// bound to lastPropStore as a PaneInvoker and given an AspectService; a stream owned
        /// elsewhere keeps its owner and gets a RegistrySite. LoadCommand then sends a looked-up
        /// prefix plus CopyMethod, QuoteWindow records the pairing, and the counter advances.
        /// Example: with activeMessage 7, the service, the Component and QuoteWindow all receive 7.
        /// </summary>
        public void NavigateAssembly(StreamService lineAvailable)
        {
            if (lineAvailable == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98701));
            }

            // Both checks run before any change, so a rejected stream leaves the counter and the
            // stream untouched.
            if (string.IsNullOrEmpty(lineAvailable.CopyMethod))
            {
                throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(98766));
            }

            if (lineAvailable.DetachStore == null || lineAvailable.DetachStore == lastPropStore)
            {
                // The as cast assigns null when lastPropStore is not a PaneInvoker, leaving the
                // stream's DetachStore null.
                lineAvailable.DetachStore = lastPropStore as PaneInvoker;
                lineAvailable.ResolveNetwork(new AspectService(activeMessage));
            }
            else
            {
                RegistrySite arg = new RegistrySite();
                arg.DetachStore = lastPropStore as PaneInvoker;
                arg.HidePartition = activeMessage;
                lineAvailable.ResolveNetwork(arg);
            }

            AddinHelper arg1 = new AddinHelper();
            arg1[SelectionLoader.uriInstance] = new Component(activeMessage);

            LoadCommand(IconConverterContextEditor.NavigateXmlFile(1671) + lineAvailable.CopyMethod, arg1);

            lastPropStore.QuoteWindow(activeMessage, lineAvailable);

            // The counter advances after every registration, so the next call gets a new id; a
            // FreeActivator call is expected to follow this registration.
            activeMessage += PaneManagerContextEditor.SaveLine(1397034);
        }

        /// <summary>
        /// Sends a named LoadCommand and returns its id. It reuses an id already stored under
        /// uriInstance in the helper, or takes the next one from the shared counter when
        /// AttachConnection returns a looked-up sentinel. An empty name throws
        /// ArgumentNullException here, not ArgumentException.
        /// </summary>
        public AspectService NavigateAssembly(string lineAvailable, AddinHelper managerInitialized)
        {
            if (string.IsNullOrEmpty(lineAvailable))
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98914));
            }

            // A null helper is replaced by a new one, so the id stored in it is not visible to the
            // caller, only through the returned AspectService.
            if (managerInitialized == null)
            {
                managerInitialized = new AddinHelper();
            }

            int optionActivator = managerInitialized.AttachConnection(SelectionLoader.uriInstance, PaneManagerContextEditor.SaveLine(1397038));

            if (optionActivator == PaneManagerContextEditor.SaveLine(1397042))
            {
                optionActivator = activeMessage; activeMessage += PaneManagerContextEditor.SaveLine(1397046);
                managerInitialized[SelectionLoader.uriInstance] = new Component(optionActivator);
            }

            // The prefix is the same looked-up one the stream overload uses, added only when
            // missing so that a name already carrying it is not prefixed twice.
            if (!lineAvailable.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
            {
                lineAvailable = IconConverterContextEditor.NavigateXmlFile(1671) + lineAvailable;
            }

            LoadCommand(lineAvailable, managerInitialized);

            return new AspectService(optionActivator);
        }

        /// <summary>
        /// Produces the same output as CheckAddin; used after NavigateAssembly registrations in
        /// ExitToolbar, FormatTeltanex and SelectProcess.
        /// </summary>
        public void FreeActivator()
        {
            CheckAddin();
        }
    }
}
