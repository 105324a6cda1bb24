/*
 * Builds named PluginSerializer presets, one per static property, and each getter assembles a new
 * object graph on every read. A getter creates an ImageAttribute from a looked-up flag and
 * allocates a double array whose length is looked up too. It fills that array and assigns it to
 * ReduceStub, then wraps the ImageAttribute in a NodeSerializer along with a DeployDomain value
 * and passes that NodeSerializer to the PluginSerializer constructor. Every flag, length, index,
 * slot value and DeployDomain value is fetched at call time through AssemblyTypePageScope or
 * VectorTypePageScope by integer argument, so the getters hold no literal data of their own.
 * Getters fill the array in one of two ways: two indexed stores of OrderVector results, or a
 * single DisposeView call that receives the whole array.
 */
namespace MivaFen.Inspector
{
    using DevExpress.XtraEditors;
    using System.CodeDom;

    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Two-slot preset: the array length and both slot indices come from ToggleSolution, and
        /// the two slot values from OrderVector. With a looked-up length of 2 and indices 0 and 1,
        /// the array is filled completely; a larger length leaves the other slots at 0.0, because
        /// new double arrays start zeroed.
        /// </summary>
        public static PluginSerializer SortQueue
        {
            get
            {
                // The flag passed to ImageAttribute is true for any nonzero ToggleSolution result,
                // negative ones included; only an exact 0 gives false.
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319404) != 0
                );
                // A negative looked-up length makes this allocation throw OverflowException, and a
                // length of 0 gives an empty array on which both stores below throw
                // IndexOutOfRangeException.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319408)];
                // The index must lie between 0 and length minus one or the store throws. If both
                // index lookups return the same value, the second store overwrites this one and
                // only one slot ends up set.
                values[AssemblyTypePageScope.ToggleSolution(1319412)] = AssemblyTypePageScope.OrderVector(1319416);
                values[AssemblyTypePageScope.ToggleSolution(1319424)] = AssemblyTypePageScope.OrderVector(1319428);
                // The array is handed over only after both slots are written, so this getter never
                // gives ReduceStub a half-filled array.
                accessor.ReduceStub = values;

