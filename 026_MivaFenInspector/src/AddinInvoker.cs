/*
 * Builds and stores an appearance dictionary for an outline taken from the coordinate list held in
 * BatchBuildQueue under childOutput, with a clamped 0–9 group value that sets the corner inset.
 * Both constructors seed the shared BatchBuildQueue dictionary. The public one also builds the
 * appearance at once through SortRegistry. Every assignment to UncheckGroup, including the one
 * made while reading XML in ResolveXmlFile, stores the value and calls SortRegistry again, and
 * SelectMenu writes the value back out. SortRegistry reads bounds, rotation, border and fill
 * settings from the base class and stores its result under lastWindow and in managerHandle.
 */
using System;
using System.Globalization;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public class AddinInvoker : DriveTree
    {
        public AddinInvoker()
            : base()
        {
            sessionDisposed = StoreContext.sessionDisposed;

            // Seeds the caption dictionary with group 3, so UncheckGroup reads 3 on a newly
            // created object.
            AddinHelper border = new AddinHelper();
            border[SelectionLoader.userDataPosition] = SelectionLoader.valuesSet;
            border[SelectionLoader.parentKeywords] = new Component(3.0);
            BatchBuildQueue[SelectionLoader.captionID] = border;
            BatchBuildQueue[SelectionLoader.versionList] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(655263));
            activeWindow = PaneManagerContextEditor.AttachDrive(2644179);
            // Builds the appearance right away with refresh false, so a new object gets a
            // lastWindow entry and a managerHandle unless rootWindow is set.
            SortRegistry(false);
        }

        /// <summary>
        /// Takes the supplied dictionary as it is: no default group is added and SortRegistry is
        /// not called here.
        /// </summary>
        internal AddinInvoker(AddinHelper dictionary)
            : base(dictionary)
        {
            sessionDisposed = StoreContext.sessionDisposed;

            activeWindow = PaneManagerContextEditor.AttachDrive(2644195);
        }

        /// <summary>
        /// The group is kept as a Component under parentKeywords inside the captionID dictionary,
        /// and the getter reads 0 when that dictionary is absent.
        /// </summary>
        public int UncheckGroup
        {
            get
            {
                int group = 0;

                AddinHelper border = BatchBuildQueue[SelectionLoader.captionID] as AddinHelper;

                if (border != null)
                {
                    group = border.AttachConnection(SelectionLoader.parentKeywords, 0);
                }

                return group;
            }
            set
            {
                // Clamps to the range 0–9, so 12 is stored as 9 and -1 as 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 9)
                {
                    value = 9;
                }

                AddinHelper border = BatchBuildQueue[SelectionLoader.captionID] as AddinHelper;

                // Recreates the caption dictionary when it is missing, but without the default
                // group of 3 that the public constructor stores.
                if (border == null)
                {
                    border = new AddinHelper();
                    border[SelectionLoader.userDataPosition] = SelectionLoader.valuesSet;
                    BatchBuildQueue[SelectionLoader.captionID] = border;
                }

                border[SelectionLoader.parentKeywords] = new Component((double)value);
                // Every assignment rebuilds the appearance, even when the value has not changed.
                SortRegistry(true);
            }
        }
        /// <summary>
        /// Rebuilds the appearance from the current state, then stores it in BatchBuildQueue and
        /// managerHandle.
        /// </summary>
        internal override void SortRegistry(bool refresh)
        {
            // When rootWindow is set, nothing is rebuilt and the earlier lastWindow and
            // managerHandle stay in place.
            if (rootWindow)
            {
                return;
            }

            WindowType appearance = new WindowType();

            appearance[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
            appearance[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
            appearance[SelectionLoader.nameInstance] = new Component(2.0);

            SolutionList procSet = new SolutionList();
            procSet.ExtractOutline(SelectionLoader.filterInstance);

            AddinHelper resources = new AddinHelper();
            resources[SelectionLoader.previousVariable] = procSet;

            string stateName = "";

            // The result depends on how CleanSolution compares with two AttachDrive values and on
            // SaveLine values. When true, CleanSolution is stored under both logInitialized and
            // outputDisposed, and stateName is set for the NavigateXmlFile call after the block.
            bool transparent = CleanSolution < PaneManagerContextEditor.AttachDrive(2643963)
                ? (!(CleanSolution >= PaneManagerContextEditor.AttachDrive(2643971)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2643979)
                : PaneManagerContextEditor.SaveLine(2643983) != 0;

            if (transparent)
            {
                AspectStack graphicsState = new AspectStack();
                graphicsState[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
                graphicsState[SelectionLoader.logInitialized] = new Component(CleanSolution);
                graphicsState[SelectionLoader.outputDisposed] = new Component(CleanSolution);

                AddinHelper graphicsStates = new AddinHelper();
                graphicsStates[IconConverterContextEditor.NavigateXmlFile(654975)] = graphicsState;

                resources[SelectionLoader.namesDisposed] = graphicsStates;
                stateName = IconConverterContextEditor.NavigateXmlFile(654992);
            }

            appearance[SelectionLoader.previousKeywords] = resources;

            // RemoveImage is created before size and rotation are known, so the rotation scale
            // below is written to it after stateName.
            appearance.RemoveImage = new DirectoryContext();
            BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, stateName);

            ResourceTree bounds = UnregisterTreeNode;

            double width = bounds.RemoveProcess;
            double height = bounds.DisposeMethod;

            int rotation = FindPartition;

            // When rotation matches one of three values, the swap depends on a SaveLine flag.
            // Otherwise the swap happens only when rotation equals a fourth value.
            bool rotated = rotation == PaneManagerContextEditor.SaveLine(2643987) || rotation == PaneManagerContextEditor.SaveLine(2643991) || rotation == PaneManagerContextEditor.SaveLine(2643995)
                ? PaneManagerContextEditor.SaveLine(2644003) != 0
                : rotation == PaneManagerContextEditor.SaveLine(2643999);

            if (rotated)
            {
                width = bounds.DisposeMethod;
                height = bounds.RemoveProcess;

                // After the swap these are ratios of the original sides. Bounds of 200 by 100 give
                // width 100 and height 200, so scaleX is 2 and scaleY is 0.5.
                double scaleX = bounds.RemoveProcess / width;
                double scaleY = bounds.DisposeMethod / height;

                double[] scale = new double[PaneManagerContextEditor.SaveLine(2644007)];
                scale[PaneManagerContextEditor.SaveLine(2644011)] = scaleY;
                scale[PaneManagerContextEditor.SaveLine(2644015)] = scaleX;

                BookmarkLoader.SaveLine(appearance.RemoveImage, scale);
                BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, IconConverterContextEditor.NavigateXmlFile(655191));
            }

            double[] size = new double[] { width, height };

            appearance[SelectionLoader.namesCache] = new SolutionList(size);

            // The matrix comes from the size after any swap, together with the rotation.
            double[] matrix = SelectionLayout.SaveLine(size, rotation);

            appearance[SelectionLoader.cancelEnabled] = new SolutionList(matrix);

            DeviceConverter content = new DeviceConverter(appearance);

            content.ResolveNetwork();

            // Border width, style and dash pattern default to AttachDrive and lineAvailable unless
            // lastSyncObject supplies them.
            double borderWidth = PaneManagerContextEditor.AttachDrive(2644031);
            BookmarkEditor borderStyle = BookmarkEditor.lineAvailable;
            double[] dashPattern = null;

            if (lastSyncObject != null)
            {
                borderWidth = lastSyncObject.EditConfig;
                borderStyle = lastSyncObject.AttachDrive;
                dashPattern = lastSyncObject.ToggleDatabase;
            }

            DockingPaneStack pen = null;

            MenuType color = CleanOptions();

            // No pen is made without a color or with a width of zero. A managerInitialized style
            // with no pattern gets the pattern {1, 1}.
            if (color != null && borderWidth > 0)
            {
                pen = new DockingPaneStack(color, borderWidth);

                if (borderStyle == BookmarkEditor.managerInitialized)
                {
                    if (dashPattern == null)
                    {
                        dashPattern = new double[] { 1, 1 };
                    }

                    pen.ReduceDialog = dashPattern;
                }
            }

            FormFactory brush = null;

            if (AttachOptions != null)
            {
                brush = new FormFactory(AttachOptions);
            }

            SolutionList vertices = BatchBuildQueue[SelectionLoader.childOutput] as SolutionList;

            // When childOutput holds no list or an empty one, SaveAspect is skipped, but the rest
            // of the appearance is still stored.
            if (vertices != null && vertices.OpenQueue > 0)
            {
                double[] coordinates = vertices.SavePage();

                int group = UncheckGroup;

                // Groups 1 and 9 get an inset of 4, capped at a 72nd of the shorter side. A width
                // of 144 and a height of 36 give min(2, 0.5, 4) = 0.5.
                double inset = group == 1 || group == 9 ? 4 : 0;

                inset = Math.Min(Math.Min(width / 72, height / 72), inset);

                // Coordinates are flat x,y pairs, and integer division drops a trailing odd value.
                ActionList[] points = new ActionList[coordinates.Length / 2];

                for (int index = 0; index < points.Length; index += 1)
                {
                    // Each point is moved to the bounds origin and its y is flipped against
                    // height. A y of bounds.RebuildAddin + 10 becomes height - 10.
                    points[index] = new ActionList(coordinates[2 * index] - bounds.SaveLine, height - (coordinates[2 * index + 1] - bounds.RebuildAddin));
                }

                content.FindPartition.SaveAspect(pen, brush, points, inset, 2, PaneManagerContextEditor.SaveLine(2644159) != 0);
            }

            // The stored appearance holds the object returned by StubService.DisposeMethod, not
            // the one written above.
            appearance.RemoveImage = StubService.DisposeMethod(appearance.RemoveImage);

            appearance[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;

            AddinHelper normalAppearance = new AddinHelper();
            normalAppearance[SelectionLoader.parentSyncObject] = appearance;

            // The same appearance is reachable through lastWindow, wrapped under parentSyncObject,
            // and through managerHandle.
            BatchBuildQueue[SelectionLoader.lastWindow] = normalAppearance;

            managerHandle = new ContextSettings(appearance);
        }
        /// <summary>
        /// Adds the group and two fixed attributes after the base attributes. The group attribute
        /// name is the one ResolveXmlFile reads back.
        /// </summary>
        protected override void SelectMenu(System.Xml.XmlWriter writer)
        {
            base.SelectMenu(writer);

            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655206), UncheckGroup.ToString());
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(533535), IconConverterContextEditor.NavigateXmlFile(654787));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655225), IconConverterContextEditor.NavigateXmlFile(655238));
        }
        internal override void ResolveXmlFile(XmlNode node, XmlNameCache nameCache)
        {
            base.ResolveXmlFile(node, nameCache);

            string text;

            // A missing attribute leaves the group unchanged. Text that does not parse yields 0
            // from TryParse, and the setter then stores 0 and rebuilds.
            if (node.Attributes.TryGetValue(nameCache.GetName(IconConverterContextEditor.NavigateXmlFile(655206)), out text))
            {
                int group;

                bool parsed = Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out group);
                UncheckGroup = group;
            }
        }
    }
}
