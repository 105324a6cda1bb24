/*
 * Supplies ready-made PluginSerializer instances as static properties, each built on demand in
 * three stages. First an ImageAttribute is built, with a flag and a double array taken from
 * AssemblyTypePageScope lookups keyed by integer constants. Next a NodeSerializer carries that
 * ImageAttribute in OpenVector, next to a DeployDomain value looked up through
 * VectorTypePageScope.PrintDrive. Last, a PluginSerializer wraps the NodeSerializer. Nothing is
 * cached and no state is shared between properties, so every read builds new objects. Most
 * properties fill the array through AssemblyTypePageScope.DisposeView, while five write two
 * looked-up elements with ToggleSolution and OrderVector.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Each read runs the whole getter again, so callers get a new PluginSerializer,
        /// NodeSerializer, ImageAttribute and array every time; nothing here is kept or reused
        /// between reads of ExitWindow.
        /// </summary>
        public static PluginSerializer ExitWindow
        {
            get
            {
                // The flag passed to ImageAttribute is the integer from ToggleSolution tested
                // against zero: a result of 0 gives false, and any other value, 1 or -3 alike,
                // gives true.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310004) != 0);
                // The array length is looked up at run time rather than fixed. A result of 0
                // yields an empty array, and a negative result makes the array creation throw
                // OverflowException before any further object is built.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310008)];
                // DisposeView receives the fresh array with its own key and runs before the array
                // reaches ReduceStub, so whatever it writes is already present when the setter
                // gets the reference. Elements it leaves alone stay 0.0, the default for a new
                // double array.
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310012);
                // ReduceStub is set before the attribute is passed to the NodeSerializer below, so
                // the NodeSerializer is given an ImageAttribute whose array is already attached.
                imageAttribute1.ReduceStub = reduceStub1;

                // NodeSerializer is created with its parameterless constructor and then set up
                // property by property; both values are in place before it is passed on.
                NodeSerializer nodeSerializer1 = new NodeSerializer();
                // DeployDomain comes from a separate lookup, VectorTypePageScope.PrintDrive, with
                // its own key. Across these properties every PrintDrive key differs, rising from
                // 72194 here to 73654 in BatchBuildNode.
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72194);
                // OpenVector holds the ImageAttribute built above, which links the flag and the
                // array to this NodeSerializer.
                nodeSerializer1.OpenVector = imageAttribute1;

                // The PluginSerializer is constructed last, around the fully set NodeSerializer;
                // nothing else in the getter touches it afterwards.
                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Differs from ExitWindow only in the keys it passes. A change to this way of building has
        /// to be repeated in every such property, since no shared helper in this class builds them.
        /// </summary>
        public static PluginSerializer InsertBuilder
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310045) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310049)];
                // When the 1310049 lookup gives a length of 0, the array DisposeView receives here
                // is empty.
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310053);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72221);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Two reads of AllocateAssembly are never reference-equal, since each getter run ends in a
        /// new PluginSerializer; code that compares results by reference will see them as
        /// different.
        /// </summary>
        public static PluginSerializer AllocateAssembly
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310086) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310090)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310094);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72248);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Nothing is computed ahead of time, so a failing lookup in this property, such as a
        /// negative length from 1310131 throwing OverflowException, surfaces on read rather than
        /// when the class is first used.
        /// </summary>
        public static PluginSerializer ReduceDeployment
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310127) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310131)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310135);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72275);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Unlike the DisposeView properties, this one fills its array by hand. Two elements are
        /// written, each with a looked-up position and a looked-up value, and every other element
        /// keeps 0.0.
        /// </summary>
        public static PluginSerializer FormatSelection
        {
            get
            {
                // As in the other properties, only a lookup result of exactly 0 yields a false
                // flag.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310168) != 0);
                // The length from 1310172 must be greater than both positions looked up below, or
                // the writes throw IndexOutOfRangeException; a length of 2, for example, admits
                // only positions 0 and 1.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310172)];
                // Position and value come from two different helpers: ToggleSolution supplies the
                // int index and OrderVector the double stored there. C# evaluates the index
                // expression before the right-hand side, so the position lookup runs first.
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310176)] = AssemblyTypePageScope.OrderVector(1310180);
                // If this position equals the previous one, this write replaces the earlier value
                // and only one element is set; with distinct positions such as 0 and 1, both
                // values survive.
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310188)] = AssemblyTypePageScope.OrderVector(1310192);
                // The reference is attached only after both writes, so the setter receives the
                // completed array.
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72302);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Built the same way as FormatSelection, writing two looked-up positions instead of
        /// calling DisposeView.
        /// </summary>
        public static PluginSerializer DisposeTemplate
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310200) != 0);
                // With a length of 3 from this lookup and positions 0 and 2 below, element 1 stays
                // 0.0, since only two writes are made.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310204)];
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310208)] = AssemblyTypePageScope.OrderVector(1310212);
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310220)] = AssemblyTypePageScope.OrderVector(1310224);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72329);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The third hand-filled property; flag, length, both positions and both values all come
        /// from its own keys, 1310232 through 1310256.
        /// </summary>
        public static PluginSerializer NavigateDeployment
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310232) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310236)];
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310240)] = AssemblyTypePageScope.OrderVector(1310244);
                // The two writes are independent lookups and neither checks the other's result, so
                // a repeated position goes undetected here and simply overwrites.
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310252)] = AssemblyTypePageScope.OrderVector(1310256);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72356);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Returns to the DisposeView way of filling; of the properties after this one, only
        /// OrderDialog and CopyDrive write elements by index.
        /// </summary>
        public static PluginSerializer DisposeAssembly
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310264) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310268)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310272);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72383);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer LoadImage
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310305) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310309)];
                // DisposeView is called as a statement and any return value is discarded; the
                // property relies only on what it leaves in the array.
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310313);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72412);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Static and argument-free, so what it returns depends only on what the lookup helpers
        /// give for its four keys.
        /// </summary>
        public static PluginSerializer ShowSolution
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310346) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310350)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310354);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72441);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// PrintDrive runs on every read and its result is not stored, so if it returned different
        /// values over time, successive reads would carry different DeployDomain values.
        /// </summary>
        public static PluginSerializer LoadTreeNode
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310387) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310391)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310395);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72470);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer GenerateMenu
        {
            get
            {
                // A ToggleSolution(1310428) result of 5 becomes true for the ImageAttribute
                // constructor; only the exact value 0 becomes false.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310428) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310432)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310436);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72499);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer ViewDirectory
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310469) != 0);
                // The array is created at the length returned for 1310473 and never resized
                // afterwards, so any writes DisposeView makes must fall within that length.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310473)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310477);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72528);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Filled by hand like FormatSelection: positions from 1310518 and 1310530, values from
        /// 1310522 and 1310534, in an array whose length comes from 1310514.
        /// </summary>
        public static PluginSerializer OrderDialog
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310510) != 0);
                // If this length lookup gave 1, both positions would have to be 0 to avoid an
                // exception, and the second write would then overwrite the first.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310514)];
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310518)] = AssemblyTypePageScope.OrderVector(1310522);
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310530)] = AssemblyTypePageScope.OrderVector(1310534);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72557);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Any exception from DisposeView propagates out of this getter unhandled, and no
        /// PluginSerializer is returned for that read.
        /// </summary>
        public static PluginSerializer SearchEmulator
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310542) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310546)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310550);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72586);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer SaveForm
        {
            get
            {
                // The ImageAttribute is constructed before its array exists, so its constructor
                // sees only the flag; ReduceStub arrives afterwards through the setter.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310583) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310587)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310591);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72613);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The NodeSerializer built here is reachable by callers only through the returned
        /// PluginSerializer, since the getter keeps no other reference to it.
        /// </summary>
        public static PluginSerializer CleanAction
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310624) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310628)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310632);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72640);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// If the lookups for 1310665 and 1310669 both return 0, the result carries a false flag
        /// and an empty array, which still passes through DisposeView and onto ReduceStub.
        /// </summary>
        public static PluginSerializer QuoteTextFile
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310665) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310669)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310673);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72667);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer JoinTreeNode
        {
            get
            {
                // The constructor argument is evaluated first, so an exception from
                // ToggleSolution(1310706) stops the getter before any object is created.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310706) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310710)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310714);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72694);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The ImageAttribute stays local to this getter and reaches callers only through
        /// OpenVector on the NodeSerializer inside the returned PluginSerializer.
        /// </summary>
        public static PluginSerializer ReduceActivator
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310747) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310751)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310755);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72721);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The last hand-filled property here; the positions from 1310796 and 1310808 must both be
        /// below the length from 1310792.
        /// </summary>
        public static PluginSerializer CopyDrive
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310788) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310792)];
                // For a length of 2 with positions 1 then 0, element 1 receives
                // OrderVector(1310800) and element 0 receives OrderVector(1310812), and the array
                // ends fully written.
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310796)] = AssemblyTypePageScope.OrderVector(1310800);
                reduceStub1[AssemblyTypePageScope.ToggleSolution(1310808)] = AssemblyTypePageScope.OrderVector(1310812);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72748);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// PrintDrive is only ever given literal constants in these properties, so this
        /// DeployDomain depends entirely on what that helper returns for 72775.
        /// </summary>
        public static PluginSerializer SearchProject
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310820) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310824)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310828);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72775);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer SelectDrive
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310861) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310865)];
                // Arrays are reference types, so any writes DisposeView makes land in the same
                // array that ReduceStub receives next; nothing is copied in between.
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310869);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72804);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// A caller that reads this property inside a loop builds a new set of objects on every
        /// pass and should keep a local variable when one instance is wanted.
        /// </summary>
        public static PluginSerializer RemoveToolbox
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310902) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310906)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310910);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72833);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The keys 1310943, 1310947 and 1310951 are each used only here; no key in these
        /// properties is shared between two of them.
        /// </summary>
        public static PluginSerializer InsertPath
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310943) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310947)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310951);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72862);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer DeployNode
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1310984) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1310988)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1310992);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                // DeployDomain and OpenVector are both assigned before the PluginSerializer
                // constructor runs, so it never receives a NodeSerializer that is only partly set.
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72891);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer CloneComponent
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311025) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311029)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311033);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                // PrintDrive runs after the ImageAttribute and its array are complete, so if it
                // throws, the array lookup and fill have already run.
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72920);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The values DisposeView stores are not checked anywhere in this getter before ReduceStub
        /// receives them.
        /// </summary>
        public static PluginSerializer EditProject
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311066) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311070)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311074);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72949);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer ConnectActivity
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311107) != 0);
                // A length of 4 from 1310111 gives four 0.0 elements before DisposeView runs; only
                // the elements DisposeView writes differ from 0.0 afterwards.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311111)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311115);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(72978);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The three AssemblyTypePageScope calls run in source order, flag first, then length, then
        /// fill, each with its own key.
        /// </summary>
        public static PluginSerializer BuildSymbol
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311148) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311152)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311156);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73007);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer PrintConnection
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311189) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311193)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311197);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                // DeployDomain is set before OpenVector, although neither assignment reads the
                // value set by the other.
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73036);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// A new array on each read means DisposeView never sees values from an earlier InsertImage
        /// read; every call starts from all-0.0 elements.
        /// </summary>
        public static PluginSerializer InsertImage
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311230) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311234)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311238);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73065);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Apart from its name, CopyAspect differs from InsertImage only in the four integer keys
        /// it passes to the lookup helpers.
        /// </summary>
        public static PluginSerializer CopyAspect
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311271) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311275)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311279);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73094);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The class derives from TextFileLoader, so the returned PluginSerializer can be used
        /// wherever a TextFileLoader is expected.
        /// </summary>
        public static PluginSerializer UpdateFunction
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311312) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311316)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311320);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73123);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// No step is wrapped in try or catch, so a failing lookup, constructor or setter surfaces
        /// unchanged to whoever reads FormatTextFile.
        /// </summary>
        public static PluginSerializer FormatTextFile
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311353) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311357)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311361);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73152);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer FreeImage
        {
            get
            {
                // The flag and the array length are separate lookups, so a true flag does not
                // imply a non-empty array, nor a false flag an empty one.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311394) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311398)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311402);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73181);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer DeleteDevice
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311435) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311439)];
                // Here the array is filled by one call, not by indexed writes, so this getter
                // computes no index of its own that could fall outside the array.
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311443);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73208);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Apart from the Exit prefix, ExitTemplate has nothing in common with ExitWindow; its
        /// keys, and so the values it gets back, are its own.
        /// </summary>
        public static PluginSerializer ExitTemplate
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311476) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311480)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311484);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73235);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer JoinCommand
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311517) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311521)];
                // Key 1311525 reaches DisposeView together with the array whose length came from
                // 1311521 on the line before.
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311525);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73262);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer PublishEditor
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311558) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311562)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311566);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73289);
                nodeSerializer1.OpenVector = imageAttribute1;

                // The PluginSerializer constructor is the only place the NodeSerializer is handed
                // on, and nothing is set on the PluginSerializer after it is built.
                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Reading ShowPath and then ShowSolution builds two unrelated sets of objects that share
        /// no array or attribute instance, even if their lookups return equal values.
        /// </summary>
        public static PluginSerializer ShowPath
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311599) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311603)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311607);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73316);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer BatchBuildPage
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311640) != 0);
                // The length lookup for 1311644 is evaluated once per read; the array size cannot
                // change later, even if ToggleSolution returned a different value on a later call.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311644)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311648);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73343);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer UpdateTextFile
        {
            get
            {
                // The flag is fixed at construction through the ImageAttribute constructor,
                // whereas the array is set later through the ReduceStub property.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311681) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311685)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311689);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73370);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer SplitComponent
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311722) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311726)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311730);
                // ReduceStub is set before the attribute is attached through OpenVector, so the
                // NodeSerializer receives the attribute with its array already in place.
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73399);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer CheckGroup
        {
            get
            {
                // A ToggleSolution(1311763) result of -1 gives a true flag, the same as 1, because
                // the != 0 test ignores the sign.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311763) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311767)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311771);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73428);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer TestMemory
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311804) != 0);
                // A length of 0 from 1311808 is valid and gives an empty array, whereas a negative
                // length throws before DisposeView runs.
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311808)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311812);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73457);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Three lookups feed the ImageAttribute and one feeds the NodeSerializer, so four helper
        /// calls decide all the values this property returns.
        /// </summary>
        public static PluginSerializer EditActivator
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311845) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311849)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311853);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73486);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// Built the same way as EditActivator, so reading both properties makes eight lookup calls
        /// in total, four each.
        /// </summary>
        public static PluginSerializer FindActivator
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311886) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311890)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311894);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73515);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer RegisterView
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311927) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311931)];
                // Key 1311935 goes to DisposeView with the array whose size came from the 1311931
                // lookup just before it.
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311935);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73544);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer LoadMenuItem
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1311968) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1311972)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1311976);
                imageAttribute1.ReduceStub = reduceStub1;

                // The NodeSerializer is built only after the ImageAttribute is finished, so no
                // step of its setup can see a half-filled array.
                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73573);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        public static PluginSerializer CloneMemory
        {
            get
            {
                // An exception from ToggleSolution(1312009) or the ImageAttribute constructor
                // means the length lookup and the fill never run, since both come after it.
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312009) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1312013)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1312017);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73600);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// All four keys are literal constants, so the only way this property's values can differ
        /// from run to run is through what the lookup helpers return for them.
        /// </summary>
        public static PluginSerializer EnableForm
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312050) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1312054)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1312058);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73627);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }

        /// <summary>
        /// The last property here; it uses the highest keys of any property, 1312091 through
        /// 1312099 for the ImageAttribute and 73654 for PrintDrive.
        /// </summary>
        public static PluginSerializer BatchBuildNode
        {
            get
            {
                ImageAttribute imageAttribute1 = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1312091) != 0);
                double[] reduceStub1 = new double[AssemblyTypePageScope.ToggleSolution(1312095)];
                AssemblyTypePageScope.DisposeView(reduceStub1, 1312099);
                imageAttribute1.ReduceStub = reduceStub1;

                NodeSerializer nodeSerializer1 = new NodeSerializer();
                nodeSerializer1.DeployDomain = VectorTypePageScope.PrintDrive(73654);
                nodeSerializer1.OpenVector = imageAttribute1;

                return new PluginSerializer(nodeSerializer1);
            }
        }
    }
}
