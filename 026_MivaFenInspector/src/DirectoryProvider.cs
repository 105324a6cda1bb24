/*
 * Turns operator values into StubDictionary entries and collects them in generatorInitialized.
 * FindPartition runs once per operator with its numeric and object operands. It keeps a stack of
 * DatabaseProvider states in syncObjectID, which it pushes, pops or updates, and it reads the top
 * state whenever it builds an entry. An object operand that resolves to a WindowType either yields
 * one entry here or, for the second CleanPackage kind, starts a nested DirectoryProvider whose
 * entries are appended. Another operator builds one entry from an inline resource set read through
 * nextMessage.
 */
using MivaFen.Graphics.Operators;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    class DirectoryProvider : MemoryLoader
    {
        /// <summary>
        /// When true, WindowType entries come from AddinLoader.OrderPartition instead of being
        /// built field by field. The flag is also copied to nested providers and passed to
        /// BatchBuildQueue.
        /// </summary>
        bool firstCancel;
        /// <summary>
        /// Holds entries in the order their operators were handled, including entries gathered from
        /// nested providers. ListXmlFile returns this same list object.
        /// </summary>
        List<StubDictionary> generatorInitialized;

        /// <summary>
        /// Starts with an empty entry list, and the base receives no DatabaseProvider.
        /// </summary>
        internal DirectoryProvider(TextFileStack lineAvailable, byte[] managerInitialized)
            : base(lineAvailable, managerInitialized)
        {
            generatorInitialized = new List<StubDictionary>();
        }

        /// <summary>
        /// This form lets a nested provider continue from an existing DatabaseProvider state, as
        /// the nested WindowType branch of FindPartition does.
        /// </summary>
        internal DirectoryProvider(TextFileStack lineAvailable, DatabaseProvider managerInitialized, byte[] activeMessage)
            : base(lineAvailable, managerInitialized, activeMessage)
        {
            generatorInitialized = new List<StubDictionary>();
        }

        internal bool AttachSelection { get { return firstCancel; } set { firstCancel = value; } }
        internal List<StubDictionary> ListXmlFile { get { return generatorInitialized; } }

        /// <summary>
        /// Dispatches on the integer value of lineAvailable, and a value that matches none of the
        /// five branches has no effect. managerInitialized holds the numeric operands and
        /// activeMessage the object operands.
        /// </summary>
        public override void FindPartition(PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
        {
            if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(2630533))
            {
                // Pushes a new state that is first handed the current top through AttachCommand.
                // Later updates then go to this new state until the pop branch removes it. This
                // needs at least one state already on the stack.
                DatabaseProvider labelPartition = new DatabaseProvider();
                labelPartition.AttachCommand(syncObjectID.Peek());
                syncObjectID.Push(labelPartition);
            }
            else
                if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(2630537))
                {
                    // Discards the top state and returns to the one beneath it, and the popped
                    // value is not used.
                    DatabaseProvider ask = syncObjectID.Pop();
                }
                else
                    if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(2630541))
                    {
                        // Six numeric operands, taken at constant indexes, form an ActionEventArgs
                        // that is applied to the top state's SortRegistry through DetachStore.
                        ActionEventArgs o = new ActionEventArgs(managerInitialized[PaneManagerContextEditor.SaveLine(2630545)], managerInitialized[PaneManagerContextEditor.SaveLine(2630549)], managerInitialized[PaneManagerContextEditor.SaveLine(2630553)],
                            managerInitialized[PaneManagerContextEditor.SaveLine(2630557)], managerInitialized[PaneManagerContextEditor.SaveLine(2630561)], managerInitialized[PaneManagerContextEditor.SaveLine(2630565)]);
                        DatabaseProvider x = syncObjectID.Peek();
                        x.SortRegistry.DetachStore(o);
                    }
                    else
                        if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(2630569))
                        {
                            // The as cast gives null when the operand is not a DriveLoader.
                            DriveLoader valName = activeMessage[PaneManagerContextEditor.SaveLine(2630573)] as DriveLoader;

                            // Resolves the operand against the valuesCollection entry of
                            // currentPropStore. Anything that is not a WindowType leaves this
                            // operator without effect.
                            WindowType operators = TextFileStack.ExtractTemplate(currentPropStore as AddinHelper,
                                SelectionLoader.valuesCollection, valName) as WindowType;
                            if (operators != null)
                            {
                                DatabaseProvider thum = syncObjectID.Peek();

                                // The CleanPackage string decides between building one entry here
                                // and handing the object to a nested provider. Any other string
                                // adds nothing.
                                string valStream = operators.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
                                if (valStream == IconConverterContextEditor.NavigateXmlFile(14702))
                                {
                                    StubDictionary writeEntry = null;
                                    OptionsConverter valResources;

                                    if (firstCancel)
                                    {
                                        // The three flags passed to OrderPartition come from
                                        // constants, and its last argument is null.
                                        writeEntry = AddinLoader.OrderPartition(operators, PaneManagerContextEditor.SaveLine(2630577) != 0, PaneManagerContextEditor.SaveLine(2630581) != 0, PaneManagerContextEditor.SaveLine(2630585) != 0, null);
                                    }
                                    else
                                    {
                                        // When built by hand, DetachRegistry and AddAssembly come
                                        // from lookups with constant defaults. ResolveNetwork is
                                        // set only when the firstMessage entry exists.
                                        writeEntry = new StubDictionary();

                                        writeEntry.DetachRegistry = operators.AttachConnection(SelectionLoader.pathInstance, PaneManagerContextEditor.SaveLine(2630589));

                                        valResources = operators[SelectionLoader.firstMessage];
                                        if (valResources != null)
                                        {
                                            writeEntry.ResolveNetwork = SolutionOptions.ViewVector(valResources);
                                        }

                                        writeEntry.AddAssembly = operators.SaveMemory(SelectionLoader.sessionPosition, PaneManagerContextEditor.SaveLine(2630593) != 0);
                                        writeEntry.DisableAssistant = operators;
                                    }
                                    // ShowConnection is set on both paths, from the resolved
                                    // DriveLoader.
                                    writeEntry.ShowConnection = valName.AddMethod;

                                    // The same ActionList array goes to the top state's
                                    // SortRegistry through DisableAssistant and is stored on the
                                    // entry as SelectProcess.
                                    ActionList[] valActions = new ActionList[PaneManagerContextEditor.SaveLine(2630597)];
                                    valActions[PaneManagerContextEditor.SaveLine(2630601)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630605), PaneManagerContextEditor.AttachDrive(2630613));
                                    valActions[PaneManagerContextEditor.SaveLine(2630621)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630625), PaneManagerContextEditor.AttachDrive(2630633));
                                    valActions[PaneManagerContextEditor.SaveLine(2630641)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630645), PaneManagerContextEditor.AttachDrive(2630653));
                                    valActions[PaneManagerContextEditor.SaveLine(2630661)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630665), PaneManagerContextEditor.AttachDrive(2630673));
                                    thum.SortRegistry.DisableAssistant(valActions);
                                    writeEntry.SelectProcess = valActions;
                                    writeEntry.SaveAspect = operators.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.SaveLine(2630681));
                                    writeEntry.OrderComponent = operators.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.SaveLine(2630685));

                                    // FreeView is derived only when the test of ExitToolbar
                                    // against a constant gives the outcome fixed by the second
                                    // constant. It equals SaveAspect times a constant factor
                                    // divided by ExitToolbar, so SaveAspect 300 and ExitToolbar
                                    // 150 give twice that factor. ExitToolbar is not set in this
                                    // method and keeps the value the entry was built with.
                                    if ((writeEntry.ExitToolbar == PaneManagerContextEditor.AttachDrive(2630689)) == (PaneManagerContextEditor.SaveLine(2630697) != 0))
                                        writeEntry.FreeView = writeEntry.SaveAspect * PaneManagerContextEditor.SaveLine(2630701) / writeEntry.ExitToolbar;


                                    // RemoveGroup is derived the same way, from OrderComponent and
                                    // EditBuilder.
                                    if ((writeEntry.EditBuilder == PaneManagerContextEditor.AttachDrive(2630705)) == (PaneManagerContextEditor.SaveLine(2630713) != 0))
                                        writeEntry.RemoveGroup = writeEntry.OrderComponent * PaneManagerContextEditor.SaveLine(2630717) / writeEntry.EditBuilder;

                                    // A BuildBitmap first receives the entry's ExitToolbar and
                                    // EditBuilder, and only then are its own FreeView and
                                    // RemoveGroup derived from them, so the copies must come
                                    // first.
                                    if (writeEntry.BuildBitmap != null)
                                    {
                                        writeEntry.BuildBitmap.ExitToolbar = writeEntry.ExitToolbar;
                                        writeEntry.BuildBitmap.EditBuilder = writeEntry.EditBuilder;
                                        writeEntry.SelectProcess = valActions;

                                        if ((writeEntry.BuildBitmap.ExitToolbar == PaneManagerContextEditor.AttachDrive(2630721)) == (PaneManagerContextEditor.SaveLine(2630729) != 0))
                                            writeEntry.BuildBitmap.FreeView = writeEntry.BuildBitmap.SaveAspect * PaneManagerContextEditor.SaveLine(2630733) / writeEntry.BuildBitmap.ExitToolbar;


                                        if ((writeEntry.BuildBitmap.EditBuilder == PaneManagerContextEditor.AttachDrive(2630737)) == (PaneManagerContextEditor.SaveLine(2630745) != 0))
                                            writeEntry.BuildBitmap.RemoveGroup = writeEntry.BuildBitmap.OrderComponent * PaneManagerContextEditor.SaveLine(2630749) / writeEntry.BuildBitmap.EditBuilder;
                                    }
                                    // Only the first CleanPackage kind adds an entry directly.
                                    generatorInitialized.Add(writeEntry);
                                }
                                else
                                    if (valStream == IconConverterContextEditor.NavigateXmlFile(21684))
                                    {
                                        // When a SolutionList sits under cancelEnabled, its
                                        // SavePage value becomes an ActionEventArgs. thum is then
                                        // replaced by the result of DatabaseProvider.TestSelection
                                        // and updated with that ActionEventArgs. Without a
                                        // SolutionList, the nested provider gets the current top
                                        // state itself.
                                        SolutionList templateForm = operators[SelectionLoader.cancelEnabled] as SolutionList;
                                        ActionEventArgs aro;
                                        if (templateForm != null)
                                        {
                                            aro = new ActionEventArgs(templateForm.SavePage());
                                            thum = DatabaseProvider.TestSelection(thum);
                                            thum.SortRegistry.DetachStore(aro);
                                        }

                                        // The nested provider processes the WindowType's SaveMenu
                                        // content, given lastQuery and pathDisposed, and inherits
                                        // the AttachSelection flag.
                                        DirectoryProvider builder = new DirectoryProvider(lastQuery, thum, pathDisposed);
                                        // The urlSet entry holds this provider's resources only
                                        // while AllocateBookmark runs, which makes them visible to
                                        // the nested content, and it is cleared afterwards.
                                        operators[SelectionLoader.urlSet] = (OptionsConverter)(currentPropStore as AddinHelper);
                                        builder.SaveMenu = operators;
                                        builder.AttachSelection = firstCancel;
                                        builder.AllocateBookmark(operators.SaveMenu, PaneManagerContextEditor.SaveLine(2630753) != 0, PaneManagerContextEditor.SaveLine(2630757) != 0);
                                        operators[SelectionLoader.urlSet] = null;
                                        // Appends the nested entries after those already in this
                                        // list, starting and stepping by the loop's constants.
                                        for (int k = PaneManagerContextEditor.SaveLine(2630761); k < builder.ListXmlFile.Count; k += PaneManagerContextEditor.SaveLine(2630765))
                                        {
                                            generatorInitialized.Add(builder.ListXmlFile[k]);
                                        }
                                    }
                            }
                        }
                        else
                            if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(2630769))
                            {
                                // Reads an inline resource set through nextMessage, using
                                // pathDisposed, and builds one entry with a null ShowConnection
                                // from it.
                                AddinHelper stack = nextMessage.EditConfig(pathDisposed, PaneManagerContextEditor.SaveLine(2630773), PaneManagerContextEditor.SaveLine(2630777));
                                StubDictionary option = new StubDictionary();

                                option.ShowConnection = null;

                                // The ActionList array has the same shape as in the WindowType
                                // branch and is also registered on the top state.
                                ActionList[] valActions = new ActionList[PaneManagerContextEditor.SaveLine(2630781)];
                                valActions[PaneManagerContextEditor.SaveLine(2630785)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630789), PaneManagerContextEditor.AttachDrive(2630797));
                                valActions[PaneManagerContextEditor.SaveLine(2630805)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630809), PaneManagerContextEditor.AttachDrive(2630817));
                                valActions[PaneManagerContextEditor.SaveLine(2630825)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630829), PaneManagerContextEditor.AttachDrive(2630837));
                                valActions[PaneManagerContextEditor.SaveLine(2630845)] = new ActionList(PaneManagerContextEditor.AttachDrive(2630849), PaneManagerContextEditor.AttachDrive(2630857));
                                DatabaseProvider thum = syncObjectID.Peek();
                                thum.SortRegistry.DisableAssistant(valActions);
                                option.SelectProcess = valActions;
                                // SaveAspect, and OrderComponent below, fall back to a second key
                                // when the first lookup returns the compared constant. A value
                                // stored only under the alternative key therefore still reaches
                                // the entry.
                                option.SaveAspect = stack.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.SaveLine(2630865));
                                if (option.SaveAspect == PaneManagerContextEditor.SaveLine(2630869))
                                    option.SaveAspect = stack.AttachConnection(IconConverterContextEditor.NavigateXmlFile(14991), PaneManagerContextEditor.SaveLine(2630873));

                                option.OrderComponent = stack.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.SaveLine(2630877));
                                if (option.OrderComponent == PaneManagerContextEditor.SaveLine(2630881))
                                    option.OrderComponent = stack.AttachConnection(IconConverterContextEditor.NavigateXmlFile(49316), PaneManagerContextEditor.SaveLine(2630885));

                                // These derivations match the WindowType branch and use the values
                                // after the fallbacks above have run.
                                if ((option.ExitToolbar == PaneManagerContextEditor.AttachDrive(2630889)) == (PaneManagerContextEditor.SaveLine(2630897) != 0))
                                    option.FreeView = option.SaveAspect * PaneManagerContextEditor.SaveLine(2630901) / option.ExitToolbar;


                                if ((option.EditBuilder == PaneManagerContextEditor.AttachDrive(2630905)) == (PaneManagerContextEditor.SaveLine(2630913) != 0))
                                    option.RemoveGroup = option.OrderComponent * PaneManagerContextEditor.SaveLine(2630917) / option.EditBuilder;

                                // Reads one byte from RebuildAddin. A second byte is consumed only
                                // when the first byte matches one constant and the peeked next
                                // byte matches another, so both bytes are passed over.
                                int valMax = nextMessage.RebuildAddin.ReadByte();
                                if (valMax == PaneManagerContextEditor.SaveLine(2630921))
                                {
                                    if (nextMessage.RebuildAddin.Peek() == PaneManagerContextEditor.SaveLine(2630925))
                                    {
                                        valMax = nextMessage.RebuildAddin.ReadByte();
                                    }
                                }

                                // BatchBuildQueue receives a TextFileStack over currentPropStore,
                                // the inline resources and the AttachSelection flag. A non-null
                                // result supplies DetachVector, ResolveNetwork and DetachRegistry.
                                StubDictionary valLoader = BatchBuildQueue(new TextFileStack(currentPropStore as AspectStack), stack, firstCancel, null);

                                if (valLoader != null)
                                {
                                    option.DetachVector = valLoader.DetachVector;
                                    option.ResolveNetwork = valLoader.ResolveNetwork;
                                    option.DetachRegistry = valLoader.DetachRegistry;
                                }
                                else
                                {
                                    // This fallback runs when BatchBuildQueue returns null.
                                    // ResolveNetwork comes from the firstMessage entry or an
                                    // alternative key and stays unset when neither exists, while
                                    // DetachRegistry gets the same second-key fallback as
                                    // SaveAspect.
                                    OptionsConverter content = stack[SelectionLoader.firstMessage];
                                    if (content == null)
                                        content = stack[IconConverterContextEditor.NavigateXmlFile(500075)];

                                    if (content != null)
                                        option.ResolveNetwork = SolutionOptions.ViewVector(content);

                                    option.DetachRegistry = stack.AttachConnection(SelectionLoader.pathInstance, PaneManagerContextEditor.SaveLine(2630929));
                                    if (option.DetachRegistry == PaneManagerContextEditor.SaveLine(2630933))
                                        option.DetachRegistry = stack.AttachConnection(IconConverterContextEditor.NavigateXmlFile(651432), PaneManagerContextEditor.SaveLine(2630937));
                                }
                                // Each run of this branch that reaches this point adds exactly one
                                // entry.
                                generatorInitialized.Add(option);
                            }
        }
    }
}
