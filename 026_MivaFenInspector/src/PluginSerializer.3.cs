/*
 * Supplies a catalogue of ready-made PluginSerializer instances, one per static property, each
 * assembled from values fetched by integer key rather than written inline. Every getter takes the
 * same path: AssemblyTypePageScope.ToggleSolution yields a number turned into a flag for the
 * ImageAttribute constructor and another used as the length of a double array. The array is then
 * either passed with a key to AssemblyTypePageScope.DisposeView, or given two indexed writes whose
 * positions come from ToggleSolution and whose values come from AssemblyTypePageScope.OrderVector.
 * The array becomes the attribute's ReduceStub, and the attribute plus a
 * VectorTypePageScope.PrintDrive result go into a NodeSerializer that the PluginSerializer
 * constructor receives. The getters keep nothing between calls, so each read builds new objects.
 */
namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Every read builds a new serializer, so two reads give distinct objects and changes to
        /// one returned instance never reach the next caller. This getter uses the DisposeView form
        /// rather than explicit slot writes.
        /// </summary>
        public static PluginSerializer FormatReference
        {
            get
            {
                // ToggleSolution's number is reduced to a flag: zero gives false, and any other
                // value, negative included, gives true.
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287403) != 0);
                // The length also comes from ToggleSolution; a negative result makes the
                // allocation throw OverflowException, while zero gives an empty array that is
                // still passed on.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287407)];
                // Only the array and a key are passed, and no return value is used, so any effect
                // DisposeView has on the contents comes through the array reference it receives.
                AssemblyTypePageScope.DisposeView(values, 1287411);
                // The array is fully prepared before it is attached, so the attribute sees its
                // final state whether ReduceStub keeps the reference or copies it.
                attribute.ReduceStub = values;
                // NodeSerializer is set up with an object initializer, so DeployDomain and
                // OpenVector are assigned after its parameterless constructor runs and before the
                // PluginSerializer constructor receives it.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54661),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Uses the two-slot form: exactly two positions are written one after the other, and every
        /// other slot keeps the default 0.0 that C# gives a new double array.
        /// </summary>
        public static PluginSerializer DisconnectToolbox
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287444) != 0);
                // Example: if this length came back as 3 and the two index keys below gave 0 and
                // 2, the array would end as {first value, 0.0, second value}.
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287448)];
                // The index is itself looked up, so a result outside 0 to length-1 throws
                // IndexOutOfRangeException here, before any attribute is attached or serializer
                // built.
                values[AssemblyTypePageScope.ToggleSolution(1287452)] = AssemblyTypePageScope.OrderVector(1287456);
                // If this index equalled the one above, the second OrderVector value would
                // overwrite the first and only one slot would be set.
                values[AssemblyTypePageScope.ToggleSolution(1287464)] = AssemblyTypePageScope.OrderVector(1287468);
                attribute.ReduceStub = values;
                // PrintDrive draws from a key sequence separate from ToggleSolution's; its result
                // fills DeployDomain, alongside the attribute assembled above.
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54688),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form with its own keys; OrderVector is called again for each slot on every read
        /// of this property.
        /// </summary>
        public static PluginSerializer PublishMenu
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287476) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287480)];
                // C# evaluates the array and index of an element assignment before its right-hand
                // side, so the position lookup runs before OrderVector here.
                values[AssemblyTypePageScope.ToggleSolution(1287484)] = AssemblyTypePageScope.OrderVector(1287488);
                values[AssemblyTypePageScope.ToggleSolution(1287496)] = AssemblyTypePageScope.OrderVector(1287500);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54717),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; because the result is never stored in a static field, a failing lookup
        /// surfaces as an exception on every read, not just the first.
        /// </summary>
        public static PluginSerializer RemoveDialog
        {
            get
            {
                // Within the getter the lookups run in a fixed order: flag, length, first index
                // and value, second index and value, then PrintDrive inside the initializer.
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287508) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287512)];
                values[AssemblyTypePageScope.ToggleSolution(1287516)] = AssemblyTypePageScope.OrderVector(1287520);
                values[AssemblyTypePageScope.ToggleSolution(1287528)] = AssemblyTypePageScope.OrderVector(1287532);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54746),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form, like FormatReference: the array is handed over whole instead of being
        /// written slot by slot.
        /// </summary>
        public static PluginSerializer SplitTeltanex
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287540) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287544)];
                // The length used for the allocation is not passed separately; DisposeView gets
                // the array itself, whose Length carries it.
                AssemblyTypePageScope.DisposeView(values, 1287548);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54775),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; since each read constructs a new instance, comparing two reads by
        /// reference gives false.
        /// </summary>
        public static PluginSerializer BatchBuildSolution
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287581) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287585)];
                // The DisposeView key is distinct from the two ToggleSolution keys just used, and
                // no two properties in this class pass the same key.
                AssemblyTypePageScope.DisposeView(values, 1287589);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54804),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; the flag reaches ImageAttribute's constructor before the array exists,
        /// so ReduceStub is only set afterwards through the property.
        /// </summary>
        public static PluginSerializer ProcessDomain
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287622) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287626)];
                AssemblyTypePageScope.DisposeView(values, 1287630);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54833),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; OrderVector's result must be implicitly convertible to double, since it
        /// is stored straight into the array.
        /// </summary>
        public static PluginSerializer ChangeRegistry
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287663) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287667)];
                // Example: with a length of 2 and indices 1 then 0, the first OrderVector value
                // lands in the last slot and the second in the first.
                values[AssemblyTypePageScope.ToggleSolution(1287671)] = AssemblyTypePageScope.OrderVector(1287675);
                values[AssemblyTypePageScope.ToggleSolution(1287683)] = AssemblyTypePageScope.OrderVector(1287687);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54862),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; if any lookup throws, the partly built attribute and array are dropped
        /// and no serializer is returned.
        /// </summary>
        public static PluginSerializer AttachContext
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287695) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287699)];
                values[AssemblyTypePageScope.ToggleSolution(1287703)] = AssemblyTypePageScope.OrderVector(1287707);
                values[AssemblyTypePageScope.ToggleSolution(1287715)] = AssemblyTypePageScope.OrderVector(1287719);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54889),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the getter keeps only locals, so concurrent reads each build their own
        /// attribute, array and serializer.
        /// </summary>
        public static PluginSerializer JoinDomain
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287727) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287731)];
                // A length of 1 with this index at 0 succeeds, but the second write then needs
                // index 0 as well, or it throws.
                values[AssemblyTypePageScope.ToggleSolution(1287735)] = AssemblyTypePageScope.OrderVector(1287739);
                values[AssemblyTypePageScope.ToggleSolution(1287747)] = AssemblyTypePageScope.OrderVector(1287751);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54916),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; one ToggleSolution call per read feeds each of its roles here: flag,
        /// array length and both positions.
        /// </summary>
        public static PluginSerializer QuoteTemplate
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287759) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287763)];
                values[AssemblyTypePageScope.ToggleSolution(1287767)] = AssemblyTypePageScope.OrderVector(1287771);
                values[AssemblyTypePageScope.ToggleSolution(1287779)] = AssemblyTypePageScope.OrderVector(1287783);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54943),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; the ToggleSolution result for the flag only has to be comparable with
        /// zero, while the length result must also fit an array size.
        /// </summary>
        public static PluginSerializer EnableCommand
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287791) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287795)];
                AssemblyTypePageScope.DisposeView(values, 1287799);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54970),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; the attribute's flag and its array come from separate lookups, so
        /// either can change without affecting the other.
        /// </summary>
        public static PluginSerializer CloneAspect
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287832) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287836)];
                // Any slot DisposeView leaves untouched stays 0.0, the default for a newly
                // allocated double array.
                AssemblyTypePageScope.DisposeView(values, 1287840);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(54997),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; the returned PluginSerializer wraps a NodeSerializer whose OpenVector
        /// is this getter's own attribute, not one shared with other properties.
        /// </summary>
        public static PluginSerializer ResolveVector
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287873) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287877)];
                AssemblyTypePageScope.DisposeView(values, 1287881);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55024),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the two OrderVector calls always run in source order, first slot then
        /// second, so a side effect of the first call comes before the second.
        /// </summary>
        public static PluginSerializer ViewAction
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287914) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287918)];
                values[AssemblyTypePageScope.ToggleSolution(1287922)] = AssemblyTypePageScope.OrderVector(1287926);
                values[AssemblyTypePageScope.ToggleSolution(1287934)] = AssemblyTypePageScope.OrderVector(1287938);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55051),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; with a zero length from ToggleSolution both indexed writes would throw,
        /// since an empty array accepts no index.
        /// </summary>
        public static PluginSerializer OpenDockingPane
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287946) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287950)];
                values[AssemblyTypePageScope.ToggleSolution(1287954)] = AssemblyTypePageScope.OrderVector(1287958);
                values[AssemblyTypePageScope.ToggleSolution(1287966)] = AssemblyTypePageScope.OrderVector(1287970);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55080),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; a new property following this layout needs a length lookup, two index
        /// lookups and two value lookups before attaching the array.
        /// </summary>
        public static PluginSerializer ResolveStore
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287978) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1287982)];
                // The index must be non-negative; a negative lookup result throws
                // IndexOutOfRangeException just as an index past the end does.
                values[AssemblyTypePageScope.ToggleSolution(1287986)] = AssemblyTypePageScope.OrderVector(1287990);
                values[AssemblyTypePageScope.ToggleSolution(1287998)] = AssemblyTypePageScope.OrderVector(1288002);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55109),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the array has exactly the length looked up above, and only the two
        /// written positions differ from 0.0.
        /// </summary>
        public static PluginSerializer GenerateForm
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288010) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288014)];
                values[AssemblyTypePageScope.ToggleSolution(1288018)] = AssemblyTypePageScope.OrderVector(1288022);
                values[AssemblyTypePageScope.ToggleSolution(1288030)] = AssemblyTypePageScope.OrderVector(1288034);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55138),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; as with every getter here, the attribute is created first so its flag
        /// is fixed before the array is built.
        /// </summary>
        public static PluginSerializer CopyTextFile
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288042) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288046)];
                AssemblyTypePageScope.DisposeView(values, 1288050);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55167),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; three ToggleSolution-side keys are used here, one for the flag, one
        /// for the length and one for DisposeView.
        /// </summary>
        public static PluginSerializer AddAction
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288083) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288087)];
                AssemblyTypePageScope.DisposeView(values, 1288091);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55196),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; the PluginSerializer is built only after the NodeSerializer
        /// initializer has finished, so it never sees a half-set node.
        /// </summary>
        public static PluginSerializer CloneNetwork
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288124) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288128)];
                // The array stays in scope after this call and is what ReduceStub receives next,
                // so whatever DisposeView leaves in it is what the attribute gets.
                AssemblyTypePageScope.DisposeView(values, 1288132);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55225),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; repeated reads call every lookup again, so a caller that needs one stable
        /// instance should keep the returned object itself.
        /// </summary>
        public static PluginSerializer EditStore
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288165) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288169)];
                values[AssemblyTypePageScope.ToggleSolution(1288173)] = AssemblyTypePageScope.OrderVector(1288177);
                values[AssemblyTypePageScope.ToggleSolution(1288185)] = AssemblyTypePageScope.OrderVector(1288189);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55254),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; keys in this getter continue the ascending run from EditStore above,
        /// keeping each property's keys apart from its neighbours'.
        /// </summary>
        public static PluginSerializer HideDatabase
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288197) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288201)];
                // Example: a length of 4 with indices 1 and 3 yields {0.0, first value, 0.0,
                // second value}.
                values[AssemblyTypePageScope.ToggleSolution(1288205)] = AssemblyTypePageScope.OrderVector(1288209);
                values[AssemblyTypePageScope.ToggleSolution(1288217)] = AssemblyTypePageScope.OrderVector(1288221);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55281),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the flag decides only the ImageAttribute constructor argument and has no
        /// effect on how the array is filled.
        /// </summary>
        public static PluginSerializer DeployIcon
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288229) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288233)];
                values[AssemblyTypePageScope.ToggleSolution(1288237)] = AssemblyTypePageScope.OrderVector(1288241);
                values[AssemblyTypePageScope.ToggleSolution(1288249)] = AssemblyTypePageScope.OrderVector(1288253);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55308),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; both positions and both values are looked up independently, so swapping
        /// two index keys would swap where the values land.
        /// </summary>
        public static PluginSerializer RebuildAssembly
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288261) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288265)];
                values[AssemblyTypePageScope.ToggleSolution(1288269)] = AssemblyTypePageScope.OrderVector(1288273);
                values[AssemblyTypePageScope.ToggleSolution(1288281)] = AssemblyTypePageScope.OrderVector(1288285);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55335),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the result of the last OrderVector call is already in the array before
        /// ReduceStub is assigned on the next line.
        /// </summary>
        public static PluginSerializer ToggleCondition
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288293) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288297)];
                // This write happens first, so if the next index repeats it, the value stored here
                // is lost.
                values[AssemblyTypePageScope.ToggleSolution(1288301)] = AssemblyTypePageScope.OrderVector(1288305);
                values[AssemblyTypePageScope.ToggleSolution(1288313)] = AssemblyTypePageScope.OrderVector(1288317);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55362),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; each read allocates a new array, so no two serializers from this
        /// property share one array.
        /// </summary>
        public static PluginSerializer DeployPane
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288325) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288329)];
                AssemblyTypePageScope.DisposeView(values, 1288333);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55389),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; a negative length from ToggleSolution ends the read with
        /// OverflowException before DisposeView is ever called.
        /// </summary>
        public static PluginSerializer HidePage
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288366) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288370)];
                AssemblyTypePageScope.DisposeView(values, 1288374);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55416),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; apart from the keys, its body matches SortCommand below line for line, so
        /// both behave the same when their lookups succeed.
        /// </summary>
        public static PluginSerializer ExitStub
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288407) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288411)];
                values[AssemblyTypePageScope.ToggleSolution(1288415)] = AssemblyTypePageScope.OrderVector(1288419);
                values[AssemblyTypePageScope.ToggleSolution(1288427)] = AssemblyTypePageScope.OrderVector(1288431);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55443),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the DeployDomain lookup runs after every array write, so it is skipped
        /// entirely if an index lookup is out of range.
        /// </summary>
        public static PluginSerializer SortCommand
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288439) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288443)];
                values[AssemblyTypePageScope.ToggleSolution(1288447)] = AssemblyTypePageScope.OrderVector(1288451);
                values[AssemblyTypePageScope.ToggleSolution(1288459)] = AssemblyTypePageScope.OrderVector(1288463);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55472),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; a length greater than 2 leaves the extra positions at 0.0 rather than
        /// failing.
        /// </summary>
        public static PluginSerializer CleanEditor
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288471) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288475)];
                // Example: a length of 2 with indices 0 and 1 fills both slots in order, leaving
                // no default 0.0 behind.
                values[AssemblyTypePageScope.ToggleSolution(1288479)] = AssemblyTypePageScope.OrderVector(1288483);
                values[AssemblyTypePageScope.ToggleSolution(1288491)] = AssemblyTypePageScope.OrderVector(1288495);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55501),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; no result is cached, so reading QuoteMenu twice costs two full rounds of
        /// lookups and allocations.
        /// </summary>
        public static PluginSerializer QuoteMenu
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288503) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288507)];
                values[AssemblyTypePageScope.ToggleSolution(1288511)] = AssemblyTypePageScope.OrderVector(1288515);
                values[AssemblyTypePageScope.ToggleSolution(1288523)] = AssemblyTypePageScope.OrderVector(1288527);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55530),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the returned object depends only on lookup results, with no parameters or
        /// instance fields involved.
        /// </summary>
        public static PluginSerializer QuoteIcon
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288535) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288539)];
                values[AssemblyTypePageScope.ToggleSolution(1288543)] = AssemblyTypePageScope.OrderVector(1288547);
                values[AssemblyTypePageScope.ToggleSolution(1288555)] = AssemblyTypePageScope.OrderVector(1288559);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55559),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; the flag, length and DisposeView keys follow one another in ascending
        /// order, as in every getter of this form.
        /// </summary>
        public static PluginSerializer AddOutline
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288567) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288571)];
                AssemblyTypePageScope.DisposeView(values, 1288575);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55588),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; if DisposeView throws, the attribute built above is discarded and no
        /// serializer is returned.
        /// </summary>
        public static PluginSerializer OrderPackage
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288608) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288612)];
                AssemblyTypePageScope.DisposeView(values, 1288616);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55617),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; both index lookups go through ToggleSolution, the same routine that
        /// supplies the flag and the length.
        /// </summary>
        public static PluginSerializer DisconnectDeployment
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288649) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288653)];
                // An index equal to the looked-up length is already out of range, because valid
                // positions run from 0 to length-1.
                values[AssemblyTypePageScope.ToggleSolution(1288657)] = AssemblyTypePageScope.OrderVector(1288661);
                values[AssemblyTypePageScope.ToggleSolution(1288669)] = AssemblyTypePageScope.OrderVector(1288673);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55646),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; only the two positions named by the index lookups change, and each is set
        /// once unless the indices coincide.
        /// </summary>
        public static PluginSerializer ChangeVector
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288681) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288685)];
                values[AssemblyTypePageScope.ToggleSolution(1288689)] = AssemblyTypePageScope.OrderVector(1288693);
                values[AssemblyTypePageScope.ToggleSolution(1288701)] = AssemblyTypePageScope.OrderVector(1288705);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55673),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; callers get a PluginSerializer whose node carries this attribute, with
        /// DeployDomain taken from its own PrintDrive key.
        /// </summary>
        public static PluginSerializer ShowIcon
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288713) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288717)];
                values[AssemblyTypePageScope.ToggleSolution(1288721)] = AssemblyTypePageScope.OrderVector(1288725);
                values[AssemblyTypePageScope.ToggleSolution(1288733)] = AssemblyTypePageScope.OrderVector(1288737);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55700),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the second write starts only after the first has finished, so a failure
        /// there leaves the first write done but unused.
        /// </summary>
        public static PluginSerializer ReplaceOutline
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288745) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288749)];
                values[AssemblyTypePageScope.ToggleSolution(1288753)] = AssemblyTypePageScope.OrderVector(1288757);
                values[AssemblyTypePageScope.ToggleSolution(1288765)] = AssemblyTypePageScope.OrderVector(1288769);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55727),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; a zero length still reaches DisposeView, which then receives an array
        /// with no slots.
        /// </summary>
        public static PluginSerializer BuildTemplate
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288777) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288781)];
                AssemblyTypePageScope.DisposeView(values, 1288785);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55754),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; the getter returns as soon as the PluginSerializer is constructed,
        /// with no further steps after it.
        /// </summary>
        public static PluginSerializer BatchBuildServer
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288818) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288822)];
                AssemblyTypePageScope.DisposeView(values, 1288826);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55781),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// DisposeView form; PrintDrive keys rise through the file much like the ToggleSolution
        /// keys, and no two properties pass the same PrintDrive key.
        /// </summary>
        public static PluginSerializer ViewPlugin
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288859) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288863)];
                AssemblyTypePageScope.DisposeView(values, 1288867);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55808),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; any slot outside the two looked-up indices keeps 0.0, so a longer array
        /// carries trailing or gap zeros.
        /// </summary>
        public static PluginSerializer QuoteAspect
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288900) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288904)];
                values[AssemblyTypePageScope.ToggleSolution(1288908)] = AssemblyTypePageScope.OrderVector(1288912);
                values[AssemblyTypePageScope.ToggleSolution(1288920)] = AssemblyTypePageScope.OrderVector(1288924);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55835),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form; the array variable is not used after ReduceStub is set, so the attribute
        /// is the only object left holding it.
        /// </summary>
        public static PluginSerializer GenerateDrive
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288932) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288936)];
                values[AssemblyTypePageScope.ToggleSolution(1288940)] = AssemblyTypePageScope.OrderVector(1288944);
                values[AssemblyTypePageScope.ToggleSolution(1288952)] = AssemblyTypePageScope.OrderVector(1288956);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55862),
                    OpenVector = attribute
                });
            }
        }

        /// <summary>
        /// Two-slot form, last in the catalogue; like every other property it builds attribute,
        /// array, node and serializer fresh on each read.
        /// </summary>
        public static PluginSerializer DeleteView
        {
            get
            {
                ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1288964) != 0);
                double[] values = new double[AssemblyTypePageScope.ToggleSolution(1288968)];
                // If this index lookup throws or falls outside the array, nothing is returned and
                // the OrderVector call on this line never runs.
                values[AssemblyTypePageScope.ToggleSolution(1288972)] = AssemblyTypePageScope.OrderVector(1288976);
                values[AssemblyTypePageScope.ToggleSolution(1288984)] = AssemblyTypePageScope.OrderVector(1288988);
                attribute.ReduceStub = values;
                return new PluginSerializer(new NodeSerializer
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(55889),
                    OpenVector = attribute
                });
            }
        }
    }
}
