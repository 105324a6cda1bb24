/*
 * Builds and keeps the stored form of a shape annotation whose entries live in the inherited
 * ViewOptions dictionary. DetachActivator packs a color into an array of doubles, and ToggleView
 * links a VectorStack of line settings that points back to this object through Publish. Every
 * setter that changes how the shape looks calls DisableProject. That call rebuilds an appearance
 * dictionary: a stream of drawing commands, four curves around the center of the box, stored under
 * urlCollection and in currentLog. QuoteLine writes the same settings to XML attributes, and
 * JoinRegistry reads them back through the setters, so loading also rebuilds the appearance.
 */
using System;

namespace MivaFen.Inspector
{
    public class AssemblyHelper : ActivityToken
    {
        /// <summary>
        /// Line settings used when drawing: Join gives the line width, ReduceAspect the cap style,
        /// SplitBookmark the clip values and ToggleResource the background color. Its OrderPackage
        /// is mirrored under activeOutput, and its Publish points back at this object.
        /// </summary>
        private VectorStack cancelCache;
        /// <summary>
        /// A new annotation seeds its default entries, sets colorSet, then calls DisableProject
        /// once so the appearance exists from the start.
        /// </summary>
        public AssemblyHelper()
        {
            ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.parentOptions;
            // bounds is given two values and stored under timerHandle. backdrop below is given one
            // value and stored under syncObjectInitialized. Each array is wrapped in a
            // QueueOptions.
            double[] bounds = new double[PaneScopeAspectDesigner.HideSolution(2643074)];
            bounds[PaneScopeAspectDesigner.HideSolution(2643078)] = PaneScopeAspectDesigner.ReduceAspect(2643082);
            bounds[PaneScopeAspectDesigner.HideSolution(2643090)] = PaneScopeAspectDesigner.ReduceAspect(2643094);
            ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(bounds);

            double[] backdrop = new double[PaneScopeAspectDesigner.HideSolution(2643102)];
            backdrop[PaneScopeAspectDesigner.HideSolution(2643106)] = PaneScopeAspectDesigner.ReduceAspect(2643110);
            ViewOptions[SolutionEventArgs.syncObjectInitialized] = new QueueOptions(backdrop);

            this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2643118);
            DisableProject(PaneScopeAspectDesigner.HideSolution(2643122) != 0);
        }

