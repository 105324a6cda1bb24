/*
 * Builds a set of named PluginSerializer presets, one per static property, each built fresh when
 * its getter runs. Every getter follows the same recipe. It creates an ImageAttribute whose flag
 * comes from testing a ToggleSolution result against zero. It sizes a double array from another
 * ToggleSolution result, fills it, and stores it in the attribute's ReduceStub. It then wraps the
 * attribute, together with a PrintDrive result, in a NodeSerializer and hands that to the
 * PluginSerializer constructor. The array is filled in one of two ways: by passing it to
 * DisposeView with a key, or by writing two OrderVector results at indices that ToggleSolution
 * returns. The getters keep their work in locals and share no fields.
 */
using DevExpress.XtraEditors;
using System.CodeDom.Compiler;
namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        public static PluginSerializer CloneControl
        {
            get
            {
                // The constructor receives a bool. Any nonzero ToggleSolution result gives true
                // and only zero gives false, so the exact size of the result is dropped at this
                // point.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295538) != 0);
                // This is a second name for the same ImageAttribute, not a new object. Setting
                // ReduceStub through it below changes the instance that the initializer later puts
                // into OpenVector, so both names must keep referring to one attribute.
                ImageAttribute imageAttribute2 = imageAttribute;
                // The length comes from a call rather than a literal. A negative result makes the
                // allocation throw OverflowException and the getter returns nothing. A zero result
                // gives an empty array that still goes on to ReduceStub.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1295542)];
                // DisposeView receives the array reference plus a key, and it is the only step in
                // this preset that writes into the array. Any slot it leaves alone keeps 0.0, the
                // default for a new double array.
                AssemblyTypePageScope.DisposeView(obj, 1295546);
                // ReduceStub is assigned only after the fill step, so the array handed over
                // already holds whatever DisposeView wrote.
                imageAttribute2.ReduceStub = obj;
                // Each read allocates a new NodeSerializer and a new PluginSerializer, and nothing
                // is cached. Two reads of CloneControl therefore give two distinct objects built
                // by the same steps. The initializer sets DeployDomain and then OpenVector on the
                // NodeSerializer before the outer constructor runs.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61046),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer FindProcess
        {
            get
            {
                // The flag is derived the same way as in CloneControl: it is true whenever this
                // ToggleSolution result is nonzero.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295579) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // In this preset the array is sized by one call and then filled slot by slot, not
                // through DisposeView.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1295583)];
                // ToggleSolution chooses the slot and OrderVector supplies the double stored
                // there. If the index falls outside 0 to length minus 1, the write throws
                // IndexOutOfRangeException before any serializer is built.
                obj[AssemblyTypePageScope.ToggleSolution(1295587)] = AssemblyTypePageScope.OrderVector(1295591);
                // Only two slots are written. For example, with a length of 3 and indices 0 and 1,
                // slot 2 stays 0.0. If both index calls return the same value, this write
                // overwrites the previous one.
                obj[AssemblyTypePageScope.ToggleSolution(1295599)] = AssemblyTypePageScope.OrderVector(1295603);
                imageAttribute2.ReduceStub = obj;
                // Each preset passes its own key to PrintDrive, and that result becomes the
                // DeployDomain of the returned serializer.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61073),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ListContext
        {
            get
            {
                // The attribute's flag is fixed here at construction. ReduceStub is the only
                // member this getter sets afterwards.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295611) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1295615)];
                // The slot and the value come from separate calls, so changing one key moves the
                // value to another slot while changing the other key alters the stored number.
                obj[AssemblyTypePageScope.ToggleSolution(1295619)] = AssemblyTypePageScope.OrderVector(1295623);
                obj[AssemblyTypePageScope.ToggleSolution(1295631)] = AssemblyTypePageScope.OrderVector(1295635);
                // The attribute is fully configured before the object initializer runs, so
                // OpenVector receives it with ReduceStub already set.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61100),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer BatchBuildDomain
        {
            get
            {
                // The same two-step pattern follows: build the flagged attribute, then build and
                // attach its array.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295643) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // With a length of 1 and two distinct indices, at least one of the following
                // writes throws IndexOutOfRangeException. The length must exceed both index
                // results.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1295647)];
                obj[AssemblyTypePageScope.ToggleSolution(1295651)] = AssemblyTypePageScope.OrderVector(1295655);
                // The second OrderVector result lands at its own ToggleSolution index. Any slot
                // not named by either index keeps 0.0.
                obj[AssemblyTypePageScope.ToggleSolution(1295663)] = AssemblyTypePageScope.OrderVector(1295667);
                imageAttribute2.ReduceStub = obj;
                // A new PluginSerializer is created on every access. Callers that want one shared
                // instance must keep the returned reference themselves.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61127),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer RemovePartition
        {
            get
            {
                // This is a DisposeView preset like CloneControl. Only the keys passed to each
                // call differ.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295675) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // This local is named obj2 where other getters use obj. It plays the same role as
                // the array in the other DisposeView presets.
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1295679)];
                // The array is filled by DisposeView, so its contents depend entirely on that call
                // and on the key it receives.
                AssemblyTypePageScope.DisposeView(obj2, 1295683);
                imageAttribute2.ReduceStub = obj2;
                // The attribute reaches NodeSerializer through the imageAttribute name, which
                // refers to the same object configured through imageAttribute2.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61154),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer Allocate
        {
            get
            {
                // Only whether this result is zero matters to the attribute's flag.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295716) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1295720)];
                // After this call returns, the array is stored as is. No slot is written in this
                // getter apart from whatever DisposeView does.
                AssemblyTypePageScope.DisposeView(obj2, 1295724);
                imageAttribute2.ReduceStub = obj2;
                // DeployDomain is set from PrintDrive with this preset's own key. The value is
                // assigned inside the object initializer, before the NodeSerializer is passed on.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61181),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ResolvePartition
        {
            get
            {
                // This starts the same DisposeView recipe as Allocate, with its own keys for the
                // flag, the length and the fill.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295757) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1295761)];
                // If DisposeView throws, the exception leaves the getter and no serializer is
                // returned for this preset.
                AssemblyTypePageScope.DisposeView(obj2, 1295765);
                imageAttribute2.ReduceStub = obj2;
                // The construction order is inner NodeSerializer, then its two members, then the
                // outer PluginSerializer. The outer object only ever sees a fully initialized
                // NodeSerializer.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61208),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer DisableTeltanex
        {
            get
            {
                // The flag is computed here and never changed later in the getter.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295798) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // An array length of zero is allowed by the language. In that case DisposeView
                // receives an empty array.
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1295802)];
                AssemblyTypePageScope.DisposeView(obj2, 1295806);
                imageAttribute2.ReduceStub = obj2;
                // This getter's PrintDrive key leads to its own DeployDomain, as in every other
                // preset.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61235),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer DisconnectWindow
        {
            get
            {
                // This is a two-value preset: the flag is set here, then two slots of the array
                // are written directly.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295839) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // The length must be large enough for both index results used on the next two
                // lines, or the getter throws.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1295843)];
                // The first write stores an OrderVector result at a slot chosen by ToggleSolution.
                obj[AssemblyTypePageScope.ToggleSolution(1295847)] = AssemblyTypePageScope.OrderVector(1295851);
                // This is the second and last direct write. Remaining slots default to 0.0, so
                // with a length of 4 and indices 0 and 1, slots 2 and 3 stay 0.0.
                obj[AssemblyTypePageScope.ToggleSolution(1295859)] = AssemblyTypePageScope.OrderVector(1295863);
                imageAttribute2.ReduceStub = obj;
                // The returned serializer is new on each read, and its NodeSerializer and
                // attribute are new as well.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61262),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer DeleteForm
        {
            get
            {
                // Same flag rule as everywhere in this class: nonzero means true.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295871) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1295875)];
                // The two writes run in source order. If both target the same slot, the value from
                // the following line is the one that remains.
                obj[AssemblyTypePageScope.ToggleSolution(1295879)] = AssemblyTypePageScope.OrderVector(1295883);
                obj[AssemblyTypePageScope.ToggleSolution(1295891)] = AssemblyTypePageScope.OrderVector(1295895);
                // ReduceStub receives the array only after both slots have been written.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61289),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ToggleView
        {
            get
            {
                // This begins another two-value preset with keys distinct from DeleteForm's.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295903) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // The array is created with all slots at 0.0 before the two writes below.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1295907)];
                obj[AssemblyTypePageScope.ToggleSolution(1295911)] = AssemblyTypePageScope.OrderVector(1295915);
                // This is the second slot's value. As in the other two-value presets, only the two
                // indexed positions are set.
                obj[AssemblyTypePageScope.ToggleSolution(1295923)] = AssemblyTypePageScope.OrderVector(1295927);
                imageAttribute2.ReduceStub = obj;
                // Reading ToggleView twice runs the whole sequence twice, calling every helper
                // again and allocating new objects.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61316),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer RemoveFunction
        {
            get
            {
                // This is a DisposeView preset. The attribute flag comes from the ToggleSolution
                // result tested against zero.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295935) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1295939)];
                // The key passed to DisposeView differs from the keys used for the flag and the
                // length.
                AssemblyTypePageScope.DisposeView(obj2, 1295943);
                imageAttribute2.ReduceStub = obj2;
                // PrintDrive is called once per read and its result is stored directly in
                // DeployDomain.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61343),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer PublishOutline
        {
            get
            {
                // Same recipe as RemoveFunction. The two differ only in the keys passed to each
                // helper.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1295976) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // The length is fixed for this array once allocated. DisposeView cannot resize it,
                // because it receives the reference and not a ref parameter.
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1295980)];
                AssemblyTypePageScope.DisposeView(obj2, 1295984);
                imageAttribute2.ReduceStub = obj2;
                // The attribute configured above becomes OpenVector. No other object in this
                // getter holds it afterwards.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61370),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer CloseNetwork
        {
            get
            {
                // The flag is derived once and stays as constructed for the lifetime of this
                // attribute within the getter.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296017) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296021)];
                // All filling for this preset happens inside DisposeView. The getter writes no
                // slot itself.
                AssemblyTypePageScope.DisposeView(obj2, 1296025);
                imageAttribute2.ReduceStub = obj2;
                // A new pair of NodeSerializer and PluginSerializer is built for CloseNetwork on
                // every access.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61397),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer DeletePartition
        {
            get
            {
                // This is a DisposeView preset like CloseNetwork, with its own set of keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296058) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296062)];
                // If DisposeView leaves the array untouched, ReduceStub still receives a correctly
                // sized array of zeros.
                AssemblyTypePageScope.DisposeView(obj2, 1296066);
                imageAttribute2.ReduceStub = obj2;
                // DeployDomain comes from this getter's PrintDrive key, so presets can be told
                // apart by that value.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61424),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer IncreasePane
        {
            get
            {
                // This is a two-value preset. The flag is fixed here before the array is built.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296099) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296103)];
                // Index and value come from separate calls, so an out-of-range index fails here,
                // before OrderVector's result is stored.
                obj[AssemblyTypePageScope.ToggleSolution(1296107)] = AssemblyTypePageScope.OrderVector(1296111);
                // This is the last write. Slots other than the two indices keep 0.0.
                obj[AssemblyTypePageScope.ToggleSolution(1296119)] = AssemblyTypePageScope.OrderVector(1296123);
                imageAttribute2.ReduceStub = obj;
                // The returned object is independent of every other preset's result.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61451),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer OpenCommand
        {
            get
            {
                // Same flag rule: true for any nonzero ToggleSolution result.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296131) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // The array length is looked up separately from the two indices, and both indices
                // must fall below it.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296135)];
                obj[AssemblyTypePageScope.ToggleSolution(1296139)] = AssemblyTypePageScope.OrderVector(1296143);
                // If this index equals the one on the previous line, the first value is lost and
                // only this OrderVector result remains.
                obj[AssemblyTypePageScope.ToggleSolution(1296151)] = AssemblyTypePageScope.OrderVector(1296155);
                imageAttribute2.ReduceStub = obj;
                // This getter's PrintDrive key is 61480, which is 29 above IncreasePane's 61451.
                // Several neighbouring presets step by 27 instead, so keys cannot be predicted
                // from their position.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61480),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer OrderXmlFile
        {
            get
            {
                // This starts another two-value preset, built like OpenCommand with its own keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296163) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296167)];
                // The first slot is written from OrderVector. Its position depends only on the
                // ToggleSolution result.
                obj[AssemblyTypePageScope.ToggleSolution(1296171)] = AssemblyTypePageScope.OrderVector(1296175);
                obj[AssemblyTypePageScope.ToggleSolution(1296183)] = AssemblyTypePageScope.OrderVector(1296187);
                // The array goes on to ReduceStub with exactly two slots set and the rest at 0.0.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61509),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer SelectToolbox
        {
            get
            {
                // The flag is constructed from the nonzero test and not touched again.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296195) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // This is a fresh array on each read, so values written here never carry over
                // between reads of SelectToolbox.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296199)];
                obj[AssemblyTypePageScope.ToggleSolution(1296203)] = AssemblyTypePageScope.OrderVector(1296207);
                // This second write completes the array. For a length of 2 with indices 0 and 1,
                // every slot ends up set.
                obj[AssemblyTypePageScope.ToggleSolution(1296215)] = AssemblyTypePageScope.OrderVector(1296219);
                imageAttribute2.ReduceStub = obj;
                // A new serializer is returned per access, wrapping this getter's own attribute
                // and PrintDrive result.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61538),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ProcessQueue
        {
            get
            {
                // This is a DisposeView preset. The flag follows the usual nonzero rule.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296227) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296231)];
                // The array's contents come from DisposeView for this key, not from OrderVector.
                AssemblyTypePageScope.DisposeView(obj2, 1296235);
                imageAttribute2.ReduceStub = obj2;
                // The construction order matches the other presets: the attribute is complete
                // before it is placed in OpenVector.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61567),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer DeployXmlFile
        {
            get
            {
                // Same DisposeView recipe as ProcessQueue, with different keys throughout.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296268) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // A zero or negative length behaves as noted for CloneControl: an empty array or
                // an OverflowException.
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296272)];
                AssemblyTypePageScope.DisposeView(obj2, 1296276);
                imageAttribute2.ReduceStub = obj2;
                // DeployDomain is taken from PrintDrive with this preset's key and assigned once.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61596),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer AttachAssistant
        {
            get
            {
                // The flag is fixed at construction, then the getter moves on to the array.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296309) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296313)];
                // DisposeView is the single fill step. Slots it skips keep 0.0.
                AssemblyTypePageScope.DisposeView(obj2, 1296317);
                imageAttribute2.ReduceStub = obj2;
                // Each read yields a distinct PluginSerializer, so mutating one result does not
                // affect later reads.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61625),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer DeployActivity
        {
            get
            {
                // This is a two-value preset. The flag comes first, then the sized array and its
                // two writes.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296350) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296354)];
                // This is the first of two indexed writes. An index at or beyond the array length
                // throws IndexOutOfRangeException.
                obj[AssemblyTypePageScope.ToggleSolution(1296358)] = AssemblyTypePageScope.OrderVector(1296362);
                obj[AssemblyTypePageScope.ToggleSolution(1296370)] = AssemblyTypePageScope.OrderVector(1296374);
                // ReduceStub receives the array only after both writes have completed.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61654),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer NavigateMenu
        {
            get
            {
                // Same recipe as DeployActivity, with its own keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296382) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296386)];
                // The slot is chosen by ToggleSolution and the stored number comes from
                // OrderVector.
                obj[AssemblyTypePageScope.ToggleSolution(1296390)] = AssemblyTypePageScope.OrderVector(1296394);
                obj[AssemblyTypePageScope.ToggleSolution(1296402)] = AssemblyTypePageScope.OrderVector(1296406);
                // The attribute is complete here, before it enters the NodeSerializer initializer
                // below.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61681),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ShowStore
        {
            get
            {
                // The attribute flag is true for any nonzero result, false only for zero.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296414) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296418)];
                // With a length of 2 and indices 1 and 0 in that order, both slots get set and the
                // write order does not change the outcome.
                obj[AssemblyTypePageScope.ToggleSolution(1296422)] = AssemblyTypePageScope.OrderVector(1296426);
                obj[AssemblyTypePageScope.ToggleSolution(1296434)] = AssemblyTypePageScope.OrderVector(1296438);
                imageAttribute2.ReduceStub = obj;
                // A new serializer object is created on each access to ShowStore.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61708),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ChangeWindow
        {
            get
            {
                // This is another two-value preset, with keys distinct from ShowStore's.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296446) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // The length call is evaluated once, and the indices on the following lines must
                // be smaller than it.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296450)];
                obj[AssemblyTypePageScope.ToggleSolution(1296454)] = AssemblyTypePageScope.OrderVector(1296458);
                // This is the second write. If the two indices are equal, this value replaces the
                // first.
                obj[AssemblyTypePageScope.ToggleSolution(1296466)] = AssemblyTypePageScope.OrderVector(1296470);
                imageAttribute2.ReduceStub = obj;
                // DeployDomain is set from PrintDrive with this getter's key.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61735),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer IncreaseComponent
        {
            get
            {
                // This is a DisposeView preset. The flag is derived as in the other presets.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296478) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296482)];
                // The fill is delegated entirely to DisposeView with this key.
                AssemblyTypePageScope.DisposeView(obj2, 1296486);
                imageAttribute2.ReduceStub = obj2;
                // A new NodeSerializer and PluginSerializer are built per read, with nothing
                // shared with other getters.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61762),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer RegisterBitmap
        {
            get
            {
                // Same DisposeView recipe as IncreaseComponent, with different keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296519) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // New double arrays start at 0.0 in every slot until DisposeView writes to them.
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296523)];
                AssemblyTypePageScope.DisposeView(obj2, 1296527);
                imageAttribute2.ReduceStub = obj2;
                // The returned serializer holds this getter's attribute through OpenVector.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61789),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ClosePage
        {
            get
            {
                // The flag is computed from a single ToggleSolution call.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296560) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296564)];
                // Any exception from DisposeView ends the getter before a serializer is created.
                AssemblyTypePageScope.DisposeView(obj2, 1296568);
                imageAttribute2.ReduceStub = obj2;
                // This getter uses its own PrintDrive key, so its DeployDomain differs in source
                // from every other preset's.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61816),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer DisposeTextFile
        {
            get
            {
                // This is a two-value preset, with the flag set before the array exists.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296601) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296605)];
                // The first write requires its index to be within the array bounds set on the line
                // above.
                obj[AssemblyTypePageScope.ToggleSolution(1296609)] = AssemblyTypePageScope.OrderVector(1296613);
                obj[AssemblyTypePageScope.ToggleSolution(1296621)] = AssemblyTypePageScope.OrderVector(1296625);
                // The array is assigned with two explicit values and zeros elsewhere.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61843),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer NavigateEditor
        {
            get
            {
                // Same two-value recipe as DisposeTextFile, with its own keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296633) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296637)];
                // OrderVector provides the value and ToggleSolution the slot. Both calls run on
                // every read.
                obj[AssemblyTypePageScope.ToggleSolution(1296641)] = AssemblyTypePageScope.OrderVector(1296645);
                obj[AssemblyTypePageScope.ToggleSolution(1296653)] = AssemblyTypePageScope.OrderVector(1296657);
                // ReduceStub is set before the initializer, so OpenVector carries the populated
                // array.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61872),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer CloseStub
        {
            get
            {
                // The flag follows the usual rule: any nonzero result gives true.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296665) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // The array must be at least one longer than the larger of the two indices used
                // below.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296669)];
                obj[AssemblyTypePageScope.ToggleSolution(1296673)] = AssemblyTypePageScope.OrderVector(1296677);
                // This is the final write. Unnamed slots remain 0.0.
                obj[AssemblyTypePageScope.ToggleSolution(1296685)] = AssemblyTypePageScope.OrderVector(1296689);
                imageAttribute2.ReduceStub = obj;
                // A new PluginSerializer is returned on each read of CloseStub.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61901),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer TestStore
        {
            get
            {
                // This is a DisposeView preset, flagged from the ToggleSolution result.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296697) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296701)];
                // The contents are produced by DisposeView, and the getter adds nothing
                // afterwards.
                AssemblyTypePageScope.DisposeView(obj2, 1296705);
                imageAttribute2.ReduceStub = obj2;
                // DeployDomain and OpenVector are both set in the initializer before the outer
                // constructor runs.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61930),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ToggleComponent
        {
            get
            {
                // Same DisposeView recipe as TestStore, with its own keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296738) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // A length of zero passes an empty array to DisposeView, and ReduceStub then holds
                // an empty array.
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296742)];
                AssemblyTypePageScope.DisposeView(obj2, 1296746);
                imageAttribute2.ReduceStub = obj2;
                // This read builds a new serializer, independent of earlier reads.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61959),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ClearGroup
        {
            get
            {
                // The flag is fixed here, before the array step.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296779) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296783)];
                // DisposeView is the only step that writes array slots in this preset.
                AssemblyTypePageScope.DisposeView(obj2, 1296787);
                imageAttribute2.ReduceStub = obj2;
                // PrintDrive's result for this key becomes DeployDomain.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(61988),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer AllocateOptions
        {
            get
            {
                // This is a DisposeView preset like ClearGroup, with different keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296820) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296824)];
                // Whatever DisposeView leaves unset stays 0.0 when the array reaches ReduceStub.
                AssemblyTypePageScope.DisposeView(obj2, 1296828);
                imageAttribute2.ReduceStub = obj2;
                // A new object graph of attribute, NodeSerializer and PluginSerializer is built on
                // every access.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62017),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer PublishOptions
        {
            get
            {
                // This is a two-value preset. The flag is derived by the nonzero test.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296861) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296865)];
                // The first slot is written only if its index is within bounds. Otherwise the
                // getter throws here.
                obj[AssemblyTypePageScope.ToggleSolution(1296869)] = AssemblyTypePageScope.OrderVector(1296873);
                obj[AssemblyTypePageScope.ToggleSolution(1296881)] = AssemblyTypePageScope.OrderVector(1296885);
                // Both writes are complete before the array is attached.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62046),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ShowProcess
        {
            get
            {
                // Same two-value recipe as PublishOptions, with its own keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296893) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296897)];
                // The slot comes from ToggleSolution and the value from OrderVector, evaluated on
                // each read.
                obj[AssemblyTypePageScope.ToggleSolution(1296901)] = AssemblyTypePageScope.OrderVector(1296905);
                obj[AssemblyTypePageScope.ToggleSolution(1296913)] = AssemblyTypePageScope.OrderVector(1296917);
                imageAttribute2.ReduceStub = obj;
                // This getter returns a new serializer wrapping its own attribute.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62073),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer BuildActivator
        {
            get
            {
                // The flag is true for any nonzero result of this call.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296925) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                // The length sets how many slots exist. Only two of them are written below.
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1296929)];
                obj[AssemblyTypePageScope.ToggleSolution(1296933)] = AssemblyTypePageScope.OrderVector(1296937);
                // This is the second write. Equal indices would leave only this value in place.
                obj[AssemblyTypePageScope.ToggleSolution(1296945)] = AssemblyTypePageScope.OrderVector(1296949);
                imageAttribute2.ReduceStub = obj;
                // DeployDomain comes from PrintDrive with this preset's key.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62100),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer IncreaseBuilder
        {
            get
            {
                // This is a DisposeView preset. Its flag follows the shared rule.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296957) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1296961)];
                // The array is filled by DisposeView for this key, with no direct writes.
                AssemblyTypePageScope.DisposeView(obj2, 1296965);
                imageAttribute2.ReduceStub = obj2;
                // A new PluginSerializer is built for each read of IncreaseBuilder.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62127),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer OpenReference
        {
            get
            {
                // Same DisposeView recipe as IncreaseBuilder, with different keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1296998) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1297002)];
                // An exception thrown by DisposeView propagates out of this getter.
                AssemblyTypePageScope.DisposeView(obj2, 1297006);
                imageAttribute2.ReduceStub = obj2;
                // OpenVector receives the attribute after ReduceStub has been set.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62154),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer NavigateDockingPane
        {
            get
            {
                // The flag is computed once from the nonzero test.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297039) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1297043)];
                // The contents depend only on DisposeView and the key given here.
                AssemblyTypePageScope.DisposeView(obj2, 1297047);
                imageAttribute2.ReduceStub = obj2;
                // Each read returns a new serializer with its own attribute and array.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62181),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ListSelection
        {
            get
            {
                // This is a two-value preset, with the flag set before the array is built.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297080) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1297084)];
                // The first indexed write throws if ToggleSolution returns an index at or past the
                // length.
                obj[AssemblyTypePageScope.ToggleSolution(1297088)] = AssemblyTypePageScope.OrderVector(1297092);
                obj[AssemblyTypePageScope.ToggleSolution(1297100)] = AssemblyTypePageScope.OrderVector(1297104);
                // ReduceStub receives the array with its two written slots.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62208),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer TestTreeNode
        {
            get
            {
                // Same two-value recipe as ListSelection, with its own keys.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297112) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1297116)];
                // OrderVector's result is stored at the slot that ToggleSolution selects.
                obj[AssemblyTypePageScope.ToggleSolution(1297120)] = AssemblyTypePageScope.OrderVector(1297124);
                obj[AssemblyTypePageScope.ToggleSolution(1297132)] = AssemblyTypePageScope.OrderVector(1297136);
                // The attribute is complete before it is placed into the NodeSerializer.
                imageAttribute2.ReduceStub = obj;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62235),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer PublishIcon
        {
            get
            {
                // The flag is true unless this ToggleSolution result is zero.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297144) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1297148)];
                // With a length of 5 and indices 2 and 4, slots 0, 1 and 3 stay 0.0.
                obj[AssemblyTypePageScope.ToggleSolution(1297152)] = AssemblyTypePageScope.OrderVector(1297156);
                obj[AssemblyTypePageScope.ToggleSolution(1297164)] = AssemblyTypePageScope.OrderVector(1297168);
                imageAttribute2.ReduceStub = obj;
                // A new serializer is returned on each access to PublishIcon.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62262),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer TestDirectory
        {
            get
            {
                // This is a DisposeView preset. The array local is named obj here, unlike the obj2
                // used in most DisposeView getters.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297176) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj = new double[AssemblyTypePageScope.ToggleSolution(1297180)];
                // DisposeView alone fills the array for this preset.
                AssemblyTypePageScope.DisposeView(obj, 1297184);
                imageAttribute2.ReduceStub = obj;
                // DeployDomain is taken from PrintDrive with this getter's key.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62289),
                    OpenVector = imageAttribute
                });
            }
        }

        public static PluginSerializer ChangeDialog
        {
            get
            {
                // This is the last DisposeView preset, built with the same steps as the others.
                ImageAttribute imageAttribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297217) != 0);
                ImageAttribute imageAttribute2 = imageAttribute;
                double[] obj2 = new double[AssemblyTypePageScope.ToggleSolution(1297221)];
                // Slots that DisposeView does not write keep their default 0.0.
                AssemblyTypePageScope.DisposeView(obj2, 1297225);
                imageAttribute2.ReduceStub = obj2;
                // As in every getter here, a new PluginSerializer is built on each read and
                // nothing is cached.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62316),
                    OpenVector = imageAttribute
                });
            }
        }
    }
}
