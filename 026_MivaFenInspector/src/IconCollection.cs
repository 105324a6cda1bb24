/*
 * Builds and stores an appearance dictionary for a four-corner rectangle inset inside the bounds,
 * with a clamped 0–9 group value that sets the inset. Both constructors seed BatchBuildQueue, but
 * neither one calls SortRegistry. The appearance is built when UncheckGroup is assigned, for
 * example from ResolveXmlFile, or when SortRegistry is called. SortRegistry follows the same
 * pattern as the coordinate-list variant: it reads bounds, rotation, border and fill settings and
 * stores the result under lastWindow and in managerHandle.
 */
using System;
using System.Globalization;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public class IconCollection : BuilderStack
    {
        public IconCollection()
            : base()
        {
            sessionDisposed = StoreContext.rootWindow;

            // Seeds the group with 3. No appearance is built in this constructor.
            AddinHelper border = new AddinHelper();
            border[SelectionLoader.userDataPosition] = SelectionLoader.valuesSet;
            border[SelectionLoader.parentKeywords] = new Component(3.0);
            BatchBuildQueue[SelectionLoader.captionID] = border;
        }

        /// <summary>
        /// Uses the supplied dictionary as it is, without a default group.
        /// </summary>
        internal IconCollection(AddinHelper dictionary)
            : base(dictionary)
        {
            sessionDisposed = StoreContext.rootWindow;
        }

        /// <summary>
        /// The group is kept as a Component under parentKeywords in the captionID dictionary, and
        /// the getter reads 0 when that dictionary is missing.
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
                // Clamps to the range 0–9, so 15 is stored as 9.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 9)
                {
                    value = 9;
                }

                AddinHelper border = BatchBuildQueue[SelectionLoader.captionID] as AddinHelper;

                // A recreated caption dictionary does not get the default of 3.
                if (border == null)
                {
                    border = new AddinHelper();
                    border[SelectionLoader.userDataPosition] = SelectionLoader.valuesSet;
                    BatchBuildQueue[SelectionLoader.captionID] = border;
                }

                border[SelectionLoader.parentKeywords] = new Component((double)value);
                // Each assignment rebuilds the appearance, even when the value is the same.
                SortRegistry(true);
            }
        }
        internal override void SortRegistry(bool refresh)
        {
            // When rootWindow is set, the previously stored appearance is kept.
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

            // When true, CleanSolution is stored under two keys of a graphics state, and stateName
            // is set for the NavigateXmlFile call on RemoveImage.
            bool transparent = CleanSolution < PaneManagerContextEditor.AttachDrive(2644239)
                ? (!(CleanSolution >= PaneManagerContextEditor.AttachDrive(2644247)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2644255)
                : PaneManagerContextEditor.SaveLine(2644259) != 0;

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

            ResourceTree bounds = UnregisterTreeNode;

            double width = bounds.RemoveProcess;
            double height = bounds.DisposeMethod;

            int rotation = FindPartition;

            // A rotation that matches swaps width and height. Unlike the coordinate-list variant,
            // no scale is written.
            bool rotated = rotation == PaneManagerContextEditor.SaveLine(2644263) || rotation == PaneManagerContextEditor.SaveLine(2644267) || rotation == PaneManagerContextEditor.SaveLine(2644271)
                ? PaneManagerContextEditor.SaveLine(2644279) != 0
                : rotation == PaneManagerContextEditor.SaveLine(2644275);

            if (rotated)
            {
                width = bounds.DisposeMethod;
                height = bounds.RemoveProcess;
            }

            double[] size = new double[] { width, height };

            appearance[SelectionLoader.namesCache] = new SolutionList(size);

            double[] matrix = SelectionLayout.SaveLine(size, rotation);

            appearance[SelectionLoader.cancelEnabled] = new SolutionList(matrix);

            // RemoveImage is created after the size and matrix are stored, and only stateName is
            // written to it before SaveAspect.
            appearance.RemoveImage = new DirectoryContext();
            BookmarkLoader.NavigateXmlFile(appearance.RemoveImage, stateName);

            DeviceConverter content = new DeviceConverter(appearance);

            // Border settings default to AttachDrive and lineAvailable unless lastSyncObject
            // supplies them.
            double borderWidth = PaneManagerContextEditor.AttachDrive(2644295);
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

            int group = UncheckGroup;

            // Groups 1 and 9 allow an inset of 5, and the others allow 1, each capped at a 72nd of
            // the shorter side. A width of 100 and a height of 50 give about 0.69 for either.
            double inset = group == 1 || group == 9 ? 5 : 1;

            inset = Math.Min(Math.Min(width / 72, height / 72), inset);

            // Each edge is pulled in by inset plus borderWidth/72. With width 100, height 50,
            // inset 1 and border 2, the x values are about 1.03 and 98.97 and the y values are
            // about 1.03 and 48.97.
            ActionList[] corners = new ActionList[4];

            corners[0] = new ActionList(inset + borderWidth / 72, inset + borderWidth / 72);
            corners[1] = new ActionList(width - inset - borderWidth / 72, inset + borderWidth / 72);
            corners[2] = new ActionList(width - inset - borderWidth / 72, height - inset - borderWidth / 72);
            corners[3] = new ActionList(inset + borderWidth / 72, height - inset - borderWidth / 72);

            // Passes 1 here, where the coordinate-list variant passes 2.
            content.FindPartition.SaveAspect(pen, brush, corners, inset, 1, PaneManagerContextEditor.SaveLine(2644475) != 0);

            // The stored appearance holds the object returned by StubService.DisposeMethod.
            appearance.RemoveImage = StubService.DisposeMethod(appearance.RemoveImage);

            appearance[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;

            AddinHelper normalAppearance = new AddinHelper();
            normalAppearance[SelectionLoader.parentSyncObject] = appearance;

            // The result is reachable through lastWindow, wrapped under parentSyncObject, and
            // through managerHandle.
            BatchBuildQueue[SelectionLoader.lastWindow] = normalAppearance;

            managerHandle = new ContextSettings(appearance);
        }
        /// <summary>
        /// Writes the group after the base attributes, plus one fixed attribute.
        /// </summary>
        protected override void SelectMenu(System.Xml.XmlWriter writer)
        {
            base.SelectMenu(writer);

            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655206), UncheckGroup.ToString());
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(533535), IconConverterContextEditor.NavigateXmlFile(654787));
        }
        internal override void ResolveXmlFile(XmlNode node, XmlNameCache nameCache)
        {
            base.ResolveXmlFile(node, nameCache);

            string text;

            // Text that does not parse gives 0, which the setter stores before rebuilding.
            if (node.Attributes.TryGetValue(nameCache.GetName(IconConverterContextEditor.NavigateXmlFile(655206)), out text))
            {
                int group;

                bool parsed = Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out group);
                UncheckGroup = group;
            }
        }
    }
}
