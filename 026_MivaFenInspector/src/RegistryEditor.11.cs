/*
 * Builds preset RegistryEditor instances. Each static property reads integer-keyed values from
 * PaneManagerContextEditor, turns them into a FormCollection that carries a double array, and
 * wraps that form in a ResourceCollection whose AddAspect comes from
 * IconConverterContextEditor.NavigateXmlFile. One SaveLine result, tested against zero, gives the
 * form's constructor flag, and another sizes the array. The array is then filled in one of two
 * ways: AttachDrive results are stored at indices chosen by SaveLine, or the array is handed to
 * ToggleDatabase with a key. The array is assigned to DisposeMethod only after it is filled. The
 * getters keep no fields, and every read runs the lookups again and returns new objects.
 */
namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Single-slot preset: the array gets exactly one value from AttachDrive, and every other
        /// element keeps the default 0.0. Because the getter allocates on each read, two reads of
        /// BuildFunction are never the same reference, so a caller that caches or compares by
        /// identity must keep one result.
        /// </summary>
        public static RegistryEditor BuildFunction
        {
            get
            {
                // The flag is true for any non-zero result, not only 1: a lookup that returns 5 or
                // -1 gives true, and only 0 gives false.
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320309) != 0);
                // The length also comes from a lookup. A negative result makes the allocation
                // throw OverflowException. A result of 0 makes the indexed store on the next line
                // throw IndexOutOfRangeException, so the stored length must be greater than the
                // stored index.
                var values = new double[PaneManagerContextEditor.SaveLine(1320313)];
                // The index comes from its own lookup, separate from the length, and must lie
                // between 0 and length minus 1. For example, a length of 3 and an index of 1 give
                // {0.0, value, 0.0}.
                values[PaneManagerContextEditor.SaveLine(1320317)] = PaneManagerContextEditor.AttachDrive(1320321);
                // Because the assignment comes after the store, the array already holds its
                // looked-up value when DisposeMethod is set.
                form.DisposeMethod = values;
                // AddAspect is the only input here that does not come from
                // PaneManagerContextEditor. It comes from IconConverterContextEditor, and each
                // property in this file passes it a different key.
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72748), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Same single-slot shape as BuildFunction but with its own key constants. Those constants
        /// are local to this getter, so changing them leaves every other property's lookups
        /// unchanged.
        /// </summary>
        public static RegistryEditor FindVector
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320329) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320333)];
                values[PaneManagerContextEditor.SaveLine(1320337)] = PaneManagerContextEditor.AttachDrive(1320341);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72775), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Another single-slot preset. An exception thrown by a lookup or by the array store
        /// escapes the getter unhandled, because none of the properties here catches anything.
        /// </summary>
        public static RegistryEditor UnregisterDomain
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320349) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320353)];
                values[PaneManagerContextEditor.SaveLine(1320357)] = PaneManagerContextEditor.AttachDrive(1320361);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72802), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset. The index and the value come from separate lookups, so which slot is
        /// filled depends on what the lookups return, not on anything written in this getter.
        /// </summary>
        public static RegistryEditor DisableAspect
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320369) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320373)];
                values[PaneManagerContextEditor.SaveLine(1320377)] = PaneManagerContextEditor.AttachDrive(1320381);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72829), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Two-slot preset: two index/value pairs are written into one array of looked-up length.
        /// The length must be greater than both indices; for example, a length of 2 with indices 0
        /// and 1 fills the array completely.
        /// </summary>
        public static RegistryEditor JoinMenu
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320389) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320393)];
                values[PaneManagerContextEditor.SaveLine(1320397)] = PaneManagerContextEditor.AttachDrive(1320401);
                // If this index lookup returns the same index as the line above, this store
                // overwrites the first value and the array holds only one looked-up number. With
                // distinct indices, both values remain.
                values[PaneManagerContextEditor.SaveLine(1320409)] = PaneManagerContextEditor.AttachDrive(1320413);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72856), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Two-slot preset like JoinMenu. The first store completes before the second index is
        /// looked up, so if the second store throws, the getter fails and returns nothing rather
        /// than a partly filled array.
        /// </summary>
        public static RegistryEditor SaveProcess
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320421) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320425)];
                values[PaneManagerContextEditor.SaveLine(1320429)] = PaneManagerContextEditor.AttachDrive(1320433);
                values[PaneManagerContextEditor.SaveLine(1320441)] = PaneManagerContextEditor.AttachDrive(1320445);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72883), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Two-slot preset. Slots it does not name stay 0.0, so a length of 4 with indices 0 and 2
        /// gives {a, 0.0, b, 0.0}.
        /// </summary>
        public static RegistryEditor RebuildDirectory
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320453) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320457)];
                values[PaneManagerContextEditor.SaveLine(1320461)] = PaneManagerContextEditor.AttachDrive(1320465);
                values[PaneManagerContextEditor.SaveLine(1320473)] = PaneManagerContextEditor.AttachDrive(1320477);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72910), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset: the sized array goes to ToggleDatabase together with a key instead of
        /// receiving separate AttachDrive stores, so ToggleDatabase decides which elements change.
        /// </summary>
        public static RegistryEditor ViewActivity
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320485) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320489)];
                // The array is passed by reference, so what ToggleDatabase writes into it is what
                // the form receives. A write past the looked-up length throws
                // IndexOutOfRangeException, and elements it does not write stay 0.0.
                PaneManagerContextEditor.ToggleDatabase(values, 1320493);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72937), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset with its own flag, length and fill keys. If the length lookup returns
        /// 0, ToggleDatabase receives an empty array that cannot hold any value.
        /// </summary>
        public static RegistryEditor SortComponent
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320526) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320530)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320534);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72964), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The flag lookup runs first, before the array exists, so a failure in
        /// that lookup stops the getter before any array is allocated.
        /// </summary>
        public static RegistryEditor ConnectMenuItem
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320567) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320571)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320575);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(72991), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. Each read works only on objects it creates itself, so two concurrent
        /// reads never share an array or a form instance.
        /// </summary>
        public static RegistryEditor SelectEmulator
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320608) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320612)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320616);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73018), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. Every read repeats four keyed calls and four object creations, so code
        /// that reads UnregisterPartition in a loop can take it once into a local.
        /// </summary>
        public static RegistryEditor UnregisterPartition
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320649) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320653)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320657);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73045), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The getter never writes to the array itself; its only influence on the
        /// contents is the length it allocates.
        /// </summary>
        public static RegistryEditor FreeToolbar
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320690) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320694)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320698);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73072), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. A negative looked-up length throws OverflowException at allocation, so
        /// ToggleDatabase is then never called.
        /// </summary>
        public static RegistryEditor SaveMenuItem
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320731) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320735)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320739);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73099), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The flag passed to FormCollection and the array contents come from
        /// independent lookups, so a false flag still comes with a filled array.
        /// </summary>
        public static RegistryEditor UncheckDockingPane
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320772) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320776)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320780);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73126), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. Any value ToggleDatabase returns is discarded, because the call is
        /// used as a statement; its only effect here is what it writes into the array.
        /// </summary>
        public static RegistryEditor ConnectFunction
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320813) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320817)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320821);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73153), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The ResourceCollection is built with an object initializer, so its
        /// constructor runs first and AddAspect and QuoteComponent are then assigned in the order
        /// written.
        /// </summary>
        public static RegistryEditor CleanDatabase
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320854) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320858)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320862);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73180), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. AddAspect is assigned before QuoteComponent, so NavigateXmlFile runs
        /// after the array is already filled and attached, and a failure there discards the
        /// finished form.
        /// </summary>
        public static RegistryEditor ProcessSymbol
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320895) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320899)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320903);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73207), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The RegistryEditor constructor receives the ResourceCollection only
        /// after both initializer assignments finish, so it never sees one with AddAspect or
        /// QuoteComponent unset.
        /// </summary>
        public static RegistryEditor NavigateToolbar
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320936) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320940)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320944);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73234), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. Two editors read from AllocateSelection carry separate
        /// ResourceCollection, FormCollection and array objects, so changing one editor's
        /// DisposeMethod array leaves the other unchanged.
        /// </summary>
        public static RegistryEditor AllocateSelection
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1320977) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1320981)];
                PaneManagerContextEditor.ToggleDatabase(values, 1320985);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73261), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The property is static and touches no field of RegistryEditor, so
        /// reading it needs no existing instance.
        /// </summary>
        public static RegistryEditor InsertQueue
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321018) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321022)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321026);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73288), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The length and the ToggleDatabase key are separate constants, so
        /// editing one without the other can make the fill work on an array of a different size
        /// than before.
        /// </summary>
        public static RegistryEditor EnableStream
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321059) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321063)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321067);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73315), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. Apart from the key constants, nothing in the getter fixes a value; the
        /// editor holds whatever the lookups return at the moment of the read.
        /// </summary>
        public static RegistryEditor SearchSolution
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321100) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321104)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321108);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73342), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. RegistryEditor derives from ProcessResolver, so the result can also be
        /// handed to code that expects a ProcessResolver.
        /// </summary>
        public static RegistryEditor ToggleMenuItem
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321141) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321145)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321149);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73369), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. Nothing caches the result, so if a lookup returns something different
        /// between two reads, the two editors are filled differently.
        /// </summary>
        public static RegistryEditor ConnectPlugin
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321182) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321186)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321190);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73396), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. With a looked-up length of 1 the array becomes {x} after one write, or
        /// stays {0.0} if ToggleDatabase writes nothing.
        /// </summary>
        public static RegistryEditor SelectPage
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321223) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321227)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321231);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73439), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The whole array is allocated again on every read, at eight bytes per
        /// double, so a looked-up length of 1000 costs about 8 KB per access.
        /// </summary>
        public static RegistryEditor SortPath
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321264) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321268)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321272);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73482), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. FormCollection is constructed before the array exists, so its
        /// constructor receives only the flag and never the values.
        /// </summary>
        public static RegistryEditor SearchSymbol
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321305) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321309)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321313);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73525), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The getter applies no conversion, rounding or range check to the
        /// doubles before attaching them; they reach the form exactly as written.
        /// </summary>
        public static RegistryEditor JoinConfig
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321346) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321350)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321354);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73568), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The flag lookup's result is discarded after the comparison, so only
        /// whether it was zero reaches the form.
        /// </summary>
        public static RegistryEditor PrintDrive
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321387) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321391)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321395);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73611), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. All three shapes end with the same two statements, so a change to how
        /// the form is wrapped must be repeated in every property of this file, including the
        /// single-slot and two-slot ones.
        /// </summary>
        public static RegistryEditor DeployControl
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321428) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321432)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321436);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73654), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The array's length is fixed when it is allocated, so ToggleDatabase
        /// works within that size and cannot extend it.
        /// </summary>
        public static RegistryEditor DeployTextFile
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321469) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321473)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321477);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73697), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. Apart from what the lookups do, the getter writes only to the new
        /// objects it creates.
        /// </summary>
        public static RegistryEditor OrderSymbol
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321510) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321514)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321518);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73740), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. An editor from SelectStub and one from any other bulk-fill property
        /// follow the same code path and differ only in what their keyed lookups return.
        /// </summary>
        public static RegistryEditor SelectStub
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321551) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321555)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321559);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73783), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Last bulk-fill preset before the single-slot ones resume. As in the others, its flag,
        /// length, fill and AddAspect come from four separate keyed calls.
        /// </summary>
        public static RegistryEditor UnregisterFile
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321592) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321596)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321600);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73828), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset like BuildFunction. With a looked-up length of 1, the only valid
        /// index is 0.
        /// </summary>
        public static RegistryEditor GenerateToolbar
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321633) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321637)];
                values[PaneManagerContextEditor.SaveLine(1321641)] = PaneManagerContextEditor.AttachDrive(1321645);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73873), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset. With a looked-up length of 5 and an index of 4, the value lands in
        /// the last slot and slots 0 to 3 stay 0.0.
        /// </summary>
        public static RegistryEditor ReducePage
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321653) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321657)];
                values[PaneManagerContextEditor.SaveLine(1321661)] = PaneManagerContextEditor.AttachDrive(1321665);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73916), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset. A negative index from the lookup makes the store throw
        /// IndexOutOfRangeException, because the array is zero-based and accepts no negative index.
        /// </summary>
        public static RegistryEditor SearchMemory
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321673) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321677)];
                values[PaneManagerContextEditor.SaveLine(1321681)] = PaneManagerContextEditor.AttachDrive(1321685);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(73959), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset. Two of its three SaveLine calls shape the array, as its size and its
        /// position; the third sets only the form flag.
        /// </summary>
        public static RegistryEditor RegisterOptions
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321693) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321697)];
                values[PaneManagerContextEditor.SaveLine(1321701)] = PaneManagerContextEditor.AttachDrive(1321705);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74002), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset. Each read builds a new editor, so a caller that changes the returned
        /// array does not change what the next read of CloneAspect yields.
        /// </summary>
        public static RegistryEditor CloneAspect
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321713) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321717)];
                values[PaneManagerContextEditor.SaveLine(1321721)] = PaneManagerContextEditor.AttachDrive(1321725);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74045), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset. Its lookups run in the order written: flag, then length, then index,
        /// then the AttachDrive value. This order matters only if the lookups depend on one
        /// another's calls.
        /// </summary>
        public static RegistryEditor TestNode
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321733) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321737)];
                values[PaneManagerContextEditor.SaveLine(1321741)] = PaneManagerContextEditor.AttachDrive(1321745);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74088), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Single-slot preset. It ends the single-slot run; each of the next four properties stores
        /// two values.
        /// </summary>
        public static RegistryEditor CleanConfig
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321753) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321757)];
                values[PaneManagerContextEditor.SaveLine(1321761)] = PaneManagerContextEditor.AttachDrive(1321765);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74131), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Two-slot preset. The indices are looked up independently, so nothing keeps the two
        /// values in ascending order: a first index of 3 and a second of 0 are just as valid when
        /// the length is above 3.
        /// </summary>
        public static RegistryEditor CopyTreeNode
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321773) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321777)];
                values[PaneManagerContextEditor.SaveLine(1321781)] = PaneManagerContextEditor.AttachDrive(1321785);
                values[PaneManagerContextEditor.SaveLine(1321793)] = PaneManagerContextEditor.AttachDrive(1321797);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74174), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Two-slot preset. An array of length 1 works only if both index lookups return 0, and
        /// then the second value replaces the first.
        /// </summary>
        public static RegistryEditor UpdateDomain
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321805) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321809)];
                values[PaneManagerContextEditor.SaveLine(1321813)] = PaneManagerContextEditor.AttachDrive(1321817);
                values[PaneManagerContextEditor.SaveLine(1321825)] = PaneManagerContextEditor.AttachDrive(1321829);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74217), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Two-slot preset. The second store runs only if the first succeeded, so an out-of-range
        /// first index ends the getter before the second AttachDrive call.
        /// </summary>
        public static RegistryEditor FreeProject
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321837) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321841)];
                values[PaneManagerContextEditor.SaveLine(1321845)] = PaneManagerContextEditor.AttachDrive(1321849);
                values[PaneManagerContextEditor.SaveLine(1321857)] = PaneManagerContextEditor.AttachDrive(1321861);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74260), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Last two-slot preset. Its form and array are built exactly as in JoinMenu, and only the
        /// key constants differ.
        /// </summary>
        public static RegistryEditor CleanPane
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321869) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321873)];
                values[PaneManagerContextEditor.SaveLine(1321877)] = PaneManagerContextEditor.AttachDrive(1321881);
                values[PaneManagerContextEditor.SaveLine(1321889)] = PaneManagerContextEditor.AttachDrive(1321893);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74305), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset again. From here to the end of the class, every property hands its
        /// array to ToggleDatabase.
        /// </summary>
        public static RegistryEditor OrderBookmark
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321901) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321905)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321909);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74350), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. ToggleDatabase receives no separate length argument; the looked-up
        /// length reaches it only as the array's own Length.
        /// </summary>
        public static RegistryEditor HideView
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321942) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321946)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321950);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74385), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. The getter returns the editor directly, so a caller cannot tell which
        /// elements ToggleDatabase wrote and which it left at 0.0.
        /// </summary>
        public static RegistryEditor SortMethod
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1321983) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1321987)];
                PaneManagerContextEditor.ToggleDatabase(values, 1321991);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74420), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Bulk-fill preset. With a looked-up length of 3 and a fill that writes only index 0, the
        /// form receives {x, 0.0, 0.0}.
        /// </summary>
        public static RegistryEditor SortView
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1322024) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1322028)];
                PaneManagerContextEditor.ToggleDatabase(values, 1322032);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74455), QuoteComponent = form });
            }
        }

        /// <summary>
        /// Final bulk-fill preset of the class. Like every property here it takes no arguments, so
        /// its output varies only with what the lookups return for its fixed keys.
        /// </summary>
        public static RegistryEditor BatchBuildBookmark
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1322065) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1322069)];
                PaneManagerContextEditor.ToggleDatabase(values, 1322073);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(74490), QuoteComponent = form });
            }
        }
    }
}
