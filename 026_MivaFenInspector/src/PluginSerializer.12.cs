/*
 * Builds PluginSerializer values from integer keys and returns a new one on every read of a static
 * property, with no caching. Each getter follows the same chain:
 * AssemblyTypePageScope.ToggleSolution supplies a flag and an array length. The double array is
 * then filled either slot by slot, with ToggleSolution indices and OrderVector values, or by a
 * single AssemblyTypePageScope.DisposeView call. That array becomes the ReduceStub of an
 * ImageAttribute, which is wrapped in a NodeSerializer whose DeployDomain comes from
 * VectorTypePageScope.PrintDrive, and that NodeSerializer goes to the PluginSerializer
 * constructor. Getters share no state; each result depends only on the keys it passes to those
 * lookups.
 */
namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
    /// <summary>
    /// Every read builds a new PluginSerializer, so two reads of SearchDialog give distinct objects
    /// and changes to one do not show in the other; a caller that needs one shared instance must
    /// keep the result itself.
    /// </summary>
    public static PluginSerializer SearchDialog
    {
        get
        {
            // The conditional reduces to ToggleSolution(...) != 0: a result of 0 gives false, and
            // any other result, such as 3 or -1, gives true, which is what the ImageAttribute
            // constructor receives.
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302377) == 0) ? 0 : 1) != 0);
            // The length comes from a lookup rather than a constant; a negative result makes the
            // allocation throw OverflowException, and a result of 0 gives an empty array on which
            // the index writes below throw IndexOutOfRangeException.
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302381)];
            // Both the slot index and the stored value come from lookups; slots that are never
            // written keep the default 0.0, so a length of 4 with two writes leaves two entries at
            // zero.
            stub[AssemblyTypePageScope.ToggleSolution(1302385)] = AssemblyTypePageScope.OrderVector(1302389);
            // The second write uses its own keys; if both index lookups return the same position,
            // this later write replaces the value stored on the previous line.
            stub[AssemblyTypePageScope.ToggleSolution(1302397)] = AssemblyTypePageScope.OrderVector(1302401);
            // The array is fully written before it is attached, so ReduceStub never gets a
            // half-filled array from this getter.
            vector.ReduceStub = stub;
            // The NodeSerializer gets both DeployDomain and OpenVector assigned before the
            // PluginSerializer constructor receives it, so the constructor sees a fully configured
            // object.
            NodeSerializer vector2 = new NodeSerializer();
            // DeployDomain uses a separate lookup on VectorTypePageScope, keyed independently of
            // the numbers used for the ImageAttribute above.
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66207);
            // Links the ImageAttribute, with its flag and filled ReduceStub array, into the
            // NodeSerializer that the PluginSerializer wraps.
            vector2.OpenVector = vector;
            // The only way this getter's data reaches the result is through the NodeSerializer
            // passed to this constructor.
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Built exactly like SearchDialog, with two looked-up slot writes, but every key differs, so
    /// changing one getter's keys leaves the others untouched.
    /// </summary>
    public static PluginSerializer DisposeSelection
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302409) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302413)];
            // If this index lookup returns a value at or beyond the looked-up length, the write
            // throws IndexOutOfRangeException and the property read fails without returning
            // anything.
            stub[AssemblyTypePageScope.ToggleSolution(1302417)] = AssemblyTypePageScope.OrderVector(1302421);
            stub[AssemblyTypePageScope.ToggleSolution(1302429)] = AssemblyTypePageScope.OrderVector(1302433);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66234);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Another two-write getter of the same shape; the flag, the array length, both slot positions,
    /// both values and the DeployDomain each come from a distinct key.
    /// </summary>
    public static PluginSerializer PrintComponent
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302441) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302445)];
            stub[AssemblyTypePageScope.ToggleSolution(1302449)] = AssemblyTypePageScope.OrderVector(1302453);
            stub[AssemblyTypePageScope.ToggleSolution(1302461)] = AssemblyTypePageScope.OrderVector(1302465);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66261);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same two-slot construction again; the result is a fresh PluginSerializer whose
    /// ImageAttribute carries only the two entries written here, with any other slots left at 0.0.
    /// </summary>
    public static PluginSerializer ChangeActivator
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302473) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302477)];
            stub[AssemblyTypePageScope.ToggleSolution(1302481)] = AssemblyTypePageScope.OrderVector(1302485);
            stub[AssemblyTypePageScope.ToggleSolution(1302493)] = AssemblyTypePageScope.OrderVector(1302497);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66288);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Fills the array in one DisposeView call instead of individual index writes; the rest of the
    /// chain, ImageAttribute to NodeSerializer to PluginSerializer, is unchanged.
    /// </summary>
    public static PluginSerializer ResolveAssembly
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302505) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302509)];
            // DisposeView receives the array and a key and fills it in place; because a double
            // array is a reference type, whatever it writes is what ReduceStub gets on the next
            // line.
            AssemblyTypePageScope.DisposeView(stub, 1302513);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66315);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Uses the bulk DisposeView fill with its own length, fill and DeployDomain keys, and returns
    /// a newly built PluginSerializer on each read.
    /// </summary>
    public static PluginSerializer SortTextFile
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302546) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302550)];
            // How many slots DisposeView writes is decided inside that call; slots it leaves alone
            // stay 0.0 because the array is freshly allocated just above.
            AssemblyTypePageScope.DisposeView(stub, 1302554);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66342);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-filled variant like ResolveAssembly; the flag passed to ImageAttribute is true whenever
    /// its ToggleSolution lookup returns anything other than 0.
    /// </summary>
    public static PluginSerializer CopyNode
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302587) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302591)];
            AssemblyTypePageScope.DisposeView(stub, 1302595);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66369);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Writes a single slot rather than two; with a looked-up length of 3 and one write, two
    /// entries of ReduceStub remain 0.0.
    /// </summary>
    public static PluginSerializer DeleteTreeNode
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302628) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302632)];
            // This single write requires the looked-up length to be at least 1 and the looked-up
            // index to fall inside it; otherwise the allocation or the write throws.
            stub[AssemblyTypePageScope.ToggleSolution(1302636)] = AssemblyTypePageScope.OrderVector(1302640);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66396);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Single-slot getter of the same shape as DeleteTreeNode, differing only in the keys for the
    /// flag, length, index, value and DeployDomain.
    /// </summary>
    public static PluginSerializer ConnectSelection
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302648) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302652)];
            stub[AssemblyTypePageScope.ToggleSolution(1302656)] = AssemblyTypePageScope.OrderVector(1302660);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66423);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// One looked-up index receives one looked-up value; the finished array goes into the
    /// ImageAttribute before the NodeSerializer is built.
    /// </summary>
    public static PluginSerializer DetachAssembly
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302668) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302672)];
            stub[AssemblyTypePageScope.ToggleSolution(1302676)] = AssemblyTypePageScope.OrderVector(1302680);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66450);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same single-write pattern; because a new array is allocated on every read, callers never
    /// share a ReduceStub array through this property.
    /// </summary>
    public static PluginSerializer DisableDevice
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302688) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302692)];
            stub[AssemblyTypePageScope.ToggleSolution(1302696)] = AssemblyTypePageScope.OrderVector(1302700);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66477);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Single-slot getter; a read either returns a complete PluginSerializer or throws during the
    /// lookups or the array write, never a partly configured one.
    /// </summary>
    public static PluginSerializer SaveView
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302708) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302712)];
            stub[AssemblyTypePageScope.ToggleSolution(1302716)] = AssemblyTypePageScope.OrderVector(1302720);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66504);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Follows the single-write pattern, with DeployDomain from its own PrintDrive key, which
    /// continues the same numbering as the neighbouring getters.
    /// </summary>
    public static PluginSerializer QuoteSymbol
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302728) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302732)];
            stub[AssemblyTypePageScope.ToggleSolution(1302736)] = AssemblyTypePageScope.OrderVector(1302740);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66531);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Single-slot variant; as in the others, a ToggleSolution flag result of 0 makes the
    /// ImageAttribute argument false and anything else makes it true.
    /// </summary>
    public static PluginSerializer FormatPath
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302748) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302752)];
            stub[AssemblyTypePageScope.ToggleSolution(1302756)] = AssemblyTypePageScope.OrderVector(1302760);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66558);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// One more single-write getter; only its keys differ, so the structure explained for
    /// DeleteTreeNode holds here as well.
    /// </summary>
    public static PluginSerializer BuildEditor
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302768) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302772)];
            stub[AssemblyTypePageScope.ToggleSolution(1302776)] = AssemblyTypePageScope.OrderVector(1302780);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66585);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Returns to the two-write form seen in SearchDialog, with two index/value pairs written in
    /// sequence into one looked-up-length array.
    /// </summary>
    public static PluginSerializer OrderOptions
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302788) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302792)];
            stub[AssemblyTypePageScope.ToggleSolution(1302796)] = AssemblyTypePageScope.OrderVector(1302800);
            // When this index equals the one used on the previous line, only this second value
            // survives in that slot.
            stub[AssemblyTypePageScope.ToggleSolution(1302808)] = AssemblyTypePageScope.OrderVector(1302812);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66612);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Two-write getter; the pair of assignments runs in order before ReduceStub is set, so both
    /// values are present when the ImageAttribute receives the array.
    /// </summary>
    public static PluginSerializer CloneXmlFile
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302820) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302824)];
            stub[AssemblyTypePageScope.ToggleSolution(1302828)] = AssemblyTypePageScope.OrderVector(1302832);
            stub[AssemblyTypePageScope.ToggleSolution(1302840)] = AssemblyTypePageScope.OrderVector(1302844);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66639);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Two-slot form again; an empty looked-up length would make the first index write throw, so a
    /// read succeeds only when the array is long enough for both indices.
    /// </summary>
    public static PluginSerializer DetachTemplate
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302852) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302856)];
            stub[AssemblyTypePageScope.ToggleSolution(1302860)] = AssemblyTypePageScope.OrderVector(1302864);
            stub[AssemblyTypePageScope.ToggleSolution(1302872)] = AssemblyTypePageScope.OrderVector(1302876);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66666);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill getter using DisposeView; the NodeSerializer and PluginSerializer steps are
    /// identical to every other property here.
    /// </summary>
    public static PluginSerializer BatchBuildConfig
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302884) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302888)];
            // The DisposeView key is separate from the length key on the previous line, so the two
            // must stay consistent for the fill to fit the allocated array.
            AssemblyTypePageScope.DisposeView(stub, 1302892);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66693);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled variant; every read repeats all lookups and allocations, so repeated
    /// access costs a full rebuild each time.
    /// </summary>
    public static PluginSerializer RebuildTextFile
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302925) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302929)];
            AssemblyTypePageScope.DisposeView(stub, 1302933);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66720);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill getter with its own set of keys; nothing from earlier reads is reused, so its
    /// result depends only on the lookup methods' answers.
    /// </summary>
    public static PluginSerializer AttachMemory
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1302966) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1302970)];
            AssemblyTypePageScope.DisposeView(stub, 1302974);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66747);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same DisposeView construction; the ImageAttribute flag and the array length come from
    /// neighbouring ToggleSolution keys in this getter.
    /// </summary>
    public static PluginSerializer SearchGroup
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303007) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303011)];
            AssemblyTypePageScope.DisposeView(stub, 1303015);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66774);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled getter; ReduceStub gets the array only after DisposeView returns, so any
    /// values it writes are already in place.
    /// </summary>
    public static PluginSerializer CloseServer
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303048) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303052)];
            AssemblyTypePageScope.DisposeView(stub, 1303056);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66801);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Another bulk-fill variant; a failing lookup or fill surfaces as an exception from the
    /// property read itself.
    /// </summary>
    public static PluginSerializer AttachReference
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303089) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303093)];
            AssemblyTypePageScope.DisposeView(stub, 1303097);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66828);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-filled in one call; the returned PluginSerializer is independent of the one any other
    /// property or an earlier read of this one returned.
    /// </summary>
    public static PluginSerializer CopyPackage
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303130) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303134)];
            AssemblyTypePageScope.DisposeView(stub, 1303138);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66855);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same pattern of flag, length and DisposeView fill, then wrapping; only the numeric keys set
    /// it apart from its neighbours.
    /// </summary>
    public static PluginSerializer ReplaceWindow
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303171) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303175)];
            AssemblyTypePageScope.DisposeView(stub, 1303179);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66882);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled getter; its NodeSerializer DeployDomain key continues the PrintDrive
    /// sequence used by the properties above.
    /// </summary>
    public static PluginSerializer ShowBookmark
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303212) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303216)];
            AssemblyTypePageScope.DisposeView(stub, 1303220);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66909);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill variant; as elsewhere, the array is allocated fresh, so slots DisposeView does not
    /// touch read as 0.0.
    /// </summary>
    public static PluginSerializer ExitSolution
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303253) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303257)];
            AssemblyTypePageScope.DisposeView(stub, 1303261);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66936);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled getter following the same five steps: flag, allocate, fill, attach to
    /// ImageAttribute, wrap in NodeSerializer and PluginSerializer.
    /// </summary>
    public static PluginSerializer IncreaseBookmark
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303294) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303298)];
            AssemblyTypePageScope.DisposeView(stub, 1303302);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66963);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill getter; the ImageAttribute constructor receives false only when its ToggleSolution
    /// lookup yields exactly 0.
    /// </summary>
    public static PluginSerializer SortConfig
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303335) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303339)];
            AssemblyTypePageScope.DisposeView(stub, 1303343);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(66990);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same DisposeView construction with distinct keys, returning a newly built object on each
    /// access.
    /// </summary>
    public static PluginSerializer FindMemory
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303376) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303380)];
            AssemblyTypePageScope.DisposeView(stub, 1303384);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67017);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill variant; a negative looked-up length would throw OverflowException at allocation
    /// before DisposeView is reached.
    /// </summary>
    public static PluginSerializer OrderIcon
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303417) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303421)];
            AssemblyTypePageScope.DisposeView(stub, 1303425);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67044);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled getter; the stub array reference is handed to ReduceStub only after the
    /// fill call, in the same order as every bulk getter here.
    /// </summary>
    public static PluginSerializer ProcessEditor
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303458) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303462)];
            AssemblyTypePageScope.DisposeView(stub, 1303466);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67071);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same bulk-fill shape; only this property's keys decide its flag, array contents and
    /// DeployDomain.
    /// </summary>
    public static PluginSerializer CleanXmlFile
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303499) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303503)];
            AssemblyTypePageScope.DisposeView(stub, 1303507);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67098);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled getter; nothing is cached, so each read performs the full chain of
    /// lookups again.
    /// </summary>
    public static PluginSerializer ListMenu
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303540) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303544)];
            AssemblyTypePageScope.DisposeView(stub, 1303548);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67125);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill variant; its PrintDrive key is the last in the run that steps evenly before the
    /// gaps widen in the following getters.
    /// </summary>
    public static PluginSerializer ConnectStream
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303581) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303585)];
            AssemblyTypePageScope.DisposeView(stub, 1303589);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67152);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same DisposeView construction, though its DeployDomain key sits further from its predecessor
    /// than in the earlier properties.
    /// </summary>
    public static PluginSerializer ReduceMethod
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303622) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303626)];
            AssemblyTypePageScope.DisposeView(stub, 1303630);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67195);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill getter; the chain from ImageAttribute to PluginSerializer is identical, with only
    /// the numeric keys changed.
    /// </summary>
    public static PluginSerializer RemoveEmulator
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303663) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303667)];
            AssemblyTypePageScope.DisposeView(stub, 1303671);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67238);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled getter returning a fresh PluginSerializer; an exception in any lookup
    /// stops the read without a result.
    /// </summary>
    public static PluginSerializer QuoteSolution
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303704) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303708)];
            AssemblyTypePageScope.DisposeView(stub, 1303712);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67281);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same bulk construction; the ReduceStub array it attaches is created per read, never shared
    /// with another getter.
    /// </summary>
    public static PluginSerializer RegisterStub
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303745) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303749)];
            AssemblyTypePageScope.DisposeView(stub, 1303753);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67324);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill variant with its own flag, length, fill and DeployDomain keys.
    /// </summary>
    public static PluginSerializer CopyMenu
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303786) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303790)];
            AssemblyTypePageScope.DisposeView(stub, 1303794);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67367);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled getter; the flag follows the same rule of 0 to false and anything else to
    /// true.
    /// </summary>
    public static PluginSerializer QuotePath
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303827) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303831)];
            AssemblyTypePageScope.DisposeView(stub, 1303835);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67410);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Same pattern: allocate from a looked-up length, fill with DisposeView, attach, wrap and
    /// return.
    /// </summary>
    public static PluginSerializer BatchBuildPane
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303868) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303872)];
            AssemblyTypePageScope.DisposeView(stub, 1303876);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67453);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Bulk-fill getter; the fill key and the length key must agree, or DisposeView works against
    /// an array of the wrong size.
    /// </summary>
    public static PluginSerializer NavigateSelection
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303909) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303913)];
            AssemblyTypePageScope.DisposeView(stub, 1303917);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67496);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// DisposeView-filled variant, constructed the same way as the preceding bulk getters.
    /// </summary>
    public static PluginSerializer GenerateResource
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303950) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303954)];
            AssemblyTypePageScope.DisposeView(stub, 1303958);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67539);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Last bulk-fill getter in this run; the properties after it go back to writing one slot
    /// directly.
    /// </summary>
    public static PluginSerializer RemovePlugin
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1303991) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1303995)];
            AssemblyTypePageScope.DisposeView(stub, 1303999);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67584);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Single-slot form again: one looked-up index gets one OrderVector value, and any other slots
    /// stay 0.0.
    /// </summary>
    public static PluginSerializer ExtractRegistry
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1304032) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1304036)];
            // The index must fall inside the looked-up length or this write throws
            // IndexOutOfRangeException before any object is returned.
            stub[AssemblyTypePageScope.ToggleSolution(1304040)] = AssemblyTypePageScope.OrderVector(1304044);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67629);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Single-write getter of the same shape as ExtractRegistry, differing only in its keys.
    /// </summary>
    public static PluginSerializer ShowLine
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1304052) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1304056)];
            stub[AssemblyTypePageScope.ToggleSolution(1304060)] = AssemblyTypePageScope.OrderVector(1304064);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67672);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// One-slot variant; the ImageAttribute gets its ReduceStub array only after the single write
    /// completes.
    /// </summary>
    public static PluginSerializer CheckTreeNode
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1304072) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1304076)];
            stub[AssemblyTypePageScope.ToggleSolution(1304080)] = AssemblyTypePageScope.OrderVector(1304084);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67715);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Single-write getter; each read allocates a new array and builds a new PluginSerializer
    /// around it.
    /// </summary>
    public static PluginSerializer PublishPane
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1304092) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1304096)];
            stub[AssemblyTypePageScope.ToggleSolution(1304100)] = AssemblyTypePageScope.OrderVector(1304104);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67758);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }

    /// <summary>
    /// Final single-slot getter; like every property here it holds no state and rebuilds its result
    /// from the lookups on each read.
    /// </summary>
    public static PluginSerializer ListBitmap
    {
        get
        {
            ImageAttribute vector = new ImageAttribute(((AssemblyTypePageScope.ToggleSolution(1304112) == 0) ? 0 : 1) != 0);
            double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1304116)];
            stub[AssemblyTypePageScope.ToggleSolution(1304120)] = AssemblyTypePageScope.OrderVector(1304124);
            vector.ReduceStub = stub;
            NodeSerializer vector2 = new NodeSerializer();
            vector2.DeployDomain = VectorTypePageScope.PrintDrive(67801);
            vector2.OpenVector = vector;
            return new PluginSerializer(vector2);
        }
    }
}
}