                // DeployDomain comes from VectorTypePageScope.PrintDrive, a source separate from
                // the array lookups. Both it and OpenVector are set before the NodeSerializer
                // reaches the constructor, so the constructor sees them already populated.
                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79022);
                member.OpenVector = accessor;

                // A new PluginSerializer is built on every read, so two reads of SortQueue return
                // distinct instances rather than one shared preset.
                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset: instead of making two indexed stores, the getter passes the freshly
        /// allocated array and an integer argument to AssemblyTypePageScope.DisposeView. Whatever
        /// that call writes into the array is what ReduceStub receives, and any slot it leaves
        /// alone stays 0.0.
        /// </summary>
        public static PluginSerializer RebuildOutline
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319436) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319440)];
                // DisposeView receives the same array reference that is assigned to ReduceStub
                // below, and it runs before that assignment, so any writes it makes are already in
                // place when the ImageAttribute takes the array.
                AssemblyTypePageScope.DisposeView(values, 1319444);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79051);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Uses the DisposeView shape. Switching it to the two indexed stores used by SortQueue
        /// would change only how the array is filled; the flag, DeployDomain and wrapping steps
        /// would stay identical.
        /// </summary>
        public static PluginSerializer DeployStream
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319477) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319481)];
                AssemblyTypePageScope.DisposeView(values, 1319485);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79080);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset whose flag, length, fill and DeployDomain come from its own
        /// arguments. Reusing another getter's arguments would make the two presets read the same
        /// looked-up values.
        /// </summary>
        public static PluginSerializer FindBookmark
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319518) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319522)];
                AssemblyTypePageScope.DisposeView(values, 1319526);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79109);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. With a looked-up length of 4 and indices 1 and 3, the array ends as [0,
        /// a, 0, b], where a and b are the two OrderVector results.
        /// </summary>
        public static PluginSerializer JoinEmulator
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319559) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319563)];
                values[AssemblyTypePageScope.ToggleSolution(1319567)] = AssemblyTypePageScope.OrderVector(1319571);
                values[AssemblyTypePageScope.ToggleSolution(1319579)] = AssemblyTypePageScope.OrderVector(1319583);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79138);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The stores run in source order, so when both index lookups yield the
        /// same slot, the second OrderVector result is the one that survives in ReduceStub.
        /// </summary>
        public static PluginSerializer UncheckQueue
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319591) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319595)];
                values[AssemblyTypePageScope.ToggleSolution(1319599)] = AssemblyTypePageScope.OrderVector(1319603);
                values[AssemblyTypePageScope.ToggleSolution(1319611)] = AssemblyTypePageScope.OrderVector(1319615);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79167);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. A length or index lookup outside the array range stops the getter with
        /// an exception before any PluginSerializer exists, so a caller never receives a partly
        /// built preset from it.
        /// </summary>
        public static PluginSerializer UncheckSelection
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319623) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319627)];
                values[AssemblyTypePageScope.ToggleSolution(1319631)] = AssemblyTypePageScope.OrderVector(1319635);
                values[AssemblyTypePageScope.ToggleSolution(1319643)] = AssemblyTypePageScope.OrderVector(1319647);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79196);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. The array goes to DisposeView after allocation and before the
        /// ImageAttribute takes it, so anything DisposeView writes is present when ReduceStub is
        /// assigned.
        /// </summary>
        public static PluginSerializer LoadFunction
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319655) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319659)];
                AssemblyTypePageScope.DisposeView(values, 1319663);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79225);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. Because the flag is a ToggleSolution result compared with zero,
        /// lookups of 5 or -1 both yield true and only 0 yields false.
        /// </summary>
        public static PluginSerializer CleanAssembly
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319696) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319700)];
                AssemblyTypePageScope.DisposeView(values, 1319704);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79254);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. The getter writes no slots itself, so if DisposeView leaves the
        /// array untouched, ReduceStub holds a zero-filled array of the looked-up length.
        /// </summary>
        public static PluginSerializer InsertIcon
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319737) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319741)];
                AssemblyTypePageScope.DisposeView(values, 1319745);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79283);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. Nothing stores the result, so each read repeats the allocation and
        /// every helper call, and reading it in a loop rebuilds the whole graph each time.
        /// </summary>
        public static PluginSerializer SavePlugin
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319778) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319782)];
                AssemblyTypePageScope.DisposeView(values, 1319786);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79312);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The ImageAttribute is constructed first and receives its array only
        /// afterwards through ReduceStub, so its constructor runs before this getter has set
        /// ReduceStub.
        /// </summary>
        public static PluginSerializer DeleteConnection
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319819) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319823)];
                values[AssemblyTypePageScope.ToggleSolution(1319827)] = AssemblyTypePageScope.OrderVector(1319831);
                values[AssemblyTypePageScope.ToggleSolution(1319839)] = AssemblyTypePageScope.OrderVector(1319843);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79341);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. OpenVector links the NodeSerializer to the ImageAttribute by reference,
        /// so the PluginSerializer built below reaches this ImageAttribute and its array through
        /// the NodeSerializer.
        /// </summary>
        public static PluginSerializer QuoteReference
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319851) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319855)];
                values[AssemblyTypePageScope.ToggleSolution(1319859)] = AssemblyTypePageScope.OrderVector(1319863);
                values[AssemblyTypePageScope.ToggleSolution(1319871)] = AssemblyTypePageScope.OrderVector(1319875);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79370);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The only per-property differences are the integer arguments given to
        /// ToggleSolution, OrderVector and PrintDrive, so a new preset of this shape is made by
        /// copying the block with a fresh set of arguments.
        /// </summary>
        public static PluginSerializer RebuildDrive
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319883) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319887)];
                values[AssemblyTypePageScope.ToggleSolution(1319891)] = AssemblyTypePageScope.OrderVector(1319895);
                values[AssemblyTypePageScope.ToggleSolution(1319903)] = AssemblyTypePageScope.OrderVector(1319907);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79399);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. A zero length gives an empty array, which DisposeView receives as
        /// is; unlike the two-slot shape, this getter makes no indexed stores of its own that would
        /// throw on it.
        /// </summary>
        public static PluginSerializer RebuildControl
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319915) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319919)];
                AssemblyTypePageScope.DisposeView(values, 1319923);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79428);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. DeployDomain comes from VectorTypePageScope rather than
        /// AssemblyTypePageScope, so changing the array helpers leaves this value unaffected.
        /// </summary>
        public static PluginSerializer UnregisterTemplate
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319956) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1319960)];
                AssemblyTypePageScope.DisposeView(values, 1319964);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79457);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. Editing ToggleSolution or DisposeView in AssemblyTypePageScope
        /// changes this preset together with every other getter here, since all of them call those
        /// same helpers.
        /// </summary>
        public static PluginSerializer AttachToolbox
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1319997) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320001)];
                AssemblyTypePageScope.DisposeView(values, 1320005);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79486);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. A looked-up length of 6, for example, gives six zeroed slots, and
        /// whatever DisposeView stores decides which of them are nonzero when ReduceStub takes the
        /// array.
        /// </summary>
        public static PluginSerializer ConnectXmlFile
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320038) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320042)];
                AssemblyTypePageScope.DisposeView(values, 1320046);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79515);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. This getter writes only two slots, so a length greater than two leaves
        /// the remaining entries at 0.0 in ReduceStub.
        /// </summary>
        public static PluginSerializer ProcessClient
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320079) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320083)];
                values[AssemblyTypePageScope.ToggleSolution(1320087)] = AssemblyTypePageScope.OrderVector(1320091);
                values[AssemblyTypePageScope.ToggleSolution(1320099)] = AssemblyTypePageScope.OrderVector(1320103);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79544);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. Valid slots run from 0 to length minus one, so an index lookup equal to
        /// the length is already out of range; a length of 2 allows only indices 0 and 1.
        /// </summary>
        public static PluginSerializer ReduceLine
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320111) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320115)];
                values[AssemblyTypePageScope.ToggleSolution(1320119)] = AssemblyTypePageScope.OrderVector(1320123);
                values[AssemblyTypePageScope.ToggleSolution(1320131)] = AssemblyTypePageScope.OrderVector(1320135);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79573);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. The getter takes no arguments and reads no fields, so its result
        /// depends only on what the AssemblyTypePageScope and VectorTypePageScope lookups return
        /// for its fixed arguments.
        /// </summary>
        public static PluginSerializer ResolvePage
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320143) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320147)];
                AssemblyTypePageScope.DisposeView(values, 1320151);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79602);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. Each read creates four objects: the ImageAttribute, the array, the
        /// NodeSerializer and the PluginSerializer. Holding the returned preset instead of reading
        /// the property again avoids rebuilding them.
        /// </summary>
        public static PluginSerializer EditDevice
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320184) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320188)];
                AssemblyTypePageScope.DisposeView(values, 1320192);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79631);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. A negative length lookup makes the allocation throw
        /// OverflowException before DisposeView is reached, so neither the fill nor PrintDrive runs
        /// on that read.
        /// </summary>
        public static PluginSerializer ListProcess
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320225) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320229)];
                AssemblyTypePageScope.DisposeView(values, 1320233);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79660);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. The flag lookup runs first, inside the ImageAttribute constructor
        /// call, so an exception from ToggleSolution there stops the getter before any array is
        /// allocated.
        /// </summary>
        public static PluginSerializer DetachEditor
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320266) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320270)];
                AssemblyTypePageScope.DisposeView(values, 1320274);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79689);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. The PluginSerializer constructor receives only the NodeSerializer;
        /// the flag and the array reach it indirectly through OpenVector and ReduceStub.
        /// </summary>
        public static PluginSerializer DeployDatabase
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320307) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320311)];
                AssemblyTypePageScope.DisposeView(values, 1320315);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79718);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. In each store, the index lookup on the left runs before the OrderVector
        /// call on the right, following C# evaluation order, and the bounds check happens when the
        /// value is stored.
        /// </summary>
        public static PluginSerializer OpenDevice
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320348) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320352)];
                values[AssemblyTypePageScope.ToggleSolution(1320356)] = AssemblyTypePageScope.OrderVector(1320360);
                values[AssemblyTypePageScope.ToggleSolution(1320368)] = AssemblyTypePageScope.OrderVector(1320372);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79747);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The written slots are wherever the index lookups point, so positions 0
        /// and 1 hold the two values only when those lookups return 0 and 1.
        /// </summary>
        public static PluginSerializer DisconnectOptions
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320380) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320384)];
                values[AssemblyTypePageScope.ToggleSolution(1320388)] = AssemblyTypePageScope.OrderVector(1320392);
                values[AssemblyTypePageScope.ToggleSolution(1320400)] = AssemblyTypePageScope.OrderVector(1320404);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79776);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. Each read makes seven helper calls: the flag, the length, two indices,
        /// two values and PrintDrive.
        /// </summary>
        public static PluginSerializer DeleteContext
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320412) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320416)];
                values[AssemblyTypePageScope.ToggleSolution(1320420)] = AssemblyTypePageScope.OrderVector(1320424);
                values[AssemblyTypePageScope.ToggleSolution(1320432)] = AssemblyTypePageScope.OrderVector(1320436);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79805);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. Like the other getters, it returns the wrapper directly, and this class
        /// does not validate the array contents before the PluginSerializer is built.
        /// </summary>
        public static PluginSerializer RebuildIcon
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320444) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320448)];
                values[AssemblyTypePageScope.ToggleSolution(1320452)] = AssemblyTypePageScope.OrderVector(1320456);
                values[AssemblyTypePageScope.ToggleSolution(1320464)] = AssemblyTypePageScope.OrderVector(1320468);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79834);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. If ToggleSolution returned a length of 1 with both indices 0, the array
        /// would end as a single slot holding the second OrderVector result.
        /// </summary>
        public static PluginSerializer UnregisterPath
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320476) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320480)];
                values[AssemblyTypePageScope.ToggleSolution(1320484)] = AssemblyTypePageScope.OrderVector(1320488);
                values[AssemblyTypePageScope.ToggleSolution(1320496)] = AssemblyTypePageScope.OrderVector(1320500);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79863);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. ReduceStub is given the same array object that was just filled, so
        /// later writes through values would show in ReduceStub, although the getter makes none
        /// after this point.
        /// </summary>
        public static PluginSerializer FreeWindow
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320508) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320512)];
                values[AssemblyTypePageScope.ToggleSolution(1320516)] = AssemblyTypePageScope.OrderVector(1320520);
                values[AssemblyTypePageScope.ToggleSolution(1320528)] = AssemblyTypePageScope.OrderVector(1320532);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79892);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The NodeSerializer is created with its parameterless constructor and
        /// filled in through property setters, so any of its members not set here keep whatever
        /// defaults that type gives them.
        /// </summary>
        public static PluginSerializer FormatBitmap
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320540) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320544)];
                values[AssemblyTypePageScope.ToggleSolution(1320548)] = AssemblyTypePageScope.OrderVector(1320552);
                values[AssemblyTypePageScope.ToggleSolution(1320560)] = AssemblyTypePageScope.OrderVector(1320564);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79921);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The DeployDomain lookup runs after the array and ImageAttribute are
        /// built, so an exception from PrintDrive surfaces only then and the objects already built
        /// are discarded.
        /// </summary>
        public static PluginSerializer BuildXmlFile
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320572) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320576)];
                values[AssemblyTypePageScope.ToggleSolution(1320580)] = AssemblyTypePageScope.OrderVector(1320584);
                values[AssemblyTypePageScope.ToggleSolution(1320592)] = AssemblyTypePageScope.OrderVector(1320596);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79950);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset, built by the same steps as SortQueue but with its own arguments; the
        /// property name plays no part in how the object is assembled.
        /// </summary>
        public static PluginSerializer CheckTeltanex
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320604) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320608)];
                values[AssemblyTypePageScope.ToggleSolution(1320612)] = AssemblyTypePageScope.OrderVector(1320616);
                values[AssemblyTypePageScope.ToggleSolution(1320624)] = AssemblyTypePageScope.OrderVector(1320628);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(79979);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. DisposeView gets the array together with an integer argument
        /// specific to this preset, while the length was fixed by the ToggleSolution lookup just
        /// before; the getter does not compare the two.
        /// </summary>
        public static PluginSerializer QuoteContext
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320636) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320640)];
                AssemblyTypePageScope.DisposeView(values, 1320644);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80008);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. Every object here is a local, and nothing is locked or shared between
        /// reads, so concurrent reads build separate graphs as far as this getter is concerned.
        /// </summary>
        public static PluginSerializer BatchBuildDrive
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320677) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320681)];
                values[AssemblyTypePageScope.ToggleSolution(1320685)] = AssemblyTypePageScope.OrderVector(1320689);
                values[AssemblyTypePageScope.ToggleSolution(1320697)] = AssemblyTypePageScope.OrderVector(1320701);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80037);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. Moving the DisposeView call after the ReduceStub assignment would
        /// still fill the same array object, but the ImageAttribute would then hold it for a time
        /// while it was still unfilled.
        /// </summary>
        public static PluginSerializer GenerateComponent
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320709) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320713)];
                AssemblyTypePageScope.DisposeView(values, 1320717);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80066);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. The flag and the length both come from ToggleSolution: one result is
        /// read as a boolean through the nonzero test, and the other is used directly as a count.
        /// </summary>
        public static PluginSerializer RegisterSymbol
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320750) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320754)];
                AssemblyTypePageScope.DisposeView(values, 1320758);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80095);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. If DisposeView throws, the ImageAttribute already built is dropped,
        /// and no NodeSerializer or PluginSerializer is created on that read.
        /// </summary>
        public static PluginSerializer CloseAspect
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320791) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320795)];
                AssemblyTypePageScope.DisposeView(values, 1320799);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80124);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. With a length of 3, a first index of 2 and a second index of 0, slot 1
        /// stays at 0.0 and the first OrderVector result lands at the end of the array.
        /// </summary>
        public static PluginSerializer ShowOptions
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320832) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320836)];
                values[AssemblyTypePageScope.ToggleSolution(1320840)] = AssemblyTypePageScope.OrderVector(1320844);
                values[AssemblyTypePageScope.ToggleSolution(1320852)] = AssemblyTypePageScope.OrderVector(1320856);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80153);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The stores are straight-line code with no branches, so each read either
        /// writes both slots or throws.
        /// </summary>
        public static PluginSerializer IncreaseSolution
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320864) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320868)];
                values[AssemblyTypePageScope.ToggleSolution(1320872)] = AssemblyTypePageScope.OrderVector(1320876);
                values[AssemblyTypePageScope.ToggleSolution(1320884)] = AssemblyTypePageScope.OrderVector(1320888);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80182);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. OrderVector is called with a different argument for each slot, and the
        /// getter does not check whether the two values differ or fall within any range.
        /// </summary>
        public static PluginSerializer DeployWindow
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320896) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320900)];
                values[AssemblyTypePageScope.ToggleSolution(1320904)] = AssemblyTypePageScope.OrderVector(1320908);
                values[AssemblyTypePageScope.ToggleSolution(1320916)] = AssemblyTypePageScope.OrderVector(1320920);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80211);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. The length is read once and used only for the allocation; the index
        /// lookups are never compared with it here, and the runtime bounds check is the only guard.
        /// </summary>
        public static PluginSerializer RebuildDirectory
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320928) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320932)];
                values[AssemblyTypePageScope.ToggleSolution(1320936)] = AssemblyTypePageScope.OrderVector(1320940);
                values[AssemblyTypePageScope.ToggleSolution(1320948)] = AssemblyTypePageScope.OrderVector(1320952);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80240);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. The flag is computed in the ImageAttribute constructor call itself,
        /// so ImageAttribute receives only the true or false result, never the raw ToggleSolution
        /// number.
        /// </summary>
        public static PluginSerializer IncreaseAction
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1320960) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1320964)];
                AssemblyTypePageScope.DisposeView(values, 1320968);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80269);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// Two-slot preset. PrintDrive is called once per read with a fixed argument, and its
        /// result goes straight into DeployDomain with no conversion or check in this getter.
        /// </summary>
        public static PluginSerializer PrintPackage
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1321001) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1321005)];
                values[AssemblyTypePageScope.ToggleSolution(1321009)] = AssemblyTypePageScope.OrderVector(1321013);
                values[AssemblyTypePageScope.ToggleSolution(1321021)] = AssemblyTypePageScope.OrderVector(1321025);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80298);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }

        /// <summary>
        /// DisposeView preset. No other getter here reads its objects, so changing this block's
        /// arguments affects only what InsertDatabase returns.
        /// </summary>
        public static PluginSerializer InsertDatabase
        {
            get
            {
                ImageAttribute accessor = new ImageAttribute(
                    AssemblyTypePageScope.ToggleSolution(1321033) != 0
                );
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1321037)];
                AssemblyTypePageScope.DisposeView(values, 1321041);
                accessor.ReduceStub = values;

                NodeSerializer member = new NodeSerializer();
                member.DeployDomain = VectorTypePageScope.PrintDrive(80327);
                member.OpenVector = accessor;

                return new PluginSerializer(member);
            }
        }
    }
}
