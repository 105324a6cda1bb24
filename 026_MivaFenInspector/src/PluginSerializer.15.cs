/*
 * Builds a set of static PluginSerializer values on demand, each from one ImageAttribute wrapped
 * in one NodeSerializer. Every getter runs the same sequence. ToggleSolution supplies a flag and a
 * length for a double array. The array is then filled either by two indexed writes of OrderVector
 * results or by passing it to DisposeView, and the filled array is assigned to the attribute's
 * ReduceStub. The node then gets its DeployDomain from VectorTypePageScope.PrintDrive and the
 * attribute as OpenVector, and is passed to the PluginSerializer constructor. Of the 51 getters
 * here, 12 use the two-write form and 39 use DisposeView; otherwise they differ only in their
 * numeric arguments.
 */
namespace MivaFen.Inspector {
    public partial class PluginSerializer : TextFileLoader {
        /// <summary>
        /// Every read allocates a new ImageAttribute, array, NodeSerializer and PluginSerializer,
        /// so two reads of this property return distinct instances, and a caller that needs one
        /// shared value must keep the result itself. Nothing in the getter catches exceptions, so
        /// an exception from any call escapes and no PluginSerializer is returned.
        /// </summary>
        public static PluginSerializer PrintIcon {
            get {
                // The lookup result becomes a flag by comparison with zero: a result of 0 gives
                // false, while 1 or -3 both give true.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312132) != 0);
                // target and imageAttribute name the same object, so the ReduceStub assignment
                // made through target is visible through imageAttribute when it is attached to the
                // node below.
                ImageAttribute target = imageAttribute;
                // The length comes from its own lookup. A negative result makes the allocation
                // throw OverflowException, and every element starts at 0.0 until written.
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312136)];
                // The index lookup must return a value from 0 to length minus 1, or this write
                // throws IndexOutOfRangeException. For a length of 2 only 0 and 1 are accepted,
                // and with a length of 0 this line always throws.
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312140)] = AssemblyTypePageScope.OrderVector(1312144);
                // If this index lookup returns the same value as the one above, this write
                // replaces the earlier value. For a length above 2, any slot not named by either
                // index stays 0.0.
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312152)] = AssemblyTypePageScope.OrderVector(1312156);
                // The array is attached only after both writes, so ReduceStub receives it with its
                // final contents.
                target.ReduceStub = reduceStub;
                // The node is created after the attribute is complete, so OpenVector is given an
                // attribute whose flag and ReduceStub are already set.
                NodeSerializer node = new NodeSerializer();
                // The PrintDrive arguments are distinct across the getters here and rise in
                // declaration order, from 73681 here to 75083 in DeployMenuItem. A copied getter
                // that keeps an old argument would repeat that getter's DeployDomain lookup.
                node.DeployDomain = VectorTypePageScope.PrintDrive(73681);
                // This is the same object that ReduceStub was set on through target.
                node.OpenVector = imageAttribute;
                // The constructor receives the node only after both DeployDomain and OpenVector
                // are set.
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Uses the same two-write form as PrintIcon, with its own arguments. No helper is shared
        /// between getters, so a change to the construction sequence must be repeated in each of
        /// them.
        /// </summary>
        public static PluginSerializer ShowSelection {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312164) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312168)];
                // In each write the target index is looked up before the value, because C#
                // evaluates the array and index of an assignment before its right-hand side; here
                // ToggleSolution(1312172) runs before OrderVector(1312176).
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312172)] = AssemblyTypePageScope.OrderVector(1312176);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312184)] = AssemblyTypePageScope.OrderVector(1312188);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73708);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form. Both writes land in one array, so the two index lookups decide which
        /// slots receive OrderVector results.
        /// </summary>
        public static PluginSerializer GenerateTreeNode {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312196) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312200)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312204)] = AssemblyTypePageScope.OrderVector(1312208);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312216)] = AssemblyTypePageScope.OrderVector(1312220);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73735);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// First getter in the DisposeView form: the array is sized here, but this code writes no
        /// element itself and leaves the contents to that call.
        /// </summary>
        public static PluginSerializer FreeDrive {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312228) != 0);
                ImageAttribute target = imageAttribute;
                // A zero length still gives a valid empty array, which this code passes on and
                // attaches with no indexed write that could fail on it.
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312232)];
                // DisposeView receives a reference to this same array, so any elements it sets are
                // what ReduceStub gets, and any it leaves alone stay 0.0. If it throws, the
                // attribute built above is dropped and nothing is returned.
                AssemblyTypePageScope.DisposeView(reduceStub, 1312236);
                // The array is attached only after DisposeView returns, so any changes it made are
                // already in place.
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73762);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form as in FreeDrive. Its flag, length, fill and domain arguments are its
        /// own, so it reads different lookup entries.
        /// </summary>
        public static PluginSerializer DeployDirectory {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312269) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312273)];
                // Unlike the two-write form, no index is chosen here; the length lookup alone sets
                // how many elements the array has for DisposeView to work on.
                AssemblyTypePageScope.DisposeView(reduceStub, 1312277);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73791);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. Reading this property in a loop repeats all four static calls and four
        /// allocations on every pass, so a caller that needs it repeatedly can hold on to one
        /// result.
        /// </summary>
        public static PluginSerializer IncreaseMethod {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312310) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312314)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312318);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73820);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The property has only a getter, so it cannot be assigned, and each
        /// read yields a freshly built result rather than a stored one.
        /// </summary>
        public static PluginSerializer AttachNetwork {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312351) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312355)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312359);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73849);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The flag lookup runs first, so if it throws, no array is allocated and
        /// no other call is made.
        /// </summary>
        public static PluginSerializer ShowDrive {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312392) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312396)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312400);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                // DeployDomain and OpenVector are both set before the node reaches the
                // constructor.
                node.DeployDomain = VectorTypePageScope.PrintDrive(73878);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form with its own arguments. The result has the same shape as every other
        /// getter's: one PluginSerializer around one NodeSerializer whose OpenVector is the
        /// ImageAttribute built at the top.
        /// </summary>
        public static PluginSerializer SaveCommand {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312433) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312437)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312441);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73907);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The PrintDrive argument here, 73936, sits between SaveCommand's 73907
        /// and PrintResource's 73965, following the rising order of the domain arguments.
        /// </summary>
        public static PluginSerializer EnableConnection {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312474) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312478)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312482);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73936);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. ReduceStub is assigned through target, so renaming or removing that
        /// alias must keep the assignment on the same object that OpenVector later receives.
        /// </summary>
        public static PluginSerializer PrintResource {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312515) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312519)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312523);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73965);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The flag is true for any non-zero lookup result, so only an exact 0
        /// gives false.
        /// </summary>
        public static PluginSerializer DisconnectCommand {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312556) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312560)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312564);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(73992);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form, the last before the run of two-write getters that starts at
        /// ClearCommand.
        /// </summary>
        public static PluginSerializer ResolveLine {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312597) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312601)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312605);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74019);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form again, like PrintIcon. With a length of 3, for example, at least one slot
        /// keeps 0.0 because only two writes are made.
        /// </summary>
        public static PluginSerializer ClearCommand {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312638) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312642)];
                // A negative index from this lookup makes the write throw
                // IndexOutOfRangeException, just as an index one past the end does.
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312646)] = AssemblyTypePageScope.OrderVector(1312650);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312658)] = AssemblyTypePageScope.OrderVector(1312662);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74046);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form. Both writes go to one array, so if they name the same index only the
        /// second OrderVector result survives.
        /// </summary>
        public static PluginSerializer FindSolution {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312670) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312674)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312678)] = AssemblyTypePageScope.OrderVector(1312682);
                // The second write runs after the first completes, so with equal indexes the value
                // from this line replaces the one above.
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312690)] = AssemblyTypePageScope.OrderVector(1312694);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74073);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form. It makes seven static calls per read: four to ToggleSolution, two to
        /// OrderVector and one to PrintDrive.
        /// </summary>
        public static PluginSerializer CloseDevice {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312702) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312706)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312710)] = AssemblyTypePageScope.OrderVector(1312714);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312722)] = AssemblyTypePageScope.OrderVector(1312726);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74100);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form, the last before the DisposeView getters resume at GenerateMemory.
        /// </summary>
        public static PluginSerializer ViewContext {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312734) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312738)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312742)] = AssemblyTypePageScope.OrderVector(1312746);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1312754)] = AssemblyTypePageScope.OrderVector(1312758);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74127);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The array elements default to 0.0, so the ReduceStub contents come
        /// from those defaults plus whatever DisposeView sets.
        /// </summary>
        public static PluginSerializer GenerateMemory {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312766) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312770)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312774);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74154);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. Each read allocates its own array, so the arrays passed to ReduceStub
        /// by separate reads are never the same object.
        /// </summary>
        public static PluginSerializer SaveComponent {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312807) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312811)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312815);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74181);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. None of the four objects created here is reused from an earlier read,
        /// because each is created inside this getter.
        /// </summary>
        public static PluginSerializer RemoveDomain {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312848) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312852)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312856);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74208);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The two ToggleSolution calls use different arguments, so the flag and
        /// the length come from separate lookups and need not agree.
        /// </summary>
        public static PluginSerializer CheckEmulator {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312889) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312893)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312897);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74235);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. A zero flag result gives false, yet the array and node are still
        /// built, since no step in the getter branches on the flag.
        /// </summary>
        public static PluginSerializer NavigateDatabase {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312930) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312934)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312938);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74262);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. For example, a length result of 4 gives a four-element array of 0.0
        /// values, which DisposeView receives before it is attached.
        /// </summary>
        public static PluginSerializer CheckEditor {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312971) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1312975)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1312979);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74289);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The array reaches ReduceStub through target and the attribute reaches
        /// the node through imageAttribute, and both names refer to one object.
        /// </summary>
        public static PluginSerializer OrderFunction {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313012) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313016)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313020);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74316);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The property is static, so it is read through the class name with no
        /// instance, and the getter touches no instance state.
        /// </summary>
        public static PluginSerializer PublishPage {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313053) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313057)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313061);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74343);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. To move a getter to the two-write form, the DisposeView call is
        /// replaced by two indexed writes, and the length lookup must then yield at least one more
        /// than the larger index.
        /// </summary>
        public static PluginSerializer ChangeDatabase {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313094) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313098)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313102);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74372);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. Its steps run in a fixed order: flag, length, fill, attach, domain,
        /// attribute link, construction.
        /// </summary>
        public static PluginSerializer UncheckImage {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313135) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313139)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313143);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74401);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. If PrintDrive throws, the attribute and node already built are dropped
        /// and the getter does not return.
        /// </summary>
        public static PluginSerializer DisconnectEmulator {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313176) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313180)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313184);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74430);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The flag is passed to the ImageAttribute constructor, the only place
        /// in this getter where it is used.
        /// </summary>
        public static PluginSerializer FreeMemory {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313217) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313221)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313225);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74459);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. OpenVector holds the attribute itself rather than a separate one, so
        /// the ReduceStub set above is reachable from the node.
        /// </summary>
        public static PluginSerializer HideAspect {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313258) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313262)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313266);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74488);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. A getter's arguments feed only its own calls, so editing them here
        /// leaves the arguments of every other property unchanged.
        /// </summary>
        public static PluginSerializer UncheckBitmap {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313299) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313303)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313307);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74517);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. A negative length result ends the getter with OverflowException before
        /// DisposeView is called.
        /// </summary>
        public static PluginSerializer SplitActivator {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313340) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313344)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313348);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74546);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The numbers passed to ToggleSolution, DisposeView and PrintDrive are
        /// plain arguments; none is computed from an earlier result.
        /// </summary>
        public static PluginSerializer TestDevice {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313381) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313385)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313389);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74575);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. Two reads return two PluginSerializer objects, so comparing them by
        /// reference gives false even though both were built from the same arguments.
        /// </summary>
        public static PluginSerializer SearchOutline {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313422) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313426)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313430);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74604);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. NodeSerializer is built with its parameterless constructor and then
        /// configured through its DeployDomain and OpenVector setters.
        /// </summary>
        public static PluginSerializer DeployEditor {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313463) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313467)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313471);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74633);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The attribute is fully prepared before NodeSerializer is created, so
        /// the attribute attached to the node has its flag and array already set.
        /// </summary>
        public static PluginSerializer RemoveStore {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313504) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313508)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313512);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74662);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The getter ends by returning a newly constructed object, so it does
        /// not itself return null.
        /// </summary>
        public static PluginSerializer DisableProcess {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313545) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313549)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313553);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74691);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The arguments for its flag, length and fill calls are all distinct, so
        /// none of those calls repeats another made here.
        /// </summary>
        public static PluginSerializer SortImage {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313586) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313590)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313594);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74720);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. Its DeployDomain comes from PrintDrive(74749), independently of the
        /// AssemblyTypePageScope calls made before it.
        /// </summary>
        public static PluginSerializer ShowProject {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313627) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313631)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313635);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74749);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The array length is fixed at allocation, so DisposeView cannot grow
        /// the array and can only work within that length.
        /// </summary>
        public static PluginSerializer RegisterEmulator {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313668) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313672)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313676);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74776);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. With a zero flag result and a zero length, the getter still returns a
        /// PluginSerializer, holding an attribute with a false flag whose ReduceStub was set to an
        /// empty array.
        /// </summary>
        public static PluginSerializer GenerateView {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313709) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313713)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313717);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74803);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. Nothing in this getter reads or writes a field of PluginSerializer, so
        /// its steps depend only on the calls it makes.
        /// </summary>
        public static PluginSerializer ToggleStream {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313750) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313754)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313758);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74830);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form, the last before ExtractProject, where the two-write form returns.
        /// </summary>
        public static PluginSerializer IncreaseProject {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313791) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313795)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313799);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74857);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form. Each index lookup runs before its matching value lookup, giving the
        /// order length, index, value, index, value.
        /// </summary>
        public static PluginSerializer ExtractProject {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313832) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313836)];
                // For a length of 2, index lookups returning 1 and then 0 fill both slots in
                // reverse order, which works because each write is independent.
                reduceStub[AssemblyTypePageScope.ToggleSolution(1313840)] = AssemblyTypePageScope.OrderVector(1313844);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1313852)] = AssemblyTypePageScope.OrderVector(1313856);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74884);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form. If the length lookup gives 1, only index 0 is valid, so both writes must
        /// name slot 0 or one of them throws.
        /// </summary>
        public static PluginSerializer ToggleAspect {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313864) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313868)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1313872)] = AssemblyTypePageScope.OrderVector(1313876);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1313884)] = AssemblyTypePageScope.OrderVector(1313888);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74911);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form. The second index lookup uses its own argument rather than the first
        /// index plus one, so the two slots need not be adjacent.
        /// </summary>
        public static PluginSerializer AllocateFunction {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313896) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313900)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1313904)] = AssemblyTypePageScope.OrderVector(1313908);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1313916)] = AssemblyTypePageScope.OrderVector(1313920);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74938);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. If DisposeView sets no element, ReduceStub receives an array of 0.0
        /// values of the looked-up length.
        /// </summary>
        public static PluginSerializer BatchBuildMemory {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313928) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313932)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313936);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74967);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form. The attribute is created with a single constructor argument, the flag,
        /// and is given its array afterwards through ReduceStub.
        /// </summary>
        public static PluginSerializer UpdateReference {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1313969) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1313973)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1313977);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(74996);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// DisposeView form, the last one here. Its domain argument 75025 is followed by the
        /// two-write getters EnableLine and DeployMenuItem.
        /// </summary>
        public static PluginSerializer SplitReference {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314010) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1314014)];
                AssemblyTypePageScope.DisposeView(reduceStub, 1314018);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(75025);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form. As with the other two-write getters, an index equal to the length is out
        /// of range, so a length of 2 rejects index 2.
        /// </summary>
        public static PluginSerializer EnableLine {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314051) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1314055)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1314059)] = AssemblyTypePageScope.OrderVector(1314063);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1314071)] = AssemblyTypePageScope.OrderVector(1314075);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(75054);
                node.OpenVector = imageAttribute;
                return new PluginSerializer ( node );
            }
        }

        /// <summary>
        /// Two-write form and the last getter here. It builds its array, attribute and node in the
        /// same order as PrintIcon, with only the numeric arguments changed.
        /// </summary>
        public static PluginSerializer DeployMenuItem {
            get {
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314083) != 0);
                ImageAttribute target = imageAttribute;
                double[] reduceStub = new double[AssemblyTypePageScope.ToggleSolution(1314087)];
                reduceStub[AssemblyTypePageScope.ToggleSolution(1314091)] = AssemblyTypePageScope.OrderVector(1314095);
                reduceStub[AssemblyTypePageScope.ToggleSolution(1314103)] = AssemblyTypePageScope.OrderVector(1314107);
                target.ReduceStub = reduceStub;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(75083);
                node.OpenVector = imageAttribute;
                // Construction is the final step, and the new PluginSerializer is returned with no
                // further work done on it.
                return new PluginSerializer ( node );
            }
        }
    }
}
