/*
 * Supplies a set of static, read-only RegistryEditor instances, each assembled the same way. A
 * FormCollection is created with a flag from PaneManagerContextEditor.SaveLine and given a double
 * array whose length also comes from SaveLine. That collection is wrapped in a ResourceCollection
 * together with a value from IconConverterContextEditor.NavigateXmlFile, and the result is passed
 * to the RegistryEditor constructor. There are two ways of filling the array: most getters hand
 * the empty array to ToggleDatabase, while SearchNode, FormatWindow, SaveSolution, JoinPane and
 * CleanEditor write two elements themselves with AttachDrive. No state is kept between calls, so
 * every read rebuilds the whole chain from the getter's own fixed numeric arguments.
 */
namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Nothing is cached, so two reads of SearchNode give two distinct RegistryEditor
        /// references and repeat every helper call.
        /// </summary>
        public static RegistryEditor SearchNode
        {
            get
            {
                // The flag is true for any nonzero SaveLine result, not just 1: a return of 0
                // gives false, while 1, -1 or 7 all give true.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328111) != 0);
                // If SaveLine returns zero, the array is empty; if it returns a negative number,
                // the allocation throws OverflowException before anything else is built.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328115)];
                // Both indices come from SaveLine and must fall inside the length chosen above, or
                // the write throws IndexOutOfRangeException; any slot that is not written stays at
                // 0.0.
                values[PaneManagerContextEditor.SaveLine(1328119)] = PaneManagerContextEditor.AttachDrive(1328123);
                // If this index equals the one above, this value overwrites the first, and the
                // array ends up with only one element set.
                values[PaneManagerContextEditor.SaveLine(1328131)] = PaneManagerContextEditor.AttachDrive(1328135);
                // The assignment comes after both writes, so whatever the DisposeMethod setter
                // does with the array sees the completed contents.
                collection.DisposeMethod = values;

                // The ResourceCollection is created only once the FormCollection is complete,
                // because QuoteComponent below takes that finished object.
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78801);
                resources.QuoteComponent = collection;

                // The local ResourceCollection is handed to the new instance here; once the getter
                // returns, the getter keeps no reference to it.
                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// This getter uses the delegated fill: it writes no elements itself and instead hands the
        /// new array to ToggleDatabase along with its own argument.
        /// </summary>
        public static RegistryEditor TestFunction
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328143) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328147)];
                // ToggleDatabase receives the same array reference that is assigned on the next
                // line, so any element it writes becomes part of the FormCollection; if it writes
                // none, every element stays 0.0.
                PaneManagerContextEditor.ToggleDatabase(values, 1328151);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78830);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        public static RegistryEditor BatchBuildComponent
        {
            get
            {
                // An exception from any helper call propagates out of the getter unhandled, and
                // because every object is still a local at that point, no partly built
                // RegistryEditor escapes.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328184) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328188)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328192);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // To make a new getter from a copy of this one, replace every numeric argument,
                // because no two getters in this file pass the same argument to any helper.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78857);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Being static and parameterless, the getter reads no field of this class; everything it
        /// builds stays in locals until the return.
        /// </summary>
        public static RegistryEditor SelectDrive
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328225) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328229)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328233);
                // The setter receives the array only after ToggleDatabase has run on it, never
                // before.
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78884);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        public static RegistryEditor CheckImage
        {
            get
            {
                // If SaveLine(1328266) returns 0, the collection is built with false; any other
                // value, including a negative one, builds it with true.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328266) != 0);
                // The length is fixed at allocation and cannot grow, so ToggleDatabase can only
                // work within however many slots SaveLine(1328270) returned.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328270)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328274);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78911);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Because nothing is cached, a caller that relies on object identity must keep the
        /// returned RegistryEditor rather than reading CheckDevice again.
        /// </summary>
        public static RegistryEditor CheckDevice
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328307) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328311)];
                // Within this getter, the flag, length and fill arguments rise in steps of four:
                // 1328307, 1328311 and 1328315.
                PaneManagerContextEditor.ToggleDatabase(values, 1328315);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78938);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Each read of GeneratePackage makes three PaneManagerContextEditor calls and one
        /// NavigateXmlFile call, and performs the four allocations written here.
        /// </summary>
        public static RegistryEditor GeneratePackage
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328348) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328352)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328356);
                collection.DisposeMethod = values;

                // It is constructed with no arguments, and only its two properties below are set
                // before it is handed to the constructor.
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78965);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// This is the second of the five getters that fill the array inline with AttachDrive
        /// rather than through ToggleDatabase, and it has the same two-write shape as SearchNode.
        /// </summary>
        public static RegistryEditor FormatWindow
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328389) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328393)];
                // Evaluation runs left to right: SaveLine(1328397) picks the slot,
                // AttachDrive(1328401) then supplies the double, and only then is the element
                // written.
                values[PaneManagerContextEditor.SaveLine(1328397)] = PaneManagerContextEditor.AttachDrive(1328401);
                // A length below two works only if both SaveLine indices land on the same valid
                // slot; with a length of 1 both must be 0, and with a length of 0 the first write
                // already throws.
                values[PaneManagerContextEditor.SaveLine(1328409)] = PaneManagerContextEditor.AttachDrive(1328413);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(78992);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The flag and length come from SaveLine(1328421) and SaveLine(1328425), and
        /// ToggleDatabase then works on the array with argument 1328429.
        /// </summary>
        public static RegistryEditor ListRegistry
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328421) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328425)];
                // For example, if SaveLine(1328425) returned 3 and ToggleDatabase changed nothing,
                // the collection would hold {0.0, 0.0, 0.0}.
                PaneManagerContextEditor.ToggleDatabase(values, 1328429);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79019);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Reads are independent: each read allocates its own array, so a change made to one read's
        /// array never reaches the array built by a later read.
        /// </summary>
        public static RegistryEditor ExtractTreeNode
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328462) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328466)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328470);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // Every getter in this file assigns AddAspect before QuoteComponent; keep that
                // order when adding a getter so that it matches the rest.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79048);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The getter never returns null: `new` always yields an object, so a read either produces
        /// a RegistryEditor or throws from a helper call or an allocation.
        /// </summary>
        public static RegistryEditor IncreaseResource
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328503) != 0);
                // `new double[...]` starts every slot at 0.0, so ToggleDatabase begins from that
                // state at whatever length SaveLine(1328507) chose.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328507)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328511);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79077);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Because the property is static, BuildServer can be read without any existing
        /// RegistryEditor, and the instance it returns is the only one it creates.
        /// </summary>
        public static RegistryEditor BuildServer
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328544) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328548)];
                // The array passed here is the same object that is assigned to DisposeMethod on
                // the next line; passing an array passes its reference, not a copy.
                PaneManagerContextEditor.ToggleDatabase(values, 1328552);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79106);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Like the other delegated-fill getters, ExitDeployment differs from its neighbours only
        /// in its four numeric arguments.
        /// </summary>
        public static RegistryEditor ExitDeployment
        {
            get
            {
                // The flag is computed first, so if SaveLine(1328585) throws, no array is
                // allocated and no later helper is called.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328585) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328589)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328593);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79135);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The steps run in a fixed order (flag, length, fill, assignment, aspect, link,
        /// construction), and no step uses a value produced later in that order.
        /// </summary>
        public static RegistryEditor FormatDevice
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328626) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328630)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328634);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // AddAspect receives the NavigateXmlFile(79164) result as it is, with no
                // conversion or check between the call and the assignment.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79164);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// As a trace, SaveLine(1328667) sets the flag, SaveLine(1328671) sizes the array,
        /// ToggleDatabase(values, 1328675) works on it, and NavigateXmlFile(79193) supplies
        /// AddAspect.
        /// </summary>
        public static RegistryEditor FindStore
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328667) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328671)];
                // If SaveLine(1328671) returned 0, ToggleDatabase would receive an empty array and
                // the collection would end up with no values.
                PaneManagerContextEditor.ToggleDatabase(values, 1328675);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79193);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The returned object is a RegistryEditor and therefore also a ProcessResolver, so callers
        /// may hold CheckTextFile's result through either type.
        /// </summary>
        public static RegistryEditor CheckTextFile
        {
            get
            {
                // The comparison with zero turns the integer result into the bool that
                // FormCollection's constructor takes; only the result 0 maps to false.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328708) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328712)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328716);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79222);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The two SaveLine calls here run in source order, flag first and length second, which
        /// matters if SaveLine has side effects.
        /// </summary>
        public static RegistryEditor SplitAction
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328749) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328753)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328757);
                // The FormCollection is not used again in this getter after this assignment, apart
                // from being linked to the ResourceCollection below.
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79251);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// PrintMethod gets no parameters from its caller, so its result depends only on what the
        /// four helper calls return for its fixed arguments.
        /// </summary>
        public static RegistryEditor PrintMethod
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328790) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328794)];
                // The second argument, 1328798, is specific to PrintMethod; the array is the one
                // sized by SaveLine(1328794) on the previous line.
                PaneManagerContextEditor.ToggleDatabase(values, 1328798);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79280);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Reading CloneRegistry twice gives two separate objects rather than one shared one,
        /// because the getter constructs a new instance on every call.
        /// </summary>
        public static RegistryEditor CloneRegistry
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328831) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328835)];
                // ToggleDatabase returns nothing that is used here; its only link to the result is
                // the array it was given.
                PaneManagerContextEditor.ToggleDatabase(values, 1328839);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79309);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// If SaveLine(1328876) produces a size too large to allocate, the allocation fails before
        /// any ResourceCollection exists.
        /// </summary>
        public static RegistryEditor FreeComponent
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328872) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328876)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328880);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // NavigateXmlFile(79338) is the last helper call in this getter; after it, only
                // assignments and the constructor remain.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79338);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// This is one of the delegated-fill getters, so the contents of its array are decided by
        /// ToggleDatabase with argument 1328921.
        /// </summary>
        public static RegistryEditor ShowAddin
        {
            get
            {
                // The flag and the array length come from separate SaveLine calls, so a zero flag
                // does not imply an empty array, and the reverse does not hold either.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328913) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328917)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328921);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79367);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// EnableVector follows the same construction sequence as the getters before it, with its
        /// own arguments from 1328954 up to 1328962 and 79396.
        /// </summary>
        public static RegistryEditor EnableVector
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328954) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328958)];
                PaneManagerContextEditor.ToggleDatabase(values, 1328962);
                // Once set here, the array becomes part of the collection that QuoteComponent will
                // carry into the new instance.
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79396);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// With no locks and no shared fields in this getter, concurrent reads of AttachBuilder
        /// each work on their own locals.
        /// </summary>
        public static RegistryEditor AttachBuilder
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1328995) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1328999)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329003);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // The AddAspect value is computed on every read, so NavigateXmlFile(79425) runs
                // once per access to AttachBuilder.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79425);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// In the NavigateXmlFile arguments the step from the previous getter is 27 here (79425 to
        /// 79452), not 29, so the gaps between getters are not uniform.
        /// </summary>
        public static RegistryEditor SplitDomain
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329036) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329040)];
                // The array reaches ToggleDatabase before any other object refers to it, so
                // nothing else can observe it half filled.
                PaneManagerContextEditor.ToggleDatabase(values, 1329044);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79452);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// AttachImage builds the same chain of four objects as its neighbours; only the numbers
        /// passed to the helpers differ.
        /// </summary>
        public static RegistryEditor AttachImage
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329077) != 0);
                // A zero or negative result from SaveLine(1329081) is not checked here; zero gives
                // an empty array and a negative value throws.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329081)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329085);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79479);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The getter body has no branches, so every read runs the same fixed sequence of calls
        /// without exception.
        /// </summary>
        public static RegistryEditor DisconnectView
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329118) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329122)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329126);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // The aspect value is assigned before the collection link, and neither assignment
                // depends on the other's result.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79506);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Each call to ExitDatabase leaves nothing behind in this class; only the returned
        /// instance carries what was built.
        /// </summary>
        public static RegistryEditor ExitDatabase
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329159) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329163)];
                // If ToggleDatabase throws, the partly prepared array and collection are simply
                // discarded along with the other locals.
                PaneManagerContextEditor.ToggleDatabase(values, 1329167);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79533);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Like every getter here, UncheckMenuItem exposes only a get accessor, so callers cannot
        /// assign a replacement instance through it.
        /// </summary>
        public static RegistryEditor UncheckMenuItem
        {
            get
            {
                // Trace: if SaveLine(1329200) returns 2, the comparison with zero yields true and
                // the collection is constructed with true.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329200) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329204)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329208);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79560);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The ResourceCollection assembled in InsertStub is used by nothing else once the
        /// constructor has received it.
        /// </summary>
        public static RegistryEditor InsertStub
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329241) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329245)];
                // The array is assigned to DisposeMethod on the next line in the same state
                // ToggleDatabase left it in.
                PaneManagerContextEditor.ToggleDatabase(values, 1329249);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79587);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// CopyOutline repeats the delegated pattern; when editing it, change only its own
        /// arguments and leave the shared helper calls as they are.
        /// </summary>
        public static RegistryEditor CopyOutline
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329282) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329286)];
                // This call sits between the allocation and the assignment; moving it after the
                // assignment would change when the setter sees the array's contents.
                PaneManagerContextEditor.ToggleDatabase(values, 1329290);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79614);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// A new RegistryEditor is created for each access, so the objects in the chain are
        /// allocated per call rather than once for the class.
        /// </summary>
        public static RegistryEditor IncreasePackage
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329323) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329327)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329331);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // NavigateXmlFile(79643) runs after the collection is finished, so a failure there
                // discards a completed FormCollection.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79643);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// ProcessPane returns a fully linked RegistryEditor; the constructor is never called
        /// before both ResourceCollection properties are set.
        /// </summary>
        public static RegistryEditor ProcessPane
        {
            get
            {
                // If the flag call and the length call were swapped, the arguments each one
                // receives would change, because each SaveLine argument belongs to one step.
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329364) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329368)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329372);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79672);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// InsertPlugin follows the shared sequence without variation: flag, sized array,
        /// ToggleDatabase, link, aspect, construct.
        /// </summary>
        public static RegistryEditor InsertPlugin
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329405) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329409)];
                // Argument 1329413 is passed unchanged together with the array; no value computed
                // earlier in the getter is fed into it.
                PaneManagerContextEditor.ToggleDatabase(values, 1329413);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79701);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Like the other getters, UncheckForm has no guard clauses, so every helper result is used
        /// exactly as it is returned.
        /// </summary>
        public static RegistryEditor UncheckForm
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329446) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329450)];
                // Whatever length SaveLine(1329450) chose is the length ToggleDatabase works on;
                // the getter does not check it against anything.
                PaneManagerContextEditor.ToggleDatabase(values, 1329454);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79730);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// ConnectSolution's result depends only on its fixed arguments 1329487, 1329491, 1329495
        /// and 79759.
        /// </summary>
        public static RegistryEditor ConnectSolution
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329487) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329491)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329495);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // Each getter passes a different NavigateXmlFile argument; here it is 79759,
                // between InsertTemplate's and UncheckForm's neighbouring values.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79759);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The instance is produced fresh on each access, so it is safe for InsertTemplate to be
        /// read from several places without any coordination in this class.
        /// </summary>
        public static RegistryEditor InsertTemplate
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329528) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329532)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329536);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // Only the AddAspect and QuoteComponent properties are set before construction;
                // any other ResourceCollection property keeps whatever value its constructor gave
                // it.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79788);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// ConnectContext is a delegated-fill getter, and nothing in it refers to any other
        /// property in this file.
        /// </summary>
        public static RegistryEditor ConnectContext
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329569) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329573)];
                // This is the only place in the getter where the array is handed outside the
                // getter before it is attached to the collection.
                PaneManagerContextEditor.ToggleDatabase(values, 1329577);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79817);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// SortBuilder performs no validation of helper results; a flag of false or an empty array
        /// still produces a RegistryEditor.
        /// </summary>
        public static RegistryEditor SortBuilder
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329610) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329614)];
                // If ToggleDatabase keeps a reference to the array, later changes made through
                // that reference would show in this instance's collection, because no copy is made
                // here.
                PaneManagerContextEditor.ToggleDatabase(values, 1329618);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79844);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// ListMenuItem's chain is built completely before the return, so the caller never sees an
        /// intermediate object.
        /// </summary>
        public static RegistryEditor ListMenuItem
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329651) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329655)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329659);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // The aspect argument 79871 is the only value in this getter that is not passed to
                // PaneManagerContextEditor.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79871);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// CloneActivity is the last delegated-fill getter before the run of three inline-fill
        /// getters that follows.
        /// </summary>
        public static RegistryEditor CloneActivity
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329692) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329696)];
                // The array ToggleDatabase receives has only the length given by
                // SaveLine(1329696); any element it targets must lie inside that range.
                PaneManagerContextEditor.ToggleDatabase(values, 1329700);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79898);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// SaveSolution switches back to the inline fill: two AttachDrive results are written at
        /// indices chosen by SaveLine.
        /// </summary>
        public static RegistryEditor SaveSolution
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329733) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329737)];
                // If SaveLine(1329741) returns, say, 1 for a three-slot array, the AttachDrive
                // value lands in element 1, and elements 0 and 2 stay 0.0 unless the next line
                // writes one of them.
                values[PaneManagerContextEditor.SaveLine(1329741)] = PaneManagerContextEditor.AttachDrive(1329745);
                values[PaneManagerContextEditor.SaveLine(1329753)] = PaneManagerContextEditor.AttachDrive(1329757);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79925);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// JoinPane is the second of three consecutive inline-fill getters, each of which writes
        /// exactly two elements with no loop.
        /// </summary>
        public static RegistryEditor JoinPane
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329765) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329769)];
                values[PaneManagerContextEditor.SaveLine(1329773)] = PaneManagerContextEditor.AttachDrive(1329777);
                // Both writes complete before the collection takes the array, so a failure on this
                // line leaves the collection without any array.
                values[PaneManagerContextEditor.SaveLine(1329785)] = PaneManagerContextEditor.AttachDrive(1329789);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79952);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// CleanEditor is the last inline-fill getter in the file; all the getters after it use
        /// ToggleDatabase.
        /// </summary>
        public static RegistryEditor CleanEditor
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329797) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329801)];
                values[PaneManagerContextEditor.SaveLine(1329805)] = PaneManagerContextEditor.AttachDrive(1329809);
                // Element values are doubles from AttachDrive, while indices and sizes come from
                // SaveLine as integers; the two kinds of call are never mixed.
                values[PaneManagerContextEditor.SaveLine(1329817)] = PaneManagerContextEditor.AttachDrive(1329821);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(79979);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// QuotePlugin returns to the delegated fill, with arguments continuing from CleanEditor's
        /// last SaveLine number.
        /// </summary>
        public static RegistryEditor QuotePlugin
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329829) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329833)];
                // An array of length zero passed here is still a valid array, so ToggleDatabase
                // receives an empty array rather than null.
                PaneManagerContextEditor.ToggleDatabase(values, 1329837);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80006);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// BatchBuildMemory creates a new FormCollection and ResourceCollection for every read;
        /// neither object is shared with any other getter.
        /// </summary>
        public static RegistryEditor BatchBuildMemory
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329870) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329874)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329878);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // A null returned by NavigateXmlFile would be stored in AddAspect as it is, since
                // this getter does no null check.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80035);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// ResolveToolbox has the same four-argument shape as the other delegated-fill getters: two
        /// SaveLine calls, one ToggleDatabase call and one NavigateXmlFile call.
        /// </summary>
        public static RegistryEditor ResolveToolbox
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329911) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329915)];
                // Because the array is local, ToggleDatabase is the only code besides this getter
                // that can touch it before it is attached.
                PaneManagerContextEditor.ToggleDatabase(values, 1329919);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80064);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// SplitActivity's flag, size and fill arguments are 1329952, 1329956 and 1329960, again
        /// four apart.
        /// </summary>
        public static RegistryEditor SplitActivity
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329952) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329956)];
                PaneManagerContextEditor.ToggleDatabase(values, 1329960);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // The link to the collection is made after the aspect is set, matching the order
                // used throughout the file.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80093);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// DetachComponent builds and returns a new object; it does not detach or release anything
        /// that already exists.
        /// </summary>
        public static RegistryEditor DetachComponent
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1329993) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1329997)];
                // The fill call runs before any property of the new ResourceCollection exists, so
                // it cannot depend on that object.
                PaneManagerContextEditor.ToggleDatabase(values, 1330001);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80122);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// RegisterStream keeps no registry of its own; the only thing it stores is the
        /// ResourceCollection it passes into the new RegistryEditor.
        /// </summary>
        public static RegistryEditor RegisterStream
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1330034) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330038)];
                // If the array is empty, ToggleDatabase cannot place any element in it, and the
                // collection receives an empty array.
                PaneManagerContextEditor.ToggleDatabase(values, 1330042);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80151);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// UncheckQueue, like its neighbours, can throw on any read, because its helper calls and
        /// allocations are repeated every time.
        /// </summary>
        public static RegistryEditor UncheckQueue
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1330075) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330079)];
                // The array passed here is the one sized by SaveLine(1330079); the value 1330083
                // goes only to ToggleDatabase.
                PaneManagerContextEditor.ToggleDatabase(values, 1330083);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80180);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// SplitProject hands out a distinct RegistryEditor on each read, so callers that need one
        /// shared instance must hold on to the result themselves.
        /// </summary>
        public static RegistryEditor SplitProject
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1330116) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330120)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330124);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // In the NavigateXmlFile arguments the step from the previous getter is 29 here
                // (79180 to 79209), the same step used between most neighbouring getters.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80209);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// PrintQueue's construction does not depend on any getter read before it, so the getters
        /// can be accessed in any order.
        /// </summary>
        public static RegistryEditor PrintQueue
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1330157) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330161)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330165);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                // The step back to 27 (79209 to 79236) shows again that the aspect arguments do
                // not follow a single fixed step.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80236);
                resources.QuoteComponent = collection;

                return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// SortWindow is the last factory in this part of the class and follows the delegated-fill
        /// pattern exactly.
        /// </summary>
        public static RegistryEditor SortWindow
        {
            get
            {
                FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1330198) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330202)];
                // ToggleDatabase(values, 1330206) runs on the array sized by SaveLine(1330202),
                // and that array is then attached as DisposeMethod.
                PaneManagerContextEditor.ToggleDatabase(values, 1330206);
                collection.DisposeMethod = values;

                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(80263);
                resources.QuoteComponent = collection;

                // The new RegistryEditor is the getter's only output; the FormCollection, array
                // and ResourceCollection are reachable afterwards only through it.
                return new RegistryEditor(resources);
            }
        }
    }
}
