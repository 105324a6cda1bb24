/*
 * Builds preconfigured PluginSerializer instances, one per static property, from values fetched
 * through AssemblyTypePageScope and VectorTypePageScope on every read. Each getter takes the same
 * path: size a double array, fill it, wrap it in an ImageAttribute whose flag comes from a nonzero
 * test, pair that attribute with a domain value in a NodeSerializer, and pass the NodeSerializer
 * to the PluginSerializer constructor. Getters fill the array in one of two ways: they hand the
 * whole array to DisposeView, or they make two indexed writes whose positions and values come from
 * ToggleSolution and OrderVector. Within this file no getter shares objects with another; each
 * read allocates its own array, argument object and attribute.
 */
namespace MivaFen.Inspector
{
    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Returns a new PluginSerializer on every read, so two reads of CopyBuilder give two
        /// distinct objects. A caller that needs one shared instance must keep the first result
        /// itself.
        /// </summary>
        public static PluginSerializer CopyBuilder
        {
            get
            {
                // The array length is whatever ToggleSolution returns for this constant. A
                // negative result makes the allocation throw OverflowException, and zero gives an
                // empty array. Otherwise every slot starts at 0.0, so if the call returns 3 the
                // array begins as {0, 0, 0}.
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1298982)];
                // DisposeView receives the same array reference that later becomes ReduceStub, so
                // whatever it writes into the slots is what the ImageAttribute holds. It runs
                // before the initializer below, so that content is already in place when the
                // attribute is built.
                AssemblyTypePageScope.DisposeView(stub, 1298986);
                // A fresh NodeSerializer is created for each read and carries the two settings
                // that the PluginSerializer constructor receives. It is never reused across
                // properties or reads.
                NodeSerializer args = new NodeSerializer();
                // DeployDomain is the only value here taken from VectorTypePageScope, by way of
                // PrintDrive. It is set before OpenVector, so PrintDrive runs before the flag call
                // below.
                args.DeployDomain = VectorTypePageScope.PrintDrive(63668);
                // The flag is the integer result compared with zero: a result of 2 or -1 gives
                // true, and 0 gives false. The object initializer assigns ReduceStub only after
                // the ImageAttribute constructor returns, so the constructor sees just the bool
                // and never the array.
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298978) != 0)
                {
                    ReduceStub = stub
                };
                // By this point args has both DeployDomain and OpenVector set, so the constructor
                // receives a fully populated argument object. Because PluginSerializer derives
                // from TextFileLoader, the result can be used wherever a TextFileLoader is
                // expected.
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Follows the same DisposeView-filled path as CopyBuilder, with its own constants. Each
        /// getter repeats the steps inline instead of calling a shared helper, so editing one
        /// getter leaves the others unchanged.
        /// </summary>
        public static PluginSerializer RebuildDeployment
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299023)];
                // The call order is length, then fill, then domain, then flag. An exception from
                // any of these calls leaves the getter before a PluginSerializer is constructed,
                // so no partly configured instance is returned.
                AssemblyTypePageScope.DisposeView(stub, 1299027);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63695);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299019) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path again. Every read repeats all the allocations and calls, so
        /// reading this property in a loop costs one full build per iteration.
        /// </summary>
        public static PluginSerializer ReplaceDisk
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299064)];
                // The array passed here is local to this read, so whatever DisposeView writes
                // affects only the instance being built now and never an object returned earlier.
                AssemblyTypePageScope.DisposeView(stub, 1299068);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63722);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299060) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Unlike the DisposeView getters, fills the array with two indexed writes and leaves every
        /// other slot at 0.0.
        /// </summary>
        public static PluginSerializer UnregisterDirectory
        {
            get
            {
                // The length from ToggleSolution must be greater than both indices computed on the
                // next two lines. Otherwise a write throws IndexOutOfRangeException before any
                // NodeSerializer is created. A length of zero always fails here.
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299105)];
                // Index and value come from separate calls. For example, a length of 5 with
                // indices 1 and 3 and values a and b leaves stub as {0, a, 0, b, 0}.
                stub[AssemblyTypePageScope.ToggleSolution(1299109)] = AssemblyTypePageScope.OrderVector(1299113);
                // This write comes after the first one, so if both index calls return the same
                // slot, this value overwrites the first and only one filled entry remains.
                stub[AssemblyTypePageScope.ToggleSolution(1299121)] = AssemblyTypePageScope.OrderVector(1299125);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63749);
                // The flag is computed after the array is complete, but the array is attached only
                // through the initializer, after the constructor has run.
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299101) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The array that ends up in ReduceStub is mostly zeros, with at
        /// most two slots set from OrderVector.
        /// </summary>
        public static PluginSerializer ListNode
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299137)];
                // A negative index from ToggleSolution throws IndexOutOfRangeException just as an
                // index past the end does, so both index calls must return values from 0 to length
                // minus 1.
                stub[AssemblyTypePageScope.ToggleSolution(1299141)] = AssemblyTypePageScope.OrderVector(1299145);
                stub[AssemblyTypePageScope.ToggleSolution(1299153)] = AssemblyTypePageScope.OrderVector(1299157);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63776);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299133) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Another two-write getter. It differs from ListNode only in the constants it passes, so
        /// the two properties yield separate, independently built instances.
        /// </summary>
        public static PluginSerializer SelectDialog
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299169)];
                stub[AssemblyTypePageScope.ToggleSolution(1299173)] = AssemblyTypePageScope.OrderVector(1299177);
                // The second slot is written after the first, and both writes finish before args
                // exists. Any failure here leaves no NodeSerializer behind.
                stub[AssemblyTypePageScope.ToggleSolution(1299185)] = AssemblyTypePageScope.OrderVector(1299189);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63803);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299165) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path: the whole array is handed over once, instead of setting
        /// particular slots by index.
        /// </summary>
        public static PluginSerializer ChangeToolbox
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299201)];
                // If the length call returned 0, DisposeView receives an empty array, and the
                // attribute still gets that empty array as ReduceStub.
                AssemblyTypePageScope.DisposeView(stub, 1299205);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63830);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299197) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. The ImageAttribute built here is owned by this read's
        /// NodeSerializer and is not stored anywhere else in this file.
        /// </summary>
        public static PluginSerializer CopyView
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299242)];
                // The array is passed by reference, so DisposeView can change the values in its
                // slots but cannot change its length or replace the array that this getter later
                // attaches.
                AssemblyTypePageScope.DisposeView(stub, 1299246);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63857);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299238) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. As a static getter it needs no PluginSerializer instance and
        /// builds its result from the scope types' calls alone.
        /// </summary>
        public static PluginSerializer NavigateTemplate
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299283)];
                AssemblyTypePageScope.DisposeView(stub, 1299287);
                NodeSerializer args = new NodeSerializer();
                // The domain value is fetched on every read rather than cached, so if PrintDrive
                // returned different results over time, successive reads would carry different
                // domains.
                args.DeployDomain = VectorTypePageScope.PrintDrive(63884);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299279) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path, with the same order of steps as the getters above.
        /// </summary>
        public static PluginSerializer ListAddin
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299324)];
                AssemblyTypePageScope.DisposeView(stub, 1299328);
                NodeSerializer args = new NodeSerializer();
                // DeployDomain is assigned before OpenVector because the statements run top to
                // bottom. Neither assignment depends on the other's value.
                args.DeployDomain = VectorTypePageScope.PrintDrive(63911);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299320) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The index calls and the value calls alternate: index, value,
        /// index, value.
        /// </summary>
        public static PluginSerializer ResolveFile
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299365)];
                // If the length is 4 and this index is 4, the write throws, because valid slots
                // are 0 to 3.
                stub[AssemblyTypePageScope.ToggleSolution(1299369)] = AssemblyTypePageScope.OrderVector(1299373);
                stub[AssemblyTypePageScope.ToggleSolution(1299381)] = AssemblyTypePageScope.OrderVector(1299385);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63938);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299361) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. Apart from the slots set below, the array keeps its default
        /// zeros when it becomes ReduceStub.
        /// </summary>
        public static PluginSerializer UncheckResource
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299397)];
                stub[AssemblyTypePageScope.ToggleSolution(1299401)] = AssemblyTypePageScope.OrderVector(1299405);
                // This value lands in whichever slot the index call names. Nothing here checks it
                // against the value already written, so equal or zero values are stored as they
                // are.
                stub[AssemblyTypePageScope.ToggleSolution(1299413)] = AssemblyTypePageScope.OrderVector(1299417);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63967);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299393) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The result is a new instance, separate from the one
        /// UncheckResource or any other property returns.
        /// </summary>
        public static PluginSerializer FreeMenuItem
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299429)];
                stub[AssemblyTypePageScope.ToggleSolution(1299433)] = AssemblyTypePageScope.OrderVector(1299437);
                // If this index equals the one used in the line above, the array ends with a
                // single filled slot holding this later value.
                stub[AssemblyTypePageScope.ToggleSolution(1299445)] = AssemblyTypePageScope.OrderVector(1299449);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(63996);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299425) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The flag and the array are independent inputs, so a false flag
        /// still carries the filled array.
        /// </summary>
        public static PluginSerializer Uncheck
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299461)];
                stub[AssemblyTypePageScope.ToggleSolution(1299465)] = AssemblyTypePageScope.OrderVector(1299469);
                // Both writes must succeed before the method reaches NodeSerializer, so a bad
                // index here stops the getter without constructing anything further.
                stub[AssemblyTypePageScope.ToggleSolution(1299477)] = AssemblyTypePageScope.OrderVector(1299481);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64025);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299457) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. The array is created, handed to DisposeView and attached in
        /// that order within this single read.
        /// </summary>
        public static PluginSerializer PublishResource
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299493)];
                AssemblyTypePageScope.DisposeView(stub, 1299497);
                NodeSerializer args = new NodeSerializer();
                // PrintDrive runs after DisposeView has returned, so the domain value is fetched
                // only once the array is filled.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64054);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299489) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. The getter performs no validation of its own, so any
        /// exception from a scope call reaches the caller unchanged.
        /// </summary>
        public static PluginSerializer DeleteStub
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299534)];
                AssemblyTypePageScope.DisposeView(stub, 1299538);
                NodeSerializer args = new NodeSerializer();
                // The NodeSerializer is filled in with property assignments after its
                // parameterless constructor runs. The constructor therefore sees neither value.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64083);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299530) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. The array handed over here becomes ReduceStub through the
        /// object initializer below.
        /// </summary>
        public static PluginSerializer UncheckNode
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299575)];
                AssemblyTypePageScope.DisposeView(stub, 1299579);
                NodeSerializer args = new NodeSerializer();
                // Two getters that share this code shape still produce different configurations,
                // because every call here uses this property's own constants.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64112);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299571) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. Any slot not named by the two index calls stays 0.0.
        /// </summary>
        public static PluginSerializer AllocateGroup
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299616)];
                // With a length of 3, indices 0 and 2, and values a and b, stub becomes {a, 0, b}.
                stub[AssemblyTypePageScope.ToggleSolution(1299620)] = AssemblyTypePageScope.OrderVector(1299624);
                stub[AssemblyTypePageScope.ToggleSolution(1299632)] = AssemblyTypePageScope.OrderVector(1299636);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64141);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299612) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path with its own constants. Repeated reads repeat both writes on a
        /// newly allocated array each time.
        /// </summary>
        public static PluginSerializer LoadQueue
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299648)];
                stub[AssemblyTypePageScope.ToggleSolution(1299652)] = AssemblyTypePageScope.OrderVector(1299656);
                // The second index and value calls run only if the first write succeeded.
                stub[AssemblyTypePageScope.ToggleSolution(1299664)] = AssemblyTypePageScope.OrderVector(1299668);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64168);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299644) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The ImageAttribute receives the array only after both slots are
        /// set.
        /// </summary>
        public static PluginSerializer PrintTeltanex
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299680)];
                stub[AssemblyTypePageScope.ToggleSolution(1299684)] = AssemblyTypePageScope.OrderVector(1299688);
                // A length of 1 works only if both index calls return 0, in which case this value
                // replaces the first one.
                stub[AssemblyTypePageScope.ToggleSolution(1299696)] = AssemblyTypePageScope.OrderVector(1299700);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64195);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299676) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. The returned PluginSerializer holds the NodeSerializer built
        /// here, not a copy made within this getter.
        /// </summary>
        public static PluginSerializer BatchBuildPartition
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299712)];
                // DisposeView is called only with this property's array and constant. Its effect
                // on the slots decides what ReduceStub holds.
                AssemblyTypePageScope.DisposeView(stub, 1299716);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64222);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299708) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. The steps are the same as in BatchBuildPartition, with
        /// different constants.
        /// </summary>
        public static PluginSerializer ExtractActivity
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299753)];
                AssemblyTypePageScope.DisposeView(stub, 1299757);
                NodeSerializer args = new NodeSerializer();
                // DeployDomain is set from a separate lookup type, so changing how domains are
                // produced does not affect how the array or flag is built.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64249);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299749) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. Every call for this property completes within this getter;
        /// nothing is deferred to later use of the result.
        /// </summary>
        public static PluginSerializer FindDisk
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299794)];
                AssemblyTypePageScope.DisposeView(stub, 1299798);
                NodeSerializer args = new NodeSerializer();
                // The domain is set on args before the attribute is created, but neither the flag
                // nor the array depends on it.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64276);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299790) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path, ending in the same constructor call as the other getters.
        /// </summary>
        public static PluginSerializer PrintDockingPane
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299835)];
                AssemblyTypePageScope.DisposeView(stub, 1299839);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64303);
                // A nonzero flag result of any sign makes the bool true. Only an exact 0 produces
                // false.
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299831) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path, so the array is built from two looked-up positions rather than
        /// handed off whole.
        /// </summary>
        public static PluginSerializer LoadDockingPane
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299876)];
                // The first index must already be valid for the length chosen on the line above,
                // because the array cannot grow after it is allocated.
                stub[AssemblyTypePageScope.ToggleSolution(1299880)] = AssemblyTypePageScope.OrderVector(1299884);
                stub[AssemblyTypePageScope.ToggleSolution(1299892)] = AssemblyTypePageScope.OrderVector(1299896);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64330);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299872) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The constructor always receives an array of the length chosen
        /// at allocation, whatever the writes do.
        /// </summary>
        public static PluginSerializer FindSymbol
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299908)];
                stub[AssemblyTypePageScope.ToggleSolution(1299912)] = AssemblyTypePageScope.OrderVector(1299916);
                // The two writes are plain stores with no accumulation, so a repeated index keeps
                // only the later value.
                stub[AssemblyTypePageScope.ToggleSolution(1299924)] = AssemblyTypePageScope.OrderVector(1299928);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64357);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299904) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. It produces a separate instance even though its shape matches
        /// FindSymbol.
        /// </summary>
        public static PluginSerializer PublishBuilder
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299940)];
                stub[AssemblyTypePageScope.ToggleSolution(1299944)] = AssemblyTypePageScope.OrderVector(1299948);
                // Slots between or after the two written ones stay 0.0. For example, a length of 6
                // with indices 0 and 5 leaves four zeros in the middle.
                stub[AssemblyTypePageScope.ToggleSolution(1299956)] = AssemblyTypePageScope.OrderVector(1299960);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64384);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299936) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. All four index and value calls go to AssemblyTypePageScope, and
        /// only PrintDrive goes to VectorTypePageScope.
        /// </summary>
        public static PluginSerializer ConnectStore
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1299972)];
                stub[AssemblyTypePageScope.ToggleSolution(1299976)] = AssemblyTypePageScope.OrderVector(1299980);
                // As in the other two-write getters, this write is what completes the array before
                // it is attached.
                stub[AssemblyTypePageScope.ToggleSolution(1299988)] = AssemblyTypePageScope.OrderVector(1299992);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64411);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1299968) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. Each read repeats the full build, including the length, index
        /// and value calls.
        /// </summary>
        public static PluginSerializer SearchMenu
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300004)];
                stub[AssemblyTypePageScope.ToggleSolution(1300008)] = AssemblyTypePageScope.OrderVector(1300012);
                // An index outside the array's range here aborts the getter before the flag call
                // runs.
                stub[AssemblyTypePageScope.ToggleSolution(1300020)] = AssemblyTypePageScope.OrderVector(1300024);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64438);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300000) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path instead of indexed writes.
        /// </summary>
        public static PluginSerializer SelectPartition
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300036)];
                // Whatever DisposeView leaves in the array is exactly what ReduceStub holds,
                // because no write follows it in this getter.
                AssemblyTypePageScope.DisposeView(stub, 1300040);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64465);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300032) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. The result has no connection to SelectPartition's result,
        /// since every object is allocated anew.
        /// </summary>
        public static PluginSerializer OrderWindow
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300077)];
                AssemblyTypePageScope.DisposeView(stub, 1300081);
                NodeSerializer args = new NodeSerializer();
                // The domain call takes a constant unique to this property, so each getter can
                // receive its own domain value.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64492);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300073) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path, so the array holds at most two values from OrderVector.
        /// </summary>
        public static PluginSerializer DetachAssistant
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300118)];
                // The first slot and its value are fixed before the second pair of calls is made.
                stub[AssemblyTypePageScope.ToggleSolution(1300122)] = AssemblyTypePageScope.OrderVector(1300126);
                stub[AssemblyTypePageScope.ToggleSolution(1300134)] = AssemblyTypePageScope.OrderVector(1300138);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64519);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300114) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The flag and the domain are computed only after the array is
        /// finished.
        /// </summary>
        public static PluginSerializer UpdateToolbar
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300150)];
                stub[AssemblyTypePageScope.ToggleSolution(1300154)] = AssemblyTypePageScope.OrderVector(1300158);
                // If this write throws, the earlier write to the same local array is discarded
                // with it, because the array is never attached.
                stub[AssemblyTypePageScope.ToggleSolution(1300166)] = AssemblyTypePageScope.OrderVector(1300170);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64546);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300146) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path, with the same order of steps as UpdateToolbar.
        /// </summary>
        public static PluginSerializer ResolveToolbox
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300182)];
                stub[AssemblyTypePageScope.ToggleSolution(1300186)] = AssemblyTypePageScope.OrderVector(1300190);
                // The index must be below the length from ToggleSolution. Equal to the length is
                // already out of range.
                stub[AssemblyTypePageScope.ToggleSolution(1300198)] = AssemblyTypePageScope.OrderVector(1300202);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64573);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300178) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The returned instance owns a freshly built argument object.
        /// </summary>
        public static PluginSerializer CloseActivity
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300214)];
                stub[AssemblyTypePageScope.ToggleSolution(1300218)] = AssemblyTypePageScope.OrderVector(1300222);
                // With indices 2 and 2 and values a then b, slot 2 ends as b and every other slot
                // stays 0.0.
                stub[AssemblyTypePageScope.ToggleSolution(1300230)] = AssemblyTypePageScope.OrderVector(1300234);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64600);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300210) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. Its ImageAttribute gets the array from this read only.
        /// </summary>
        public static PluginSerializer AddImage
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300246)];
                // DisposeView runs before PrintDrive and the flag call, so any effect it has comes
                // first in this getter's sequence of calls.
                AssemblyTypePageScope.DisposeView(stub, 1300250);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64627);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300242) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. As elsewhere, the getter returns the newly constructed object
        /// directly and keeps no reference to it.
        /// </summary>
        public static PluginSerializer ReduceOptions
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300287)];
                // An empty array is passed on unchanged if the length call returned 0.
                AssemblyTypePageScope.DisposeView(stub, 1300291);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64654);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300283) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path, with the same four steps: allocate, fill, set domain, set
        /// attribute.
        /// </summary>
        public static PluginSerializer ProcessProcess
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300328)];
                AssemblyTypePageScope.DisposeView(stub, 1300332);
                NodeSerializer args = new NodeSerializer();
                // Assigning DeployDomain before OpenVector only decides which scope call runs
                // first. The constructor receives both either way.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64681);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300324) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. Only the two indexed slots can differ from zero.
        /// </summary>
        public static PluginSerializer OpenIcon
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300369)];
                stub[AssemblyTypePageScope.ToggleSolution(1300373)] = AssemblyTypePageScope.OrderVector(1300377);
                // The second write must also fall inside the fixed length, because no later step
                // resizes the array.
                stub[AssemblyTypePageScope.ToggleSolution(1300385)] = AssemblyTypePageScope.OrderVector(1300389);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64708);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300365) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. The ImageAttribute constructor receives only the bool; the
        /// array is attached afterwards.
        /// </summary>
        public static PluginSerializer RemoveConfig
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300401)];
                stub[AssemblyTypePageScope.ToggleSolution(1300405)] = AssemblyTypePageScope.OrderVector(1300409);
                // Writing the second slot last means a duplicate index keeps this value.
                stub[AssemblyTypePageScope.ToggleSolution(1300417)] = AssemblyTypePageScope.OrderVector(1300421);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64735);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300397) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path with its own constants, independent of RemoveConfig.
        /// </summary>
        public static PluginSerializer RebuildFile
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300433)];
                stub[AssemblyTypePageScope.ToggleSolution(1300437)] = AssemblyTypePageScope.OrderVector(1300441);
                // Both writes finish before NodeSerializer is created, so args never refers to a
                // half-filled array.
                stub[AssemblyTypePageScope.ToggleSolution(1300449)] = AssemblyTypePageScope.OrderVector(1300453);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64762);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300429) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. Reading it twice yields two arrays with separate storage.
        /// </summary>
        public static PluginSerializer JoinDeployment
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300465)];
                stub[AssemblyTypePageScope.ToggleSolution(1300469)] = AssemblyTypePageScope.OrderVector(1300473);
                // If the length is 2 and this index is 1, the write fills the last slot. An index
                // of 2 would throw.
                stub[AssemblyTypePageScope.ToggleSolution(1300481)] = AssemblyTypePageScope.OrderVector(1300485);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64789);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300461) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. All allocations for the result happen inside this one getter
        /// call.
        /// </summary>
        public static PluginSerializer ReplaceProject
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300497)];
                AssemblyTypePageScope.DisposeView(stub, 1300501);
                NodeSerializer args = new NodeSerializer();
                // PrintDrive is the only VectorTypePageScope call, and its result goes straight
                // into DeployDomain.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64816);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300493) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path, building a new instance on every read.
        /// </summary>
        public static PluginSerializer TestContext
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300538)];
                AssemblyTypePageScope.DisposeView(stub, 1300542);
                NodeSerializer args = new NodeSerializer();
                // The domain value is stored as returned, with no check here for an empty or
                // default result.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64843);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300534) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the DisposeView path. Its output differs from TestContext's only through the values
        /// the scope calls return for its constants.
        /// </summary>
        public static PluginSerializer ToggleMenu
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300579)];
                AssemblyTypePageScope.DisposeView(stub, 1300583);
                NodeSerializer args = new NodeSerializer();
                // The comparison with zero converts the integer to a bool before ImageAttribute
                // sees it, so the attribute never receives the integer itself.
                args.DeployDomain = VectorTypePageScope.PrintDrive(64870);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300575) != 0)
                {
                    ReduceStub = stub
                };
                return new PluginSerializer(args);
            }
        }

        /// <summary>
        /// Uses the two-write path. Only the two indexed slots can be set; the rest stay 0.0.
        /// </summary>
        public static PluginSerializer HideXmlFile
        {
            get
            {
                double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1300620)];
                stub[AssemblyTypePageScope.ToggleSolution(1300624)] = AssemblyTypePageScope.OrderVector(1300628);
                // This is the last write before the array is attached, so a duplicate index
                // resolves to this value here as well.
                stub[AssemblyTypePageScope.ToggleSolution(1300636)] = AssemblyTypePageScope.OrderVector(1300640);
                NodeSerializer args = new NodeSerializer();
                args.DeployDomain = VectorTypePageScope.PrintDrive(64897);
                args.OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300616) != 0)
                {
                    ReduceStub = stub
                };
                // Returns a new instance built from this read's argument object, like every other
                // getter in this class.
                return new PluginSerializer(args);
            }
        }
    }
}
