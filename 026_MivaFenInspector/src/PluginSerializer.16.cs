/*
 * Supplies ready-made PluginSerializer values as static read-only properties, and each read builds
 * a new one. A getter creates an ImageAttribute whose constructor flag is true when
 * AssemblyTypePageScope.ToggleSolution returns nonzero. It fills a double array whose length and
 * indices also come from ToggleSolution, then attaches that array as ReduceStub. The attribute is
 * then wrapped, with a DeployDomain from VectorTypePageScope.PrintDrive, in a NodeSerializer
 * passed to the PluginSerializer constructor. The array is filled in one of three ways: one slot
 * set from OrderVector, two slots set from OrderVector, or the whole array handed to
 * AssemblyTypePageScope.DisposeView with a key. The getters share no fields here, and every value
 * comes from lookup calls keyed by integer literals.
 */
namespace MivaFen.Inspector;

public partial class PluginSerializer : TextFileLoader
{
    /// <summary>
    /// Two-slot form: the array gets two elements written from OrderVector lookups. Because the
    /// getter body runs on every access, two reads return two distinct PluginSerializer objects
    /// with their own arrays, so changing one caller's copy never reaches another caller's.
    /// </summary>
    public static PluginSerializer ExitStream
    {
        get
        {
            // The lookup result is reduced to a bool by comparing with zero. A result of 0 gives
            // false, and any other value, such as 5 or -1, gives true.
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314115) != 0);
            // The length comes from a lookup. A negative result throws OverflowException at
            // allocation. A result of 0 gives an empty array, and then the index writes below
            // throw IndexOutOfRangeException.
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314119)];
            // Both the index and the stored value come from lookups. An index outside 0 to length
            // minus 1 throws before anything is attached, so the getter then yields no object at
            // all.
            stub[AssemblyTypePageScope.ToggleSolution(1314123)] = AssemblyTypePageScope.OrderVector(1314127);
            // If this index lookup returns the same index as the line above, this write overwrites
            // the earlier value. Any slot not written keeps the default 0.0. For example, a length
            // of 3 with indices 0 and 2 leaves slot 1 at 0.0.
            stub[AssemblyTypePageScope.ToggleSolution(1314135)] = AssemblyTypePageScope.OrderVector(1314139);
            // The array is attached only after it is filled. That gives the same result whether
            // the ReduceStub setter keeps the reference or copies the elements at assignment.
            image.ReduceStub = stub;
            // The object initializer runs after NodeSerializer's parameterless constructor, so
            // DeployDomain and OpenVector are both set before the NodeSerializer reaches the
            // PluginSerializer constructor.
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75112),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Single-slot form: only one element is written from OrderVector, and every other slot of the
    /// looked-up length stays 0.0.
    /// </summary>
    public static PluginSerializer ChangeProject
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314147) != 0);
            // For instance, a length of 2 with index 1 written leaves index 0 at 0.0. A length of
            // 1 works only if the index lookup returns 0.
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314151)];
            stub[AssemblyTypePageScope.ToggleSolution(1314155)] = AssemblyTypePageScope.OrderVector(1314159);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75141),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Single-slot form like ChangeProject, with its own ToggleSolution, OrderVector and PrintDrive
    /// keys.
    /// </summary>
    public static PluginSerializer SearchFile
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314167) != 0);
            // The array is new on each read, so the single written slot never carries over from an
            // earlier access.
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314171)];
            stub[AssemblyTypePageScope.ToggleSolution(1314175)] = AssemblyTypePageScope.OrderVector(1314179);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75168),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Single-slot form: one lookup sizes the array, one picks the index and one supplies the
    /// value.
    /// </summary>
    public static PluginSerializer ChangePackage
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314187) != 0);
            // The index lookup must return a value below this length, or the write on the next
            // line throws IndexOutOfRangeException.
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314191)];
            stub[AssemblyTypePageScope.ToggleSolution(1314195)] = AssemblyTypePageScope.OrderVector(1314199);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75195),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form with the same structure as ExitStream and different lookup keys.
    /// </summary>
    public static PluginSerializer DisconnectActivator
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314207) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314211)];
            // Writes happen in order, so when both index lookups coincide, the second OrderVector
            // value is the one kept.
            stub[AssemblyTypePageScope.ToggleSolution(1314215)] = AssemblyTypePageScope.OrderVector(1314219);
            stub[AssemblyTypePageScope.ToggleSolution(1314227)] = AssemblyTypePageScope.OrderVector(1314231);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75222),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: the first written index, the second written index and any unwritten slots are
    /// the only three kinds of element in the array.
    /// </summary>
    public static PluginSerializer SaveActivity
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314239) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314243)];
            stub[AssemblyTypePageScope.ToggleSolution(1314247)] = AssemblyTypePageScope.OrderVector(1314251);
            stub[AssemblyTypePageScope.ToggleSolution(1314259)] = AssemblyTypePageScope.OrderVector(1314263);
            // Both writes are done before this assignment, so the attribute receives the array in
            // its final state.
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75249),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the getter writes no element itself and leaves the array contents to
    /// AssemblyTypePageScope.DisposeView.
    /// </summary>
    public static PluginSerializer ChangeCommand
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314271) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314275)];
            // Arrays are reference types, so whatever DisposeView writes into the elements is
            // present when the array is attached on the next line. Any slot it leaves alone stays
            // 0.0.
            AssemblyTypePageScope.DisposeView(stub, 1314279);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75276),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: this key and this array length decide what the method can fill.
    /// </summary>
    public static PluginSerializer ViewDeployment
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314312) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314316)];
            // The call is made before ReduceStub is set. If it ran after, a setter that copies the
            // array would miss its writes.
            AssemblyTypePageScope.DisposeView(stub, 1314320);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75303),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: the length, both indices and both values each come from separate lookups.
    /// </summary>
    public static PluginSerializer IncreaseAspect
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314353) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314357)];
            // Throws here if the looked-up length is smaller than the returned index plus one.
            stub[AssemblyTypePageScope.ToggleSolution(1314361)] = AssemblyTypePageScope.OrderVector(1314365);
            stub[AssemblyTypePageScope.ToggleSolution(1314373)] = AssemblyTypePageScope.OrderVector(1314377);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75330),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form, and the built PluginSerializer carries the DeployDomain from
    /// PrintDrive(75357).
    /// </summary>
    public static PluginSerializer JoinRegistry
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314385) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314389)];
            stub[AssemblyTypePageScope.ToggleSolution(1314393)] = AssemblyTypePageScope.OrderVector(1314397);
            stub[AssemblyTypePageScope.ToggleSolution(1314405)] = AssemblyTypePageScope.OrderVector(1314409);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75357),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form. A new ImageAttribute is created on each access, so flag and array values are
    /// re-read from the lookups every time.
    /// </summary>
    public static PluginSerializer AttachPartition
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314417) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314421)];
            stub[AssemblyTypePageScope.ToggleSolution(1314425)] = AssemblyTypePageScope.OrderVector(1314429);
            stub[AssemblyTypePageScope.ToggleSolution(1314437)] = AssemblyTypePageScope.OrderVector(1314441);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75384),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: if the lookups are stable, repeated reads give equal contents but never the
    /// same object.
    /// </summary>
    public static PluginSerializer RemoveMemory
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314449) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314453)];
            stub[AssemblyTypePageScope.ToggleSolution(1314457)] = AssemblyTypePageScope.OrderVector(1314461);
            stub[AssemblyTypePageScope.ToggleSolution(1314469)] = AssemblyTypePageScope.OrderVector(1314473);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75411),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the array is created empty of written values, so its contents are exactly
    /// what DisposeView stores.
    /// </summary>
    public static PluginSerializer SearchMethod
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314481) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314485)];
            AssemblyTypePageScope.DisposeView(stub, 1314489);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75438),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form with its own length key and fill key.
    /// </summary>
    public static PluginSerializer OpenFunction
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314522) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314526)];
            AssemblyTypePageScope.DisposeView(stub, 1314530);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75465),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: an exception thrown by DisposeView propagates out of the getter, and no
    /// PluginSerializer is returned.
    /// </summary>
    public static PluginSerializer ProcessDirectory
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314563) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314567)];
            AssemblyTypePageScope.DisposeView(stub, 1314571);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75492),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: unlike the DisposeView getters around it, this one writes its two elements
    /// directly from OrderVector.
    /// </summary>
    public static PluginSerializer FormatDirectory
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314604) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314608)];
            stub[AssemblyTypePageScope.ToggleSolution(1314612)] = AssemblyTypePageScope.OrderVector(1314616);
            stub[AssemblyTypePageScope.ToggleSolution(1314624)] = AssemblyTypePageScope.OrderVector(1314628);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75519),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form. When the length lookup gives 0, DisposeView receives an empty array.
    /// </summary>
    public static PluginSerializer RegisterAction
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314636) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314640)];
            AssemblyTypePageScope.DisposeView(stub, 1314644);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75546),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the flag, the array and the DeployDomain each come from their own keyed
    /// lookup.
    /// </summary>
    public static PluginSerializer SaveTextFile
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314677) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314681)];
            AssemblyTypePageScope.DisposeView(stub, 1314685);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75573),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: array creation, filling and attachment happen in that fixed order.
    /// </summary>
    public static PluginSerializer UnregisterAddin
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314718) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314722)];
            AssemblyTypePageScope.DisposeView(stub, 1314726);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75600),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form, with the same body as the getters around it apart from the keys.
    /// </summary>
    public static PluginSerializer FormatSolution
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314759) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314763)];
            AssemblyTypePageScope.DisposeView(stub, 1314767);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75627),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: each read calls ToggleSolution twice and DisposeView once, and builds
    /// three new objects.
    /// </summary>
    public static PluginSerializer AttachProcess
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314800) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314804)];
            AssemblyTypePageScope.DisposeView(stub, 1314808);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75654),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the attribute flag is fixed at construction from the nonzero test and is
    /// not changed later in the getter.
    /// </summary>
    public static PluginSerializer RebuildAssistant
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314841) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314845)];
            AssemblyTypePageScope.DisposeView(stub, 1314849);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75681),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: its DeployDomain comes from PrintDrive(75708).
    /// </summary>
    public static PluginSerializer CopyFile
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314882) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314886)];
            AssemblyTypePageScope.DisposeView(stub, 1314890);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75708),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form. The returned PluginSerializer gets a NodeSerializer that no other read
    /// shares.
    /// </summary>
    public static PluginSerializer SplitTemplate
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314923) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314927)];
            AssemblyTypePageScope.DisposeView(stub, 1314931);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75735),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the array passed in has the length from ToggleSolution(1314968).
    /// </summary>
    public static PluginSerializer ProcessIcon
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1314964) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1314968)];
            AssemblyTypePageScope.DisposeView(stub, 1314972);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75762),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form, filled under key 1315013.
    /// </summary>
    public static PluginSerializer QuoteNode
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315005) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315009)];
            AssemblyTypePageScope.DisposeView(stub, 1315013);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75789),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the new array starts as all 0.0 before DisposeView is called.
    /// </summary>
    public static PluginSerializer RemoveMenuItem
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315046) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315050)];
            AssemblyTypePageScope.DisposeView(stub, 1315054);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75816),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form, with both NodeSerializer properties set inside the initializer.
    /// </summary>
    public static PluginSerializer AllocateEditor
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315087) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315091)];
            AssemblyTypePageScope.DisposeView(stub, 1315095);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75843),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the array reference given to DisposeView is the same one stored as
    /// ReduceStub.
    /// </summary>
    public static PluginSerializer DisconnectLine
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315128) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315132)];
            AssemblyTypePageScope.DisposeView(stub, 1315136);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75870),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: two direct writes, and any further slots of the looked-up length stay 0.0.
    /// </summary>
    public static PluginSerializer FindConfig
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315169) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315173)];
            // The index lookup goes through ToggleSolution, the same call used for the length and
            // the flag, while the value comes from OrderVector.
            stub[AssemblyTypePageScope.ToggleSolution(1315177)] = AssemblyTypePageScope.OrderVector(1315181);
            stub[AssemblyTypePageScope.ToggleSolution(1315189)] = AssemblyTypePageScope.OrderVector(1315193);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75897),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form, with the same structure and error cases as ExitStream.
    /// </summary>
    public static PluginSerializer UncheckDeployment
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315201) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315205)];
            stub[AssemblyTypePageScope.ToggleSolution(1315209)] = AssemblyTypePageScope.OrderVector(1315213);
            stub[AssemblyTypePageScope.ToggleSolution(1315221)] = AssemblyTypePageScope.OrderVector(1315225);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75924),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: a failure in either index write aborts the whole getter.
    /// </summary>
    public static PluginSerializer UncheckClient
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315233) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315237)];
            stub[AssemblyTypePageScope.ToggleSolution(1315241)] = AssemblyTypePageScope.OrderVector(1315245);
            stub[AssemblyTypePageScope.ToggleSolution(1315253)] = AssemblyTypePageScope.OrderVector(1315257);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75951),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: after the call the getter does nothing more to the array than attach it.
    /// </summary>
    public static PluginSerializer AddSelection
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315265) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315269)];
            AssemblyTypePageScope.DisposeView(stub, 1315273);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(75978),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form, with keys 1315306 to 1315314 and PrintDrive key 76005.
    /// </summary>
    public static PluginSerializer ChangeConnection
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315306) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315310)];
            AssemblyTypePageScope.DisposeView(stub, 1315314);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76005),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: a new ImageAttribute and array are built each time the property is read.
    /// </summary>
    public static PluginSerializer OpenPage
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315347) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315351)];
            AssemblyTypePageScope.DisposeView(stub, 1315355);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76032),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the flag is true only when the first lookup is nonzero.
    /// </summary>
    public static PluginSerializer NavigateToolbox
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315388) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315392)];
            AssemblyTypePageScope.DisposeView(stub, 1315396);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76059),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form. If both index lookups return the same index, only one slot ends up
    /// nonzero-capable and the other keeps 0.0.
    /// </summary>
    public static PluginSerializer ShowActivator
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315429) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315433)];
            stub[AssemblyTypePageScope.ToggleSolution(1315437)] = AssemblyTypePageScope.OrderVector(1315441);
            stub[AssemblyTypePageScope.ToggleSolution(1315449)] = AssemblyTypePageScope.OrderVector(1315453);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76086),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: its keys and DeployDomain key follow on from ShowActivator's.
    /// </summary>
    public static PluginSerializer NavigateNetwork
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315461) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315465)];
            stub[AssemblyTypePageScope.ToggleSolution(1315469)] = AssemblyTypePageScope.OrderVector(1315473);
            stub[AssemblyTypePageScope.ToggleSolution(1315481)] = AssemblyTypePageScope.OrderVector(1315485);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76113),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form: the elements are written in order, then the array is attached, then the
    /// serializer is built.
    /// </summary>
    public static PluginSerializer BatchBuildBitmap
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315493) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315497)];
            stub[AssemblyTypePageScope.ToggleSolution(1315501)] = AssemblyTypePageScope.OrderVector(1315505);
            stub[AssemblyTypePageScope.ToggleSolution(1315513)] = AssemblyTypePageScope.OrderVector(1315517);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76140),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form. The length must exceed both returned indices, or the getter throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static PluginSerializer FindTextFile
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315525) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315529)];
            stub[AssemblyTypePageScope.ToggleSolution(1315533)] = AssemblyTypePageScope.OrderVector(1315537);
            stub[AssemblyTypePageScope.ToggleSolution(1315545)] = AssemblyTypePageScope.OrderVector(1315549);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76167),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: its contents depend entirely on what DisposeView writes for key 1315565.
    /// </summary>
    public static PluginSerializer RebuildForm
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315557) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315561)];
            AssemblyTypePageScope.DisposeView(stub, 1315565);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76194),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// Two-slot form between DisposeView getters, with two direct OrderVector writes.
    /// </summary>
    public static PluginSerializer HideBookmark
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315598) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315602)];
            stub[AssemblyTypePageScope.ToggleSolution(1315606)] = AssemblyTypePageScope.OrderVector(1315610);
            stub[AssemblyTypePageScope.ToggleSolution(1315618)] = AssemblyTypePageScope.OrderVector(1315622);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76221),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form, filled under key 1315638 and given DeployDomain key 76248.
    /// </summary>
    public static PluginSerializer NavigateReference
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315630) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315634)];
            AssemblyTypePageScope.DisposeView(stub, 1315638);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76248),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: each access runs DisposeView again on a new array.
    /// </summary>
    public static PluginSerializer TestXmlFile
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315671) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315675)];
            AssemblyTypePageScope.DisposeView(stub, 1315679);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76275),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form with the same construction order as the other DisposeView getters.
    /// </summary>
    public static PluginSerializer SortWindow
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315712) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315716)];
            AssemblyTypePageScope.DisposeView(stub, 1315720);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76302),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: nothing is cached, so each access repeats all the lookups.
    /// </summary>
    public static PluginSerializer ListAction
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315753) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315757)];
            AssemblyTypePageScope.DisposeView(stub, 1315761);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76329),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: its DeployDomain comes from PrintDrive(76356).
    /// </summary>
    public static PluginSerializer FreeAssistant
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315794) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315798)];
            AssemblyTypePageScope.DisposeView(stub, 1315802);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76356),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form with keys 1315835 to 1315843.
    /// </summary>
    public static PluginSerializer ClearActivity
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315835) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315839)];
            AssemblyTypePageScope.DisposeView(stub, 1315843);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76383),
                OpenVector = image
            });
        }
    }

    /// <summary>
    /// DisposeView form: the flag, length and fill keys are 1315876, 1315880 and 1315884, and the
    /// DeployDomain key is 76410.
    /// </summary>
    public static PluginSerializer DisableDisk
    {
        get
        {
            var image = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315876) != 0);
            var stub = new double[AssemblyTypePageScope.ToggleSolution(1315880)];
            AssemblyTypePageScope.DisposeView(stub, 1315884);
            image.ReduceStub = stub;
            return new PluginSerializer(new NodeSerializer
            {
                DeployDomain = VectorTypePageScope.PrintDrive(76410),
                OpenVector = image
            });
        }
    }
}
