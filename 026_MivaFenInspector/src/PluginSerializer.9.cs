/*
 * Supplies a fixed set of ready-made PluginSerializer instances as read-only static properties,
 * and each property builds a new object on every read. Every getter follows the same chain. It
 * turns an integer from AssemblyTypePageScope.ToggleSolution into the boolean that constructs an
 * ImageAttribute, then allocates a double array whose length also comes from ToggleSolution. It
 * fills that array, stores it in the attribute's ReduceStub, and wraps the attribute as OpenVector
 * in a NodeSerializer whose DeployDomain string comes from VectorTypePageScope.PrintDrive. The
 * array is filled in one of two ways: either it is handed with one key to DisposeView, or two
 * slots are written with indices from ToggleSolution and values from OrderVector. The getters keep
 * no state between reads, and the only order they rely on is that the attribute is complete before
 * it is wrapped.
 */
using Microsoft.Win32;

namespace MivaFen.Inspector
{
    #region Plugin

    public partial class PluginSerializer : TextFileLoader
    {
        /// <summary>
        /// Builds a new instance on each read, so two reads return distinct objects and a reference
        /// comparison between them is false. A caller that needs one shared instance must keep the
        /// result itself.
        /// </summary>
        public static PluginSerializer CheckPartition
        {
            get
            {
                // The flag is false only when ToggleSolution returns zero; any other result, for
                // example 1 or -1, gives true.
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297258) != 0);
                // v is a second name for the same ImageAttribute as c, so the ReduceStub
                // assignment made through v is visible on c when c becomes OpenVector below.
                var v = c;
                // The length comes from ToggleSolution. A result of 0 gives an empty array, and a
                // negative result makes the allocation throw OverflowException before any object
                // is returned.
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297262)];
                // The array is handed to DisposeView together with a key instead of being filled
                // here. Arrays are passed by reference, so anything DisposeView writes lands in
                // the same array that ReduceStub receives next.
                AssemblyTypePageScope.DisposeView(o, 1297266);
                // The array is attached before the return, so the PluginSerializer constructor
                // already receives an attribute with its array in place.
                v.ReduceStub = o;
                // The object initializer sets DeployDomain and OpenVector after NodeSerializer's
                // parameterless constructor runs and before the node is passed to the
                // PluginSerializer constructor, so both are set by the time that constructor sees
                // the node.
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62343),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Same steps as CheckPartition with its own keys: 1297299 for the flag, 1297303 for the
        /// length, 1297307 for DisposeView, and 62370 for the DeployDomain text.
        /// </summary>
        public static PluginSerializer ReplaceDatabase
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297299) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297303)];
                AssemblyTypePageScope.DisposeView(o, 1297307);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62370),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Instead of calling DisposeView, this getter writes exactly two array slots itself; each
        /// index comes from ToggleSolution and each value from OrderVector.
        /// </summary>
        public static PluginSerializer JoinDrive
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297340) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297344)];
                // An index below zero, or not below the length from the line above, throws
                // IndexOutOfRangeException, and no instance is returned for that read. Slots that
                // are not written keep the double default of 0.0.
                o[AssemblyTypePageScope.ToggleSolution(1297348)] = AssemblyTypePageScope.OrderVector(1297352);
                // If both index lookups return the same value, this write replaces the first. With
                // a length of 3 and indices 0 and 2, for example, slot 1 stays 0.0.
                o[AssemblyTypePageScope.ToggleSolution(1297360)] = AssemblyTypePageScope.OrderVector(1297364);
                // The attribute receives the whole array at once, after both writes have finished.
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62397),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Two-slot form with keys 1297372 to 1297396 and DeployDomain key 62426. The writes run
        /// top to bottom, so the second wins when both indices match.
        /// </summary>
        public static PluginSerializer PublishSymbol
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297372) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297376)];
                o[AssemblyTypePageScope.ToggleSolution(1297380)] = AssemblyTypePageScope.OrderVector(1297384);
                o[AssemblyTypePageScope.ToggleSolution(1297392)] = AssemblyTypePageScope.OrderVector(1297396);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62426),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The getter reads no field of its own class. What it returns is set by what the helpers
        /// give back for the literal keys 1297404 to 1297428 and 62455.
        /// </summary>
        public static PluginSerializer ExtractPlugin
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297404) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297408)];
                o[AssemblyTypePageScope.ToggleSolution(1297412)] = AssemblyTypePageScope.OrderVector(1297416);
                o[AssemblyTypePageScope.ToggleSolution(1297424)] = AssemblyTypePageScope.OrderVector(1297428);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62455),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// No setter is declared, so the property is read-only. Each read allocates a new array,
        /// ImageAttribute and NodeSerializer as well as the returned PluginSerializer.
        /// </summary>
        public static PluginSerializer OrderImage
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297436) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297440)];
                AssemblyTypePageScope.DisposeView(o, 1297444);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62484),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Exceptions from the helper calls are not caught here. They reach whoever reads the
        /// property, and no PluginSerializer is produced for that read.
        /// </summary>
        public static PluginSerializer IncreaseFile
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297477) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297481)];
                AssemblyTypePageScope.DisposeView(o, 1297485);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62513),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The array and the attribute live in locals, so two concurrent reads share no object
        /// created in this getter.
        /// </summary>
        public static PluginSerializer DeleteTextFile
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297518) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297522)];
                AssemblyTypePageScope.DisposeView(o, 1297526);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62542),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The flag lookup runs first, so it is still performed when the allocation two lines later
        /// throws on a negative length.
        /// </summary>
        public static PluginSerializer BuildSolution
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297559) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297563)];
                AssemblyTypePageScope.DisposeView(o, 1297567);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62571),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The length must exceed both looked-up indices for this getter to succeed. A length of 2,
        /// for example, accepts indices 0 and 1 but throws on 2.
        /// </summary>
        public static PluginSerializer CheckForm
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297600) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297604)];
                o[AssemblyTypePageScope.ToggleSolution(1297608)] = AssemblyTypePageScope.OrderVector(1297612);
                o[AssemblyTypePageScope.ToggleSolution(1297620)] = AssemblyTypePageScope.OrderVector(1297624);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62600),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Reading this property inside a loop repeats every lookup and allocation each time;
        /// storing the result once avoids that.
        /// </summary>
        public static PluginSerializer ResolveAction
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297632) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297636)];
                o[AssemblyTypePageScope.ToggleSolution(1297640)] = AssemblyTypePageScope.OrderVector(1297644);
                o[AssemblyTypePageScope.ToggleSolution(1297652)] = AssemblyTypePageScope.OrderVector(1297656);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62627),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Both OrderVector results are stored in their slots as returned, with no scaling or
        /// rounding in between.
        /// </summary>
        public static PluginSerializer ToggleProcess
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297664) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297668)];
                o[AssemblyTypePageScope.ToggleSolution(1297672)] = AssemblyTypePageScope.OrderVector(1297676);
                o[AssemblyTypePageScope.ToggleSolution(1297684)] = AssemblyTypePageScope.OrderVector(1297688);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62654),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// DisposeView form with keys 1297696, 1297700 and 1297704, and DeployDomain key 62681.
        /// </summary>
        public static PluginSerializer ViewOptions
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297696) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297700)];
                AssemblyTypePageScope.DisposeView(o, 1297704);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62681),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The property's name plays no part in what it returns. Only its literal keys 1297737,
        /// 1297741, 1297745 and 62708 separate it from the neighbouring DisposeView getters.
        /// </summary>
        public static PluginSerializer RemoveIcon
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297737) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297741)];
                AssemblyTypePageScope.DisposeView(o, 1297745);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62708),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The DeployDomain text comes from VectorTypePageScope, not AssemblyTypePageScope, so its
        /// key 62735 belongs to a separate lookup from the integer keys above it.
        /// </summary>
        public static PluginSerializer RegisterBookmark
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297778) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297782)];
                AssemblyTypePageScope.DisposeView(o, 1297786);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62735),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// c and v name one object; the second name adds no second attribute, and using c
        /// throughout would behave the same.
        /// </summary>
        public static PluginSerializer DetachMemory
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297819) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297823)];
                AssemblyTypePageScope.DisposeView(o, 1297827);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62762),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The index keys 1297868 and 1297880 and the value keys 1297872 and 1297884 follow the
        /// order index, value, index, value, the same order in which the writes are made.
        /// </summary>
        public static PluginSerializer DeployDockingPane
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297860) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297864)];
                o[AssemblyTypePageScope.ToggleSolution(1297868)] = AssemblyTypePageScope.OrderVector(1297872);
                o[AssemblyTypePageScope.ToggleSolution(1297880)] = AssemblyTypePageScope.OrderVector(1297884);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62789),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// If the length lookup returns 0, the first slot write throws IndexOutOfRangeException,
        /// because an empty array accepts no index.
        /// </summary>
        public static PluginSerializer UpdatePackage
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297892) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297896)];
                o[AssemblyTypePageScope.ToggleSolution(1297900)] = AssemblyTypePageScope.OrderVector(1297904);
                o[AssemblyTypePageScope.ToggleSolution(1297912)] = AssemblyTypePageScope.OrderVector(1297916);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62816),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// With a length of 4 and indices 1 and 3, for example, the array ends as 0.0, first value,
        /// 0.0, second value before it goes into ReduceStub.
        /// </summary>
        public static PluginSerializer OpenStore
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297924) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297928)];
                o[AssemblyTypePageScope.ToggleSolution(1297932)] = AssemblyTypePageScope.OrderVector(1297936);
                o[AssemblyTypePageScope.ToggleSolution(1297944)] = AssemblyTypePageScope.OrderVector(1297948);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62843),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The array comes straight from new, so every element is 0.0 when DisposeView receives it.
        /// </summary>
        public static PluginSerializer BuildQueue
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297956) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1297960)];
                AssemblyTypePageScope.DisposeView(o, 1297964);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62870),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The ImageAttribute reaches the PluginSerializer only as the node's OpenVector; it is not
        /// passed to the PluginSerializer constructor directly.
        /// </summary>
        public static PluginSerializer ReplaceDrive
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1297997) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298001)];
                AssemblyTypePageScope.DisposeView(o, 1298005);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62897),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The integer is compared with zero rather than cast, so results such as 2 or 255 map to
        /// true just as 1 does.
        /// </summary>
        public static PluginSerializer DeleteMenuItem
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298038) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298042)];
                AssemblyTypePageScope.DisposeView(o, 1298046);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62924),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Keys 1298079, 1298083 and 1298087 go to ToggleSolution, ToggleSolution and DisposeView
        /// in that order, matching the flag, length and fill steps.
        /// </summary>
        public static PluginSerializer LoadView
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298079) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298083)];
                AssemblyTypePageScope.DisposeView(o, 1298087);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62951),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The slot positions are not fixed in this code. Which slots hold values is decided by
        /// what ToggleSolution returns for 1298128 and 1298140.
        /// </summary>
        public static PluginSerializer UncheckXmlFile
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298120) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298124)];
                o[AssemblyTypePageScope.ToggleSolution(1298128)] = AssemblyTypePageScope.OrderVector(1298132);
                o[AssemblyTypePageScope.ToggleSolution(1298140)] = AssemblyTypePageScope.OrderVector(1298144);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(62978),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Nothing is cached in a static field. The OrderVector values are fetched again on each
        /// read, so a change in what the helper returns shows up in the next result.
        /// </summary>
        public static PluginSerializer TogglePartition
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298152) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298156)];
                o[AssemblyTypePageScope.ToggleSolution(1298160)] = AssemblyTypePageScope.OrderVector(1298164);
                o[AssemblyTypePageScope.ToggleSolution(1298172)] = AssemblyTypePageScope.OrderVector(1298176);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63007),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// If the second slot write throws, the partly filled array becomes unreachable, because
        /// neither the attribute nor the node has been returned.
        /// </summary>
        public static PluginSerializer FindView
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298184) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298188)];
                o[AssemblyTypePageScope.ToggleSolution(1298192)] = AssemblyTypePageScope.OrderVector(1298196);
                o[AssemblyTypePageScope.ToggleSolution(1298204)] = AssemblyTypePageScope.OrderVector(1298208);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63036),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The ImageAttribute constructor runs with only the flag. The array is attached afterwards
        /// through the ReduceStub setter, so during construction this code has not yet set
        /// ReduceStub.
        /// </summary>
        public static PluginSerializer UpdateToolbox
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298216) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298220)];
                o[AssemblyTypePageScope.ToggleSolution(1298224)] = AssemblyTypePageScope.OrderVector(1298228);
                o[AssemblyTypePageScope.ToggleSolution(1298236)] = AssemblyTypePageScope.OrderVector(1298240);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63065),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Only DeployDomain and OpenVector are set on the node; every other NodeSerializer member
        /// keeps what its parameterless constructor leaves.
        /// </summary>
        public static PluginSerializer TestDrive
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298248) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298252)];
                AssemblyTypePageScope.DisposeView(o, 1298256);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63094),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// A read makes three AssemblyTypePageScope calls and one VectorTypePageScope call before
        /// the PluginSerializer constructor runs.
        /// </summary>
        public static PluginSerializer DisposeOutline
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298289) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298293)];
                AssemblyTypePageScope.DisposeView(o, 1298297);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63123),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Keys 1298330, 1298334 and 1298338 are used nowhere else in the file, so changing one of
        /// them here affects only this property.
        /// </summary>
        public static PluginSerializer OpenDialog
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298330) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298334)];
                AssemblyTypePageScope.DisposeView(o, 1298338);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63152),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Each read makes seven helper calls: four ToggleSolution calls for the flag, the length
        /// and the two indices, two OrderVector calls for the values, and one PrintDrive call for
        /// DeployDomain.
        /// </summary>
        public static PluginSerializer ViewLine
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298371) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298375)];
                o[AssemblyTypePageScope.ToggleSolution(1298379)] = AssemblyTypePageScope.OrderVector(1298383);
                o[AssemblyTypePageScope.ToggleSolution(1298391)] = AssemblyTypePageScope.OrderVector(1298395);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63181),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Two-slot form with keys 1298403 to 1298427 and DeployDomain key 63210.
        /// </summary>
        public static PluginSerializer JoinDisk
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298403) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298407)];
                o[AssemblyTypePageScope.ToggleSolution(1298411)] = AssemblyTypePageScope.OrderVector(1298415);
                o[AssemblyTypePageScope.ToggleSolution(1298423)] = AssemblyTypePageScope.OrderVector(1298427);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63210),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// This code does not bounds-check the indices from ToggleSolution. The runtime array check
        /// is the only guard, and it throws instead of clamping.
        /// </summary>
        public static PluginSerializer ChangeDockingPane
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298435) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298439)];
                o[AssemblyTypePageScope.ToggleSolution(1298443)] = AssemblyTypePageScope.OrderVector(1298447);
                o[AssemblyTypePageScope.ToggleSolution(1298455)] = AssemblyTypePageScope.OrderVector(1298459);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63239),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Like the other two-slot getters, this one writes no more than two elements, so any
        /// further positions of a longer array stay 0.0.
        /// </summary>
        public static PluginSerializer BatchBuildProject
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298467) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298471)];
                o[AssemblyTypePageScope.ToggleSolution(1298475)] = AssemblyTypePageScope.OrderVector(1298479);
                o[AssemblyTypePageScope.ToggleSolution(1298487)] = AssemblyTypePageScope.OrderVector(1298491);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63268),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Nothing DisposeView returns is kept. Its only link to the returned object is the array
        /// it receives.
        /// </summary>
        public static PluginSerializer ProcessPath
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298499) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298503)];
                AssemblyTypePageScope.DisposeView(o, 1298507);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63297),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Keys 1298540 to 1298548 and 63326 belong only to this getter within the file, so editing
        /// them changes this property alone.
        /// </summary>
        public static PluginSerializer ResolveTextFile
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298540) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298544)];
                AssemblyTypePageScope.DisposeView(o, 1298548);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63326),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// DisposeView form: flag, length and fill keys 1298581, 1298585 and 1298589, with 63355
        /// for the DeployDomain text.
        /// </summary>
        public static PluginSerializer FormatTeltanex
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298581) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298585)];
                AssemblyTypePageScope.DisposeView(o, 1298589);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63355),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// A negative length from the lookup throws OverflowException at the allocation, before
        /// either slot write or any OrderVector call.
        /// </summary>
        public static PluginSerializer ClearBuilder
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298622) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298626)];
                o[AssemblyTypePageScope.ToggleSolution(1298630)] = AssemblyTypePageScope.OrderVector(1298634);
                o[AssemblyTypePageScope.ToggleSolution(1298642)] = AssemblyTypePageScope.OrderVector(1298646);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63384),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Swapping the two slot lines changes the result only when both indices are equal; in that
        /// case whichever write runs later wins.
        /// </summary>
        public static PluginSerializer InsertEditor
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298654) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298658)];
                o[AssemblyTypePageScope.ToggleSolution(1298662)] = AssemblyTypePageScope.OrderVector(1298666);
                o[AssemblyTypePageScope.ToggleSolution(1298674)] = AssemblyTypePageScope.OrderVector(1298678);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63413),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// As in the other two-slot getters, each value key sits 4 above its index key, and the
        /// second index key sits 12 above the first.
        /// </summary>
        public static PluginSerializer InsertPage
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298686) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298690)];
                o[AssemblyTypePageScope.ToggleSolution(1298694)] = AssemblyTypePageScope.OrderVector(1298698);
                o[AssemblyTypePageScope.ToggleSolution(1298706)] = AssemblyTypePageScope.OrderVector(1298710);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63442),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The getter touches no field of PluginSerializer, so it needs no earlier setup of this
        /// class.
        /// </summary>
        public static PluginSerializer DeleteDeployment
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298718) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298722)];
                AssemblyTypePageScope.DisposeView(o, 1298726);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63471),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// DisposeView form with flag key 1298759 and DeployDomain key 63500.
        /// </summary>
        public static PluginSerializer UnregisterCondition
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298759) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298763)];
                // DisposeView gets the raw literal key, not a ToggleSolution result, unlike the
                // length on the line before.
                AssemblyTypePageScope.DisposeView(o, 1298767);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63500),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// The property is typed as PluginSerializer, so callers get the derived type, which can
        /// also be used wherever a TextFileLoader is expected.
        /// </summary>
        public static PluginSerializer DeploySymbol
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298800) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298804)];
                AssemblyTypePageScope.DisposeView(o, 1298808);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63529),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Apart from the array, three objects are built on each read, in this order: the
        /// ImageAttribute, then the NodeSerializer, then the PluginSerializer.
        /// </summary>
        public static PluginSerializer RemoveRegistry
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298841) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298845)];
                AssemblyTypePageScope.DisposeView(o, 1298849);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63558),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// If the length lookup returns 1, both index lookups must return 0 for the read to
        /// succeed, and the second value then replaces the first.
        /// </summary>
        public static PluginSerializer ListResource
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298882) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298886)];
                o[AssemblyTypePageScope.ToggleSolution(1298890)] = AssemblyTypePageScope.OrderVector(1298894);
                o[AssemblyTypePageScope.ToggleSolution(1298902)] = AssemblyTypePageScope.OrderVector(1298906);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63587),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// This code assigns the string from PrintDrive for key 63614 to DeployDomain without
        /// checking it; a null result reaches the node as null.
        /// </summary>
        public static PluginSerializer BuildPartition
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298914) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298918)];
                o[AssemblyTypePageScope.ToggleSolution(1298922)] = AssemblyTypePageScope.OrderVector(1298926);
                o[AssemblyTypePageScope.ToggleSolution(1298934)] = AssemblyTypePageScope.OrderVector(1298938);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63614),
                    OpenVector = c
                });
            }
        }

        /// <summary>
        /// Two-slot form. Its keys 1298946 to 1298970 and 63641 are the highest in the file and
        /// continue the rising run that the keys follow from one property to the next.
        /// </summary>
        public static PluginSerializer NavigateCommand
        {
            get
            {
                var c = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1298946) != 0);
                var v = c;
                var o = new double[AssemblyTypePageScope.ToggleSolution(1298950)];
                o[AssemblyTypePageScope.ToggleSolution(1298954)] = AssemblyTypePageScope.OrderVector(1298958);
                o[AssemblyTypePageScope.ToggleSolution(1298966)] = AssemblyTypePageScope.OrderVector(1298970);
                v.ReduceStub = o;
                return new PluginSerializer(new NodeSerializer()
                {
                    DeployDomain = VectorTypePageScope.PrintDrive(63641),
                    OpenVector = c
                });
            }
        }
    }

    #endregion Plugin
}
