/*
 * Builds RegistryEditor instances from values fetched by integer key through
 * PaneManagerContextEditor and IconConverterContextEditor, one static property per instance. Every
 * getter follows the same path: read a flag to construct a FormCollection, allocate a double array
 * whose length is also read by key, populate that array, attach it through DisposeMethod, then
 * pass the FormCollection and a NavigateXmlFile result in a ResourceCollection to the
 * RegistryEditor constructor. The array is populated in one of two ways. Either the array and a
 * key go to ToggleDatabase, or exactly two slots are written with AttachDrive values at indices
 * read through SaveLine. Nothing is cached or shared between getters, so every read builds fresh
 * objects and repeats every lookup.
 */
namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Each read constructs a new RegistryEditor, so two reads return two distinct instances.
        /// Within this getter the PaneManagerContextEditor keys rise in steps of four: 1334984 for
        /// the flag, 1334988 for the array length and 1334992 for ToggleDatabase. The
        /// NavigateXmlFile key is 419345.
        /// </summary>
        public static RegistryEditor InsertConfig
        {
            get
            {
                // The SaveLine result becomes a bool by comparison with zero. Any nonzero value,
                // positive or negative, gives true, and only zero gives false.
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1334984) != 0);
                FormCollection dp = dc;
                // The array length comes from a separate lookup. Zero yields an empty array, and a
                // negative result makes the allocation throw OverflowException before anything
                // else is built.
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1334988)];
                // The array and the next key in the sequence go to ToggleDatabase. This getter
                // writes no element itself, so whatever the array holds when it is stored comes
                // from that call; otherwise every slot stays at the default 0.0.
                PaneManagerContextEditor.ToggleDatabase(temp, 1334992);
                // The array is attached only after ToggleDatabase returns, so DisposeMethod
                // receives it in its post-call state rather than freshly zeroed.
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                // This value comes from a different method and key sequence than the
                // PaneManagerContextEditor keys above. Changing 419345 affects only AddAspect.
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419345);
                // QuoteComponent is assigned only after the flag, array and DisposeMethod steps
                // have all run.
                config.QuoteComponent = dc;
                // Construction is the final step, so the constructor receives a ResourceCollection
                // with both members used here already assigned.
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Follows the same ToggleDatabase path as InsertConfig, with keys 1335021, 1335025 and
        /// 1335029 and NavigateXmlFile key 419402. Every read reruns all four lookups.
        /// </summary>
        public static RegistryEditor RebuildIcon
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335021) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335025)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335029);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419402);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. The flag, length and fill keys are 1335058, 1335062 and 1335066,
        /// and AddAspect comes from key 419432.
        /// </summary>
        public static RegistryEditor ClearNetwork
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335058) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335062)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335066);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419432);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Uses the two-slot form instead of ToggleDatabase. Keys 1335095 and 1335099 give the flag
        /// and the length. Index keys 1335103 and 1335115 are each paired with an AttachDrive key,
        /// 1335107 and 1335119, and NavigateXmlFile uses 419461.
        /// </summary>
        public static RegistryEditor ToggleDrive
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335095) != 0);
                FormCollection dp = dc;
                // The length read here must exceed both indices read below. A negative index, or
                // one at or beyond the length, makes the element write throw
                // IndexOutOfRangeException.
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335099)];
                // C# evaluates the index lookup before the AttachDrive call on the right-hand
                // side, so SaveLine runs before AttachDrive for each slot.
                temp[PaneManagerContextEditor.SaveLine(1335103)] = PaneManagerContextEditor.AttachDrive(1335107);
                // If both index lookups return the same position, this write replaces the first
                // one. Every slot not named by either index keeps the default 0.0.
                temp[PaneManagerContextEditor.SaveLine(1335115)] = PaneManagerContextEditor.AttachDrive(1335119);
                // The array is attached with exactly these two writes applied, because nothing
                // else in this getter receives it first.
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419461);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag key is 1335131 and the length key is 1335135. Slot indices come
        /// from 1335139 and 1335151, with AttachDrive values from 1335143 and 1335155. AddAspect
        /// uses 419492.
        /// </summary>
        public static RegistryEditor ListReference
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335131) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335135)];
                temp[PaneManagerContextEditor.SaveLine(1335139)] = PaneManagerContextEditor.AttachDrive(1335143);
                temp[PaneManagerContextEditor.SaveLine(1335151)] = PaneManagerContextEditor.AttachDrive(1335155);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419492);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form with keys 1335163, 1335167 and 1335171 and NavigateXmlFile key
        /// 419522. The getter itself leaves the array's contents to that call.
        /// </summary>
        public static RegistryEditor AttachIcon
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335163) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335167)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335171);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419522);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. The flag, length and fill keys are 1335204, 1335208 and 1335212,
        /// and AddAspect comes from 419551. A zero length still produces a valid, empty array.
        /// </summary>
        public static RegistryEditor Reduce
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335204) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335208)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335212);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419551);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form using keys 1335245, 1335249 and 1335253, with 419579 for
        /// NavigateXmlFile. Each read allocates a new array.
        /// </summary>
        public static RegistryEditor PublishPlugin
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335245) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335249)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335253);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419579);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. Keys 1335286, 1335290 and 1335294 give the flag, length and fill
        /// step, and AddAspect comes from 419608.
        /// </summary>
        public static RegistryEditor EnableSelection
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335286) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335290)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335294);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419608);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form with keys 1335327, 1335331 and 1335335 and NavigateXmlFile key
        /// 419637. The steps run in the same order as in InsertConfig.
        /// </summary>
        public static RegistryEditor ResolveBitmap
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335327) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335331)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335335);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419637);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag is 1335368 and the length is 1335372. Indices come from 1335376
        /// and 1335388, and values from AttachDrive keys 1335380 and 1335392. AddAspect uses
        /// 419666.
        /// </summary>
        public static RegistryEditor EditReference
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335368) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335372)];
                temp[PaneManagerContextEditor.SaveLine(1335376)] = PaneManagerContextEditor.AttachDrive(1335380);
                temp[PaneManagerContextEditor.SaveLine(1335388)] = PaneManagerContextEditor.AttachDrive(1335392);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419666);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag key is 1335400 and the length key is 1335404. Index keys 1335408
        /// and 1335420 pair with value keys 1335412 and 1335424, and NavigateXmlFile uses 419695.
        /// </summary>
        public static RegistryEditor DetachBitmap
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335400) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335404)];
                temp[PaneManagerContextEditor.SaveLine(1335408)] = PaneManagerContextEditor.AttachDrive(1335412);
                temp[PaneManagerContextEditor.SaveLine(1335420)] = PaneManagerContextEditor.AttachDrive(1335424);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419695);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form with flag 1335432 and length 1335436. Slots are chosen by 1335440 and
        /// 1335452 and filled from AttachDrive keys 1335444 and 1335456. AddAspect uses 419724.
        /// </summary>
        public static RegistryEditor ExtractConfig
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335432) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335436)];
                temp[PaneManagerContextEditor.SaveLine(1335440)] = PaneManagerContextEditor.AttachDrive(1335444);
                temp[PaneManagerContextEditor.SaveLine(1335452)] = PaneManagerContextEditor.AttachDrive(1335456);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419724);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. Keys 1335464 and 1335468 give the flag and length. Indices come from
        /// 1335472 and 1335484, and values from 1335476 and 1335488. NavigateXmlFile uses 419753.
        /// </summary>
        public static RegistryEditor SaveQueue
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335464) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335468)];
                temp[PaneManagerContextEditor.SaveLine(1335472)] = PaneManagerContextEditor.AttachDrive(1335476);
                temp[PaneManagerContextEditor.SaveLine(1335484)] = PaneManagerContextEditor.AttachDrive(1335488);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419753);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form using flag 1335496 and length 1335500. Index keys 1335504 and 1335516 pair
        /// with AttachDrive keys 1335508 and 1335520, and AddAspect comes from 419782.
        /// </summary>
        public static RegistryEditor CheckControl
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335496) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335500)];
                temp[PaneManagerContextEditor.SaveLine(1335504)] = PaneManagerContextEditor.AttachDrive(1335508);
                temp[PaneManagerContextEditor.SaveLine(1335516)] = PaneManagerContextEditor.AttachDrive(1335520);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419782);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag is 1335528 and the length is 1335532. Indices come from 1335536
        /// and 1335548, and values from 1335540 and 1335552. NavigateXmlFile uses 419811.
        /// </summary>
        public static RegistryEditor AddDevice
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335528) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335532)];
                temp[PaneManagerContextEditor.SaveLine(1335536)] = PaneManagerContextEditor.AttachDrive(1335540);
                temp[PaneManagerContextEditor.SaveLine(1335548)] = PaneManagerContextEditor.AttachDrive(1335552);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419811);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form with flag 1335560 and length 1335564. Slot indices come from 1335568 and
        /// 1335580, and AttachDrive values from 1335572 and 1335584. AddAspect uses 419840.
        /// </summary>
        public static RegistryEditor ProcessTextFile
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335560) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335564)];
                temp[PaneManagerContextEditor.SaveLine(1335568)] = PaneManagerContextEditor.AttachDrive(1335572);
                temp[PaneManagerContextEditor.SaveLine(1335580)] = PaneManagerContextEditor.AttachDrive(1335584);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419840);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. Keys 1335592 and 1335596 give the flag and length. Index keys 1335600 and
        /// 1335612 pair with value keys 1335604 and 1335616, and NavigateXmlFile uses 419869.
        /// </summary>
        public static RegistryEditor ListSymbol
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335592) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335596)];
                temp[PaneManagerContextEditor.SaveLine(1335600)] = PaneManagerContextEditor.AttachDrive(1335604);
                temp[PaneManagerContextEditor.SaveLine(1335612)] = PaneManagerContextEditor.AttachDrive(1335616);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419869);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form using flag 1335624 and length 1335628. Indices come from 1335632 and
        /// 1335644, and values from 1335636 and 1335648. AddAspect comes from 419898.
        /// </summary>
        public static RegistryEditor ReplaceDeployment
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335624) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335628)];
                temp[PaneManagerContextEditor.SaveLine(1335632)] = PaneManagerContextEditor.AttachDrive(1335636);
                temp[PaneManagerContextEditor.SaveLine(1335644)] = PaneManagerContextEditor.AttachDrive(1335648);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419898);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form with keys 1335656, 1335660 and 1335664 for the flag, length and fill
        /// step. NavigateXmlFile uses 419926.
        /// </summary>
        public static RegistryEditor RegisterEmulator
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335656) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335660)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335664);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419926);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag is 1335693 and the length is 1335697. Index keys 1335701 and
        /// 1335713 pair with AttachDrive keys 1335705 and 1335717, and AddAspect uses 419955.
        /// </summary>
        public static RegistryEditor DeployDisk
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335693) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335697)];
                temp[PaneManagerContextEditor.SaveLine(1335701)] = PaneManagerContextEditor.AttachDrive(1335705);
                temp[PaneManagerContextEditor.SaveLine(1335713)] = PaneManagerContextEditor.AttachDrive(1335717);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419955);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. Keys 1335725, 1335729 and 1335733 drive the flag, length and fill,
        /// and NavigateXmlFile uses 419984.
        /// </summary>
        public static RegistryEditor UnregisterDatabase
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335725) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335729)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335733);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(419984);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form with keys 1335765, 1335769 and 1335773. AddAspect comes from 420012.
        /// </summary>
        public static RegistryEditor RegisterDevice
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335765) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335769)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335773);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420012);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. The flag, length and fill keys are 1335805, 1335809 and 1335813,
        /// and NavigateXmlFile uses 420040.
        /// </summary>
        public static RegistryEditor GenerateTextFile
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335805) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335809)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335813);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420040);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form with flag 1335845 and length 1335849. Indices come from 1335853 and
        /// 1335865, and values from AttachDrive keys 1335857 and 1335869. AddAspect uses 420068.
        /// </summary>
        public static RegistryEditor CopyView
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335845) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335849)];
                temp[PaneManagerContextEditor.SaveLine(1335853)] = PaneManagerContextEditor.AttachDrive(1335857);
                temp[PaneManagerContextEditor.SaveLine(1335865)] = PaneManagerContextEditor.AttachDrive(1335869);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420068);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. Keys 1335877 and 1335881 give the flag and length. Index keys 1335885 and
        /// 1335897 pair with value keys 1335889 and 1335901, and NavigateXmlFile uses 420097.
        /// </summary>
        public static RegistryEditor ExtractDomain
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335877) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335881)];
                temp[PaneManagerContextEditor.SaveLine(1335885)] = PaneManagerContextEditor.AttachDrive(1335889);
                temp[PaneManagerContextEditor.SaveLine(1335897)] = PaneManagerContextEditor.AttachDrive(1335901);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420097);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form using flag 1335909 and length 1335913. Slots come from 1335917 and 1335929
        /// and are filled from 1335921 and 1335933. AddAspect uses 420126.
        /// </summary>
        public static RegistryEditor QuoteDomain
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335909) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335913)];
                temp[PaneManagerContextEditor.SaveLine(1335917)] = PaneManagerContextEditor.AttachDrive(1335921);
                temp[PaneManagerContextEditor.SaveLine(1335929)] = PaneManagerContextEditor.AttachDrive(1335933);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420126);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag is 1335941 and the length is 1335945. Indices come from 1335949
        /// and 1335961, and AttachDrive values from 1335953 and 1335965. NavigateXmlFile uses
        /// 420155.
        /// </summary>
        public static RegistryEditor UpdateTextFile
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335941) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335945)];
                temp[PaneManagerContextEditor.SaveLine(1335949)] = PaneManagerContextEditor.AttachDrive(1335953);
                temp[PaneManagerContextEditor.SaveLine(1335961)] = PaneManagerContextEditor.AttachDrive(1335965);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420155);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form with keys 1335973, 1335977 and 1335981, and NavigateXmlFile key
        /// 420184.
        /// </summary>
        public static RegistryEditor ShowQueue
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1335973) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1335977)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1335981);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420184);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. Flag key 1336014 and length key 1336018 come first. Index keys 1336022
        /// and 1336034 pair with value keys 1336026 and 1336038, and AddAspect uses 420213.
        /// </summary>
        public static RegistryEditor RegisterNetwork
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336014) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336018)];
                temp[PaneManagerContextEditor.SaveLine(1336022)] = PaneManagerContextEditor.AttachDrive(1336026);
                temp[PaneManagerContextEditor.SaveLine(1336034)] = PaneManagerContextEditor.AttachDrive(1336038);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420213);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. Keys 1336046, 1336050 and 1336054 give the flag, length and fill
        /// step, and NavigateXmlFile uses 420242.
        /// </summary>
        public static RegistryEditor CloneAction
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336046) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336050)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336054);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420242);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form with flag 1336083 and length 1336087. Indices come from 1336091 and
        /// 1336103, and values from 1336095 and 1336107. AddAspect uses 420271.
        /// </summary>
        public static RegistryEditor FreeEmulator
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336083) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336087)];
                temp[PaneManagerContextEditor.SaveLine(1336091)] = PaneManagerContextEditor.AttachDrive(1336095);
                temp[PaneManagerContextEditor.SaveLine(1336103)] = PaneManagerContextEditor.AttachDrive(1336107);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420271);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form with keys 1336115, 1336119 and 1336123. NavigateXmlFile uses 420300.
        /// </summary>
        public static RegistryEditor PrintSolution
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336115) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336119)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336123);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420300);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. The flag, length and fill keys are 1336156, 1336160 and 1336164,
        /// and AddAspect comes from 420329.
        /// </summary>
        public static RegistryEditor DisconnectImage
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336156) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336160)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336164);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420329);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag is 1336197 and the length is 1336201. Index keys 1336205 and
        /// 1336217 pair with AttachDrive keys 1336209 and 1336221, and NavigateXmlFile uses 420358.
        /// </summary>
        public static RegistryEditor TestActivator
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336197) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336201)];
                temp[PaneManagerContextEditor.SaveLine(1336205)] = PaneManagerContextEditor.AttachDrive(1336209);
                temp[PaneManagerContextEditor.SaveLine(1336217)] = PaneManagerContextEditor.AttachDrive(1336221);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420358);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form with flag 1336229 and length 1336233. Slots come from 1336237 and 1336249,
        /// and values from 1336241 and 1336253. AddAspect uses 420387.
        /// </summary>
        public static RegistryEditor FormatLine
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336229) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336233)];
                temp[PaneManagerContextEditor.SaveLine(1336237)] = PaneManagerContextEditor.AttachDrive(1336241);
                temp[PaneManagerContextEditor.SaveLine(1336249)] = PaneManagerContextEditor.AttachDrive(1336253);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420387);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form using keys 1336261, 1336265 and 1336269, with NavigateXmlFile key
        /// 420416.
        /// </summary>
        public static RegistryEditor IncreaseOutline
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336261) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336265)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336269);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420416);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. Keys 1336302, 1336306 and 1336310 give the flag, length and fill
        /// step, and AddAspect uses 420445.
        /// </summary>
        public static RegistryEditor ResolveSelection
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336302) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336306)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336310);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420445);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. Keys 1336343 and 1336347 give the flag and length. Indices come from
        /// 1336351 and 1336363, and values from 1336355 and 1336367. NavigateXmlFile uses 420474.
        /// </summary>
        public static RegistryEditor ViewToolbox
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336343) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336347)];
                temp[PaneManagerContextEditor.SaveLine(1336351)] = PaneManagerContextEditor.AttachDrive(1336355);
                temp[PaneManagerContextEditor.SaveLine(1336363)] = PaneManagerContextEditor.AttachDrive(1336367);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420474);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form with flag 1336375 and length 1336379. Index keys 1336383 and 1336395 pair
        /// with value keys 1336387 and 1336399, and AddAspect uses 420503.
        /// </summary>
        public static RegistryEditor ShowContext
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336375) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336379)];
                temp[PaneManagerContextEditor.SaveLine(1336383)] = PaneManagerContextEditor.AttachDrive(1336387);
                temp[PaneManagerContextEditor.SaveLine(1336395)] = PaneManagerContextEditor.AttachDrive(1336399);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420503);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag is 1336407 and the length is 1336411. Slots come from 1336415
        /// and 1336427, and AttachDrive values from 1336419 and 1336431. NavigateXmlFile uses
        /// 420532.
        /// </summary>
        public static RegistryEditor ReduceAddin
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336407) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336411)];
                temp[PaneManagerContextEditor.SaveLine(1336415)] = PaneManagerContextEditor.AttachDrive(1336419);
                temp[PaneManagerContextEditor.SaveLine(1336427)] = PaneManagerContextEditor.AttachDrive(1336431);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420532);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form using flag 1336439 and length 1336443. Indices come from 1336447 and
        /// 1336459, and values from 1336451 and 1336463. AddAspect uses 420561.
        /// </summary>
        public static RegistryEditor GenerateBitmap
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336439) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336443)];
                temp[PaneManagerContextEditor.SaveLine(1336447)] = PaneManagerContextEditor.AttachDrive(1336451);
                temp[PaneManagerContextEditor.SaveLine(1336459)] = PaneManagerContextEditor.AttachDrive(1336463);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420561);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form with keys 1336471, 1336475 and 1336479, and NavigateXmlFile key
        /// 420590.
        /// </summary>
        public static RegistryEditor ClearDisk
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336471) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336475)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336479);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420590);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form. The flag, length and fill keys are 1336512, 1336516 and 1336520,
        /// and AddAspect comes from 420619.
        /// </summary>
        public static RegistryEditor CheckOptions
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336512) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336516)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336520);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420619);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// ToggleDatabase form using keys 1336553, 1336557 and 1336561. NavigateXmlFile uses
        /// 420648.
        /// </summary>
        public static RegistryEditor SortCondition
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336553) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336557)];
                PaneManagerContextEditor.ToggleDatabase(temp, 1336561);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420648);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form. The flag is 1336594 and the length is 1336598. Index keys 1336602 and
        /// 1336614 pair with AttachDrive keys 1336606 and 1336618, and AddAspect uses 420677.
        /// </summary>
        public static RegistryEditor ResolveFunction
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336594) != 0);
                FormCollection dp = dc;
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336598)];
                temp[PaneManagerContextEditor.SaveLine(1336602)] = PaneManagerContextEditor.AttachDrive(1336606);
                temp[PaneManagerContextEditor.SaveLine(1336614)] = PaneManagerContextEditor.AttachDrive(1336618);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420677);
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
        /// <summary>
        /// Two-slot form with flag 1336626 and length 1336630. Slots come from 1336634 and 1336646
        /// and are filled from 1336638 and 1336650. NavigateXmlFile uses 420706.
        /// </summary>
        public static RegistryEditor DeleteStore
        {
            get
            {
                FormCollection dc = new FormCollection(PaneManagerContextEditor.SaveLine(1336626) != 0);
                FormCollection dp = dc;
                // As in every two-slot getter, the length read here bounds the two indices that
                // follow. If either index is out of range, the getter throws before DisposeMethod
                // is set or any RegistryEditor is built.
                double[] temp = new double[PaneManagerContextEditor.SaveLine(1336630)];
                temp[PaneManagerContextEditor.SaveLine(1336634)] = PaneManagerContextEditor.AttachDrive(1336638);
                // If this index equals the one read for the previous line, this value overwrites
                // the earlier write, leaving one slot set and the rest at 0.0.
                temp[PaneManagerContextEditor.SaveLine(1336646)] = PaneManagerContextEditor.AttachDrive(1336650);
                dp.DisposeMethod = temp;
                ResourceCollection config = new ResourceCollection();
                config.AddAspect = IconConverterContextEditor.NavigateXmlFile(420706);
                // QuoteComponent is assigned after AddAspect here, as in every getter. The
                // constructor on the next line is the first code outside these lookups to receive
                // the assembled config.
                config.QuoteComponent = dc;
                return new RegistryEditor(config);
            }
        }
    }
}
