/*
 * Holds three byte components and provides named presets, equality, hashing, copying, text
 * formatting and parsing, and two transforms that work on each component. Each preset property
 * builds a new instance from three integers returned by PaneManagerContextEditor.SaveLine, each
 * cast to a byte. PaneManagerContextEditor.AttachDrive supplies the floating-point constants, and
 * IconConverterContextEditor.NavigateXmlFile supplies the strings. FormatImage and CopyDomain read
 * the three fields, clamp their factor and return a fresh instance, leaving the source unchanged;
 * QuoteStore goes the other way, turning text into a new instance. DetachStore, ProcessMenu and
 * PublishReference override members of the MenuType base, and PublishReference writes the
 * components into an array the caller supplies. The only state is the three byte fields, which the
 * public properties can change after construction.
 */
namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// Derives from MenuType, whose constructor receives a new PartitionLayout. The three byte
    /// fields below are the whole per-instance state that Equals compares, GetHashCode mixes and
    /// DetachStore copies. The class defines no == operator, so == between two instances compares
    /// references, and two reads of the same preset give false; compare components with Equals
    /// instead.
    /// </summary>
    public class PackageSerializer : MenuType
    {
        /// <summary>
        /// First component, exposed through LoadEditor. It stays zero until a constructor or the
        /// setter assigns it. It is compared first in Equals and is the value that GetHashCode
        /// shifts.
        /// </summary>
        private byte dataHeader;
        /// <summary>
        /// Second component, exposed through ShowConnection. It is compared second in Equals and
        /// feeds the first shift count in GetHashCode.
        /// </summary>
        private byte currentName;
        /// <summary>
        /// Third component, exposed through CloneMenuItem. Equals compares it only after the first
        /// two have matched, and GetHashCode uses it only inside the second shift count.
        /// </summary>
        private byte sessionEnabled;

        /// <summary>
        /// Passes a new PartitionLayout to the base and leaves all three components at zero. The
        /// three-argument constructor chains here first, so the base is set up before any field is
        /// written.
        /// </summary>
        public PackageSerializer()
            : base(new PartitionLayout())
        {
        }

        /// <summary>
        /// Stores the three bytes as given, in order. Any byte value is accepted, so there is
        /// nothing to validate. Every preset, DetachStore, FormatImage, CopyDomain and QuoteStore
        /// build their results through this constructor.
        /// </summary>
        public PackageSerializer(byte lineAvailable, byte managerInitialized, byte activeMessage)
            : this()
        {
            // These assignments run after this() has returned, so the parameterless constructor
            // cannot reset them to zero.
            dataHeader = lineAvailable;
            currentName = managerInitialized;
            sessionEnabled = activeMessage;
        }

        /// <summary>
        /// Each access builds a new instance and calls SaveLine three times, with keys 1343406,
        /// 1343410 and 1343414, which are four apart. A caller can change the returned object
        /// through the setters without affecting later reads of this property.
        /// </summary>
        public static PackageSerializer SortTeltanex
        {
            get
            {
                // The (byte) cast keeps only the low eight bits of each returned int in an
                // unchecked context: a SaveLine result of 300 would become 44 here (300 − 256). In
                // a checked context, an out-of-range value throws OverflowException instead.
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343406), (byte)PaneManagerContextEditor.SaveLine(1343410), (byte)PaneManagerContextEditor.SaveLine(1343414));
            }
        }

        /// <summary>
        /// Continues the key sequence: 1343418 is SortTeltanex's first key plus 12. Each later
        /// preset steps another 12, so no two presets share a key.
        /// </summary>
        public static PackageSerializer ReplacePackage
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343418), (byte)PaneManagerContextEditor.SaveLine(1343422), (byte)PaneManagerContextEditor.SaveLine(1343426));
            }
        }

        public static PackageSerializer UnregisterGroup
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343430), (byte)PaneManagerContextEditor.SaveLine(1343434), (byte)PaneManagerContextEditor.SaveLine(1343438));
            }
        }

        public static PackageSerializer QuoteConfig
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343442), (byte)PaneManagerContextEditor.SaveLine(1343446), (byte)PaneManagerContextEditor.SaveLine(1343450));
            }
        }

        public static PackageSerializer AllocateNode
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343454), (byte)PaneManagerContextEditor.SaveLine(1343458), (byte)PaneManagerContextEditor.SaveLine(1343462));
            }
        }

        public static PackageSerializer SplitNode
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343466), (byte)PaneManagerContextEditor.SaveLine(1343470), (byte)PaneManagerContextEditor.SaveLine(1343474));
            }
        }

        public static PackageSerializer ListAssembly
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343478), (byte)PaneManagerContextEditor.SaveLine(1343482), (byte)PaneManagerContextEditor.SaveLine(1343486));
            }
        }

        public static PackageSerializer AttachCommand
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343490), (byte)PaneManagerContextEditor.SaveLine(1343494), (byte)PaneManagerContextEditor.SaveLine(1343498));
            }
        }

        public static PackageSerializer ReduceNode
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343502), (byte)PaneManagerContextEditor.SaveLine(1343506), (byte)PaneManagerContextEditor.SaveLine(1343510));
            }
        }

        public static PackageSerializer CopyMethod
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343514), (byte)PaneManagerContextEditor.SaveLine(1343518), (byte)PaneManagerContextEditor.SaveLine(1343522));
            }
        }

        public static PackageSerializer ResolveEditor
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343526), (byte)PaneManagerContextEditor.SaveLine(1343530), (byte)PaneManagerContextEditor.SaveLine(1343534));
            }
        }

        public static PackageSerializer UncheckContext
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343538), (byte)PaneManagerContextEditor.SaveLine(1343542), (byte)PaneManagerContextEditor.SaveLine(1343546));
            }
        }

        public static PackageSerializer DisconnectProcess
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343550), (byte)PaneManagerContextEditor.SaveLine(1343554), (byte)PaneManagerContextEditor.SaveLine(1343558));
            }
        }

        public static PackageSerializer RebuildContext
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343562), (byte)PaneManagerContextEditor.SaveLine(1343566), (byte)PaneManagerContextEditor.SaveLine(1343570));
            }
        }

        public static PackageSerializer RebuildPlugin
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343574), (byte)PaneManagerContextEditor.SaveLine(1343578), (byte)PaneManagerContextEditor.SaveLine(1343582));
            }
        }

        public static PackageSerializer DeployReference
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343586), (byte)PaneManagerContextEditor.SaveLine(1343590), (byte)PaneManagerContextEditor.SaveLine(1343594));
            }
        }

        public static PackageSerializer OpenTextFile
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343598), (byte)PaneManagerContextEditor.SaveLine(1343602), (byte)PaneManagerContextEditor.SaveLine(1343606));
            }
        }

        public static PackageSerializer JoinSelection
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343610), (byte)PaneManagerContextEditor.SaveLine(1343614), (byte)PaneManagerContextEditor.SaveLine(1343618));
            }
        }

        public static PackageSerializer SearchActivity
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343622), (byte)PaneManagerContextEditor.SaveLine(1343626), (byte)PaneManagerContextEditor.SaveLine(1343630));
            }
        }

        public static PackageSerializer LoadMethod
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343634), (byte)PaneManagerContextEditor.SaveLine(1343638), (byte)PaneManagerContextEditor.SaveLine(1343642));
            }
        }

        public static PackageSerializer CloseServer
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343646), (byte)PaneManagerContextEditor.SaveLine(1343650), (byte)PaneManagerContextEditor.SaveLine(1343654));
            }
        }

        public static PackageSerializer AllocateAction
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343658), (byte)PaneManagerContextEditor.SaveLine(1343662), (byte)PaneManagerContextEditor.SaveLine(1343666));
            }
        }

        public static PackageSerializer CleanAddin
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343670), (byte)PaneManagerContextEditor.SaveLine(1343674), (byte)PaneManagerContextEditor.SaveLine(1343678));
            }
        }

        public static PackageSerializer PublishControl
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343682), (byte)PaneManagerContextEditor.SaveLine(1343686), (byte)PaneManagerContextEditor.SaveLine(1343690));
            }
        }

        public static PackageSerializer ShowPartition
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343694), (byte)PaneManagerContextEditor.SaveLine(1343698), (byte)PaneManagerContextEditor.SaveLine(1343702));
            }
        }

        public static PackageSerializer JoinLine
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343706), (byte)PaneManagerContextEditor.SaveLine(1343710), (byte)PaneManagerContextEditor.SaveLine(1343714));
            }
        }

        public static PackageSerializer DisconnectResource
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343718), (byte)PaneManagerContextEditor.SaveLine(1343722), (byte)PaneManagerContextEditor.SaveLine(1343726));
            }
        }

        public static PackageSerializer DetachDatabase
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343730), (byte)PaneManagerContextEditor.SaveLine(1343734), (byte)PaneManagerContextEditor.SaveLine(1343738));
            }
        }

        public static PackageSerializer InsertBitmap
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343742), (byte)PaneManagerContextEditor.SaveLine(1343746), (byte)PaneManagerContextEditor.SaveLine(1343750));
            }
        }

        public static PackageSerializer ResolvePane
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343754), (byte)PaneManagerContextEditor.SaveLine(1343758), (byte)PaneManagerContextEditor.SaveLine(1343762));
            }
        }

        public static PackageSerializer UncheckAspect
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343766), (byte)PaneManagerContextEditor.SaveLine(1343770), (byte)PaneManagerContextEditor.SaveLine(1343774));
            }
        }

        public static PackageSerializer AllocatePage
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343778), (byte)PaneManagerContextEditor.SaveLine(1343782), (byte)PaneManagerContextEditor.SaveLine(1343786));
            }
        }

        public static PackageSerializer AddEmulator
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343790), (byte)PaneManagerContextEditor.SaveLine(1343794), (byte)PaneManagerContextEditor.SaveLine(1343798));
            }
        }

        public static PackageSerializer DetachSelection
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343802), (byte)PaneManagerContextEditor.SaveLine(1343806), (byte)PaneManagerContextEditor.SaveLine(1343810));
            }
        }

        public static PackageSerializer DeployIcon
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343814), (byte)PaneManagerContextEditor.SaveLine(1343818), (byte)PaneManagerContextEditor.SaveLine(1343822));
            }
        }

        public static PackageSerializer InsertToolbox
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343826), (byte)PaneManagerContextEditor.SaveLine(1343830), (byte)PaneManagerContextEditor.SaveLine(1343834));
            }
        }

        public static PackageSerializer DeleteToolbox
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343838), (byte)PaneManagerContextEditor.SaveLine(1343842), (byte)PaneManagerContextEditor.SaveLine(1343846));
            }
        }

        public static PackageSerializer GenerateForm
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343850), (byte)PaneManagerContextEditor.SaveLine(1343854), (byte)PaneManagerContextEditor.SaveLine(1343858));
            }
        }

        public static PackageSerializer DeployResource
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343862), (byte)PaneManagerContextEditor.SaveLine(1343866), (byte)PaneManagerContextEditor.SaveLine(1343870));
            }
        }

        public static PackageSerializer ProcessMemory
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343874), (byte)PaneManagerContextEditor.SaveLine(1343878), (byte)PaneManagerContextEditor.SaveLine(1343882));
            }
        }

        /// <summary>
        /// A preset added by hand needs keys that SaveLine answers. Reusing a neighbour's keys
        /// would give two presets identical bytes, which Equals would then report as equal whenever
        /// SaveLine returns the same value for the same key.
        /// </summary>
        public static PackageSerializer ReplaceResource
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343886), (byte)PaneManagerContextEditor.SaveLine(1343890), (byte)PaneManagerContextEditor.SaveLine(1343894));
            }
        }

        public static PackageSerializer DeleteToolbar
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343898), (byte)PaneManagerContextEditor.SaveLine(1343902), (byte)PaneManagerContextEditor.SaveLine(1343906));
            }
        }

        public static PackageSerializer CopySolution
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343910), (byte)PaneManagerContextEditor.SaveLine(1343914), (byte)PaneManagerContextEditor.SaveLine(1343918));
            }
        }

        public static PackageSerializer NavigateActivator
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343922), (byte)PaneManagerContextEditor.SaveLine(1343926), (byte)PaneManagerContextEditor.SaveLine(1343930));
            }
        }

        public static PackageSerializer DisposeStream
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343934), (byte)PaneManagerContextEditor.SaveLine(1343938), (byte)PaneManagerContextEditor.SaveLine(1343942));
            }
        }

        public static PackageSerializer ChangeSolution
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343946), (byte)PaneManagerContextEditor.SaveLine(1343950), (byte)PaneManagerContextEditor.SaveLine(1343954));
            }
        }

        public static PackageSerializer PrintServer
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343958), (byte)PaneManagerContextEditor.SaveLine(1343962), (byte)PaneManagerContextEditor.SaveLine(1343966));
            }
        }

        public static PackageSerializer CopyForm
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343970), (byte)PaneManagerContextEditor.SaveLine(1343974), (byte)PaneManagerContextEditor.SaveLine(1343978));
            }
        }

        public static PackageSerializer ProcessAssistant
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343982), (byte)PaneManagerContextEditor.SaveLine(1343986), (byte)PaneManagerContextEditor.SaveLine(1343990));
            }
        }

        public static PackageSerializer JoinNetwork
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1343994), (byte)PaneManagerContextEditor.SaveLine(1343998), (byte)PaneManagerContextEditor.SaveLine(1344002));
            }
        }

        public static PackageSerializer SelectMenuItem
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344006), (byte)PaneManagerContextEditor.SaveLine(1344010), (byte)PaneManagerContextEditor.SaveLine(1344014));
            }
        }

        public static PackageSerializer AddAssembly
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344018), (byte)PaneManagerContextEditor.SaveLine(1344022), (byte)PaneManagerContextEditor.SaveLine(1344026));
            }
        }

        public static PackageSerializer HideActivity
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344030), (byte)PaneManagerContextEditor.SaveLine(1344034), (byte)PaneManagerContextEditor.SaveLine(1344038));
            }
        }

        public static PackageSerializer ConnectPane
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344042), (byte)PaneManagerContextEditor.SaveLine(1344046), (byte)PaneManagerContextEditor.SaveLine(1344050));
            }
        }

        public static PackageSerializer JoinBitmap
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344054), (byte)PaneManagerContextEditor.SaveLine(1344058), (byte)PaneManagerContextEditor.SaveLine(1344062));
            }
        }

        public static PackageSerializer SearchAddin
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344066), (byte)PaneManagerContextEditor.SaveLine(1344070), (byte)PaneManagerContextEditor.SaveLine(1344074));
            }
        }

        public static PackageSerializer CloseComponent
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344078), (byte)PaneManagerContextEditor.SaveLine(1344082), (byte)PaneManagerContextEditor.SaveLine(1344086));
            }
        }

        public static PackageSerializer ClearAspect
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344090), (byte)PaneManagerContextEditor.SaveLine(1344094), (byte)PaneManagerContextEditor.SaveLine(1344098));
            }
        }

        public static PackageSerializer BuildQueue
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344102), (byte)PaneManagerContextEditor.SaveLine(1344106), (byte)PaneManagerContextEditor.SaveLine(1344110));
            }
        }

        public static PackageSerializer QuoteMenuItem
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344114), (byte)PaneManagerContextEditor.SaveLine(1344118), (byte)PaneManagerContextEditor.SaveLine(1344122));
            }
        }

        public static PackageSerializer LoadImage
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344126), (byte)PaneManagerContextEditor.SaveLine(1344130), (byte)PaneManagerContextEditor.SaveLine(1344134));
            }
        }

        public static PackageSerializer EnableDevice
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344138), (byte)PaneManagerContextEditor.SaveLine(1344142), (byte)PaneManagerContextEditor.SaveLine(1344146));
            }
        }

        public static PackageSerializer AttachAction
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344150), (byte)PaneManagerContextEditor.SaveLine(1344154), (byte)PaneManagerContextEditor.SaveLine(1344158));
            }
        }

        public static PackageSerializer EnableAssembly
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344162), (byte)PaneManagerContextEditor.SaveLine(1344166), (byte)PaneManagerContextEditor.SaveLine(1344170));
            }
        }

        public static PackageSerializer RebuildTemplate
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344174), (byte)PaneManagerContextEditor.SaveLine(1344178), (byte)PaneManagerContextEditor.SaveLine(1344182));
            }
        }

        public static PackageSerializer SortNetwork
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344186), (byte)PaneManagerContextEditor.SaveLine(1344190), (byte)PaneManagerContextEditor.SaveLine(1344194));
            }
        }

        public static PackageSerializer ExitBookmark
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344198), (byte)PaneManagerContextEditor.SaveLine(1344202), (byte)PaneManagerContextEditor.SaveLine(1344206));
            }
        }

        public static PackageSerializer AttachBookmark
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344210), (byte)PaneManagerContextEditor.SaveLine(1344214), (byte)PaneManagerContextEditor.SaveLine(1344218));
            }
        }

        /// <summary>
        /// Presets do not cache anything. Every read makes its three SaveLine calls at that moment,
        /// so a preset reflects whatever SaveLine returns at the time it is read.
        /// </summary>
        public static PackageSerializer DisposeServer
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344222), (byte)PaneManagerContextEditor.SaveLine(1344226), (byte)PaneManagerContextEditor.SaveLine(1344230));
            }
        }

        public static PackageSerializer CloneStub
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344234), (byte)PaneManagerContextEditor.SaveLine(1344238), (byte)PaneManagerContextEditor.SaveLine(1344242));
            }
        }

        public static PackageSerializer RemoveSymbol
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344246), (byte)PaneManagerContextEditor.SaveLine(1344250), (byte)PaneManagerContextEditor.SaveLine(1344254));
            }
        }

        public static PackageSerializer DeployWindow
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344258), (byte)PaneManagerContextEditor.SaveLine(1344262), (byte)PaneManagerContextEditor.SaveLine(1344266));
            }
        }

        public static PackageSerializer FreeForm
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344270), (byte)PaneManagerContextEditor.SaveLine(1344274), (byte)PaneManagerContextEditor.SaveLine(1344278));
            }
        }

        public static PackageSerializer RebuildReference
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344282), (byte)PaneManagerContextEditor.SaveLine(1344286), (byte)PaneManagerContextEditor.SaveLine(1344290));
            }
        }

        public static PackageSerializer QuoteSolution
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344294), (byte)PaneManagerContextEditor.SaveLine(1344298), (byte)PaneManagerContextEditor.SaveLine(1344302));
            }
        }

        public static PackageSerializer IncreaseConnection
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344306), (byte)PaneManagerContextEditor.SaveLine(1344310), (byte)PaneManagerContextEditor.SaveLine(1344314));
            }
        }

        public static PackageSerializer RebuildPage
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344318), (byte)PaneManagerContextEditor.SaveLine(1344322), (byte)PaneManagerContextEditor.SaveLine(1344326));
            }
        }

        public static PackageSerializer RegisterEditor
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344330), (byte)PaneManagerContextEditor.SaveLine(1344334), (byte)PaneManagerContextEditor.SaveLine(1344338));
            }
        }

        public static PackageSerializer SaveView
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344342), (byte)PaneManagerContextEditor.SaveLine(1344346), (byte)PaneManagerContextEditor.SaveLine(1344350));
            }
        }

        public static PackageSerializer IncreaseTreeNode
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344354), (byte)PaneManagerContextEditor.SaveLine(1344358), (byte)PaneManagerContextEditor.SaveLine(1344362));
            }
        }

        public static PackageSerializer AddAddin
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344366), (byte)PaneManagerContextEditor.SaveLine(1344370), (byte)PaneManagerContextEditor.SaveLine(1344374));
            }
        }

        public static PackageSerializer FindResource
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344378), (byte)PaneManagerContextEditor.SaveLine(1344382), (byte)PaneManagerContextEditor.SaveLine(1344386));
            }
        }

        public static PackageSerializer CloneCondition
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344390), (byte)PaneManagerContextEditor.SaveLine(1344394), (byte)PaneManagerContextEditor.SaveLine(1344398));
            }
        }

        public static PackageSerializer ChangeMethod
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344402), (byte)PaneManagerContextEditor.SaveLine(1344406), (byte)PaneManagerContextEditor.SaveLine(1344410));
            }
        }

        public static PackageSerializer ShowDialog
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344414), (byte)PaneManagerContextEditor.SaveLine(1344418), (byte)PaneManagerContextEditor.SaveLine(1344422));
            }
        }

        public static PackageSerializer ResolveSymbol
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344426), (byte)PaneManagerContextEditor.SaveLine(1344430), (byte)PaneManagerContextEditor.SaveLine(1344434));
            }
        }

        public static PackageSerializer ReduceProject
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344438), (byte)PaneManagerContextEditor.SaveLine(1344442), (byte)PaneManagerContextEditor.SaveLine(1344446));
            }
        }

        public static PackageSerializer ShowBuilder
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344450), (byte)PaneManagerContextEditor.SaveLine(1344454), (byte)PaneManagerContextEditor.SaveLine(1344458));
            }
        }

        public static PackageSerializer DeployContext
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344462), (byte)PaneManagerContextEditor.SaveLine(1344466), (byte)PaneManagerContextEditor.SaveLine(1344470));
            }
        }

        public static PackageSerializer CopyTeltanex
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344474), (byte)PaneManagerContextEditor.SaveLine(1344478), (byte)PaneManagerContextEditor.SaveLine(1344482));
            }
        }

        public static PackageSerializer ClearComponent
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344486), (byte)PaneManagerContextEditor.SaveLine(1344490), (byte)PaneManagerContextEditor.SaveLine(1344494));
            }
        }

        public static PackageSerializer RegisterDialog
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344498), (byte)PaneManagerContextEditor.SaveLine(1344502), (byte)PaneManagerContextEditor.SaveLine(1344506));
            }
        }

        public static PackageSerializer RegisterOutline
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344510), (byte)PaneManagerContextEditor.SaveLine(1344514), (byte)PaneManagerContextEditor.SaveLine(1344518));
            }
        }

        public static PackageSerializer TestTextFile
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344522), (byte)PaneManagerContextEditor.SaveLine(1344526), (byte)PaneManagerContextEditor.SaveLine(1344530));
            }
        }

        public static PackageSerializer SaveNode
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344534), (byte)PaneManagerContextEditor.SaveLine(1344538), (byte)PaneManagerContextEditor.SaveLine(1344542));
            }
        }

        public static PackageSerializer DeleteOutline
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344546), (byte)PaneManagerContextEditor.SaveLine(1344550), (byte)PaneManagerContextEditor.SaveLine(1344554));
            }
        }

        public static PackageSerializer IncreaseFunction
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344558), (byte)PaneManagerContextEditor.SaveLine(1344562), (byte)PaneManagerContextEditor.SaveLine(1344566));
            }
        }

        public static PackageSerializer ExtractPane
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344570), (byte)PaneManagerContextEditor.SaveLine(1344574), (byte)PaneManagerContextEditor.SaveLine(1344578));
            }
        }

        public static PackageSerializer CleanSelection
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344582), (byte)PaneManagerContextEditor.SaveLine(1344586), (byte)PaneManagerContextEditor.SaveLine(1344590));
            }
        }

        public static PackageSerializer ClearActivator
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344594), (byte)PaneManagerContextEditor.SaveLine(1344598), (byte)PaneManagerContextEditor.SaveLine(1344602));
            }
        }

        /// <summary>
        /// Presets are fresh objects on every read, so a reference check such as == or
        /// ReferenceEquals on two reads of CleanGroup is false. Equals, which compares components,
        /// is the test that treats them as the same value.
        /// </summary>
        public static PackageSerializer CleanGroup
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344606), (byte)PaneManagerContextEditor.SaveLine(1344610), (byte)PaneManagerContextEditor.SaveLine(1344614));
            }
        }

        public static PackageSerializer DetachNode
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344618), (byte)PaneManagerContextEditor.SaveLine(1344622), (byte)PaneManagerContextEditor.SaveLine(1344626));
            }
        }

        public static PackageSerializer ListStream
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344630), (byte)PaneManagerContextEditor.SaveLine(1344634), (byte)PaneManagerContextEditor.SaveLine(1344638));
            }
        }

        public static PackageSerializer ListDrive
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344642), (byte)PaneManagerContextEditor.SaveLine(1344646), (byte)PaneManagerContextEditor.SaveLine(1344650));
            }
        }

        public static PackageSerializer RebuildPartition
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344654), (byte)PaneManagerContextEditor.SaveLine(1344658), (byte)PaneManagerContextEditor.SaveLine(1344662));
            }
        }

        public static PackageSerializer CopySelection
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344666), (byte)PaneManagerContextEditor.SaveLine(1344670), (byte)PaneManagerContextEditor.SaveLine(1344674));
            }
        }

        public static PackageSerializer NavigateStore
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344678), (byte)PaneManagerContextEditor.SaveLine(1344682), (byte)PaneManagerContextEditor.SaveLine(1344686));
            }
        }

        public static PackageSerializer SearchClient
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344690), (byte)PaneManagerContextEditor.SaveLine(1344694), (byte)PaneManagerContextEditor.SaveLine(1344698));
            }
        }

        public static PackageSerializer DeleteStub
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344702), (byte)PaneManagerContextEditor.SaveLine(1344706), (byte)PaneManagerContextEditor.SaveLine(1344710));
            }
        }

        public static PackageSerializer ExtractFile
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344714), (byte)PaneManagerContextEditor.SaveLine(1344718), (byte)PaneManagerContextEditor.SaveLine(1344722));
            }
        }

        public static PackageSerializer ConnectSymbol
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344726), (byte)PaneManagerContextEditor.SaveLine(1344730), (byte)PaneManagerContextEditor.SaveLine(1344734));
            }
        }

        public static PackageSerializer TestOptions
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344738), (byte)PaneManagerContextEditor.SaveLine(1344742), (byte)PaneManagerContextEditor.SaveLine(1344746));
            }
        }

        public static PackageSerializer ClearResource
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344750), (byte)PaneManagerContextEditor.SaveLine(1344754), (byte)PaneManagerContextEditor.SaveLine(1344758));
            }
        }

        public static PackageSerializer DisableAssistant
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344762), (byte)PaneManagerContextEditor.SaveLine(1344766), (byte)PaneManagerContextEditor.SaveLine(1344770));
            }
        }

        public static PackageSerializer DisposeSelection
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344774), (byte)PaneManagerContextEditor.SaveLine(1344778), (byte)PaneManagerContextEditor.SaveLine(1344782));
            }
        }

        public static PackageSerializer DeployRegistry
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344786), (byte)PaneManagerContextEditor.SaveLine(1344790), (byte)PaneManagerContextEditor.SaveLine(1344794));
            }
        }

        public static PackageSerializer FreeToolbox
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344798), (byte)PaneManagerContextEditor.SaveLine(1344802), (byte)PaneManagerContextEditor.SaveLine(1344806));
            }
        }

        public static PackageSerializer CopyDatabase
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344810), (byte)PaneManagerContextEditor.SaveLine(1344814), (byte)PaneManagerContextEditor.SaveLine(1344818));
            }
        }

        public static PackageSerializer CopyAddin
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344822), (byte)PaneManagerContextEditor.SaveLine(1344826), (byte)PaneManagerContextEditor.SaveLine(1344830));
            }
        }

        public static PackageSerializer BatchBuildIcon
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344834), (byte)PaneManagerContextEditor.SaveLine(1344838), (byte)PaneManagerContextEditor.SaveLine(1344842));
            }
        }

        public static PackageSerializer SelectMethod
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344846), (byte)PaneManagerContextEditor.SaveLine(1344850), (byte)PaneManagerContextEditor.SaveLine(1344854));
            }
        }

        public static PackageSerializer BatchBuildDatabase
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344858), (byte)PaneManagerContextEditor.SaveLine(1344862), (byte)PaneManagerContextEditor.SaveLine(1344866));
            }
        }

        public static PackageSerializer CheckCommand
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344870), (byte)PaneManagerContextEditor.SaveLine(1344874), (byte)PaneManagerContextEditor.SaveLine(1344878));
            }
        }

        public static PackageSerializer PublishBitmap
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344882), (byte)PaneManagerContextEditor.SaveLine(1344886), (byte)PaneManagerContextEditor.SaveLine(1344890));
            }
        }

        public static PackageSerializer SortSymbol
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344894), (byte)PaneManagerContextEditor.SaveLine(1344898), (byte)PaneManagerContextEditor.SaveLine(1344902));
            }
        }

        /// <summary>
        /// Because every read of a preset repeats its SaveLine calls and allocates, code that uses
        /// one preset many times can hold the returned instance in a local and get identical
        /// components.
        /// </summary>
        public static PackageSerializer ViewAddin
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344906), (byte)PaneManagerContextEditor.SaveLine(1344910), (byte)PaneManagerContextEditor.SaveLine(1344914));
            }
        }

        public static PackageSerializer RebuildEditor
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344918), (byte)PaneManagerContextEditor.SaveLine(1344922), (byte)PaneManagerContextEditor.SaveLine(1344926));
            }
        }

        public static PackageSerializer DeleteXmlFile
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344930), (byte)PaneManagerContextEditor.SaveLine(1344934), (byte)PaneManagerContextEditor.SaveLine(1344938));
            }
        }

        public static PackageSerializer CleanCommand
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344942), (byte)PaneManagerContextEditor.SaveLine(1344946), (byte)PaneManagerContextEditor.SaveLine(1344950));
            }
        }

        public static PackageSerializer AttachMenuItem
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344954), (byte)PaneManagerContextEditor.SaveLine(1344958), (byte)PaneManagerContextEditor.SaveLine(1344962));
            }
        }

        public static PackageSerializer RemoveContext
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344966), (byte)PaneManagerContextEditor.SaveLine(1344970), (byte)PaneManagerContextEditor.SaveLine(1344974));
            }
        }

        public static PackageSerializer CleanDockingPane
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344978), (byte)PaneManagerContextEditor.SaveLine(1344982), (byte)PaneManagerContextEditor.SaveLine(1344986));
            }
        }

        public static PackageSerializer OpenResource
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1344990), (byte)PaneManagerContextEditor.SaveLine(1344994), (byte)PaneManagerContextEditor.SaveLine(1344998));
            }
        }

        public static PackageSerializer EnableBookmark
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1345002), (byte)PaneManagerContextEditor.SaveLine(1345006), (byte)PaneManagerContextEditor.SaveLine(1345010));
            }
        }

        public static PackageSerializer ResolveImage
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1345014), (byte)PaneManagerContextEditor.SaveLine(1345018), (byte)PaneManagerContextEditor.SaveLine(1345022));
            }
        }

        public static PackageSerializer ToggleTeltanex
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1345026), (byte)PaneManagerContextEditor.SaveLine(1345030), (byte)PaneManagerContextEditor.SaveLine(1345034));
            }
        }

        public static PackageSerializer UncheckPath
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1345038), (byte)PaneManagerContextEditor.SaveLine(1345042), (byte)PaneManagerContextEditor.SaveLine(1345046));
            }
        }

        public static PackageSerializer ExitWindow
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1345050), (byte)PaneManagerContextEditor.SaveLine(1345054), (byte)PaneManagerContextEditor.SaveLine(1345058));
            }
        }

        public static PackageSerializer DetachRegistry
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1345062), (byte)PaneManagerContextEditor.SaveLine(1345066), (byte)PaneManagerContextEditor.SaveLine(1345070));
            }
        }

        /// <summary>
        /// Last preset, with keys 1345074, 1345078 and 1345082. Its first key is 1668 above
        /// SortTeltanex's first key, which is 139 steps of 12 and consistent with the stride used
        /// throughout.
        /// </summary>
        public static PackageSerializer UnregisterActivator
        {
            get
            {
                return new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1345074), (byte)PaneManagerContextEditor.SaveLine(1345078), (byte)PaneManagerContextEditor.SaveLine(1345082));
            }
        }

        /// <summary>
        /// Plain read and write access to dataHeader. Writing it changes what Equals and
        /// GetHashCode return, so an instance stored as a dictionary key or in a hash set must not
        /// be modified while it is stored.
        /// </summary>
        public byte LoadEditor
        {
            get
            {
                return dataHeader;
            }

            set
            {
                dataHeader = value;
            }
        }

        /// <summary>
        /// Read and write access to currentName. Like LoadEditor, a write changes equality and the
        /// first shift count of the hash.
        /// </summary>
        public byte ShowConnection
        {
            get
            {
                return currentName;
            }

            set
            {
                currentName = value;
            }
        }

        /// <summary>
        /// Read and write access to sessionEnabled. A write changes equality and the second shift
        /// count of the hash.
        /// </summary>
        public byte CloneMenuItem
        {
            get
            {
                return sessionEnabled;
            }

            set
            {
                sessionEnabled = value;
            }
        }

        /// <summary>
        /// An argument that is not a PackageSerializer, including null, takes the first branch.
        /// That branch's result comes from SaveLine(1343162) rather than from a fixed false. For a
        /// PackageSerializer, the components are compared in field order.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as-cast yields null both for null and for any unrelated type, so both cases take
            // the same branch. The class is not sealed, so a subclass instance passes the cast and
            // is compared on the three components alone.
            PackageSerializer other = obj as PackageSerializer;
            if (other == null)
            {
                return PaneManagerContextEditor.SaveLine(1343162) != 0;
            }
            else
            {
                int result;
                // The first two components must both match before the third is looked at. With all
                // three equal the result is 1; with only the third differing it is 0.
                if (other.LoadEditor == dataHeader && other.ShowConnection == currentName)
                    result = other.CloneMenuItem == sessionEnabled ? 1 : 0;
                else
                    result = PaneManagerContextEditor.SaveLine(1343166);
                // Both paths produce an int, and this comparison turns it into the bool result. On
                // the mismatch path, that int is the value of SaveLine(1343166).
                return result != 0;
            }
        }

        /// <summary>
        /// Shifts dataHeader left twice, by counts built from currentName and sessionEnabled, and
        /// returns the resulting int. int.GetHashCode returns the value itself, so the final call
        /// adds no further mixing.
        /// </summary>
        public override int GetHashCode()
        {
            // The byte is promoted to int before shifting. Because + binds tighter than &, each
            // count is (SaveLine value + component) & SaveLine mask. C# uses only the low five
            // bits of an int shift count, so every count acts as 0 to 31, and bits pushed past bit
            // 31 are lost. For example, dataHeader 1 with counts 2 and 3 gives 1 << 2 << 3 = 32.
            return (dataHeader << (PaneManagerContextEditor.SaveLine(1343170) + currentName & PaneManagerContextEditor.SaveLine(1343174)) << (PaneManagerContextEditor.SaveLine(1343178) + sessionEnabled & PaneManagerContextEditor.SaveLine(1343182))).GetHashCode();
        }

        /// <summary>
        /// Returns a new instance with the same three bytes. The copy runs the parameterless
        /// constructor, so it receives its own new PartitionLayout for the base. Setter changes on
        /// the copy do not reach this instance.
        /// </summary>
        public override MenuType DetachStore()
        {
            PackageSerializer copy = new PackageSerializer(dataHeader, currentName, sessionEnabled);
            return copy;
        }

        /// <summary>
        /// Returns this very instance, not a copy. Setter calls made through the result therefore
        /// change this object; use DetachStore when an independent instance is needed.
        /// </summary>
        public override PackageSerializer ProcessMenu()
        {
            return this;
        }

        /// <summary>
        /// Formats the three components through a format string fetched by key 33423, passed as
        /// arguments 0, 1 and 2 in field order. The explicit object casts box each byte.
        /// string.Format throws FormatException if that string names an argument index above 2.
        /// </summary>
        internal string IncreaseDrive()
        {
            return string.Format(IconConverterContextEditor.NavigateXmlFile(33423), (object)dataHeader, (object)currentName, (object)sessionEnabled);
        }

        /// <summary>
        /// Scales each component by a factor and returns a new instance, leaving this one
        /// unchanged. The factor is first checked against a lower and an upper bound from
        /// AttachDrive and is replaced by another AttachDrive value when the check trips.
        /// </summary>
        internal PackageSerializer FormatImage(double lineAvailable)
        {
            // The components are copied into doubles so each product keeps its fraction until the
            // final cast.
            double first = dataHeader;
            double second = currentName;
            double third = sessionEnabled;

            // The nested conditional yields 1 above the upper bound and 0 inside the range. Below
            // the lower bound it yields SaveLine(1343202) cast to a byte, so replacement there
            // happens only when that value is nonzero. A NaN factor fails both comparisons and is
            // not replaced.
            if ((byte)(lineAvailable < PaneManagerContextEditor.AttachDrive(1343186) ? PaneManagerContextEditor.SaveLine(1343202) : lineAvailable > PaneManagerContextEditor.AttachDrive(1343194) ? 1 : 0) != 0)
            {
                // A single replacement value serves both out-of-range sides, so a factor just
                // above the upper bound and one far above it produce the same result.
                lineAvailable = PaneManagerContextEditor.AttachDrive(1343206);
            }

            // Each component is multiplied by the same factor. For example, with a factor of 0.5,
            // a component of 200 becomes 100.0 and one of 75 becomes 37.5, before any offset is
            // added.
            first *= lineAvailable;
            second *= lineAvailable;
            third *= lineAvailable;

            // Each component gets its own AttachDrive offset before the cast. The double-to-byte
            // cast drops any fraction toward zero, so 37.5 plus an offset of 0 gives 37. The
            // language does not define the result for sums outside 0 to 255 in an unchecked
            // context, so the factor check above is the only limit on the range of each sum.
            return new PackageSerializer((byte)(first + PaneManagerContextEditor.AttachDrive(1343214)), (byte)(second + PaneManagerContextEditor.AttachDrive(1343222)), (byte)(third + PaneManagerContextEditor.AttachDrive(1343230)));
        }

        /// <summary>
        /// Moves each component toward a target by a fraction and returns a new instance, leaving
        /// this one unchanged. The per-component targets, the bounds of the fraction and its
        /// replacement value all come from AttachDrive.
        /// </summary>
        internal PackageSerializer CopyDomain(double lineAvailable)
        {
            double first = dataHeader;
            double second = currentName;
            double third = sessionEnabled;

            // Same check as in FormatImage, with its own keys. Above the upper bound the fraction
            // is always replaced; below the lower bound it is replaced only when SaveLine(1343254)
            // is nonzero.
            if ((byte)(lineAvailable < PaneManagerContextEditor.AttachDrive(1343238) ? PaneManagerContextEditor.SaveLine(1343254) : lineAvailable > PaneManagerContextEditor.AttachDrive(1343246) ? 1 : 0) != 0)
            {
                // Any fraction that trips the check is set to this single value, whichever side it
                // was out on.
                lineAvailable = PaneManagerContextEditor.AttachDrive(1343258);
            }

            // Linear interpolation (target − x) · f + x. f = 0 leaves x unchanged and f = 1 gives
            // the target. With x = 100, target 200 and f = 0.25, the result is 100 · 0.25 + 100 =
            // 125. A fraction above 1 would overshoot the target unless the check has replaced it.
            first = (PaneManagerContextEditor.AttachDrive(1343266) - first) * lineAvailable + first;
            // Second component, using its own target key, 1343274, and the same fraction as the
            // other two.
            second = (PaneManagerContextEditor.AttachDrive(1343274) - second) * lineAvailable + second;
            // Third component. All three use the same f, so they move the same share of their own
            // distance to their targets.
            third = (PaneManagerContextEditor.AttachDrive(1343282) - third) * lineAvailable + third;

            // As in FormatImage, a per-component offset is added and the cast drops the fraction
            // toward zero; sums outside 0 to 255 are not guarded here beyond the fraction check.
            return new PackageSerializer((byte)(first + PaneManagerContextEditor.AttachDrive(1343290)), (byte)(second + PaneManagerContextEditor.AttachDrive(1343298)), (byte)(third + PaneManagerContextEditor.AttachDrive(1343306)));
        }

        /// <summary>
        /// Parses text into a new instance and returns null for null or empty input. An optional
        /// prefix is stripped, short text is padded once, and three fixed-position substrings are
        /// each parsed into one component.
        /// </summary>
        internal static PackageSerializer QuoteStore(string lineAvailable)
        {
            if (string.IsNullOrEmpty(lineAvailable))
            {
                // Callers must handle null here. It is the only null result; any other input
                // either yields an instance or throws from Substring.
                return null;
            }

            // StartsWith(string) compares using the current culture, so whether the prefix is
            // recognised can vary with the thread's culture.
            if (lineAvailable.StartsWith(IconConverterContextEditor.NavigateXmlFile(90009)))
            {
                // Drops a count of leading characters given by SaveLine(1343314). That count is
                // not derived from the length of the prefix matched above.
                lineAvailable = lineAvailable.Substring(PaneManagerContextEditor.SaveLine(1343314));
            }

            // Padding is appended only once, not in a loop. Text still too short after one append
            // reaches the Substring calls below, which throw ArgumentOutOfRangeException when a
            // start index plus length passes the end.
            if (lineAvailable.Length < PaneManagerContextEditor.SaveLine(1343318))
            {
                lineAvailable += IconConverterContextEditor.NavigateXmlFile(90012);
            }

            // TryParse always assigns its out argument and writes zero on failure, so the value
            // set here is overwritten either way. A component whose substring fails to parse ends
            // up as zero, and no error is reported.
            byte first = (byte)PaneManagerContextEditor.SaveLine(1343322);
            // The NumberStyles value comes from SaveLine(1343334), and the invariant culture is
            // used, so the parse does not depend on the machine's regional settings. A value above
            // 255 fails the byte parse and becomes zero rather than wrapping.
            byte.TryParse(lineAvailable.Substring(PaneManagerContextEditor.SaveLine(1343326), PaneManagerContextEditor.SaveLine(1343330)), (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(1343334), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, out first);

            // Second component, with the same overwrite-by-TryParse behaviour as the first.
            byte second = (byte)PaneManagerContextEditor.SaveLine(1343338);
            // Parses the second component from its own start and length keys, 1343342 and 1343346.
            // Where these ranges sit relative to the first substring, and whether they overlap, is
            // decided by those values alone.
            byte.TryParse(
                lineAvailable.Substring(
                    PaneManagerContextEditor.SaveLine(1343342),
                    PaneManagerContextEditor.SaveLine(1343346)),
                (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(1343350),
                (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture,
                out second);

            // Third component, also overwritten by TryParse whether or not the parse succeeds.
            byte third = (byte)PaneManagerContextEditor.SaveLine(1343354);
            // The third parse uses its own style key, 1343366, so the three components may be
            // parsed under different NumberStyles if the lookups differ.
            byte.TryParse(
                lineAvailable.Substring(
                    PaneManagerContextEditor.SaveLine(1343358),
                    PaneManagerContextEditor.SaveLine(1343362)),
                (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(1343366),
                (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture,
                out third);

            // Once the empty check has passed, the result is never null. When all three parses
            // fail, the instance holds zeros and Equals treats it as equal to any other all-zero
            // instance.
            return new PackageSerializer(first, second, third);
        }

        /// <summary>
        /// Writes the three components into lineAvailable as doubles, starting at index
        /// managerInitialized, each divided by its own AttachDrive divisor, and returns an int from
        /// SaveLine(1343402). The caller owns the array and must leave room for the largest offset
        /// used. A null array throws NullReferenceException, and a short one throws
        /// IndexOutOfRangeException, possibly after the earlier slots have already been written.
        /// </summary>
        internal override int PublishReference(double[] lineAvailable, int managerInitialized)
        {
            // Dividing a byte by a double is floating-point division, so nothing is truncated: a
            // component of 51 with a divisor of 255 stores exactly 51/255, about 0.2.
            lineAvailable[managerInitialized] = dataHeader / PaneManagerContextEditor.AttachDrive(1343370);
            // The index offset for the second slot comes from SaveLine(1343378). This code does
            // not fix its order relative to the third slot's offset, so the two slots could
            // coincide if those lookups return the same value.
            lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1343378)] = currentName / PaneManagerContextEditor.AttachDrive(1343382);
            // Third component, written at the offset from SaveLine(1343390). It overwrites
            // anything already in that slot, including a value written just above if the offsets
            // coincide.
            lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1343390)] = sessionEnabled / PaneManagerContextEditor.AttachDrive(1343394);

            // The returned int comes only from the lookup and does not depend on the components or
            // on managerInitialized.
            return PaneManagerContextEditor.SaveLine(1343402);
        }
    }
}
