/*
 * Encodes bytes from AllocateBookmark, picks a layout record from a static table, builds a byte
 * stream from them and draws that stream as a grid of filled cells. NavigateActivity drives the
 * whole path. AllocateConfig picks an encoder through Rebuild and ProcessBookmark and encodes the
 * data, and ClearPlugin chooses a ResourceLoader record. BuildDockingPane pads the data and
 * appends check bytes from MethodInfo.NavigateXmlFile, and a FileSite supplies the bit position of
 * every grid cell. GenerateBuilder and ReduceOptions repeat the same encoding and record choice to
 * report a size. The lineHeader and lastNames fields let a caller pin the record and the encoder;
 * otherwise both are chosen from the data.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The members it reads but does not declare, such as reasonToken, managerSet, nextVersion, the
    /// margin values, syncObject, cancelSet and activeWindow, come from AssemblyDictionary.
    /// </summary>
    public class ReferenceScope : AssemblyDictionary
    {
        #region 常量定义

        private const int propStoreEnabled = 301;

        #endregion

        #region 静态字段

        /// <summary>
        /// Shared by all instances and filled once by the static constructor. ClearPlugin either
        /// indexes it directly or scans it from the start, so the order of its entries decides
        /// which record a scan returns.
        /// </summary>
        static ResourceLoader[] sessionDisposed;

        #endregion

        #region 变量定义

        /// <summary>
        /// Cast to int, it is compared against a SaveLine value in ClearPlugin and, on the pinned
        /// branch, used as an index into sessionDisposed.
        /// </summary>
        private Pane lineHeader;
        /// <summary>
        /// When this compares greater than ProcessTree.FilterIndex, Rebuild returns it without
        /// inspecting the data.
        /// </summary>
        private ProcessTree lastNames;

        #endregion

        #region 构造函数

        public ReferenceScope()
        {
            this.lineHeader = (Pane)PaneManagerContextEditor.SaveLine(1262493);
            this.lastNames = (ProcessTree)PaneManagerContextEditor.SaveLine(1262497);
            // The chained assignment gives all four ChangePath members one AttachDrive value.
            // Because they are static, building any instance resets what an earlier instance left
            // there.
            ChangePath.ReplaceComponent = ChangePath.AttachDrive = ChangePath.ToggleDatabase = ChangePath.EditConfig = PaneManagerContextEditor.AttachDrive(1262501);
        }

        /// <summary>
        /// Runs once, before the first use of the class. Both the array length and every slot index
        /// come from SaveLine, so the slot order comes from those values and not from the textual
        /// order of the assignments below.
        /// </summary>
        static ReferenceScope()
        {
            sessionDisposed = new ResourceLoader[PaneManagerContextEditor.SaveLine(1262509)];

            // Each record takes eight values. Which ResourceLoader member each one fills, such as
            // ReplaceTextFile, DetachStore or HidePartition, is decided by the ResourceLoader
            // constructor.
            sessionDisposed[PaneManagerContextEditor.SaveLine(1262513)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262517), PaneManagerContextEditor.SaveLine(1262521), PaneManagerContextEditor.SaveLine(1262525), PaneManagerContextEditor.SaveLine(1262529), PaneManagerContextEditor.SaveLine(1262533), PaneManagerContextEditor.SaveLine(1262537), PaneManagerContextEditor.SaveLine(1262541), PaneManagerContextEditor.SaveLine(1262545));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262549)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262553), PaneManagerContextEditor.SaveLine(1262557), PaneManagerContextEditor.SaveLine(1262561), PaneManagerContextEditor.SaveLine(1262565), PaneManagerContextEditor.SaveLine(1262569), PaneManagerContextEditor.SaveLine(1262573), PaneManagerContextEditor.SaveLine(1262577), PaneManagerContextEditor.SaveLine(1262581));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262585)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262589), PaneManagerContextEditor.SaveLine(1262593), PaneManagerContextEditor.SaveLine(1262597), PaneManagerContextEditor.SaveLine(1262601), PaneManagerContextEditor.SaveLine(1262605), PaneManagerContextEditor.SaveLine(1262609), PaneManagerContextEditor.SaveLine(1262613), PaneManagerContextEditor.SaveLine(1262617));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262621)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262625), PaneManagerContextEditor.SaveLine(1262629), PaneManagerContextEditor.SaveLine(1262633), PaneManagerContextEditor.SaveLine(1262637), PaneManagerContextEditor.SaveLine(1262641), PaneManagerContextEditor.SaveLine(1262645), PaneManagerContextEditor.SaveLine(1262649), PaneManagerContextEditor.SaveLine(1262653));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262657)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262661), PaneManagerContextEditor.SaveLine(1262665), PaneManagerContextEditor.SaveLine(1262669), PaneManagerContextEditor.SaveLine(1262673), PaneManagerContextEditor.SaveLine(1262677), PaneManagerContextEditor.SaveLine(1262681), PaneManagerContextEditor.SaveLine(1262685), PaneManagerContextEditor.SaveLine(1262689));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262693)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262697), PaneManagerContextEditor.SaveLine(1262701), PaneManagerContextEditor.SaveLine(1262705), PaneManagerContextEditor.SaveLine(1262709), PaneManagerContextEditor.SaveLine(1262713), PaneManagerContextEditor.SaveLine(1262717), PaneManagerContextEditor.SaveLine(1262721), PaneManagerContextEditor.SaveLine(1262725));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262729)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262733), PaneManagerContextEditor.SaveLine(1262737), PaneManagerContextEditor.SaveLine(1262741), PaneManagerContextEditor.SaveLine(1262745), PaneManagerContextEditor.SaveLine(1262749), PaneManagerContextEditor.SaveLine(1262753), PaneManagerContextEditor.SaveLine(1262757), PaneManagerContextEditor.SaveLine(1262761));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262765)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262769), PaneManagerContextEditor.SaveLine(1262773), PaneManagerContextEditor.SaveLine(1262777), PaneManagerContextEditor.SaveLine(1262781), PaneManagerContextEditor.SaveLine(1262785), PaneManagerContextEditor.SaveLine(1262789), PaneManagerContextEditor.SaveLine(1262793), PaneManagerContextEditor.SaveLine(1262797));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262801)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262805), PaneManagerContextEditor.SaveLine(1262809), PaneManagerContextEditor.SaveLine(1262813), PaneManagerContextEditor.SaveLine(1262817), PaneManagerContextEditor.SaveLine(1262821), PaneManagerContextEditor.SaveLine(1262825), PaneManagerContextEditor.SaveLine(1262829), PaneManagerContextEditor.SaveLine(1262833));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262837)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262841), PaneManagerContextEditor.SaveLine(1262845), PaneManagerContextEditor.SaveLine(1262849), PaneManagerContextEditor.SaveLine(1262853), PaneManagerContextEditor.SaveLine(1262857), PaneManagerContextEditor.SaveLine(1262861), PaneManagerContextEditor.SaveLine(1262865), PaneManagerContextEditor.SaveLine(1262869));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262873)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262877), PaneManagerContextEditor.SaveLine(1262881), PaneManagerContextEditor.SaveLine(1262885), PaneManagerContextEditor.SaveLine(1262889), PaneManagerContextEditor.SaveLine(1262893), PaneManagerContextEditor.SaveLine(1262897), PaneManagerContextEditor.SaveLine(1262901), PaneManagerContextEditor.SaveLine(1262905));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262909)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262913), PaneManagerContextEditor.SaveLine(1262917), PaneManagerContextEditor.SaveLine(1262921), PaneManagerContextEditor.SaveLine(1262925), PaneManagerContextEditor.SaveLine(1262929), PaneManagerContextEditor.SaveLine(1262933), PaneManagerContextEditor.SaveLine(1262937), PaneManagerContextEditor.SaveLine(1262941));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262945)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262949), PaneManagerContextEditor.SaveLine(1262953), PaneManagerContextEditor.SaveLine(1262957), PaneManagerContextEditor.SaveLine(1262961), PaneManagerContextEditor.SaveLine(1262965), PaneManagerContextEditor.SaveLine(1262969), PaneManagerContextEditor.SaveLine(1262973), PaneManagerContextEditor.SaveLine(1262977));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1262981)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1262985), PaneManagerContextEditor.SaveLine(1262989), PaneManagerContextEditor.SaveLine(1262993), PaneManagerContextEditor.SaveLine(1262997), PaneManagerContextEditor.SaveLine(1263001), PaneManagerContextEditor.SaveLine(1263005), PaneManagerContextEditor.SaveLine(1263009), PaneManagerContextEditor.SaveLine(1263013));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263017)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263021), PaneManagerContextEditor.SaveLine(1263025), PaneManagerContextEditor.SaveLine(1263029), PaneManagerContextEditor.SaveLine(1263033), PaneManagerContextEditor.SaveLine(1263037), PaneManagerContextEditor.SaveLine(1263041), PaneManagerContextEditor.SaveLine(1263045), PaneManagerContextEditor.SaveLine(1263049));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263053)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263057), PaneManagerContextEditor.SaveLine(1263061), PaneManagerContextEditor.SaveLine(1263065), PaneManagerContextEditor.SaveLine(1263069), PaneManagerContextEditor.SaveLine(1263073), PaneManagerContextEditor.SaveLine(1263077), PaneManagerContextEditor.SaveLine(1263081), PaneManagerContextEditor.SaveLine(1263085));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263089)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263093), PaneManagerContextEditor.SaveLine(1263097), PaneManagerContextEditor.SaveLine(1263101), PaneManagerContextEditor.SaveLine(1263105), PaneManagerContextEditor.SaveLine(1263109), PaneManagerContextEditor.SaveLine(1263113), PaneManagerContextEditor.SaveLine(1263117), PaneManagerContextEditor.SaveLine(1263121));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263125)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263129), PaneManagerContextEditor.SaveLine(1263133), PaneManagerContextEditor.SaveLine(1263137), PaneManagerContextEditor.SaveLine(1263141), PaneManagerContextEditor.SaveLine(1263145), PaneManagerContextEditor.SaveLine(1263149), PaneManagerContextEditor.SaveLine(1263153), PaneManagerContextEditor.SaveLine(1263157));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263161)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263165), PaneManagerContextEditor.SaveLine(1263169), PaneManagerContextEditor.SaveLine(1263173), PaneManagerContextEditor.SaveLine(1263177), PaneManagerContextEditor.SaveLine(1263181), PaneManagerContextEditor.SaveLine(1263185), PaneManagerContextEditor.SaveLine(1263189), PaneManagerContextEditor.SaveLine(1263193));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263197)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263201), PaneManagerContextEditor.SaveLine(1263205), PaneManagerContextEditor.SaveLine(1263209), PaneManagerContextEditor.SaveLine(1263213), PaneManagerContextEditor.SaveLine(1263217), PaneManagerContextEditor.SaveLine(1263221), PaneManagerContextEditor.SaveLine(1263225), PaneManagerContextEditor.SaveLine(1263229));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263233)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263237), PaneManagerContextEditor.SaveLine(1263241), PaneManagerContextEditor.SaveLine(1263245), PaneManagerContextEditor.SaveLine(1263249), PaneManagerContextEditor.SaveLine(1263253), PaneManagerContextEditor.SaveLine(1263257), PaneManagerContextEditor.SaveLine(1263261), PaneManagerContextEditor.SaveLine(1263265));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263269)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263273), PaneManagerContextEditor.SaveLine(1263277), PaneManagerContextEditor.SaveLine(1263281), PaneManagerContextEditor.SaveLine(1263285), PaneManagerContextEditor.SaveLine(1263289), PaneManagerContextEditor.SaveLine(1263293), PaneManagerContextEditor.SaveLine(1263297), PaneManagerContextEditor.SaveLine(1263301));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263305)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263309), PaneManagerContextEditor.SaveLine(1263313), PaneManagerContextEditor.SaveLine(1263317), PaneManagerContextEditor.SaveLine(1263321), PaneManagerContextEditor.SaveLine(1263325), PaneManagerContextEditor.SaveLine(1263329), PaneManagerContextEditor.SaveLine(1263333), PaneManagerContextEditor.SaveLine(1263337));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263341)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263345), PaneManagerContextEditor.SaveLine(1263349), PaneManagerContextEditor.SaveLine(1263353), PaneManagerContextEditor.SaveLine(1263357), PaneManagerContextEditor.SaveLine(1263361), PaneManagerContextEditor.SaveLine(1263365), PaneManagerContextEditor.SaveLine(1263369), PaneManagerContextEditor.SaveLine(1263373));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263377)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263381), PaneManagerContextEditor.SaveLine(1263385), PaneManagerContextEditor.SaveLine(1263389), PaneManagerContextEditor.SaveLine(1263393), PaneManagerContextEditor.SaveLine(1263397), PaneManagerContextEditor.SaveLine(1263401), PaneManagerContextEditor.SaveLine(1263405), PaneManagerContextEditor.SaveLine(1263409));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263413)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263417), PaneManagerContextEditor.SaveLine(1263421), PaneManagerContextEditor.SaveLine(1263425), PaneManagerContextEditor.SaveLine(1263429), PaneManagerContextEditor.SaveLine(1263433), PaneManagerContextEditor.SaveLine(1263437), PaneManagerContextEditor.SaveLine(1263441), PaneManagerContextEditor.SaveLine(1263445));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263449)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263453), PaneManagerContextEditor.SaveLine(1263457), PaneManagerContextEditor.SaveLine(1263461), PaneManagerContextEditor.SaveLine(1263465), PaneManagerContextEditor.SaveLine(1263469), PaneManagerContextEditor.SaveLine(1263473), PaneManagerContextEditor.SaveLine(1263477), PaneManagerContextEditor.SaveLine(1263481));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263485)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263489), PaneManagerContextEditor.SaveLine(1263493), PaneManagerContextEditor.SaveLine(1263497), PaneManagerContextEditor.SaveLine(1263501), PaneManagerContextEditor.SaveLine(1263505), PaneManagerContextEditor.SaveLine(1263509), PaneManagerContextEditor.SaveLine(1263513), PaneManagerContextEditor.SaveLine(1263517));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263521)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263525), PaneManagerContextEditor.SaveLine(1263529), PaneManagerContextEditor.SaveLine(1263533), PaneManagerContextEditor.SaveLine(1263537), PaneManagerContextEditor.SaveLine(1263541), PaneManagerContextEditor.SaveLine(1263545), PaneManagerContextEditor.SaveLine(1263549), PaneManagerContextEditor.SaveLine(1263553));

            sessionDisposed[PaneManagerContextEditor.SaveLine(1263557)] = new ResourceLoader(PaneManagerContextEditor.SaveLine(1263561), PaneManagerContextEditor.SaveLine(1263565), PaneManagerContextEditor.SaveLine(1263569), PaneManagerContextEditor.SaveLine(1263573), PaneManagerContextEditor.SaveLine(1263577), PaneManagerContextEditor.SaveLine(1263581), PaneManagerContextEditor.SaveLine(1263585), PaneManagerContextEditor.SaveLine(1263589));
        }

        #endregion

        #region 属性定义

        /// <summary>
        /// Setting this pins ClearPlugin to one slot of sessionDisposed, unless the value equals
        /// the one ClearPlugin treats as unpinned. A pinned value outside the array bounds makes
        /// the lookup throw IndexOutOfRangeException.
        /// </summary>
        public Pane ReplaceStore { get { return lineHeader; } set { lineHeader = value; } }

        /// <summary>
        /// A value above ProcessTree.FilterIndex bypasses the byte scan in Rebuild and fixes the
        /// encoder that ProcessBookmark returns.
        /// </summary>
        public ProcessTree NavigateConfig { get { return lastNames; } set { lastNames = value; } }

        #endregion

        #region 变量函数

        /// <summary>
        /// Encodes the data again and selects a record, so each call costs as much as a full
        /// encode. If no record is found, the AttachDrive default is returned unchanged.
        /// </summary>
        protected override double GenerateBuilder()
        {
            double result = PaneManagerContextEditor.AttachDrive(1262085);

            byte[] B = AllocateConfig();
            ResourceLoader nullparameter2 = ClearPlugin(B);

            if (nullparameter2 != null)
            {
                // The result is (DisposeMethod + CopyRegistry + AttachReference) * reasonToken.
                // For example, DisposeMethod 10, margins 2 and 2 and reasonToken 3 give 30 + 12 =
                // 42.
                result = nullparameter2.DisposeMethod * reasonToken + (this.CopyRegistry + this.AttachReference) * reasonToken;
            }

            return result;
        }

        /// <summary>
        /// Mirrors GenerateBuilder on the other axis, using RemoveProcess and the CopyMenu and
        /// IncreaseCommand margins in place of DisposeMethod and the horizontal margins.
        /// </summary>
        protected override double ReduceOptions()
        {
            double result = PaneManagerContextEditor.AttachDrive(1262093);

            byte[] B = AllocateConfig();
            ResourceLoader nullparameter2 = ClearPlugin(B);

            if (nullparameter2 != null)
            {
                // The result is (RemoveProcess + CopyMenu + IncreaseCommand) * reasonToken. For
                // example, 12, 1 and 1 with reasonToken 2 give 24 + 4 = 28.
                result = nullparameter2.RemoveProcess * reasonToken + (this.CopyMenu + this.IncreaseCommand) * reasonToken;
            }

            return result;
        }

        #endregion

        #region 函数定义

        /// <summary>
        /// Derives a byte from a position. M2 is a multiply, add and modulo of managerInitialized
        /// with SaveLine values, and lineAvailable is added to it. ViewSelection passes the
        /// absolute array index as managerInitialized, so each pad byte depends on where it sits.
        /// </summary>
        public byte UnregisterActivity(int lineAvailable, int managerInitialized)
        {
            // All arithmetic is int. managerInitialized comes from a non-negative loop index, so
            // the % result is never negative here.
            int M2 = PaneManagerContextEditor.SaveLine(1262101) * (managerInitialized + PaneManagerContextEditor.SaveLine(1262105)) % PaneManagerContextEditor.SaveLine(1262109) + PaneManagerContextEditor.SaveLine(1262113);
            int M = lineAvailable + M2;

            // The comparison is first turned into 1 or 0 and then tested against a SaveLine value,
            // so which branch keeps M unchanged depends on that value.
            if ((M > PaneManagerContextEditor.SaveLine(1262117) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1262121))
            {
                return (byte)M;
            }
            else
            {
                // The byte cast keeps only the low eight bits. For example, a difference of 300
                // becomes 44 and a negative difference wraps around.
                return (byte)(M - PaneManagerContextEditor.SaveLine(1262125));
            }
        }

        /// <summary>
        /// Chooses which ProcessTree mode the encoder uses. If lastNames is not above FilterIndex,
        /// the source bytes are scanned, stepping by a SaveLine value. Two flags and a counter
        /// start from SaveLine values and are then updated by per-byte range tests.
        /// </summary>
        private ProcessTree Rebuild()
        {
            ProcessTree orderIndex = ProcessTree.FilterIndex;

            if (this.lastNames > ProcessTree.FilterIndex)
            {
                orderIndex = this.lastNames;
            }
            else
            {
                bool nonlinear = PaneManagerContextEditor.SaveLine(1262137) != 0;
                bool alpha = PaneManagerContextEditor.SaveLine(1262141) != 0;
                int bands = PaneManagerContextEditor.SaveLine(1262145);

                // AllocateBookmark is read here and read again in AllocateConfig, so the mode is
                // chosen from the same bytes that are then encoded.
                byte[] B = AllocateBookmark();

                for (int i = PaneManagerContextEditor.SaveLine(1262149); i < B.Length; i += PaneManagerContextEditor.SaveLine(1262185))
                {
                    // The nested conditional tests both bounds. Below the lower bound it yields a
                    // SaveLine value, and otherwise it yields 1 only if the byte is above the
                    // upper bound.
                    if ((B[i] < PaneManagerContextEditor.SaveLine(1262153) ? PaneManagerContextEditor.SaveLine(1262161) : B[i] > PaneManagerContextEditor.SaveLine(1262157) ? 1 : 0) != 0)
                    {
                        nonlinear = PaneManagerContextEditor.SaveLine(1262165) != 0;
                    }
                    else
                    {
                        if (B[i] > PaneManagerContextEditor.SaveLine(1262169))
                        {
                            bands += PaneManagerContextEditor.SaveLine(1262173);

                            // Once the counter passes its limit, the loop stops. Bytes after that
                            // point are never examined, so they cannot change the nonlinear flag.
                            if (bands > PaneManagerContextEditor.SaveLine(1262177))
                            {
                                alpha = PaneManagerContextEditor.SaveLine(1262181) != 0;
                                break;
                            }
                        }
                    }
                }

                // The nonlinear flag is checked first, so it takes priority over alpha. If neither
                // is set, CorrectColumn100 is chosen.
                if (nonlinear == true)
                {
                    orderIndex = ProcessTree.CorrectColumn110;
                }
                else
                {
                    if (alpha == true)
                    {
                        orderIndex = ProcessTree.CorrectColumn101;
                    }
                    else
                    {
                        orderIndex = ProcessTree.CorrectColumn100;
                    }
                }
            }

            return orderIndex;
        }

        /// <summary>
        /// Maps a mode to an encoder: CorrectColumn101 gives OutlineCollection and CorrectColumn110
        /// gives ControlOptions. Every other value, including CorrectColumn100 and FilterIndex,
        /// falls to ComponentSettings, so the result is never null.
        /// </summary>
        private XmlFileResolver ProcessBookmark(ProcessTree lineAvailable)
        {
            XmlFileResolver results = null;
            ProcessTree D = lineAvailable;
            switch (D)
            {
                case ProcessTree.CorrectColumn101:
                    results = new OutlineCollection();
                    break;
                case ProcessTree.CorrectColumn110:
                    results = new ControlOptions();
                    break;
                default:
                    results = new ComponentSettings();
                    break;
            }
            return results;
        }

        /// <summary>
        /// Runs the full encode path: choose the mode, build the matching encoder, then let its
        /// OrderPartition turn the AllocateBookmark bytes into the encoded array. Every caller
        /// repeats this work.
        /// </summary>
        private byte[] AllocateConfig()
        {
            ProcessTree orderIndex = Rebuild();
            XmlFileResolver filterIndex = ProcessBookmark(orderIndex);
            byte[] payloadRange = filterIndex.OrderPartition(AllocateBookmark());

            return payloadRange;
        }

        /// <summary>
        /// Returns the record used for layout. When lineHeader pins a slot, that record is used
        /// only if the data passes its ReplaceTextFile length check; otherwise the table is
        /// scanned. A null result makes GenerateBuilder and ReduceOptions fall back to their
        /// defaults and makes NavigateActivity throw.
        /// </summary>
        private ResourceLoader ClearPlugin(byte[] lineAvailable)
        {
            ResourceLoader moduleManager = null;

            if (((int)this.lineHeader == PaneManagerContextEditor.SaveLine(1262209) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1262213))
            {
                moduleManager = sessionDisposed[(int)this.lineHeader];

                // A pinned record that fails the length check yields null; no other record is
                // tried in its place.
                if (lineAvailable.Length > moduleManager.ReplaceTextFile)
                {
                    moduleManager = null;
                }
            }
            else
            {
                // The scan walks the table in index order and stops at the first record that
                // passes the length test, so reordering the table changes the choice.
                for (int i = PaneManagerContextEditor.SaveLine(1262217); i < sessionDisposed.Length; i += PaneManagerContextEditor.SaveLine(1262225))
                {
                    if ((lineAvailable.Length > sessionDisposed[i].ReplaceTextFile ? 1 : 0) == PaneManagerContextEditor.SaveLine(1262221))
                    {
                        moduleManager = sessionDisposed[i];
                        break;
                    }
                }
            }

            return moduleManager;
        }

        /// <summary>
        /// Pads the data up to the record's ReplaceTextFile length. Input that is already at least
        /// that long is returned as the same array object, not as a copy.
        /// </summary>
        private byte[] ViewSelection(byte[] lineAvailable, ResourceLoader managerInitialized)
        {
            byte[] byteLength = lineAvailable;

            if (lineAvailable.Length < managerInitialized.ReplaceTextFile)
            {
                byteLength = new byte[managerInitialized.ReplaceTextFile];
                // The source and target offsets are SaveLine values, while the count is the full
                // input length.
                Array.Copy(lineAvailable, PaneManagerContextEditor.SaveLine(1262229), byteLength, PaneManagerContextEditor.SaveLine(1262233), lineAvailable.Length);

                for (int i = lineAvailable.Length; i < byteLength.Length; i += PaneManagerContextEditor.SaveLine(1262245))
                {
                    // Only the first pad position gets the fixed SaveLine byte. Every later
                    // position takes its value from UnregisterActivity with its own index.
                    if (i == lineAvailable.Length)
                    {
                        byteLength[i] = (byte)PaneManagerContextEditor.SaveLine(1262237);
                    }
                    else
                    {
                        byteLength[i] = UnregisterActivity(PaneManagerContextEditor.SaveLine(1262241), i);
                    }
                }
            }

            return byteLength;
        }

        /// <summary>
        /// Builds the final stream: padded data followed by check bytes. One branch handles a
        /// single block when DetachStore matches a SaveLine value; the other splits the data across
        /// DetachStore blocks and interleaves the results.
        /// </summary>
        private byte[] BuildDockingPane(byte[] lineAvailable, ResourceLoader managerInitialized)
        {
            byte[] results = null;

            byte[] B = ViewSelection(lineAvailable, managerInitialized);

            if (managerInitialized.DetachStore == PaneManagerContextEditor.SaveLine(1262249))
            {
                // This is the four-argument NavigateXmlFile overload, which takes the whole padded
                // array and HidePartition. The blocked branch uses a five-argument form instead.
                byte[] x1 = MethodInfo.NavigateXmlFile(B, managerInitialized.HidePartition, PaneManagerContextEditor.SaveLine(1262253), PaneManagerContextEditor.SaveLine(1262257));

                // The array size drops a SaveLine count from x1's length, and the second copy
                // drops another. The two values must agree for the copied bytes to fit exactly
                // inside results.
                results = new byte[B.Length + x1.Length - PaneManagerContextEditor.SaveLine(1262261)];
                Array.Copy(B, PaneManagerContextEditor.SaveLine(1262265), results, PaneManagerContextEditor.SaveLine(1262269), B.Length);
                Array.Copy(x1, PaneManagerContextEditor.SaveLine(1262273), results, B.Length, x1.Length - PaneManagerContextEditor.SaveLine(1262277));
            }
            else
            {
                // X2 is true when RemoveProcess differs from a SaveLine value and the fallback
                // SaveLine value is non-zero, or else when DisposeMethod matches its test value.
                // It decides which blocks get a shorter length below.
                bool X2 = (managerInitialized.RemoveProcess != PaneManagerContextEditor.SaveLine(1262281) ? PaneManagerContextEditor.SaveLine(1262289) : managerInitialized.DisposeMethod == PaneManagerContextEditor.SaveLine(1262285) ? 1 : 0) != 0;

                // There is one jagged row per block: Y holds the block's data and Y2 holds the
                // check bytes computed for it.
                byte[][] Y = new byte[managerInitialized.DetachStore][];
                byte[][] Y2 = new byte[managerInitialized.DetachStore][];

                // Every block gets PublishReference bytes of storage. X3 is the check-byte count
                // per block; because of integer division, 28 check bytes over 2 blocks gives 14
                // each.
                int lengthByte = managerInitialized.PublishReference;
                int X3 = managerInitialized.HidePartition / managerInitialized.DetachStore;

                for (int i = PaneManagerContextEditor.SaveLine(1262293); i < managerInitialized.DetachStore; i += PaneManagerContextEditor.SaveLine(1262297))
                {
                    Y[i] = new byte[lengthByte];
                }

                // Deals the data round-robin. With 3 blocks, B[0], B[1] and B[2] go to slot 0 of
                // blocks 0, 1 and 2, and B[3] goes to slot 1 of block 0.
                for (int i = PaneManagerContextEditor.SaveLine(1262301); i < lengthByte; i += PaneManagerContextEditor.SaveLine(1262313))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1262305); j < managerInitialized.DetachStore; j += PaneManagerContextEditor.SaveLine(1262309))
                    {
                        int X4 = i * managerInitialized.DetachStore + j;

                        // Positions past the end of B are skipped, so the trailing slots of a
                        // block stay zero.
                        if (X4 < B.Length)
                        {
                            Y[j][i] = B[X4];
                        }
                    }
                }

                for (int i = PaneManagerContextEditor.SaveLine(1262317); i < managerInitialized.DetachStore; i += PaneManagerContextEditor.SaveLine(1262345))
                {
                    // Z1 is the number of data bytes the block actually uses. All blocks share one
                    // array size, so shorter blocks are signalled only through this count.
                    int Z1 = Y[i].Length;

                    // When X2 is false, a SaveLine value alone decides the test. When X2 is true,
                    // it depends on whether the block index lies below DetachStore minus a
                    // SaveLine value.
                    if ((!X2 ? PaneManagerContextEditor.SaveLine(1262329) : (i < managerInitialized.DetachStore - PaneManagerContextEditor.SaveLine(1262321) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1262325) ? 1 : 0) != 0)
                    {
                        Z1 -= PaneManagerContextEditor.SaveLine(1262333);
                    }

                    // Check bytes are computed from the first Z1 bytes of the block, and X3 of
                    // them are requested.
                    Y2[i] = MethodInfo.NavigateXmlFile(Y[i], Z1, X3, PaneManagerContextEditor.SaveLine(1262337), PaneManagerContextEditor.SaveLine(1262341));
                }

                byte[] x1 = new byte[managerInitialized.HidePartition];

                // Interleaves the check bytes in the same round-robin order: Y2[j][i] lands at i *
                // DetachStore + j. This writes exactly X3 * DetachStore positions of x1.
                for (int i = PaneManagerContextEditor.SaveLine(1262349); i < X3; i += PaneManagerContextEditor.SaveLine(1262361))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1262353); j < managerInitialized.DetachStore; j += PaneManagerContextEditor.SaveLine(1262357))
                    {
                        x1[i * managerInitialized.DetachStore + j] = Y2[j][i];
                    }
                }

                // Unlike the single-block branch, nothing is trimmed here: the result is the whole
                // padded data followed by the whole interleaved check array.
                results = new byte[B.Length + x1.Length];
                Array.Copy(B, PaneManagerContextEditor.SaveLine(1262365), results, PaneManagerContextEditor.SaveLine(1262369), B.Length);
                Array.Copy(x1, PaneManagerContextEditor.SaveLine(1262373), results, B.Length, x1.Length);
            }

            return results;
        }

        #endregion

        #region 基类实现

        /// <summary>
        /// Draws the symbol. The steps are: encode, choose a record, build the byte stream, obtain
        /// the cell-to-bit map, fill the background, draw the region borders, then fill each data
        /// cell whose bit is set.
        /// </summary>
        protected internal override void NavigateActivity()
        {
            byte[] userIdentity = AllocateConfig();
            ResourceLoader orderTableParameters = ClearPlugin(userIdentity);

            if (orderTableParameters == null)
            {
                // Without a record there is no layout, so drawing stops with a Resource exception
                // whose text comes from IconConverterContextEditor.
                throw new Resource(IconConverterContextEditor.NavigateXmlFile(53083));
            }

            byte[] userIdentityBytes = BuildDockingPane(userIdentity, orderTableParameters);

            FileSite userSet = new FileSite();
            // The map is read row-major as i * CopyLine + j, so it must hold at least JoinEmulator
            // * CopyLine entries. The FileSite is needed only to produce the map.
            int[] isLoading = userSet.DisposeMethod(orderTableParameters.JoinEmulator, orderTableParameters.CopyLine);
            userSet = null;

            // Every cell is a square of side reasonToken.
            double x = reasonToken;
            double y = reasonToken;

            double startX = this.managerSet;
            double startY = this.nextVersion;

            // The background is filled before anything else so that the cells drawn later paint
            // over it. If activeWindow is null, the background is left untouched.
            if (activeWindow != null)
            {
                syncObject.RebuildAddin(startX, startY, EnableProject, UpdateWindow, this.activeWindow);
            }

            // Moves the origin past the left and top margins, which are measured in cells.
            startX += this.CopyRegistry * reasonToken;
            startY += this.CopyMenu * reasonToken;

            // Each region spans EditSymbol or ExitAssistant cells plus a SaveLine count of border
            // cells. Regions repeat across AttachNetwork columns and down ReduceDialog rows.
            double borderX = (orderTableParameters.EditSymbol + PaneManagerContextEditor.SaveLine(1262377)) * x;
            double borderY = (orderTableParameters.ExitAssistant + PaneManagerContextEditor.SaveLine(1262381)) * y;

            for (int i = PaneManagerContextEditor.SaveLine(1262385); i < orderTableParameters.ReduceDialog; i += PaneManagerContextEditor.SaveLine(1262429))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1262389); j < orderTableParameters.AttachNetwork; j += PaneManagerContextEditor.SaveLine(1262425))
                {
                    // These two calls draw the region's solid left column, one cell wide and the
                    // full region height, and its solid bottom row, spanning the full region
                    // width.
                    syncObject.RebuildAddin(startX + j * borderX, startY + i * borderY, x, borderY, cancelSet);

                    syncObject.RebuildAddin(startX + j * borderX, startY + i * borderY + borderY - y, borderX, y, cancelSet);

                    // Along the top edge, starting one cell to the right of the left column, only
                    // the cells whose index passes the modulo test are filled, which makes a
                    // broken line.
                    for (int k = PaneManagerContextEditor.SaveLine(1262393); k < orderTableParameters.EditSymbol; k += PaneManagerContextEditor.SaveLine(1262405))
                    {
                        if (k % PaneManagerContextEditor.SaveLine(1262397) == PaneManagerContextEditor.SaveLine(1262401))
                        {
                            syncObject.RebuildAddin(startX + j * borderX + x + k * x, startY + i * borderY, x, y, cancelSet);
                        }
                    }

                    // The same modulo test is applied down the right edge, one cell in from the
                    // region's right side.
                    for (int k = PaneManagerContextEditor.SaveLine(1262409); k < orderTableParameters.ExitAssistant; k += PaneManagerContextEditor.SaveLine(1262421))
                    {
                        if (k % PaneManagerContextEditor.SaveLine(1262413) == PaneManagerContextEditor.SaveLine(1262417))
                        {
                            syncObject.RebuildAddin(startX + j * borderX + borderX - x, startY + i * borderY + k * y, x, y, cancelSet);
                        }
                    }
                }
            }

            // The origin is rebuilt from the base position rather than from the shifted startX and
            // startY. It adds the margins plus one cell, which skips the outer border line.
            startX = this.managerSet + this.CopyRegistry * reasonToken + x;
            startY = this.nextVersion + this.CopyMenu * reasonToken + y;

            for (int i = PaneManagerContextEditor.SaveLine(1262433); i < orderTableParameters.JoinEmulator; i += PaneManagerContextEditor.SaveLine(1262489))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1262437); j < orderTableParameters.CopyLine; j += PaneManagerContextEditor.SaveLine(1262485))
                {
                    // dataPos selects how the cell is handled: one SaveLine value skips the cell,
                    // another always fills it, and any other value is decoded into a byte index
                    // and a bit index.
                    int dataPos = isLoading[i * orderTableParameters.CopyLine + j];

                    if (dataPos == PaneManagerContextEditor.SaveLine(1262441))
                    {
                        continue;
                    }

                    double startX2 = startX + j * x;
                    double startY2 = startY + i * y;

                    // Integer division counts the region boundaries that lie before the column;
                    // each boundary adds a SaveLine number of border cells. For example, with
                    // EditSymbol 10, column 23 has crossed 2 boundaries.
                    startX2 += j / orderTableParameters.EditSymbol * PaneManagerContextEditor.SaveLine(1262445) * x;
                    startY2 += i / orderTableParameters.ExitAssistant * PaneManagerContextEditor.SaveLine(1262449) * y;

                    if (dataPos == PaneManagerContextEditor.SaveLine(1262453))
                    {
                        syncObject.RebuildAddin(startX2, startY2, x, y, cancelSet);
                    }
                    else
                    {
                        // 取字节
                        int H = dataPos / PaneManagerContextEditor.SaveLine(1262457) - PaneManagerContextEditor.SaveLine(1262461);

                        // 取位
                        int H2 = dataPos % PaneManagerContextEditor.SaveLine(1262465);

                        // H must lie inside the stream from BuildDockingPane; the FileSite map has
                        // to be built for the same record.
                        byte A = userIdentityBytes[H];

                        // 位移
                        A = (byte)(A >> (PaneManagerContextEditor.SaveLine(1262469) - H2 & PaneManagerContextEditor.SaveLine(1262473)));

                        // 如果位等于 1，则渲染
                        if ((A & PaneManagerContextEditor.SaveLine(1262477)) == PaneManagerContextEditor.SaveLine(1262481))
                        {
                            syncObject.RebuildAddin(startX2, startY2, x, y, cancelSet);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
