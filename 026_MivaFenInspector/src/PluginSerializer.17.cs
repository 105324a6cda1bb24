/*
 * Supplies ready-made PluginSerializer instances as static properties, each built on demand by the
 * same recipe. A getter asks AssemblyTypePageScope.ToggleSolution for a flag, an array length and
 * sometimes slot indexes, and creates an ImageAttribute from the flag. It fills a double array
 * either through AssemblyTypePageScope.DisposeView or by writing one or two
 * AssemblyTypePageScope.OrderVector values into chosen slots, then stores that array in the
 * attribute's ReduceStub. The attribute goes into a NodeSerializer together with a DeployDomain
 * from VectorTypePageScope.PrintDrive, and that serializer is passed to the PluginSerializer
 * constructor. Nothing is cached on the class, so every read of any property allocates a new
 * attribute, array, serializer and result.
 */
namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Built from keys 1315917, 1315921 and 1315925, each 4 above the one before: the first
        /// gives the flag, the second the array length, and the third goes to DisposeView with the
        /// array. Every other DisposeView-filled property below spaces its three keys the same way,
        /// with base, base + 4 and base + 8.
        /// </summary>
        public static PluginSerializer UncheckAction
        {
            get
            {
                // ToggleSolution's result becomes a bool only through the comparison with zero, so
                // any nonzero value, say 3 or -1, makes the ImageAttribute flag true, and only 0
                // makes it false.
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315917) != 0);
                // The length comes from a separate lookup. A result of 0 gives an empty array, a
                // negative result makes the array creation throw OverflowException before anything
                // is returned, and every element starts at 0.0.
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1315921)];
                // The array and the third key go to DisposeView, the only call in this getter that
                // can change the array's contents; any slot it does not write is still 0.0 when
                // the array is attached on the next line.
                AssemblyTypePageScope.DisposeView(stub, 1315925);
                // The array is attached only after it has been filled, so ReduceStub receives its
                // final contents rather than a partly filled array.
                attribute.ReduceStub = stub;
                // The object initializer runs after NodeSerializer's parameterless constructor and
                // sets DeployDomain, then OpenVector, in that order, with the attribute already
                // complete. PrintDrive receives 76437 here, and each later property in this file
                // passes a value 27 higher than the one before it (76464, 76491 and so on).
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76437),
                    OpenVector = attribute
                };
                // A new PluginSerializer wraps the serializer on every read, so two reads of
                // UncheckAction give distinct instances built from separate attribute, array and
                // serializer objects.
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Same DisposeView recipe as UncheckAction, with flag key 1315958, length key 1315962,
        /// fill key 1315966 and PrintDrive argument 76464. Its flag key is 41 above the previous
        /// property's (1315917 + 41 = 1315958).
        /// </summary>
        public static PluginSerializer AddRegistry
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315958) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1315962)];
                AssemblyTypePageScope.DisposeView(stub, 1315966);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76464),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant keyed 1315999, 1316003 and 1316007, with DeployDomain from
        /// PrintDrive(76491). Only the numeric arguments set it apart from the properties around
        /// it.
        /// </summary>
        public static PluginSerializer TestForm
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1315999) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316003)];
                AssemblyTypePageScope.DisposeView(stub, 1316007);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76491),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with flag 1316040, length 1316044, fill 1316048 and domain
        /// PrintDrive(76518). Reading it twice runs all four lookups twice and yields two separate
        /// objects.
        /// </summary>
        public static PluginSerializer CloneOptions
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316040) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316044)];
                AssemblyTypePageScope.DisposeView(stub, 1316048);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76518),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Keys 1316081, 1316085 and 1316089 with PrintDrive(76545). As with its neighbours, the
        /// flag key is 41 above the previous property's (1316040 + 41 = 1316081).
        /// </summary>
        public static PluginSerializer TestAction
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316081) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316085)];
                AssemblyTypePageScope.DisposeView(stub, 1316089);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76545),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316122, 1316126 and 1316130, and domain
        /// PrintDrive(76572), which is 76545 + 27.
        /// </summary>
        public static PluginSerializer JoinToolbar
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316122) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316126)];
                AssemblyTypePageScope.DisposeView(stub, 1316130);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76572),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Keys 1316163, 1316167 and 1316171, with PrintDrive(76599). A zero from the length lookup
        /// would hand DisposeView an empty array, and the attribute would then carry an array of
        /// length 0.
        /// </summary>
        public static PluginSerializer ToggleControl
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316163) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316167)];
                AssemblyTypePageScope.DisposeView(stub, 1316171);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76599),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Last of the first run of DisposeView properties, with keys 1316204, 1316208 and 1316212
        /// and PrintDrive(76626). The next property writes slots directly instead.
        /// </summary>
        public static PluginSerializer EnableOutline
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316204) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316208)];
                AssemblyTypePageScope.DisposeView(stub, 1316212);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76626),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Fills its array by direct writes instead of DisposeView, using six keys: 1316245 for the
        /// flag, 1316249 for the length, 1316253 and 1316265 for two slot indexes, and 1316257 and
        /// 1316269 for the OrderVector values placed there. The offsets from the base are +4, +8,
        /// +12, +20 and +24.
        /// </summary>
        public static PluginSerializer ViewSelection
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316245) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316249)];
                // C# evaluates the index lookup, then OrderVector, then checks bounds. An index at
                // or above the length from key 1316249, or below zero, throws
                // IndexOutOfRangeException after OrderVector has already run, and the property
                // then returns nothing.
                stub[AssemblyTypePageScope.ToggleSolution(1316253)] = AssemblyTypePageScope.OrderVector(1316257);
                // A second slot is written the same way. If both index lookups name the same slot,
                // this write replaces the first value. Slots named by neither stay 0.0: a length
                // of 5 with indexes 1 and 3 leaves slots 0, 2 and 4 at zero.
                stub[AssemblyTypePageScope.ToggleSolution(1316265)] = AssemblyTypePageScope.OrderVector(1316269);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76653),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant whose keys run from 1316277 to 1316301 in the same +4, +8, +12, +20,
        /// +24 layout as ViewSelection, with PrintDrive(76680). Its flag key is 32 above
        /// ViewSelection's.
        /// </summary>
        public static PluginSerializer ClearStub
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316277) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316281)];
                stub[AssemblyTypePageScope.ToggleSolution(1316285)] = AssemblyTypePageScope.OrderVector(1316289);
                stub[AssemblyTypePageScope.ToggleSolution(1316297)] = AssemblyTypePageScope.OrderVector(1316301);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76680),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316309, length 1316313, index/value pairs 1316317/1316321 and
        /// 1316329/1316333, and domain PrintDrive(76707).
        /// </summary>
        public static PluginSerializer AttachClient
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316309) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316313)];
                stub[AssemblyTypePageScope.ToggleSolution(1316317)] = AssemblyTypePageScope.OrderVector(1316321);
                stub[AssemblyTypePageScope.ToggleSolution(1316329)] = AssemblyTypePageScope.OrderVector(1316333);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76707),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316341, length 1316345, pairs 1316349/1316353 and
        /// 1316361/1316365, and domain PrintDrive(76734).
        /// </summary>
        public static PluginSerializer JoinView
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316341) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316345)];
                stub[AssemblyTypePageScope.ToggleSolution(1316349)] = AssemblyTypePageScope.OrderVector(1316353);
                stub[AssemblyTypePageScope.ToggleSolution(1316361)] = AssemblyTypePageScope.OrderVector(1316365);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76734),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316373, length 1316377, pairs 1316381/1316385 and
        /// 1316393/1316397, and domain PrintDrive(76761). The next flag key, 1316405, is 32 higher
        /// and belongs to a DisposeView property.
        /// </summary>
        public static PluginSerializer SaveNetwork
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316373) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316377)];
                stub[AssemblyTypePageScope.ToggleSolution(1316381)] = AssemblyTypePageScope.OrderVector(1316385);
                stub[AssemblyTypePageScope.ToggleSolution(1316393)] = AssemblyTypePageScope.OrderVector(1316397);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76761),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Returns to the DisposeView recipe with keys 1316405, 1316409 and 1316413 and
        /// PrintDrive(76788). The next flag key is 41 higher again (1316446).
        /// </summary>
        public static PluginSerializer FormatToolbar
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316405) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316409)];
                AssemblyTypePageScope.DisposeView(stub, 1316413);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76788),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316446, 1316450 and 1316454, and domain
        /// PrintDrive(76815).
        /// </summary>
        public static PluginSerializer SearchTreeNode
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316446) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316450)];
                AssemblyTypePageScope.DisposeView(stub, 1316454);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76815),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316487, length 1316491, pairs 1316495/1316499 and
        /// 1316507/1316511, and domain PrintDrive(76842).
        /// </summary>
        public static PluginSerializer AllocateAction
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316487) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316491)];
                stub[AssemblyTypePageScope.ToggleSolution(1316495)] = AssemblyTypePageScope.OrderVector(1316499);
                // The second pair is written after the first, so when both index lookups return
                // the same slot, the value from key 1316511 is the one that remains.
                stub[AssemblyTypePageScope.ToggleSolution(1316507)] = AssemblyTypePageScope.OrderVector(1316511);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76842),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316519, length 1316523, pairs 1316527/1316531 and
        /// 1316539/1316543, and domain PrintDrive(76869).
        /// </summary>
        public static PluginSerializer GenerateBookmark
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316519) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316523)];
                stub[AssemblyTypePageScope.ToggleSolution(1316527)] = AssemblyTypePageScope.OrderVector(1316531);
                stub[AssemblyTypePageScope.ToggleSolution(1316539)] = AssemblyTypePageScope.OrderVector(1316543);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76869),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316551, 1316555 and 1316559, and PrintDrive(76896). Its
        /// flag key is 32 past GenerateBookmark's.
        /// </summary>
        public static PluginSerializer UncheckServer
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316551) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316555)];
                AssemblyTypePageScope.DisposeView(stub, 1316559);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76896),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316592, 1316596 and 1316600, and PrintDrive(76923).
        /// </summary>
        public static PluginSerializer QuoteProcess
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316592) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316596)];
                AssemblyTypePageScope.DisposeView(stub, 1316600);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76923),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316633, 1316637 and 1316641, and PrintDrive(76950).
        /// </summary>
        public static PluginSerializer SplitDeployment
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316633) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316637)];
                AssemblyTypePageScope.DisposeView(stub, 1316641);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76950),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316674, 1316678 and 1316682, and PrintDrive(76977).
        /// </summary>
        public static PluginSerializer UnregisterDeployment
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316674) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316678)];
                AssemblyTypePageScope.DisposeView(stub, 1316682);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(76977),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316715, 1316719 and 1316723, and PrintDrive(77004). The
        /// next flag key, 1316756, is 41 higher.
        /// </summary>
        public static PluginSerializer Disconnect
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316715) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316719)];
                AssemblyTypePageScope.DisposeView(stub, 1316723);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77004),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// The only property in this file that writes a single slot, using keys 1316756 for the
        /// flag, 1316760 for the length, 1316764 for the index and 1316768 for the value, with
        /// PrintDrive(77031).
        /// </summary>
        public static PluginSerializer SaveTeltanex
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316756) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316760)];
                // With one write, every other slot keeps its 0.0 default. A length of 1 with index
                // 0 fills the whole array, and a length of 0 makes this write throw
                // IndexOutOfRangeException.
                stub[AssemblyTypePageScope.ToggleSolution(1316764)] = AssemblyTypePageScope.OrderVector(1316768);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77031),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant whose flag key, 1316776, is 20 above SaveTeltanex's. It uses length
        /// 1316780, pairs 1316784/1316788 and 1316796/1316800, and domain PrintDrive(77058).
        /// </summary>
        public static PluginSerializer RegisterReference
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316776) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316780)];
                stub[AssemblyTypePageScope.ToggleSolution(1316784)] = AssemblyTypePageScope.OrderVector(1316788);
                stub[AssemblyTypePageScope.ToggleSolution(1316796)] = AssemblyTypePageScope.OrderVector(1316800);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77058),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316808, length 1316812, pairs 1316816/1316820 and
        /// 1316828/1316832, and domain PrintDrive(77085).
        /// </summary>
        public static PluginSerializer OrderPath
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316808) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316812)];
                stub[AssemblyTypePageScope.ToggleSolution(1316816)] = AssemblyTypePageScope.OrderVector(1316820);
                stub[AssemblyTypePageScope.ToggleSolution(1316828)] = AssemblyTypePageScope.OrderVector(1316832);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77085),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316840, length 1316844, pairs 1316848/1316852 and
        /// 1316860/1316864, and domain PrintDrive(77112).
        /// </summary>
        public static PluginSerializer ClearDatabase
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316840) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316844)];
                stub[AssemblyTypePageScope.ToggleSolution(1316848)] = AssemblyTypePageScope.OrderVector(1316852);
                stub[AssemblyTypePageScope.ToggleSolution(1316860)] = AssemblyTypePageScope.OrderVector(1316864);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77112),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316872, length 1316876, pairs 1316880/1316884 and
        /// 1316892/1316896, and domain PrintDrive(77139).
        /// </summary>
        public static PluginSerializer ClearAction
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316872) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316876)];
                stub[AssemblyTypePageScope.ToggleSolution(1316880)] = AssemblyTypePageScope.OrderVector(1316884);
                stub[AssemblyTypePageScope.ToggleSolution(1316892)] = AssemblyTypePageScope.OrderVector(1316896);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77139),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316904, 1316908 and 1316912, and PrintDrive(77166). Its
        /// flag key is 32 above ClearAction's.
        /// </summary>
        public static PluginSerializer ShowTemplate
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316904) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316908)];
                AssemblyTypePageScope.DisposeView(stub, 1316912);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77166),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1316945, 1316949 and 1316953, and PrintDrive(77193).
        /// </summary>
        public static PluginSerializer DisableDomain
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316945) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316949)];
                AssemblyTypePageScope.DisposeView(stub, 1316953);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77193),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1316986, length 1316990, pairs 1316994/1316998 and
        /// 1317006/1317010, and domain PrintDrive(77220).
        /// </summary>
        public static PluginSerializer ChangeBuilder
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1316986) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1316990)];
                stub[AssemblyTypePageScope.ToggleSolution(1316994)] = AssemblyTypePageScope.OrderVector(1316998);
                stub[AssemblyTypePageScope.ToggleSolution(1317006)] = AssemblyTypePageScope.OrderVector(1317010);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77220),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1317018, length 1317022, pairs 1317026/1317030 and
        /// 1317038/1317042, and domain PrintDrive(77247).
        /// </summary>
        public static PluginSerializer SplitMemory
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317018) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317022)];
                stub[AssemblyTypePageScope.ToggleSolution(1317026)] = AssemblyTypePageScope.OrderVector(1317030);
                stub[AssemblyTypePageScope.ToggleSolution(1317038)] = AssemblyTypePageScope.OrderVector(1317042);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77247),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1317050, length 1317054, pairs 1317058/1317062 and
        /// 1317070/1317074, and domain PrintDrive(77274).
        /// </summary>
        public static PluginSerializer ProcessControl
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317050) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317054)];
                stub[AssemblyTypePageScope.ToggleSolution(1317058)] = AssemblyTypePageScope.OrderVector(1317062);
                stub[AssemblyTypePageScope.ToggleSolution(1317070)] = AssemblyTypePageScope.OrderVector(1317074);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77274),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317082, 1317086 and 1317090, and PrintDrive(77301).
        /// </summary>
        public static PluginSerializer SaveXmlFile
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317082) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317086)];
                AssemblyTypePageScope.DisposeView(stub, 1317090);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77301),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317123, 1317127 and 1317131, and PrintDrive(77328).
        /// </summary>
        public static PluginSerializer CleanDirectory
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317123) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317127)];
                AssemblyTypePageScope.DisposeView(stub, 1317131);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77328),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317164, 1317168 and 1317172, and PrintDrive(77355).
        /// </summary>
        public static PluginSerializer DisconnectMenuItem
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317164) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317168)];
                AssemblyTypePageScope.DisposeView(stub, 1317172);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77355),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317205, 1317209 and 1317213, and PrintDrive(77382).
        /// </summary>
        public static PluginSerializer FreeSymbol
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317205) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317209)];
                AssemblyTypePageScope.DisposeView(stub, 1317213);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77382),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1317246, length 1317250, pairs 1317254/1317258 and
        /// 1317266/1317270, and domain PrintDrive(77409).
        /// </summary>
        public static PluginSerializer PublishSelection
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317246) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317250)];
                stub[AssemblyTypePageScope.ToggleSolution(1317254)] = AssemblyTypePageScope.OrderVector(1317258);
                stub[AssemblyTypePageScope.ToggleSolution(1317266)] = AssemblyTypePageScope.OrderVector(1317270);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77409),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1317278, length 1317282, pairs 1317286/1317290 and
        /// 1317298/1317302, and domain PrintDrive(77436).
        /// </summary>
        public static PluginSerializer ChangeTemplate
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317278) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317282)];
                stub[AssemblyTypePageScope.ToggleSolution(1317286)] = AssemblyTypePageScope.OrderVector(1317290);
                stub[AssemblyTypePageScope.ToggleSolution(1317298)] = AssemblyTypePageScope.OrderVector(1317302);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77436),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1317310, length 1317314, pairs 1317318/1317322 and
        /// 1317330/1317334, and domain PrintDrive(77463).
        /// </summary>
        public static PluginSerializer CleanFunction
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317310) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317314)];
                stub[AssemblyTypePageScope.ToggleSolution(1317318)] = AssemblyTypePageScope.OrderVector(1317322);
                stub[AssemblyTypePageScope.ToggleSolution(1317330)] = AssemblyTypePageScope.OrderVector(1317334);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77463),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317342, 1317346 and 1317350, and PrintDrive(77490).
        /// </summary>
        public static PluginSerializer QuoteClient
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317342) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317346)];
                AssemblyTypePageScope.DisposeView(stub, 1317350);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77490),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317383, 1317387 and 1317391, and PrintDrive(77517).
        /// </summary>
        public static PluginSerializer ExitDisk
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317383) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317387)];
                AssemblyTypePageScope.DisposeView(stub, 1317391);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77517),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317424, 1317428 and 1317432, and PrintDrive(77544).
        /// </summary>
        public static PluginSerializer FormatResource
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317424) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317428)];
                AssemblyTypePageScope.DisposeView(stub, 1317432);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77544),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Two-slot variant: flag 1317465, length 1317469, pairs 1317473/1317477 and
        /// 1317485/1317489, and domain PrintDrive(77571). It is the last property in this file that
        /// writes slots directly.
        /// </summary>
        public static PluginSerializer SearchDisk
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317465) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317469)];
                stub[AssemblyTypePageScope.ToggleSolution(1317473)] = AssemblyTypePageScope.OrderVector(1317477);
                stub[AssemblyTypePageScope.ToggleSolution(1317485)] = AssemblyTypePageScope.OrderVector(1317489);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77571),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317497, 1317501 and 1317505, and PrintDrive(77598). Every
        /// property from here to the end fills its array through DisposeView.
        /// </summary>
        public static PluginSerializer JoinConfig
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317497) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317501)];
                AssemblyTypePageScope.DisposeView(stub, 1317505);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77598),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317538, 1317542 and 1317546, and PrintDrive(77625).
        /// </summary>
        public static PluginSerializer FindNetwork
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317538) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317542)];
                AssemblyTypePageScope.DisposeView(stub, 1317546);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77625),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317579, 1317583 and 1317587, and PrintDrive(77652).
        /// </summary>
        public static PluginSerializer CopyTreeNode
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317579) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317583)];
                AssemblyTypePageScope.DisposeView(stub, 1317587);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77652),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317620, 1317624 and 1317628, and PrintDrive(77679).
        /// </summary>
        public static PluginSerializer BatchBuildActivator
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317620) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317624)];
                AssemblyTypePageScope.DisposeView(stub, 1317628);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77679),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// DisposeView variant with keys 1317661, 1317665 and 1317669, and PrintDrive(77706).
        /// </summary>
        public static PluginSerializer AllocatePage
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317661) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317665)];
                AssemblyTypePageScope.DisposeView(stub, 1317669);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77706),
                    OpenVector = attribute
                };
                return new PluginSerializer(serializer);
            }
        }
        /// <summary>
        /// Last property in this file, a DisposeView variant with keys 1317702, 1317706 and
        /// 1317710. Its PrintDrive argument is 77733, which is 76437 + 48 × 27.
        /// </summary>
        public static PluginSerializer UpdatePane
        {
            get
            {
                var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317702) != 0);
                var stub = new double[AssemblyTypePageScope.ToggleSolution(1317706)];
                AssemblyTypePageScope.DisposeView(stub, 1317710);
                attribute.ReduceStub = stub;
                var serializer = new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(77733),
                    OpenVector = attribute
                };
                // As in every getter here, the result is a new PluginSerializer around a new
                // NodeSerializer, so callers never receive the same object twice from this
                // property.
                return new PluginSerializer(serializer);
            }
        }
    }
}
