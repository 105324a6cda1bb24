/*
 * Provides a long series of static RegistryEditor properties, each of which builds and returns a
 * new RegistryEditor every time it is read, with no caching and no state shared between reads.
 * Every getter takes the same path: it creates a FormCollection whose constructor flag is whether
 * PaneManagerContextEditor.SaveLine returns nonzero for one key, allocates a double array whose
 * length SaveLine returns for a second key, fills that array, and stores it in DisposeMethod. It
 * then puts the FormCollection into a ResourceCollection along with an AddAspect value from
 * IconConverterContextEditor.NavigateXmlFile, and passes that to the RegistryEditor constructor.
 * The getters differ only in their integer keys and in how the array is filled: either one
 * ToggleDatabase call over the whole array, or two indexed writes of AttachDrive results.
 */
namespace MivaFen.Inspector {
    public partial class RegistryEditor : ProcessResolver {
        /// <summary>
        /// Builds a new RegistryEditor on every read, so two reads never return the same instance,
        /// and each read repeats every SaveLine, ToggleDatabase and NavigateXmlFile call below.
        /// Callers that need one shared instance must keep the first result themselves.
        /// </summary>
        public static RegistryEditor QuoteServer
        {
            get
            {
                // The constructor flag is true for any nonzero SaveLine result and false only for
                // zero. For example, 5 or -1 give true and 0 gives false.
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315160) != 0);
                var source = activator;
                // SaveLine supplies the array length. Zero gives an empty array, while a negative
                // length makes the allocation throw OverflowException, so the FormCollection built
                // just above is discarded and nothing is returned.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315164)];
                // ToggleDatabase receives the array itself. Because arrays are reference types,
                // any element it writes is present in the array that DisposeMethod receives on the
                // next line. An empty array has no elements to write.
                PaneManagerContextEditor.ToggleDatabase(from, 1315168);
                // The array is filled before it is assigned, so the DisposeMethod setter sees the
                // finished contents. The assignment goes through source, which was initialized
                // from activator, and activator is the variable later stored in QuoteComponent.
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                // AddAspect takes its value from NavigateXmlFile. The key passed here is used by
                // no other getter in this class; the keys rise through the properties from 68815
                // to 70128.
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(68815);
                resource.QuoteComponent = activator;
                // The constructor runs only after AddAspect and QuoteComponent are both set, so it
                // always receives a fully populated ResourceCollection.
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Built the same way as QuoteServer, but the array is filled by two direct element writes
        /// instead of one ToggleDatabase call. A new RegistryEditor is returned on each read.
        /// </summary>
        public static RegistryEditor PrintDeployment
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315201) != 0);
                var source = activator;
                // Each of the next two writes takes its index from SaveLine and its value from
                // AttachDrive, and C# evaluates the index call before the value call. For example,
                // a length of 2 with indices 0 and 1 fills both slots, while an index of 2 or
                // more, or a negative one, throws IndexOutOfRangeException.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315205)];
                (from)[PaneManagerContextEditor.SaveLine(1315209)] = PaneManagerContextEditor.AttachDrive(1315213);
                (from)[PaneManagerContextEditor.SaveLine(1315221)] = PaneManagerContextEditor.AttachDrive(1315225);
                // DisposeMethod is assigned only after both writes, so this getter never hands it
                // a partly filled array.
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(68844);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Returns a new RegistryEditor per read and uses the two-write fill. Its keys and its
        /// NavigateXmlFile argument belong to it alone, so changing them leaves every other
        /// property's result unchanged.
        /// </summary>
        public static RegistryEditor GenerateWindow
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315233) != 0);
                var source = activator;
                // With a length of 3 and indices 0 and 2, slot 1 is never written and keeps the
                // default 0.0. If both index calls return the same number, the second AttachDrive
                // value replaces the first.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315237)];
                (from)[PaneManagerContextEditor.SaveLine(1315241)] = PaneManagerContextEditor.AttachDrive(1315245);
                (from)[PaneManagerContextEditor.SaveLine(1315253)] = PaneManagerContextEditor.AttachDrive(1315257);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(68871);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Uses the two-write fill. Any exception from SaveLine, AttachDrive, NavigateXmlFile or an
        /// out-of-range index leaves the getter, and no RegistryEditor is produced.
        /// </summary>
        public static RegistryEditor DetachTreeNode
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315265) != 0);
                var source = activator;
                // A zero length here is not harmless as it is in the ToggleDatabase getters: the
                // first indexed write into an empty array throws IndexOutOfRangeException.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315269)];
                (from)[PaneManagerContextEditor.SaveLine(1315273)] = PaneManagerContextEditor.AttachDrive(1315277);
                (from)[PaneManagerContextEditor.SaveLine(1315285)] = PaneManagerContextEditor.AttachDrive(1315289);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(68898);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant. ToggleDatabase is handed the newly allocated array and a key, and
        /// the RegistryEditor is built from whatever the array holds afterwards.
        /// </summary>
        public static RegistryEditor SplitContext
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315297) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315301)];
                // The array passed here is created during this read, so it cannot hold anything
                // from an earlier read of any property. All its elements start at 0.0.
                PaneManagerContextEditor.ToggleDatabase(from, 1315305);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(68925);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Builds its RegistryEditor through the ToggleDatabase path, using its own SaveLine keys
        /// for the flag and the array length.
        /// </summary>
        public static RegistryEditor HideClient
        {
            get
            {
                // The flag comes from a comparison, not from the raw SaveLine result, so the
                // returned number matters only as zero or nonzero.
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315338) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315342)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315346);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(68952);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant. Its steps run in the same order as in every other getter here:
        /// allocate the array, fill it, assign DisposeMethod, then build the resource and the
        /// editor.
        /// </summary>
        public static RegistryEditor AttachToolbox
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315379) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315383)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315387);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(68979);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// ToggleDatabase variant that yields a new RegistryEditor per read. The FormCollection
        /// created here belongs only to the returned editor's resource and is not reused by any
        /// other property.
        /// </summary>
        public static RegistryEditor CleanCondition
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315420) != 0);
                var source = activator;
                // The length comes from a different key than the flag on the previous statement.
                // Both SaveLine calls run in statement order, flag first, on every read.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315424)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315428);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69006);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. Both AttachDrive values are fetched again on each read, so the array
        /// reflects what AttachDrive returns at the moment of that read.
        /// </summary>
        public static RegistryEditor Unregister
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315461) != 0);
                var source = activator;
                // Exactly two element writes follow, whatever length is returned here. A longer
                // array keeps 0.0 in every slot that neither index names.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315465)];
                (from)[PaneManagerContextEditor.SaveLine(1315469)] = PaneManagerContextEditor.AttachDrive(1315473);
                (from)[PaneManagerContextEditor.SaveLine(1315481)] = PaneManagerContextEditor.AttachDrive(1315485);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69033);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant with its own set of index and value keys.
        /// </summary>
        public static RegistryEditor HideOutline
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315493) != 0);
                var source = activator;
                // With a length of 1, both writes succeed only if both index calls return 0, and
                // then the second value overwrites the first. With a length of 0, the first write
                // throws before any AttachDrive value is stored.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315497)];
                (from)[PaneManagerContextEditor.SaveLine(1315501)] = PaneManagerContextEditor.AttachDrive(1315505);
                (from)[PaneManagerContextEditor.SaveLine(1315513)] = PaneManagerContextEditor.AttachDrive(1315517);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69060);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. The getter stores nothing in any static field, so what it passes on
        /// comes only from the calls it makes during this read.
        /// </summary>
        public static RegistryEditor DeployGroup
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315525) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315529)];
                (from)[PaneManagerContextEditor.SaveLine(1315533)] = PaneManagerContextEditor.AttachDrive(1315537);
                (from)[PaneManagerContextEditor.SaveLine(1315545)] = PaneManagerContextEditor.AttachDrive(1315549);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69087);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor ConnectTeltanex
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315557) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315561)];
                // Unlike the two-write getters, this getter does no indexing of its own, so a zero
                // length reaches DisposeMethod as an empty array without an exception here.
                PaneManagerContextEditor.ToggleDatabase(from, 1315565);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69114);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// ToggleDatabase variant with its own keys for the flag, the length, the fill and
        /// NavigateXmlFile.
        /// </summary>
        public static RegistryEditor SelectXmlFile
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315598) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315602)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315606);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                // The getter checks none of the values it receives before storing them; the result
                // of NavigateXmlFile goes into AddAspect unchanged.
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69141);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant. Each read makes two SaveLine calls, one ToggleDatabase call and one
        /// NavigateXmlFile call before the constructor runs.
        /// </summary>
        public static RegistryEditor EnableStub
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315639) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315643)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315647);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69168);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant, built in the same sequence as QuoteServer.
        /// </summary>
        public static RegistryEditor RegisterConnection
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315680) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315684)];
                // ToggleDatabase gets the array before DisposeMethod does. Swapping this line with
                // the next would give DisposeMethod an array that is filled only afterwards, which
                // would matter if the setter reads or copies the elements.
                PaneManagerContextEditor.ToggleDatabase(from, 1315688);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69195);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant built like PrintDeployment. Each read makes four SaveLine calls (flag,
        /// length and two indices) and two AttachDrive calls before the resource is assembled.
        /// </summary>
        public static RegistryEditor EditMemory
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315721) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315725)];
                (from)[PaneManagerContextEditor.SaveLine(1315729)] = PaneManagerContextEditor.AttachDrive(1315733);
                (from)[PaneManagerContextEditor.SaveLine(1315741)] = PaneManagerContextEditor.AttachDrive(1315745);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69222);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. For example, with a length of 4 and indices 1 and 3, the array ends
        /// as 0.0, first value, 0.0, second value.
        /// </summary>
        public static RegistryEditor TestPage
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315753) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315757)];
                (from)[PaneManagerContextEditor.SaveLine(1315761)] = PaneManagerContextEditor.AttachDrive(1315765);
                (from)[PaneManagerContextEditor.SaveLine(1315773)] = PaneManagerContextEditor.AttachDrive(1315777);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69251);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor EnableBitmap
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315785) != 0);
                var source = activator;
                // The array is local to this read and leaves the getter only through
                // DisposeMethod. Concurrent reads each allocate their own array, FormCollection
                // and ResourceCollection.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315789)];
                (from)[PaneManagerContextEditor.SaveLine(1315793)] = PaneManagerContextEditor.AttachDrive(1315797);
                (from)[PaneManagerContextEditor.SaveLine(1315805)] = PaneManagerContextEditor.AttachDrive(1315809);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69280);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant whose index and value keys are distinct from every other getter's.
        /// </summary>
        public static RegistryEditor NavigateAssistant
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315817) != 0);
                var source = activator;
                // If SaveLine returns the same index for both writes, only one slot ends up
                // nonzero, and it holds the second AttachDrive result.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315821)];
                (from)[PaneManagerContextEditor.SaveLine(1315825)] = PaneManagerContextEditor.AttachDrive(1315829);
                (from)[PaneManagerContextEditor.SaveLine(1315837)] = PaneManagerContextEditor.AttachDrive(1315841);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69309);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant. Its result depends on ToggleDatabase having run on the array before
        /// DisposeMethod is assigned.
        /// </summary>
        public static RegistryEditor DeployVector
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315849) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315853)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315857);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69338);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor NavigateNode
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315890) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315894)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315898);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                // AddAspect is set before QuoteComponent, and both are set before the constructor
                // call on the next line.
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69367);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// ToggleDatabase variant using its own flag, length and fill keys.
        /// </summary>
        public static RegistryEditor SelectPackage
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315931) != 0);
                var source = activator;
                // A negative length throws OverflowException at this allocation, before
                // ToggleDatabase or NavigateXmlFile is called.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315935)];
                PaneManagerContextEditor.ToggleDatabase(from, 1315939);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69396);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. The index expressions come from SaveLine rather than literals, so
        /// whether both writes land in range depends entirely on the returned length and indices.
        /// </summary>
        public static RegistryEditor CloseWindow
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1315972) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1315976)];
                (from)[PaneManagerContextEditor.SaveLine(1315980)] = PaneManagerContextEditor.AttachDrive(1315984);
                (from)[PaneManagerContextEditor.SaveLine(1315992)] = PaneManagerContextEditor.AttachDrive(1315996);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69425);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor UncheckBitmap
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316004) != 0);
                var source = activator;
                // With a length of 5 and indices 0 and 4, the first and last slots get AttachDrive
                // values and slots 1 to 3 stay 0.0.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316008)];
                (from)[PaneManagerContextEditor.SaveLine(1316012)] = PaneManagerContextEditor.AttachDrive(1316016);
                (from)[PaneManagerContextEditor.SaveLine(1316024)] = PaneManagerContextEditor.AttachDrive(1316028);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69454);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. Any failure in either write stops the getter before the
        /// ResourceCollection is created.
        /// </summary>
        public static RegistryEditor DisconnectPackage
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316036) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316040)];
                (from)[PaneManagerContextEditor.SaveLine(1316044)] = PaneManagerContextEditor.AttachDrive(1316048);
                (from)[PaneManagerContextEditor.SaveLine(1316056)] = PaneManagerContextEditor.AttachDrive(1316060);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69483);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant with its own index and value keys.
        /// </summary>
        public static RegistryEditor SaveBuilder
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316068) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316072)];
                (from)[PaneManagerContextEditor.SaveLine(1316076)] = PaneManagerContextEditor.AttachDrive(1316080);
                (from)[PaneManagerContextEditor.SaveLine(1316088)] = PaneManagerContextEditor.AttachDrive(1316092);
                // Assigned only after both writes succeed. A throw in either write means
                // DisposeMethod is never set on this FormCollection.
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69512);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor TestControl
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316100) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316104)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316108);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69541);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// ToggleDatabase variant. Because RegistryEditor derives from ProcessResolver, the
        /// returned value can be used wherever a ProcessResolver is expected.
        /// </summary>
        public static RegistryEditor IncreaseXmlFile
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316141) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316145)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316149);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69570);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant using its own keys for each call.
        /// </summary>
        public static RegistryEditor FreeDevice
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316182) != 0);
                var source = activator;
                // A zero result gives an empty array, which ToggleDatabase and DisposeMethod then
                // receive as it is.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316186)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316190);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69599);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor PublishEditor
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316223) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316227)];
                (from)[PaneManagerContextEditor.SaveLine(1316231)] = PaneManagerContextEditor.AttachDrive(1316235);
                (from)[PaneManagerContextEditor.SaveLine(1316243)] = PaneManagerContextEditor.AttachDrive(1316247);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69628);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. The left-to-right order within each write means SaveLine for the
        /// index always runs before AttachDrive for the value.
        /// </summary>
        public static RegistryEditor EnableContext
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316255) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316259)];
                (from)[PaneManagerContextEditor.SaveLine(1316263)] = PaneManagerContextEditor.AttachDrive(1316267);
                (from)[PaneManagerContextEditor.SaveLine(1316275)] = PaneManagerContextEditor.AttachDrive(1316279);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69657);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant with its own keys.
        /// </summary>
        public static RegistryEditor EditToolbox
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316287) != 0);
                var source = activator;
                // A length larger than the highest written index leaves trailing slots at 0.0. For
                // example, length 6 with indices 0 and 1 leaves slots 2 to 5 at 0.0.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316291)];
                (from)[PaneManagerContextEditor.SaveLine(1316295)] = PaneManagerContextEditor.AttachDrive(1316299);
                (from)[PaneManagerContextEditor.SaveLine(1316307)] = PaneManagerContextEditor.AttachDrive(1316311);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69686);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor ResolveConfig
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316319) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316323)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316327);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69715);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// ToggleDatabase variant. Any exception from ToggleDatabase leaves the getter before
        /// DisposeMethod is assigned.
        /// </summary>
        public static RegistryEditor DisableImage
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316360) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316364)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316368);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69744);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant with its own flag, length, fill and NavigateXmlFile keys.
        /// </summary>
        public static RegistryEditor OpenPartition
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316401) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316405)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316409);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69773);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor FindActivator
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316442) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316446)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316450);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69802);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. Each read makes two AttachDrive calls, one per written slot.
        /// </summary>
        public static RegistryEditor FindFunction
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316483) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316487)];
                (from)[PaneManagerContextEditor.SaveLine(1316491)] = PaneManagerContextEditor.AttachDrive(1316495);
                (from)[PaneManagerContextEditor.SaveLine(1316503)] = PaneManagerContextEditor.AttachDrive(1316507);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69831);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor JoinActivator
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316515) != 0);
                var source = activator;
                // Only the two index values returned by SaveLine decide which slots receive data;
                // every other slot is left at 0.0.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316519)];
                (from)[PaneManagerContextEditor.SaveLine(1316523)] = PaneManagerContextEditor.AttachDrive(1316527);
                (from)[PaneManagerContextEditor.SaveLine(1316535)] = PaneManagerContextEditor.AttachDrive(1316539);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69858);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant using its own keys for the length, both indices and both values.
        /// </summary>
        public static RegistryEditor BuildMethod
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316547) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316551)];
                (from)[PaneManagerContextEditor.SaveLine(1316555)] = PaneManagerContextEditor.AttachDrive(1316559);
                (from)[PaneManagerContextEditor.SaveLine(1316567)] = PaneManagerContextEditor.AttachDrive(1316571);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69885);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor RemoveTemplate
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316579) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316583)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316587);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69912);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// ToggleDatabase variant. No two reads share an array, so a fill done on one read never
        /// leaks into another read's result.
        /// </summary>
        public static RegistryEditor FindStub
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316620) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316624)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316628);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69939);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant with its own keys.
        /// </summary>
        public static RegistryEditor UncheckStub
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316661) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316665)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316669);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69966);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor DisposePlugin
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316702) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316706)];
                (from)[PaneManagerContextEditor.SaveLine(1316710)] = PaneManagerContextEditor.AttachDrive(1316714);
                (from)[PaneManagerContextEditor.SaveLine(1316722)] = PaneManagerContextEditor.AttachDrive(1316726);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(69993);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant. A zero length makes the first write throw IndexOutOfRangeException
        /// before either AttachDrive value is stored.
        /// </summary>
        public static RegistryEditor PublishDevice
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316734) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316738)];
                (from)[PaneManagerContextEditor.SaveLine(1316742)] = PaneManagerContextEditor.AttachDrive(1316746);
                (from)[PaneManagerContextEditor.SaveLine(1316754)] = PaneManagerContextEditor.AttachDrive(1316758);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(70020);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Two-write variant with its own index and value keys.
        /// </summary>
        public static RegistryEditor JoinActivity
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316766) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316770)];
                (from)[PaneManagerContextEditor.SaveLine(1316774)] = PaneManagerContextEditor.AttachDrive(1316778);
                (from)[PaneManagerContextEditor.SaveLine(1316786)] = PaneManagerContextEditor.AttachDrive(1316790);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(70047);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant that returns a new RegistryEditor per read.
        /// </summary>
        public static RegistryEditor RemoveBookmark
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316798) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316802)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316806);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(70074);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// ToggleDatabase variant. Its result depends only on what SaveLine, ToggleDatabase and
        /// NavigateXmlFile do during this read.
        /// </summary>
        public static RegistryEditor ListPackage
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316839) != 0);
                var source = activator;
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316843)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316847);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(70101);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
        /// <summary>
        /// Whole-array variant and the last property here. It uses the highest NavigateXmlFile key
        /// in this class, 70128.
        /// </summary>
        public static RegistryEditor FreeXmlFile
        {
            get
            {
                FormCollection activator = new FormCollection(PaneManagerContextEditor.SaveLine(1316880) != 0);
                var source = activator;
                // As in every whole-array getter, a negative length throws OverflowException and a
                // zero length gives an empty array passed on unchanged.
                double[] from = new double[PaneManagerContextEditor.SaveLine(1316884)];
                PaneManagerContextEditor.ToggleDatabase(from, 1316888);
                source.DisposeMethod = from;
                ResourceCollection resource = new ResourceCollection();
                resource.AddAspect = IconConverterContextEditor.NavigateXmlFile(70128);
                resource.QuoteComponent = activator;
                return new RegistryEditor(resource);
            }
        }
    }
}
