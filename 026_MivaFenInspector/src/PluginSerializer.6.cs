/*
 * Builds a set of preset PluginSerializer values, each exposed as a static read-only property
 * whose getter assembles a fresh object graph on every read. Each getter creates an ImageAttribute
 * whose boolean flag comes from comparing a looked-up integer with zero, fills a double array
 * sized by another lookup and stores it in ReduceStub, then wraps the attribute in a
 * NodeSerializer along with a DeployDomain value from VectorTypePageScope.PrintDrive, and passes
 * that node to the PluginSerializer constructor. The array is filled in one of two ways: some
 * getters write two elements at looked-up indices with values from OrderVector, while others pass
 * the whole array and a single key to DisposeView. No state is shared between getters or between
 * reads, and every constant these getters use is fetched through an integer key rather than
 * written as a literal.
 */
namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Returns a new instance on every read. The ImageAttribute, the array and the
        /// NodeSerializer are all created inside the getter, so changes a caller makes to them do
        /// not carry over to later reads.
        /// </summary>
        public static PluginSerializer DisableDrive
        {
            get
            {
                // ToggleSolution yields an int, and the != 0 comparison turns it into the bool the
                // constructor takes. Any nonzero result, such as 1 or -1, gives true; only 0 gives
                // false.
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292234) != 0);
                // settings is a second name for the same object, not a copy. The ReduceStub
                // assignment below therefore lands on the attribute that is later placed in
                // node.OpenVector.
                ImageAttribute settings = attribute;
                // The array length is looked up, not fixed. The two index lookups that follow must
                // return values below this length, or the writes throw IndexOutOfRangeException. A
                // negative length makes the creation itself throw OverflowException.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292238)];
                // The index comes from ToggleSolution and the value from OrderVector. Any slot
                // that is not written keeps the default 0.0 of a new double array.
                values[AssemblyTypePageScope.ToggleSolution(1292242)] = AssemblyTypePageScope.OrderVector(1292246);
                values[AssemblyTypePageScope.ToggleSolution(1292254)] = AssemblyTypePageScope.OrderVector(1292258);
                // The array is fully populated before it is assigned, so whatever ReduceStub does
                // with it sees both written values.
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // DeployDomain comes from a separate lookup, VectorTypePageScope.PrintDrive, whose
                // key is independent of the AssemblyTypePageScope keys above.
                node.DeployDomain = VectorTypePageScope.PrintDrive(58454);
                // The attribute is attached after its array is set, so node already carries the
                // completed settings when it reaches the constructor.
                node.OpenVector = attribute;
                // The constructor receives the fully configured node, and nothing else in this
                // getter keeps a reference to it.
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Follows the same steps as DisableDrive with its own set of keys. Because the keys
        /// differ, nothing here makes the two presets share a flag, array length or DeployDomain.
        /// </summary>
        public static PluginSerializer ReduceDatabase
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292266) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292270)];
                values[AssemblyTypePageScope.ToggleSolution(1292274)] = AssemblyTypePageScope.OrderVector(1292278);
                // If the two index lookups ever return the same value, this write overwrites the
                // previous one and the array holds only one set value.
                values[AssemblyTypePageScope.ToggleSolution(1292286)] = AssemblyTypePageScope.OrderVector(1292290);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58481);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Each read allocates a new ImageAttribute, double array, NodeSerializer and
        /// PluginSerializer. A caller that needs the preset repeatedly can keep the result to avoid
        /// repeating the lookups and allocations.
        /// </summary>
        public static PluginSerializer ReplaceView
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292298) != 0);
                ImageAttribute settings = attribute;
                // If this lookup returns 0, the array is empty and both writes below throw.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292302)];
                values[AssemblyTypePageScope.ToggleSolution(1292306)] = AssemblyTypePageScope.OrderVector(1292310);
                values[AssemblyTypePageScope.ToggleSolution(1292318)] = AssemblyTypePageScope.OrderVector(1292322);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58508);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The values placed in ReduceStub come from OrderVector, which
        /// returns double, while the length and the positions come from ToggleSolution, which
        /// returns int.
        /// </summary>
        public static PluginSerializer FormatAspect
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292330) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292334)];
                values[AssemblyTypePageScope.ToggleSolution(1292338)] = AssemblyTypePageScope.OrderVector(1292342);
                values[AssemblyTypePageScope.ToggleSolution(1292350)] = AssemblyTypePageScope.OrderVector(1292354);
                // Assigning through settings or through attribute has the same effect, since both
                // names refer to one object.
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58535);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Fills the array differently from the two-write presets: the whole array and a single key
        /// go to DisposeView. How many slots get set is therefore decided in that call, not here.
        /// </summary>
        public static PluginSerializer UnregisterStub
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292362) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292366)];
                // DisposeView receives a reference to the array. It may change the elements but
                // cannot replace the local variable with another array, so ReduceStub below
                // receives exactly this array with whatever was written. Slots left untouched
                // remain 0.0.
                AssemblyTypePageScope.DisposeView(values, 1292370);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58562);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. Its keys are separate from those of UnregisterStub, so the
        /// array length and contents may differ even though the code is identical.
        /// </summary>
        public static PluginSerializer ReduceDevice
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292403) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292407)];
                // Besides the array, this key is the only input to the fill, so changing it
                // changes the contents this preset gets.
                AssemblyTypePageScope.DisposeView(values, 1292411);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58589);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. On each read, the flag, length, two index and two value lookups
        /// run in that order, followed by the DeployDomain lookup.
        /// </summary>
        public static PluginSerializer CheckFile
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292444) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292448)];
                // Nothing here checks the index against the array length, so an out-of-range
                // result surfaces as IndexOutOfRangeException on this line.
                values[AssemblyTypePageScope.ToggleSolution(1292452)] = AssemblyTypePageScope.OrderVector(1292456);
                values[AssemblyTypePageScope.ToggleSolution(1292464)] = AssemblyTypePageScope.OrderVector(1292468);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58616);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// As in the other two-write presets, every slot other than the two written positions stays
        /// at 0.0.
        /// </summary>
        public static PluginSerializer SelectSolution
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292476) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292480)];
                values[AssemblyTypePageScope.ToggleSolution(1292484)] = AssemblyTypePageScope.OrderVector(1292488);
                values[AssemblyTypePageScope.ToggleSolution(1292496)] = AssemblyTypePageScope.OrderVector(1292500);
                // ReduceStub is set once and not touched again before the attribute is attached to
                // the node.
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58643);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Builds a preset with the two-write fill. The flag passed to ImageAttribute is true for
        /// any nonzero result of the first lookup.
        /// </summary>
        public static PluginSerializer UncheckConfig
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292508) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292512)];
                values[AssemblyTypePageScope.ToggleSolution(1292516)] = AssemblyTypePageScope.OrderVector(1292520);
                values[AssemblyTypePageScope.ToggleSolution(1292528)] = AssemblyTypePageScope.OrderVector(1292532);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // The PrintDrive key here differs from the one in every other getter, so each
                // preset makes its own DeployDomain lookup.
                node.DeployDomain = VectorTypePageScope.PrintDrive(58670);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Two reads of this property give two separately constructed
        /// objects, so a reference comparison between them is false.
        /// </summary>
        public static PluginSerializer AllocateBitmap
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292540) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292544)];
                values[AssemblyTypePageScope.ToggleSolution(1292548)] = AssemblyTypePageScope.OrderVector(1292552);
                values[AssemblyTypePageScope.ToggleSolution(1292560)] = AssemblyTypePageScope.OrderVector(1292564);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // node starts from the parameterless constructor and is configured by property
                // setters. Until these two assignments run, DeployDomain and OpenVector hold
                // whatever defaults NodeSerializer has.
                node.DeployDomain = VectorTypePageScope.PrintDrive(58697);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The index lookups decide where the two OrderVector values land
        /// within an array sized by the lookup before them.
        /// </summary>
        public static PluginSerializer LoadOptions
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292572) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292576)];
                values[AssemblyTypePageScope.ToggleSolution(1292580)] = AssemblyTypePageScope.OrderVector(1292584);
                // A second index equal to the first would overwrite the value written just above.
                values[AssemblyTypePageScope.ToggleSolution(1292592)] = AssemblyTypePageScope.OrderVector(1292596);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58724);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Builds a preset with the DisposeView fill. Only the flag, length, fill and DeployDomain
        /// keys differ from the other presets filled this way.
        /// </summary>
        public static PluginSerializer DisconnectTextFile
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292604) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292608)];
                // No element is written here directly, so the contents of ReduceStub depend
                // entirely on what DisposeView does with this key.
                AssemblyTypePageScope.DisposeView(values, 1292612);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58751);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Every read repeats all six AssemblyTypePageScope lookups and
        /// the PrintDrive lookup, since nothing is cached between reads.
        /// </summary>
        public static PluginSerializer RebuildPath
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292645) != 0);
                ImageAttribute settings = attribute;
                // If this lookup returns 2, the array has slots 0 and 1, and both writes below
                // must target one of those two slots.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292649)];
                values[AssemblyTypePageScope.ToggleSolution(1292653)] = AssemblyTypePageScope.OrderVector(1292657);
                values[AssemblyTypePageScope.ToggleSolution(1292665)] = AssemblyTypePageScope.OrderVector(1292669);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58778);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The flag is fixed when ImageAttribute is constructed, while
        /// ReduceStub is set afterwards through the settings alias.
        /// </summary>
        public static PluginSerializer ShowAddin
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292677) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292681)];
                values[AssemblyTypePageScope.ToggleSolution(1292685)] = AssemblyTypePageScope.OrderVector(1292689);
                values[AssemblyTypePageScope.ToggleSolution(1292697)] = AssemblyTypePageScope.OrderVector(1292701);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // The DeployDomain lookup runs only after the attribute is complete, so if it
                // fails the attribute is simply discarded and no partial preset is returned.
                node.DeployDomain = VectorTypePageScope.PrintDrive(58805);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The doubles from OrderVector are stored as returned, with no
        /// conversion or range check here.
        /// </summary>
        public static PluginSerializer ViewMenuItem
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292709) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292713)];
                values[AssemblyTypePageScope.ToggleSolution(1292717)] = AssemblyTypePageScope.OrderVector(1292721);
                values[AssemblyTypePageScope.ToggleSolution(1292729)] = AssemblyTypePageScope.OrderVector(1292733);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // DeployDomain is assigned before OpenVector, but the two setters touch different
                // properties, so their order makes no difference to this getter's result.
                node.DeployDomain = VectorTypePageScope.PrintDrive(58832);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. If the length lookup returns 0, DisposeView receives an empty
        /// array, and unless that call throws, ReduceStub ends up empty.
        /// </summary>
        public static PluginSerializer ReduceCommand
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292741) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292745)];
                // The fill runs after the array exists and before it is stored, so ReduceStub
                // never receives an array in an earlier, unfilled state.
                AssemblyTypePageScope.DisposeView(values, 1292749);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58859);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. It returns a PluginSerializer wrapping a NodeSerializer, not
        /// a bare node.
        /// </summary>
        public static PluginSerializer BuildNode
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292782) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292786)];
                // Each read passes a fresh array here, so anything DisposeView writes cannot leak
                // into an array from an earlier read.
                AssemblyTypePageScope.DisposeView(values, 1292790);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58886);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. The bool for ImageAttribute is computed once per read from
        /// the first lookup, and nothing in the getter changes it afterwards.
        /// </summary>
        public static PluginSerializer ToggleTeltanex
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292823) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292827)];
                // The key passed to DisposeView is distinct from the key that set the array length
                // just above.
                AssemblyTypePageScope.DisposeView(values, 1292831);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58913);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. As in the others, the array is created before DisposeView
        /// runs, so the length lookup always comes before the fill.
        /// </summary>
        public static PluginSerializer SelectDisk
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292864) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292868)];
                AssemblyTypePageScope.DisposeView(values, 1292872);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // The result of PrintDrive is stored as is, with no check before it becomes the
                // node's DeployDomain.
                node.DeployDomain = VectorTypePageScope.PrintDrive(58940);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Both OrderVector results land in the one array that becomes the
        /// attribute's ReduceStub.
        /// </summary>
        public static PluginSerializer ProcessStream
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292905) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292909)];
                // The index is evaluated before the value is fetched. If the index is out of
                // range, the exception is raised on this line, on the write itself.
                values[AssemblyTypePageScope.ToggleSolution(1292913)] = AssemblyTypePageScope.OrderVector(1292917);
                values[AssemblyTypePageScope.ToggleSolution(1292925)] = AssemblyTypePageScope.OrderVector(1292929);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58967);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Its code path is identical to the other two-write presets, so
        /// it can be told apart from them only by what its lookups return.
        /// </summary>
        public static PluginSerializer SplitBitmap
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292937) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292941)];
                values[AssemblyTypePageScope.ToggleSolution(1292945)] = AssemblyTypePageScope.OrderVector(1292949);
                values[AssemblyTypePageScope.ToggleSolution(1292957)] = AssemblyTypePageScope.OrderVector(1292961);
                // After this assignment the attribute is complete; later steps only wrap it.
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(58996);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. As with every getter here, a failure in any lookup propagates
        /// to the caller and no PluginSerializer is returned.
        /// </summary>
        public static PluginSerializer DetachMenuItem
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1292969) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1292973)];
                values[AssemblyTypePageScope.ToggleSolution(1292977)] = AssemblyTypePageScope.OrderVector(1292981);
                // The last element write; after it, the array contents for this preset are final.
                values[AssemblyTypePageScope.ToggleSolution(1292989)] = AssemblyTypePageScope.OrderVector(1292993);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59025);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The flag, length, indices, values and DeployDomain each come
        /// from a key used only in this getter.
        /// </summary>
        public static PluginSerializer SplitDatabase
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293001) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293005)];
                values[AssemblyTypePageScope.ToggleSolution(1293009)] = AssemblyTypePageScope.OrderVector(1293013);
                values[AssemblyTypePageScope.ToggleSolution(1293021)] = AssemblyTypePageScope.OrderVector(1293025);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // node is created only after the attribute is complete, so no half-built attribute
                // is ever attached.
                node.DeployDomain = VectorTypePageScope.PrintDrive(59054);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. It builds a new graph from scratch and does not read or copy
        /// any existing instance.
        /// </summary>
        public static PluginSerializer CloneTreeNode
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293033) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293037)];
                // Whether any slot is set depends on DisposeView; slots it leaves alone stay at
                // 0.0.
                AssemblyTypePageScope.DisposeView(values, 1293041);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59083);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. The returned object is newly built on this read, and no other
        /// part of this getter keeps a reference to it.
        /// </summary>
        public static PluginSerializer DisposeDisk
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293074) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293078)];
                // The same array reference is used for the fill and for the ReduceStub assignment
                // that follows.
                AssemblyTypePageScope.DisposeView(values, 1293082);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59112);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. There is no earlier state to reset, since every part of the
        /// graph is created inside the getter.
        /// </summary>
        public static PluginSerializer ClearView
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293115) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293119)];
                // With a length of zero, DisposeView receives an empty array. Any element write it
                // attempts would then throw IndexOutOfRangeException.
                AssemblyTypePageScope.DisposeView(values, 1293123);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59141);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The written values sit at whatever positions the index lookups
        /// return, not necessarily at 0 and 1.
        /// </summary>
        public static PluginSerializer DetachDockingPane
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293156) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293160)];
                values[AssemblyTypePageScope.ToggleSolution(1293164)] = AssemblyTypePageScope.OrderVector(1293168);
                values[AssemblyTypePageScope.ToggleSolution(1293176)] = AssemblyTypePageScope.OrderVector(1293180);
                // The attribute now holds the array, and the node built below takes the attribute
                // by reference.
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59170);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Reading this property performs the whole construction each
        /// time; there is no lazy field behind it.
        /// </summary>
        public static PluginSerializer GenerateDomain
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293188) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293192)];
                // If the array is longer than two, the slots not chosen by these two indices
                // remain 0.0.
                values[AssemblyTypePageScope.ToggleSolution(1293196)] = AssemblyTypePageScope.OrderVector(1293200);
                values[AssemblyTypePageScope.ToggleSolution(1293208)] = AssemblyTypePageScope.OrderVector(1293212);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59199);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Each read yields an object independent of earlier reads, so
        /// callers may configure the result without affecting other users.
        /// </summary>
        public static PluginSerializer ConnectQueue
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293220) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293224)];
                values[AssemblyTypePageScope.ToggleSolution(1293228)] = AssemblyTypePageScope.OrderVector(1293232);
                // If this index repeats the one above, only this value survives in that slot.
                values[AssemblyTypePageScope.ToggleSolution(1293240)] = AssemblyTypePageScope.OrderVector(1293244);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59228);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Its result comes from the constructor that takes a
        /// NodeSerializer, like every preset here.
        /// </summary>
        public static PluginSerializer SplitProcess
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293252) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293256)];
                values[AssemblyTypePageScope.ToggleSolution(1293260)] = AssemblyTypePageScope.OrderVector(1293264);
                values[AssemblyTypePageScope.ToggleSolution(1293272)] = AssemblyTypePageScope.OrderVector(1293276);
                settings.ReduceStub = values;
                // The node gets its DeployDomain and OpenVector in this and the following line,
                // immediately before the constructor call.
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59257);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. Flag, length and fill all come from this getter's own keys.
        /// </summary>
        public static PluginSerializer JoinDirectory
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293284) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293288)];
                // DisposeView sees the array at its full looked-up length, with every element
                // still 0.0 at entry.
                AssemblyTypePageScope.DisposeView(values, 1293292);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59286);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. It is independent of the other presets and does not use their
        /// results.
        /// </summary>
        public static PluginSerializer DisconnectBookmark
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293325) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293329)];
                // ReduceStub below receives the array only after this call returns; if DisposeView
                // throws, the getter throws too.
                AssemblyTypePageScope.DisposeView(values, 1293333);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59315);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. Nothing is incremented here: the getter only looks up keyed
        /// values and builds a preset.
        /// </summary>
        public static PluginSerializer IncreaseFunction
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293366) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293370)];
                // The call receives only the array and the key, so the array length it works with
                // is the one chosen by the lookup above.
                AssemblyTypePageScope.DisposeView(values, 1293374);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59344);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The only allocations are the four objects created in the
        /// getter: the attribute, the array, the node and the result.
        /// </summary>
        public static PluginSerializer AllocateServer
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293407) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293411)];
                values[AssemblyTypePageScope.ToggleSolution(1293415)] = AssemblyTypePageScope.OrderVector(1293419);
                // Both values come from OrderVector with different keys, so the two slots need not
                // hold the same number.
                values[AssemblyTypePageScope.ToggleSolution(1293427)] = AssemblyTypePageScope.OrderVector(1293431);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59373);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Despite the name, it builds a single preset and runs no batch.
        /// </summary>
        public static PluginSerializer BatchBuildClient
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293439) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293443)];
                // The position of this write depends entirely on the looked-up index, checked
                // against the array length only when the write runs.
                values[AssemblyTypePageScope.ToggleSolution(1293447)] = AssemblyTypePageScope.OrderVector(1293451);
                values[AssemblyTypePageScope.ToggleSolution(1293459)] = AssemblyTypePageScope.OrderVector(1293463);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59402);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Nothing is freed here; the getter allocates and returns a new
        /// preset.
        /// </summary>
        public static PluginSerializer FreeTeltanex
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293471) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293475)];
                values[AssemblyTypePageScope.ToggleSolution(1293479)] = AssemblyTypePageScope.OrderVector(1293483);
                // This write completes the array before it is stored in ReduceStub.
                values[AssemblyTypePageScope.ToggleSolution(1293491)] = AssemblyTypePageScope.OrderVector(1293495);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59431);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. The flag, array and DeployDomain are gathered first, then
        /// combined into node and the result.
        /// </summary>
        public static PluginSerializer BuildResource
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293503) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293507)];
                values[AssemblyTypePageScope.ToggleSolution(1293511)] = AssemblyTypePageScope.OrderVector(1293515);
                values[AssemblyTypePageScope.ToggleSolution(1293523)] = AssemblyTypePageScope.OrderVector(1293527);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // DeployDomain is set from PrintDrive after the attribute is complete, matching
                // the order used in every getter here.
                node.DeployDomain = VectorTypePageScope.PrintDrive(59460);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. The getter modifies no existing object; every object it
        /// touches is newly created within it.
        /// </summary>
        public static PluginSerializer ChangeBookmark
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293535) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293539)];
                // The only difference from a two-write preset is this call, which replaces the two
                // explicit element writes.
                AssemblyTypePageScope.DisposeView(values, 1293543);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59489);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. It builds one attribute with one array and joins nothing.
        /// </summary>
        public static PluginSerializer JoinBitmap
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293576) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293580)];
                // The array handed over here is the one stored in ReduceStub on the next line, not
                // a copy made in this getter.
                AssemblyTypePageScope.DisposeView(values, 1293584);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59518);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the DisposeView fill. No existing state is cleared, because the getter keeps none.
        /// </summary>
        public static PluginSerializer ClearNetwork
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293617) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293621)];
                // If DisposeView writes nothing, the preset's ReduceStub holds an array of zeros
                // of the looked-up length.
                AssemblyTypePageScope.DisposeView(values, 1293625);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59547);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. It performs no test; it returns a newly constructed preset on
        /// each read.
        /// </summary>
        public static PluginSerializer TestDomain
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293658) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293662)];
                values[AssemblyTypePageScope.ToggleSolution(1293666)] = AssemblyTypePageScope.OrderVector(1293670);
                // If the second index is at or beyond the array length, this write throws after
                // the first element has already been set.
                values[AssemblyTypePageScope.ToggleSolution(1293678)] = AssemblyTypePageScope.OrderVector(1293682);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59576);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. It returns a preset built in the same order as the other
        /// two-write getters.
        /// </summary>
        public static PluginSerializer BuildConfig
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293690) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293694)];
                values[AssemblyTypePageScope.ToggleSolution(1293698)] = AssemblyTypePageScope.OrderVector(1293702);
                values[AssemblyTypePageScope.ToggleSolution(1293710)] = AssemblyTypePageScope.OrderVector(1293714);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                // PrintDrive here takes a key distinct from the AssemblyTypePageScope keys, and
                // its result is used only for DeployDomain.
                node.DeployDomain = VectorTypePageScope.PrintDrive(59603);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. Selecting a value from elsewhere plays no part: every input
        /// comes from keyed lookups.
        /// </summary>
        public static PluginSerializer SelectNetwork
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293722) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293726)];
                values[AssemblyTypePageScope.ToggleSolution(1293730)] = AssemblyTypePageScope.OrderVector(1293734);
                values[AssemblyTypePageScope.ToggleSolution(1293742)] = AssemblyTypePageScope.OrderVector(1293746);
                // The array is stored only once both element writes have succeeded.
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59630);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. It yields one preset, not a list; repeated reads produce
        /// separate objects.
        /// </summary>
        public static PluginSerializer ListLine
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293754) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293758)];
                values[AssemblyTypePageScope.ToggleSolution(1293762)] = AssemblyTypePageScope.OrderVector(1293766);
                // The second value is written at its own looked-up index, which may lie anywhere
                // within the array.
                values[AssemblyTypePageScope.ToggleSolution(1293774)] = AssemblyTypePageScope.OrderVector(1293778);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59657);
                node.OpenVector = attribute;
                return new PluginSerializer(node);
            }
        }

        /// <summary>
        /// Uses the two-write fill. It returns a newly built preset each time and searches no
        /// existing context.
        /// </summary>
        public static PluginSerializer FindContext
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1293786) != 0);
                ImageAttribute settings = attribute;
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1293790)];
                values[AssemblyTypePageScope.ToggleSolution(1293794)] = AssemblyTypePageScope.OrderVector(1293798);
                // After this write the array is complete and is stored in ReduceStub on the next
                // line.
                values[AssemblyTypePageScope.ToggleSolution(1293806)] = AssemblyTypePageScope.OrderVector(1293810);
                settings.ReduceStub = values;
                NodeSerializer node = new NodeSerializer();
                node.DeployDomain = VectorTypePageScope.PrintDrive(59684);
                node.OpenVector = attribute;
                // Like every getter here, it ends by passing the configured node to the
                // PluginSerializer constructor.
                return new PluginSerializer(node);
            }
        }
    }
}
