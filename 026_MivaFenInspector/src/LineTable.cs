/*
 * Keeps an ordered list of x,y points, an optional fill color and optional stroke options in the
 * keyed dictionary DetachProcess, and turns them into a drawn appearance. Every change to the
 * points, the fill or the stroke options goes through ReduceImage. ReduceImage rebuilds a
 * StoreSettings object whose NavigateVector receives a sequence of numbers and strings through
 * SelectionHelper. The result is stored under the parentReason key and wrapped in logEnabled.
 * ReplaceSolution, ViewProcess and FormatWindow write the same state out as an XML element, its
 * attributes and a child element of points. EditStub reads those attributes and that child back
 * into the same properties, so what is written and what is read must stay in step.
 */
using System;
using System.Text;
using System.Globalization;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Points are stored flattened in a single WindowInfo under the activeSession key, two numbers
    /// per point. Other entries of DetachProcess hold the bounds, the fill components, the stroke
    /// options and the generated appearance.
    /// </summary>
    public class LineTable : TreeNodeEditor
    {
        /// <summary>
        /// Stroke options (width, style, dash pattern, stroke color), or null when none are set.
        /// Whenever this is assigned, its JoinControl is pointed back at this object.
        /// </summary>
        protected FunctionOptions categoryCount;
        /// <summary>
        /// Seeds the dictionary with defaults under the timerHeader, parentNames and logInstance
        /// keys, then builds the first appearance. The ProcessQueue setter later overwrites the
        /// parentNames entry with the padded bounding rectangle of the points.
        /// </summary>
        public LineTable() : base()
        {
            this.DetachProcess[TextFileConverter.timerHeader] = TextFileConverter.caption;
            double[] endings = new double[ConfigSetDomainLoader.ReplaceFile(2418691)];
            endings[ConfigSetDomainLoader.ReplaceFile(2418695)] = ConfigSetDomainLoader.DetachDirectory(2418699);
            endings[ConfigSetDomainLoader.ReplaceFile(2418707)] = ConfigSetDomainLoader.DetachDirectory(2418711);
            this.DetachProcess[TextFileConverter.parentNames] = new WindowInfo(endings);
            double[] border = new double[ConfigSetDomainLoader.ReplaceFile(2418719)];
            border[ConfigSetDomainLoader.ReplaceFile(2418723)] = ConfigSetDomainLoader.DetachDirectory(2418727);
            this.DetachProcess[TextFileConverter.logInstance] = new WindowInfo(border);

            // wrapperEnabled is set before ReduceImage runs, because ReduceImage reads it when
            // deciding which strings close the path.
            this.wrapperEnabled = (AssemblyLayout)ConfigSetDomainLoader.ReplaceFile(2418735);
            this.ReduceImage(ConfigSetDomainLoader.ReplaceFile(2418739) != 0);
        }

        /// <summary>
        /// Rebuilds the object from an existing FormSet. Unlike the default constructor, it does
        /// not call ReduceImage, so any appearance already present in logID is left as loaded.
        /// </summary>
        internal LineTable(FormSet logID) : base(logID)
        {
            this.wrapperEnabled = (AssemblyLayout)ConfigSetDomainLoader.ReplaceFile(2418743);
            // Reverses the PublishGroup setter, which stores the options' UnregisterDirectory
            // value under this same previousWrapper key. A missing or non-FormSet entry leaves
            // categoryCount null.
            FormSet optionsSet = logID[TextFileConverter.previousWrapper] as FormSet;
            if (optionsSet != null)
            {
                this.categoryCount = new FunctionOptions(optionsSet);
                this.categoryCount.JoinControl = this;
            }
        }

        /// <summary>
        /// Reads and writes the point list. Points are stored as consecutive x,y numbers, so the
        /// number of points is FormatEditor divided by the per-point stride, and integer division
        /// drops any leftover value.
        /// </summary>
        public PageOptions[] ProcessQueue
        {
            get
            {
                PageOptions[] b = null;
                // A missing point list takes the constant branch of the test below, and the getter
                // returns null when that test fails.
                WindowInfo entries = this.DetachProcess[TextFileConverter.activeSession] as WindowInfo;
                if (entries == null ? ConfigSetDomainLoader.ReplaceFile(2417955) != 0 : entries.FormatEditor > ConfigSetDomainLoader.ReplaceFile(2417951))
                {
                    b = new PageOptions[entries.FormatEditor / ConfigSetDomainLoader.ReplaceFile(2417959)];
                    for (int i = ConfigSetDomainLoader.ReplaceFile(2417963); i < b.Length; i += ConfigSetDomainLoader.ReplaceFile(2417979))
                    {
                        // Point i is read from index stride*i for x and stride*i plus an offset
                        // for y. For example, with a stride of 2 and an offset of 1, point 3 reads
                        // entries 6 and 7.
                        double x = entries.QuoteRegistry(ConfigSetDomainLoader.ReplaceFile(2417967) * i), y = entries.QuoteRegistry(ConfigSetDomainLoader.ReplaceFile(2417971) * i + ConfigSetDomainLoader.ReplaceFile(2417975));
                        // When CloneCondition is set, each stored point is passed through
                        // StreamSettings.LoadDirectory with that object before it is returned.
                        // Otherwise the raw stored values are returned.
                        if (this.CloneCondition != null)
                        {
                            b[i] = StreamSettings.LoadDirectory(new PageOptions(x, y), this.CloneCondition);
                        }
                        else
                        {
                            b[i] = new PageOptions(x, y);
                        }
                    }
                }
                return b;
            }
            set
            {
                // Writing points needs CloneCondition, because each point is converted through it
                // before it is stored. Without it the setter throws before touching the
                // dictionary.
                if (this.CloneCondition == null)
                {
                    throw new System.ArgumentException(TextFileTokenDomainLoader.CloneDialog(585177));
                }
                // A null value removes the point list. This branch does not call ReduceImage, so
                // the existing appearance is not rebuilt.
                if (value == null)
                {
                    this.DetachProcess[TextFileConverter.activeSession] = null;
                }
                else
                {
                    // Starting values for the running bounding box. Each accepted point can widen
                    // these four values.
                    double minX = ConfigSetDomainLoader.DetachDirectory(2417983), minY = ConfigSetDomainLoader.DetachDirectory(2417991), maxX = ConfigSetDomainLoader.DetachDirectory(2417999), maxY = ConfigSetDomainLoader.DetachDirectory(2418007);
                    bool hasPoints = ConfigSetDomainLoader.ReplaceFile(2418015) != 0;
                    // The new list is placed in the dictionary before it is filled. The loop then
                    // appends to the same list object, and any earlier list is replaced even if
                    // every input entry is null.
                    WindowInfo points = new WindowInfo();
                    this.DetachProcess[TextFileConverter.activeSession] = points;
                    for (int i = ConfigSetDomainLoader.ReplaceFile(2418019); i < value.Length; i += ConfigSetDomainLoader.ReplaceFile(2418027))
                    {
                        // Null entries in the input array are skipped. They add no coordinates and
                        // do not affect the bounds.
                        if (value[i] != null)
                        {
                            // Each point is stored in its converted form, x first and then y,
                            // which matches the stride and offset the getter and ReduceImage use
                            // to read it back.
                            PageOptions point = StreamSettings.CloneDialog(value[i], this.CloneCondition);
                            points.ConnectDirectory(new StoreStack(point.ReplaceFile));
                            points.ConnectDirectory(new StoreStack(point.UnregisterDirectory));
                            if (point.ReplaceFile < minX)
                            {
                                minX = point.ReplaceFile;
                            }
                            if (point.ReplaceFile > maxX)
                            {
                                maxX = point.ReplaceFile;
                            }
                            if (point.UnregisterDirectory < minY)
                            {
                                minY = point.UnregisterDirectory;
                            }
                            if (point.UnregisterDirectory > maxY)
                            {
                                maxY = point.UnregisterDirectory;
                            }
                            // hasPoints is reassigned only inside this null check, so its final
                            // value reflects whether any non-null point was processed.
                            hasPoints = ConfigSetDomainLoader.ReplaceFile(2418023) != 0;
                        }
                    }
                    // The bounding rectangle under parentNames is rewritten only when points were
                    // seen. Its four entries are the minima minus a margin and the maxima plus a
                    // margin, so the stored box extends past the outermost points.
                    if (hasPoints)
                    {
                        double[] rectangle = new double[ConfigSetDomainLoader.ReplaceFile(2418031)];
                        rectangle[ConfigSetDomainLoader.ReplaceFile(2418035)] = minX - ConfigSetDomainLoader.DetachDirectory(2418039);
                        rectangle[ConfigSetDomainLoader.ReplaceFile(2418047)] = minY - ConfigSetDomainLoader.DetachDirectory(2418051);
                        rectangle[ConfigSetDomainLoader.ReplaceFile(2418059)] = maxX + ConfigSetDomainLoader.DetachDirectory(2418063);
                        rectangle[ConfigSetDomainLoader.ReplaceFile(2418071)] = maxY + ConfigSetDomainLoader.DetachDirectory(2418075);
                        (this.DetachProcess)[TextFileConverter.parentNames] = new WindowInfo(rectangle);
                    }
                    // Rebuilds the appearance from the new point list and the new bounds.
                    this.ReduceImage(ConfigSetDomainLoader.ReplaceFile(2418083) != 0);
                }
            }
        }

        /// <summary>
        /// Reading is passed through to the base class. Assigning always throws
        /// InvalidOperationException, so callers cannot replace this value on this type.
        /// </summary>
        public override RegistryLayout EditClient
        {
            get
            {
                return base.EditClient;
            }
            set
            {
                throw new System.InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(586867));
            } // end set
        } // end property

        /// <summary>
        /// Builds the fill color from the numbers stored under managerCollection, choosing the
        /// color type by how many numbers there are. Lengths matching none of the three cases
        /// return null.
        /// </summary>
        public DeploymentResolver DeleteAssistant
        {
            get
            {
                DeploymentResolver result = null;
                WindowInfo entries = this.DetachProcess[TextFileConverter.managerCollection] as WindowInfo;
                if (entries != null)
                {
                    double[] values = entries.ExtractImage();
                    int count = values.Length;
                    // The switch is on the count minus a base constant, so the three cases cover
                    // counts 0, 2 and 3 above that base. Each case reads the number of components
                    // its type takes.
                    switch (count - ConfigSetDomainLoader.ReplaceFile(2418087))
                    {
                        case 0:
                            result = new ClientConverter(values[ConfigSetDomainLoader.ReplaceFile(2418091)]);
                            break;
                        case 2:
                            // Each of the three components is scaled and offset before it is cast
                            // to byte for StreamSite.
                            result = new StreamSite((byte)(ConfigSetDomainLoader.DetachDirectory(2418095) * values[ConfigSetDomainLoader.ReplaceFile(2418103)] + ConfigSetDomainLoader.DetachDirectory(2418107)), (byte)(ConfigSetDomainLoader.DetachDirectory(2418115) * values[ConfigSetDomainLoader.ReplaceFile(2418123)] + ConfigSetDomainLoader.DetachDirectory(2418127)), (byte)(ConfigSetDomainLoader.DetachDirectory(2418135) * values[ConfigSetDomainLoader.ReplaceFile(2418143)] + ConfigSetDomainLoader.DetachDirectory(2418147)));
                            break;
                        case 3:
                            result = new BitmapService(values[ConfigSetDomainLoader.ReplaceFile(2418155)], values[ConfigSetDomainLoader.ReplaceFile(2418159)], values[ConfigSetDomainLoader.ReplaceFile(2418163)], values[ConfigSetDomainLoader.ReplaceFile(2418167)]);
                            break;
                    }
                }
                return result;
            }
            set
            {
                // Because the getter builds a new object on every call, this reference test can be
                // true only when the current value and the new value are both null. The comparison
                // with a constant then decides whether the rest of the setter runs.
                if ((object.ReferenceEquals(this.DeleteAssistant, value) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2418171))
                {
                    if (value != null)
                    {
                        // Only some color kinds are accepted. Two kinds pass directly, and a third
                        // kind is decided by comparing against a further constant. Anything marked
                        // unsupported is rejected with ArgumentOutOfRangeException before any
                        // state changes.
                        int kind = (int)value.FormatMethod.HideDeployment;
                        bool unsupported;
                        if (kind != ConfigSetDomainLoader.ReplaceFile(2418175) && kind != ConfigSetDomainLoader.ReplaceFile(2418179))
                        {
                            unsupported = (kind == ConfigSetDomainLoader.ReplaceFile(2418183) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2418187);
                        }
                        else
                        {
                            unsupported = ConfigSetDomainLoader.ReplaceFile(2418191) != 0;
                        }
                        if (unsupported)
                        {
                            throw new System.ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(576453), TextFileTokenDomainLoader.CloneDialog(576480));
                        }
                        // The color's component array is stored as-is. Its length is what the
                        // getter later uses to choose which color type to rebuild.
                        double[] values = value.UpdateView;
                        this.DetachProcess[TextFileConverter.managerCollection] = new WindowInfo(values);
                    }
                    else
                    {
                        // A null fill clears the entry, and the getter then returns null.
                        this.DetachProcess[TextFileConverter.managerCollection] = null;
                    }

                    // Runs for both a new color and a cleared one, so the appearance always
                    // matches the stored fill.
                    this.ReduceImage(ConfigSetDomainLoader.ReplaceFile(2418195) != 0);
                }
            } // end set
        } // end property

        /// <summary>
        /// Stroke options. Assigning a non-null object copies its UnregisterDirectory value into
        /// the dictionary, sets its back-reference and rebuilds the appearance.
        /// </summary>
        public FunctionOptions PublishGroup
        {
            get
            {
                return this.categoryCount;
            }
            set
            {
                this.categoryCount = value;
                if (this.categoryCount != null)
                {
                    // Writes the value that the FormSet constructor reads back under
                    // previousWrapper. This keeps the dictionary and categoryCount in step across
                    // save and load.
                    this.DetachProcess[TextFileConverter.previousWrapper] = this.categoryCount.UnregisterDirectory;
                    this.categoryCount.JoinControl = this;
                    this.ReduceImage(ConfigSetDomainLoader.ReplaceFile(2418199) != 0);
                }
                else
                {
                    (this.DetachProcess).UncheckDevice(TextFileTokenDomainLoader.CloneDialog(24819));
                }
            } // end set
        } // end property

        /// <summary>
        /// Rebuilds the appearance stream from the current points, fill, stroke options and size.
        /// When filterCache is set it does nothing at all.
        /// </summary>
        internal override void ReduceImage(bool logID)
        {
            if (filterCache)
            {
            }
            else
            {
                // The settings object collects the appearance dictionary entries. NavigateVector,
                // created below, collects the drawing content in the order the SelectionHelper
                // calls are made.
                StoreSettings settings = new StoreSettings();
                settings[TextFileConverter.messageCollection] = TextFileConverter.addressDisposed;
                settings[TextFileConverter.timerHeader] = TextFileConverter.idAvailable;
                settings[TextFileConverter.timerInitialized] = new StoreStack(ConfigSetDomainLoader.DetachDirectory(2418203));

                WindowInfo procSet = new WindowInfo();
                procSet.ConnectDirectory(TextFileConverter.urlHeader);

                FormSet resources = new FormSet();
                resources[TextFileConverter.pathToken] = procSet;

                string prefix = "";

                // Whether a state resource is added depends on ViewRegistry compared against two
                // bounds. When it is added, the loader carries ViewRegistry under two keys and is
                // registered inside resources, and prefix is set to a non-empty string.
                if (this.ViewRegistry < ConfigSetDomainLoader.DetachDirectory(2418211) ? (this.ViewRegistry >= ConfigSetDomainLoader.DetachDirectory(2418219) ? 0 : 1) == ConfigSetDomainLoader.ReplaceFile(2418227) : ConfigSetDomainLoader.ReplaceFile(2418231) != 0)
                {
                    PackageLoader loader = new PackageLoader();
                    loader[TextFileConverter.messageCollection] = TextFileConverter.optionsCollection;
                    loader[TextFileConverter.fontToken] = new StoreStack(this.ViewRegistry);
                    loader[TextFileConverter.syncObjectEnabled] = new StoreStack(this.ViewRegistry);

                    FormSet stateGroup = new FormSet();
                    stateGroup[TextFileTokenDomainLoader.CloneDialog(576561)] = loader;
                    resources[TextFileConverter.optionsCollection] = stateGroup;
                    prefix = TextFileTokenDomainLoader.CloneDialog(576578);
                }

                settings[TextFileConverter.userDataCollection] = resources;

                settings.NavigateVector = new TreeNodeDesigner();
                // The prefix goes into NavigateVector before any other content, so the state setup
                // it selects comes ahead of every drawing step.
                SelectionHelper.CloneDialog(settings.NavigateVector, prefix);

                // ResolveXmlFile supplies the size used for the bounds and the origin that every
                // point coordinate is shifted by.
                MemoryStream ms = (this.ResolveXmlFile);
                double width = ms.DisableAction, height = ms.RegisterResource;

                int semantic = this.DisposeDevice;
                // For the DisposeDevice values matched here, width and height are swapped and a
                // pair of scale factors is emitted. For example, with DisableAction 200 and
                // RegisterResource 100, width becomes 100 and height becomes 200. That gives
                // ratioWidth 200/100 = 2 and ratioHeight 100/200 = 0.5, and they are passed in the
                // order height ratio, then width ratio.
                if (semantic == ConfigSetDomainLoader.ReplaceFile(2418235) || semantic == ConfigSetDomainLoader.ReplaceFile(2418239) || semantic == ConfigSetDomainLoader.ReplaceFile(2418243) ? ConfigSetDomainLoader.ReplaceFile(2418251) != 0 : semantic == ConfigSetDomainLoader.ReplaceFile(2418247))
                {
                    width = ms.RegisterResource;
                    height = ms.DisableAction;

                    double ratioWidth = ms.DisableAction / width, ratioHeight = ms.RegisterResource / height;

                    double[] ratios = new double[ConfigSetDomainLoader.ReplaceFile(2418255)];
                    ratios[ConfigSetDomainLoader.ReplaceFile(2418259)] = ratioHeight;
                    ratios[ConfigSetDomainLoader.ReplaceFile(2418263)] = ratioWidth;
                    SelectionHelper.ReplaceFile(settings.NavigateVector, ratios);
                    SelectionHelper.CloneDialog(settings.NavigateVector, TextFileTokenDomainLoader.CloneDialog(576786));
                }

                // The possibly swapped width and height become the stored bounds.
                // ConfigInvoker.ReplaceFile derives a second array from them and from
                // DisposeDevice, which is stored under nextCancel.
                double[] eXg = new double[ConfigSetDomainLoader.ReplaceFile(2418267)];
                eXg[ConfigSetDomainLoader.ReplaceFile(2418271)] = width;
                eXg[ConfigSetDomainLoader.ReplaceFile(2418275)] = height;
                settings[TextFileConverter.rootName] = new WindowInfo(eXg);
                double[] pages = ConfigInvoker.ReplaceFile(eXg, semantic);
                settings[TextFileConverter.nextCancel] = new WindowInfo(pages);

                // The first entry is empty. operatorIndex picks one of the four entries for the
                // final painting step, so its starting value and the two adjustments below must
                // stay within 0 to 3.
                string[] operators = new string[ConfigSetDomainLoader.ReplaceFile(2418279)];
                operators[ConfigSetDomainLoader.ReplaceFile(2418283)] = "";
                operators[ConfigSetDomainLoader.ReplaceFile(2418287)] = TextFileTokenDomainLoader.CloneDialog(29441);
                operators[ConfigSetDomainLoader.ReplaceFile(2418291)] = TextFileTokenDomainLoader.CloneDialog(29284);
                operators[ConfigSetDomainLoader.ReplaceFile(2418295)] = TextFileTokenDomainLoader.CloneDialog(13887);
                int operatorIndex = ConfigSetDomainLoader.ReplaceFile(2418299);

                double lineWidth = ConfigSetDomainLoader.DetachDirectory(2418303);
                DomainStack lineStyle = (DomainStack)ConfigSetDomainLoader.ReplaceFile(2418311);
                double[] dashPattern = null;
                // Without stroke options, the defaults above are used: a constant width, a
                // constant style and no dash pattern.
                if (this.categoryCount != null)
                {
                    lineWidth = this.categoryCount.CopyDeployment;
                    lineStyle = this.categoryCount.DetachDirectory;
                    dashPattern = this.categoryCount.ClearFile;
                }

                DeploymentResolver lineColor = this.LoadNetwork();
                // The stroke branch runs when a stroke color exists and lineWidth is above a
                // threshold. It emits the color through SelectionHelper.LoadDirectory and sets
                // operatorIndex to a fixed value.
                if (lineColor == null ? ConfigSetDomainLoader.ReplaceFile(2418323) != 0 : lineWidth > ConfigSetDomainLoader.DetachDirectory(2418315))
                {
                    int colorIndex = lineColor.QuoteFile(this.firstLog, ConfigSetDomainLoader.ReplaceFile(2418327));
                    SelectionHelper.LoadDirectory(settings.NavigateVector, this.firstLog, ConfigSetDomainLoader.ReplaceFile(2418331), colorIndex, ConfigSetDomainLoader.ReplaceFile(2418335) != 0);
                    operatorIndex = ConfigSetDomainLoader.ReplaceFile(2418339);
                }

                // A fill color adds a step to operatorIndex rather than replacing it. The chosen
                // operator therefore depends on whether the stroke branch, the fill branch, both
                // or neither ran.
                if (this.DeleteAssistant != null)
                {
                    int colorIndex = this.DeleteAssistant.QuoteFile(this.firstLog, ConfigSetDomainLoader.ReplaceFile(2418343));
                    SelectionHelper.LoadDirectory(settings.NavigateVector, this.firstLog, ConfigSetDomainLoader.ReplaceFile(2418347), colorIndex, ConfigSetDomainLoader.ReplaceFile(2418351) != 0);
                    operatorIndex = operatorIndex + ConfigSetDomainLoader.ReplaceFile(2418355);
                }

                // The width number and its string are emitted only for a width above the
                // threshold. Otherwise nothing about the width is written to the content.
                if (lineWidth > ConfigSetDomainLoader.DetachDirectory(2418359))
                {
                    double[] widthValues = new double[ConfigSetDomainLoader.ReplaceFile(2418367)];
                    widthValues[ConfigSetDomainLoader.ReplaceFile(2418371)] = lineWidth;
                    SelectionHelper.ReplaceFile(settings.NavigateVector, widthValues);
                    SelectionHelper.CloneDialog(settings.NavigateVector, TextFileTokenDomainLoader.CloneDialog(25412));
                }

                // For the matching line style, a two-entry default dash pattern is used when the
                // options supply none. The pattern is then emitted between two strings.
                if ((int)lineStyle == ConfigSetDomainLoader.ReplaceFile(2418375))
                {
                    if (dashPattern == null)
                    {
                        dashPattern = new double[ConfigSetDomainLoader.ReplaceFile(2418379)];
                        dashPattern[ConfigSetDomainLoader.ReplaceFile(2418383)] = ConfigSetDomainLoader.DetachDirectory(2418387);
                        dashPattern[ConfigSetDomainLoader.ReplaceFile(2418395)] = ConfigSetDomainLoader.DetachDirectory(2418399);
                    }
                    SelectionHelper.CloneDialog(settings.NavigateVector, TextFileTokenDomainLoader.CloneDialog(25447));
                    SelectionHelper.ReplaceFile(settings.NavigateVector, dashPattern);
                    SelectionHelper.CloneDialog(settings.NavigateVector, TextFileTokenDomainLoader.CloneDialog(576605));
                }

                // Path content is emitted only when a point list exists and passes the count test.
                WindowInfo pointList = this.DetachProcess[TextFileConverter.activeSession] as WindowInfo;
                if (pointList == null ? ConfigSetDomainLoader.ReplaceFile(2418411) != 0 : pointList.FormatEditor > ConfigSetDomainLoader.ReplaceFile(2418407))
                {
                    double[] coordinates = pointList.ExtractImage();
                    if (coordinates.Length > ConfigSetDomainLoader.ReplaceFile(2418415))
                    {
                        // The first point is emitted with its own string. Every coordinate is
                        // shifted by the origin from ResolveXmlFile. For example, a point at (150,
                        // 80) with origin (100, 50) is emitted as (50, 30).
                        double x = coordinates[ConfigSetDomainLoader.ReplaceFile(2418419)] - ms.ReplaceFile, y = coordinates[ConfigSetDomainLoader.ReplaceFile(2418423)] - ms.UnregisterDirectory;
                        double[] start = new double[ConfigSetDomainLoader.ReplaceFile(2418427)];
                        start[ConfigSetDomainLoader.ReplaceFile(2418431)] = x;
                        start[ConfigSetDomainLoader.ReplaceFile(2418435)] = y;
                        SelectionHelper.ReplaceFile(settings.NavigateVector, start);
                        SelectionHelper.CloneDialog(settings.NavigateVector, TextFileTokenDomainLoader.CloneDialog(25581));
                    }

                    // The remaining points use a different string. The loop start and step are
                    // constants, so which stored values count as further points follows from them
                    // and from the per-point layout used by the setter.
                    for (int i = ConfigSetDomainLoader.ReplaceFile(2418439); i < coordinates.Length; i += ConfigSetDomainLoader.ReplaceFile(2418459))
                    {
                        double x = coordinates[i] - ms.ReplaceFile, y = coordinates[i + ConfigSetDomainLoader.ReplaceFile(2418443)] - ms.UnregisterDirectory;
                        double[] next = new double[ConfigSetDomainLoader.ReplaceFile(2418447)];
                        next[ConfigSetDomainLoader.ReplaceFile(2418451)] = x;
                        next[ConfigSetDomainLoader.ReplaceFile(2418455)] = y;
                        SelectionHelper.ReplaceFile(settings.NavigateVector, next);
                        SelectionHelper.CloneDialog(settings.NavigateVector, TextFileTokenDomainLoader.CloneDialog(25586));
                    }

                    // The closing part is emitted only when there are enough coordinates. If
                    // wrapperEnabled matches a given value, an extra string is emitted first. The
                    // final string is the chosen operator joined to a fixed suffix, and because
                    // the first operator entry is empty, index 0 yields the suffix alone.
                    if (coordinates.Length > ConfigSetDomainLoader.ReplaceFile(2418463))
                    {
                        if ((int)this.wrapperEnabled == ConfigSetDomainLoader.ReplaceFile(2418467))
                        {
                            SelectionHelper.CloneDialog(settings.NavigateVector, TextFileTokenDomainLoader.CloneDialog(586273));
                        }
                        SelectionHelper.CloneDialog(settings.NavigateVector, operators[operatorIndex] + TextFileTokenDomainLoader.CloneDialog(25512));
                    }
                }

                // The collected content is passed through PackageCollection.RegisterResource
                // before it is stored, and the result replaces NavigateVector.
                settings.NavigateVector = PackageCollection.RegisterResource(settings.NavigateVector);
                settings[TextFileConverter.reasonEnabled] = TextFileConverter.valuesDisposed;

                FormSet appearance = new FormSet();
                appearance[TextFileConverter.firstUri] = settings;

                // The finished settings are nested in a FormSet under firstUri and stored under
                // parentReason. logEnabled wraps the same settings object.
                this.DetachProcess[TextFileConverter.parentReason] = appearance;
                this.logEnabled = new DomainLayout(settings);
            } //end else
        } // end method

        /// <summary>
        /// Opens the element for this object. The return value comes from a constant test.
        /// </summary>
        protected override bool ReplaceSolution(System.Xml.XmlWriter logID)
        {
            logID.WriteStartElement(TextFileTokenDomainLoader.CloneDialog(95743));
            return ConfigSetDomainLoader.ReplaceFile(2418471) != 0;
        }

        /// <summary>
        /// Writes the base attributes first, then the fill color and the stroke attributes.
        /// EditStub reads each of these back under the same attribute names.
        /// </summary>
        protected override void ViewProcess(System.Xml.XmlWriter logID)
        {
            base.ViewProcess(logID);

            DeploymentResolver ss = this.DeleteAssistant;
            if (ss != null)
            {
                // Colors are written through IncreaseResource().BuildFile(). EditStub parses them
                // back with StreamSite.SaveToolbar.
                logID.WriteAttributeString(TextFileTokenDomainLoader.CloneDialog(576614), ss.IncreaseResource().BuildFile());
            }

            if (this.categoryCount != null)
            {
                DeploymentResolver cp = this.categoryCount.DisableAction;
                if (cp != null)
                {
                    logID.WriteAttributeString(TextFileTokenDomainLoader.CloneDialog(576643), cp.IncreaseResource().BuildFile());
                }

                // The width is formatted with the invariant culture, so the decimal separator does
                // not depend on the machine's locale, which matches the invariant parsing in
                // EditStub.
                object[] widthArgs = new object[ConfigSetDomainLoader.ReplaceFile(2418475)];
                widthArgs[ConfigSetDomainLoader.ReplaceFile(2418479)] = this.categoryCount.CopyDeployment;
                logID.WriteAttributeString(TextFileTokenDomainLoader.CloneDialog(91799), string.Format(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(576654), widthArgs));

                double[] dashes = this.categoryCount.ClearFile;
                if (dashes != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // Each dash value is appended with the same invariant format string, one value
                    // at a time. EditStub splits the resulting string on a single separator
                    // character to recover the values.
                    for (int i = ConfigSetDomainLoader.ReplaceFile(2418483); i < dashes.Length; i += ConfigSetDomainLoader.ReplaceFile(2418495))
                    {
                        object[] dashArgs = new object[ConfigSetDomainLoader.ReplaceFile(2418487)];
                        dashArgs[ConfigSetDomainLoader.ReplaceFile(2418491)] = dashes[i];
                        sb.AppendFormat(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(576675), dashArgs);
                    }

                    logID.WriteAttributeString(TextFileTokenDomainLoader.CloneDialog(576704), sb.ToString());
                }

                // Whether the style attribute is written depends on the FormSet stored under
                // nodeSet. When that entry is missing, the constant default decides.
                bool writeStyle = ConfigSetDomainLoader.ReplaceFile(2418499) != 0;
                FormSet borderStyle = this.DetachProcess[TextFileConverter.nodeSet] as FormSet;
                if (borderStyle != null)
                {
                    writeStyle = borderStyle.ViewProcess(TextFileConverter.lastUserData, ConfigSetDomainLoader.ReplaceFile(2418503)) > ConfigSetDomainLoader.ReplaceFile(2418507);
                }
                if ((writeStyle ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2418511))
                {
                    // The style is written as the enum name in lower case. EditStub compares it
                    // against five fixed strings, so only those names are read back.
                    logID.WriteAttributeString(TextFileTokenDomainLoader.CloneDialog(455584), this.categoryCount.DetachDirectory.ToString().ToLower());
                }
            } //end if
        } // end method

        /// <summary>
        /// After the base output, writes a single child element whose text lists every stored
        /// point, each formatted with the invariant culture.
        /// </summary>
        protected override void FormatWindow(System.Xml.XmlWriter logID, int firstContainer)
        {
            base.FormatWindow(logID, firstContainer);

            WindowInfo em = this.DetachProcess[TextFileConverter.activeSession] as WindowInfo;
            if (em != null)
            {
                logID.WriteStartElement(TextFileTokenDomainLoader.CloneDialog(587083));

                double[] coordinates = em.ExtractImage();
                // The loop runs over whole points, so any leftover value from integer division is
                // not written. Point j is taken from index stride*j for x and stride*j plus an
                // offset for y.
                for (int j = ConfigSetDomainLoader.ReplaceFile(2418515); j < coordinates.Length / ConfigSetDomainLoader.ReplaceFile(2418547); j += ConfigSetDomainLoader.ReplaceFile(2418543))
                {
                    object[] pointArgs = new object[ConfigSetDomainLoader.ReplaceFile(2418519)];
                    pointArgs[ConfigSetDomainLoader.ReplaceFile(2418523)] = coordinates[ConfigSetDomainLoader.ReplaceFile(2418527) * j];
                    pointArgs[ConfigSetDomainLoader.ReplaceFile(2418531)] = coordinates[ConfigSetDomainLoader.ReplaceFile(2418535) * j + ConfigSetDomainLoader.ReplaceFile(2418539)];
                    logID.WriteString(string.Format(CultureInfo.InvariantCulture, TextFileTokenDomainLoader.CloneDialog(585671), pointArgs));
                }

                logID.WriteEndElement();
            }
        }

        // end method
        internal override void EditStub(XmlNode logID, XmlNameCache firstContainer)
        {
            // Reads back what ViewProcess and FormatWindow wrote. Assigning DeleteAssistant and
            // PublishGroup goes through their setters, so each assignment can rebuild the
            // appearance.
            base.EditStub(logID, firstContainer);

            string attrValue;
            if (logID.Attributes.TryGetValue(firstContainer.GetName(TextFileTokenDomainLoader.CloneDialog(576614)), out attrValue))
            {
                this.DeleteAssistant = StreamSite.SaveToolbar(attrValue);
            }

            // A fresh options object is always assigned here, even when the element has no stroke
            // attributes. Any previous stroke options are replaced, and the default values of the
            // new object remain for every attribute that is absent.
            this.PublishGroup = new FunctionOptions();
            string colorValue;
            if (logID.Attributes.TryGetValue(firstContainer.GetName(TextFileTokenDomainLoader.CloneDialog(576643)), out colorValue))
            {
                this.PublishGroup.DisableAction = StreamSite.SaveToolbar(colorValue);
            }

            double widthNumber;
            string widthValue;
            if (logID.Attributes.TryGetValue(firstContainer.GetName(TextFileTokenDomainLoader.CloneDialog(91799)), out widthValue))
            {
                // When parsing fails, TryParse leaves widthNumber at 0, and that 0 is still stored
                // as the width.
                double.TryParse(widthValue, (NumberStyles)ConfigSetDomainLoader.ReplaceFile(2418551), CultureInfo.InvariantCulture, out widthNumber);
                this.PublishGroup.CopyDeployment = widthNumber;
            } // end if

            string val;
            if (logID.Attributes.TryGetValue(firstContainer.GetName(TextFileTokenDomainLoader.CloneDialog(576704)), out val))
            {
                char[] separators = new char[ConfigSetDomainLoader.ReplaceFile(2418555)];
                separators[ConfigSetDomainLoader.ReplaceFile(2418559)] = (char)ConfigSetDomainLoader.ReplaceFile(2418563);
                string[] items;
                // Each dash entry is parsed on its own. An entry that fails to parse stays 0 in
                // the resulting array.
                items = val.Split(separators, (StringSplitOptions)ConfigSetDomainLoader.ReplaceFile(2418567));
                double[] number = new double[items.Length];
                for (int i = ConfigSetDomainLoader.ReplaceFile(2418571); i < items.Length; i += ConfigSetDomainLoader.ReplaceFile(2418579))
                {
                    double.TryParse(items[i], (NumberStyles)ConfigSetDomainLoader.ReplaceFile(2418575), CultureInfo.InvariantCulture, out number[i]);
                }
                this.PublishGroup.ClearFile = number;
            }

            string styleValue;
            logID.Attributes.TryGetValue(firstContainer.GetName(TextFileTokenDomainLoader.CloneDialog(455584)), out styleValue);
            // When the attribute is missing, styleValue is null, none of the comparisons match,
            // and the style keeps the default of the new options object. Unknown names are treated
            // the same way.
            string currentStyle = styleValue;
            if (currentStyle == TextFileTokenDomainLoader.CloneDialog(576717))
            {
                this.PublishGroup.DetachDirectory = (DomainStack)ConfigSetDomainLoader.ReplaceFile(2418583);
            }
            else if (currentStyle == TextFileTokenDomainLoader.CloneDialog(576728))
            {
                this.PublishGroup.DetachDirectory = (DomainStack)ConfigSetDomainLoader.ReplaceFile(2418587);
            }
            else if (currentStyle == TextFileTokenDomainLoader.CloneDialog(576741))
            {
                this.PublishGroup.DetachDirectory = (DomainStack)ConfigSetDomainLoader.ReplaceFile(2418591);
            }
            else if (currentStyle == TextFileTokenDomainLoader.CloneDialog(576756))
            {
                this.PublishGroup.DetachDirectory = (DomainStack)ConfigSetDomainLoader.ReplaceFile(2418595);
            }
            else if (currentStyle == TextFileTokenDomainLoader.CloneDialog(576767))
            {
                this.PublishGroup.DetachDirectory = (DomainStack)ConfigSetDomainLoader.ReplaceFile(2418599);
            }

            string[] path = new string[ConfigSetDomainLoader.ReplaceFile(2418603)];
            path[ConfigSetDomainLoader.ReplaceFile(2418607)] = TextFileTokenDomainLoader.CloneDialog(587083);
            // The points child is looked up by the same element name that FormatWindow writes.
            // Without it, the existing point list is left unchanged.
            XmlNode parent = logID.SelectSingleNode(path);
            if (parent != null)
            {
                WindowInfo points = new WindowInfo();
                // The new list replaces any earlier one before parsing begins. A present but empty
                // element therefore yields an empty point list.
                this.DetachProcess[TextFileConverter.activeSession] = points;
                char[] pointSeparators = new char[ConfigSetDomainLoader.ReplaceFile(2418611)];
                pointSeparators[ConfigSetDomainLoader.ReplaceFile(2418615)] = (char)ConfigSetDomainLoader.ReplaceFile(2418619);
                // The text is split first into points and then, per point, into coordinates, each
                // split on its own single separator character.
                string[] columns = parent.Content.Split(pointSeparators, (StringSplitOptions)ConfigSetDomainLoader.ReplaceFile(2418623));
                for (int index = ConfigSetDomainLoader.ReplaceFile(2418627); index < columns.Length; index += ConfigSetDomainLoader.ReplaceFile(2418687))
                {
                    char[] coordinateSeparators = new char[ConfigSetDomainLoader.ReplaceFile(2418631)];
                    coordinateSeparators[ConfigSetDomainLoader.ReplaceFile(2418635)] = (char)ConfigSetDomainLoader.ReplaceFile(2418639);
                    string[] parts;
                    parts = columns[index].Split(coordinateSeparators, (StringSplitOptions)ConfigSetDomainLoader.ReplaceFile(2418643));
                    // A point with a missing coordinate keeps the constant default for it, and a
                    // coordinate that fails to parse becomes 0.
                    double x = ConfigSetDomainLoader.DetachDirectory(2418647), y = ConfigSetDomainLoader.DetachDirectory(2418655);
                    if (parts.Length > ConfigSetDomainLoader.ReplaceFile(2418663))
                    {
                        double.TryParse(parts[ConfigSetDomainLoader.ReplaceFile(2418667)], (NumberStyles)ConfigSetDomainLoader.ReplaceFile(2418671), CultureInfo.InvariantCulture, out x);
                    }
                    if (parts.Length > ConfigSetDomainLoader.ReplaceFile(2418675))
                    {
                        double.TryParse(parts[ConfigSetDomainLoader.ReplaceFile(2418679)], (NumberStyles)ConfigSetDomainLoader.ReplaceFile(2418683), CultureInfo.InvariantCulture, out y);
                    }
                    // Values are appended as x then y for each point, the same layout the
                    // ProcessQueue setter produces and the getter, ReduceImage and FormatWindow
                    // read.
                    points.ConnectDirectory(new StoreStack(x));
                    points.ConnectDirectory(new StoreStack(y));
                } // end for
            }
        } // end method
    } // end class
} // end namespace
