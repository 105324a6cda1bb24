/*
 * Provides static RegistryEditor properties, and each one builds a new instance on every read from
 * values that are looked up by integer key. Each getter asks PaneManagerContextEditor.SaveLine for
 * one number that becomes the flag for the FormCollection constructor and another that sets the
 * length of a double array. That array is filled in one of two ways: a single ToggleDatabase call,
 * or two slot writes whose indexes come from SaveLine and whose values come from AttachDrive. The
 * filled array is set as the FormCollection's DisposeMethod, and a ResourceCollection takes a
 * value from IconConverterContextEditor.NavigateXmlFile as AddAspect and the FormCollection as
 * QuoteComponent. The RegistryEditor constructor receives that ResourceCollection, and no getter
 * stores its result, so callers that want one shared object must keep it themselves.
 */
namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Every read runs the whole getter again and returns a new RegistryEditor, so two reads of
        /// EditServer give two separate objects, each with its own FormCollection and its own
        /// array. This getter uses the ToggleDatabase form, where one call fills the whole array
        /// instead of two indexed writes.
        /// </summary>
        public static RegistryEditor EditServer
        {
            get
            {
                // The constructor receives true only when SaveLine returns a nonzero number for
                // this key, and false when it returns zero. The key is just an argument here and
                // is not given any further meaning.
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1316921) != 0);
                // The length comes from SaveLine. A negative result makes the array creation throw
                // OverflowException, and a result of zero gives an empty array that ToggleDatabase
                // is still given. Until something writes to them, all elements are 0.0.
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1316925)];
                // ToggleDatabase receives the array by reference together with its own key and
                // fills it in place, so the array has to exist with the right length before this
                // call. Nothing here checks that the number of values written matches the length
                // chosen above.
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1316929);
                // The array is handed over only after it has been filled. Any code in the
                // DisposeMethod setter that reads the values, or copies them, therefore sees the
                // finished contents and not zeros.
                targetQueue.DisposeMethod = disposeMethod;

                // The initializer sets AddAspect before the object is used anywhere, and the key
                // given to NavigateXmlFile differs from the SaveLine keys used above.
                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70155),
                };

                // QuoteComponent is set after construction rather than inside the initializer. The
                // outcome is the same, because the ResourceCollection is not passed anywhere
                // before the constructor call below.
                patternKit.QuoteComponent = targetQueue;

                // The RegistryEditor constructor receives the ResourceCollection only once
                // AddAspect and QuoteComponent are both set, so whatever that constructor reads
                // from it is already complete.
                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// JoinMenuItem uses the other form. Instead of a bulk fill, exactly two slots of the new
        /// array are written, and any slot not named by the two index lookups keeps its default of
        /// 0.0.
        /// </summary>
        public static RegistryEditor JoinMenuItem
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1316962) != 0);
                // SaveLine sets the length here as well. For the two writes below to succeed, it
                // must be larger than both indexes that SaveLine returns; otherwise an
                // IndexOutOfRangeException stops the getter before any RegistryEditor is created.
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1316966)];
                // The index and the value come from separate lookups with different keys: SaveLine
                // supplies the slot position and AttachDrive supplies the double stored in it. If
                // SaveLine returned the same index here and on the next line, the second write
                // would replace this one.
                disposeMethod[PaneManagerContextEditor.SaveLine(1316970)] = PaneManagerContextEditor.AttachDrive(1316974);
                // Second slot write. C# evaluates the index expression before the right-hand
                // value, so SaveLine is called before AttachDrive on each of these two lines.
                disposeMethod[PaneManagerContextEditor.SaveLine(1316982)] = PaneManagerContextEditor.AttachDrive(1316986);
                // DisposeMethod receives the array only after both writes have finished, so it
                // never sees a half-filled array from this getter.
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70182)
                };

                patternKit.QuoteComponent = targetQueue;

                // As in every getter here, the new RegistryEditor is returned straight away
                // without being cached, so side effects of the helper calls happen again on every
                // read.
                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// DeployDrive follows the two-slot form. The array length comes from one SaveLine call,
        /// two further SaveLine calls choose the slots, and two AttachDrive calls supply their
        /// values.
        /// </summary>
        public static RegistryEditor DeployDrive
        {
            get
            {
                // With a nonzero result the flag is true, and with zero it is false; no other
                // value of the returned number affects the constructor.
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1316994) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1316998)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317002)] = PaneManagerContextEditor.AttachDrive(1317006);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317014)] = PaneManagerContextEditor.AttachDrive(1317018);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70211),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// BatchBuildActivity is another two-slot getter. Any slot not named by the two index
        /// lookups stays at 0.0 when DisposeMethod receives the array.
        /// </summary>
        public static RegistryEditor BatchBuildActivity
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317026) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317030)];
                // An index outside the range from zero to length minus one throws
                // IndexOutOfRangeException here, and no RegistryEditor is returned for that read.
                disposeMethod[PaneManagerContextEditor.SaveLine(1317034)] = PaneManagerContextEditor.AttachDrive(1317038);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317046)] = PaneManagerContextEditor.AttachDrive(1317050);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70240),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// TestDisk uses the two-slot form. Each read builds a new FormCollection, a new double
        /// array and a new ResourceCollection around the values looked up by key.
        /// </summary>
        public static RegistryEditor TestDisk
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317058) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317062)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317066)] = PaneManagerContextEditor.AttachDrive(1317070);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317078)] = PaneManagerContextEditor.AttachDrive(1317082);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70269),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ExitMemory uses the bulk form. ToggleDatabase alone decides every element of the array,
        /// and the array length is whatever SaveLine returned just before.
        /// </summary>
        public static RegistryEditor ExitMemory
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317090) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317094)];
                // The array goes in already sized, so ToggleDatabase has to write within that
                // length; a length of zero leaves nothing to fill.
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317098);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70298),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// TestDomain uses the bulk form: flag, length, one ToggleDatabase fill, then the same
        /// wrapping into a ResourceCollection and a RegistryEditor as the other getters.
        /// </summary>
        public static RegistryEditor TestDomain
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317131) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317135)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317139);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70327),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ExtractDialog uses the bulk form. Because the property is static and keeps no field,
        /// every read calls SaveLine, ToggleDatabase and NavigateXmlFile again.
        /// </summary>
        public static RegistryEditor ExtractDialog
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317172) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317176)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317180);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70356),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// SplitClient uses the two-slot form. When the array is longer than two, the slots not
        /// written stay 0.0, and if both index lookups give the same slot only the second value
        /// survives.
        /// </summary>
        public static RegistryEditor SplitClient
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317213) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317217)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317221)] = PaneManagerContextEditor.AttachDrive(1317225);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317233)] = PaneManagerContextEditor.AttachDrive(1317237);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70385),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// PrintDialog is a two-slot getter. The flag, the length, both indexes and both values all
        /// come from different keys, each given to the helper it belongs to.
        /// </summary>
        public static RegistryEditor PrintDialog
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317245) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317249)];
                // The index expression runs first, so if SaveLine throws, AttachDrive is never
                // called for this slot.
                disposeMethod[PaneManagerContextEditor.SaveLine(1317253)] = PaneManagerContextEditor.AttachDrive(1317257);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317265)] = PaneManagerContextEditor.AttachDrive(1317269);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70412),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// RebuildTextFile uses the two-slot form; DisposeMethod is set only after both slot writes
        /// have finished.
        /// </summary>
        public static RegistryEditor RebuildTextFile
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317277) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317281)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317285)] = PaneManagerContextEditor.AttachDrive(1317289);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317297)] = PaneManagerContextEditor.AttachDrive(1317301);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70439),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// DeployProject uses the bulk form, where the contents of the array come from one
        /// ToggleDatabase call with its own key instead of two separate lookups.
        /// </summary>
        public static RegistryEditor DeployProject
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317309) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317313)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317317);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70466),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// JoinCommand uses the bulk form. The array is created with default zeros and then handed
        /// to ToggleDatabase to be filled in place before it is attached.
        /// </summary>
        public static RegistryEditor JoinCommand
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317350) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317354)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317358);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70493),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// DeleteTreeNode uses the bulk form. A negative length from SaveLine would throw before
        /// ToggleDatabase is reached, and nothing would be returned.
        /// </summary>
        public static RegistryEditor DeleteTreeNode
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317391) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317395)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317399);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70520),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ViewLine uses the bulk form and returns a new RegistryEditor each time. Nothing is
        /// shared between two reads apart from whatever state the helper classes may keep.
        /// </summary>
        public static RegistryEditor ViewLine
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317432) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317436)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317440);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70547),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// AttachFile is a two-slot getter. For the writes to succeed, the array length from
        /// SaveLine must exceed both slot indexes.
        /// </summary>
        public static RegistryEditor AttachFile
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317473) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317477)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317481)] = PaneManagerContextEditor.AttachDrive(1317485);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317493)] = PaneManagerContextEditor.AttachDrive(1317497);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70574),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// DisposeNetwork uses the two-slot form. Both assignments finish before DisposeMethod is
        /// set, so the setter receives the final contents.
        /// </summary>
        public static RegistryEditor DisposeNetwork
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317505) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317509)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317513)] = PaneManagerContextEditor.AttachDrive(1317517);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317525)] = PaneManagerContextEditor.AttachDrive(1317529);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70601),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ListComponent uses the two-slot form. Any slot other than the two written keeps 0.0, so
        /// a length above two leaves trailing or gap zeros.
        /// </summary>
        public static RegistryEditor ListComponent
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317537) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317541)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317545)] = PaneManagerContextEditor.AttachDrive(1317549);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317557)] = PaneManagerContextEditor.AttachDrive(1317561);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70628),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ChangeTemplate is a two-slot getter. The value for AddAspect is looked up with its own
        /// key from IconConverterContextEditor, apart from the numeric lookups.
        /// </summary>
        public static RegistryEditor ChangeTemplate
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317569) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317573)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317577)] = PaneManagerContextEditor.AttachDrive(1317581);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317589)] = PaneManagerContextEditor.AttachDrive(1317593);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70655),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ResolveOptions uses the two-slot form; on each line the index lookup runs before the
        /// value lookup.
        /// </summary>
        public static RegistryEditor ResolveOptions
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317601) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317605)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317609)] = PaneManagerContextEditor.AttachDrive(1317613);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317621)] = PaneManagerContextEditor.AttachDrive(1317625);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70682),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ListToolbar uses the bulk form, with a single ToggleDatabase call filling the array that
        /// SaveLine sized just before it.
        /// </summary>
        public static RegistryEditor ListToolbar
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317633) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317637)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317641);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70709),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// Navigate uses the bulk form. Its FormCollection flag depends only on whether the first
        /// SaveLine result is zero.
        /// </summary>
        public static RegistryEditor Navigate
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317674) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317678)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317682);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70736),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ExitTeltanex uses the two-slot form. Two AttachDrive results are stored at two positions
        /// chosen by SaveLine, and every other position stays 0.0.
        /// </summary>
        public static RegistryEditor ExitTeltanex
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317715) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317719)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317723)] = PaneManagerContextEditor.AttachDrive(1317727);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317735)] = PaneManagerContextEditor.AttachDrive(1317739);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70763),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// EditQueue is a two-slot getter. If either index falls outside the array, the read throws
        /// before any RegistryEditor exists.
        /// </summary>
        public static RegistryEditor EditQueue
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317747) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317751)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317755)] = PaneManagerContextEditor.AttachDrive(1317759);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317767)] = PaneManagerContextEditor.AttachDrive(1317771);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70790),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// RebuildControl uses the two-slot form, following the same sequence as the other two-slot
        /// getters with different keys.
        /// </summary>
        public static RegistryEditor RebuildControl
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317779) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317783)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317787)] = PaneManagerContextEditor.AttachDrive(1317791);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317799)] = PaneManagerContextEditor.AttachDrive(1317803);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70817),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// RebuildDrive is a two-slot getter. The array is filled before it is attached, and the
        /// ResourceCollection is complete before the RegistryEditor constructor runs.
        /// </summary>
        public static RegistryEditor RebuildDrive
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317811) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317815)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317819)] = PaneManagerContextEditor.AttachDrive(1317823);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317831)] = PaneManagerContextEditor.AttachDrive(1317835);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70844),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// HideCommand uses the bulk form. Here the AddAspect initializer has no trailing comma,
        /// which is allowed for the last member in a C# object initializer.
        /// </summary>
        public static RegistryEditor HideCommand
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317843) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317847)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317851);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70871)
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// BuildStub uses the bulk form. ToggleDatabase writes into the array it is given, so it
        /// has to receive the same array that is later set as DisposeMethod.
        /// </summary>
        public static RegistryEditor BuildStub
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317884) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317888)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317892);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70898),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// PrintXmlFile uses the bulk form and builds a new object on every read, with nothing
        /// cached between calls.
        /// </summary>
        public static RegistryEditor PrintXmlFile
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317925) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317929)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1317933);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70925),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// RebuildProcess uses the two-slot form. Two SaveLine indexes select the slots that
        /// receive the two AttachDrive values.
        /// </summary>
        public static RegistryEditor RebuildProcess
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317966) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1317970)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1317974)] = PaneManagerContextEditor.AttachDrive(1317978);
                disposeMethod[PaneManagerContextEditor.SaveLine(1317986)] = PaneManagerContextEditor.AttachDrive(1317990);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70952),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// NavigateComponent is a two-slot getter. A duplicate index from the two SaveLine calls
        /// would leave only the later AttachDrive value in the array.
        /// </summary>
        public static RegistryEditor NavigateComponent
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1317998) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318002)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318006)] = PaneManagerContextEditor.AttachDrive(1318010);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318018)] = PaneManagerContextEditor.AttachDrive(1318022);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(70979),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// OrderImage uses the two-slot form. The length must be larger than both indexes, or the
        /// read throws IndexOutOfRangeException.
        /// </summary>
        public static RegistryEditor OrderImage
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318030) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318034)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318038)] = PaneManagerContextEditor.AttachDrive(1318042);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318050)] = PaneManagerContextEditor.AttachDrive(1318054);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71006),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// UncheckComponent uses the two-slot form; any slot it does not write keeps its default of
        /// 0.0.
        /// </summary>
        public static RegistryEditor UncheckComponent
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318062) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318066)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318070)] = PaneManagerContextEditor.AttachDrive(1318074);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318082)] = PaneManagerContextEditor.AttachDrive(1318086);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71033),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// AllocateDatabase uses the bulk form. The flag, the length and the fill each come from a
        /// separate key, and the array is complete before DisposeMethod receives it.
        /// </summary>
        public static RegistryEditor AllocateDatabase
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318094) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318098)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318102);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71060),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// EnableAction uses the bulk form. An array of length zero is still created and passed to
        /// ToggleDatabase, so the helper receives an empty array rather than null.
        /// </summary>
        public static RegistryEditor EnableAction
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318135) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318139)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318143);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71087),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ViewAspect uses the bulk form, producing a new FormCollection and ResourceCollection and
        /// wrapping them in a new RegistryEditor on every read.
        /// </summary>
        public static RegistryEditor ViewAspect
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318176) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318180)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318184);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71114),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// UnregisterRegistry is a two-slot getter. Each slot write does its SaveLine index lookup
        /// before its AttachDrive value lookup.
        /// </summary>
        public static RegistryEditor UnregisterRegistry
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318217) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318221)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318225)] = PaneManagerContextEditor.AttachDrive(1318229);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318237)] = PaneManagerContextEditor.AttachDrive(1318241);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71141),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// DeployMenu uses the two-slot form. If either lookup throws, the read fails and nothing
        /// is returned.
        /// </summary>
        public static RegistryEditor DeployMenu
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318249) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318253)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318257)] = PaneManagerContextEditor.AttachDrive(1318261);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318269)] = PaneManagerContextEditor.AttachDrive(1318273);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71168),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// ClosePage uses the two-slot form; only the two indexed slots are given values, and the
        /// rest stay 0.0.
        /// </summary>
        public static RegistryEditor ClosePage
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318281) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318285)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318289)] = PaneManagerContextEditor.AttachDrive(1318293);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318301)] = PaneManagerContextEditor.AttachDrive(1318305);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71195),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// OrderMethod is a two-slot getter. DisposeMethod receives the array only after both
        /// values are in place.
        /// </summary>
        public static RegistryEditor OrderMethod
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318313) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318317)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318321)] = PaneManagerContextEditor.AttachDrive(1318325);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318333)] = PaneManagerContextEditor.AttachDrive(1318337);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71222),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// NavigateView uses the two-slot form. The length must exceed both SaveLine indexes for
        /// the writes to succeed.
        /// </summary>
        public static RegistryEditor NavigateView
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318345) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318349)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318353)] = PaneManagerContextEditor.AttachDrive(1318357);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318365)] = PaneManagerContextEditor.AttachDrive(1318369);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71249),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// SelectPartition uses the bulk form. ToggleDatabase alone sets the contents of the array,
        /// using its own key.
        /// </summary>
        public static RegistryEditor SelectPartition
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318377) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318381)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318385);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71276),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// RemoveStore uses the bulk form. The FormCollection is built with the flag first, and its
        /// DisposeMethod is set only after the fill.
        /// </summary>
        public static RegistryEditor RemoveStore
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318418) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318422)];
                PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318426);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71303),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// GenerateFile uses the two-slot form; with equal indexes from the two lookups, the second
        /// AttachDrive value would replace the first.
        /// </summary>
        public static RegistryEditor GenerateFile
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318459) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318463)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318467)] = PaneManagerContextEditor.AttachDrive(1318471);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318479)] = PaneManagerContextEditor.AttachDrive(1318483);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71330),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// TestDatabase is a two-slot getter, giving a new RegistryEditor on every read with no
        /// stored state.
        /// </summary>
        public static RegistryEditor TestDatabase
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318491) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318495)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318499)] = PaneManagerContextEditor.AttachDrive(1318503);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318511)] = PaneManagerContextEditor.AttachDrive(1318515);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71357),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }

        /// <summary>
        /// RegisterLine uses the two-slot form. Any slot outside the two written positions keeps
        /// 0.0, and an out-of-range index throws before the object is built.
        /// </summary>
        public static RegistryEditor RegisterLine
        {
            get
            {
                FormCollection targetQueue = new FormCollection(PaneManagerContextEditor.SaveLine(1318523) != 0);
                double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318527)];
                disposeMethod[PaneManagerContextEditor.SaveLine(1318531)] = PaneManagerContextEditor.AttachDrive(1318535);
                disposeMethod[PaneManagerContextEditor.SaveLine(1318543)] = PaneManagerContextEditor.AttachDrive(1318547);
                targetQueue.DisposeMethod = disposeMethod;

                ResourceCollection patternKit = new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(71384),
                };

                patternKit.QuoteComponent = targetQueue;

                return new RegistryEditor(patternKit);
            }
        }
    }
}
