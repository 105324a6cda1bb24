/*
 * Exposes a fixed set of preconfigured PluginSerializer instances as static properties. Each one
 * builds a NodeSerializer and hands it to the TextFileLoader base through the protected
 * constructor. Every getter follows one recipe: make an ImageAttribute from a flag looked up by
 * integer key, allocate a double array whose length is also looked up, fill it, attach it as
 * ReduceStub, and pair that attribute with a DeployDomain value from
 * VectorTypePageScope.PrintDrive. The fill takes one of three shapes: two indexed writes from
 * OrderVector, one indexed write, or a single DisposeView call that receives the whole array.
 * Properties share no state, and every read builds new objects.
 */
namespace MivaFen.Inspector;

/// <summary>
/// Derives from TextFileLoader and declares no instance fields of its own, so any behaviour an
/// instance has arrives through the NodeSerializer given to the base constructor.
/// </summary>
public class PluginSerializer : TextFileLoader
{
    /// <summary>
    /// Protected, so code outside the class hierarchy cannot pass in its own NodeSerializer and
    /// must obtain instances through the static properties below; the argument goes to the base
    /// unchanged.
    /// </summary>
    protected PluginSerializer(NodeSerializer reasonMap) : base(reasonMap) { }

    /// <summary>
    /// First of the two-write variants, and the template the others repeat with different keys; the
    /// inline notes here apply to every getter of the same shape.
    /// </summary>
    public static PluginSerializer Disable
    {
        get
        {
            // The looked-up integer becomes a bool by comparison with zero: any nonzero result,
            // positive or negative, gives true, and only exactly zero gives false.
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284252) != 0);
            // The length comes from a lookup. A negative result makes this allocation throw
            // OverflowException, and zero gives an empty array that the indexed writes below
            // cannot fit into.
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284256)];
            // Both the index and the value are looked up. An index at or past the length from the
            // previous line throws IndexOutOfRangeException, and any slot not written keeps the
            // default 0.0.
            stub[AssemblyTypePageScope.ToggleSolution(1284260)] = AssemblyTypePageScope.OrderVector(1284264);
            // If this looked-up index equals the one above, this write overwrites the earlier
            // value instead of filling a second slot.
            stub[AssemblyTypePageScope.ToggleSolution(1284272)] = AssemblyTypePageScope.OrderVector(1284276);
            // The array is fully written before it is assigned, so ReduceStub sees the finished
            // values whether it keeps the reference or copies the contents.
            attribute.ReduceStub = stub;

            // Inside this object initializer, DeployDomain and OpenVector bind to NodeSerializer's
            // members, not to this class's static properties of the same names. Building the
            // result therefore never re-enters those getters.
            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(51753),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Same two-write recipe, starting from key 1284284 with domain key 51786. The getter
    /// constructs everything on each read, so two reads give distinct objects and ReferenceEquals
    /// between them returns false.
    /// </summary>
    public static PluginSerializer ListDirectory
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284284) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284288)];
            stub[AssemblyTypePageScope.ToggleSolution(1284292)] = AssemblyTypePageScope.OrderVector(1284296);
            stub[AssemblyTypePageScope.ToggleSolution(1284304)] = AssemblyTypePageScope.OrderVector(1284308);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(51786),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe with flag key 1284316 and domain key 51827. Nothing is cached, so lookup
    /// results are fetched again on every access rather than captured once.
    /// </summary>
    public static PluginSerializer DetachConnection
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284316) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284320)];
            stub[AssemblyTypePageScope.ToggleSolution(1284324)] = AssemblyTypePageScope.OrderVector(1284328);
            stub[AssemblyTypePageScope.ToggleSolution(1284336)] = AssemblyTypePageScope.OrderVector(1284340);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(51827),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe keyed from 1284348, domain key 51868. The flag, length, both indices and
    /// both values all come from AssemblyTypePageScope, and only the domain comes from
    /// VectorTypePageScope.
    /// </summary>
    public static PluginSerializer DetachActivator
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284348) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284352)];
            stub[AssemblyTypePageScope.ToggleSolution(1284356)] = AssemblyTypePageScope.OrderVector(1284360);
            stub[AssemblyTypePageScope.ToggleSolution(1284368)] = AssemblyTypePageScope.OrderVector(1284372);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(51868),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Static property named OpenVector; it is a separate member from the NodeSerializer.OpenVector
    /// that its own initializer assigns. Two-write recipe from key 1284380.
    /// </summary>
    public static PluginSerializer OpenVector
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284380) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284384)];
            stub[AssemblyTypePageScope.ToggleSolution(1284388)] = AssemblyTypePageScope.OrderVector(1284392);
            stub[AssemblyTypePageScope.ToggleSolution(1284400)] = AssemblyTypePageScope.OrderVector(1284404);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(51905),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// First of the DisposeView variants: the array is allocated with a looked-up length but filled
    /// by a single call rather than by indexed writes here.
    /// </summary>
    public static PluginSerializer SelectPage
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284412) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284416)];
            // The array and key 1284420 go to DisposeView together. Arrays are reference types, so
            // any elements it writes land in this same object before ReduceStub is set on the next
            // line.
            AssemblyTypePageScope.DisposeView(stub, 1284420);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(51940),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1284453, domain key 51981. If the first index and the length were
    /// both 1, the second write would need index 0 to avoid an IndexOutOfRangeException.
    /// </summary>
    public static PluginSerializer EditImage
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284453) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284457)];
            stub[AssemblyTypePageScope.ToggleSolution(1284461)] = AssemblyTypePageScope.OrderVector(1284465);
            stub[AssemblyTypePageScope.ToggleSolution(1284473)] = AssemblyTypePageScope.OrderVector(1284477);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(51981),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe keyed from 1284485, domain key 52028. The domain is looked up after the
    /// attribute is complete, as the last step before construction.
    /// </summary>
    public static PluginSerializer UnregisterPackage
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284485) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284489)];
            stub[AssemblyTypePageScope.ToggleSolution(1284493)] = AssemblyTypePageScope.OrderVector(1284497);
            stub[AssemblyTypePageScope.ToggleSolution(1284505)] = AssemblyTypePageScope.OrderVector(1284509);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52028),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from flag key 1284517 and domain key 52061. Like every getter here, it
    /// passes exactly one newly built NodeSerializer to the protected constructor.
    /// </summary>
    public static PluginSerializer CloneDirectory
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284517) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284521)];
            stub[AssemblyTypePageScope.ToggleSolution(1284525)] = AssemblyTypePageScope.OrderVector(1284529);
            stub[AssemblyTypePageScope.ToggleSolution(1284537)] = AssemblyTypePageScope.OrderVector(1284541);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52061),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant: length from key 1284553, fill delegated with key 1284557, domain key
    /// 52094.
    /// </summary>
    public static PluginSerializer LoadGroup
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284549) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284553)];
            // Whatever DisposeView leaves in the array is what ReduceStub receives; slots it does
            // not touch stay 0.0.
            AssemblyTypePageScope.DisposeView(stub, 1284557);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52094),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant with flag key 1284590, length key 1284594 and fill key 1284598, paired
    /// with domain key 52131.
    /// </summary>
    public static PluginSerializer FreeDeployment
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284590) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284594)];
            AssemblyTypePageScope.DisposeView(stub, 1284598);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52131),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant from key 1284631, domain key 52174. The flag is evaluated first, so a
    /// failure in the flag lookup surfaces before any array is allocated.
    /// </summary>
    public static PluginSerializer ClearControl
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284631) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284635)];
            AssemblyTypePageScope.DisposeView(stub, 1284639);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52174),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe starting at key 1284672, domain key 52219. The two OpenVector results go
    /// into the slots chosen by the ToggleSolution results at 1284680 and 1284692.
    /// </summary>
    public static PluginSerializer BuildAspect
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284672) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284676)];
            stub[AssemblyTypePageScope.ToggleSolution(1284680)] = AssemblyTypePageScope.OrderVector(1284684);
            stub[AssemblyTypePageScope.ToggleSolution(1284692)] = AssemblyTypePageScope.OrderVector(1284696);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52219),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant with flag key 1284704 and fill key 1284712, domain key 52250.
    /// </summary>
    public static PluginSerializer HideMenu
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284704) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284708)];
            AssemblyTypePageScope.DisposeView(stub, 1284712);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52250),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// First single-write variant: only one slot is assigned, so any other slot the looked-up
    /// length provides stays 0.0.
    /// </summary>
    public static PluginSerializer DisconnectMethod
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284745) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284749)];
            // With a looked-up length of 3 and index 0, for example, slots 1 and 2 would keep 0.0
            // in the array handed to ReduceStub.
            stub[AssemblyTypePageScope.ToggleSolution(1284753)] = AssemblyTypePageScope.OrderVector(1284757);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52281),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Single-write recipe: flag key 1284765, length key 1284769, one value written at the index
    /// from key 1284773, domain key 52330.
    /// </summary>
    public static PluginSerializer LoadSelection
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284765) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284769)];
            stub[AssemblyTypePageScope.ToggleSolution(1284773)] = AssemblyTypePageScope.OrderVector(1284777);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52330),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Single-write recipe from key 1284785, domain key 52381. A length of zero here throws on the
    /// write, because no index fits an empty array.
    /// </summary>
    public static PluginSerializer UnregisterNode
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284785) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284789)];
            stub[AssemblyTypePageScope.ToggleSolution(1284793)] = AssemblyTypePageScope.OrderVector(1284797);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52381),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Single-write recipe with flag key 1284805 and value key 1284817, domain key 52426.
    /// </summary>
    public static PluginSerializer AttachConfig
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284805) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284809)];
            stub[AssemblyTypePageScope.ToggleSolution(1284813)] = AssemblyTypePageScope.OrderVector(1284817);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52426),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1284825, domain key 52473. Both writes finish before ReduceStub is
    /// assigned, so their order matters only if the two indices coincide.
    /// </summary>
    public static PluginSerializer PrintImage
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284825) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284829)];
            stub[AssemblyTypePageScope.ToggleSolution(1284833)] = AssemblyTypePageScope.OrderVector(1284837);
            stub[AssemblyTypePageScope.ToggleSolution(1284845)] = AssemblyTypePageScope.OrderVector(1284849);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52473),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe with flag key 1284857 and domain key 52528. Every call returns a separate
    /// NodeSerializer, so changing one returned instance's configuration does not affect later
    /// reads.
    /// </summary>
    public static PluginSerializer UncheckCondition
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284857) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284861)];
            stub[AssemblyTypePageScope.ToggleSolution(1284865)] = AssemblyTypePageScope.OrderVector(1284869);
            stub[AssemblyTypePageScope.ToggleSolution(1284877)] = AssemblyTypePageScope.OrderVector(1284881);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52528),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Single-write recipe keyed from 1284889, writing the OpenVector result for key 1284901,
    /// domain key 52583.
    /// </summary>
    public static PluginSerializer EditReference
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284889) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284893)];
            stub[AssemblyTypePageScope.ToggleSolution(1284897)] = AssemblyTypePageScope.OrderVector(1284901);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52583),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Single-write recipe with flag key 1284909, length key 1284913, domain key 52640.
    /// </summary>
    public static PluginSerializer CheckProject
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284909) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284913)];
            stub[AssemblyTypePageScope.ToggleSolution(1284917)] = AssemblyTypePageScope.OrderVector(1284921);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52640),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1284929, domain key 52691. Both writes use the same array local,
    /// so they fill one array, not two.
    /// </summary>
    public static PluginSerializer PublishFile
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284929) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284933)];
            stub[AssemblyTypePageScope.ToggleSolution(1284937)] = AssemblyTypePageScope.OrderVector(1284941);
            stub[AssemblyTypePageScope.ToggleSolution(1284949)] = AssemblyTypePageScope.OrderVector(1284953);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52691),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant from key 1284961, with fill key 1284969 and domain key 52744.
    /// </summary>
    public static PluginSerializer ReplaceMenu
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1284961) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1284965)];
            AssemblyTypePageScope.DisposeView(stub, 1284969);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52744),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Single-write recipe from flag key 1285002 and value key 1285014, domain key 52797.
    /// </summary>
    public static PluginSerializer AddWindow
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285002) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285006)];
            stub[AssemblyTypePageScope.ToggleSolution(1285010)] = AssemblyTypePageScope.OrderVector(1285014);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52797),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Static property named DeployDomain. It is distinct from the NodeSerializer.DeployDomain
    /// member set in its own initializer, which takes a PrintDrive result, not this property.
    /// Single-write recipe from key 1285022.
    /// </summary>
    public static PluginSerializer DeployDomain
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285022) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285026)];
            stub[AssemblyTypePageScope.ToggleSolution(1285030)] = AssemblyTypePageScope.OrderVector(1285034);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52824),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Single-write recipe with flag key 1285042, index key 1285050 and value key 1285054, domain
    /// key 52851.
    /// </summary>
    public static PluginSerializer ConnectPane
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285042) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285046)];
            stub[AssemblyTypePageScope.ToggleSolution(1285050)] = AssemblyTypePageScope.OrderVector(1285054);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52851),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant with length key 1285066 and fill key 1285070, domain key 52878.
    /// </summary>
    public static PluginSerializer TestWindow
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285062) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285066)];
            AssemblyTypePageScope.DisposeView(stub, 1285070);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52878),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant keyed from 1285103, domain key 52905. As with the other delegated fills,
    /// this getter writes no element itself.
    /// </summary>
    public static PluginSerializer ReplaceBookmark
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285103) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285107)];
            AssemblyTypePageScope.DisposeView(stub, 1285111);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52905),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant from flag key 1285144 and fill key 1285152, domain key 52932.
    /// </summary>
    public static PluginSerializer ExtractComponent
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285144) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285148)];
            AssemblyTypePageScope.DisposeView(stub, 1285152);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52932),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1285185, domain key 52959. Both array indices are looked up, so
    /// neither slot position is fixed in this getter.
    /// </summary>
    public static PluginSerializer AllocateSolution
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285185) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285189)];
            stub[AssemblyTypePageScope.ToggleSolution(1285193)] = AssemblyTypePageScope.OrderVector(1285197);
            stub[AssemblyTypePageScope.ToggleSolution(1285205)] = AssemblyTypePageScope.OrderVector(1285209);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52959),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe with flag key 1285217 and values from keys 1285229 and 1285241, domain key
    /// 52986.
    /// </summary>
    public static PluginSerializer RemoveActivator
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285217) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285221)];
            stub[AssemblyTypePageScope.ToggleSolution(1285225)] = AssemblyTypePageScope.OrderVector(1285229);
            stub[AssemblyTypePageScope.ToggleSolution(1285237)] = AssemblyTypePageScope.OrderVector(1285241);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(52986),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1285249, domain key 53013. The object returned is typed as
    /// PluginSerializer, and its configuration is fixed once construction finishes.
    /// </summary>
    public static PluginSerializer CloseOptions
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285249) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285253)];
            stub[AssemblyTypePageScope.ToggleSolution(1285257)] = AssemblyTypePageScope.OrderVector(1285261);
            stub[AssemblyTypePageScope.ToggleSolution(1285269)] = AssemblyTypePageScope.OrderVector(1285273);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53013),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe with length key 1285285 and index keys 1285289 and 1285301, domain key
    /// 53040.
    /// </summary>
    public static PluginSerializer JoinServer
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285281) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285285)];
            stub[AssemblyTypePageScope.ToggleSolution(1285289)] = AssemblyTypePageScope.OrderVector(1285293);
            stub[AssemblyTypePageScope.ToggleSolution(1285301)] = AssemblyTypePageScope.OrderVector(1285305);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53040),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant from flag key 1285313 and fill key 1285321, domain key 53067.
    /// </summary>
    public static PluginSerializer ExitSymbol
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285313) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285317)];
            AssemblyTypePageScope.DisposeView(stub, 1285321);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53067),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant with length key 1285358, domain key 53094.
    /// </summary>
    public static PluginSerializer EditMenuItem
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285354) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285358)];
            AssemblyTypePageScope.DisposeView(stub, 1285362);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53094),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant keyed from 1285395, with fill key 1285403 and domain key 53121.
    /// </summary>
    public static PluginSerializer ViewClient
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285395) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285399)];
            AssemblyTypePageScope.DisposeView(stub, 1285403);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53121),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1285436, domain key 53148. An IndexOutOfRangeException from either
    /// write stops the getter before any PluginSerializer is created.
    /// </summary>
    public static PluginSerializer SearchControl
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285436) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285440)];
            stub[AssemblyTypePageScope.ToggleSolution(1285444)] = AssemblyTypePageScope.OrderVector(1285448);
            stub[AssemblyTypePageScope.ToggleSolution(1285456)] = AssemblyTypePageScope.OrderVector(1285460);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53148),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe with flag key 1285468 and values from keys 1285480 and 1285492, domain key
    /// 53175.
    /// </summary>
    public static PluginSerializer ShowWindow
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285468) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285472)];
            stub[AssemblyTypePageScope.ToggleSolution(1285476)] = AssemblyTypePageScope.OrderVector(1285480);
            stub[AssemblyTypePageScope.ToggleSolution(1285488)] = AssemblyTypePageScope.OrderVector(1285492);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53175),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1285500, domain key 53202. Reading it twice performs every lookup
    /// twice.
    /// </summary>
    public static PluginSerializer CloneMenu
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285500) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285504)];
            stub[AssemblyTypePageScope.ToggleSolution(1285508)] = AssemblyTypePageScope.OrderVector(1285512);
            stub[AssemblyTypePageScope.ToggleSolution(1285520)] = AssemblyTypePageScope.OrderVector(1285524);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53202),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe with length key 1285536 and index keys 1285540 and 1285552, domain key
    /// 53229.
    /// </summary>
    public static PluginSerializer DeleteComponent
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285532) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285536)];
            stub[AssemblyTypePageScope.ToggleSolution(1285540)] = AssemblyTypePageScope.OrderVector(1285544);
            stub[AssemblyTypePageScope.ToggleSolution(1285552)] = AssemblyTypePageScope.OrderVector(1285556);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53229),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant from flag key 1285564 and fill key 1285572, domain key 53256.
    /// </summary>
    public static PluginSerializer DeleteRegistry
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285564) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285568)];
            AssemblyTypePageScope.DisposeView(stub, 1285572);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53256),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant keyed from 1285605, domain key 53283.
    /// </summary>
    public static PluginSerializer FormatAssistant
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285605) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285609)];
            AssemblyTypePageScope.DisposeView(stub, 1285613);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53283),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// DisposeView variant with length key 1285650 and fill key 1285654, domain key 53310.
    /// </summary>
    public static PluginSerializer BuildPackage
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285646) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285650)];
            AssemblyTypePageScope.DisposeView(stub, 1285654);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53310),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Two-write recipe from key 1285687, with values from keys 1285699 and 1285711, domain key
    /// 53337.
    /// </summary>
    public static PluginSerializer GenerateReference
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285687) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285691)];
            stub[AssemblyTypePageScope.ToggleSolution(1285695)] = AssemblyTypePageScope.OrderVector(1285699);
            stub[AssemblyTypePageScope.ToggleSolution(1285707)] = AssemblyTypePageScope.OrderVector(1285711);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53337),

                OpenVector = attribute
            });
        }
    }

    /// <summary>
    /// Last two-write recipe, from flag key 1285719 and domain key 53364. The same rules on length,
    /// index range and zero-default slots apply here.
    /// </summary>
    public static PluginSerializer SearchQueue
    {
        get
        {
            ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285719) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1285723)];
            stub[AssemblyTypePageScope.ToggleSolution(1285727)] = AssemblyTypePageScope.OrderVector(1285731);
            stub[AssemblyTypePageScope.ToggleSolution(1285739)] = AssemblyTypePageScope.OrderVector(1285743);
            attribute.ReduceStub = stub;

            return new PluginSerializer(new NodeSerializer()
            {
                DeployDomain = VectorTypePageScope.PrintDrive(53364),

                OpenVector = attribute
            });
        }
    }
}
