/*
 * Keeps an object's state in the base class's keyed store `userDataDisposed`. That store holds a
 * size entry, a root entry with four ImageList outlines, and copies of whatever objects are linked
 * through the properties. Two constructors build a fresh store from a pair of doubles, either
 * passed in or read from a FormInvoker. They then attach a DialogEventArgs over that same store
 * and seed its DeploymentOptions through StreamOptions.IncreaseDatabase. The third constructor
 * wraps an existing ImageCollection and only recovers the PageEditor link. SortDisk and
 * NavigateIcon later push stored values back into that DeploymentOptions, and the property setters
 * keep the store in step with the linked objects.
 */
using System.ComponentModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Each ActionType keeps two views of one state: typed fields for linked objects, and store
    /// entries that the setters below rewrite whenever a field changes.
    /// </summary>
    public class ActionType : LineProvider
    {
        /// <summary>
        /// Created by every constructor with this object as owner, and its CleanEditor is pointed
        /// at this object's own store, so both see the same entries.
        /// </summary>
        private DialogEventArgs colorSet;
        private ViewList queryMap;
        private DatabaseList lastTimer;
        private PageEditor versionToken;

        /// <summary>
        /// Unlike the other link fields, this one has no matching store entry; its setter only
        /// updates the field.
        /// </summary>
        private AspectContext reasonInstance;


        /// <summary>
        /// Builds a new store seeded with the two given doubles. The order of steps matters: the
        /// store entries are written first, then colorSet is attached to the same store, and only
        /// then is ChangePartition created and seeded.
        /// </summary>
        public ActionType(double firstContainer, double activeAddress)
            : base(new ImageCollection())
        {
            // These two entries are written by both fresh-store constructors but not by the
            // wrapping constructor, which relies on the collection it is given.
            this.userDataDisposed[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
            this.userDataDisposed[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;

            // The array length and both slot indexes come from HideSolution calls. The size entry
            // is therefore whatever QueueOptions builds from that array, with firstContainer and
            // activeAddress in the chosen slots.
            double[] sizeValues = new double[PaneScopeAspectDesigner.HideSolution(1392769)];
            sizeValues[PaneScopeAspectDesigner.HideSolution(1392773)] = firstContainer;
            sizeValues[PaneScopeAspectDesigner.HideSolution(1392777)] = activeAddress;
            QueueOptions sizeHeader = new QueueOptions(sizeValues);

            // NavigateIcon, ListConfig and UpdateIcon all read this entry back by index, so
            // replacing or removing it makes their `as` cast yield null and their IncreaseDevice
            // calls throw.
            this.userDataDisposed[SolutionEventArgs.address] = sizeHeader;

            // Four ImageList outlines are added in a fixed order, each built from a BuildDomain
            // result, and are stored under the root entry rather than directly in the store.
            QueueOptions initialSize = new QueueOptions();
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(96038)));
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(22636)));
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(31444)));
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(31459)));

            // The root QueueType is stored under dataDisposed; CheckTeltanex later looks for a
            // handlerInstance entry inside the object stored under that key.
            QueueType root = new QueueType();
            root[SolutionEventArgs.previousCategory] = initialSize;

            this.userDataDisposed[SolutionEventArgs.dataDisposed] = root;

            this.colorSet = new DialogEventArgs(this);
            // The `as` cast gives null if the base store is not an ImageCollection, and the next
            // line would then throw when setting ChangePartition.
            this.colorSet.CleanEditor = this.userDataDisposed as ImageCollection;

            // A new DeploymentOptions replaces any previous one, so IncreaseDatabase always starts
            // from an empty partition here.
            this.colorSet.CleanEditor.ChangePartition = new DeploymentOptions();
            StreamOptions.IncreaseDatabase(this.colorSet.CleanEditor.ChangePartition,
                PaneScopeAspectDesigner.ReduceAspect(1392781),
                PaneScopeAspectDesigner.ReduceAspect(1392789),
                firstContainer,
                activeAddress,
                PaneScopeAspectDesigner.HideSolution(1392797));
        }


        /// <summary>
        /// Hidden from editor completion via EditorBrowsable. It adopts an existing ImageCollection
        /// as is: it adds no size or root entries and does not assign ChangePartition, so later
        /// SortDisk and NavigateIcon calls use whatever the collection already holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ActionType(ImageCollection firstContainer)
            : base(firstContainer)
        {
            this.userDataDisposed[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;

            this.colorSet = new DialogEventArgs(this);
            this.colorSet.CleanEditor = this.userDataDisposed as ImageCollection;

            // Restores the PageEditor link from the nameHeader entry, which is where the
            // RebuildNetwork setter writes `versionToken.HideSolution`. If the entry is missing or
            // is not a QueueType, versionToken stays null.
            QueueType root = this.userDataDisposed[SolutionEventArgs.nameHeader] as QueueType;
            if (root != null)
            {
                this.versionToken = PageEditor.OrderPackage(root);
            }
        }


        /// <summary>
        /// Works like the first constructor, but takes its two doubles from the FormInvoker. It
        /// then asks colorSet.SearchConnection for extra content chosen by the FormInvoker's
        /// CopyConfig.
        /// </summary>
        internal ActionType(FormInvoker firstContainer)
            : base(new ImageCollection())
        {
            this.userDataDisposed[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
            this.userDataDisposed[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;


            // sx and sy are read once and reused for the size entry, the IncreaseDatabase seed and
            // every SearchConnection call below.
            double sx = firstContainer.RemoveEmulator;
            double sy = firstContainer.ClearDomain;

            double[] sizeValues = new double[PaneScopeAspectDesigner.HideSolution(1392801)];
            sizeValues[PaneScopeAspectDesigner.HideSolution(1392805)] = sx;
            sizeValues[PaneScopeAspectDesigner.HideSolution(1392809)] = sy;
            QueueOptions sizeHeader = new QueueOptions(sizeValues);
            this.userDataDisposed[SolutionEventArgs.address] = sizeHeader;

            QueueOptions initialSize = new QueueOptions();
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(96038)));
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(22636)));
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(31444)));
            initialSize.DisposeOutline(new ImageList(ImageOptionsAspectDesigner.BuildDomain(31459)));

            QueueType root = new QueueType();
            root[SolutionEventArgs.previousCategory] = initialSize;

            this.userDataDisposed[SolutionEventArgs.dataDisposed] = root;

            this.colorSet = new DialogEventArgs(this);
            this.colorSet.CleanEditor = this.userDataDisposed as ImageCollection;

            this.colorSet.CleanEditor.ChangePartition = new DeploymentOptions();
            StreamOptions.IncreaseDatabase(this.colorSet.CleanEditor.ChangePartition,
                PaneScopeAspectDesigner.ReduceAspect(1392813),
                PaneScopeAspectDesigner.ReduceAspect(1392821),
                sx,
                sy,
                PaneScopeAspectDesigner.HideSolution(1392829));



            // The caller's CopyConfig is saved and replaced with a fixed value while
            // SearchConnection runs, then put back, so the FormInvoker ends with its own setting.
            SymbolOptions copyConfig = firstContainer.CopyConfig;
            firstContainer.CopyConfig = (SymbolOptions)PaneScopeAspectDesigner.HideSolution(1392833);

            // The case index is the saved CopyConfig minus an offset from HideSolution.
            // Differences 0 to 7 pick a specific SearchConnection call, and any other difference,
            // including negative ones, falls to the default call. The cases differ in which of sx
            // and sy fill each position and in whether a DiskDictionary is passed.
            switch ((int)copyConfig - PaneScopeAspectDesigner.HideSolution(1392837))
            {
                case 0:
                    LineFactory ascendingDevice = this.colorSet.SearchConnection(firstContainer,
                        PaneScopeAspectDesigner.ReduceAspect(1392841),
                        PaneScopeAspectDesigner.ReduceAspect(1392849),
                        sx, sy);

                    break;

                case 1:

                    LineFactory descendingContainer = this.colorSet.SearchConnection(firstContainer,
                        PaneScopeAspectDesigner.ReduceAspect(1392857),
                        PaneScopeAspectDesigner.ReduceAspect(1392865),
                        sx, sy,
                        PaneScopeAspectDesigner.ReduceAspect(1392873),
                        (DiskDictionary)PaneScopeAspectDesigner.HideSolution(1392881));

                    break;

                case 2:

                    // Unlike the other cases, this call passes sx and sy twice each and uses only
                    // one ReduceAspect value.
                    this.colorSet.SearchConnection(firstContainer,
                        sx, sy, sx, sy,
                        PaneScopeAspectDesigner.ReduceAspect(1392885));

                    break;

                case 3:

                    LineFactory descendingChild = this.colorSet.SearchConnection(firstContainer,
                        PaneScopeAspectDesigner.ReduceAspect(1392893),
                        PaneScopeAspectDesigner.ReduceAspect(1392901),
                        sx, sy,
                        PaneScopeAspectDesigner.ReduceAspect(1392909),
                        (DiskDictionary)PaneScopeAspectDesigner.HideSolution(1392917));

                    break;

                case 4:

                    this.colorSet.SearchConnection(firstContainer,
                        sx, PaneScopeAspectDesigner.ReduceAspect(1392921), sx, sy,
                        PaneScopeAspectDesigner.ReduceAspect(1392929),
                        (DiskDictionary)PaneScopeAspectDesigner.HideSolution(1392937));

                    break;

                case 5:
                    LineFactory descendingArticle = this.colorSet.SearchConnection(firstContainer,
                        sx, PaneScopeAspectDesigner.ReduceAspect(1392941),
                        sy, sx,
                        PaneScopeAspectDesigner.ReduceAspect(1392949));

                    break;

                case 6:

                    LineFactory descendingBookmark = this.colorSet.SearchConnection(firstContainer,
                        PaneScopeAspectDesigner.ReduceAspect(1392957), sy,
                        sx, sy,
                        PaneScopeAspectDesigner.ReduceAspect(1392965),
                        (DiskDictionary)PaneScopeAspectDesigner.HideSolution(1392973));

                    break;

                case 7:

                    LineFactory descendingVersion = this.colorSet.SearchConnection(firstContainer,
                        PaneScopeAspectDesigner.ReduceAspect(1392977), sy,
                        sy, sx,
                        PaneScopeAspectDesigner.ReduceAspect(1392985));

                    break;

                // Reached for any difference outside 0 to 7, and it makes the same shape of call
                // as case 0, with its own ReduceAspect values.
                default:
                    LineFactory descendingQueue = this.colorSet.SearchConnection(firstContainer,
                        PaneScopeAspectDesigner.ReduceAspect(1392993),
                        PaneScopeAspectDesigner.ReduceAspect(1393001),
                        sx, sy);

                    break;
            }


            // Puts back the value saved before the switch, undoing the temporary assignment above.
            firstContainer.CopyConfig = copyConfig;
        }


        /// <summary>
        /// Applies two EnablePage calls to the same DeploymentOptions, in a fixed order, each with
        /// its own fixed ReduceAspect values.
        /// </summary>
        internal override void SortDisk()
        {
            // The last argument is the current UpdateIcon value, computed from the size entry when
            // this line runs, so SortDisk reflects any change made to that entry before the call.
            StreamOptions.EnablePage(this.colorSet.CleanEditor.ChangePartition,
                PaneScopeAspectDesigner.ReduceAspect(1392597),
                PaneScopeAspectDesigner.ReduceAspect(1392605),
                PaneScopeAspectDesigner.ReduceAspect(1392613),
                PaneScopeAspectDesigner.ReduceAspect(1392621),
                PaneScopeAspectDesigner.ReduceAspect(1392629),
                this.UpdateIcon);

            StreamOptions.EnablePage(this.colorSet.CleanEditor.ChangePartition,
                 PaneScopeAspectDesigner.ReduceAspect(1392637),
                 PaneScopeAspectDesigner.ReduceAspect(1392645),
                 PaneScopeAspectDesigner.ReduceAspect(1392653),
                 PaneScopeAspectDesigner.ReduceAspect(1392661),
                 PaneScopeAspectDesigner.ReduceAspect(1392669),
                 PaneScopeAspectDesigner.ReduceAspect(1392677));

        }



        /// <summary>
        /// Reads four values from the size entry, each at an index returned by HideSolution, and
        /// passes them to IncreaseDatabase on the shared DeploymentOptions.
        /// </summary>
        internal override void NavigateIcon()
        {
            // If the size entry is missing or not a QueueOptions, sizeHeader is null and the first
            // IncreaseDevice call throws NullReferenceException.
            QueueOptions sizeHeader = this.userDataDisposed[SolutionEventArgs.address] as QueueOptions;

            double sx = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392685));
            double sy = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392689));
            double ex = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392693));
            double ey = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392697));

            StreamOptions.IncreaseDatabase(this.colorSet.CleanEditor.ChangePartition, sx, sy, ex, ey,
                PaneScopeAspectDesigner.HideSolution(1392701));
        }


        /// <summary>
        /// Searches the handlerInstance entry under the root entry for a name equal to
        /// firstContainer. It returns an OptionsDesigner only when that entry is an
        /// ActivityAttribute whose childContainer text equals a BuildDomain result, and null
        /// otherwise.
        /// </summary>
        internal override AssistantTable CheckTeltanex(string firstContainer)
        {
            OptionsDesigner task = null;

            // This lookup goes through SaveActivator, not userDataDisposed, so the root entry is
            // read from whatever store SaveActivator exposes.
            QueueType dataDisposed = this.SaveActivator[SolutionEventArgs.dataDisposed] as QueueType;
            if (dataDisposed != null)
            {
                QueueType handlerInstance = dataDisposed[SolutionEventArgs.handlerInstance] as QueueType;
                if (handlerInstance != null)
                {
                    string[] names = handlerInstance.SelectProcess;

                    // The start index and the step both come from HideSolution, so which names are
                    // visited depends on those values.
                    for (int index = PaneScopeAspectDesigner.HideSolution(1392705);
                        index < names.Length;
                        index += PaneScopeAspectDesigner.HideSolution(1392713))
                    {
                        string name = names[index];
                        // The loop does not stop at a match. If several visited names qualify,
                        // each one builds a new OptionsDesigner and the last qualifying name wins.
                        if (name == firstContainer)
                        {
                            ActivityAttribute namedValue =
                                handlerInstance[name] as ActivityAttribute;

                            if (namedValue != null)
                            {
                                // string.Empty is the fallback passed to PrintResource for the
                                // childContainer lookup.
                                string type = namedValue.PrintResource(
                                    SolutionEventArgs.childContainer, string.Empty);

                                if (type == ImageOptionsAspectDesigner.BuildDomain(14339))
                                {
                                    task = new OptionsDesigner((QueueType)namedValue);
                                    task.ReduceAspect =
                                        (AspectInvoker)PaneScopeAspectDesigner.HideSolution(1392709);
                                }
                            }
                        }
                    }
                }
            }

            // Returns null when the root entry, the handlerInstance entry or a qualifying name is
            // absent.
            return task;
        }



        /// <summary>
        /// Exposes the live store itself, so changes made through it are seen by every member here
        /// and by colorSet.
        /// </summary>
        public QueueType SelectProcess
        {
            get
            {
                return this.userDataDisposed;
            }
        }

        /// <summary>
        /// Width-style span: the value at one size-entry index minus the value at another. For
        /// example, if the two stored values are 10 and 110, the result is 100; it is negative when
        /// the second value is smaller.
        /// </summary>
        public virtual double ListConfig
        {
            get
            {
                QueueOptions sizeHeader = this.userDataDisposed[SolutionEventArgs.address] as QueueOptions;

                double x1 = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392717));
                double x2 = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392721));

                return x2 - x1;
            }
        }



        /// <summary>
        /// Same difference as ListConfig but at two other size-entry indexes: stored values 20 and
        /// 70 give 50. SortDisk passes this value to EnablePage.
        /// </summary>
        public virtual double UpdateIcon
        {
            get
            {
                QueueOptions sizeHeader = this.userDataDisposed[SolutionEventArgs.address] as QueueOptions;

                double y1 = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392725));
                double y2 = sizeHeader.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1392729));

                return y2 - y1;
            }
        }



        public DialogEventArgs CloneMethod
        {
            get
            {
                return this.colorSet;
            }
        }



        /// <summary>
        /// Setting a ViewList also stores its BuildFile under parentUrl, and setting null stores
        /// null there, so the field and the entry stay in step.
        /// </summary>
        public ViewList CopyAssembly
        {
            get
            {
                return this.queryMap;
            }

            set
            {
                this.queryMap = value;
                if (this.queryMap != null)
                {
                    this.userDataDisposed[SolutionEventArgs.parentUrl] = this.queryMap.BuildFile;
                }
                else
                {
                    this.userDataDisposed[SolutionEventArgs.parentUrl] = null;
                }
            }
        }



        /// <summary>
        /// Mirrors the DatabaseList's BuildDomain value into the dataLength entry, or null when
        /// cleared.
        /// </summary>
        public DatabaseList OrderCondition
        {
            get
            {
                return this.lastTimer;
            }

            set
            {
                this.lastTimer = value;
                if (this.lastTimer != null)
                {
                    this.userDataDisposed[SolutionEventArgs.dataLength] = this.lastTimer.BuildDomain;
                }
                else
                {
                    this.userDataDisposed[SolutionEventArgs.dataLength] = null;
                }
            }
        }



        /// <summary>
        /// Stores the PageEditor's HideSolution value under nameHeader. The wrapping constructor
        /// reads that entry back through PageEditor.OrderPackage to rebuild the link.
        /// </summary>
        public PageEditor RebuildNetwork
        {
            get
            {
                return this.versionToken;
            }

            set
            {
                this.versionToken = value;
                if (this.versionToken != null)
                {
                    this.userDataDisposed[SolutionEventArgs.nameHeader] = this.versionToken.HideSolution;
                }
                else
                {
                    this.userDataDisposed[SolutionEventArgs.nameHeader] = null;
                }
            }
        }


        /// <summary>
        /// The getter builds a ProjectLayout from the childTimer entry's UpdatePage result. It does
        /// so only when that entry's AttachAspect equals the HideSolution value, and returns null
        /// otherwise.
        /// </summary>
        public ProjectLayout TestQueue
        {
            get
            {
                ProjectLayout cost = null;
                QueueOptions est = this.userDataDisposed[SolutionEventArgs.childTimer] as QueueOptions;
                bool matches = est == null
                    ? PaneScopeAspectDesigner.HideSolution(1392737) != 0
                    : est.AttachAspect == PaneScopeAspectDesigner.HideSolution(1392733);
                if (matches)
                {
                    cost = new ProjectLayout(est.UpdatePage());
                }

                return cost;
            }

            set
            {
                // Copies six ProjectLayout values into a new array, each at its own HideSolution
                // index, and stores them as a new QueueOptions. Any earlier childTimer entry is
                // replaced, not merged.
                if (value != null)
                {
                    double[] boxValues = new double[PaneScopeAspectDesigner.HideSolution(1392741)];
                    boxValues[PaneScopeAspectDesigner.HideSolution(1392745)] = value.SplitBookmark;
                    boxValues[PaneScopeAspectDesigner.HideSolution(1392749)] = value.Join;
                    boxValues[PaneScopeAspectDesigner.HideSolution(1392753)] = value.ToggleResource;
                    boxValues[PaneScopeAspectDesigner.HideSolution(1392757)] = value.ReplaceConnection;
                    boxValues[PaneScopeAspectDesigner.HideSolution(1392761)] = value.DetachControl;
                    boxValues[PaneScopeAspectDesigner.HideSolution(1392765)] = value.FormatPackage;
                    this.userDataDisposed[SolutionEventArgs.childTimer] = new QueueOptions(boxValues);
                }
                else
                {
                    // Clearing writes null under childTimer rather than removing the key.
                    this.userDataDisposed[SolutionEventArgs.childTimer] = null;
                }
            }
        }


        /// <summary>
        /// Plain pass-through to reasonInstance; nothing in the store changes when it is set.
        /// </summary>
        public AspectContext SplitTeltanex
        {
            get
            {
                return this.reasonInstance;
            }

            set
            {
                this.reasonInstance = value;
            }
        }
    }
}