        /// <summary>
        /// Wraps an existing dictionary and does not rebuild the appearance. A VectorStack is
        /// created only when activeOutput holds a QueueType, and the new stack is linked back
        /// through Publish.
        /// </summary>
        internal AssemblyHelper(QueueType firstContainer) : base(firstContainer)
        {
            this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2643126);
            QueueType signatureDictionary = firstContainer[SolutionEventArgs.activeOutput] as QueueType;
            if(signatureDictionary != null)
            {
                this.cancelCache = new VectorStack(signatureDictionary);
                this.cancelCache.Publish = this;
            }
        }

        /// <summary>
        /// The color is kept only as a double array under addressCount, so each read builds a new
        /// object. The concrete type depends on the array length: one branch reads one value, one
        /// reads three, one reads four, and any other length returns null.
        /// </summary>
        public PluginResolver DetachActivator
        {
            get
            {
                PluginResolver pluginResolver = null;
                QueueOptions graphDictionary = ViewOptions[SolutionEventArgs.addressCount] as QueueOptions;
                if(graphDictionary != null)
                {
                    double[] values = graphDictionary.UpdatePage();
                    int count = values.Length;
                    switch(count - PaneScopeAspectDesigner.HideSolution(2642502))
                    {
                        case 0:
                            pluginResolver = new AddinEditor(values[PaneScopeAspectDesigner.HideSolution(2642506)]);
                            break;
                        case 2:
                            // Each of the three values is scaled and offset by fixed factors, then
                            // cast to byte, to build the three-channel color.
                            pluginResolver = new OptionsOptions((byte)(PaneScopeAspectDesigner.ReduceAspect(2642510) * values[PaneScopeAspectDesigner.HideSolution(2642518)] + PaneScopeAspectDesigner.ReduceAspect(2642522)), (byte)(PaneScopeAspectDesigner.ReduceAspect(2642530) * values[PaneScopeAspectDesigner.HideSolution(2642538)] + PaneScopeAspectDesigner.ReduceAspect(2642542)), (byte)(PaneScopeAspectDesigner.ReduceAspect(2642550) * values[PaneScopeAspectDesigner.HideSolution(2642558)] + PaneScopeAspectDesigner.ReduceAspect(2642562)));
                            break;
                        case 3:
                            pluginResolver = new Activator(values[PaneScopeAspectDesigner.HideSolution(2642570)], values[PaneScopeAspectDesigner.HideSolution(2642574)], values[PaneScopeAspectDesigner.HideSolution(2642578)], values[PaneScopeAspectDesigner.HideSolution(2642582)]);
                            break;
                    }
                }
                return pluginResolver;
            }
            // Only a change is stored. Because the getter builds a new object on every read, the
            // reference test can only match when both sides are null.
            set
            {
                if((ReferenceEquals(DetachActivator, value) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2642586))
                {
                    if(value != null)
                    {
                        int invalid;
                        // SortDisk is checked against three accepted values, and anything else
                        // throws ArgumentOutOfRangeException before the stored entry is touched.
                        if((int)value.ChangeNetwork.SortDisk != PaneScopeAspectDesigner.HideSolution(2642590) && (int)value.ChangeNetwork.SortDisk != PaneScopeAspectDesigner.HideSolution(2642594))
                        {
                            invalid = ((int)value.ChangeNetwork.SortDisk == PaneScopeAspectDesigner.HideSolution(2642598) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2642602) ? 1 : 0;
                        }
                        else
                        {
                            invalid = PaneScopeAspectDesigner.HideSolution(2642606);
                        }
                        if((byte)invalid != 0)
                        {
                            throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(654560), ImageOptionsAspectDesigner.BuildDomain(654587));
                        }
                        double[] matrix = value.DisconnectXmlFile;
                        ViewOptions[SolutionEventArgs.addressCount] = new QueueOptions(matrix);
                    }
                    else
                    {
                        // Assigning null removes the stored color, so the getter then returns
                        // null.
                        ViewOptions[SolutionEventArgs.addressCount] = null;
                    }
                    // The appearance is rebuilt both after storing a color and after clearing it.
                    DisableProject(PaneScopeAspectDesigner.HideSolution(2642610) != 0);
                }
            }
        }

        /// <summary>
        /// The line settings used by DisableProject and written by QuoteLine.
        /// </summary>
        public VectorStack ToggleView
        {
            get
            {
                return this.cancelCache;
            }
            // Setting a stack also links it back, mirrors its OrderPackage and rebuilds the
            // appearance. Setting null only removes an entry through JoinForm and does not
            // rebuild.
            set
            {
                this.cancelCache = value;
                if(this.cancelCache != null)
                {
                    ViewOptions[SolutionEventArgs.activeOutput] = this.cancelCache.OrderPackage;
                    this.cancelCache.Publish = this;
                    DisableProject(PaneScopeAspectDesigner.HideSolution(2642614) != 0);
                }
                else
                {
                    ViewOptions.JoinForm(ImageOptionsAspectDesigner.BuildDomain(30315));
                }
            }
        }

        internal override DialogDictionary DeleteXmlFile
        {
            get
            {
                return base.DeleteXmlFile;
            }
            // Changing the box rectangle rebuilds the appearance, because x and y are read from
            // it.
            set
            {
                base.DeleteXmlFile = value;
                DisableProject(PaneScopeAspectDesigner.HideSolution(2642618) != 0);
            }
        }
        /// <summary>
        /// Rebuilds the whole appearance from current state: the box size, the orientation, the two
        /// colors and the line settings. When parentFont is set it does nothing, so the existing
        /// appearance stays in place.
        /// </summary>
        internal override void DisableProject(bool firstContainer)
        {
            if(this.parentFont)
            {
            }

            else
            {
                // imageDictionary is the new appearance object. Its ChangePartition stream
                // collects the drawing commands written below.
                ImageCollection imageDictionary = new ImageCollection();
                imageDictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
                imageDictionary[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;
                imageDictionary[SolutionEventArgs.currentUri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(2642622));
                QueueOptions extGStateDictionary = new QueueOptions();
                extGStateDictionary.DisposeOutline(SolutionEventArgs.currentQuery);
                QueueType resourcesDictionary = new QueueType();
                resourcesDictionary[SolutionEventArgs.previousCategory] = extGStateDictionary;
                // Text written first into the stream. It stays empty unless the ReduceDockingPane
                // test below adds a resource entry for it.
                string properties = "";
                // ReduceDockingPane is compared against two bounds. When the test passes, the
                // value is stored in two entries of a nested resource dictionary.
                int useColorSpace = !(ReduceDockingPane < PaneScopeAspectDesigner.ReduceAspect(2642630)) ? PaneScopeAspectDesigner.HideSolution(2642650) : ((!(ReduceDockingPane >= PaneScopeAspectDesigner.ReduceAspect(2642638)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2642646) ? 1 : 0);
                if((byte)useColorSpace != 0)
                {
                    ActivityAttribute colorSpaceDictionary = new ActivityAttribute();
                    colorSpaceDictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.filterDisposed;
                    colorSpaceDictionary[SolutionEventArgs.keywordsInstance] = new ConnectionLayout(ReduceDockingPane);
                    colorSpaceDictionary[SolutionEventArgs.categoryDisposed] = new ConnectionLayout(ReduceDockingPane);
                    QueueType dictionary = new QueueType();
                    dictionary[ImageOptionsAspectDesigner.BuildDomain(654668)] = colorSpaceDictionary;
                    resourcesDictionary[SolutionEventArgs.filterDisposed] = dictionary;
                    properties = ImageOptionsAspectDesigner.BuildDomain(654685);
                }
                imageDictionary[SolutionEventArgs.dataDisposed] = resourcesDictionary;
                DialogDictionary matrix = DeleteXmlFile;
                // x and y are the box dimensions taken from the DeleteXmlFile rectangle.
                double x = matrix.ToggleResource;
                double y = matrix.ReplaceConnection;
                int orientation = GenerateImage;
                // For some GenerateImage values the two dimensions are swapped. With a box of 100
                // by 40, such an orientation gives x = 40 and y = 100.
                int swapSides = (orientation == PaneScopeAspectDesigner.HideSolution(2642654) || orientation == PaneScopeAspectDesigner.HideSolution(2642658) || orientation == PaneScopeAspectDesigner.HideSolution(2642662)) ? PaneScopeAspectDesigner.HideSolution(2642670) : (orientation == PaneScopeAspectDesigner.HideSolution(2642666) ? 1 : 0);
                if((byte)swapSides != 0)
                {
                    x = matrix.ReplaceConnection;
                    y = matrix.ToggleResource;
                }
                double[] properties1 = new double[PaneScopeAspectDesigner.HideSolution(2642674)];
                properties1[PaneScopeAspectDesigner.HideSolution(2642678)] = x;
                properties1[PaneScopeAspectDesigner.HideSolution(2642682)] = y;
                // The possibly swapped size is stored under address. StreamOptions then derives a
                // second array from it and the orientation, stored under childTimer.
                imageDictionary[SolutionEventArgs.address] = new QueueOptions(properties1);
                double[] properties2 = StreamOptions.HideSolution(properties1, orientation);
                imageDictionary[SolutionEventArgs.childTimer] = new QueueOptions(properties2);
                imageDictionary.ChangePartition = new DeploymentOptions();
                CommandSettings.BuildDomain(imageDictionary.ChangePartition, properties);
                // One of these four prefixes is written before the final command. The readable
                // entry is the identity transform written as a cm operator. The entry used is
                // picked by which of the two color steps below ran, not by the orientation.
                string[] orientationMatrices = new string[PaneScopeAspectDesigner.HideSolution(2642686)];
                orientationMatrices[PaneScopeAspectDesigner.HideSolution(2642690)] = " 1.0 0.0 0.0 1.0 0.0 0.0 cm\n";
                orientationMatrices[PaneScopeAspectDesigner.HideSolution(2642694)] = ImageOptionsAspectDesigner.BuildDomain(21469);
                orientationMatrices[PaneScopeAspectDesigner.HideSolution(2642698)] = ImageOptionsAspectDesigner.BuildDomain(34799);
                orientationMatrices[PaneScopeAspectDesigner.HideSolution(2642702)] = ImageOptionsAspectDesigner.BuildDomain(13887);
                int index = PaneScopeAspectDesigner.HideSolution(2642706);
                // Defaults for width, cap style and clip values, used when no VectorStack is
                // linked.
                double spacing = PaneScopeAspectDesigner.ReduceAspect(2642710);
                BitmapEventArgs miteredJointLimit = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2642718);
                double[] clipPoints = null;
                if(this.cancelCache != null)
                {
                    spacing = this.cancelCache.Join;
                    miteredJointLimit = this.cancelCache.ReduceAspect;
                    clipPoints = this.cancelCache.SplitBookmark;
                }
                PluginResolver clipRect = SearchMethod();
                int backColor;
                // The background color step runs only when SearchMethod returns a color and, in
                // that case, only when the line width is above the threshold. It writes the color
                // command and moves index.
                if((byte)(clipRect == null ? PaneScopeAspectDesigner.HideSolution(2642730) : (spacing > PaneScopeAspectDesigner.ReduceAspect(2642722) ? 1 : 0)) != 0)
                {
                    backColor = clipRect.PrintNetwork(this.colorMap, PaneScopeAspectDesigner.HideSolution(2642734));
                    CommandSettings.AddProcess(imageDictionary.ChangePartition, this.colorMap, PaneScopeAspectDesigner.HideSolution(2642738), backColor, PaneScopeAspectDesigner.HideSolution(2642742) != 0);
                    index = PaneScopeAspectDesigner.HideSolution(2642746);
                }
                int fgColor;
                // DetachActivator rebuilds the color from its stored array on each read. When one
                // exists, its command is written and index is increased.
                if(DetachActivator != null)
                {
                    fgColor = DetachActivator.PrintNetwork(this.colorMap, PaneScopeAspectDesigner.HideSolution(2642750));
                    CommandSettings.AddProcess(imageDictionary.ChangePartition, this.colorMap, PaneScopeAspectDesigner.HideSolution(2642754), fgColor, PaneScopeAspectDesigner.HideSolution(2642758) != 0);
                    index += PaneScopeAspectDesigner.HideSolution(2642762);
                }
                // Width and its operator are written only for a width above the threshold, so a
                // zero width emits no width command.
                if(spacing > PaneScopeAspectDesigner.ReduceAspect(2642766))
                {
                    double[] lineWidth = new double[PaneScopeAspectDesigner.HideSolution(2642774)];
                    lineWidth[PaneScopeAspectDesigner.HideSolution(2642778)] = spacing;
                    CommandSettings.HideSolution((System.IO.Stream)imageDictionary.ChangePartition, lineWidth);
                    CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(30911));
                }
                // For one cap style the clip values are written. When the stack gives none, two
                // defaults are made, each a fixed multiple of the width, so they scale with the
                // line.
                if((int)miteredJointLimit == PaneScopeAspectDesigner.HideSolution(2642782))
                {
                    if(clipPoints == null)
                    {
                        clipPoints = new double[PaneScopeAspectDesigner.HideSolution(2642786)];
                        clipPoints[PaneScopeAspectDesigner.HideSolution(2642790)] = PaneScopeAspectDesigner.ReduceAspect(2642794) * spacing;
                        clipPoints[PaneScopeAspectDesigner.HideSolution(2642802)] = PaneScopeAspectDesigner.ReduceAspect(2642806) * spacing;
                    }
                    CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(654712));
                    CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(30946));
                    CommandSettings.HideSolution((System.IO.Stream)imageDictionary.ChangePartition, clipPoints);
                    CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(654721));
                }
                double padding = PaneScopeAspectDesigner.ReduceAspect(2642814);
                // The inner values divide the box size by a fixed divisor. The outer values
                // subtract the width before dividing, then subtract a constant. The width
                // therefore changes only the outer pair that spreads the points from the center.
                double innerBkgImgX = x / PaneScopeAspectDesigner.ReduceAspect(2642822);
                double innerBkgImgY = y / PaneScopeAspectDesigner.ReduceAspect(2642830);
                double outerBkgImgX = (x - spacing) / PaneScopeAspectDesigner.ReduceAspect(2642838) - PaneScopeAspectDesigner.ReduceAspect(2642846);
                double outerBkgImgY = (y - spacing) / PaneScopeAspectDesigner.ReduceAspect(2642854) - PaneScopeAspectDesigner.ReduceAspect(2642862);

                // The path starts at the center offset by the full outer x value. The four curves
                // that follow each span one quarter around the center and end where the next
                // begins, so the last returns to the start.
                double[] start = new double[PaneScopeAspectDesigner.HideSolution(2642870)];
                start[PaneScopeAspectDesigner.HideSolution(2642874)] = innerBkgImgX + outerBkgImgX;
                start[PaneScopeAspectDesigner.HideSolution(2642878)] = innerBkgImgY;
                CommandSettings.HideSolution((System.IO.Stream)imageDictionary.ChangePartition, start);
                CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31080));

                double[] firstCurve = new double[PaneScopeAspectDesigner.HideSolution(2642882)];
                firstCurve[PaneScopeAspectDesigner.HideSolution(2642886)] = innerBkgImgX + outerBkgImgX;
                // padding scales the outer value for the intermediate points of each curve, which
                // sets how far they bulge.
                firstCurve[PaneScopeAspectDesigner.HideSolution(2642890)] = innerBkgImgY + outerBkgImgY * padding;
                firstCurve[PaneScopeAspectDesigner.HideSolution(2642894)] = innerBkgImgX + outerBkgImgX * padding;
                firstCurve[PaneScopeAspectDesigner.HideSolution(2642898)] = innerBkgImgY + outerBkgImgY;
                firstCurve[PaneScopeAspectDesigner.HideSolution(2642902)] = innerBkgImgX;
                firstCurve[PaneScopeAspectDesigner.HideSolution(2642906)] = innerBkgImgY + outerBkgImgY;
                CommandSettings.HideSolution((System.IO.Stream)imageDictionary.ChangePartition, firstCurve);
                CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31090));

                double[] secondCurve = new double[PaneScopeAspectDesigner.HideSolution(2642910)];
                secondCurve[PaneScopeAspectDesigner.HideSolution(2642914)] = innerBkgImgX - outerBkgImgX * padding;
                secondCurve[PaneScopeAspectDesigner.HideSolution(2642918)] = innerBkgImgY + outerBkgImgY;
                secondCurve[PaneScopeAspectDesigner.HideSolution(2642922)] = innerBkgImgX - outerBkgImgX;
                secondCurve[PaneScopeAspectDesigner.HideSolution(2642926)] = innerBkgImgY + outerBkgImgY * padding;
                secondCurve[PaneScopeAspectDesigner.HideSolution(2642930)] = innerBkgImgX - outerBkgImgX;
                secondCurve[PaneScopeAspectDesigner.HideSolution(2642934)] = innerBkgImgY;
                CommandSettings.HideSolution((System.IO.Stream)imageDictionary.ChangePartition, secondCurve);
                CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31090));

                double[] thirdCurve = new double[PaneScopeAspectDesigner.HideSolution(2642938)];
                thirdCurve[PaneScopeAspectDesigner.HideSolution(2642942)] = innerBkgImgX - outerBkgImgX;
                thirdCurve[PaneScopeAspectDesigner.HideSolution(2642946)] = innerBkgImgY - outerBkgImgY * padding;
                thirdCurve[PaneScopeAspectDesigner.HideSolution(2642950)] = innerBkgImgX - outerBkgImgX * padding;
                thirdCurve[PaneScopeAspectDesigner.HideSolution(2642954)] = innerBkgImgY - outerBkgImgY;
                thirdCurve[PaneScopeAspectDesigner.HideSolution(2642958)] = innerBkgImgX;
                thirdCurve[PaneScopeAspectDesigner.HideSolution(2642962)] = innerBkgImgY - outerBkgImgY;
                CommandSettings.HideSolution((System.IO.Stream)imageDictionary.ChangePartition, thirdCurve);
                CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31090));

                double[] fourthCurve = new double[PaneScopeAspectDesigner.HideSolution(2642966)];
                fourthCurve[PaneScopeAspectDesigner.HideSolution(2642970)] = innerBkgImgX + outerBkgImgX * padding;
                fourthCurve[PaneScopeAspectDesigner.HideSolution(2642974)] = innerBkgImgY - outerBkgImgY;
                fourthCurve[PaneScopeAspectDesigner.HideSolution(2642978)] = innerBkgImgX + outerBkgImgX;
                fourthCurve[PaneScopeAspectDesigner.HideSolution(2642982)] = innerBkgImgY - outerBkgImgY * padding;
                fourthCurve[PaneScopeAspectDesigner.HideSolution(2642986)] = innerBkgImgX + outerBkgImgX;
                fourthCurve[PaneScopeAspectDesigner.HideSolution(2642990)] = innerBkgImgY;
                CommandSettings.HideSolution((System.IO.Stream)imageDictionary.ChangePartition, fourthCurve);
                CommandSettings.BuildDomain(imageDictionary.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31090));

                // The chosen prefix and a closing command finish the stream. The stream is then
                // replaced by the result of ToolbarLayout.ReplaceConnection.
                CommandSettings.BuildDomain(imageDictionary.ChangePartition, orientationMatrices[index] + ImageOptionsAspectDesigner.BuildDomain(31011));
                imageDictionary.ChangePartition = ToolbarLayout.ReplaceConnection((System.IO.Stream)imageDictionary.ChangePartition);
                imageDictionary[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
                QueueType graphicsStateCollection = new QueueType();
                graphicsStateCollection[SolutionEventArgs.firstVariable] = imageDictionary;
                // The new appearance replaces any earlier one under urlCollection and in
                // currentLog, so each call discards the previous result.
                ViewOptions[SolutionEventArgs.urlCollection] = graphicsStateCollection;
                this.currentLog = new StoreOptions(imageDictionary);
            }
        }

        /// <summary>
        /// Opens the XML element for this annotation and returns a fixed flag to the caller.
        /// </summary>
        protected override bool InsertActivator(System.Xml.XmlWriter firstContainer)
        {
            firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(103814));
            return PaneScopeAspectDesigner.HideSolution(2642994) != 0;
        }

        /// <summary>
        /// Writes base attributes first, then the color, background, width, clip values and cap,
        /// each only when it is present. The width and clip numbers use the invariant culture so
        /// that JoinRegistry can parse them back.
        /// </summary>
        protected override void QuoteLine(System.Xml.XmlWriter firstContainer)
        {
            base.QuoteLine(firstContainer);
            PluginResolver mask = DetachActivator;
            if(mask != null)
            {
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654734), mask.CopyConfig().SaveBookmark());
            }
            if(this.cancelCache != null)
            {
                PluginResolver background = this.cancelCache.ToggleResource;
                if(background != null)
                {
                    firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654763), background.CopyConfig().SaveBookmark());
                }
                object[] widthArgs = new object[PaneScopeAspectDesigner.HideSolution(2642998)];
                widthArgs[PaneScopeAspectDesigner.HideSolution(2643002)] = this.cancelCache.Join;
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(97994), string.Format(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(654774), widthArgs));
                double[] clipPoints = this.cancelCache.SplitBookmark;
                if(clipPoints != null)
                {
                    System.Text.StringBuilder clipBuilder = new System.Text.StringBuilder();
                    // The loop start, step and format come from constants, so the clip string
                    // holds one formatted number per visited array slot.
                    for(int index = PaneScopeAspectDesigner.HideSolution(2643006); index < clipPoints.Length; index += PaneScopeAspectDesigner.HideSolution(2643018))
                    {
                        object[] pointArgs = new object[PaneScopeAspectDesigner.HideSolution(2643010)];
                        pointArgs[PaneScopeAspectDesigner.HideSolution(2643014)] = clipPoints[index];
                        clipBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(654795), pointArgs);
                    }
                    firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654824), clipBuilder.ToString());
                }
                // The cap style is written as its enum name in lower case, which JoinRegistry
                // compares against five fixed strings.
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(533254), this.cancelCache.ReduceAspect.ToString().ToLower());
            }
        }

        /// <summary>
        /// Reads the attributes QuoteLine writes, under the same names. ToggleView is always
        /// replaced by a fresh VectorStack, even when none of its attributes exist, and the setters
        /// rebuild the appearance.
        /// </summary>
        internal override void JoinRegistry(MivaFen.Core.Xml.XmlNode firstContainer, MivaFen.Core.Xml.XmlNameCache activeAddress)
        {
            base.JoinRegistry(firstContainer, activeAddress);
            string value;
            if(firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654734)), out value))
            {
                DetachActivator = OptionsOptions.UnregisterTemplate(value);
            }
            ToggleView = new VectorStack();
            string bgContent;
            if(firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654763)), out bgContent))
            {
                ToggleView.ToggleResource = OptionsOptions.UnregisterTemplate(bgContent);
            }
            string lineWidthStr;
            double lineWidth;
            if(firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(97994)), out lineWidthStr))
            {
                // When parsing fails, TryParse leaves lineWidth at 0, so a bad width attribute
                // gives a width of 0.
                double.TryParse(lineWidthStr, (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(2643022), System.Globalization.CultureInfo.InvariantCulture, out lineWidth);
                ToggleView.Join = lineWidth;
            }
            string lineClipStr;
            if(firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654824)), out lineClipStr))
            {
                char[] separators = new char[PaneScopeAspectDesigner.HideSolution(2643026)];
                separators[PaneScopeAspectDesigner.HideSolution(2643030)] = (char)PaneScopeAspectDesigner.HideSolution(2643034);
                // Each split token fills one slot. A token that does not parse leaves 0 in its
                // slot, so the array length still matches the token count.
                string[] lineClipNumbers = lineClipStr.Split(separators, (System.StringSplitOptions)PaneScopeAspectDesigner.HideSolution(2643038));
                double[] clipPoints = new double[lineClipNumbers.Length];
                for(int index = PaneScopeAspectDesigner.HideSolution(2643042); index < lineClipNumbers.Length; index += PaneScopeAspectDesigner.HideSolution(2643050))
                {
                    double.TryParse(lineClipNumbers[index], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(2643046), System.Globalization.CultureInfo.InvariantCulture, out clipPoints[index]);
                }
                ToggleView.SplitBookmark = clipPoints;
            }
            // A missing cap attribute leaves lineCap null, no branch matches, and the new stack
            // keeps its own default cap.
            string lineCap = null;
            firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(533254)), out lineCap);
            if(lineCap == ImageOptionsAspectDesigner.BuildDomain(654837))
            {
                ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2643054);
            }
            else if(lineCap == ImageOptionsAspectDesigner.BuildDomain(654848))
            {
                ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2643058);
            }
            else if(lineCap == ImageOptionsAspectDesigner.BuildDomain(654861))
            {
                ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2643062);
            }
            else if(lineCap == ImageOptionsAspectDesigner.BuildDomain(654876))
            {
                ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2643066);
            }
            else if(lineCap == ImageOptionsAspectDesigner.BuildDomain(654887))
            {
                ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2643070);
            }
        }
    }
}
