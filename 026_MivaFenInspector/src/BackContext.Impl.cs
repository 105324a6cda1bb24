/*
 * Keeps a polyline's vertices as nested lists of flat x and y values under
 * ViewOptions[SolutionEventArgs.nodeDisposed], and turns them into a padded bounding box, a
 * drawing configuration and XML. Vertices come in through the UpdateStream setter or JoinRegistry.
 * RegisterVector converts each point with lockDisposed, refills the list and the box, then calls
 * DisableProject to rebuild the configuration stored under urlCollection. The EnableImage value
 * (handlerList) supplies the thickness and edges values to DisableProject and is written as
 * attributes by QuoteLine, while FormatMenu writes each vertex list as a child element.
 * JoinRegistry reads both forms back using the same name keys. The vertex list must be filled
 * before DisableProject runs, since that method reads it to emit the path.
 */
using System;
using System.Xml;
using System.Globalization;

using MivaFen.Core.Xml;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Inspector
{
    public partial class LineDesigner
    {
        /// <summary>
        /// Last array handed to the UpdateStream setter; the getter never reads it but rebuilds
        /// from ViewOptions, while ProcessImage registers it again whenever it is non-null.
        /// </summary>
        private OutlineStack[][] versionCollection;
        /// <summary>
        /// Backing field of EnableImage; DisableProject and JoinRegistry use it directly, and the
        /// constructors attach it by setting its Publish to this instance.
        /// </summary>
        private VectorStack handlerList;

        #region Properties Models
        /// <summary>
        /// Exposes the stored vertex lists as a jagged array of OutlineStack, built fresh on each
        /// get, so editing the returned points changes nothing until the array is assigned back.
        /// </summary>
        public OutlineStack[][] UpdateStream
        {
            get
            {
                OutlineStack[][] points = null;

                // Each entry of this outer list is one polyline part whose coordinates are stored
                // flat, x followed by y, as RegisterVector and JoinRegistry append them.
                var housesOptions = ViewOptions[SolutionEventArgs.nodeDisposed] as QueueOptions;
                if (housesOptions != null && housesOptions.AttachAspect > PaneScopeAspectDesigner.HideSolution(2645438))
                {
                    points = new OutlineStack[housesOptions.AttachAspect][];

                    for (int i = PaneScopeAspectDesigner.HideSolution(2645446); i < points.Length; i += PaneScopeAspectDesigner.HideSolution(2645474))
                    {
                        // Entries that are not QueueOptions leave their slot in points null.
                        var houseOptions = housesOptions[i] as QueueOptions;
                        if (houseOptions != null)
                        {
                            // The inner length is the coordinate count divided by a constant,
                            // truncated by integer division, and x and y are then read at
                            // positions scaled from j.
                            points[i] = new OutlineStack[houseOptions.AttachAspect / PaneScopeAspectDesigner.HideSolution(2645450)];

                            for (int j = PaneScopeAspectDesigner.HideSolution(2645454); j < points[i].Length; j += PaneScopeAspectDesigner.HideSolution(2645470))
                            {
                                double x = houseOptions.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(2645458) * j);
                                double y = houseOptions.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(2645462) * j + PaneScopeAspectDesigner.HideSolution(2645466));

                                // When DisposeCondition is set, each point is passed through
                                // StreamDesigner.AddProcess with it before being returned;
                                // otherwise the raw stored values are used.
                                if (DisposeCondition != null)
                                {
                                    points[i][j] = StreamDesigner.AddProcess(new OutlineStack(x, y), DisposeCondition);
                                }
                                else
                                {
                                    points[i][j] = new OutlineStack(x, y);
                                }
                            }
                        }
                    }
                }

                // Stays null when the stored entry is missing, is not a QueueOptions, or its count
                // fails the check; InsertContext relies on this to skip moving.
                return points;
            }
            set
            {
                // The field is kept even when no registration happens, so ProcessImage can
                // register it later.
                versionCollection = value;

                if (value == null)
                {
                    // A null value sets the stored entry to null rather than to an empty list, so
                    // readers that cast it get null.
                    ViewOptions[SolutionEventArgs.nodeDisposed] = null;
                }
                else if (lockDisposed != null) // not deserilization / import
                {
                    // RegisterVector rebuilds the stored list, the padded box and the
                    // configuration from the new array.
                    RegisterVector(versionCollection);
                }
            }
        }
        /// <summary>
        /// The getter returns the field as is; the setter also pushes state into ViewOptions and
        /// reattaches the object.
        /// </summary>
        public VectorStack EnableImage
        {
            get
            {
                return handlerList;
            }
            set
            {
                handlerList = value;

                if (handlerList != null)
                {
                    // The new object's OrderPackage is stored under activeOutput before attaching,
                    // then DisableProject rebuilds the configuration so it reflects the new
                    // values.
                    ViewOptions[SolutionEventArgs.activeOutput] = handlerList.OrderPackage;
                    // attach
                    handlerList.Publish = this;
                    DisableProject(PaneScopeAspectDesigner.HideSolution(2645478) != 0);
                }
                else
                {
                    // With null, ViewOptions.JoinForm is called with a key string instead of
                    // storing a value, and DisableProject is not run.
                    ViewOptions.JoinForm(ImageOptionsAspectDesigner.BuildDomain(30315));
                }
            }
        }
        /// <summary>
        /// Setting a position moves every vertex by the difference between the new and the current
        /// InsertContext, then stores the moved array through UpdateStream.
        /// </summary>
        public override PackageStack InsertContext
        {
            get
            {
                return base.InsertContext;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(21315));
                }

                // Example: current (10, 20) and new (15, 18) give x1 = 5 and y1 = -2, and each
                // vertex shifts by that amount.
                double x1 = value.Publish - base.InsertContext.Publish;
                double y1 = value.ReduceAspect - base.InsertContext.ReduceAspect;

                // If no vertex list is stored, UpdateStream returns null and there is nothing to
                // move.
                OutlineStack[][] points = UpdateStream;
                if (points == null)
                    return;

                for (int i = PaneScopeAspectDesigner.HideSolution(2645482); i < points.Length; i += PaneScopeAspectDesigner.HideSolution(2645494))
                {
                    for (int j = PaneScopeAspectDesigner.HideSolution(2645486); j < points[i].Length; j += PaneScopeAspectDesigner.HideSolution(2645490))
                    {
                        // The points array is a fresh copy from the getter, so these changes take
                        // effect only through the assignment below.
                        points[i][j].HideSolution = points[i][j].HideSolution + x1;
                        points[i][j].OrderPackage = points[i][j].OrderPackage + y1;
                    }
                }

                // Assigning back runs the setter, which re-registers the moved vertices when
                // lockDisposed is set.
                UpdateStream = points;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Registers any array that was stored while lockDisposed was null, so vertices set before
        /// then still reach ViewOptions.
        /// </summary>
        protected override void ProcessImage(XmlFileInvoker firstContainer)
        {
            if (versionCollection != null)
                RegisterVector(versionCollection);
        }

        #region Viewport workout
        /// <summary>
        /// Replaces the stored vertex list with the points of firstContainer after converting each
        /// through StreamDesigner.BuildDomain with lockDisposed, tracks their extent, and finishes
        /// by rebuilding the configuration.
        /// </summary>
        private void RegisterVector(OutlineStack[][] firstContainer)
        {
            // Running extent seeded from constants: x1 and y1 can only decrease and x2 and y2 can
            // only increase as points are seen.
            double x1 = PaneScopeAspectDesigner.ReduceAspect(2645498);
            double y1 = PaneScopeAspectDesigner.ReduceAspect(2645506);
            double x2 = PaneScopeAspectDesigner.ReduceAspect(2645514);
            double y2 = PaneScopeAspectDesigner.ReduceAspect(2645522);
            bool firstPoint = PaneScopeAspectDesigner.HideSolution(2645530) != 0;

            QueueOptions vertices = new QueueOptions();
            // The new list is stored before it is filled, so it replaces any previous list even
            // when firstContainer contributes no points.
            ViewOptions[SolutionEventArgs.nodeDisposed] = vertices;

            for (int i = PaneScopeAspectDesigner.HideSolution(2645534); i < firstContainer.Length; i += PaneScopeAspectDesigner.HideSolution(2645558))
            {
                // Null parts and parts whose length fails the check add no entry, so stored
                // indices can differ from firstContainer's indices.
                if (firstContainer[i] != null && firstContainer[i].Length > PaneScopeAspectDesigner.HideSolution(2645538))
                {
                    QueueOptions house = new QueueOptions();

                    for (int j = PaneScopeAspectDesigner.HideSolution(2645546); j < firstContainer[i].Length; j += PaneScopeAspectDesigner.HideSolution(2645554))
                    {
                        // Null points are skipped and add neither coordinates nor extent.
                        if (firstContainer[i][j] != null)
                        {
                            var point = StreamDesigner.BuildDomain(firstContainer[i][j], lockDisposed);

                            // x then y are appended as separate values, giving the flat layout
                            // that UpdateStream, SplitConnection, DisableProject and FormatMenu
                            // read back.
                            house.DisposeOutline(new ConnectionLayout(point.HideSolution));
                            house.DisposeOutline(new ConnectionLayout(point.OrderPackage));

                            // calc diff boundary
                            if (point.HideSolution < x1)
                                x1 = point.HideSolution;
                            // Example: with the extent at 0..5 on x, a point with x 9 moves x2 to
                            // 9 and leaves x1 at 0.
                            if (point.HideSolution > x2)
                                x2 = point.HideSolution;
                            if (point.OrderPackage < y1)
                                y1 = point.OrderPackage;
                            if (point.OrderPackage > y2)
                                y2 = point.OrderPackage;

                            // firstPoint is reassigned only here, so its value after the loop
                            // records whether any point was processed.
                            firstPoint = PaneScopeAspectDesigner.HideSolution(2645550) != 0;
                        }
                    }
                    vertices.DisposeOutline(house);
                }
            }

            if (firstPoint)
            {
                // The box is stored as min x, min y, max x, max y, each widened outward by its own
                // constant margin.
                ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(new double[] { x1 - PaneScopeAspectDesigner.ReduceAspect(2645570), y1 - PaneScopeAspectDesigner.ReduceAspect(2645582), x2 + PaneScopeAspectDesigner.ReduceAspect(2645594), y2 + PaneScopeAspectDesigner.ReduceAspect(2645606) });
            }

            // Runs after the list is filled because DisableProject reads nodeDisposed to emit the
            // vertices.
            DisableProject(PaneScopeAspectDesigner.HideSolution(2645614) != 0);
        }

        /// <summary>
        /// Recomputes the extent from the stored coordinates without conversion, and writes a
        /// padded box only when lastTimer holds no configuration and a corner fails
        /// DeleteXmlFile.DetachControl.
        /// </summary>
        internal void SplitConnection()
        {
            double x1 = PaneScopeAspectDesigner.ReduceAspect(2645618);
            double y1 = PaneScopeAspectDesigner.ReduceAspect(2645626);
            double x2 = PaneScopeAspectDesigner.ReduceAspect(2645634);
            double y2 = PaneScopeAspectDesigner.ReduceAspect(2645642);
            bool firstPoint = PaneScopeAspectDesigner.HideSolution(2645650) != 0;

            QueueOptions verticesOptions = ViewOptions[SolutionEventArgs.nodeDisposed] as QueueOptions;
            if (verticesOptions != null && verticesOptions.AttachAspect > PaneScopeAspectDesigner.HideSolution(2645654))
            {
                for (int i = PaneScopeAspectDesigner.HideSolution(2645662); i < verticesOptions.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(2645694))
                {
                    var verticesOption = verticesOptions[i] as QueueOptions;
                    if (verticesOption != null)
                    {
                        // count is computed once, by integer division of the coordinate total,
                        // before the loop; x and y are read at positions derived from j, as in the
                        // UpdateStream getter.
                        for (int count = verticesOption.AttachAspect / PaneScopeAspectDesigner.HideSolution(2645666), j = PaneScopeAspectDesigner.HideSolution(2645670); j < count; j += PaneScopeAspectDesigner.HideSolution(2645690))
                        {
                            double x = verticesOption.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(2645674) * j);
                            double y = verticesOption.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(2645678) * j + PaneScopeAspectDesigner.HideSolution(2645682));

                            if (x < x1)
                                x1 = x;
                            if (x > x2)
                                x2 = x;
                            if (y < y1)
                                y1 = y;
                            if (y > y2)
                                y2 = y;

                            firstPoint = PaneScopeAspectDesigner.HideSolution(2645686) != 0;
                        }
                    }
                }
            }

            // The box is recomputed only when lastTimer holds nothing under urlCollection.
            if (lastTimer[SolutionEventArgs.urlCollection] == null)
            {
                var bounds = DeleteXmlFile;
                // Neither corner is tested when no point was seen.
                if (firstPoint && (!bounds.DetachControl(x1, y1) || !bounds.DetachControl(x2, y2)))
                {
                    // Same layout as in RegisterVector: min x, min y, max x, max y, each pushed
                    // outward by a margin.
                    ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(new double[] { x1 - PaneScopeAspectDesigner.ReduceAspect(2645714), y1 - PaneScopeAspectDesigner.ReduceAspect(2645726), x2 + PaneScopeAspectDesigner.ReduceAspect(2645738), y2 + PaneScopeAspectDesigner.ReduceAspect(2645750) });
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a new configuration from the current size, GenerateImage, handlerList and the
        /// stored vertices, then stores it under urlCollection and wraps it in currentLog; it
        /// returns at once when parentFont is set.
        /// </summary>
        internal override void DisableProject(bool firstContainer)
        {
            if (parentFont)
                return;

            ImageCollection configuration = new ImageCollection();
            configuration[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
            configuration[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;
            configuration[SolutionEventArgs.currentUri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(2645758));

            // command and ctor form a nested options object that is stored under dataDisposed
            // after the optional range branch has had a chance to add to ctor.
            QueueOptions command = new QueueOptions();
            command.DisposeOutline(SolutionEventArgs.currentQuery);

            var ctor = new QueueType();
            ctor[SolutionEventArgs.previousCategory] = command;

            string filter = "";

            // Only when ReduceDockingPane lies in a half-open range, lower bound included, is the
            // extra entry added and filter replaced; otherwise filter keeps its initial value.
            if (ReduceDockingPane < PaneScopeAspectDesigner.ReduceAspect(2645766)
                && ReduceDockingPane >= PaneScopeAspectDesigner.ReduceAspect(2645774))
            {
                var boundingClientRect = new ActivityAttribute();
                boundingClientRect[SolutionEventArgs.childContainer] = SolutionEventArgs.filterDisposed;
                boundingClientRect[SolutionEventArgs.keywordsInstance] = new ConnectionLayout(ReduceDockingPane);
                // Both keys receive the same ReduceDockingPane value.
                boundingClientRect[SolutionEventArgs.categoryDisposed] = new ConnectionLayout(ReduceDockingPane);

                var boundingClientRects = new QueueType();
                boundingClientRects[ImageOptionsAspectDesigner.BuildDomain(654668)] = boundingClientRect;
                ctor[SolutionEventArgs.filterDisposed] = boundingClientRects;

                filter = ImageOptionsAspectDesigner.BuildDomain(663013);
            }
            configuration[SolutionEventArgs.dataDisposed] = ctor;

            // ChangePartition collects the command strings and numbers appended by the
            // CommandSettings calls below, in call order.
            configuration.ChangePartition = new DeploymentOptions();
            CommandSettings.BuildDomain(configuration.ChangePartition, filter);

            // generic and ripple start as the two DeleteXmlFile dimensions and become the points
            // array stored under address.
            double generic = DeleteXmlFile.ToggleResource;
            double ripple = DeleteXmlFile.ReplaceConnection;
            int timerId = GenerateImage;
            if (timerId == PaneScopeAspectDesigner.HideSolution(2645790)
                || timerId == PaneScopeAspectDesigner.HideSolution(2645794)
                || timerId == PaneScopeAspectDesigner.HideSolution(2645798)
                || timerId == PaneScopeAspectDesigner.HideSolution(2645802))
            {
                // For the four GenerateImage values tested above, the two dimensions are swapped.
                // Example: ToggleResource 200 and ReplaceConnection 100 give generic 100 and
                // ripple 200, x = 2 and y = 0.5, appended in the order y then x.
                generic = DeleteXmlFile.ReplaceConnection;
                ripple = DeleteXmlFile.ToggleResource;
                double x = DeleteXmlFile.ToggleResource / generic;
                double y = DeleteXmlFile.ReplaceConnection / ripple;

                CommandSettings.HideSolution(configuration.ChangePartition
                    , y
                    , x
                    );

                CommandSettings.BuildDomain(configuration.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(654906));
            }

            double[] points =
            {
                generic, ripple,
            };

            configuration[SolutionEventArgs.address] = new QueueOptions(points);
            // StreamOptions.HideSolution derives a second coordinate array from the possibly
            // swapped pair and timerId; it is stored under childTimer.
            var coords = StreamOptions.HideSolution(points, timerId);
            configuration[SolutionEventArgs.childTimer] = new QueueOptions(coords);

            // The block below runs only when handlerList exists, has a ToggleResource, and its
            // Join exceeds a constant.
            if (handlerList != null && handlerList.ToggleResource != null && handlerList.Join > PaneScopeAspectDesigner.ReduceAspect(2645834))
            {
                double thickness = handlerList.Join;
                // PrintNetwork is given colorMap, and its result is passed with colorMap to
                // CommandSettings.AddProcess.
                int emulatorMap = handlerList.ToggleResource.PrintNetwork(colorMap, PaneScopeAspectDesigner.HideSolution(2645846));

                CommandSettings.AddProcess(configuration.ChangePartition, colorMap, PaneScopeAspectDesigner.HideSolution(2645850), emulatorMap, PaneScopeAspectDesigner.HideSolution(2645854) != 0);

                CommandSettings.HideSolution(configuration.ChangePartition
                    , thickness
                    );

                CommandSettings.BuildDomain(configuration.ChangePartition
                    , ImageOptionsAspectDesigner.BuildDomain(30911)
                    );

                CommandSettings.BuildDomain(configuration.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(663038));

                if ((int)handlerList.ReduceAspect == PaneScopeAspectDesigner.HideSolution(2645866))
                {
                    // When SplitBookmark is null, the fallback array is two constants each scaled
                    // by thickness, so it grows with Join.
                    var edges = handlerList.SplitBookmark;
                    if (edges == null)
                        edges = new double[] { PaneScopeAspectDesigner.ReduceAspect(2645878) * thickness, PaneScopeAspectDesigner.ReduceAspect(2645890) * thickness };

                    CommandSettings.BuildDomain(configuration.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(30946));
                    CommandSettings.HideSolution(configuration.ChangePartition, edges

                        );
                    CommandSettings.BuildDomain(configuration.ChangePartition
                        , ImageOptionsAspectDesigner.BuildDomain(654721)
                        );
                }

                // Each stored part is emitted as its first coordinate pair with one command string
                // and its later pairs with another, plus a closing command when the part is long
                // enough.
                var vertexOptions = ViewOptions[SolutionEventArgs.nodeDisposed] as QueueOptions;
                if (vertexOptions != null)
                {
                    for (int i = PaneScopeAspectDesigner.HideSolution(2645898); i < vertexOptions.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(2645962))
                    {
                        var vertexOption = vertexOptions[i] as QueueOptions;
                        if (vertexOption != null && vertexOption.AttachAspect > PaneScopeAspectDesigner.HideSolution(2645902))
                        {
                            var vertext = vertexOption.UpdatePage();
                            if (vertext.Length > PaneScopeAspectDesigner.HideSolution(2645910))
                            {
                                // Coordinates are written relative to DeleteXmlFile's HideSolution
                                // and OrderPackage; a vertex at 120 with an origin of 100 is
                                // written as 20.
                                double x = vertext[PaneScopeAspectDesigner.HideSolution(2645914)] - DeleteXmlFile.HideSolution;
                                double y = vertext[PaneScopeAspectDesigner.HideSolution(2645918)] - DeleteXmlFile.OrderPackage;
                                CommandSettings.HideSolution(configuration.ChangePartition
                                    , x, y
                                    );
                                CommandSettings.BuildDomain(configuration.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31080));
                            }

                            // j advances by a constant stride and y is read at j plus a constant
                            // offset, mirroring how x and y were appended.
                            for (int j = PaneScopeAspectDesigner.HideSolution(2645934); j < vertext.Length; j += PaneScopeAspectDesigner.HideSolution(2645954))
                            {
                                double x = vertext[j] - DeleteXmlFile.HideSolution;
                                double y = vertext[j + PaneScopeAspectDesigner.HideSolution(2645938)] - DeleteXmlFile.OrderPackage;

                                CommandSettings.HideSolution(configuration.ChangePartition, x, y
                                    );
                                CommandSettings.BuildDomain(configuration.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31085));
                            }

                            if (vertext.Length > PaneScopeAspectDesigner.HideSolution(2645958))
                            {
                                CommandSettings.BuildDomain(configuration.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31032)
                                    );
                            }
                        }
                    }
                }
            }

            // ToolbarLayout.ReplaceConnection produces the final ChangePartition from the
            // collected commands.
            configuration.ChangePartition = ToolbarLayout.ReplaceConnection(configuration.ChangePartition);

            configuration[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;

            var input = new QueueType();
            input[SolutionEventArgs.firstVariable] = configuration;

            // The configuration is stored inside a new wrapper under urlCollection and also given
            // to a new StoreOptions in currentLog, replacing both earlier values.
            ViewOptions[SolutionEventArgs.urlCollection] = input;
            currentLog = new StoreOptions(configuration);
        }

        /// <summary>
        /// Opens the element for this activity and returns a constant flag to the caller.
        /// </summary>
        protected override bool InsertActivator(XmlWriter firstContainer)
        {
            firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(654411));
            return PaneScopeAspectDesigner.HideSolution(2645966) != 0;
        }

        /// <summary>
        /// Adds two attributes after the base ones: the serialized EnableImage.ToggleResource when
        /// present, and Join formatted with the invariant culture so JoinRegistry can parse it
        /// under any locale.
        /// </summary>
        protected override void QuoteLine(XmlWriter firstContainer)
        {
            base.QuoteLine(firstContainer);

            var blueprints = EnableImage.ToggleResource;
            if (blueprints != null)
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654763), blueprints.CopyConfig().SaveBookmark());

            firstContainer.WriteAttributeString(
                $@"{ImageOptionsAspectDesigner.BuildDomain(97994)}",
                string.Format(CultureInfo.InvariantCulture, $@"{ImageOptionsAspectDesigner.BuildDomain(654774)}", EnableImage.Join));
        }

        /// <summary>
        /// Writes each stored part as a child element, inside one wrapper element, whose text is
        /// one formatted string per coordinate pair; nothing is written when the list is missing or
        /// its count fails the check.
        /// </summary>
        protected override void FormatMenu(XmlWriter firstContainer, int activeAddress)
        {
            base.FormatMenu(firstContainer, activeAddress);

            var o = ViewOptions[SolutionEventArgs.nodeDisposed] as QueueOptions;
            if (o != null && o.AttachAspect > PaneScopeAspectDesigner.HideSolution(2645978))
            {
                firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663055));

                for (int i = PaneScopeAspectDesigner.HideSolution(2645986); i < o.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(2646026))
                {
                    var housesOption = o[i] as QueueOptions;
                    // Entries that are not QueueOptions write no child element, so reading the XML
                    // back yields fewer parts.
                    if (housesOption != null)
                    {
                        double[] houseOption = housesOption.UpdatePage();

                        firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663070));

                        for (int j = PaneScopeAspectDesigner.HideSolution(2645990); j < houseOption.Length / PaneScopeAspectDesigner.HideSolution(2646022); j += PaneScopeAspectDesigner.HideSolution(2646018))
                        {
                            // The invariant culture keeps the number format stable so the split
                            // and parse in JoinRegistry match it.
                            firstContainer.WriteString(string.Format(CultureInfo.InvariantCulture,
                                ImageOptionsAspectDesigner.BuildDomain(663085),
                                houseOption[PaneScopeAspectDesigner.HideSolution(2646002) * j], houseOption[PaneScopeAspectDesigner.HideSolution(2646010) * j + PaneScopeAspectDesigner.HideSolution(2646014)]));
                        }

                        firstContainer.WriteEndElement();
                    }
                }

                firstContainer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads back what QuoteLine and FormatMenu wrote, using the same name keys, after the base
        /// class has read its own attributes.
        /// </summary>
        internal override void JoinRegistry(XmlNode firstContainer, XmlNameCache activeAddress)
        {
            base.JoinRegistry(firstContainer, activeAddress);

            string value1;

            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654763)), out value1))
            {
                // The attribute text is turned back into ToggleResource by
                // OptionsOptions.UnregisterTemplate.
                handlerList.ToggleResource = OptionsOptions.UnregisterTemplate(value1);
            }

            string value;
            double d;
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(97994)), out value))
            {
                // The parse result is ignored; on failure Double.TryParse sets d to 0, so an
                // unreadable value stores a Join of 0.
                bool s = Double.TryParse(value, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2646030), CultureInfo.InvariantCulture, out d);

                handlerList.Join = d;
            }

            // When the wrapper element is absent the stored vertex list is left as it was; when
            // present it is replaced entirely.
            var houses = firstContainer.SelectSingleNode(new string[] { ImageOptionsAspectDesigner.BuildDomain(663055) });
            if (houses != null)
            {
                var verticesOptions = new QueueOptions();
                ViewOptions[SolutionEventArgs.nodeDisposed] = verticesOptions;

                // points
                var houseOptions = houses.ChildNodes;
                for (int i = PaneScopeAspectDesigner.HideSolution(2646042); i < houseOptions.Count; i += PaneScopeAspectDesigner.HideSolution(2646126))
                {
                    var houseOption = houseOptions[i];

                    var method = houseOption.Content;
                    // The text is split on one character into pair strings and each pair on
                    // another character into its parts, with split options taken from constants.
                    string[] parameters = method.Split(new char[] { (char)PaneScopeAspectDesigner.HideSolution(2646054) }, (StringSplitOptions)PaneScopeAspectDesigner.HideSolution(2646058));
                    var verticesOption = new QueueOptions();
                    for (int j = PaneScopeAspectDesigner.HideSolution(2646062); j < parameters.Length; j += PaneScopeAspectDesigner.HideSolution(2646122))
                    {
                        var parameter = parameters[j];

                        string[] coordinates = parameter.Split(new char[] { (char)PaneScopeAspectDesigner.HideSolution(2646074) }, (StringSplitOptions)PaneScopeAspectDesigner.HideSolution(2646078));
                        // x and y keep their seed values only when a part is missing; a part that
                        // fails to parse sets them to 0 because TryParse always writes its out
                        // argument.
                        double x = PaneScopeAspectDesigner.ReduceAspect(2646082), y = PaneScopeAspectDesigner.ReduceAspect(2646090);
                        if (coordinates.Length > PaneScopeAspectDesigner.HideSolution(2646098))
                        {
                            bool r = Double.TryParse(coordinates[PaneScopeAspectDesigner.HideSolution(2646102)], (NumberStyles)PaneScopeAspectDesigner.HideSolution(2646106), CultureInfo.InvariantCulture, out x);
                        }
                        if (coordinates.Length > PaneScopeAspectDesigner.HideSolution(2646110))
                        {
                            bool q = Double.TryParse(coordinates[PaneScopeAspectDesigner.HideSolution(2646114)], (NumberStyles)PaneScopeAspectDesigner.HideSolution(2646118), CultureInfo.InvariantCulture, out y);
                        }

                        // Appending x then y restores the flat layout that RegisterVector
                        // produces, but without the lockDisposed conversion.
                        verticesOption.DisposeOutline(new ConnectionLayout(x));
                        verticesOption.DisposeOutline(new ConnectionLayout(y));
                    }

                    // Each child element adds one part to the list.
                    verticesOptions.DisposeOutline(verticesOption);
                }
            }
        }

        #endregion
    }
}
