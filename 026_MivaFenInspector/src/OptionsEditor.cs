/*
 * Drives a TreeNodeSite renderer from DialogOptions operations. SelectMenuItem must run first: it
 * binds the target surface (fileTools), the renderer (labelTrace) and the ActionEventArgs
 * transforms (trackSheet, trackPackpin) that the other methods read. Most public methods pass one
 * operation's payload (lastPropStore, childVariable, childAddress, addressAvailable) on to
 * labelTrace. Nested groups use paired methods that push fileTools and labelTrace onto two stacks,
 * draw into a new surface, then pop them: CloneMenuItem/DetachRegistry, ViewVector/LoadReference
 * and ChangeDomain/CleanComponent. dropWidth is shared as a per-group slot index and as an
 * argument to renderers and color lookups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class OptionsEditor : OptionsLayout
    {
        /// <summary>
        /// Supplies resourceMenu.SelectIcon to the image-drawing calls in DetachVector and
        /// BuildBitmap, and is handed to every copy made by CopyMethod.
        /// </summary>
        private ResourceList resourceMenu;
        /// <summary>
        /// One buffer, sized in the constructor, passed to every TreeNodeSite this instance
        /// creates, so all nested renderers share it.
        /// </summary>
        private Int32[] imageHandler;
        /// <summary>
        /// Set only through DisposeGroup. Used as the slot index into RegistryLoader.ReduceDialog
        /// and JoinEmulator, and passed to every TreeNodeSite and AddAssembly call.
        /// </summary>
        private Int32 dropWidth;
        /// <summary>
        /// Width given to the constructor; passed to each new TreeNodeSite and carried into
        /// CopyMethod's copy.
        /// </summary>
        private Int32 stackCategory;
        /// <summary>
        /// Stored by SelectMenuItem from its mediaType argument.
        /// </summary>
        private Int32 documentSuite;
        /// <summary>
        /// Stored by SelectMenuItem; it is also the first value passed to ShowConnection when
        /// trackSheet is built.
        /// </summary>
        private Double selectGenerator;
        /// <summary>
        /// Stored by SelectMenuItem; it is also the second value passed to ShowConnection when
        /// trackSheet is built.
        /// </summary>
        private Double portItem;
        /// <summary>
        /// Reference rectangle from SelectMenuItem. CloneMenuItem compares baselines against
        /// multiples of its AttachDrive and ToggleDatabase, and passes it to DetachStore when the
        /// baseline is too large.
        /// </summary>
        private ResourceTree segmentCollection;
        /// <summary>
        /// Current renderer. The group methods replace it with a renderer for an offscreen surface
        /// and later restore it from stackStyle.
        /// </summary>
        private TreeNodeSite labelTrace;
        /// <summary>
        /// Current drawing surface. Group methods swap in a new surface and later restore the saved
        /// one from templateLoaded.
        /// </summary>
        private FormAttribute fileTools;
        /// <summary>
        /// Saved parent renderers. Each push here is paired with a push onto templateLoaded, and
        /// each pop with a pop from it.
        /// </summary>
        private Stack<TreeNodeSite> stackStyle;
        /// <summary>
        /// Saved parent surfaces, kept in step with stackStyle so that a pop from each returns the
        /// same parent level.
        /// </summary>
        private Stack<FormAttribute> templateLoaded;
        /// <summary>
        /// Current transform applied on top of each operation's own transform. It is replaced when
        /// a group opens and reloaded from labelTrace.SelectMenuItem when a group closes.
        /// </summary>
        private ActionEventArgs trackSheet;
        /// <summary>
        /// Transform made once in SelectMenuItem from trackSheet and given to every new renderer
        /// through SaveAspect.
        /// </summary>
        private ActionEventArgs trackPackpin;
        /// <summary>
        /// Scratch byte buffer filled by AddAssembly color lookups. Entries are then read or
        /// overwritten before being passed to labelTrace.
        /// </summary>
        private Byte[] stampListener;
        /// <summary>
        /// Flag from SelectMenuItem's resourceView; RemoveGroup checks the operation's rectangle
        /// only when it is set.
        /// </summary>
        private Boolean partitionSettings;
        private Dictionary<String, String> documentDictionary;

        /// <summary>
        /// Only the size, the resource list, the dictionary and the stacks are set here. fileTools,
        /// labelTrace, trackSheet, trackPackpin and stampListener stay null until SelectMenuItem
        /// runs.
        /// </summary>
        internal OptionsEditor(Int32 width, ResourceList resources)
        {
            documentDictionary = new Dictionary<String, String>();
            // Seeds the dictionary with one key/value pair whose strings come from NavigateXmlFile
            // lookups.
            documentDictionary[IconConverterContextEditor.NavigateXmlFile(33045)] = IconConverterContextEditor.NavigateXmlFile(33070);
            stackStyle = new Stack<TreeNodeSite>();
            templateLoaded = new Stack<FormAttribute>();
            // Buffer length comes from a SaveLine lookup. The array is created once and shared by
            // all renderers.
            imageHandler = new Int32[PaneManagerContextEditor.SaveLine(74186)];
            stackCategory = width;
            resourceMenu = resources;
        }

        /// <summary>
        /// Returns the field itself, not a copy, so callers that change the dictionary change this
        /// instance's state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<String, String> DetachStore
        {
            get
            {
                return documentDictionary;
            }
        }

        /// <summary>
        /// Builds an ActionEventArgs for the rectangle (left, top, right, bottom) and an
        /// orientation value. It returns an empty ActionEventArgs when the orientation matches none
        /// of the looked-up cases.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ActionEventArgs PublishReference(Double left, Double top, Double right, Double bottom, Int32 orientation)
        {
            // Both offsets come from AttachDrive lookups and are used with different signs by the
            // cases below.
            Double deltaLeft = PaneManagerContextEditor.AttachDrive(72670);
            Double deltaTop = PaneManagerContextEditor.AttachDrive(72678);

            ActionEventArgs toMatrix = new ActionEventArgs();

            // orientation is first reduced to a branch number 0 to 3. Values outside every tested
            // case leave -1, and then no case of the switch runs.
            Int32 branch = -1;
            if (orientation <= PaneManagerContextEditor.SaveLine(72686))
            {
                if (orientation == PaneManagerContextEditor.SaveLine(72690))
                {
                    branch = 1;
                }
                else if (orientation == PaneManagerContextEditor.SaveLine(72694))
                {
                    branch = 2;
                }
                else if (orientation == PaneManagerContextEditor.SaveLine(72698))
                {
                    branch = 3;
                }
            }
            else if (orientation <= PaneManagerContextEditor.SaveLine(72702))
            {
                // Inside the second range, orientation zero is tested as a literal and is the only
                // input that reaches branch 0.
                if (orientation == 0)
                {
                    branch = 0;
                }
                else if (orientation == PaneManagerContextEditor.SaveLine(72706))
                {
                    branch = 1;
                }
            }
            else if (orientation == PaneManagerContextEditor.SaveLine(72710))
            {
                branch = 2;
            }
            else if (orientation == PaneManagerContextEditor.SaveLine(72714))
            {
                branch = 3;
            }

            // Each branch translates by the negated corner for its orientation: case 0 uses (left,
            // bottom), case 1 (left, top), case 2 (right, top) and case 3 (right, bottom). The
            // calls run on toMatrix in the order written.
            switch (branch)
            {
                case 0:
                    {
                        toMatrix.PublishReference(-left, -bottom);
                        // Case 0 makes no ProcessMenu or SelectMenuItem call. Instead it passes
                        // the two offsets, with top negated, through ShowConnection to
                        // DetachStore.
                        toMatrix.DetachStore(ActionEventArgs.ShowConnection(deltaLeft, -deltaTop), PaneManagerContextEditor.SaveLine(72718) != 0);
                        break;
                    }
                case 1:
                    {
                        toMatrix.ProcessMenu(PaneManagerContextEditor.AttachDrive(72722));
                        toMatrix.SelectMenuItem(deltaLeft, -deltaTop);
                        toMatrix.PublishReference(-left, -top);
                        break;
                    }
                case 2:
                    {
                        toMatrix.SelectMenuItem(-deltaLeft, deltaTop);
                        toMatrix.PublishReference(-right, -top);
                        break;
                    }
                case 3:
                    {
                        toMatrix.ProcessMenu(PaneManagerContextEditor.AttachDrive(72730));
                        toMatrix.SelectMenuItem(deltaLeft, -deltaTop);
                        toMatrix.PublishReference(-right, -bottom);
                        break;
                    }
            }

            return toMatrix;
        }

        /// <summary>
        /// Allocates a zeroed width*height Int32 buffer and passes it to the overload below. For
        /// example, 4 by 3 gives 12 entries. A negative product makes the array allocation throw
        /// OverflowException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormAttribute ProcessMenu(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            Int32[] palette = new Int32[width * height];
            return ProcessMenu(palette, x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormAttribute ProcessMenu(Int32[] palette, Int32 x, Int32 y, Int32 width, Int32 height)
        {
            // Wraps the caller's buffer in a TreeNodeToken without checking that its length
            // matches width*height.
            return new TreeNodeToken(palette, x, y, width, height);
        }

        /// <summary>
        /// Must run before any other drawing method, because it creates labelTrace, trackSheet,
        /// trackPackpin and stampListener. The renderer receives the current dropWidth, so any
        /// DisposeGroup call meant to affect it has to come first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SelectMenuItem(FormAttribute mapping, ActionEventArgs transform, PartitionAttribute entityTree, PartitionAttribute suite, ResourceTree datatable, Int32 mediaType, Double stringType, Double loadingProvider, Boolean resourceView)
        {
            fileTools = mapping;
            labelTrace = new TreeNodeSite(mapping, dropWidth, stackCategory, imageHandler);
            // The clip comes from suite when one is given; otherwise it comes from
            // mapping.lockMap, which then must be non-null.
            if (suite != null)
            {
                labelTrace.CloneMenuItem(suite.lineAvailable, suite.managerInitialized, suite.ReplaceComponent, suite.AttachDrive);
            }
            else
            {
                labelTrace.CloneMenuItem(mapping.lockMap.lineAvailable, mapping.lockMap.managerInitialized, mapping.lockMap.ReplaceComponent, mapping.lockMap.AttachDrive);
            }
            // trackSheet starts from the caller's transform, and ShowConnection(stringType,
            // loadingProvider) is then passed to its DetachStore.
            trackSheet = new ActionEventArgs(transform);
            trackSheet.DetachStore(ActionEventArgs.ShowConnection(stringType, loadingProvider), PaneManagerContextEditor.SaveLine(72738) != 0);

            // trackPackpin is built after the step above, so it starts from that adjusted
            // trackSheet.
            trackPackpin = new ActionEventArgs(trackSheet);
            labelTrace.DisposeGroup(trackSheet);
            labelTrace.SaveAspect(trackPackpin);

            partitionSettings = resourceView;
            documentSuite = mediaType;
            segmentCollection = datatable;
            selectGenerator = stringType;
            portItem = loadingProvider;
            // stampListener is reallocated on each call, so entries from an earlier page are not
            // kept.
            stampListener = new Byte[PaneManagerContextEditor.SaveLine(72742)];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DisableAssistant()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddAssembly()
        {
            // Forwards to fileTools, so SelectMenuItem must have run first or this throws
            // NullReferenceException.
            fileTools.RemoveGroup();
        }

        /// <summary>
        /// The copy receives only the width and the resource list. Surface, renderer, transforms,
        /// dropWidth and stacks start fresh, so SelectMenuItem must be called on it again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OptionsLayout CopyMethod()
        {
            return new OptionsEditor(stackCategory, resourceMenu);
        }

        /// <summary>
        /// The new value is used by renderers created after this call and as the slot index in
        /// ViewVector, LoadReference and QuoteComponent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DisposeGroup(Int32 value)
        {
            dropWidth = value;
        }

        /// <summary>
        /// lastPropStore is passed through an as-cast, so a payload that is not a String arrives at
        /// labelTrace as null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SaveAspect(DialogOptions operation)
        {
            labelTrace.EditBuilder(operation.lastPropStore as String);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OrderComponent(DialogOptions operation)
        {
            labelTrace.ShowConnection(operation.lastPropStore as String);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExitToolbar(DialogOptions operation)
        {
            labelTrace.FreeView(operation.currentName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EditBuilder(DialogOptions operation)
        {
            // Fills stampListener with AddAssembly on the operation's messageCollection. The next
            // line then overwrites one entry with addressAvailable times a looked-up factor,
            // truncated to a Byte.
            operation.messageCollection.AddAssembly(operation.activeManager, PaneManagerContextEditor.SaveLine(72746), stampListener, PaneManagerContextEditor.SaveLine(72750), dropWidth);
            stampListener[PaneManagerContextEditor.SaveLine(72754)] = (Byte)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(72758));

            // Applies the operation's own transform before drawing. The flag on the next line
            // comes from masking childAddress and comparing the result with a looked-up value.
            labelTrace.CopyMethod(operation.childVariable);

            labelTrace.SelectProcess(operation.lastPropStore as FormOptions, operation.rootUri, ((Int32)operation.childAddress & PaneManagerContextEditor.SaveLine(72766)) == PaneManagerContextEditor.SaveLine(72770), stampListener);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FreeView(DialogOptions operation)
        {
            // Same transform step as EditBuilder, but this path draws through BuildBitmap with a
            // fill mode and a flag taken from lookups. No stampListener color is involved.
            labelTrace.CopyMethod(operation.childVariable);
            labelTrace.BuildBitmap(operation.lastPropStore as FormOptions, operation.rootUri, (MenuLoader)PaneManagerContextEditor.SaveLine(72774), PaneManagerContextEditor.SaveLine(72778) != 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveGroup(DialogOptions operation)
        {
            // Colors are prepared the same way as in EditBuilder before the fill is drawn.
            operation.messageCollection.AddAssembly(operation.activeManager, PaneManagerContextEditor.SaveLine(72782), stampListener, PaneManagerContextEditor.SaveLine(72786), dropWidth);
            stampListener[PaneManagerContextEditor.SaveLine(72790)] = (Byte)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(72794));
            Boolean detected = PaneManagerContextEditor.SaveLine(72802) != 0;
            // The rectangle check runs only when SelectMenuItem received a true resourceView.
            // Otherwise detected keeps the looked-up default.
            if (partitionSettings)
            {
                Double left = PaneManagerContextEditor.AttachDrive(72806);
                Double top = PaneManagerContextEditor.AttachDrive(72814);
                Double right = PaneManagerContextEditor.AttachDrive(72822);
                Double bottom = PaneManagerContextEditor.AttachDrive(72830);

                // lastPropStore must be a FormOptions; otherwise the as-cast gives null and
                // SaveDevice throws. A null result skips the check and keeps the default flag.
                Double[] initialized = (operation.lastPropStore as FormOptions).SaveDevice();

                if (initialized != null)
                {
                    detected = PaneManagerContextEditor.SaveLine(72838) != 0;
                    left = initialized[PaneManagerContextEditor.SaveLine(72842)];
                    top = initialized[PaneManagerContextEditor.SaveLine(72846)];
                    right = initialized[PaneManagerContextEditor.SaveLine(72850)];
                    bottom = initialized[PaneManagerContextEditor.SaveLine(72854)];

                    // Builds a temporary transform from a copy of trackSheet plus the operation's
                    // childVariable, so the shared trackSheet is not replaced here.
                    ActionEventArgs translateToMap = new ActionEventArgs(trackSheet);
                    translateToMap.DetachStore(operation.childVariable);

                    Double lx1, ly1;
                    // Maps the rectangle's corners in the order (left,top), (left,bottom),
                    // (right,bottom), (right,top) to device coordinates through CopyMethod's out
                    // parameters.
                    translateToMap.CopyMethod(left, top, out lx1, out ly1);

                    Double lx2, ly2;
                    translateToMap.CopyMethod(left, bottom, out lx2, out ly2);

                    Double lx3, ly3;
                    translateToMap.CopyMethod(right, bottom, out lx3, out ly3);

                    Double lx4, ly4;
                    translateToMap.CopyMethod(right, top, out lx4, out ly4);

                    // Sets detected from exact equality tests between the mapped corner
                    // coordinates. Because the comparisons are exact, tiny floating-point
                    // differences change the result.
                    detected = (ly1 == ly2 && lx2 == lx3 ? PaneManagerContextEditor.SaveLine(72862) : lx1 != lx2 ? PaneManagerContextEditor.SaveLine(72858) : ly2 == ly3 ? 1 : 0) != 0;
                }
            }

            labelTrace.CopyMethod(operation.childVariable);
            // The fill mode comes from masking childAddress: the masked bits decide which of two
            // looked-up values is cast to MenuLoader.
            MenuLoader fillMode = (MenuLoader)(((Int32)operation.childAddress & PaneManagerContextEditor.SaveLine(72866)) != PaneManagerContextEditor.SaveLine(72870) ? PaneManagerContextEditor.SaveLine(72874) : PaneManagerContextEditor.SaveLine(72878));
            labelTrace.DetachVector(operation.lastPropStore as FormOptions, fillMode, detected, stampListener);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowConnection(DialogOptions operation)
        {
            // Keeps only the masked bits of childAddress as the mode. Only one looked-up mode
            // value leads to the rectangle test below.
            Byte renderingMode = (Byte)((Int32)operation.childAddress & PaneManagerContextEditor.SaveLine(72882));
            Double left = PaneManagerContextEditor.AttachDrive(72886);
            Double top = PaneManagerContextEditor.AttachDrive(72894);
            Double right = PaneManagerContextEditor.AttachDrive(72902);
            Double bottom = PaneManagerContextEditor.AttachDrive(72910);

            Boolean areEqual = PaneManagerContextEditor.SaveLine(72918) != 0;
            if (renderingMode == PaneManagerContextEditor.SaveLine(72922))
            {
                // A null SaveDevice result leaves areEqual at its default, and then the rectangle
                // is not used.
                Double[] aligned = (operation.lastPropStore as FormOptions).SaveDevice();
                if (aligned != null)
                {
                    areEqual = PaneManagerContextEditor.SaveLine(72926) != 0;
                    left = aligned[PaneManagerContextEditor.SaveLine(72930)];
                    top = aligned[PaneManagerContextEditor.SaveLine(72934)];
                    right = aligned[PaneManagerContextEditor.SaveLine(72938)];
                    bottom = aligned[PaneManagerContextEditor.SaveLine(72942)];
                }
            }
            if (areEqual)
            {
                // Maps the four corners through a copy of trackSheet combined with the operation's
                // transform, so the shared trackSheet is not replaced.
                ActionEventArgs transform = new ActionEventArgs(trackSheet);
                transform.DetachStore(operation.childVariable);
                Double lx1, ly1;
                transform.CopyMethod(left, top, out lx1, out ly1);
                Double lx2, ly2;
                transform.CopyMethod(left, bottom, out lx2, out ly2);
                Double lx3, ly3;
                transform.CopyMethod(right, bottom, out lx3, out ly3);
                Double lx4, ly4;
                transform.CopyMethod(right, top, out lx4, out ly4);

                // The corners are compared within a looked-up tolerance rather than for exact
                // equality. When the test passes, the rectangle becomes the axis-aligned bounds of
                // the four mapped corners.
                areEqual = (Math.Abs(lx1 - lx2) < PaneManagerContextEditor.AttachDrive(72946) ? PaneManagerContextEditor.SaveLine(72962) : Math.Abs(ly1 - ly2) < PaneManagerContextEditor.AttachDrive(72954) ? 1 : 0) != 0;
                if (areEqual)
                {
                    left = Math.Min(Math.Min(lx1, lx2), Math.Min(lx3, lx4));
                    top = Math.Min(Math.Min(ly1, ly2), Math.Min(ly3, ly4));
                    right = Math.Max(Math.Max(lx1, lx2), Math.Max(lx3, lx4));
                    bottom = Math.Max(Math.Max(ly1, ly2), Math.Max(ly3, ly4));
                }
            }
            if (areEqual)
            {
                // Adds a looked-up amount before the Int32 cast. The cast truncates toward zero,
                // so 9.7 becomes 9 and -0.4 becomes 0. A width equal to one looked-up value is
                // then replaced by another.
                Int32 width1 = (Int32)(right - left + PaneManagerContextEditor.AttachDrive(72966));
                if (width1 == PaneManagerContextEditor.SaveLine(72974))
                {
                    width1 = PaneManagerContextEditor.SaveLine(72978);
                }
                Int32 height1 = (Int32)(bottom - top + PaneManagerContextEditor.AttachDrive(72982));
                if (height1 == PaneManagerContextEditor.SaveLine(72990))
                {
                    height1 = PaneManagerContextEditor.SaveLine(72994);
                }

                // On this path the operation is only a clip change: labelTrace gets a rectangle
                // with integer origin and size, and nothing is drawn.
                labelTrace.CloneMenuItem((Int32)(left + PaneManagerContextEditor.AttachDrive(72998)), (Int32)(top + PaneManagerContextEditor.AttachDrive(73006)), width1, height1);
            }
            else
            {
                // Fallback path: the payload is drawn through BuildBitmap with no second argument.
                // The fill mode comes from childAddress bits, and the final flag compares
                // renderingMode with a looked-up value.
                labelTrace.CopyMethod(operation.childVariable);
                labelTrace.BuildBitmap(operation.lastPropStore as FormOptions, null, (MenuLoader)(((Int32)operation.childAddress & PaneManagerContextEditor.SaveLine(73014)) == PaneManagerContextEditor.SaveLine(73018) ? PaneManagerContextEditor.SaveLine(73026) : PaneManagerContextEditor.SaveLine(73022)), renderingMode > PaneManagerContextEditor.SaveLine(73030));
            }
        }

        /// <summary>
        /// Rasterizes a shading: it sizes a temporary surface to the visible part of the shading
        /// area, renders into it, then composites it onto the current renderer at the bounds'
        /// origin.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SelectProcess(DialogOptions operation)
        {
            ActionDictionary shading = operation.lastPropStore as ActionDictionary;
            // lastPropStore must be an ActionDictionary. When its DetachStore is null, nothing is
            // drawn.
            if (shading.DetachStore == null)
            {
                return;
            }

            // Combines trackSheet with the shading's own ProcessMenu transform. This is used to
            // map the shading's area into device space.
            ActionEventArgs shadingTransform = new ActionEventArgs(trackSheet);
            shadingTransform.DetachStore(shading.ProcessMenu);

            Int32 clipLeft = PaneManagerContextEditor.SaveLine(73034);
            Int32 clipTop = PaneManagerContextEditor.SaveLine(73038);
            Int32 clipWidth = PaneManagerContextEditor.SaveLine(73042);
            Int32 clipHeight = PaneManagerContextEditor.SaveLine(73046);
            // Reads the current clip into the four locals through ref parameters as origin plus
            // size. The next test returns early when the clip is empty.
            labelTrace.OrderComponent(ref clipLeft, ref clipTop, ref clipWidth, ref clipHeight);
            if ((clipWidth == 0 ? PaneManagerContextEditor.SaveLine(73054) : clipHeight == PaneManagerContextEditor.SaveLine(73050) ? 1 : 0) != 0)
            {
                return;
            }

            // The size is turned into right and bottom edges. For example, clip (10, 20, 100, 50)
            // gives bounds (10, 20, 110, 70).
            PartitionAttribute bounds = new PartitionAttribute(clipLeft, clipTop, clipLeft + clipWidth, clipTop + clipHeight);
            Byte[] background = null;
            // When the shading asks for a background, its color is looked up in the shading's
            // DetachStore into a fresh buffer. The color is filled in after the target surface
            // exists.
            if (shading.SelectMenuItem)
            {
                background = new Byte[PaneManagerContextEditor.SaveLine(73058)];
                shading.DetachStore.AddAssembly(shading.DisableAssistant, PaneManagerContextEditor.SaveLine(73062), background, PaneManagerContextEditor.SaveLine(73066), dropWidth);
            }

            Double[] area = shading.HidePartition;
            // Narrows the bounds to the mapped shading area only when the area's entries pass an
            // ordering check. The result comes from ReduceDialog, and a zero ReplaceComponent on
            // it ends the method early.
            if ((!(area[PaneManagerContextEditor.SaveLine(73070)] < area[PaneManagerContextEditor.SaveLine(73074)]) ? PaneManagerContextEditor.SaveLine(73086) : area[PaneManagerContextEditor.SaveLine(73078)] < area[PaneManagerContextEditor.SaveLine(73082)] ? 1 : 0) != 0)
            {
                Double[] corners = shadingTransform.SelectProcess(area[PaneManagerContextEditor.SaveLine(73090)], area[PaneManagerContextEditor.SaveLine(73094)], area[PaneManagerContextEditor.SaveLine(73098)], area[PaneManagerContextEditor.SaveLine(73102)]);
                PartitionAttribute shadingBounds = new PartitionAttribute(corners[PaneManagerContextEditor.SaveLine(73106)], corners[PaneManagerContextEditor.SaveLine(73110)], corners[PaneManagerContextEditor.SaveLine(73114)], corners[PaneManagerContextEditor.SaveLine(73118)]);
                bounds = PartitionAttribute.ReduceDialog(bounds, shadingBounds);
                if ((bounds.ReplaceComponent == 0 ? PaneManagerContextEditor.SaveLine(73126) : bounds.AttachDrive == PaneManagerContextEditor.SaveLine(73122) ? 1 : 0) != 0)
                {
                    return;
                }
            }

            // scalingOffset starts from the negated bounds origin, so the target area is computed
            // relative to the temporary surface. scalingOffset is then combined with
            // shadingTransform before rendering.
            ActionEventArgs scalingOffset = ActionEventArgs.FreeView(-bounds.lineAvailable, -bounds.managerInitialized);
            Double[] targetArea = scalingOffset.SelectProcess(bounds.lineAvailable, bounds.managerInitialized, bounds.activeMessage, bounds.lastPropStore);
            PartitionAttribute targetBounds = new PartitionAttribute(targetArea[PaneManagerContextEditor.SaveLine(73130)], targetArea[PaneManagerContextEditor.SaveLine(73134)], targetArea[PaneManagerContextEditor.SaveLine(73138)], targetArea[PaneManagerContextEditor.SaveLine(73142)]);

            FormAttribute target;
            Boolean needsConversion = PaneManagerContextEditor.SaveLine(73146) != 0;
            // The temporary surface type depends on fileTools: a ToolboxManager<Byte> for
            // PaneDesigner or SymbolFactory, a QueueInvoker for ImageSet or TeltanexLoader, and
            // otherwise whatever fileTools.DetachRegistry returns. The first two cases set
            // needsConversion.
            if ((fileTools is PaneDesigner ? PaneManagerContextEditor.SaveLine(73150) : fileTools is SymbolFactory ? 1 : 0) != 0)
            {
                needsConversion = PaneManagerContextEditor.SaveLine(73154) != 0;
                target = new ToolboxManager<Byte>(PaneManagerContextEditor.SaveLine(73158), PaneManagerContextEditor.SaveLine(73162), targetBounds.ReplaceComponent, targetBounds.AttachDrive);
            }
            else if ((fileTools is ImageSet ? PaneManagerContextEditor.SaveLine(73166) : fileTools is TeltanexLoader ? 1 : 0) != 0)
            {
                needsConversion = PaneManagerContextEditor.SaveLine(73170) != 0;
                target = new QueueInvoker(PaneManagerContextEditor.SaveLine(73174), PaneManagerContextEditor.SaveLine(73178), targetBounds.ReplaceComponent, targetBounds.AttachDrive);
            }
            else
            {
                target = fileTools.DetachRegistry(PaneManagerContextEditor.SaveLine(73182), PaneManagerContextEditor.SaveLine(73186), targetBounds.ReplaceComponent, targetBounds.AttachDrive);
            }

            scalingOffset.DetachStore(shadingTransform);
            if (background != null)
            {
                // Paints the background with three bytes from the color lookup and a looked-up
                // fourth value.
                target.ResolveNetwork(background[PaneManagerContextEditor.SaveLine(73190)], background[PaneManagerContextEditor.SaveLine(73194)], background[PaneManagerContextEditor.SaveLine(73198)], (Byte)PaneManagerContextEditor.SaveLine(73202));
            }

            // The shading type is read from the shading's CopyLine. After a looked-up base is
            // subtracted, cases 0 to 4 pick function, axial, radial, free-form mesh or lattice
            // mesh rendering. Any other value draws nothing.
            Int32 shadingType = (Int32)shading.CopyLine.SaveStub(SelectionLoader.versionLength, PaneManagerContextEditor.AttachDrive(73206));
            // For DiskSet targets, the matching typed reference is non-null and is passed with its
            // concrete static type; otherwise the target is passed as a FormAttribute. Each call
            // gets addressAvailable scaled by a lookup, offset by another, and truncated to Int32.
            if ((target is DiskSet<Int32> ? PaneManagerContextEditor.SaveLine(73214) : target is DiskSet<Byte> ? 1 : 0) != 0)
            {
                DiskSet<Int32> intTarget = target as DiskSet<Int32>;
                DiskSet<Byte> byteTarget = target as DiskSet<Byte>;
                switch (shadingType - PaneManagerContextEditor.SaveLine(73218))
                {
                    case 0:
                        if (intTarget != null)
                        {
                            ShadingRasterizer.RenderFunctionShading(shading, intTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73222) + PaneManagerContextEditor.AttachDrive(73230)), dropWidth);
                        }
                        else
                        {
                            ShadingRasterizer.RenderFunctionShading(shading, byteTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73238) + PaneManagerContextEditor.AttachDrive(73246)), dropWidth);
                        }
                        break;
                    case 1:
                        if (intTarget != null)
                        {
                            ShadingRasterizer.RenderAxialShading(shading, intTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73254) + PaneManagerContextEditor.AttachDrive(73262)), dropWidth);
                        }
                        else
                        {
                            ShadingRasterizer.RenderAxialShading(shading, byteTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73270) + PaneManagerContextEditor.AttachDrive(73278)), dropWidth);
                        }
                        break;
                    case 2:
                        if (intTarget != null)
                        {
                            ShadingRasterizer.RenderRadialShading(shading, intTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73286) + PaneManagerContextEditor.AttachDrive(73294)), dropWidth);
                        }
                        else
                        {
                            ShadingRasterizer.RenderRadialShading(shading, byteTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73302) + PaneManagerContextEditor.AttachDrive(73310)), dropWidth);
                        }
                        break;
                    case 3:
                        if (intTarget != null)
                        {
                            ShadingRasterizer.RenderFreeFormMesh(shading, intTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73318) + PaneManagerContextEditor.AttachDrive(73326)), dropWidth);
                        }
                        else
                        {
                            ShadingRasterizer.RenderFreeFormMesh(shading, byteTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73334) + PaneManagerContextEditor.AttachDrive(73342)), dropWidth);
                        }
                        break;
                    case 4:
                        if (intTarget != null)
                        {
                            ShadingRasterizer.RenderLatticeMesh(shading, intTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73350) + PaneManagerContextEditor.AttachDrive(73358)), dropWidth);
                        }
                        else
                        {
                            ShadingRasterizer.RenderLatticeMesh(shading, byteTarget, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73366) + PaneManagerContextEditor.AttachDrive(73374)), dropWidth);
                        }
                        break;
                }
            }
            else
            {
                switch (shadingType - PaneManagerContextEditor.SaveLine(73382))
                {
                    case 0:
                        ShadingRasterizer.RenderFunctionShading(shading, target, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73386) + PaneManagerContextEditor.AttachDrive(73394)), dropWidth);
                        break;
                    case 1:
                        ShadingRasterizer.RenderAxialShading(shading, target, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73402) + PaneManagerContextEditor.AttachDrive(73410)), dropWidth);
                        break;
                    case 2:
                        ShadingRasterizer.RenderRadialShading(shading, target, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73418) + PaneManagerContextEditor.AttachDrive(73426)), dropWidth);
                        break;
                    case 3:
                        ShadingRasterizer.RenderFreeFormMesh(shading, target, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73434) + PaneManagerContextEditor.AttachDrive(73442)), dropWidth);
                        break;
                    case 4:
                        ShadingRasterizer.RenderLatticeMesh(shading, target, scalingOffset, (Int32)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(73450) + PaneManagerContextEditor.AttachDrive(73458)), dropWidth);
                        break;
                }
            }

            // The ToolboxManager<Byte> and QueueInvoker surfaces pass through QuoteWindow before
            // compositing. Any surface that needs conversion and is not a ToolboxManager<Byte> is
            // cast to QueueInvoker.
            if (needsConversion)
            {
                if (target is ToolboxManager<Byte>)
                {
                    target = (target as ToolboxManager<Byte>).QuoteWindow();
                }
                else
                {
                    target = (target as QueueInvoker).QuoteWindow();
                }
            }

            // Takes labelTrace's current soft mask so the shading composite respects it. The
            // result is drawn at (bounds.lineAvailable, bounds.managerInitialized), the origin
            // removed by scalingOffset.
            MenuItemTable softMask = labelTrace.AddAssembly();
            labelTrace.ResolveImage(target, PaneManagerContextEditor.SaveLine(73466), PaneManagerContextEditor.SaveLine(73470), target.SelectIcon, target.SaveDevice, bounds.lineAvailable, bounds.managerInitialized, softMask, PaneManagerContextEditor.SaveLine(73474));
        }

        /// <summary>
        /// Draws an image payload. It picks one of labelTrace's image routines from the pixel
        /// buffer size, whether a palette exists, and the palette encoding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DetachVector(DialogOptions operation)
        {
            Boolean isMask = PaneManagerContextEditor.SaveLine(73478) != 0;
            // lastPropStore must be an ActivitySet whose ReplaceComponent is a FormLayout, and its
            // ExitImage.DetachVector must be a CommandQueue; otherwise an as-cast yields null and
            // the next dereference throws.
            FormLayout miscellaneousImplementation = (operation.lastPropStore as ActivitySet).ReplaceComponent as FormLayout;
            CommandQueue imagePalette = miscellaneousImplementation.ExitImage.DetachVector as CommandQueue;

            labelTrace.CopyMethod(operation.childVariable);

            // The first check compares the stored buffer's length with SelectIcon times SaveDevice
            // times a looked-up factor; when they match, QuoteComponent draws the buffer.
            // Otherwise a null palette goes to LoadReference, and one encoding value goes to
            // ChangeDomain.
            if (imagePalette.ClearResource[PaneManagerContextEditor.SaveLine(73482)].Length == miscellaneousImplementation.SelectIcon * miscellaneousImplementation.SaveDevice * PaneManagerContextEditor.SaveLine(73486))
            {
                labelTrace.QuoteComponent(miscellaneousImplementation.ExitImage, operation.addressAvailable, isMask, resourceMenu.SelectIcon);
            }
            else if (miscellaneousImplementation.ExitImage.ViewVector == null)
            {
                labelTrace.LoadReference(miscellaneousImplementation.ExitImage, operation.addressAvailable, isMask, resourceMenu.SelectIcon);
            }
            else if (miscellaneousImplementation.ExitImage.DetachRegistry == PaneManagerContextEditor.SaveLine(73490))
            {
                labelTrace.ChangeDomain(miscellaneousImplementation.ExitImage, operation.addressAvailable, isMask, resourceMenu.SelectIcon);
            }
            else
            {
                Byte[] palette = miscellaneousImplementation.ExitImage.ViewVector;
                Int32 paletteEncoding = miscellaneousImplementation.ExitImage.DetachRegistry;

                // After a looked-up base is subtracted, encoding 0 inspects the palette entries,
                // and encodings 1 and 3 always use CleanComponent. Any other encoding draws
                // nothing.
                switch (paletteEncoding - PaneManagerContextEditor.SaveLine(73494))
                {
                    case 0:
                        {
                            // isDefault is true only when seven palette entries hold their
                            // expected zero or looked-up values. The condition below also tests
                            // one more entry to choose between ClearResource and CleanComponent.
                            Boolean isDefault = palette[PaneManagerContextEditor.SaveLine(73498)] == 0 && palette[PaneManagerContextEditor.SaveLine(73502)] == 0 && palette[PaneManagerContextEditor.SaveLine(73506)] == 0 && palette[PaneManagerContextEditor.SaveLine(73510)] == PaneManagerContextEditor.SaveLine(73514) && palette[PaneManagerContextEditor.SaveLine(73518)] == PaneManagerContextEditor.SaveLine(73522) && palette[PaneManagerContextEditor.SaveLine(73526)] == PaneManagerContextEditor.SaveLine(73530) && palette[PaneManagerContextEditor.SaveLine(73534)] == PaneManagerContextEditor.SaveLine(73538);
                            if ((!isDefault ? PaneManagerContextEditor.SaveLine(73550) : palette[PaneManagerContextEditor.SaveLine(73542)] == PaneManagerContextEditor.SaveLine(73546) ? 1 : 0) != 0)
                            {
                                labelTrace.ClearResource(miscellaneousImplementation.ExitImage, palette, operation.addressAvailable, PaneManagerContextEditor.SaveLine(73554) != 0, resourceMenu.SelectIcon);
                            }
                            else
                            {
                                labelTrace.CleanComponent(miscellaneousImplementation.ExitImage, palette, operation.addressAvailable, PaneManagerContextEditor.SaveLine(73558) != 0, resourceMenu.SelectIcon);
                            }

                            break;
                        }
                    case 1:
                    case 3:
                        {
                            labelTrace.CleanComponent(miscellaneousImplementation.ExitImage, palette, operation.addressAvailable, PaneManagerContextEditor.SaveLine(73562) != 0, resourceMenu.SelectIcon);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Draws the image payload through a small mapping table. Some entries are fixed looked-up
        /// bytes, and three entries are copied from the color that AddAssembly just wrote into
        /// stampListener.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BuildBitmap(DialogOptions operation)
        {
            // Must come before the copies below, because byteMapping reads stampListener entries
            // that this call fills.
            operation.messageCollection.AddAssembly(operation.activeManager, PaneManagerContextEditor.SaveLine(73566), stampListener, PaneManagerContextEditor.SaveLine(73570), dropWidth);
            Byte[] byteMapping = new Byte[PaneManagerContextEditor.SaveLine(73574)];
            byteMapping[PaneManagerContextEditor.SaveLine(73578)] = (Byte)PaneManagerContextEditor.SaveLine(73582);
            byteMapping[PaneManagerContextEditor.SaveLine(73586)] = (Byte)PaneManagerContextEditor.SaveLine(73590);
            byteMapping[PaneManagerContextEditor.SaveLine(73594)] = (Byte)PaneManagerContextEditor.SaveLine(73598);
            byteMapping[PaneManagerContextEditor.SaveLine(73602)] = (Byte)PaneManagerContextEditor.SaveLine(73606);
            byteMapping[PaneManagerContextEditor.SaveLine(73610)] = stampListener[PaneManagerContextEditor.SaveLine(73614)];
            byteMapping[PaneManagerContextEditor.SaveLine(73618)] = stampListener[PaneManagerContextEditor.SaveLine(73622)];
            byteMapping[PaneManagerContextEditor.SaveLine(73626)] = stampListener[PaneManagerContextEditor.SaveLine(73630)];
            byteMapping[PaneManagerContextEditor.SaveLine(73634)] = (Byte)PaneManagerContextEditor.SaveLine(73638);

            labelTrace.CopyMethod(operation.childVariable);

            FormLayout miscellaneousImplementation = (operation.lastPropStore as ActivitySet).ReplaceComponent as FormLayout;
            labelTrace.CleanComponent(miscellaneousImplementation.ExitImage, byteMapping, operation.addressAvailable, PaneManagerContextEditor.SaveLine(73642) != 0, resourceMenu.SelectIcon);
        }

        /// <summary>
        /// Opens a form group. It saves the current renderer and surface, allocates a surface sized
        /// to the form's bounding box, and makes trackSheet map the form's space onto it.
        /// DetachRegistry closes the group and must follow.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CloneMenuItem(DialogOptions operation)
        {
            stackStyle.Push(labelTrace);
            templateLoaded.Push(fileTools);

            // lastPropStore must be a ResourceEditor. Its DisposeMethod rectangle is first mapped
            // through the editor's own ReplaceTextFile transform.
            ResourceEditor translationMouse = operation.lastPropStore as ResourceEditor;

            Boolean usesHidden = PaneManagerContextEditor.SaveLine(73646) != 0;
            Double[] baseline = translationMouse.DisposeMethod;
            baseline = translationMouse.ReplaceTextFile.SelectProcess(baseline[PaneManagerContextEditor.SaveLine(73650)], baseline[PaneManagerContextEditor.SaveLine(73654)], baseline[PaneManagerContextEditor.SaveLine(73658)], baseline[PaneManagerContextEditor.SaveLine(73662)]);

            // When a mapped baseline entry exceeds a looked-up multiple of segmentCollection's
            // AttachDrive or ToggleDatabase, the rectangle comes from
            // DetachStore(segmentCollection) instead, and usesHidden records that choice for the
            // bounding box step below.
            if ((baseline[PaneManagerContextEditor.SaveLine(73666)] > PaneManagerContextEditor.AttachDrive(73670) * segmentCollection.AttachDrive ? PaneManagerContextEditor.SaveLine(73690) : baseline[PaneManagerContextEditor.SaveLine(73678)] > PaneManagerContextEditor.AttachDrive(73682) * segmentCollection.ToggleDatabase ? 1 : 0) != 0)
            {
                baseline = translationMouse.DetachStore(segmentCollection);
                baseline = translationMouse.ReplaceTextFile.SelectProcess(baseline[PaneManagerContextEditor.SaveLine(73694)], baseline[PaneManagerContextEditor.SaveLine(73698)], baseline[PaneManagerContextEditor.SaveLine(73702)], baseline[PaneManagerContextEditor.SaveLine(73706)]);
                usesHidden = PaneManagerContextEditor.SaveLine(73710) != 0;
            }

            // The baseline is then carried into device space with trackSheet. It is the source
            // rectangle for the mapping that ClearResource builds below.
            baseline = trackSheet.SelectProcess(baseline[PaneManagerContextEditor.SaveLine(73714)], baseline[PaneManagerContextEditor.SaveLine(73718)], baseline[PaneManagerContextEditor.SaveLine(73722)], baseline[PaneManagerContextEditor.SaveLine(73726)]);

            ActionEventArgs simplifyType = new ActionEventArgs(trackSheet);
            simplifyType.DetachStore(translationMouse.ReplaceTextFile);

            Double[] mediaTranslation = translationMouse.DisposeMethod;

            if (usesHidden)
            {
                mediaTranslation = translationMouse.DetachStore(segmentCollection);
            }

            // Maps the chosen rectangle through trackSheet combined with ReplaceTextFile. The next
            // four lines move it so that two entries become differences of the mapped values and
            // two become looked-up constants.
            Double[] boundingOffset = simplifyType.SelectProcess(mediaTranslation[PaneManagerContextEditor.SaveLine(73730)], mediaTranslation[PaneManagerContextEditor.SaveLine(73734)], mediaTranslation[PaneManagerContextEditor.SaveLine(73738)], mediaTranslation[PaneManagerContextEditor.SaveLine(73742)]);

            boundingOffset[PaneManagerContextEditor.SaveLine(73746)] = boundingOffset[PaneManagerContextEditor.SaveLine(73750)] - boundingOffset[PaneManagerContextEditor.SaveLine(73754)];
            boundingOffset[PaneManagerContextEditor.SaveLine(73758)] = PaneManagerContextEditor.AttachDrive(73762);
            boundingOffset[PaneManagerContextEditor.SaveLine(73770)] = boundingOffset[PaneManagerContextEditor.SaveLine(73774)] - boundingOffset[PaneManagerContextEditor.SaveLine(73778)];
            boundingOffset[PaneManagerContextEditor.SaveLine(73782)] = PaneManagerContextEditor.AttachDrive(73786);

            // Builds the linear map from baseline to boundingOffset. The result is combined with
            // trackSheet and becomes trackSheet at the end of the method, so later drawing in this
            // group lands on the new surface.
            ActionEventArgs scalingOffset = ClearResource(baseline, boundingOffset);
            scalingOffset.DetachStore(trackSheet);

            // The surface size is the bounding box extent plus a looked-up amount, truncated to
            // Int32. The same width and height become the new renderer's clip.
            Int32 width1 = (Int32)(boundingOffset[PaneManagerContextEditor.SaveLine(73794)] - boundingOffset[PaneManagerContextEditor.SaveLine(73798)] + PaneManagerContextEditor.AttachDrive(73802));
            Int32 height1 = (Int32)(boundingOffset[PaneManagerContextEditor.SaveLine(73810)] - boundingOffset[PaneManagerContextEditor.SaveLine(73814)] + PaneManagerContextEditor.AttachDrive(73818));
            fileTools = fileTools.DetachRegistry(PaneManagerContextEditor.SaveLine(73826), PaneManagerContextEditor.SaveLine(73830), width1, height1);
            // The new renderer gets the same shared dropWidth, stackCategory and imageHandler as
            // the parent, then the parent's trackPackpin and the new offset transform. ExitToolbar
            // sets four looked-up bytes on it.
            labelTrace = new TreeNodeSite(fileTools, dropWidth, stackCategory, imageHandler);
            labelTrace.CloneMenuItem(PaneManagerContextEditor.SaveLine(73834), PaneManagerContextEditor.SaveLine(73838), width1, height1);
            labelTrace.SaveAspect(trackPackpin);
            labelTrace.DisposeGroup(scalingOffset);
            labelTrace.ExitToolbar((Byte)PaneManagerContextEditor.SaveLine(73842), (Byte)PaneManagerContextEditor.SaveLine(73846), (Byte)PaneManagerContextEditor.SaveLine(73850), (Byte)PaneManagerContextEditor.SaveLine(73854));

            trackSheet = scalingOffset;
        }

        /// <summary>
        /// Builds an ActionEventArgs that maps the source rectangle onto the target along each
        /// axis, with scale (target edge difference) / (source edge difference) and offset target
        /// edge minus source edge times scale.
        /// </summary>
        private ActionEventArgs ClearResource(Double[] source, Double[] target)
        {
            Int32 left = PaneManagerContextEditor.SaveLine(73858);
            Int32 top = PaneManagerContextEditor.SaveLine(73862);
            Int32 right = PaneManagerContextEditor.SaveLine(73866);
            Int32 bottom = PaneManagerContextEditor.SaveLine(73870);

            ActionEventArgs transform = new ActionEventArgs();
            // Example with the left and right entries: source 0 and 10, target 5 and 25. Then
            // delta is -10, ToggleDatabase is (5-25)/-10 = 2 and ExitAssistant is 5-0*2 = 5, so
            // source 0 maps to 5 and source 10 maps to 25.
            Double delta = source[left] - source[right];
            // A source extent below the looked-up tolerance gets a looked-up scale, which avoids
            // dividing by zero or by a tiny value.
            transform.ToggleDatabase = Math.Abs(delta) < PaneManagerContextEditor.AttachDrive(73874) ? PaneManagerContextEditor.AttachDrive(73882) : (target[left] - target[right]) / delta;
            delta = source[top] - source[bottom];
            transform.DisposeMethod = Math.Abs(delta) < PaneManagerContextEditor.AttachDrive(73890) ? PaneManagerContextEditor.AttachDrive(73898) : (target[top] - target[bottom]) / delta;
            transform.ExitAssistant = target[left] - source[left] * transform.ToggleDatabase;
            transform.EditSymbol = target[top] - source[top] * transform.DisposeMethod;
            // The remaining two fields get looked-up constants, so this transform only scales and
            // offsets each axis on its own.
            transform.EditConfig = PaneManagerContextEditor.AttachDrive(73906);
            transform.RemoveProcess = PaneManagerContextEditor.AttachDrive(73914);
            return transform;
        }

        /// <summary>
        /// Closes a CloneMenuItem group. It stores the group's surface on the form object and in
        /// renderedForms, then pops the parent surface and renderer. The pops throw
        /// InvalidOperationException if no matching CloneMenuItem pushed them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DetachRegistry(DialogOptions operation, Dictionary<Object, Object> renderedForms)
        {
            ResourceEditor formObject = operation.lastPropStore as ResourceEditor;
            // Must run before the pops below, because fileTools still refers to the group's
            // surface here.
            formObject.EditSymbol = fileTools;
            renderedForms[formObject] = fileTools;
            fileTools = templateLoaded.Pop();
            labelTrace = stackStyle.Pop();
            // trackSheet is reloaded from the restored renderer, so the group's offset transform
            // is dropped with the group.
            trackSheet = labelTrace.SelectMenuItem;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResolveNetwork(DialogOptions operation, Dictionary<Object, Object> renderedForms)
        {
            // lastPropStore must be an Object[] holding the form at a looked-up index. When the
            // form is non-null, it is drawn only if EditSymbol holds a surface stored by
            // DetachRegistry.
            Object[] arguments = operation.lastPropStore as Object[];
            ResourceEditor formObject = arguments[PaneManagerContextEditor.SaveLine(73926)] as ResourceEditor;
            if ((formObject == null ? PaneManagerContextEditor.SaveLine(73930) : formObject.EditSymbol == null ? 1 : 0) == 0)
            {
                labelTrace.SelectIcon(formObject, operation.addressAvailable);
            }
        }

        /// <summary>
        /// Opens a group on an offscreen surface sized to the part of the bounding box inside the
        /// current clip. It records that surface and its bounds in rubberNode's dropWidth slot for
        /// LoadReference, which must follow.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ViewVector(DialogOptions operation, Double x, Double y)
        {
            templateLoaded.Push(fileTools);
            stackStyle.Push(labelTrace);

            Object[] arguments = operation.lastPropStore as Object[];
            RegistryLoader rubberNode = arguments[PaneManagerContextEditor.SaveLine(73934)] as RegistryLoader;
            // box holds two corner pairs in either order. Min and Max normalize them, so (8, 2)
            // and (3, 6) give left 3, right 8, bottom 2, top 6 for the pairs that the looked-up
            // indexes pick.
            Double[] box = arguments[PaneManagerContextEditor.SaveLine(73938)] as Double[];

            Double left = Math.Min(box[PaneManagerContextEditor.SaveLine(73942)], box[PaneManagerContextEditor.SaveLine(73946)]);
            Double right = Math.Max(box[PaneManagerContextEditor.SaveLine(73950)], box[PaneManagerContextEditor.SaveLine(73954)]);
            Double bottom = Math.Min(box[PaneManagerContextEditor.SaveLine(73958)], box[PaneManagerContextEditor.SaveLine(73962)]);
            Double top = Math.Max(box[PaneManagerContextEditor.SaveLine(73966)], box[PaneManagerContextEditor.SaveLine(73970)]);

            PartitionAttribute groupBounds = TransformBox(operation, left, bottom, right, top);

            // When the clipped group bounds fail the size check, a surface of looked-up fixed size
            // is used. rubberNode's slot is not written then, so LoadReference reads whatever the
            // slot already holds.
            if ((groupBounds.ReplaceComponent <= PaneManagerContextEditor.SaveLine(73974) ? PaneManagerContextEditor.SaveLine(73986) : (groupBounds.AttachDrive > PaneManagerContextEditor.SaveLine(73978) ? 1 : 0) == PaneManagerContextEditor.SaveLine(73982) ? 1 : 0) != 0)
            {
                fileTools = fileTools.DetachRegistry(PaneManagerContextEditor.SaveLine(73990), PaneManagerContextEditor.SaveLine(73994), PaneManagerContextEditor.SaveLine(73998), PaneManagerContextEditor.SaveLine(74002));
                labelTrace = new TreeNodeSite(fileTools, dropWidth, stackCategory, imageHandler);
            }
            else
            {
                FormAttribute groupTarget = fileTools.ExtractTemplate(PaneManagerContextEditor.SaveLine(74006), PaneManagerContextEditor.SaveLine(74010), groupBounds.ReplaceComponent, groupBounds.AttachDrive);
                fileTools = groupTarget;
                labelTrace = new TreeNodeSite(fileTools, dropWidth, stackCategory, imageHandler);
                // These are the offset fields that ClearResource fills. Subtracting the group
                // origin moves drawing into the surface's own coordinates, so a bounds left of 40
                // turns x 40 into 0. TransformBox has just replaced trackSheet with a new
                // instance.
                trackSheet.ExitAssistant -= groupBounds.lineAvailable;
                trackSheet.EditSymbol -= groupBounds.managerInitialized;
                labelTrace.DisposeGroup(trackSheet);
                labelTrace.SaveAspect(trackPackpin);
                labelTrace.CloneMenuItem(PaneManagerContextEditor.SaveLine(74014), PaneManagerContextEditor.SaveLine(74018), groupBounds.ReplaceComponent, groupBounds.AttachDrive);
                rubberNode.ReduceDialog[dropWidth] = groupTarget;
                rubberNode.JoinEmulator[dropWidth] = groupBounds;
            }

            // When rubberNode.EditSymbol is set, the backdrop color is looked up in the
            // ExitAssistant color space, or in a new DialogDictionary if that is null, and applied
            // to the new renderer with a looked-up fourth byte.
            if (rubberNode.EditSymbol)
            {
                SolutionOptions colorSpace = rubberNode.ExitAssistant.ReplaceComponent;
                if (colorSpace == null)
                {
                    colorSpace = new DialogDictionary();
                }
                Byte[] backdrop = new Byte[PaneManagerContextEditor.SaveLine(74022)];
                colorSpace.AddAssembly(rubberNode.AttachNetwork, PaneManagerContextEditor.SaveLine(74026), backdrop, PaneManagerContextEditor.SaveLine(74030), dropWidth);
                labelTrace.ExitToolbar(backdrop[PaneManagerContextEditor.SaveLine(74034)], backdrop[PaneManagerContextEditor.SaveLine(74038)], backdrop[PaneManagerContextEditor.SaveLine(74042)], (Byte)PaneManagerContextEditor.SaveLine(74046));
            }
        }

        /// <summary>
        /// Maps the four box corners through the operation's transform and then trackSheet, takes
        /// their axis-aligned bounds, and combines those with the current clip by ReduceDialog. As
        /// a side effect, trackSheet is replaced with a new instance.
        /// </summary>
        private PartitionAttribute TransformBox(DialogOptions operation, Double left, Double bottom, Double right, Double top)
        {
            ActionList corner1 = new ActionList(left, bottom);
            ActionList corner2 = new ActionList(right, bottom);
            ActionList corner3 = new ActionList(left, top);
            ActionList corner4 = new ActionList(right, top);

            corner1 = operation.childVariable.CopyMethod(corner1);
            corner2 = operation.childVariable.CopyMethod(corner2);
            corner3 = operation.childVariable.CopyMethod(corner3);
            corner4 = operation.childVariable.CopyMethod(corner4);

            corner1 = trackSheet.CopyMethod(corner1);
            corner2 = trackSheet.CopyMethod(corner2);
            corner3 = trackSheet.CopyMethod(corner3);
            corner4 = trackSheet.CopyMethod(corner4);

            Double minX = Math.Min(Math.Min(corner1.SaveLine, corner2.SaveLine), Math.Min(corner3.SaveLine, corner4.SaveLine));
            Double minY = Math.Min(Math.Min(corner1.RebuildAddin, corner2.RebuildAddin), Math.Min(corner3.RebuildAddin, corner4.RebuildAddin));
            Double maxX = Math.Max(Math.Max(corner1.SaveLine, corner2.SaveLine), Math.Max(corner3.SaveLine, corner4.SaveLine));
            Double maxY = Math.Max(Math.Max(corner1.RebuildAddin, corner2.RebuildAddin), Math.Max(corner3.RebuildAddin, corner4.RebuildAddin));

            PartitionAttribute groupBounds = new PartitionAttribute(minX, minY, maxX, maxY);
            PartitionAttribute productionMouse = new PartitionAttribute();
            // The clip arrives as origin plus size and is turned into edges. For example, (10, 20,
            // 100, 50) becomes right 110 and bottom 70.
            labelTrace.OrderComponent(ref productionMouse.lineAvailable, ref productionMouse.managerInitialized, ref productionMouse.activeMessage, ref productionMouse.lastPropStore);
            productionMouse.activeMessage = productionMouse.lineAvailable + productionMouse.activeMessage;
            productionMouse.lastPropStore = productionMouse.managerInitialized + productionMouse.lastPropStore;
            groupBounds = PartitionAttribute.ReduceDialog(groupBounds, productionMouse);

            // Callers then change this new instance's offsets, so the object held before this call
            // is not the one they modify.
            trackSheet = new ActionEventArgs(trackSheet);
            return groupBounds;
        }

        /// <summary>
        /// Closes a ViewVector group. It pops the parent renderer and surface, converts the stored
        /// group surface with fileOptions.EditSymbol, and writes the result back into the same
        /// dropWidth slot. dropWidth must not change between ViewVector and this call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LoadReference(DialogOptions operation)
        {
            RegistryLoader fileOptions = operation.lastPropStore as RegistryLoader;
            TreeNodeSite mouseColor = stackStyle.Pop();
            FormAttribute traceProvider = templateLoaded.Pop();

            FormAttribute transform = fileOptions.ReduceDialog[dropWidth];
            PartitionAttribute entityTree = fileOptions.JoinEmulator[dropWidth];

            if (transform != null)
            {
                // The conversion result is used both as a MenuItemTable and as a FormAttribute,
                // and it takes the group's bounds as its lockMap.
                MenuItemTable miscellaneousImplementation = transform.ClearResource(fileOptions.EditSymbol);
                (miscellaneousImplementation as FormAttribute).lockMap = entityTree;

                if (fileOptions.HidePartition != null)
                {
                    PartitionAttribute productionMouse = new PartitionAttribute();
                    // When HidePartition is set, the result is limited to the parent's clip
                    // rectangle (turned from origin and size into edges) and then given
                    // HidePartition.
                    mouseColor.OrderComponent(ref productionMouse.lineAvailable, ref productionMouse.managerInitialized, ref productionMouse.activeMessage, ref productionMouse.lastPropStore);

                    productionMouse.activeMessage = productionMouse.lineAvailable + productionMouse.activeMessage;
                    productionMouse.lastPropStore = productionMouse.managerInitialized + productionMouse.lastPropStore;

                    miscellaneousImplementation = miscellaneousImplementation.SelectMenuItem(productionMouse);
                    miscellaneousImplementation.OrderComponent(fileOptions.HidePartition);
                }

                fileOptions.ReduceDialog[dropWidth] = miscellaneousImplementation as FormAttribute;
            }

            // The restored renderer's transform becomes trackSheet again, which drops the group
            // offset applied in ViewVector.
            labelTrace = mouseColor;
            fileTools = traceProvider;
            trackSheet = labelTrace.SelectMenuItem;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void QuoteComponent(DialogOptions operation)
        {
            // A payload that is not a RegistryLoader passes a null mask to labelTrace. Otherwise
            // the table stored in the dropWidth slot is passed, or null if the slot holds another
            // type.
            MenuItemTable productionMouse = null;

            RegistryLoader fileOptions = operation.lastPropStore as RegistryLoader;

            if (fileOptions != null)
            {
                productionMouse = fileOptions.ReduceDialog[dropWidth] as MenuItemTable;
            }

            labelTrace.DetachRegistry(productionMouse);
        }

        /// <summary>
        /// Opens a group like ViewVector, but its surface is placed at the group origin and may be
        /// isolated. The bounds are kept on the new renderer's ProcessMenu so that CleanComponent
        /// can composite the group back; CleanComponent must follow.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ChangeDomain(DialogOptions operation, Double x, Double y)
        {
            templateLoaded.Push(fileTools);
            stackStyle.Push(labelTrace);

            Object[] arguments = operation.lastPropStore as Object[];
            TextFileService pattern = arguments[PaneManagerContextEditor.SaveLine(74050)] as TextFileService;
            Double[] box = arguments[PaneManagerContextEditor.SaveLine(74054)] as Double[];

            Double left = Math.Min(box[PaneManagerContextEditor.SaveLine(74058)], box[PaneManagerContextEditor.SaveLine(74062)]);
            Double right = Math.Max(box[PaneManagerContextEditor.SaveLine(74066)], box[PaneManagerContextEditor.SaveLine(74070)]);
            Double bottom = Math.Min(box[PaneManagerContextEditor.SaveLine(74074)], box[PaneManagerContextEditor.SaveLine(74078)]);
            Double top = Math.Max(box[PaneManagerContextEditor.SaveLine(74082)], box[PaneManagerContextEditor.SaveLine(74086)]);

            PartitionAttribute groupBounds = TransformBox(operation, left, bottom, right, top);

            if ((groupBounds.ReplaceComponent <= PaneManagerContextEditor.SaveLine(74090) ? PaneManagerContextEditor.SaveLine(74102) : (groupBounds.AttachDrive > PaneManagerContextEditor.SaveLine(74094) ? 1 : 0) == PaneManagerContextEditor.SaveLine(74098) ? 1 : 0) != 0)
            {
                fileTools = fileTools.DetachRegistry(PaneManagerContextEditor.SaveLine(74106), PaneManagerContextEditor.SaveLine(74110), PaneManagerContextEditor.SaveLine(74114), PaneManagerContextEditor.SaveLine(74118));
                labelTrace = new TreeNodeSite(fileTools, dropWidth, stackCategory, imageHandler);
            }
            else
            {
                // pattern must be the TextFileService from arguments. isolated depends on its
                // AttachDrive and, when that is false, on comparing labelTrace.RemoveGroup() with
                // a looked-up value.
                Boolean isolated = (pattern.AttachDrive ? PaneManagerContextEditor.SaveLine(74126) : (Int32)labelTrace.RemoveGroup() == PaneManagerContextEditor.SaveLine(74122) ? 1 : 0) != 0;
                fileTools = fileTools.DetachRegistry(groupBounds.lineAvailable, groupBounds.managerInitialized, groupBounds.ReplaceComponent, groupBounds.AttachDrive, isolated);
                fileTools.SaveEmulator(PaneManagerContextEditor.SaveLine(74130), PaneManagerContextEditor.SaveLine(74134));
                labelTrace = new TreeNodeSite(fileTools, dropWidth, stackCategory, imageHandler);
                trackSheet.ExitAssistant -= groupBounds.lineAvailable;
                trackSheet.EditSymbol -= groupBounds.managerInitialized;
                labelTrace.DisposeGroup(trackSheet);
                labelTrace.SaveAspect(trackPackpin);
                labelTrace.CloneMenuItem(PaneManagerContextEditor.SaveLine(74138), PaneManagerContextEditor.SaveLine(74142), groupBounds.ReplaceComponent, groupBounds.AttachDrive);
            }

            // Set on both paths, so CleanComponent always finds bounds here, including the
            // fixed-size path.
            labelTrace.ProcessMenu = groupBounds;
        }

        /// <summary>
        /// Closes a ChangeDomain group by compositing the group surface onto the parent renderer at
        /// the group's origin. The parent's soft mask is reduced to the group bounds first, and the
        /// saved state is restored afterwards.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CleanComponent(DialogOptions operation)
        {
            // Read from labelTrace before the pops, because the bounds were stored on the group's
            // renderer, not the parent's.
            PartitionAttribute groupBounds = labelTrace.ProcessMenu as PartitionAttribute;
            TreeNodeSite mouseColor = stackStyle.Pop();
            FormAttribute traceProvider = templateLoaded.Pop();

            MenuItemTable softMask = null;
            MenuItemTable parentMask = mouseColor.AddAssembly();
            if (parentMask != null)
            {
                // A parent without a soft mask composites with a null mask.
                softMask = parentMask.ProcessMenu(groupBounds);
            }

            // Depending on how addressAvailable compares with a looked-up value, the group surface
            // gets addressAvailable scaled and offset by lookups, truncated to a Byte, before
            // compositing.
            if ((operation.addressAvailable == PaneManagerContextEditor.AttachDrive(74146) ? 1 : 0) == PaneManagerContextEditor.SaveLine(74154))
            {
                fileTools.FreeView((Byte)(operation.addressAvailable * PaneManagerContextEditor.AttachDrive(74158) + PaneManagerContextEditor.AttachDrive(74166)));
            }

            mouseColor.ResolveImage(fileTools, PaneManagerContextEditor.SaveLine(74174), PaneManagerContextEditor.SaveLine(74178), fileTools.SelectIcon, fileTools.SaveDevice, groupBounds.lineAvailable, groupBounds.managerInitialized, softMask, PaneManagerContextEditor.SaveLine(74182));

            labelTrace = mouseColor;
            fileTools = traceProvider;
            // Reloading trackSheet from the restored renderer drops the offset that ChangeDomain
            // subtracted for the group.
            trackSheet = labelTrace.SelectMenuItem;
        }
    }
}
