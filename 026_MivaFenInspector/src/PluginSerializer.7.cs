/*
 * Supplies named PluginSerializer presets as static read-only properties of this partial class.
 * Each getter builds its result from scratch: one integer key gives the flag for a new
 * ImageAttribute, a second key sets the length of a double array, and the array is filled either
 * by one DisposeView call or by two indexed OrderVector values. The array is then attached to the
 * attribute as ReduceStub. The attribute and a PrintDrive result go into a NodeSerializer, which
 * is passed to the PluginSerializer constructor. No field or cache is used, so each read builds a
 * new object graph and the presets share no state in this code.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
	{
        /// <summary>
        /// One-call fill shape: keys 1293818, 1293822 and 1293826 rise by 4 and serve, in order, as
        /// the flag, the array length and the DisposeView fill; 24 of the properties in this file
        /// follow this shape.
        /// </summary>
        public static PluginSerializer FreeStore
        {
            get
            {
                // The constructor argument is true exactly when the key resolves to a nonzero int,
                // so 0 gives false while 1 or -5 both give true.
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293818) != 0);
                // The length comes from the second key; a result of 0 yields an empty array, and a
                // negative result makes the array creation throw OverflowException before any
                // attribute or serializer reaches the caller.
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1293822)];
                // DisposeView is handed the array object itself plus a key, and any return value
                // is discarded; whatever it stores in the elements is what reaches the attribute,
                // and elements it leaves alone stay at 0.0.
                AssemblyTypePageScope.DisposeView(stub, 1293826);
                // The array is attached only after it has been filled, so the ReduceStub setter
                // already sees its final contents whatever it does with them.
                attribute.ReduceStub = stub;
                // With the object initializer, NodeSerializer is constructed first and
                // DeployDomain and OpenVector are assigned after that; only the finished node is
                // passed to the PluginSerializer constructor.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59711), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Same one-call shape as FreeStore, with every key 41 higher: 1293859, 1293863 and
        /// 1293867. A one-call property here is always followed by the next property's first key 41
        /// above its own.
        /// </summary>
        public static PluginSerializer ClearFunction
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293859) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1293863)];
                AssemblyTypePageScope.DisposeView(stub, 1293867);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59738), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Two-slot fill shape: instead of one fill call, two positions are resolved from keys and
        /// each receives an OrderVector value; 23 properties in this file follow this shape.
        /// </summary>
        public static PluginSerializer EditNetwork
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293900) != 0);
                // Every element starts at 0.0 by C# array rules, so if the length key yields more
                // than two elements, every slot not named by the two index keys below keeps that
                // zero.
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1293904)];
                // The slot index comes from key 1293908 and the value from key 1293912; an index
                // outside 0 to length minus 1 throws IndexOutOfRangeException, and the getter
                // exits without returning anything.
                stub[AssemblyTypePageScope.ToggleSolution(1293908)] = AssemblyTypePageScope.OrderVector(1293912);
                // If this index key resolves to the same slot as the previous one, this write
                // replaces the earlier value. The keys 1293920 and 1293924 sit 8 past the previous
                // value key, not 4 as elsewhere in the sequence.
                stub[AssemblyTypePageScope.ToggleSolution(1293920)] = AssemblyTypePageScope.OrderVector(1293924);
                attribute.ReduceStub = stub;
                // DeployDomain receives whatever PrintDrive returns for its own key, which is
                // drawn from a separate range from the ToggleSolution keys; the keys passed here
                // rise strictly through the file from 59711 to 61019, so no two properties share
                // one.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59765), OpenVector = attribute });
            }
        }

        /// <summary>
        /// A two-slot property is always followed by the next property's first key 32 above its
        /// own, as here: 1293900 becomes 1293932. The inner offsets +4, +8, +12, +20 and +24 repeat
        /// unchanged.
        /// </summary>
        public static PluginSerializer ClearEmulator
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293932) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1293936)];
                stub[AssemblyTypePageScope.ToggleSolution(1293940)] = AssemblyTypePageScope.OrderVector(1293944);
                stub[AssemblyTypePageScope.ToggleSolution(1293952)] = AssemblyTypePageScope.OrderVector(1293956);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59794), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Key trace: 1293964 is the flag and 1293968 the length; 1293972 and 1293984 are the
        /// indices, and 1293976 and 1293988 the values. These are the same offsets every two-slot
        /// getter in this file uses.
        /// </summary>
        public static PluginSerializer EnableSolution
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293964) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1293968)];
                stub[AssemblyTypePageScope.ToggleSolution(1293972)] = AssemblyTypePageScope.OrderVector(1293976);
                stub[AssemblyTypePageScope.ToggleSolution(1293984)] = AssemblyTypePageScope.OrderVector(1293988);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59823), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Reading this property twice creates two separate arrays and two separate
        /// PluginSerializer objects, so altering one result's ReduceStub array leaves the other's
        /// array as it was.
        /// </summary>
        public static PluginSerializer UncheckAddin
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293996) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294000)];
                stub[AssemblyTypePageScope.ToggleSolution(1294004)] = AssemblyTypePageScope.OrderVector(1294008);
                stub[AssemblyTypePageScope.ToggleSolution(1294016)] = AssemblyTypePageScope.OrderVector(1294020);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59852), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape directly after a two-slot property, so its first key 1294028 lies 32
        /// above UncheckAddin's 1293996 rather than 41.
        /// </summary>
        public static PluginSerializer RegisterMenu
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294028) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294032)];
                AssemblyTypePageScope.DisposeView(stub, 1294036);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59881), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Keys 1294069, 1294073 and 1294077 are used. In this shape the DisposeView key is always
        /// the length key plus 4, and the length key is always the flag key plus 4.
        /// </summary>
        public static PluginSerializer Rebuild
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294069) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294073)];
                AssemblyTypePageScope.DisposeView(stub, 1294077);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59910), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Two-slot shape: if key 1294114 resolves to 0, the array is empty and the first indexed
        /// write below throws, so this shape needs a length of at least one.
        /// </summary>
        public static PluginSerializer RemoveLine
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294110) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294114)];
                // An exception from ToggleSolution or OrderVector here propagates straight out of
                // the getter; the partly filled array and the attribute are simply dropped, since
                // nothing outside this getter holds them yet.
                stub[AssemblyTypePageScope.ToggleSolution(1294118)] = AssemblyTypePageScope.OrderVector(1294122);
                stub[AssemblyTypePageScope.ToggleSolution(1294130)] = AssemblyTypePageScope.OrderVector(1294134);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59939), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Starts at 1294142, 32 past RemoveLine's 1294110 because RemoveLine is two-slot; the
        /// index keys here are 1294150 and 1294162.
        /// </summary>
        public static PluginSerializer AddAssistant
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294142) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294146)];
                stub[AssemblyTypePageScope.ToggleSolution(1294150)] = AssemblyTypePageScope.OrderVector(1294154);
                stub[AssemblyTypePageScope.ToggleSolution(1294162)] = AssemblyTypePageScope.OrderVector(1294166);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59966), OpenVector = attribute });
            }
        }

        /// <summary>
        /// The values written at 141 and 142 come from OrderVector keys 1294186 and 1294198; their
        /// order matters only when both index keys point to the same slot, in which case the
        /// 1294198 value wins.
        /// </summary>
        public static PluginSerializer ExtractDevice
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294174) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294178)];
                stub[AssemblyTypePageScope.ToggleSolution(1294182)] = AssemblyTypePageScope.OrderVector(1294186);
                stub[AssemblyTypePageScope.ToggleSolution(1294194)] = AssemblyTypePageScope.OrderVector(1294198);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(59993), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape at 1294206, 32 above ExtractDevice; the next property, ProcessAction,
        /// starts 41 higher at 1294247.
        /// </summary>
        public static PluginSerializer ExitTeltanex
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294206) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294210)];
                AssemblyTypePageScope.DisposeView(stub, 1294214);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60020), OpenVector = attribute });
            }
        }

        /// <summary>
        /// No property in this file reads anything another one writes, so presets can be read in
        /// any order without changing one another's results in this code.
        /// </summary>
        public static PluginSerializer ProcessAction
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294247) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294251)];
                AssemblyTypePageScope.DisposeView(stub, 1294255);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60047), OpenVector = attribute });
            }
        }

        /// <summary>
        /// The getter is the only accessor, so callers cannot replace this preset; each read simply
        /// runs the construction steps again with keys 1294288 to 1294296.
        /// </summary>
        public static PluginSerializer DetachPlugin
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294288) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294292)];
                AssemblyTypePageScope.DisposeView(stub, 1294296);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60074), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Fourth one-call property in a row, each 41 apart: 1294206, 1294247, 1294288 and here
        /// 1294329.
        /// </summary>
        public static PluginSerializer SortTeltanex
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294329) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294333)];
                AssemblyTypePageScope.DisposeView(stub, 1294337);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60101), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Two-slot shape after a one-call property, hence 1294370 is 41 above SortTeltanex; the
        /// slot keys 1294378 and 1294390 are 12 apart, like every pair of index keys in this shape.
        /// </summary>
        public static PluginSerializer SearchDatabase
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294370) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294374)];
                stub[AssemblyTypePageScope.ToggleSolution(1294378)] = AssemblyTypePageScope.OrderVector(1294382);
                stub[AssemblyTypePageScope.ToggleSolution(1294390)] = AssemblyTypePageScope.OrderVector(1294394);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60128), OpenVector = attribute });
            }
        }

        /// <summary>
        /// The ImageAttribute is created before the array, and its flag key 1294402 is resolved
        /// first; the array is assigned to it only after both slots are written.
        /// </summary>
        public static PluginSerializer ConnectRegistry
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294402) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294406)];
                stub[AssemblyTypePageScope.ToggleSolution(1294410)] = AssemblyTypePageScope.OrderVector(1294414);
                stub[AssemblyTypePageScope.ToggleSolution(1294422)] = AssemblyTypePageScope.OrderVector(1294426);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60157), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Third consecutive two-slot property, so keys keep the 32 stride: 1294370, 1294402 and
        /// here 1294434.
        /// </summary>
        public static PluginSerializer PublishStream
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294434) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294438)];
                stub[AssemblyTypePageScope.ToggleSolution(1294442)] = AssemblyTypePageScope.OrderVector(1294446);
                stub[AssemblyTypePageScope.ToggleSolution(1294454)] = AssemblyTypePageScope.OrderVector(1294458);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60186), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape after two-slot PublishStream, so the first key 1294466 is 32 higher; the
        /// following BatchBuildSelection jumps 41 to 1294507.
        /// </summary>
        public static PluginSerializer ExitView
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294466) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294470)];
                AssemblyTypePageScope.DisposeView(stub, 1294474);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60215), OpenVector = attribute });
            }
        }

        /// <summary>
        /// The boolean handed to ImageAttribute depends only on whether key 1294507 resolves to
        /// zero; the array contents do not influence it.
        /// </summary>
        public static PluginSerializer BatchBuildSelection
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294507) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294511)];
                AssemblyTypePageScope.DisposeView(stub, 1294515);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60244), OpenVector = attribute });
            }
        }

        /// <summary>
        /// The fill happens through the array reference handed to DisposeView with key 1294556; the
        /// local variable still refers to the same array afterwards, and that array is the one
        /// attached below.
        /// </summary>
        public static PluginSerializer ProcessTreeNode
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294548) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294552)];
                AssemblyTypePageScope.DisposeView(stub, 1294556);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60273), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Same one-call steps at 1294589, 1294593 and 1294597; the DeployDomain key 60302 is
        /// independent of these numbers.
        /// </summary>
        public static PluginSerializer TestDockingPane
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294589) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294593)];
                AssemblyTypePageScope.DisposeView(stub, 1294597);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60302), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Two-slot shape at 1294630, 41 above TestDockingPane; a length key result of exactly 1
        /// succeeds only if both index keys resolve to 0, and then the second value overwrites the
        /// first.
        /// </summary>
        public static PluginSerializer AddDialog
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294630) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294634)];
                stub[AssemblyTypePageScope.ToggleSolution(1294638)] = AssemblyTypePageScope.OrderVector(1294642);
                stub[AssemblyTypePageScope.ToggleSolution(1294650)] = AssemblyTypePageScope.OrderVector(1294654);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60331), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Keys 1294662 through 1294686 follow the two-slot offsets; the array length, not the
        /// number of writes, decides how many elements ReduceStub carries.
        /// </summary>
        public static PluginSerializer ListReference
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294662) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294666)];
                stub[AssemblyTypePageScope.ToggleSolution(1294670)] = AssemblyTypePageScope.OrderVector(1294674);
                stub[AssemblyTypePageScope.ToggleSolution(1294682)] = AssemblyTypePageScope.OrderVector(1294686);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60360), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Both OrderVector results are stored as double, so whatever numeric value the call
        /// returns ends up in double form inside the array.
        /// </summary>
        public static PluginSerializer DisconnectStore
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294694) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294698)];
                stub[AssemblyTypePageScope.ToggleSolution(1294702)] = AssemblyTypePageScope.OrderVector(1294706);
                stub[AssemblyTypePageScope.ToggleSolution(1294714)] = AssemblyTypePageScope.OrderVector(1294718);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60389), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Fourth two-slot property in this run, ending the 32-step sequence 1294630, 1294662,
        /// 1294694 and 1294726.
        /// </summary>
        public static PluginSerializer SaveAction
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294726) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294730)];
                stub[AssemblyTypePageScope.ToggleSolution(1294734)] = AssemblyTypePageScope.OrderVector(1294738);
                stub[AssemblyTypePageScope.ToggleSolution(1294746)] = AssemblyTypePageScope.OrderVector(1294750);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60418), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape; a zero length from key 1294762 still produces a valid empty array here,
        /// because no index is written directly in this shape.
        /// </summary>
        public static PluginSerializer ExitActivity
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294758) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294762)];
                AssemblyTypePageScope.DisposeView(stub, 1294766);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60447), OpenVector = attribute });
            }
        }

        /// <summary>
        /// First key 1294799 is 41 above ExitActivity, matching the rule that a one-call property
        /// pushes the next property's keys up by 41.
        /// </summary>
        public static PluginSerializer CheckDomain
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294799) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294803)];
                AssemblyTypePageScope.DisposeView(stub, 1294807);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60476), OpenVector = attribute });
            }
        }

        /// <summary>
        /// NodeSerializer gets exactly two members set, DeployDomain and OpenVector; any other
        /// member keeps what its constructor gives it.
        /// </summary>
        public static PluginSerializer ClosePane
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294840) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294844)];
                AssemblyTypePageScope.DisposeView(stub, 1294848);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60505), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Two-slot shape at 1294881: index keys 1294889 and 1294901, value keys 1294893 and
        /// 1294905.
        /// </summary>
        public static PluginSerializer ToggleLine
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294881) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294885)];
                stub[AssemblyTypePageScope.ToggleSolution(1294889)] = AssemblyTypePageScope.OrderVector(1294893);
                stub[AssemblyTypePageScope.ToggleSolution(1294901)] = AssemblyTypePageScope.OrderVector(1294905);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60534), OpenVector = attribute });
            }
        }

        /// <summary>
        /// A new NodeSerializer and ImageAttribute are built for each read, so no two presets or
        /// reads share a node or attribute through this code.
        /// </summary>
        public static PluginSerializer ChangeAction
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294913) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294917)];
                stub[AssemblyTypePageScope.ToggleSolution(1294921)] = AssemblyTypePageScope.OrderVector(1294925);
                stub[AssemblyTypePageScope.ToggleSolution(1294933)] = AssemblyTypePageScope.OrderVector(1294937);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60563), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Last of three two-slot properties starting at 1294881, 1294913 and 1294945; each writes
        /// two slots and leaves every other slot at 0.0.
        /// </summary>
        public static PluginSerializer LoadToolbox
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294945) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294949)];
                stub[AssemblyTypePageScope.ToggleSolution(1294953)] = AssemblyTypePageScope.OrderVector(1294957);
                stub[AssemblyTypePageScope.ToggleSolution(1294965)] = AssemblyTypePageScope.OrderVector(1294969);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60592), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape at 1294977; the DisposeView key 1294985 is 8 above the flag key, as in
        /// all one-call getters here.
        /// </summary>
        public static PluginSerializer PublishReference
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1294977) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1294981)];
                AssemblyTypePageScope.DisposeView(stub, 1294985);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60621), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Failure in any of the four external calls here propagates to the caller, and no
        /// PluginSerializer is produced for that read.
        /// </summary>
        public static PluginSerializer ViewWindow
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295018) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295022)];
                AssemblyTypePageScope.DisposeView(stub, 1295026);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60650), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape at 1295059, 41 above ViewWindow; the next property, EnablePackage, begins
        /// 41 higher at 1295100.
        /// </summary>
        public static PluginSerializer FindDirectory
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295059) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295063)];
                AssemblyTypePageScope.DisposeView(stub, 1295067);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60679), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Two-slot shape; the first slot's index and value keys are 1295108 and 1295112, the
        /// second's 1295120 and 1295124.
        /// </summary>
        public static PluginSerializer EnablePackage
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295100) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295104)];
                stub[AssemblyTypePageScope.ToggleSolution(1295108)] = AssemblyTypePageScope.OrderVector(1295112);
                stub[AssemblyTypePageScope.ToggleSolution(1295120)] = AssemblyTypePageScope.OrderVector(1295124);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60708), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Keys 1295132 to 1295156 follow the two-slot offsets; if the length key resolves
        /// negative, the array creation throws OverflowException before either slot is touched.
        /// </summary>
        public static PluginSerializer TestDisk
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295132) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295136)];
                stub[AssemblyTypePageScope.ToggleSolution(1295140)] = AssemblyTypePageScope.OrderVector(1295144);
                stub[AssemblyTypePageScope.ToggleSolution(1295152)] = AssemblyTypePageScope.OrderVector(1295156);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60737), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Third two-slot property in this run (1295100, 1295132, 1295164); RegisterPath after it
        /// is one-call and starts 32 higher.
        /// </summary>
        public static PluginSerializer AttachLine
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295164) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295168)];
                stub[AssemblyTypePageScope.ToggleSolution(1295172)] = AssemblyTypePageScope.OrderVector(1295176);
                stub[AssemblyTypePageScope.ToggleSolution(1295184)] = AssemblyTypePageScope.OrderVector(1295188);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60766), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape at 1295196; an empty or partly filled array after DisposeView is attached
        /// as it is, with no length or content check in this getter.
        /// </summary>
        public static PluginSerializer RegisterPath
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295196) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295200)];
                AssemblyTypePageScope.DisposeView(stub, 1295204);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60795), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Keys 1295237, 1295241 and 1295245 are each 41 above RegisterPath's; the DeployDomain key
        /// 60824 is again unique.
        /// </summary>
        public static PluginSerializer NavigateMethod
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295237) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295241)];
                AssemblyTypePageScope.DisposeView(stub, 1295245);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60824), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Same construction as the neighbouring one-call getters; only the four key literals
        /// differ, so changing one preset means changing only its own keys.
        /// </summary>
        public static PluginSerializer RebuildDomain
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295278) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295282)];
                AssemblyTypePageScope.DisposeView(stub, 1295286);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60853), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Last of four one-call properties spaced 41 apart (1295196 to 1295319); SavePartition,
        /// the two-slot property after it, starts at 1295360.
        /// </summary>
        public static PluginSerializer Connect
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295319) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295323)];
                AssemblyTypePageScope.DisposeView(stub, 1295327);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60882), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Two-slot shape: slots are chosen by keys 1295368 and 1295380, and values come from
        /// 1295372 and 1295384; unnamed slots stay 0.0.
        /// </summary>
        public static PluginSerializer SavePartition
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295360) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295364)];
                stub[AssemblyTypePageScope.ToggleSolution(1295368)] = AssemblyTypePageScope.OrderVector(1295372);
                stub[AssemblyTypePageScope.ToggleSolution(1295380)] = AssemblyTypePageScope.OrderVector(1295384);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60911), OpenVector = attribute });
            }
        }

        /// <summary>
        /// The two indexed writes happen before the attribute sees the array; swapping them matters
        /// only when both index keys resolve to the same slot.
        /// </summary>
        public static PluginSerializer TestReference
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295392) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295396)];
                stub[AssemblyTypePageScope.ToggleSolution(1295400)] = AssemblyTypePageScope.OrderVector(1295404);
                stub[AssemblyTypePageScope.ToggleSolution(1295412)] = AssemblyTypePageScope.OrderVector(1295416);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60938), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Third two-slot property in a row, at 1295424; the one-call AddPlugin after it therefore
        /// starts 32 higher at 1295456.
        /// </summary>
        public static PluginSerializer ReplaceMemory
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295424) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295428)];
                stub[AssemblyTypePageScope.ToggleSolution(1295432)] = AssemblyTypePageScope.OrderVector(1295436);
                stub[AssemblyTypePageScope.ToggleSolution(1295444)] = AssemblyTypePageScope.OrderVector(1295448);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60965), OpenVector = attribute });
            }
        }

        /// <summary>
        /// One-call shape; the flag, length and fill keys are 1295456, 1295460 and 1295464.
        /// </summary>
        public static PluginSerializer AddPlugin
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295456) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295460)];
                AssemblyTypePageScope.DisposeView(stub, 1295464);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(60992), OpenVector = attribute });
            }
        }

        /// <summary>
        /// Final preset in this file: keys 1295497, 1295501 and 1295505 sit 41 above AddPlugin's,
        /// and its DeployDomain key 61019 is the highest passed to PrintDrive here.
        /// </summary>
        public static PluginSerializer BuildSelection
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295497) != 0);
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1295501)];
                AssemblyTypePageScope.DisposeView(stub, 1295505);
                attribute.ReduceStub = stub;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(61019), OpenVector = attribute });
            }
        }
    }
}
