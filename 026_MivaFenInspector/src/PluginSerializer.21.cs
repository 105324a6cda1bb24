/*
 * Supplies a set of ready-made PluginSerializer presets as static read-only properties, each
 * building a new object graph every time it is read. Every getter follows one recipe: it creates
 * an ImageAttribute whose constructor flag is whether AssemblyTypePageScope.ToggleSolution returns
 * nonzero, allocates a double array sized by another ToggleSolution result, fills the array, and
 * attaches it as ReduceStub. It then wraps the image as OpenVector in a NodeSerializer whose
 * DeployDomain comes from VectorTypePageScope.PrintDrive. The array is filled in one of two ways:
 * most getters pass it to AssemblyTypePageScope.DisposeView, while the rest write one or two
 * elements directly, using ToggleSolution for each index and OrderVector for each value. The
 * getters store nothing themselves, so they can be read in any order, and presets differ only in
 * the numeric arguments they pass and in which fill style they use.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer UncheckWindow
        {
            // Each read runs the whole body again and allocates a new ImageAttribute, array,
            // NodeSerializer and PluginSerializer, so any caching of the result is left to the
            // caller.
            get
            {
                // The constructor gets a bool derived from an integer: any nonzero ToggleSolution
                // result, positive or negative, gives true, and only exactly 0 gives false.
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322871) != 0);
                // The length is decided at run time by ToggleSolution. A result of 0 yields an
                // empty array. A negative result makes the allocation throw OverflowException, and
                // then nothing after this line runs.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1322875)];
                // The array arrives with every element at 0.0, and DisposeView receives it
                // together with a separate key. Because arrays are passed by reference, whatever
                // DisposeView writes is what the image gets, and any slot it leaves alone is still
                // 0.0.
                AssemblyTypePageScope.DisposeView(values, 1322879);
                // ReduceStub is assigned only after the fill step, so the ImageAttribute is handed
                // the array in the state this getter finished with.
                image.ReduceStub = values;
                // The object initializer sets DeployDomain and OpenVector on the NodeSerializer
                // before it is passed to the PluginSerializer constructor, so that constructor
                // already sees both values.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81748), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer CleanDeployment
        {
            // Unlike UncheckWindow, this preset fills the array inline instead of calling
            // DisposeView, writing exactly two slots.
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322912) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1322916)];
                // Both the slot and the stored value are computed at run time, with ToggleSolution
                // choosing the index and OrderVector supplying the double. For a length of 2,
                // indices 0 and 1 are valid, while 2 or any negative index throws
                // IndexOutOfRangeException.
                values[AssemblyTypePageScope.ToggleSolution(1322920)] = AssemblyTypePageScope.OrderVector(1322924);
                // This write comes after the previous one, so if both ToggleSolution calls return
                // the same index, this value replaces the earlier one. Slots that neither write
                // touches keep their default 0.0.
                values[AssemblyTypePageScope.ToggleSolution(1322932)] = AssemblyTypePageScope.OrderVector(1322936);
                image.ReduceStub = values;
                // DeployDomain comes from this preset's own PrintDrive argument, and the wrapping
                // is otherwise identical to the other getters.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81777), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer PublishBitmap
        {
            // Same two-slot inline recipe as CleanDeployment, differing only in the arguments
            // passed to each helper.
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322944) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1322948)];
                // With a length of 3, this write and the next leave one slot at 0.0, or two slots
                // if both land on the same index.
                values[AssemblyTypePageScope.ToggleSolution(1322952)] = AssemblyTypePageScope.OrderVector(1322956);
                values[AssemblyTypePageScope.ToggleSolution(1322964)] = AssemblyTypePageScope.OrderVector(1322968);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81806), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ToggleOutline
        {
            // Back to the DisposeView recipe used by UncheckWindow, with only the keys and the
            // PrintDrive argument changed.
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322976) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1322980)];
                AssemblyTypePageScope.DisposeView(values, 1322984);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81835), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer OpenComponent
        {
            get
            {
                // A fresh ImageAttribute is built per read, and its flag depends solely on whether
                // this preset's ToggleSolution call yields zero.
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323017) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323021)];
                AssemblyTypePageScope.DisposeView(values, 1323025);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81864), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer PrintGroup
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323058) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323062)];
                // DisposeView gets the array by reference, so whatever it writes into the elements
                // is exactly what ReduceStub receives on the next line.
                AssemblyTypePageScope.DisposeView(values, 1323066);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81893), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer Build
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323099) != 0);
                // If ToggleSolution returns 0 here, DisposeView is handed an empty array, and
                // ReduceStub ends up with zero elements rather than null.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323103)];
                AssemblyTypePageScope.DisposeView(values, 1323107);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81922), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer InsertTemplate
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323140) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323144)];
                AssemblyTypePageScope.DisposeView(values, 1323148);
                image.ReduceStub = values;
                // The PluginSerializer is constructed from the finished NodeSerializer and
                // returned directly, without being stored in any field of this class.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81951), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer DeployCondition
        {
            get
            {
                // Calls run in a fixed order: the flag's ToggleSolution first, then the length,
                // then DisposeView, then PrintDrive. A throwing allocation therefore means neither
                // DisposeView nor PrintDrive is called for this read.
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323181) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323185)];
                AssemblyTypePageScope.DisposeView(values, 1323189);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81980), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ConnectFile
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323222) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323226)];
                // DisposeView is given a key different from the two ToggleSolution arguments
                // above, so the three calls in this getter each use their own argument.
                AssemblyTypePageScope.DisposeView(values, 1323230);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82009), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer LoadMethod
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323263) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323267)];
                AssemblyTypePageScope.DisposeView(values, 1323271);
                image.ReduceStub = values;
                // PrintDrive is evaluated only at this last step, after the image is complete, so
                // its result plays no part in sizing or filling the array.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82038), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer SortDatabase
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323304) != 0);
                // The array length is never written as a literal in these getters, so the size of
                // this preset's array is whatever ToggleSolution returns for this argument.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323308)];
                AssemblyTypePageScope.DisposeView(values, 1323312);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82067), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ReduceBuilder
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323345) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323349)];
                // The getter does no check on the array after DisposeView returns, so its length
                // and contents pass to the image unchanged.
                AssemblyTypePageScope.DisposeView(values, 1323353);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82096), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer UpdateBuilder
        {
            get
            {
                // There is no range check on the integer returned here: a result of 5 or of -1
                // both turn the flag on.
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323386) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323390)];
                AssemblyTypePageScope.DisposeView(values, 1323394);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82125), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ShowBitmap
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323427) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323431)];
                AssemblyTypePageScope.DisposeView(values, 1323435);
                image.ReduceStub = values;
                // Each getter creates its own NodeSerializer instance, so two presets never
                // receive the same NodeSerializer object from this code.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82154), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ViewFunction
        {
            get
            {
                // One of the inline presets: two slots are set directly rather than through
                // DisposeView.
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323468) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323472)];
                // With a length of 3, one slot is left at 0.0 because only two writes occur. The
                // index call on the left is evaluated before the OrderVector call on the right.
                values[AssemblyTypePageScope.ToggleSolution(1323476)] = AssemblyTypePageScope.OrderVector(1323480);
                values[AssemblyTypePageScope.ToggleSolution(1323488)] = AssemblyTypePageScope.OrderVector(1323492);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82183), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer OrderBuilder
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323500) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323504)];
                // Returns to the DisposeView recipe, with the same shape as the presets before
                // ViewFunction.
                AssemblyTypePageScope.DisposeView(values, 1323508);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82212), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer FreeComponent
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323541) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323545)];
                // As with every DisposeView preset, the array is filled before it is attached, so
                // ReduceStub never receives the bare zeroed array from this getter unless
                // DisposeView leaves it unchanged.
                AssemblyTypePageScope.DisposeView(values, 1323549);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82241), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer NavigateClient
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323582) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323586)];
                // DisposeView's return value, if it has one, is ignored. Only its effect on the
                // array matters for the result.
                AssemblyTypePageScope.DisposeView(values, 1323590);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82270), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer FormatComponent
        {
            get
            {
                // The flag and the array length come from two separate ToggleSolution calls, so
                // the flag can be true while the array is empty, or false while it has elements.
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323623) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323627)];
                AssemblyTypePageScope.DisposeView(values, 1323631);
                image.ReduceStub = values;
                // DeployDomain is the one value that does not pass through AssemblyTypePageScope,
                // since it comes from a different helper class.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82299), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer PublishPath
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323664) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323668)];
                // Same DisposeView step as its neighbours. Changing what this preset's array holds
                // means changing what DisposeView does for this key, not editing this getter.
                AssemblyTypePageScope.DisposeView(values, 1323672);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82328), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer PublishBookmark
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323705) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323709)];
                // An empty array here still reaches ReduceStub as a valid zero-length array,
                // because the allocation only throws for negative sizes.
                AssemblyTypePageScope.DisposeView(values, 1323713);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82357), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer PublishClient
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323746) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323750)];
                // Because the array is a local created in this getter, DisposeView is the only
                // code that can touch it before it is attached.
                AssemblyTypePageScope.DisposeView(values, 1323754);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82386), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ClearQueue
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323787) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323791)];
                // If DisposeView throws, the exception escapes the getter and no PluginSerializer
                // is returned for this read.
                AssemblyTypePageScope.DisposeView(values, 1323795);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82415), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ConnectClient
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323828) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323832)];
                // Reading this property twice calls DisposeView twice, once on each new array.
                AssemblyTypePageScope.DisposeView(values, 1323836);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82444), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ExitNode
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323869) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323873)];
                // Identical in shape to ClearQueue and ConnectClient above. Only the four numeric
                // arguments set this preset apart.
                AssemblyTypePageScope.DisposeView(values, 1323877);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82473), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer QuoteOutline
        {
            get
            {
                // The flag is evaluated before the array exists, so the ImageAttribute is
                // constructed first and only later given its ReduceStub.
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323910) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323914)];
                AssemblyTypePageScope.DisposeView(values, 1323918);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82502), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer ExitTreeNode
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323951) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323955)];
                // DisposeView runs before ReduceStub is set, so if it throws, the image built
                // above is discarded without ever receiving an array.
                AssemblyTypePageScope.DisposeView(values, 1323959);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82531), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer CopyConfig
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1323992) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1323996)];
                AssemblyTypePageScope.DisposeView(values, 1324000);
                image.ReduceStub = values;
                // NodeSerializer is created inside the constructor call, so the PluginSerializer
                // receives an object that no other code holds a reference to at that point.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82560), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer RegisterStore
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324033) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324037)];
                // The key passed to DisposeView is the one after this getter's length key,
                // following the same spacing as the other DisposeView presets.
                AssemblyTypePageScope.DisposeView(values, 1324041);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82589), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer DisableActivator
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324074) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324078)];
                AssemblyTypePageScope.DisposeView(values, 1324082);
                image.ReduceStub = values;
                // As elsewhere, a preset's DeployDomain depends only on its PrintDrive argument,
                // not on the array or the flag.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82618), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer DisconnectSymbol
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324115) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324119)];
                // Same fill step again. A zero-length array is passed through without any special
                // handling.
                AssemblyTypePageScope.DisposeView(values, 1324123);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82647), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer OpenSymbol
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324156) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324160)];
                // The array is typed double, so whatever DisposeView stores is kept as a double
                // value in each slot.
                AssemblyTypePageScope.DisposeView(values, 1324164);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82676), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer AttachBookmark
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324197) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324201)];
                // The getter never reads the array back, so its contents matter only to whatever
                // later uses ReduceStub.
                AssemblyTypePageScope.DisposeView(values, 1324205);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82705), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer UpdateMenu
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324238) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324242)];
                // This is the last DisposeView preset before the run of inline ones that begins
                // with LoadAssembly.
                AssemblyTypePageScope.DisposeView(values, 1324246);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82734), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer LoadAssembly
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324279) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324283)];
                // Only one slot is written here, unlike the two-slot presets. With a length of 4,
                // three slots stay at 0.0, and an index outside 0 to length minus 1 throws
                // IndexOutOfRangeException.
                values[AssemblyTypePageScope.ToggleSolution(1324287)] = AssemblyTypePageScope.OrderVector(1324291);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82763), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer SelectOutline
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324299) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324303)];
                // Two inline writes, as in CleanDeployment. The first chooses its slot through
                // ToggleSolution before OrderVector supplies the value.
                values[AssemblyTypePageScope.ToggleSolution(1324307)] = AssemblyTypePageScope.OrderVector(1324311);
                // A second write landing on the same index as the first replaces it, leaving the
                // array with just one non-default slot.
                values[AssemblyTypePageScope.ToggleSolution(1324319)] = AssemblyTypePageScope.OrderVector(1324323);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82792), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer CopyAction
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324331) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324335)];
                // DisposeView recipe again, between two inline presets. The choice of recipe is
                // fixed per property, not decided at run time.
                AssemblyTypePageScope.DisposeView(values, 1324339);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82821), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer TestAddin
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324372) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324376)];
                // Two-slot inline fill. With a length of 2 and distinct indices 0 and 1, every
                // slot ends up holding an OrderVector value and none stays at 0.0.
                values[AssemblyTypePageScope.ToggleSolution(1324380)] = AssemblyTypePageScope.OrderVector(1324384);
                values[AssemblyTypePageScope.ToggleSolution(1324392)] = AssemblyTypePageScope.OrderVector(1324396);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82850), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer RegisterPlugin
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324404) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324408)];
                // The array is filled through DisposeView, so this preset does not call
                // OrderVector at all.
                AssemblyTypePageScope.DisposeView(values, 1324412);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82879), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer UncheckContext
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324445) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324449)];
                // Same DisposeView step as RegisterPlugin. Only the numeric arguments differ.
                AssemblyTypePageScope.DisposeView(values, 1324453);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82908), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer UncheckPath
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324486) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324490)];
                // A negative length from the call above would already have thrown, so DisposeView
                // only ever receives an array of zero or more elements.
                AssemblyTypePageScope.DisposeView(values, 1324494);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82937), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer RemoveReference
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324527) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324531)];
                // No field is set here, so reading this property has no effect on the other
                // presets beyond what the helper calls themselves do.
                AssemblyTypePageScope.DisposeView(values, 1324535);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82966), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer CleanDomain
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324568) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324572)];
                // Last DisposeView preset in this class, and the remaining getters all fill their
                // arrays inline.
                AssemblyTypePageScope.DisposeView(values, 1324576);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(82995), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer DetachSolution
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324609) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324613)];
                // Inline two-slot fill. An out-of-range index from either ToggleSolution call
                // throws before ReduceStub is set.
                values[AssemblyTypePageScope.ToggleSolution(1324617)] = AssemblyTypePageScope.OrderVector(1324621);
                values[AssemblyTypePageScope.ToggleSolution(1324629)] = AssemblyTypePageScope.OrderVector(1324633);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(83022), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer SplitNode
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324641) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324645)];
                // Single inline write like LoadAssembly. Every other slot of the array keeps 0.0
                // when it is attached.
                values[AssemblyTypePageScope.ToggleSolution(1324649)] = AssemblyTypePageScope.OrderVector(1324653);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(83049), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer NavigateAssistant
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324661) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324665)];
                // Two direct writes. The later one wins if both ToggleSolution calls pick the same
                // slot.
                values[AssemblyTypePageScope.ToggleSolution(1324669)] = AssemblyTypePageScope.OrderVector(1324673);
                values[AssemblyTypePageScope.ToggleSolution(1324681)] = AssemblyTypePageScope.OrderVector(1324685);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(83076), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer DisableBitmap
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324693) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324697)];
                // Same two-slot recipe as NavigateAssistant. For a length of 5 with distinct
                // indices, three slots remain 0.0.
                values[AssemblyTypePageScope.ToggleSolution(1324701)] = AssemblyTypePageScope.OrderVector(1324705);
                values[AssemblyTypePageScope.ToggleSolution(1324713)] = AssemblyTypePageScope.OrderVector(1324717);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(83103), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer DetachControl
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324725) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324729)];
                // Only one slot is written. A zero-length array here makes this write throw
                // IndexOutOfRangeException, because no index is valid.
                values[AssemblyTypePageScope.ToggleSolution(1324733)] = AssemblyTypePageScope.OrderVector(1324737);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(83130), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer NavigateNode
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324745) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324749)];
                // Two inline writes again, with each index decided by ToggleSolution and each
                // value by OrderVector.
                values[AssemblyTypePageScope.ToggleSolution(1324753)] = AssemblyTypePageScope.OrderVector(1324757);
                values[AssemblyTypePageScope.ToggleSolution(1324765)] = AssemblyTypePageScope.OrderVector(1324769);
                image.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(83157), OpenVector = image });
            }
        }

        /// <summary>
        /// Gets a instance of PluginSerializer.
        /// </summary>
        public static PluginSerializer DisableStub
        {
            get
            {
                ImageAttribute image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1324777) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1324781)];
                // Final preset, using the two-slot inline recipe. With a length of 1, both writes
                // must target index 0, or one of them throws.
                values[AssemblyTypePageScope.ToggleSolution(1324785)] = AssemblyTypePageScope.OrderVector(1324789);
                values[AssemblyTypePageScope.ToggleSolution(1324797)] = AssemblyTypePageScope.OrderVector(1324801);
                image.ReduceStub = values;
                // As in every getter, the finished image becomes OpenVector, and the
                // PluginSerializer wrapping it is returned without being stored.
                return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(83184), OpenVector = image });
            }
        }
    }
}
