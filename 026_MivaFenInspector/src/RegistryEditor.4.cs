/*
 * RegistryEditor gains a set of static read-only properties, and each one builds and returns a new
 * RegistryEditor around a freshly made ResourceCollection. Every getter takes the same path. A
 * bool, made by comparing a PaneManagerContextEditor.SaveLine result with zero, goes to the
 * FormCollection constructor, and a double array sized by another SaveLine call is filled and
 * stored in the pattern's DisposeMethod. That pattern becomes QuoteComponent, next to an AddAspect
 * value from IconConverterContextEditor.NavigateXmlFile. The array is filled in one of two ways:
 * two indexed writes, with slots from SaveLine and values from AttachDrive, or a single
 * ToggleDatabase call that is given the array. The getters keep no fields or cache, so each read
 * repeats every helper call.
 */
namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Each read builds a new RegistryEditor, since nothing is cached. Two reads therefore give
        /// two distinct objects, and their contents match only as far as the helper calls return
        /// the same values for the same arguments.
        /// </summary>
        public static RegistryEditor IncreaseCommand
        {
            get
            {
                // The SaveLine result is turned into a bool by comparing it with zero. Any nonzero
                // result, including a negative one, passes true to the FormCollection constructor,
                // and zero passes false.
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306711) != 0);
                // The array length comes from SaveLine(1306715). A negative result makes the
                // allocation throw OverflowException before anything else is built. A length too
                // short for either index written below makes that write throw
                // IndexOutOfRangeException.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306715)];
                // The slot index and the value stored there come from separate calls:
                // SaveLine(1306719) gives the index and AttachDrive(1306723) gives the double. The
                // second pair below starts 8 past this value argument (1306723 + 8 = 1306731).
                values[PaneManagerContextEditor.SaveLine(1306719)] = PaneManagerContextEditor.AttachDrive(1306723);
                // If both index calls return the same number, this write replaces the first value,
                // and every other slot keeps the 0.0 that new double[] gives each element.
                values[PaneManagerContextEditor.SaveLine(1306731)] = PaneManagerContextEditor.AttachDrive(1306735);
                // The array is fully written before it is stored on the pattern, so whatever the
                // DisposeMethod setter does with it sees both values.
                pattern.DisposeMethod = values;
                // AddAspect is read from NavigateXmlFile(62241) while the object initializer runs,
                // which is after the pattern is finished. The ResourceCollection is then handed
                // straight to the RegistryEditor constructor.
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62241),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Same construction as IncreaseCommand with the arguments shifted. The first SaveLine
        /// argument, 1306743, is 32 above 1306711, and the NavigateXmlFile argument, 62270, is 29
        /// above 62241.
        /// </summary>
        public static RegistryEditor CloneMemory
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306743) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306747)];
                values[PaneManagerContextEditor.SaveLine(1306751)] = PaneManagerContextEditor.AttachDrive(1306755);
                values[PaneManagerContextEditor.SaveLine(1306763)] = PaneManagerContextEditor.AttachDrive(1306767);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62270),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Continues the 32-step sequence (1306743 + 32 = 1306775). The arguments inside keep fixed
        /// offsets from the first one: +4 for the length, +8 for the first index, +12 for the first
        /// value, +20 for the second index and +24 for the second value.
        /// </summary>
        public static RegistryEditor AddDockingPane
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306775) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306779)];
                values[PaneManagerContextEditor.SaveLine(1306783)] = PaneManagerContextEditor.AttachDrive(1306787);
                values[PaneManagerContextEditor.SaveLine(1306795)] = PaneManagerContextEditor.AttachDrive(1306799);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62299),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct-write form starting at 1306807. Nothing in this getter checks the numbers, so a
        /// wrong argument in a copied block only shows up in what the helper calls return.
        /// </summary>
        public static RegistryEditor EnableProject
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306807) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306811)];
                values[PaneManagerContextEditor.SaveLine(1306815)] = PaneManagerContextEditor.AttachDrive(1306819);
                values[PaneManagerContextEditor.SaveLine(1306827)] = PaneManagerContextEditor.AttachDrive(1306831);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62328),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Last direct-write entry before the first ToggleDatabase entry. Its arguments run from
        /// 1306839 to 1306863, and the next property starts at 1306871, which is 1306839 + 32.
        /// </summary>
        public static RegistryEditor UpdateWindow
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306839) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306843)];
                values[PaneManagerContextEditor.SaveLine(1306847)] = PaneManagerContextEditor.AttachDrive(1306851);
                values[PaneManagerContextEditor.SaveLine(1306859)] = PaneManagerContextEditor.AttachDrive(1306863);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62357),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Second form. Instead of two indexed writes, the array and the number 1306879 are passed
        /// to ToggleDatabase, and only what that call leaves in the array reaches DisposeMethod.
        /// </summary>
        public static RegistryEditor FindServer
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306871) != 0);
                // The length comes from SaveLine(1306875), 4 past the bool argument as in the
                // direct form. A negative result throws OverflowException here just the same.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306875)];
                // Arrays are reference types, so ToggleDatabase works on this same array object.
                // The local still refers to it after the call, which is why it can be stored on
                // the next line without being returned from the call.
                PaneManagerContextEditor.ToggleDatabase(values, 1306879);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62386),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// After a ToggleDatabase entry the sequence steps by 41 rather than 32: 1306871 + 41 =
        /// 1306912, which is also 33 past the previous ToggleDatabase argument 1306879.
        /// </summary>
        public static RegistryEditor SelectTreeNode
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306912) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306916)];
                PaneManagerContextEditor.ToggleDatabase(values, 1306920);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62415),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Back to the direct form. Its first argument, 1306953, is 1306920 + 33, keeping the
        /// 33-step gap that follows the ToggleDatabase arguments in this file.
        /// </summary>
        public static RegistryEditor LoadQueue
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306953) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306957)];
                values[PaneManagerContextEditor.SaveLine(1306961)] = PaneManagerContextEditor.AttachDrive(1306965);
                values[PaneManagerContextEditor.SaveLine(1306973)] = PaneManagerContextEditor.AttachDrive(1306977);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62444),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Two AttachDrive values go in at indices chosen at run time. The array holds doubles, and
        /// this getter stores the values without any range check.
        /// </summary>
        public static RegistryEditor CloseDockingPane
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1306985) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1306989)];
                values[PaneManagerContextEditor.SaveLine(1306993)] = PaneManagerContextEditor.AttachDrive(1306997);
                values[PaneManagerContextEditor.SaveLine(1307005)] = PaneManagerContextEditor.AttachDrive(1307009);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62473),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form with arguments 1307017 to 1307041. The getter has no try/catch, so an
        /// exception from any helper call reaches whoever reads ChangePath, and no RegistryEditor
        /// is returned.
        /// </summary>
        public static RegistryEditor ChangePath
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307017) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307021)];
                values[PaneManagerContextEditor.SaveLine(1307025)] = PaneManagerContextEditor.AttachDrive(1307029);
                values[PaneManagerContextEditor.SaveLine(1307037)] = PaneManagerContextEditor.AttachDrive(1307041);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62502),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form. The bool for FormCollection is worked out first, so
        /// SaveLine(1307049) runs before the array exists and before ToggleDatabase is called.
        /// </summary>
        public static RegistryEditor ExtractBitmap
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307049) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307053)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307057);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62531),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Second ToggleDatabase entry in a row. It starts at 1307057 + 33 = 1307090, and its own
        /// ToggleDatabase argument, 1307098, leads to ClearQueue at 1307131.
        /// </summary>
        public static RegistryEditor UnregisterContext
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307090) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307094)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307098);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62560),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Third ToggleDatabase entry in a row. The block differs from the direct form only in the
        /// line that fills the array, so the FormCollection, DisposeMethod and ResourceCollection
        /// steps are the same.
        /// </summary>
        public static RegistryEditor ClearQueue
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307131) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307135)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307139);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62589),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307172. Its NavigateXmlFile argument, 62618, ends the run of
        /// 29-step gaps, because CloseControl next uses 62645, only 27 higher.
        /// </summary>
        public static RegistryEditor AttachOptions
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307172) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307176)];
                values[PaneManagerContextEditor.SaveLine(1307180)] = PaneManagerContextEditor.AttachDrive(1307184);
                values[PaneManagerContextEditor.SaveLine(1307192)] = PaneManagerContextEditor.AttachDrive(1307196);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62618),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// The NavigateXmlFile arguments do not follow one fixed gap through the file. From 62618
        /// to 62645 is 27, while the earlier entries step by 29, so each argument has to be read
        /// from its own line.
        /// </summary>
        public static RegistryEditor CloseControl
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307204) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307208)];
                values[PaneManagerContextEditor.SaveLine(1307212)] = PaneManagerContextEditor.AttachDrive(1307216);
                values[PaneManagerContextEditor.SaveLine(1307224)] = PaneManagerContextEditor.AttachDrive(1307228);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62645),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form. FormCollection gets its bool from SaveLine(1307236), and the two writes
        /// take their indices from SaveLine(1307244) and SaveLine(1307256).
        /// </summary>
        public static RegistryEditor UncheckGroup
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307236) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307240)];
                values[PaneManagerContextEditor.SaveLine(1307244)] = PaneManagerContextEditor.AttachDrive(1307248);
                values[PaneManagerContextEditor.SaveLine(1307256)] = PaneManagerContextEditor.AttachDrive(1307260);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62672),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Each read allocates a new FormCollection, array and ResourceCollection, so reading
        /// ViewResource repeatedly repeats all six helper calls and the NavigateXmlFile call every
        /// time.
        /// </summary>
        public static RegistryEditor ViewResource
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307268) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307272)];
                values[PaneManagerContextEditor.SaveLine(1307276)] = PaneManagerContextEditor.AttachDrive(1307280);
                values[PaneManagerContextEditor.SaveLine(1307288)] = PaneManagerContextEditor.AttachDrive(1307292);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62699),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form with argument 1307308. The preceding direct entry starts at 1307268,
        /// and 1307268 + 32 = 1307300 gives this entry's first argument.
        /// </summary>
        public static RegistryEditor SplitToolbox
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307300) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307304)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307308);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62726),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Starts at 1307341, which is 1307308 + 33. The length argument 1307345 and the
        /// ToggleDatabase argument 1307349 sit 4 and 8 past it, the same offsets used throughout
        /// the ToggleDatabase form.
        /// </summary>
        public static RegistryEditor PublishDeployment
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307341) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307345)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307349);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62753),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form with arguments 1307382, 1307386 and 1307390. This getter writes no
        /// index itself, so the only length it rejects is a negative one, at allocation.
        /// </summary>
        public static RegistryEditor ClearDialog
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307382) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307386)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307390);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62780),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form, where 1307423 is 1307390 + 33. The two indices come from different calls,
        /// so nothing here stops them from matching each other or from leaving slots at 0.0.
        /// </summary>
        public static RegistryEditor InsertToolbar
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307423) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307427)];
                values[PaneManagerContextEditor.SaveLine(1307431)] = PaneManagerContextEditor.AttachDrive(1307435);
                values[PaneManagerContextEditor.SaveLine(1307443)] = PaneManagerContextEditor.AttachDrive(1307447);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62807),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form, 32 past InsertToolbar at 1307455. NavigateXmlFile(62834) is called only
        /// after the FormCollection is complete.
        /// </summary>
        public static RegistryEditor SearchPage
        {
            get
            {
                // Zero from SaveLine(1307455) gives false, and any other value gives true; the raw
                // number itself is not kept.
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307455) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307459)];
                values[PaneManagerContextEditor.SaveLine(1307463)] = PaneManagerContextEditor.AttachDrive(1307467);
                values[PaneManagerContextEditor.SaveLine(1307475)] = PaneManagerContextEditor.AttachDrive(1307479);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62834),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307487. The value arguments are 1307499 and 1307511, 12 apart,
        /// like every value pair in the direct entries.
        /// </summary>
        public static RegistryEditor ConnectAction
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307487) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307491)];
                values[PaneManagerContextEditor.SaveLine(1307495)] = PaneManagerContextEditor.AttachDrive(1307499);
                values[PaneManagerContextEditor.SaveLine(1307507)] = PaneManagerContextEditor.AttachDrive(1307511);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62861),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307519. It is followed by ChangeWindow at 1307551, which is 32
        /// later.
        /// </summary>
        public static RegistryEditor RemoveSelection
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307519) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307523)];
                values[PaneManagerContextEditor.SaveLine(1307527)] = PaneManagerContextEditor.AttachDrive(1307531);
                values[PaneManagerContextEditor.SaveLine(1307539)] = PaneManagerContextEditor.AttachDrive(1307543);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62888),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form. ToggleDatabase(values, 1307559) is handed an array whose elements
        /// are all 0.0, since nothing has written to it yet.
        /// </summary>
        public static RegistryEditor ChangeWindow
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307551) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307555)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307559);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62915),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1307592, which is 1307559 + 33.
        /// </summary>
        public static RegistryEditor PrintView
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307592) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307596)];
                // Whatever ToggleDatabase leaves in the array is exactly what DisposeMethod
                // receives, because no step between this call and the assignment touches the
                // array.
                PaneManagerContextEditor.ToggleDatabase(values, 1307600);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62942),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form with arguments 1307633, 1307637 and 1307641. SelectAddin follows at
        /// 1307641 + 33 = 1307674.
        /// </summary>
        public static RegistryEditor ToggleEditor
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307633) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307637)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307641);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62969),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307674. Its NavigateXmlFile argument is 62996.
        /// </summary>
        public static RegistryEditor SelectAddin
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307674) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307678)];
                values[PaneManagerContextEditor.SaveLine(1307682)] = PaneManagerContextEditor.AttachDrive(1307686);
                values[PaneManagerContextEditor.SaveLine(1307694)] = PaneManagerContextEditor.AttachDrive(1307698);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(62996),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form. NavigateXmlFile(63025) is 29 past 62996, so the gap here is back to 29
        /// after the earlier run of 27s.
        /// </summary>
        public static RegistryEditor ClearFunction
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307706) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307710)];
                // The index from SaveLine(1307714) must fall in 0 up to the length minus 1, or
                // this assignment throws IndexOutOfRangeException.
                values[PaneManagerContextEditor.SaveLine(1307714)] = PaneManagerContextEditor.AttachDrive(1307718);
                values[PaneManagerContextEditor.SaveLine(1307726)] = PaneManagerContextEditor.AttachDrive(1307730);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63025),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307738, 32 after ClearFunction's 1307706.
        /// </summary>
        public static RegistryEditor HideNetwork
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307738) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307742)];
                values[PaneManagerContextEditor.SaveLine(1307746)] = PaneManagerContextEditor.AttachDrive(1307750);
                values[PaneManagerContextEditor.SaveLine(1307758)] = PaneManagerContextEditor.AttachDrive(1307762);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63054),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307770. The value arguments are 1307782 and 1307794.
        /// </summary>
        public static RegistryEditor BatchBuildAssistant
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307770) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307774)];
                values[PaneManagerContextEditor.SaveLine(1307778)] = PaneManagerContextEditor.AttachDrive(1307782);
                values[PaneManagerContextEditor.SaveLine(1307790)] = PaneManagerContextEditor.AttachDrive(1307794);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63083),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1307802, which is 1307770 + 32 because the entry before
        /// it is a direct one.
        /// </summary>
        public static RegistryEditor UpdateImage
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307802) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307806)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307810);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63112),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1307843, which is 1307810 + 33.
        /// </summary>
        public static RegistryEditor ViewMenuItem
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307843) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307847)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307851);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63141),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1307884. Its ToggleDatabase argument is 1307892, and
        /// RebuildAssistant follows at 1307925.
        /// </summary>
        public static RegistryEditor UpdateSolution
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307884) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307888)];
                PaneManagerContextEditor.ToggleDatabase(values, 1307892);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63170),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307925. Its NavigateXmlFile argument is 63199, the last one
        /// reached by a 29-step gap.
        /// </summary>
        public static RegistryEditor RebuildAssistant
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307925) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307929)];
                values[PaneManagerContextEditor.SaveLine(1307933)] = PaneManagerContextEditor.AttachDrive(1307937);
                values[PaneManagerContextEditor.SaveLine(1307945)] = PaneManagerContextEditor.AttachDrive(1307949);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63199),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form. NavigateXmlFile(63226) is 27 past 63199, and every later entry in the file
        /// also steps by 27.
        /// </summary>
        public static RegistryEditor PublishLine
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307957) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307961)];
                values[PaneManagerContextEditor.SaveLine(1307965)] = PaneManagerContextEditor.AttachDrive(1307969);
                values[PaneManagerContextEditor.SaveLine(1307977)] = PaneManagerContextEditor.AttachDrive(1307981);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63226),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1307989. The index arguments are 1307997 and 1308009, 12 apart.
        /// </summary>
        public static RegistryEditor ViewReference
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1307989) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1307993)];
                values[PaneManagerContextEditor.SaveLine(1307997)] = PaneManagerContextEditor.AttachDrive(1308001);
                values[PaneManagerContextEditor.SaveLine(1308009)] = PaneManagerContextEditor.AttachDrive(1308013);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63253),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1308021, 32 after ViewReference.
        /// </summary>
        public static RegistryEditor NavigateDockingPane
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308021) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308025)];
                values[PaneManagerContextEditor.SaveLine(1308029)] = PaneManagerContextEditor.AttachDrive(1308033);
                values[PaneManagerContextEditor.SaveLine(1308041)] = PaneManagerContextEditor.AttachDrive(1308045);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63280),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1308053, the third of three ToggleDatabase entries in a
        /// row that ends with SortForm.
        /// </summary>
        public static RegistryEditor ClearMenuItem
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308053) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308057)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308061);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63307),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1308094, which is 1308061 + 33.
        /// </summary>
        public static RegistryEditor RegisterToolbar
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308094) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308098)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308102);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63334),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form with ToggleDatabase argument 1308143. SearchDockingPane follows at
        /// 1308176.
        /// </summary>
        public static RegistryEditor SortForm
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308135) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308139)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308143);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63361),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1308176. Both AttachDrive results go into slots whose indices
        /// come from SaveLine(1308184) and SaveLine(1308196).
        /// </summary>
        public static RegistryEditor SearchDockingPane
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308176) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308180)];
                values[PaneManagerContextEditor.SaveLine(1308184)] = PaneManagerContextEditor.AttachDrive(1308188);
                values[PaneManagerContextEditor.SaveLine(1308196)] = PaneManagerContextEditor.AttachDrive(1308200);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63388),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1308208, 32 after SearchDockingPane.
        /// </summary>
        public static RegistryEditor UpdateProcess
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308208) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308212)];
                values[PaneManagerContextEditor.SaveLine(1308216)] = PaneManagerContextEditor.AttachDrive(1308220);
                values[PaneManagerContextEditor.SaveLine(1308228)] = PaneManagerContextEditor.AttachDrive(1308232);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63415),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Direct form starting at 1308240. Its NavigateXmlFile argument is 63442.
        /// </summary>
        public static RegistryEditor OrderDevice
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308240) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308244)];
                values[PaneManagerContextEditor.SaveLine(1308248)] = PaneManagerContextEditor.AttachDrive(1308252);
                values[PaneManagerContextEditor.SaveLine(1308260)] = PaneManagerContextEditor.AttachDrive(1308264);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63442),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1308272, which is 1308240 + 32.
        /// </summary>
        public static RegistryEditor BuildAssembly
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308272) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308276)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308280);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63469),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// ToggleDatabase form starting at 1308313, which is 1308280 + 33.
        /// </summary>
        public static RegistryEditor BatchBuildForm
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308313) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308317)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308321);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63496),
                    QuoteComponent = pattern
                });
            }
        }

        /// <summary>
        /// Last property in the file, in ToggleDatabase form. Its ToggleDatabase argument, 1308362,
        /// and its NavigateXmlFile argument, 63523, are the highest of their kind here.
        /// </summary>
        public static RegistryEditor SelectControl
        {
            get
            {
                FormCollection pattern = new FormCollection(PaneManagerContextEditor.SaveLine(1308354) != 0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1308358)];
                PaneManagerContextEditor.ToggleDatabase(values, 1308362);
                pattern.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(63523),
                    QuoteComponent = pattern
                });
            }
        }
    }
}
