/*
 * Keeps a document's render settings in ViewOptions and, after each relevant change, rebuilds a
 * drawing description from them. The constructor seeds default entries and builds once. The
 * DetachActivator, ToggleView and DeleteXmlFile setters store their value and call DisableProject
 * again, though clearing ToggleView does not. DisableProject reads the page sizes, rotation,
 * orientation, crop, background and colour converters. It assembles a resource and command stream
 * and stores the result under urlCollection and in currentLog. QuoteLine and JoinRegistry save and
 * restore the converters and the VectorStack settings as XML attributes; JoinRegistry always
 * installs a fresh VectorStack before applying the attributes it finds.
 */
using System;
using System.Globalization;
using System.Xml.XPath;
using MivaFen.Core;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Defines the render layout of a single document
    /// </summary>
    public class TemplateService : ActivityToken
    {
        /// <summary>
        /// Optional stack holding the crop, colours, background type and converter; whoever sets it
        /// here also points its Publish back at this service.
        /// </summary>
        protected VectorStack cancelCache;

        /// <summary>
        /// Constructs document render settings.
        /// </summary>
        public TemplateService()
        {
            // Seeds path, timerHandle and syncObjectInitialized entries, each numeric entry built
            // from a lookup-sized array and wrapped in QueueOptions, then builds the drawing
            // description once from these defaults.
            this.ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.previousCaption;
            var timerValues = new double[PaneScopeAspectDesigner.HideSolution(2651950)];
            timerValues[PaneScopeAspectDesigner.HideSolution(2651954)] = PaneScopeAspectDesigner.ReduceAspect(2651958);
            timerValues[PaneScopeAspectDesigner.HideSolution(2651966)] = PaneScopeAspectDesigner.ReduceAspect(2651970);
            this.ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(timerValues);
            var syncValues = new double[PaneScopeAspectDesigner.HideSolution(2651978)];
            syncValues[PaneScopeAspectDesigner.HideSolution(2651982)] = PaneScopeAspectDesigner.ReduceAspect(2651986);
            this.ViewOptions[SolutionEventArgs.syncObjectInitialized] = new QueueOptions(syncValues);
            this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2651994);
            this.DisableProject(PaneScopeAspectDesigner.HideSolution(2651998) != 0);
        }

        /// <summary>
        /// Restores from a stored QueueType; the stack is rebuilt only when the activeOutput entry
        /// is itself a QueueType, and this constructor does not call DisableProject.
        /// </summary>
        internal TemplateService(QueueType firstContainer)
            : base(firstContainer)
        {
            this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2652002); 
            var gradientGamma = firstContainer[SolutionEventArgs.activeOutput] as QueueType;
            if (gradientGamma != null)
            {
                this.cancelCache = new VectorStack(gradientGamma);
                this.cancelCache.Publish = this;
            }
        }

        public PluginResolver DetachActivator
        {
            get
            {
                PluginResolver retValue = null;
                // Decodes the stored addressCount array by its length, offset by a constant:
                // offset 0 gives an AddinEditor from one component, 2 an OptionsOptions from three
                // bytes, and 3 an Activator from four components. Any other length, or no entry,
                // yields null. Each call builds a new object.
                var converterOptions = this.ViewOptions[SolutionEventArgs.addressCount] as QueueOptions;
                if (converterOptions != null)
                {
                    double[] collection = converterOptions.UpdatePage();
                    switch (collection.Length - PaneScopeAspectDesigner.HideSolution(2651506))
                    {
                        case 0:
                            retValue = new AddinEditor(collection[PaneScopeAspectDesigner.HideSolution(2651510)]);
                            break;
                        case 2:
                            // Each byte is scale times component plus offset, with the scale and
                            // offset from lookups, truncated by the byte cast.
                            retValue = new OptionsOptions(
                                (byte)(PaneScopeAspectDesigner.ReduceAspect(2651514) * collection[PaneScopeAspectDesigner.HideSolution(2651522)] + PaneScopeAspectDesigner.ReduceAspect(2651526)), 
                                (byte)(PaneScopeAspectDesigner.ReduceAspect(2651534) * collection[PaneScopeAspectDesigner.HideSolution(2651542)] + PaneScopeAspectDesigner.ReduceAspect(2651546)), 
                                (byte)(PaneScopeAspectDesigner.ReduceAspect(2651554) * collection[PaneScopeAspectDesigner.HideSolution(2651562)] + PaneScopeAspectDesigner.ReduceAspect(2651566)));
                            break;
                        case 3:
                            retValue = new Activator(collection[PaneScopeAspectDesigner.HideSolution(2651574)],
                                collection[PaneScopeAspectDesigner.HideSolution(2651578)],
                                collection[PaneScopeAspectDesigner.HideSolution(2651582)],
                                collection[PaneScopeAspectDesigner.HideSolution(2651586)]);
                            break;
                    }
                }
                return retValue;
            }
            set
            {
                // Because the getter builds a new object on every call, ReferenceEquals is true
                // only when both the stored value and value are null; the body runs only when that
                // outcome, as 0 or 1, equals a constant.
                if ((ReferenceEquals(this.DetachActivator, value) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2651590))
                {
                    if (value != null)
                    {
                        // Validates the value's SortDisk kind against lookup constants: two kinds
                        // take a fixed flag, every other kind is judged by one more comparison,
                        // and a flagged kind throws ArgumentOutOfRangeException before anything is
                        // stored.
                        int sortDisk = (int)value.ChangeNetwork.SortDisk;
                        bool unsupported;
                        if (sortDisk != PaneScopeAspectDesigner.HideSolution(2651594) &&
                            sortDisk != PaneScopeAspectDesigner.HideSolution(2651598))
                        {
                            unsupported = (sortDisk == PaneScopeAspectDesigner.HideSolution(2651602) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2651606);
                        }
                        else
                        {
                            unsupported = PaneScopeAspectDesigner.HideSolution(2651610) != 0;
                        }
                        if (unsupported)
                        {
                            throw new ArgumentOutOfRangeException(
                                                ImageOptionsAspectDesigner.BuildDomain(654560),
                                                ImageOptionsAspectDesigner.BuildDomain(654587));
                        }
                        // Stores the value's DisconnectXmlFile components, which the getter later
                        // turns back into an object; null removes the entry instead.
                        this.ViewOptions[SolutionEventArgs.addressCount] = new QueueOptions(
                                                                                 value.DisconnectXmlFile);

                    }
                    else
                    {
                        this.ViewOptions[SolutionEventArgs.addressCount] = null;
                    }
                    // Rebuilds the drawing description for both a stored and a cleared value,
                    // after the entry has changed.
                    this.DisableProject(PaneScopeAspectDesigner.HideSolution(2651614) != 0);
                }
            }
        }

        public VectorStack ToggleView
        {
            get { return this.cancelCache; }
            set
            {
                // A non-null stack publishes its OrderPackage under activeOutput, gets this
                // service as its Publish target and triggers a rebuild. Null only removes an entry
                // by key, does not rebuild, and leaves the old stack's Publish unchanged.
                this.cancelCache = value;
                if (this.cancelCache != null)
                {
                    this.ViewOptions[SolutionEventArgs.activeOutput] = this.cancelCache.OrderPackage;
                    this.cancelCache.Publish = this;
                    this.DisableProject(PaneScopeAspectDesigner.HideSolution(2651618) != 0);
                }
                else
                {
                    this.ViewOptions.JoinForm(ImageOptionsAspectDesigner.BuildDomain(30315));
                }
            }
        }

        internal override DialogDictionary DeleteXmlFile
        {
            get
            {
                return base.DeleteXmlFile;
            }
            set
            {
                // Forwards to the base and then rebuilds, so the page sizes read by DisableProject
                // reflect the new value.
                base.DeleteXmlFile = value;
                this.DisableProject(PaneScopeAspectDesigner.HideSolution(2651622) != 0); 
            }
        }

        internal override void DisableProject(bool firstContainer)
        {
            // Does nothing while parentFont is set, leaving urlCollection and currentLog as last
            // built.
            if (this.parentFont)
            {
                return;
            }
            var xmlName = new ImageCollection();
            // The resource dictionary starts with a category entry; a filter entry is added below
            // only for a rotated page.
            xmlName[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
            xmlName[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;
            xmlName[SolutionEventArgs.currentUri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(2651626));
            var categoryOptions = new QueueOptions();
            categoryOptions.DisposeOutline(SolutionEventArgs.currentQuery);
            var dataOptions = new QueueType();
            dataOptions[SolutionEventArgs.previousCategory] = categoryOptions;
            string converterDirection = "";
            // Rotation is judged from ReduceDockingPane against two lookup thresholds. When it
            // holds, ReduceDockingPane is written into both filter keys, and converterDirection
            // receives the command text emitted first. Otherwise that text stays empty.
            bool rotated = this.ReduceDockingPane < PaneScopeAspectDesigner.ReduceAspect(2651634)
                               ? (!(this.ReduceDockingPane >= PaneScopeAspectDesigner.ReduceAspect(2651642)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2651650)
                               : PaneScopeAspectDesigner.HideSolution(2651654) != 0;
            if (rotated)
            {
                var filter = new ActivityAttribute();
                filter[SolutionEventArgs.childContainer] = SolutionEventArgs.filterDisposed;
                filter[SolutionEventArgs.keywordsInstance] = new ConnectionLayout(this.ReduceDockingPane);
                filter[SolutionEventArgs.categoryDisposed] = new ConnectionLayout(this.ReduceDockingPane);
                var filterOptions = new QueueType();
                filterOptions[ImageOptionsAspectDesigner.BuildDomain(654668)] = filter;
                dataOptions[SolutionEventArgs.filterDisposed] = filterOptions;
                converterDirection = ImageOptionsAspectDesigner.BuildDomain(654685);
            }
            xmlName[SolutionEventArgs.dataDisposed] = dataOptions;

            DialogDictionary outlines = this.DeleteXmlFile;
            double maxByteArrayLength = outlines.ToggleResource;
            double bitmapMaxByteArrayLength = outlines.ReplaceConnection;
            int imageType = this.GenerateImage;
            // Three orientation codes give a fixed flag and one more code is tested directly. When
            // swapped, the two sizes change places. For example, 100 by 50 becomes 50 by 100
            // before the size array and the rectangle below use them.
            bool swapped = imageType == PaneScopeAspectDesigner.HideSolution(2651658) ||
                           imageType == PaneScopeAspectDesigner.HideSolution(2651662) ||
                           imageType == PaneScopeAspectDesigner.HideSolution(2651666)
                               ? PaneScopeAspectDesigner.HideSolution(2651674) != 0
                               : imageType == PaneScopeAspectDesigner.HideSolution(2651670);
            if (swapped)
            {
                maxByteArrayLength = outlines.ReplaceConnection;
                bitmapMaxByteArrayLength = outlines.ToggleResource;
            }
            var details = new double[PaneScopeAspectDesigner.HideSolution(2651678)];
            details[PaneScopeAspectDesigner.HideSolution(2651682)] = maxByteArrayLength;
            details[PaneScopeAspectDesigner.HideSolution(2651686)] = bitmapMaxByteArrayLength;
            xmlName[SolutionEventArgs.address] = new QueueOptions(details);
            // The second numeric entry is derived from the size array and the orientation code by
            // StreamOptions.HideSolution.
            double[] approxBitmap = StreamOptions.HideSolution(details, imageType);
            xmlName[SolutionEventArgs.childTimer] = new QueueOptions(approxBitmap);
            xmlName.ChangePartition = new DeploymentOptions();
            // The command stream starts with the rotation text, which is empty when the page is
            // not rotated.
            CommandSettings.BuildDomain(xmlName.ChangePartition, converterDirection);

            // Four suffix prefixes, the first empty; index picks one for the final command, so it
            // must end as a valid position in this array.
            var converterDirectionValues = new string[PaneScopeAspectDesigner.HideSolution(2651690)];
            converterDirectionValues[PaneScopeAspectDesigner.HideSolution(2651694)] = "";
            converterDirectionValues[PaneScopeAspectDesigner.HideSolution(2651698)] = ImageOptionsAspectDesigner.BuildDomain(21469);
            converterDirectionValues[PaneScopeAspectDesigner.HideSolution(2651702)] = ImageOptionsAspectDesigner.BuildDomain(34799);
            converterDirectionValues[PaneScopeAspectDesigner.HideSolution(2651706)] = ImageOptionsAspectDesigner.BuildDomain(13887);
            var index = PaneScopeAspectDesigner.HideSolution(2651710);

            // Without a stack, crop, background type and colours keep these defaults, and colours
            // stays null.
            double cropBox = PaneScopeAspectDesigner.ReduceAspect(2651714);
            BitmapEventArgs borderType = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2651722); 
            double[] colors = null;
            if (this.cancelCache != null)
            {
                cropBox = this.cancelCache.Join;
                borderType = this.cancelCache.ReduceAspect;
                colors = this.cancelCache.SplitBookmark;
            }

            // With a converter, this block runs only when the crop exceeds a threshold; without
            // one, the test is a fixed lookup flag. The converter is registered in colorMap, its
            // index is added as a process, and index is reset.
            var converter = SearchMethod();
            if (converter == null
                    ? PaneScopeAspectDesigner.HideSolution(2651734) != 0
                    : cropBox > PaneScopeAspectDesigner.ReduceAspect(2651726)) 
            {
                int converterIndex = converter.PrintNetwork(this.colorMap, PaneScopeAspectDesigner.HideSolution(2651738));
                CommandSettings.AddProcess(xmlName.ChangePartition, this.colorMap, PaneScopeAspectDesigner.HideSolution(2651742), converterIndex, PaneScopeAspectDesigner.HideSolution(2651746) != 0);
                index = PaneScopeAspectDesigner.HideSolution(2651750);
            }

            // The getter runs again here, so the registered activator is a new object from the
            // same stored components. Its presence shifts index by a constant, so the chosen
            // prefix depends on which of the two steps ran.
            if (this.DetachActivator != null)
            {
                int activatorIndex = this.DetachActivator.PrintNetwork(this.colorMap, PaneScopeAspectDesigner.HideSolution(2651754));
                CommandSettings.AddProcess(xmlName.ChangePartition, this.colorMap, PaneScopeAspectDesigner.HideSolution(2651758), activatorIndex, PaneScopeAspectDesigner.HideSolution(2651762) != 0);
                index += PaneScopeAspectDesigner.HideSolution(2651766);
            }

            // A positive-enough crop emits the crop value followed by its command.
            if (cropBox > PaneScopeAspectDesigner.ReduceAspect(2651770)) 
            {
                var cropValues = new double[PaneScopeAspectDesigner.HideSolution(2651778)];
                cropValues[PaneScopeAspectDesigner.HideSolution(2651782)] = cropBox;
                CommandSettings.HideSolution(xmlName.ChangePartition, cropValues);
                CommandSettings.BuildDomain(xmlName.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(30911));
            }

            if ((int)borderType == PaneScopeAspectDesigner.HideSolution(2651786)) 
            {
                // Default colours scale with the crop: each of the two values is cropBox times its
                // own lookup factor.
                if (colors == null)
                {
                    colors = new double[PaneScopeAspectDesigner.HideSolution(2651790)];
                    colors[PaneScopeAspectDesigner.HideSolution(2651794)] = cropBox * PaneScopeAspectDesigner.ReduceAspect(2651798);
                    colors[PaneScopeAspectDesigner.HideSolution(2651806)] = cropBox * PaneScopeAspectDesigner.ReduceAspect(2651810);
                }

                CommandSettings.BuildDomain(xmlName.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(654712));
                CommandSettings.BuildDomain(xmlName.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(30946));
                CommandSettings.HideSolution(xmlName.ChangePartition, colors);
                CommandSettings.BuildDomain(xmlName.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(654721));
            }

            // The rectangle is inset by the crop: with cropBox 5 and sizes 100 by 50, the last two
            // values are 95 and 45. The first two are 5 divided by lookup divisors, and the sizes
            // used are the ones after any swap.
            var rectangle = new double[PaneScopeAspectDesigner.HideSolution(2651818)];
            rectangle[PaneScopeAspectDesigner.HideSolution(2651822)] = cropBox / PaneScopeAspectDesigner.ReduceAspect(2651826);
            rectangle[PaneScopeAspectDesigner.HideSolution(2651834)] = cropBox / PaneScopeAspectDesigner.ReduceAspect(2651838);
            rectangle[PaneScopeAspectDesigner.HideSolution(2651846)] = maxByteArrayLength - cropBox;
            rectangle[PaneScopeAspectDesigner.HideSolution(2651850)] = bitmapMaxByteArrayLength - cropBox;
            CommandSettings.HideSolution(xmlName.ChangePartition, rectangle);
            CommandSettings.BuildDomain(xmlName.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(663900));

            // The last command joins the chosen prefix with a fixed suffix; an index outside the
            // array throws IndexOutOfRangeException here.
            CommandSettings.BuildDomain(xmlName.ChangePartition, converterDirectionValues[index]  + ImageOptionsAspectDesigner.BuildDomain(31011));

            // ToolbarLayout.ReplaceConnection replaces the assembled stream, and that result is
            // what is stored.
            xmlName.ChangePartition = ToolbarLayout.ReplaceConnection(xmlName.ChangePartition);

            xmlName[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
            var orientation = new QueueType();
            orientation[SolutionEventArgs.firstVariable] = xmlName;
            // The built description is published twice: wrapped under urlCollection in ViewOptions
            // and as a new StoreOptions in currentLog.
            this.ViewOptions[SolutionEventArgs.urlCollection] = orientation;
            this.currentLog = new StoreOptions(xmlName);
        }

        protected override bool InsertActivator(System.Xml.XmlWriter firstContainer)
        {
            firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(33993)); 
            // The returned flag comes from a lookup and goes back to the calling serializer.
            return PaneScopeAspectDesigner.HideSolution(2651854) != 0;
        }

        protected override void QuoteLine(System.Xml.XmlWriter firstContainer)
        {
            base.QuoteLine(firstContainer);
            PluginResolver converter = this.DetachActivator;
            if (converter != null)
            {
                // Converters are saved as their CopyConfig().SaveBookmark() text, which
                // JoinRegistry turns back into objects through OptionsOptions.UnregisterTemplate.
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654734), converter.CopyConfig().SaveBookmark());
            }
            if (this.cancelCache != null)
            {
                PluginResolver customConverter = this.cancelCache.ToggleResource;
                if (customConverter != null)
                {
                    firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654763), customConverter.CopyConfig().SaveBookmark());
                }
                var joinArgs = new object[PaneScopeAspectDesigner.HideSolution(2651858)];
                joinArgs[PaneScopeAspectDesigner.HideSolution(2651862)] = this.cancelCache.Join;
                // The crop is formatted with the invariant culture, so JoinRegistry's invariant
                // parse reads the same number regardless of the machine's locale.
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(97994), 
                                                            string.Format(
                                                                    CultureInfo.InvariantCulture,
                                                                       ImageOptionsAspectDesigner.BuildDomain(654774), 
                                                                       joinArgs));
                double[] npc = this.cancelCache.SplitBookmark;
                if (npc != null)
                {
                    var stringBuilder = new System.Text.StringBuilder();
                    // Each colour component is formatted invariantly and appended; the loop's
                    // start and step are lookup constants, and the format text must use the
                    // separator JoinRegistry splits on.
                    for (int i = PaneScopeAspectDesigner.HideSolution(2651866); i < npc.Length; i = i + PaneScopeAspectDesigner.HideSolution(2651878))
                    {
                        var colorArgs = new object[PaneScopeAspectDesigner.HideSolution(2651870)];
                        colorArgs[PaneScopeAspectDesigner.HideSolution(2651874)] = npc[i];
                        stringBuilder.AppendFormat(CultureInfo.InvariantCulture, 
                            ImageOptionsAspectDesigner.BuildDomain(654795), colorArgs);
                    }
                    firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654824), stringBuilder.ToString());
                }

                // The default applies when there is no namesInstance entry; otherwise the
                // lockHeader value (with a lookup default) is compared with a threshold.
                bool defaultUrlAvailability = PaneScopeAspectDesigner.HideSolution(2651882) != 0;
                var options = this.ViewOptions[SolutionEventArgs.namesInstance] as QueueType;
                if (options != null)
                {
                    defaultUrlAvailability = options.DeleteXmlFile(SolutionEventArgs.lockHeader, 
                                                PaneScopeAspectDesigner.HideSolution(2651886)
                                                ) 
                                            > PaneScopeAspectDesigner.HideSolution(2651890);
                }

                if ((defaultUrlAvailability ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2651894))
                {
                    // The background type is written as its lower-cased name; JoinRegistry
                    // recognises only the five strings it compares against, and other text leaves
                    // the type at the new stack's value.
                    firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(533254), this.cancelCache.ReduceAspect.ToString().ToLower());
                }
            }
        }

        internal override void JoinRegistry(MivaFen.Core.Xml.XmlNode firstContainer, XmlNameCache activeAddress)
        {
            base.JoinRegistry(firstContainer, activeAddress);
            string customConverterName;
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654734)), 
                                                        out customConverterName))
            {
                // Assigning through the property runs the setter's kind check and rebuild, so an
                // unsupported converter throws during loading.
                this.DetachActivator = OptionsOptions.UnregisterTemplate(customConverterName); 
            }

            // A fresh stack is always installed, and through ToggleView's setter this rebuilds the
            // description; any stack state read earlier is discarded even when none of the
            // attributes below are present.
            this.ToggleView = new VectorStack();

            string outlineCustomConverterName;
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654763)), 
                                                        out outlineCustomConverterName))
            {
                this.ToggleView.ToggleResource = OptionsOptions.UnregisterTemplate(outlineCustomConverterName);
            }

            string crop;
            double cropValue;
            bool parsed = firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(97994)), out crop);
            if (parsed)
            {
                // double.TryParse sets cropValue to 0 when the text does not parse, so a malformed
                // crop attribute becomes a crop of 0.
                double.TryParse(crop, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2651898), CultureInfo.InvariantCulture, out cropValue);
                this.ToggleView.Join = cropValue;
            }

            string colorStr;
            parsed = firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654824)), out colorStr);
            if (parsed)
            {
                var separators = new char[PaneScopeAspectDesigner.HideSolution(2651902)];
                separators[PaneScopeAspectDesigner.HideSolution(2651906)] = (char)PaneScopeAspectDesigner.HideSolution(2651910);
                // Splits on a single separator with lookup split options; the array has one slot
                // per piece, and a piece that fails to parse stays 0.
                var colorValues = colorStr.Split(separators, (StringSplitOptions)PaneScopeAspectDesigner.HideSolution(2651914));
                double[] colors = new double[colorValues.Length];
                for (int i = PaneScopeAspectDesigner.HideSolution(2651918); i < colorValues.Length; i = i + PaneScopeAspectDesigner.HideSolution(2651926))
                {
                    double.TryParse(colorValues[i], (NumberStyles)PaneScopeAspectDesigner.HideSolution(2651922), CultureInfo.InvariantCulture, out colors[i]);
                }
                this.ToggleView.SplitBookmark = colors;
            }

            string backgroundType;
            // backgroundType stays null when the attribute is absent; then no comparison matches
            // and the stack keeps its initial background type.
            firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(533254)), out backgroundType);
            if (backgroundType == ImageOptionsAspectDesigner.BuildDomain(654837))
            {
                this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2651930);
            }
            else if (backgroundType == ImageOptionsAspectDesigner.BuildDomain(654848))
            {
                this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2651934);
            }
            else if (backgroundType == ImageOptionsAspectDesigner.BuildDomain(654861))
            {
                this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2651938);
            }
            else if (backgroundType == ImageOptionsAspectDesigner.BuildDomain(654876))
            {
                this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2651942);
            }
            else if (backgroundType == ImageOptionsAspectDesigner.BuildDomain(654887))
            {
                this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2651946);
            }
        }
    }
}
