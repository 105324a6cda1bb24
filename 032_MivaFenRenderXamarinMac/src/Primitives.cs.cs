/*
 * Keeps the drawing state for one PdfRenderingSurface and turns path, image and tiled-pattern
 * requests into calls on helper objects that draw onto that surface. State lives in three matrices
 * and in a stack of ConnectionList entries. The top entry supplies the current box, an optional
 * mask and a blend value. The stack starts with one entry sized to the surface, and SearchDatabase
 * never removes it. The path methods and IncreaseStore all run the same sequence: reset the
 * helpers, feed the path, limit currentNames to the top box, pick a renderer plus a blend-indexed
 * pathInitialized entry, attach the top mask, and hand everything to uriCount. The pattern methods
 * draw tiles through a child LineType onto a temporary surface and then copy it back through
 * UncheckStore.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

// ReSharper disable ParameterHidesMember

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Each instance owns all of its helper objects, matrices and state stack. The pattern methods
    /// build a second LineType over a temporary surface, and that instance keeps state separate
    /// from this one.
    /// </summary>
    internal class LineType
    {
        /// <summary>
        /// Holds the constructor's second argument. It is passed to handlerPosition.SearchDatabase
        /// to obtain the ResourceAttribute renderer for each draw and copy, and it is forwarded
        /// unchanged to child LineType instances.
        /// </summary>
        private readonly int activeOptions;
        /// <summary>
        /// Holds the constructor's third argument. It is given to InsertXmlFile on the target
        /// surface and on every mask surface Exit creates, and it is forwarded to child LineType
        /// instances.
        /// </summary>
        private readonly int parentFilter;

        /// <summary>
        /// Current drawing transform, rebuilt by UnregisterAddin from versionPosition and a
        /// supplied matrix. Paths are transformed with it, PublishStore measures images with it,
        /// and IncreaseStore inverts it for image sources.
        /// </summary>
        private PdfMatrix cancelID;

        /// <summary>
        /// Slot read and written only through UncheckEmulator.
        /// </summary>
        private object messageCount;

        /// <summary>
        /// Base matrix that UnregisterAddin starts from. It is replaced by DeleteQueue and read
        /// through DetachQueue.
        /// </summary>
        private PdfMatrix versionPosition = new PdfMatrix();

        /// <summary>
        /// Matrix that the pattern methods combine with each pattern's own Matrix. It is set only
        /// by UnregisterOptions.
        /// </summary>
        private PdfMatrix pathSet = new PdfMatrix();

        /// <summary>
        /// State stack. The top entry's ServerTable gives the box, the mask and a flag used by
        /// Exit, and the top entry's messageCount gives the blend value used to index
        /// pathInitialized.
        /// </summary>
        private readonly Stack<ConnectionList> namesInstance = new Stack<ConnectionList>();

        /// <summary>
        /// Sixteen renderer objects indexed by the integer value of the top entry's PdfBlendMode. A
        /// blend value outside 0 to 15 throws IndexOutOfRangeException at the lookup.
        /// </summary>
        private readonly DriveResolver[] pathInitialized = new DriveResolver[16];

        /// <summary>
        /// Reused settings object handed to uriCount. Its mask field and flag are overwritten on
        /// every draw, which is why each path sets lastFilter.lastFilter to null when no mask
        /// applies.
        /// </summary>
        private readonly PathSettings lastFilter = new PathSettings();

        /// <summary>
        /// Reused holder that CheckVector loads with the top mask and its box before it is placed
        /// in lastFilter.
        /// </summary>
        private DirectoryScope activePropStore;

        /// <summary>
        /// Reset by IncreaseDevice before each path or image draw. It is also given to the
        /// DockingPaneLoader held in urlEnabled.
        /// </summary>
        private StubStack userDataHeader;

        private DockingPaneLoader urlEnabled;

        /// <summary>
        /// Reset together with userDataHeader before each draw. It was passed to the DeviceStack in
        /// variableHandle when that was built.
        /// </summary>
        private SymbolDictionary queryToken;

        /// <summary>
        /// Reset before each draw, then passed with every path that variableHandle receives.
        /// </summary>
        private CommandSerializer idHandle;

        /// <summary>
        /// Receives the path after CheckDomain has been given a width or scale value. It is then
        /// handed to currentNames.
        /// </summary>
        private DeviceStack variableHandle;

        /// <summary>
        /// Gets the clip coordinates through ReduceSymbol and the prepared path through OpenPane or
        /// PublishStore, then goes to uriCount as the first argument.
        /// </summary>
        private SymbolTable currentNames;

        /// <summary>
        /// Final consumer of each draw: ClearVector for paths and UpdateSelection for images. Its
        /// activeOptions value is passed to each child LineType.
        /// </summary>
        private DialogManager uriCount;

        /// <summary>
        /// Holds released mask surfaces. SearchDatabase gives masks back through UpdateSelection,
        /// and Exit asks ClearVector for one of the needed size before creating a new one.
        /// </summary>
        private BookmarkHelper parentLine;

        /// <summary>
        /// Target surface. Every renderer, and every mask or temporary surface this class makes, is
        /// obtained from it.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface handlerPosition;

        /// <summary>
        /// The parameter names do not match the fields they fill. The surface goes to
        /// handlerPosition, the second argument to the activeOptions field, the third to the
        /// parentFilter field, and the int array only to the DialogManager in uriCount.
        /// </summary>
        internal LineType(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeOptions,
                                  int parentFilter,
                                  int messageCount,
                                  int[] cancelID)
        {
            handlerPosition = activeOptions;
            this.activeOptions = parentFilter;
            this.parentFilter = messageCount;

            this.cancelID = new PdfMatrix();
            versionPosition = new PdfMatrix();
            pathSet = new PdfMatrix();
            lastFilter = new PathSettings();
            userDataHeader = new StubStack();
            urlEnabled = new DockingPaneLoader(userDataHeader);
            queryToken = new SymbolDictionary();
            idHandle = new CommandSerializer();
            variableHandle = new DeviceStack(1.0, queryToken);
            currentNames = new SymbolTable(urlEnabled);
            uriCount = new DialogManager(cancelID);
            activePropStore = new DirectoryScope();
            parentLine = new BookmarkHelper();
            namesInstance = new Stack<ConnectionList>();

            // The same value is later given to each mask surface created in Exit.
            activeOptions.InsertXmlFile(messageCount);

            // Base state: both bounding boxes start as the full surface bounds. Its activeOptions
            // box is the one that drawing clips to and that pattern tiling fills.
            ServerTable SelectFile = new ServerTable();
            SelectFile.cancelID = new MivaFen.Rendering.Core.BoundingBox(activeOptions.Bounds);
            SelectFile.activeOptions = new MivaFen.Rendering.Core.BoundingBox(activeOptions.Bounds);

            ConnectionList CloseFile = new ConnectionList();
            CloseFile.parentFilter = SelectFile;

            // This base entry is never popped, because SearchDatabase stops at one remaining
            // entry. Peek in every method therefore has an entry to return.
            namesInstance.Push(CloseFile);

            // Positions follow PdfBlendMode's integer values. Positions 0, 13, 14 and 15 each hold
            // a separate AssemblyEditor instance.
            pathInitialized = new DriveResolver[]
                              {
                                  new AssemblyEditor(),
                                  new AspectTree(),
                                  new ViewLoader(),
                                  new VectorDesigner(),
                                  new BitmapType(),
                                  new SymbolSettings(),
                                  new EditorProvider(),
                                  new Network(),
                                  new PaneLoader(),
                                  new CommandSet(),
                                  new OptionsProvider(),
                                  new AssistantStack(),
                                  new ConditionSettings(),
                                  new AssemblyEditor(),
                                  new AssemblyEditor(),
                                  new AssemblyEditor()
                              };
        }

        /// <summary>
        /// Stores any object a caller wants kept with this state; nothing else in the class touches
        /// it.
        /// </summary>
        internal object UncheckEmulator
        {
            get
            {
                return messageCount;
            }

            set
            {
                messageCount = value;
            }
        }

        /// <summary>
        /// Returns the base matrix last given to DeleteQueue, or the one made at construction.
        /// </summary>
        internal PdfMatrix DetachQueue
        {
            get
            {
                return versionPosition;
            }
        }

        /// <summary>
        /// The target surface given to the constructor.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface ExtractFile
        {
            get
            {
                return handlerPosition;
            }
        }

        /// <summary>
        /// Returns the mask stored on the top entry's ServerTable, which is null when none has been
        /// set.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ReduceSymbol()
        {
            return namesInstance.Peek().parentFilter.parentFilter;
        }

        /// <summary>
        /// Rebuilds the drawing transform from the base: cancelID is first set from
        /// versionPosition, then multiplied by the argument. A later DeleteQueue has no effect on
        /// cancelID until this runs again.
        /// </summary>
        internal void UnregisterAddin(PdfMatrix activeOptions)
        {
            cancelID.UpdateFrom(versionPosition);
            cancelID.Multiply(activeOptions);
        }

        /// <summary>
        /// Replaces the base matrix with a new PdfMatrix built from the argument. The current
        /// transform cancelID keeps its value until UnregisterAddin is called.
        /// </summary>
        internal void DeleteQueue(PdfMatrix activeOptions)
        {
            versionPosition = new PdfMatrix(activeOptions);
        }

        /// <summary>
        /// Sets the matrix that UnregisterReference and ShowPage combine with each pattern's
        /// Matrix. No other method reads it.
        /// </summary>
        internal void UnregisterOptions(PdfMatrix activeOptions)
        {
            pathSet = new PdfMatrix(activeOptions);
        }

        /// <summary>
        /// Reports the top entry's box as left, top, width and height through the four ref
        /// parameters. Their incoming values are ignored.
        /// </summary>
        internal void OpenTreeNode(
            ref int activeOptions,
            ref int parentFilter,
            ref int messageCount,
            ref int cancelID)
        {
            ConnectionList CreateDatabase = namesInstance.Peek();

            activeOptions = CreateDatabase.parentFilter.activeOptions.X1;
            parentFilter = CreateDatabase.parentFilter.activeOptions.Y1;
            messageCount = CreateDatabase.parentFilter.activeOptions.Width;
            cancelID = CreateDatabase.parentFilter.activeOptions.Height;
        }

        /// <summary>
        /// Forwards the four bytes, in argument order, to Clear on the target surface.
        /// </summary>
        internal void ReplaceBitmap(byte activeOptions, byte parentFilter, byte messageCount, byte cancelID)
        {
            handlerPosition.Clear(activeOptions, parentFilter, messageCount, cancelID);
        }

        /// <summary>
        /// Pushes a new entry built from the current top entry and tagged with the given name.
        /// SearchDatabase can later pop back to it by that name, and PublishCommand then changes
        /// the new entry's blend value, not the one below.
        /// </summary>
        internal void SavePane(string activeOptions)
        {
            ConnectionList DeactivateFile = new ConnectionList(namesInstance.Peek());
            DeactivateFile.activeOptions = activeOptions;
            namesInstance.Push(DeactivateFile);
        }

        /// <summary>
        /// Sets the blend value on the top entry only. It chooses which pathInitialized object
        /// later draws and copies use, until the entry is popped.
        /// </summary>
        internal void PublishCommand(PdfBlendMode activeOptions)
        {
            namesInstance.Peek().messageCount = activeOptions;
        }

        /// <summary>
        /// Blend value of the top entry.
        /// </summary>
        internal PdfBlendMode OpenPane()
        {
            return namesInstance.Peek().messageCount;
        }


        /// <summary>
        /// With a null name this pops exactly one entry. With a name it pops until it has popped an
        /// entry with that name, compared by string content, or until only the base entry is left.
        /// Example: with the stack base, "a", "b", the name "a" pops "b" then "a", and an unknown
        /// name also pops both. With only the base entry left nothing happens.
        /// </summary>
        internal void SearchDatabase(string activeOptions)
        {
            if (namesInstance.Count > 1)
            {
                ConnectionList PerformCommand;

                if (activeOptions != null)
                {
                    PerformCommand = namesInstance.Pop();

                    // The loop body is empty; the pop in the iterator runs after each failed
                    // comparison, and the entry that ends the loop is left in PerformCommand.
                    for (; (PerformCommand.activeOptions != activeOptions) && (namesInstance.Count > 1); PerformCommand = namesInstance.Pop())
                    {
                    }
                }
                else
                {
                    PerformCommand = namesInstance.Pop();
                }

                // Only that last popped entry has its mask considered here. Entries popped earlier
                // in the loop are dropped without this step.
                if (PerformCommand.parentFilter.messageCount != null)
                {
                    // Groups copied by SavePane share the parent's mask object. Releasing a shared
                    // mask would clear the mask of the group below, so it is released only if it
                    // differs by reference from the group now on top.
                    if ((object)PerformCommand.parentFilter.messageCount != (object)namesInstance.Peek().parentFilter.messageCount)
                    {
                        ((object)PerformCommand.parentFilter.messageCount as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Clear(0);
                        // The mask is cleared to 0 and handed to parentLine, where Exit can fetch
                        // it again for a mask of the same size.
                        parentLine.UpdateSelection(PerformCommand.parentFilter.messageCount);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path with a stroke context and a colour given as a byte array of at least four
        /// entries. The helpers are reset in the same order every draw method uses. The path goes
        /// to variableHandle without cancelID; the transform reaches currentNames.PublishStore
        /// together with the stroke context instead.
        /// </summary>
        internal void RemoveView(
            MivaFen.Rendering.Core.GraphicPath activeOptions,
            MivaFen.Rendering.Core.StrokeContext parentFilter,
            bool messageCount,
            byte[] cancelID)
        {
            userDataHeader.IncreaseDevice();
            queryToken.IncreaseDevice();

            idHandle.IncreaseDevice();

            currentNames.ExtractFile();

            // The transform's Expansion, raised to at least 1, goes to CheckDomain. For example,
            // 0.25 becomes 1, while 3.0 stays 3.0.
            double versionPosition = this.cancelID.Expansion;
            if (versionPosition < 1.0)
            {
                versionPosition = 1;
            }

            variableHandle.CheckDomain(versionPosition);

            variableHandle.UnregisterAddin(activeOptions, false, idHandle);

            ConnectionList DispatchFile = namesInstance.Peek();

            // Limits currentNames to the top entry's box, given by its corner coordinates rather
            // than by width and height.
            currentNames.ReduceSymbol(DispatchFile.parentFilter.activeOptions.X1,
                                DispatchFile.parentFilter.activeOptions.Y1,
                                DispatchFile.parentFilter.activeOptions.X2,
                                DispatchFile.parentFilter.activeOptions.Y2);

            // The opacity used by the final ClearVector comes from PublishStore. It receives the
            // stroke context, the current transform, a factor of 1 and the caller's flag.
            double opacity = currentNames.PublishStore(variableHandle, parentFilter, this.cancelID, 1d, false, messageCount);
            // Puts the fourth byte in the top eight bits and the first three below it in order.
            // Example: 0x10, 0x20, 0x30, 0xFF packs to 0xFF102030, which as an int is -15720400.
            // Any fourth byte of 128 or more gives a negative value.
            int activeColor = (cancelID[3] << 24) + (cancelID[0] << 16) + (cancelID[1] << 8) + cancelID[2];

            var defaultTool = pathInitialized[0];

            // The renderer is fetched from the target surface afresh on each draw, using the
            // activeOptions field.
            ResourceAttribute FetchFile = handlerPosition.SearchDatabase(this.activeOptions);

            lastFilter.urlEnabled = FetchFile.FindPane(activeColor);
            // The renderer's pathSet is set from the blend table on every draw, so a blend value
            // changed with PublishCommand takes effect on the next call.
            FetchFile.pathSet = pathInitialized[(int)DispatchFile.messageCount];

            // When the top entry has a mask, activePropStore is loaded with it and with the top
            // box as left, top, width and height before being attached to lastFilter.
            if (DispatchFile.parentFilter.parentFilter != null)
            {
                activePropStore.CheckVector(DispatchFile.parentFilter.parentFilter,
                                 DispatchFile.parentFilter.activeOptions.X1,
                                 DispatchFile.parentFilter.activeOptions.Y1,
                                 DispatchFile.parentFilter.activeOptions.Width,
                                 DispatchFile.parentFilter.activeOptions.Height);

                lastFilter.lastFilter = activePropStore;
            }
            else
            {
                // The assignment is needed because lastFilter is reused, and a mask attached by an
                // earlier draw would otherwise still apply.
                lastFilter.lastFilter = null;
            }

            // The drawing happens here, after currentNames holds the path and clip and lastFilter
            // holds the current mask.
            uriCount.ClearVector(currentNames, lastFilter, FetchFile, false, opacity);
        }

        /// <summary>
        /// Fills a path with a fill mode. Unlike RemoveView, the path is fed together with cancelID
        /// and flag true, currentNames takes it through OpenPane, the fill mode goes in through
        /// DetachQueue, and the draw uses opacity 1.
        /// </summary>
        internal void CloseDialog(MivaFen.Rendering.Core.GraphicPath activeOptions,
                                   MivaFen.Graphics.PdfFillMode parentFilter,
                                   bool messageCount,
                                   byte[] cancelID)
        {
            userDataHeader.IncreaseDevice();
            queryToken.IncreaseDevice();

            idHandle.IncreaseDevice();

            currentNames.ExtractFile();

            // A fill always passes 1 here, whatever the transform's Expansion is.
            variableHandle.CheckDomain(1);
            variableHandle.ReduceSymbol(activeOptions, this.cancelID, true, idHandle);

            ConnectionList DispatchFile = namesInstance.Peek();
            currentNames.ReduceSymbol(DispatchFile.parentFilter.activeOptions.X1, 
                                DispatchFile.parentFilter.activeOptions.Y1,
                                DispatchFile.parentFilter.activeOptions.X2, 
                                DispatchFile.parentFilter.activeOptions.Y2);

            currentNames.OpenPane(variableHandle, 0);
            currentNames.DetachQueue = parentFilter;

            var defaultTool = pathInitialized[0];

            // Same packing as in RemoveView: the fourth byte becomes the top eight bits.
            int activeColor = (cancelID[3] << 24) + (cancelID[0] << 16) + (cancelID[1] << 8) + cancelID[2];

            ResourceAttribute FetchFile = handlerPosition.SearchDatabase(this.activeOptions);

            lastFilter.urlEnabled = FetchFile.FindPane(activeColor);
            // The flag is set only around ClearVector and set back to false afterwards. A later
            // RemoveView or Exit, neither of which sets it, therefore finds it false.
            lastFilter.pathInitialized = messageCount;

            FetchFile.pathSet = pathInitialized[(int)DispatchFile.messageCount];

            if (DispatchFile.parentFilter.parentFilter != null)
            {
                activePropStore.CheckVector(DispatchFile.parentFilter.parentFilter,
                                 DispatchFile.parentFilter.activeOptions.X1,
                                 DispatchFile.parentFilter.activeOptions.Y1,
                                 DispatchFile.parentFilter.activeOptions.Width,
                                 DispatchFile.parentFilter.activeOptions.Height);

                lastFilter.lastFilter = activePropStore;
            }
            else
            {
                lastFilter.lastFilter = null;
            }

            uriCount.ClearVector(currentNames, lastFilter, FetchFile, false, 1d);

            lastFilter.pathInitialized = false;
        }

        /// <summary>
        /// Renders a path into a mask surface instead of onto the target, then records that mask
        /// and its box on the top entry through BuildAspect. A non-null StrokeContext makes the
        /// path a stroke; otherwise it is filled with the fill mode. The last flag, together with
        /// the top entry's pathSet flag, selects the unbounded mode described below.
        /// </summary>
        internal void Exit(MivaFen.Rendering.Core.GraphicPath activeOptions,
                            MivaFen.Rendering.Core.StrokeContext parentFilter,
                            MivaFen.Graphics.PdfFillMode messageCount,
                            bool cancelID)
        {
            userDataHeader.IncreaseDevice();
            queryToken.IncreaseDevice();

            idHandle.IncreaseDevice();

            currentNames.ExtractFile();

            variableHandle.CheckDomain(1);

            // For a stroke, the path is fed with a newly constructed PdfMatrix and flag false, and
            // the transform reaches PublishStore later. For a fill, it is fed with cancelID and
            // flag true, as in CloseDialog.
            if (parentFilter != null)
            {
                variableHandle.ReduceSymbol(activeOptions, new PdfMatrix(), false, idHandle);
            }
            else
            {
                variableHandle.ReduceSymbol(activeOptions, this.cancelID, true, idHandle);
            }

            ConnectionList DispatchFile = namesInstance.Peek();

            // Only when both the top entry's pathSet flag and this call's flag are true is the
            // clip set to ±999999 instead of the top box. The same condition later skips clamping
            // the mask box and skips the top entry's mask.
            if (DispatchFile.parentFilter.pathSet == true && cancelID == true)
            {
                currentNames.ReduceSymbol(-999999, -999999, 999999, 999999);
            }
            else
            {
                currentNames.ReduceSymbol(DispatchFile.parentFilter.activeOptions.X1, 
                                    DispatchFile.parentFilter.activeOptions.Y1,
                                    DispatchFile.parentFilter.activeOptions.X2, 
                                    DispatchFile.parentFilter.activeOptions.Y2);
            }

            double opacity = 1;

            if (parentFilter != null)
            {
                // Scale for the stroke is |M11|, or |M12| when M11 is below 0.0001, as happens
                // after a 90-degree rotation. Example: rotating 90 degrees and scaling by 2 gives
                // M11 0 and |M12| 2, so 2 is used.
                double filled = System.Math.Abs(this.cancelID.M11);

                if (filled < 0.0001)
                {
                    filled = System.Math.Abs(this.cancelID.M12);
                }

                opacity = currentNames.PublishStore(variableHandle, parentFilter, this.cancelID, filled, false, false);
            }
            else
            {
                // The fill branch matches CloseDialog: OpenPane takes the path, DetachQueue the
                // fill mode, and the opacity stays 1.
                currentNames.OpenPane(variableHandle, 0);
                currentNames.DetachQueue = messageCount;

                opacity = 1;
            }

            IMaskRenderingSurface filterMask = null;
            // When currentNames.firstAddress.PrintXmlFile is true, the mask box is built from four
            // of firstAddress's values, with 1 added to the last two. Otherwise it is a
            // default-constructed BoundingBox.
            Rendering.Core.BoundingBox filterBounds = currentNames.firstAddress.PrintXmlFile == true 
                                    ? new Rendering.Core.BoundingBox(currentNames.firstAddress.versionPosition, currentNames.firstAddress.pathSet, currentNames.firstAddress.namesInstance + 1, currentNames.firstAddress.pathInitialized + 1) 
                                    : new Rendering.Core.BoundingBox();

            // Outside the unbounded mode, the right and bottom edges are clamped to the top box.
            // For example, an X2 of 1200 against a box X2 of 800 becomes 800.
            if (!(DispatchFile.parentFilter.pathSet == true && cancelID == true))
            {
                if (filterBounds.X2 > DispatchFile.parentFilter.activeOptions.X2)
                {
                    filterBounds.X2 = DispatchFile.parentFilter.activeOptions.X2;
                }

                if (filterBounds.Y2 > DispatchFile.parentFilter.activeOptions.Y2)
                {
                    filterBounds.Y2 = DispatchFile.parentFilter.activeOptions.Y2;
                }
            }

            // A mask surface is made only when the box has positive width and height. Otherwise
            // filterMask stays null, and BuildAspect below records null with that box; for example
            // X1 10 and X2 10 give no mask.
            if (filterBounds.X2 > filterBounds.X1 && filterBounds.Y2 > filterBounds.Y1)
            {
                // A released mask of the same width and height is taken from parentLine first. A
                // new one is created from the target surface only when none comes back, and it is
                // given the same parentFilter value as the target.
                filterMask = parentLine.ClearVector(filterBounds.Width, filterBounds.Height);

                if (filterMask == null)
                {
                    filterMask = handlerPosition.UnregisterOptions(filterBounds.X1, filterBounds.Y1, filterBounds.Width, filterBounds.Height);
                    ((object)filterMask as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).InsertXmlFile(this.parentFilter);
                }
                else
                {
                    // A reused mask is moved to the new box by rewriting all four of its
                    // MaskBounds edges.
                    filterMask.MaskBounds.X1 = filterBounds.X1;
                    filterMask.MaskBounds.Y1 = filterBounds.Y1;
                    filterMask.MaskBounds.X2 = filterBounds.X2;
                    filterMask.MaskBounds.Y2 = filterBounds.Y2;
                }

                // The path is drawn through the mask's own renderer, so it lands in the mask
                // surface and not on the target.
                ResourceAttribute FetchFile = filterMask.GetMaskRenderer() as ResourceAttribute;

                if (DispatchFile.parentFilter.parentFilter != null)
                {
                    // In the unbounded mode the top entry's mask is not applied while drawing the
                    // new mask.
                    if (!DispatchFile.parentFilter.pathSet || !cancelID)
                    {
                        activePropStore.CheckVector(DispatchFile.parentFilter.parentFilter,
                                         DispatchFile.parentFilter.activeOptions.X1,
                                         DispatchFile.parentFilter.activeOptions.Y1,
                                         DispatchFile.parentFilter.activeOptions.Width,
                                         DispatchFile.parentFilter.activeOptions.Height);

                        lastFilter.lastFilter = activePropStore;
                    }
                    else
                    {
                        lastFilter.lastFilter = null;
                    }
                }
                else
                {
                    lastFilter.lastFilter = null;
                }

                // The blend entry is not set here, so this renderer keeps whatever pathSet the
                // mask's renderer already holds.
                uriCount.ClearVector(currentNames, lastFilter, FetchFile, false, opacity);
            }

            // The top entry's ServerTable receives the mask (possibly null), its box and this
            // call's flag. This happens whether or not a mask surface was drawn.
            DispatchFile.parentFilter.BuildAspect(filterMask, filterBounds, cancelID);
        }

        /// <summary>
        /// Sets the top entry's mask from a rectangle. The box x, y, x+w, y+h is intersected with
        /// the top box; for example 5, 5, 20, 10 gives 5, 5, 25, 15 before intersection. If the top
        /// entry has a messageCount object, its Extract over the intersected box becomes the new
        /// mask.
        /// </summary>
        internal void DisconnectClient(
                                       int activeOptions,
                                       int parentFilter,
                                       int messageCount,
                                       int cancelID)
        {
            ConnectionList CommitFile = namesInstance.Peek();

            Rendering.Core.BoundingBox InsertFile = new Rendering.Core.BoundingBox(activeOptions,
                                       parentFilter,
                                       activeOptions + messageCount,
                                       parentFilter + cancelID);

            InsertFile = Rendering.Core.BoundingBox.Intersect(InsertFile, CommitFile.parentFilter.activeOptions);

            IMaskRenderingSurface NotifyWorkbench = null;

            if (CommitFile.parentFilter.messageCount != null)
            {
                NotifyWorkbench = CommitFile.parentFilter.messageCount.Extract(InsertFile);
            }

            // Without a messageCount object, BuildAspect receives a null mask and only the box,
            // with flag false.
            CommitFile.parentFilter.BuildAspect(NotifyWorkbench, InsertFile, false);
        }

        /// <summary>
        /// Hands the given mask to CheckVector on the top entry's ServerTable.
        /// </summary>
        internal void AllocateClient(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface activeOptions)
        {
            namesInstance.Peek().parentFilter.CheckVector(activeOptions);
        }

        /// <summary>
        /// Draws an image source onto the unit square 0,0 to 1,1 transformed by cancelID. Each
        /// source gets an AssistantStream built from the inverse of cancelID combined with a
        /// scaling of 1/width and 1/height of its DisconnectClient; for a 200 by 100 image the
        /// factors are 0.005 and 0.01. The optional second source is, in JoinFile, the one built
        /// from the image's Mask, and its CloseDialog runs before drawing starts.
        /// </summary>
        internal void IncreaseStore(DirectoryList activeOptions, DirectoryList parentFilter, bool messageCount)
        {
            PdfMatrix OpenFile = new PdfMatrix(cancelID);
            // The scaling is multiplied onto the current transform first, and only the combined
            // matrix is inverted.
            OpenFile.Multiply(PdfMatrix.ScaledMatrix(1d / activeOptions.DisconnectClient.Width, 1d / activeOptions.DisconnectClient.Height));
            OpenFile.Invert();
            activeOptions.Exit = new AssistantStream(OpenFile);

            if (parentFilter != null)
            {
                PdfMatrix CreateFile = new PdfMatrix(cancelID);
                CreateFile.Multiply(PdfMatrix.ScaledMatrix(1d / parentFilter.DisconnectClient.Width, 1d / parentFilter.DisconnectClient.Height));
                CreateFile.Invert();
                parentFilter.Exit = new AssistantStream(CreateFile);

                parentFilter.CloseDialog();
            }

            userDataHeader.IncreaseDevice();
            queryToken.IncreaseDevice();

            idHandle.IncreaseDevice();

            currentNames.ExtractFile();

            variableHandle.CheckDomain(1);

            // The drawn area is the unit square, fed with cancelID so it covers the image's place
            // on the target.
            Rendering.Core.GraphicPath InstallFile = new GroupConverter(new double[] { 0, 0, 1, 1 });
            variableHandle.ReduceSymbol(InstallFile, cancelID, false, idHandle);

            ConnectionList DeleteFile = namesInstance.Peek();

            currentNames.ReduceSymbol(DeleteFile.parentFilter.activeOptions.X1, 
                                DeleteFile.parentFilter.activeOptions.Y1,
                                DeleteFile.parentFilter.activeOptions.X2, 
                                DeleteFile.parentFilter.activeOptions.Y2);

            currentNames.OpenPane(variableHandle, 0);

            ResourceAttribute ListDatabase = handlerPosition.SearchDatabase(this.activeOptions);
            // FindPane receives 0 here instead of a packed colour value.
            lastFilter.urlEnabled = ListDatabase.FindPane(0);
            ListDatabase.pathSet = pathInitialized[(int)DeleteFile.messageCount];

            if (DeleteFile.parentFilter.parentFilter != null)
            {
                activePropStore.CheckVector(DeleteFile.parentFilter.parentFilter,
                                 DeleteFile.parentFilter.activeOptions.X1,
                                 DeleteFile.parentFilter.activeOptions.Y1,
                                 DeleteFile.parentFilter.activeOptions.Width,
                                 DeleteFile.parentFilter.activeOptions.Height);

                lastFilter.lastFilter = activePropStore;
            }
            else
            {
                lastFilter.lastFilter = null;
            }

            // For a target of exactly 1 by 1 pixel and a DeploymentType source (the Bilinear
            // choice in ViewMemory), the first strip of its PdfImageStream is averaged. Each byte
            // position within a triple is summed over all triples, divided with integer division,
            // and written back to every triple. Example: 10,20,30,30,40,50 becomes
            // 20,30,40,20,30,40.
            if (handlerPosition.Width == 1 && handlerPosition.Height == 1 && activeOptions is DeploymentType)
            {
                byte[] ReplaceDatabase = (activeOptions.DisconnectClient.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
                int strip1R = 0;
                int strip1G = 0;
                int strip1B = 0;

                for (int i = 0; i < ReplaceDatabase.Length; i += 3)
                {
                    strip1R += ReplaceDatabase[i];
                    strip1G += ReplaceDatabase[i + 1];
                    strip1B += ReplaceDatabase[i + 2];
                }

                strip1R /= ReplaceDatabase.Length / 3;
                strip1G /= ReplaceDatabase.Length / 3;
                strip1B /= ReplaceDatabase.Length / 3;

                for (int i = 0; i < ReplaceDatabase.Length; i += 3)
                {
                    ReplaceDatabase[i] = (byte)strip1R;
                    ReplaceDatabase[i + 1] = (byte)strip1G;
                    ReplaceDatabase[i + 2] = (byte)strip1B;
                }
            }

            // Set only around UpdateSelection and then reset, as in CloseDialog.
            lastFilter.pathInitialized = messageCount;
            uriCount.UpdateSelection(currentNames, lastFilter, ListDatabase, activeOptions);
            lastFilter.pathInitialized = false;
        }

        /// <summary>
        /// Measures the unit square under cancelID in target units. The width is the length of the
        /// transformed edge (0,0)-(1,0) and the height the length of (1,0)-(1,1), each rounded by
        /// adding 0.5 and truncating. Example: scaling by 300 and 150 gives 300 and 150; a
        /// 45-degree rotation with scale 100 gives 100 for both.
        /// </summary>
        private void PublishStore(out int activeOptions, out int parentFilter)
        {
            double x0 = 0, y0 = 0;
            this.cancelID.TransformPoint(0, 0, ref x0, ref y0);
            double x1 = 0, y1 = 0;
            this.cancelID.TransformPoint(1, 0, ref x1, ref y1);
            double x2 = 0, y2 = 0;
            this.cancelID.TransformPoint(1, 1, ref x2, ref y2);

            activeOptions = (int)(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
            parentFilter = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
        }


        /// <summary>
        /// Draws an opaque image. If PublishStore's size is no larger than the image's pixel size
        /// in both directions, the downscaling mode applies; otherwise the upscaling mode does.
        /// Example: a 400 by 300 image drawn at 200 by 150 uses OpaqueImageDownscalingMode, and at
        /// 500 by 150 it uses OpaqueImageUpscalingMode.
        /// </summary>
        internal void ViewMemory(MivaFen.Content.PdfVisualImage activeOptions,
                                  double parentFilter,
                                  bool messageCount,
                                  MivaFen.Rendering.PdfRendererImageOptions cancelID)
        {
            this.PublishStore(out int InsertFile, out int versionPosition);

            DirectoryList ReplaceDirectory = null;

            // The initial Bicubic is always replaced by one of the two option values before the
            // switch.
            MivaFen.Rendering.PdfRendererImageScalingMode pathSet = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

            if (InsertFile <= activeOptions.Width && versionPosition <= activeOptions.Height)
            {
                pathSet = cancelID.OpaqueImageDownscalingMode;
            }
            else
            {
                pathSet = cancelID.OpaqueImageUpscalingMode;
            }

            switch (pathSet)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    // The opacity, from 0 to 1, becomes a byte by multiplying by 255 and rounding:
                    // 0.5 gives 128 and 1 gives 255.
                    ReplaceDirectory = new DirectoryInfo(activeOptions, null, (byte)((parentFilter) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    ReplaceDirectory = new DeploymentType(activeOptions, null, (byte)((parentFilter) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    // The Bicubic source also receives a Dialog prepared with ClearBookmark. Every
                    // Dialog in this class is set up with the same two steps before use.
                    Dialog OpenDatabase = new Dialog();
                    OpenDatabase.ClearBookmark(new ComponentEventArgs(), true);

                    ReplaceDirectory = new ActivatorTree(activeOptions, null, OpenDatabase, (byte)((parentFilter) * 255 + 0.5));
                    break;
            }

            // No second source is passed, so IncreaseStore draws this image alone.
            this.IncreaseStore(ReplaceDirectory, null, messageCount);
        }

        /// <summary>
        /// Draws an image that has a Mask. A second source is built from the mask when its
        /// BitsPerComponent is 1 or 8, and it is passed to IncreaseStore with the main source. Any
        /// other bit depth, or no Mask at all, leaves the second source null, so only the image is
        /// drawn.
        /// </summary>
        internal void JoinFile(MivaFen.Content.PdfVisualImage activeOptions,
                              double parentFilter,
                              bool messageCount,
                              MivaFen.Rendering.PdfRendererImageOptions cancelID)
        {
            this.PublishStore(out int DeactivateFile, out int pathSet);

            DirectoryList ClearServices = null;
            DirectoryList createDixItemFile = null;

            if (activeOptions.Mask != null)
            {
                int activePropStore = activeOptions.Mask.BitsPerComponent;

                switch (activePropStore)
                {
                    case 1:
                        {
                            // Fixed byte table given only to the two 1-bit mask sources.
                            byte[] setPath = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                            // The mask gets the Dialog-based source when the target is no larger
                            // than the mask in both directions or the mask's Interpolate is true;
                            // otherwise it gets the plain one.
                            if ((DeactivateFile <= activeOptions.Mask.Width && pathSet <= activeOptions.Mask.Height) || activeOptions.Mask.Interpolate == true)
                            {
                                Dialog ReplaceExport = new Dialog();
                                ReplaceExport.ClearBookmark(new ComponentEventArgs(), true);

                                createDixItemFile = new ViewEventArgs(activeOptions.Mask, null, ReplaceExport, setPath, (byte)((parentFilter) * 255 + 0.5));
                            }
                            else
                            {
                                createDixItemFile = new TextFileManager(activeOptions.Mask, null, setPath, (byte)((parentFilter) * 255 + 0.5));
                            }
                        }
                        break;

                    case 8:
                        {
                            // The 8-bit case follows the same test, choosing ProjectAttribute with
                            // a Dialog or EditorManager without one.
                            if ((DeactivateFile <= activeOptions.Mask.Width && pathSet <= activeOptions.Mask.Height) || activeOptions.Mask.Interpolate == true)
                            {
                                Dialog ReplaceExport = new Dialog();
                                ReplaceExport.ClearBookmark(new ComponentEventArgs(), true);

                                createDixItemFile = new ProjectAttribute(activeOptions.Mask, null, ReplaceExport, (byte)((parentFilter) * 255 + 0.5));
                            }
                            else
                            {
                                createDixItemFile = new EditorManager(activeOptions.Mask, null, (byte)((parentFilter) * 255 + 0.5));
                            }
                        }
                        break;

                    default:
                        break;
                }
            }

            MivaFen.Rendering.PdfRendererImageScalingMode OpenFile = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

            // The main image's mode comes from the Transparent options and is compared against the
            // image's own size, not the mask's.
            if (DeactivateFile <= activeOptions.Width && pathSet <= activeOptions.Height)
            {
                OpenFile = cancelID.TransparentImageDownscalingMode;
            }
            else
            {
                OpenFile = cancelID.TransparentImageUpscalingMode;
            }

            switch (OpenFile)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    // PackageTable does not receive the mask source, while the Bilinear and
                    // Bicubic sources take it as their last argument. IncreaseStore receives it in
                    // every case.
                    ClearServices = new PackageTable(activeOptions, null, (byte)((parentFilter) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    ClearServices = new AddinScope(activeOptions, null, (byte)((parentFilter) * 255 + 0.5), createDixItemFile);
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    Dialog OpenDatabase = new Dialog();
                    OpenDatabase.ClearBookmark(new ComponentEventArgs(), true);

                    ClearServices = new DeploymentSettings(activeOptions, null, OpenDatabase, (byte)((parentFilter) * 255 + 0.5), createDixItemFile);
                    break;
            }

            this.IncreaseStore(ClearServices, createDixItemFile, messageCount);
        }

        /// <summary>
        /// Indexed-image counterpart of ViewMemory. The modes come from IndexedImageDownscalingMode
        /// and IndexedImageUpscalingMode and select EditorManager, AddinFactory or
        /// ProjectAttribute.
        /// </summary>
        internal void FindRegistry(MivaFen.Content.PdfVisualImage activeOptions,
                                  double parentFilter,
                                  bool messageCount,
                                  MivaFen.Rendering.PdfRendererImageOptions cancelID)
        {
            this.PublishStore(out int FetchDatabase, out int versionPosition);

            DirectoryList BrowseDirectory = null;

            MivaFen.Rendering.PdfRendererImageScalingMode OpenDatabase = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

            if (FetchDatabase <= activeOptions.Width && versionPosition <= activeOptions.Height)
            {
                OpenDatabase = cancelID.IndexedImageDownscalingMode;
            }
            else
            {
                OpenDatabase = cancelID.IndexedImageUpscalingMode;
            }

            switch (OpenDatabase)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    // EditorManager is also the type JoinFile uses for an 8-bit mask without a
                    // Dialog.
                    BrowseDirectory = new EditorManager(activeOptions, null, (byte)((parentFilter) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    BrowseDirectory = new AddinFactory(activeOptions, null, (byte)((parentFilter) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    Dialog OpenDatabase1 = new Dialog();
                    OpenDatabase1.ClearBookmark(new ComponentEventArgs(), true);

                    BrowseDirectory = new ProjectAttribute(activeOptions, null, OpenDatabase1, (byte)((parentFilter) * 255 + 0.5));
                    break;
            }

            this.IncreaseStore(BrowseDirectory, null, messageCount);
        }

        /// <summary>
        /// Also uses the Indexed modes, but passes the byte array to every source. Note the
        /// argument order: opacity comes third and the IncreaseStore flag fourth.
        /// </summary>
        internal void ConnectDomain(
                                  MivaFen.Content.PdfVisualImage activeOptions,
                                  byte[] parentFilter,
                                  double messageCount,
                                  bool cancelID,
                                  MivaFen.Rendering.PdfRendererImageOptions versionPosition)
        {
            this.PublishStore(out int FetchDatabase, out int pathSet);

            DirectoryList RevertServices = null;

            MivaFen.Rendering.PdfRendererImageScalingMode pathInitialized = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

            if (FetchDatabase <= activeOptions.Width && pathSet <= activeOptions.Height)
            {
                pathInitialized = versionPosition.IndexedImageDownscalingMode;
            }
            else
            {
                pathInitialized = versionPosition.IndexedImageUpscalingMode;
            }

            switch (pathInitialized)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    // TextFileManager also serves the 1-bit mask case in JoinFile, there with the
                    // fixed table instead of this array.
                    RevertServices = new TextFileManager(activeOptions, null, parentFilter, (byte)((messageCount) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    RevertServices = new NodeAttribute(activeOptions, null, parentFilter, (byte)((messageCount) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    Dialog OpenDatabase = new Dialog();
                    OpenDatabase.ClearBookmark(new ComponentEventArgs(), true);

                    RevertServices = new ViewEventArgs(activeOptions, null, OpenDatabase, parentFilter, (byte)((messageCount) * 255 + 0.5));
                    break;
            }

            this.IncreaseStore(RevertServices, null, cancelID);
        }

        /// <summary>
        /// Uses the same argument order and byte array as ConnectDomain, with modes taken from the
        /// BlackWhiteImage options and OptionsInvoker for Bicubic.
        /// </summary>
        internal void UnregisterDatabase(
                                  MivaFen.Content.PdfVisualImage activeOptions,
                                  byte[] parentFilter,
                                  double messageCount,
                                  bool cancelID,
                                  MivaFen.Rendering.PdfRendererImageOptions versionPosition)
        {
            this.PublishStore(out int NavigateGroup, out int versionPosition1);

            DirectoryList ListDatabase = null;

            MivaFen.Rendering.PdfRendererImageScalingMode image2 = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

            if (NavigateGroup <= activeOptions.Width && versionPosition1 <= activeOptions.Height)
            {
                image2 = versionPosition.BlackWhiteImageDownscalingMode;
            }
            else
            {
                image2 = versionPosition.BlackWhiteImageUpscalingMode;
            }

            switch (image2)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    ListDatabase = new TextFileManager(activeOptions, null, parentFilter, (byte)((messageCount) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    ListDatabase = new NodeAttribute(activeOptions, null, parentFilter, (byte)((messageCount) * 255 + 0.5));
                    break;

                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    Dialog OpenDatabase = new Dialog();
                    OpenDatabase.ClearBookmark(new ComponentEventArgs(), true);

                    ListDatabase = new OptionsInvoker(activeOptions, null, OpenDatabase, parentFilter, (byte)((messageCount) * 255 + 0.5));
                    break;
            }

            this.IncreaseStore(ListDatabase, null, cancelID);
        }

        /// <summary>
        /// Copies a whole surface. The source rectangle starts at the surface's own Bounds.X1 and
        /// Y1 and covers its full width and height. It is placed at parentFilter, messageCount on
        /// the target with no mask and 0 as the final argument.
        /// </summary>
        internal void UncheckStore(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeOptions,
                            int parentFilter,
                            int messageCount)
        {
            this.UncheckStore(activeOptions, activeOptions.Bounds.X1, activeOptions.Bounds.Y1, activeOptions.Width, activeOptions.Height, parentFilter, messageCount, null, 0);
        }

        /// <summary>
        /// The parameters are, in order: source, source x, source y, width, height, target x,
        /// target y, mask, and a final int passed on unchanged. The renderer is chosen as for
        /// drawing, so the top entry's blend value applies to the copy.
        /// </summary>
        internal void UncheckStore(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeOptions,
                                    int parentFilter,
                                    int messageCount,
                                    int cancelID,
                                    int versionPosition,
                                    int pathSet,
                                    int namesInstance,
                                    MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface pathInitialized,
                                    int lastFilter)
        {
            ResourceAttribute PaneLoader = this.handlerPosition.SearchDatabase(this.activeOptions);

            ConnectionList ConditionProvider = this.namesInstance.Peek();
            PaneLoader.pathSet = this.pathInitialized[(int)ConditionProvider.messageCount];

            PaneLoader.NavigateGroup(activeOptions,
                                       parentFilter,
                                       messageCount,
                                       cancelID,
                                       versionPosition,
                                       pathSet,
                                       namesInstance,
                                       pathInitialized,
                                       lastFilter);
        }

        /// <summary>
        /// Fills the top entry's box with copies of a pattern tile. It finds the tile indices that
        /// can touch the box and draws each visible tile, clipped to the box, onto a box-sized
        /// temporary surface through a child LineType. It then copies that surface to the box's X1,
        /// Y1 with the top entry's mask, adjusted by the opacity parentFilter. An empty box returns
        /// before anything is created.
        /// </summary>
        internal void UnregisterReference(MivaFen.Rendering.Core.GraphicPattern activeOptions, double parentFilter)
        {
            ConnectionList OpenFile = namesInstance.Peek();

            if (OpenFile.parentFilter.activeOptions.Width == 0 || OpenFile.parentFilter.activeOptions.Height == 0)
            {
                return;
            }

            Rendering.Core.BoundingBox InstallFile = OpenFile.parentFilter.activeOptions;

            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface ListDatabase = activeOptions.Tile;

            // The pattern-to-target matrix combines pathSet with the pattern's own Matrix.
            PdfMatrix ListDatabase1 = new PdfMatrix(pathSet);
            ListDatabase1.Multiply(activeOptions.Matrix);

            // Grid case: the Bbox starts at the origin and equals XStep by YStep, and the matrix
            // reports IsScaled or Is90Rotated. Tiles then sit on a regular grid and are placed
            // from the translation plus whole multiples of the tile size.
            bool SelectFile = activeOptions.Bbox[0] == 0 && activeOptions.Bbox[1] == 0 && activeOptions.Bbox[2] == activeOptions.XStep && activeOptions.Bbox[3] == activeOptions.YStep &&
                (ListDatabase1.IsScaled() || ListDatabase1.Is90Rotated());

            double[] ProcessContent = ListDatabase1.TransformRectangle(activeOptions.Bbox[0], activeOptions.Bbox[1], activeOptions.Bbox[2], activeOptions.Bbox[3]);

            // Tile width and height in target units, taken from the transformed Bbox.
            double CreateFile = ProcessContent[2] - ProcessContent[0];
            double CreateServices = ProcessContent[3] - ProcessContent[1];

            int UploadAsset = (int)CreateFile;
            int UploadAsset1 = (int)CreateServices;

            // The integer sizes are divisors in the grid step below. A tile narrower than one unit
            // would give 0 and is raised to 1; for example, a width of 0.6 truncates to 0 and
            // becomes 1.
            if (UploadAsset == 0)
            {
                UploadAsset = 1;
            }

            if (UploadAsset1 == 0)
            {
                UploadAsset1 = 1;
            }

            PdfMatrix PerformCommand = new PdfMatrix(ListDatabase1);
            PerformCommand.Invert();

            // The target box is mapped back into pattern space to find the range of tile indices.
            double[] extruder = PerformCommand.TransformRectangle(InstallFile.X1, InstallFile.Y1, InstallFile.X2, InstallFile.Y2);

            // Tile i covers Bbox[0]+i*XStep to Bbox[2]+i*XStep, so i runs from
            // floor((left-Bbox[2])/XStep) to ceil((right-Bbox[0])/XStep). Example: left 0, right
            // 100, Bbox 0 to 10 and XStep 10 give -1 to 10; rows follow the same rule.
            int DeactivateFile = (int)System.Math.Floor((extruder[0] - activeOptions.Bbox[2]) / activeOptions.XStep);
            int DiscardFile = (int)System.Math.Ceiling((extruder[2] - activeOptions.Bbox[0]) / activeOptions.XStep);
            int CreateDatabase = (int)System.Math.Floor((extruder[1] - activeOptions.Bbox[3]) / activeOptions.YStep);
            int DisableFile = (int)System.Math.Ceiling((extruder[3] - activeOptions.Bbox[1]) / activeOptions.YStep);

            if (SelectFile == true)
            {
                int F = (int)(ListDatabase1.TX + 0.5);
                int G = (int)(ListDatabase1.TY + 0.5);

                // C# integer division truncates toward zero, so when the edge lies before the
                // origin the quotient is lowered by one. Example: X1 5, F 20 and width 10 give
                // -15/10 = -1, which is lowered to -2. These grid values can only widen the range
                // found above.
                int FileOff = (InstallFile.X1 - F) / UploadAsset;
                if (InstallFile.X1 < F) { FileOff--; }

                if (FileOff < DeactivateFile) { DeactivateFile = FileOff; }

                // For the far edge the quotient is lowered when X2 is at or before the origin. It
                // can then only raise the end index.
                int FileUp = (InstallFile.X2 - F) / UploadAsset;
                if (InstallFile.X2 <= F) { FileUp--; }

                if (FileUp > DiscardFile) { DiscardFile = FileUp; }

                int DirOff = (InstallFile.Y1 - G) / UploadAsset1;
                if (InstallFile.Y1 < G) { DirOff--; }

                if (DirOff < CreateDatabase) { CreateDatabase = DirOff; }

                int DirUp = (InstallFile.Y2 - G) / UploadAsset1;
                if (InstallFile.Y2 <= G) { DirUp--; }

                if (DirUp > DisableFile) { DisableFile = DirUp; }
            }

            // Offset of the transformed Bbox corner from the translation. In the general case
            // every tile origin is shifted by it.
            double dX = ProcessContent[0] - ListDatabase1.TX;
            double dY = ProcessContent[1] - ListDatabase1.TY;

            // The temporary surface has the box's size. The child LineType has its own state stack
            // covering that surface and receives the same two settings values and uriCount's
            // activeOptions.
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface FetchDatabase = handlerPosition.CreateCompatibleSurface(0, 0, InstallFile.Width, InstallFile.Height);
            LineType PrintFile = new LineType(FetchDatabase, this.activeOptions, this.parentFilter, uriCount.activeOptions);

            // A nonzero ArgbFill is applied to the tile surface itself before any copy is made.
            if (activeOptions.ArgbFill != 0)
            {
                ListDatabase.SetColorForOpaquePixels(activeOptions.ArgbFill);
            }

            // If the first column would start right of the box's left edge, one more column is
            // added before it. Example: TX 14, first index 0, tile width 10 and X1 0 give xStart
            // 14, and the start index becomes -1.
            int xStart = (int)(ListDatabase1.TX + DeactivateFile * CreateFile + 0.5) - InstallFile.X1;

            if (xStart > 0) { DeactivateFile -= 1; }

            int yStart = (int)(ListDatabase1.TY + CreateDatabase * CreateServices + 0.5) - InstallFile.Y1;

            if (yStart > 0) { CreateDatabase -= 1; }


            // The top entry's mask is read before tiling and is used only for the final copy.
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface filterMask = OpenFile.parentFilter.parentFilter;

            if (SelectFile == true)
            {
                for (int i = DeactivateFile; i <= DiscardFile; i++)
                {
                    xStart = (int)(ListDatabase1.TX + i * CreateFile + 0.5) - InstallFile.X1;

                    // Columns lying wholly left or right of the box are skipped before any row
                    // work.
                    if (xStart + activeOptions.Tile.Bounds.Width < 0 || xStart >= InstallFile.Width)
                    {
                        continue;
                    }

                    int tileColOffset;
                    int relTileColOffset;

                    int tileColWidth;

                    // Clipping on the left: a column starting at -3 with a 10-wide tile copies
                    // from source x 3 to target x 0 with width 7.
                    if (xStart < 0)
                    {
                        tileColOffset = -xStart;
                        relTileColOffset = 0;
                        tileColWidth = activeOptions.Tile.Bounds.Width + xStart;
                    }
                    else
                    {
                        tileColOffset = 0;
                        relTileColOffset = xStart;
                        tileColWidth = activeOptions.Tile.Bounds.Width;
                    }

                    // Clipping on the right: a target x of 95 with width 10 in a 100-wide box is
                    // cut to width 5.
                    if (relTileColOffset + tileColWidth > InstallFile.Width)
                    {
                        tileColWidth = InstallFile.Width - relTileColOffset;
                    }

                    for (int j = CreateDatabase; j <= DisableFile; j++)
                    {
                        yStart = (int)(ListDatabase1.TY + j * CreateServices + 0.5) - InstallFile.Y1;

                        if (yStart + activeOptions.Tile.Bounds.Height < 0 || yStart >= InstallFile.Height)
                        {
                            continue;
                        }

                        int tileRowOffset;
                        int relTileRowOffset;

                        int tileRowHeight;

                        // Rows are clipped the same way; subtracting the offset here equals adding
                        // yStart.
                        if (yStart < 0)
                        {
                            tileRowOffset = -yStart;
                            relTileRowOffset = 0;
                            tileRowHeight = activeOptions.Tile.Bounds.Height - tileRowOffset;
                        }
                        else
                        {
                            tileRowOffset = 0;
                            relTileRowOffset = yStart;
                            tileRowHeight = activeOptions.Tile.Bounds.Height;
                        }

                        if (relTileRowOffset + tileRowHeight > InstallFile.Height)
                        {
                            tileRowHeight = InstallFile.Height - relTileRowOffset;
                        }

                        // Each visible piece is copied onto the temporary surface through the
                        // child's UncheckStore, without a mask.
                        PrintFile.UncheckStore(ListDatabase,
                                             tileColOffset,
                                             tileRowOffset,
                                             tileColWidth,
                                             tileRowHeight,
                                             relTileColOffset,
                                             relTileRowOffset, null, 0);
                    }
                }
            }
            else
            {
                // General case: every index pair is placed individually. The tile origin i*XStep,
                // j*YStep goes through the matrix, is shifted by dX and dY, rounded, and made
                // relative to the box. Tiles outside the box are skipped, and clipping follows the
                // grid case using Tile.Width and Tile.Height.
                for (int i = DeactivateFile; i <= DiscardFile; i++)
                {
                    for (int j = CreateDatabase; j <= DisableFile; j++)
                    {
                        double x = i * activeOptions.XStep;
                        double y = j * activeOptions.YStep;

                        ListDatabase1.TransformPoint(ref x, ref y);

                        xStart = (int)(x + dX + 0.5) - InstallFile.X1;

                        if (xStart + activeOptions.Tile.Width < 0 ||
                            xStart >= InstallFile.Width)
                        {
                            continue;
                        }

                        yStart = (int)(y + dY + 0.5) - InstallFile.Y1;

                        if (yStart + activeOptions.Tile.Height < 0 ||
                            yStart >= InstallFile.Height)
                        {
                            continue;
                        }

                        int tileColOffset;
                        int relTileColOffset;
                        int tileColWidth;

                        if (xStart < 0)
                        {
                            tileColOffset = -xStart;
                            relTileColOffset = 0;
                            tileColWidth = activeOptions.Tile.Width + xStart;
                        }
                        else
                        {
                            tileColOffset = 0;
                            relTileColOffset = xStart;
                            tileColWidth = activeOptions.Tile.Width;
                        }

                        if (relTileColOffset + tileColWidth > InstallFile.Width)
                        {
                            tileColWidth = InstallFile.Width - relTileColOffset;
                        }

                        int tileRowOffset;
                        int relTileRowOffset;
                        int tileRowHeight;

                        if (yStart < 0)
                        {
                            tileRowOffset = -yStart;
                            relTileRowOffset = 0;
                            tileRowHeight = activeOptions.Tile.Height - tileRowOffset;
                        }
                        else
                        {
                            tileRowOffset = 0;
                            relTileRowOffset = yStart;
                            tileRowHeight = activeOptions.Tile.Height;
                        }

                        if (relTileRowOffset + tileRowHeight > InstallFile.Height)
                        {
                            tileRowHeight = InstallFile.Height - relTileRowOffset;
                        }

                        PrintFile.UncheckStore(ListDatabase,
                                             tileColOffset,
                                             tileRowOffset,
                                             tileColWidth,
                                             tileRowHeight,
                                             relTileColOffset,
                                             relTileRowOffset, null, 0);
                    }
                }
            }

            // The opacity becomes a byte, so 0.5 gives 128, and it is applied to the top entry's
            // mask object before the final copy.
            if (filterMask != null)
            {
                filterMask.Adjust((byte)(255 * parentFilter + 0.5));
            }

            // Final copy of the whole temporary surface to the box's X1, Y1, through the target's
            // renderer and the top entry's mask.
            UncheckStore(FetchDatabase, 0, 0, FetchDatabase.Width, FetchDatabase.Height, InstallFile.X1, InstallFile.Y1, filterMask, 0);
        }

        /// <summary>
        /// Repeats the tiling procedure of UnregisterReference: find the index range, draw clipped
        /// tiles onto a box-sized temporary surface through a child LineType, adjust the top mask
        /// by the opacity, and copy the result to the box's X1, Y1.
        /// </summary>
        internal void ShowPage(MivaFen.Rendering.Core.GraphicPattern activeOptions, double parentFilter)
        {
            ConnectionList OpenFile = namesInstance.Peek();

            // A box with zero width or height returns before any surface is created.
            if (OpenFile.parentFilter.activeOptions.Width == 0 || OpenFile.parentFilter.activeOptions.Height == 0)
            {
                return;
            }

            Rendering.Core.BoundingBox InstallFile = OpenFile.parentFilter.activeOptions;

            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface ListDatabase = activeOptions.Tile;

            PdfMatrix ListDatabase1 = new PdfMatrix(pathSet);
            ListDatabase1.Multiply(activeOptions.Matrix);

            // Same grid test as in UnregisterReference: the Bbox equals the step sizes at the
            // origin, and the matrix scales or turns by 90 degrees.
            bool SelectFile = activeOptions.Bbox[0] == 0 && activeOptions.Bbox[1] == 0 && activeOptions.Bbox[2] == activeOptions.XStep && activeOptions.Bbox[3] == activeOptions.YStep &&
                (ListDatabase1.IsScaled() || ListDatabase1.Is90Rotated());

            double[] ProcessContent = ListDatabase1.TransformRectangle(activeOptions.Bbox[0], activeOptions.Bbox[1], activeOptions.Bbox[2], activeOptions.Bbox[3]);

            double CreateFile = ProcessContent[2] - ProcessContent[0];
            double CreateServices = ProcessContent[3] - ProcessContent[1];

            int UploadAsset = (int)CreateFile;
            int UploadAsset1 = (int)CreateServices;

            // Raised to 1 so that the grid step divisions below never divide by zero.
            if (UploadAsset == 0)
            {
                UploadAsset = 1;
            }

            if (UploadAsset1 == 0)
            {
                UploadAsset1 = 1;
            }

            PdfMatrix PerformCommand = new PdfMatrix(ListDatabase1);
            PerformCommand.Invert();

            // Here the back-mapped area runs from 0, 0 to the box's X2, Y2, not from its X1, Y1.
            double[] extruder = PerformCommand.TransformRectangle(0, 0, InstallFile.X2, InstallFile.Y2);

            // Index range from the back-mapped area. Each tile's Bbox extent is allowed for on
            // both sides, so partly covered tiles are included.
            int DeactivateFile = (int)System.Math.Floor((extruder[0] - activeOptions.Bbox[2]) / activeOptions.XStep);
            int DiscardFile = (int)System.Math.Ceiling((extruder[2] - activeOptions.Bbox[0]) / activeOptions.XStep);
            int CreateDatabase = (int)System.Math.Floor((extruder[1] - activeOptions.Bbox[3]) / activeOptions.YStep);
            int DisableFile = (int)System.Math.Ceiling((extruder[3] - activeOptions.Bbox[1]) / activeOptions.YStep);

            if (SelectFile == true)
            {
                int F = (int)(ListDatabase1.TX + 0.5);
                int G = (int)(ListDatabase1.TY + 0.5);

                // Truncating division adjusted for edges before the origin, exactly as in
                // UnregisterReference; it only widens the range.
                int FileOff = (InstallFile.X1 - F) / UploadAsset;
                if (InstallFile.X1 < F) { FileOff--; }

                if (FileOff < DeactivateFile) { DeactivateFile = FileOff; }

                int FileUp = (InstallFile.X2 - F) / UploadAsset;
                if (InstallFile.X2 <= F) { FileUp--; }

                if (FileUp > DiscardFile) { DiscardFile = FileUp; }

                int DirOff = (InstallFile.Y1 - G) / UploadAsset1;
                if (InstallFile.Y1 < G) { DirOff--; }

                if (DirOff < CreateDatabase) { CreateDatabase = DirOff; }

                int DirUp = (InstallFile.Y2 - G) / UploadAsset1;
                if (InstallFile.Y2 <= G) { DirUp--; }

                if (DirUp > DisableFile) { DisableFile = DirUp; }
            }

            double dX = ProcessContent[0] - ListDatabase1.TX;
            double dY = ProcessContent[1] - ListDatabase1.TY;

            // Box-sized temporary surface and child LineType, set up the same way as in
            // UnregisterReference.
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface FetchDatabase = handlerPosition.CreateCompatibleSurface(0, 0, InstallFile.Width, InstallFile.Height);
            LineType PrintFile = new LineType(FetchDatabase, this.activeOptions, this.parentFilter, uriCount.activeOptions);

            if (activeOptions.ArgbFill != 0)
            {
                ListDatabase.SetColorForOpaquePixels(activeOptions.ArgbFill);
            }

            int xStart = (int)(ListDatabase1.TX + DeactivateFile * CreateFile - 0 + 0.5);

            // As before, a first column starting right of zero gets one more column added before
            // it; rows are handled alike just below.
            if (xStart > 0) { DeactivateFile -= 1; }

            int yStart = (int)(ListDatabase1.TY + CreateDatabase * CreateServices - 0 + 0.5);

            if (yStart > 0) { CreateDatabase -= 1; }


            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface filterMask = OpenFile.parentFilter.parentFilter;

            if (SelectFile == true)
            {
                for (int i = DeactivateFile; i <= DiscardFile; i++)
                {
                    xStart = (int)(ListDatabase1.TX + i * CreateFile - 0 + 0.5);

                    // A column is skipped when it ends before zero or starts at or beyond the box
                    // width.
                    if (xStart + activeOptions.Tile.Bounds.Width < 0 || xStart >= InstallFile.Width)
                    {
                        continue;
                    }

                    int tileColOffset;
                    int relTileColOffset;

                    int tileColWidth;

                    // Left clipping moves the source start right by the overhang and shortens the
                    // width by the same amount.
                    if (xStart < 0)
                    {
                        tileColOffset = -xStart;
                        relTileColOffset = 0;
                        tileColWidth = activeOptions.Tile.Bounds.Width + xStart;
                    }
                    else
                    {
                        tileColOffset = 0;
                        relTileColOffset = xStart;
                        tileColWidth = activeOptions.Tile.Bounds.Width;
                    }

                    // Right clipping limits the copied width to what fits inside the box.
                    if (relTileColOffset + tileColWidth > InstallFile.Width)
                    {
                        tileColWidth = InstallFile.Width - relTileColOffset;
                    }

                    for (int j = CreateDatabase; j <= DisableFile; j++)
                    {
                        yStart = (int)(ListDatabase1.TY + j * CreateServices - 0 + 0.5);

                        if (yStart + activeOptions.Tile.Bounds.Height < 0 || yStart >= InstallFile.Height)
                        {
                            continue;
                        }

                        int tileRowOffset;
                        int relTileRowOffset;

                        int tileRowHeight;

                        if (yStart < 0)
                        {
                            tileRowOffset = -yStart;
                            relTileRowOffset = 0;
                            // A row starting above the box is shortened by the part that lies
                            // outside.
                            tileRowHeight = activeOptions.Tile.Bounds.Height - tileRowOffset;
                        }
                        else
                        {
                            tileRowOffset = 0;
                            relTileRowOffset = yStart;
                            tileRowHeight = activeOptions.Tile.Bounds.Height;
                        }

                        if (relTileRowOffset + tileRowHeight > InstallFile.Height)
                        {
                            tileRowHeight = InstallFile.Height - relTileRowOffset;
                        }

                        PrintFile.UncheckStore(ListDatabase,
                                             tileColOffset,
                                             tileRowOffset,
                                             tileColWidth,
                                             tileRowHeight,
                                             relTileColOffset,
                                             relTileRowOffset, null, 0);
                    }
                }
            }
            else
            {
                // General case, identical to UnregisterReference: each origin is transformed,
                // shifted by dX and dY, and clipped against the box before the child copies it.
                for (int i = DeactivateFile; i <= DiscardFile; i++)
                {
                    for (int j = CreateDatabase; j <= DisableFile; j++)
                    {
                        double x = i * activeOptions.XStep;
                        double y = j * activeOptions.YStep;

                        ListDatabase1.TransformPoint(ref x, ref y);

                        xStart = (int)(x + dX + 0.5) - InstallFile.X1;

                        if (xStart + activeOptions.Tile.Width < 0 ||
                            xStart >= InstallFile.Width)
                        {
                            continue;
                        }

                        yStart = (int)(y + dY + 0.5) - InstallFile.Y1;

                        if (yStart + activeOptions.Tile.Height < 0 ||
                            yStart >= InstallFile.Height)
                        {
                            continue;
                        }

                        int tileColOffset;
                        int relTileColOffset;
                        int tileColWidth;

                        if (xStart < 0)
                        {
                            tileColOffset = -xStart;
                            relTileColOffset = 0;
                            tileColWidth = activeOptions.Tile.Width + xStart;
                        }
                        else
                        {
                            tileColOffset = 0;
                            relTileColOffset = xStart;
                            tileColWidth = activeOptions.Tile.Width;
                        }

                        if (relTileColOffset + tileColWidth > InstallFile.Width)
                        {
                            tileColWidth = InstallFile.Width - relTileColOffset;
                        }

                        int tileRowOffset;
                        int relTileRowOffset;
                        int tileRowHeight;

                        if (yStart < 0)
                        {
                            tileRowOffset = -yStart;
                            relTileRowOffset = 0;
                            tileRowHeight = activeOptions.Tile.Height - tileRowOffset;
                        }
                        else
                        {
                            tileRowOffset = 0;
                            relTileRowOffset = yStart;
                            tileRowHeight = activeOptions.Tile.Height;
                        }

                        if (relTileRowOffset + tileRowHeight > InstallFile.Height)
                        {
                            tileRowHeight = InstallFile.Height - relTileRowOffset;
                        }

                        PrintFile.UncheckStore(ListDatabase,
                                             tileColOffset,
                                             tileRowOffset,
                                             tileColWidth,
                                             tileRowHeight,
                                             relTileColOffset,
                                             relTileRowOffset, null, 0);
                    }
                }
            }

            // The top entry's mask is adjusted by the opacity byte before the composite copy
            // below.
            if (filterMask != null)
            {
                filterMask.Adjust((byte)(255 * parentFilter + 0.5));
            }

            // The temporary surface is copied in full to the box's X1, Y1 on the target, using the
            // blend entry and the top mask.
            UncheckStore(FetchDatabase, 0, 0, FetchDatabase.Width, FetchDatabase.Height, InstallFile.X1, InstallFile.Y1, filterMask, 0);
        }
    }
}
