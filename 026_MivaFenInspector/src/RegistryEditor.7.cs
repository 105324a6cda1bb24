/*
 * Builds preset RegistryEditor objects through parameterless static getters that differ only in
 * the numeric keys they pass to the lookup helpers. Each getter runs the same sequence: a SaveLine
 * key gives a flag for a new FormCollection, another gives the length of a double array, the array
 * is filled, attached through DisposeMethod, and the collection is wrapped with a NavigateXmlFile
 * result in a ResourceCollection handed to the RegistryEditor constructor. The array is filled in
 * one of two ways: a single ToggleDatabase call, or two AttachDrive values written at SaveLine
 * indices. Nothing is cached, so every read repeats the lookups and returns new objects.
 */
namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Each access allocates a new FormCollection, array and editor, so two reads of this
        /// property never share the values array, and a caller changing one result leaves the next
        /// one untouched.
        /// </summary>
        public static RegistryEditor DetachAddin
        {
            get
            {
                // The SaveLine result is reduced to a bool: any nonzero value, positive or
                // negative, becomes true, and only an exact 0 gives false.
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313399) != 0);
                // The array length comes from SaveLine at run time. A result of 0 gives an empty
                // array, and a negative result makes the array creation throw OverflowException
                // before any further lookup runs.
                var values = new double[PaneManagerContextEditor.SaveLine(1313403)];
                // ToggleDatabase gets the same array instance that is stored on the next line, so
                // whatever it writes is what DisposeMethod ends up holding. Any slot it leaves
                // alone keeps the default 0.0.
                PaneManagerContextEditor.ToggleDatabase(values, 1313407);
                // Because the assignment comes after the fill, the DisposeMethod setter already
                // sees the populated array.
                collection.DisposeMethod = values;
                // The object initializer runs the ResourceCollection constructor first, then sets
                // AddAspect and QuoteComponent, and only then passes the finished object to the
                // RegistryEditor constructor.
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67479),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// This is the two-slot form: one lookup sizes the array, and only two positions receive
        /// explicit values from AttachDrive.
        /// </summary>
        public static RegistryEditor ResolveDevice
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313440) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313444)];
                // C# evaluates left to right, so SaveLine(1313448) supplies the index before
                // AttachDrive(1313452) supplies the value. An index outside 0 to length−1 throws
                // IndexOutOfRangeException.
                values[PaneManagerContextEditor.SaveLine(1313448)] = PaneManagerContextEditor.AttachDrive(1313452);
                // If this index equals the one above, this write replaces the first and the array
                // ends up with one explicit entry. For example, with a length of 3 and indices 0
                // and 1, element 2 stays 0.0.
                values[PaneManagerContextEditor.SaveLine(1313460)] = PaneManagerContextEditor.AttachDrive(1313464);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67506),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// The construction matches ResolveDevice and only the key arguments differ, so a new
        /// preset of this shape means copying the sequence and changing every key.
        /// </summary>
        public static RegistryEditor CloneDrive
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313472) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313476)];
                // Worked example: a length of 2 with index lookups returning 1 here and 0 below
                // puts this AttachDrive value in values[1]. Array position can therefore differ
                // from write order.
                values[PaneManagerContextEditor.SaveLine(1313480)] = PaneManagerContextEditor.AttachDrive(1313484);
                values[PaneManagerContextEditor.SaveLine(1313492)] = PaneManagerContextEditor.AttachDrive(1313496);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67533),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor HidePage
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313504) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313508)];
                // If SaveLine(1313508) yields 4 and the two index lookups yield 0 and 1, elements
                // 2 and 3 reach DisposeMethod as 0.0. Only two slots are ever set in this form.
                values[PaneManagerContextEditor.SaveLine(1313512)] = PaneManagerContextEditor.AttachDrive(1313516);
                values[PaneManagerContextEditor.SaveLine(1313524)] = PaneManagerContextEditor.AttachDrive(1313528);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67560),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// In the single-key form, ToggleDatabase alone decides every element's content, while
        /// SaveLine still decides the length beforehand.
        /// </summary>
        public static RegistryEditor TestVector
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313536) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313540)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313544);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67587),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor QuoteView
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313577) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313581)];
                // The call is used only for its effect on values. Nothing it returns is kept, and
                // the fill is driven entirely by the constant key, not by anything a caller
                // supplies.
                PaneManagerContextEditor.ToggleDatabase(values, 1313585);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67614),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// The helper calls run in source order with ascending keys: flag, length, fill, then
        /// NavigateXmlFile inside the initializer. Moving a statement changes the order in which
        /// the lookup helpers are invoked.
        /// </summary>
        public static RegistryEditor BatchBuildMethod
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313618) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313622)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313626);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67641),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor ReduceTreeNode
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313659) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313663)];
                // The array is created just before this call with the looked-up length, so
                // ToggleDatabase always receives a zero-initialised array of that size, never one
                // holding values from an earlier access.
                PaneManagerContextEditor.ToggleDatabase(values, 1313667);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67668),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// Each of the two writes is an independent index and value pair. A position named by
        /// neither index lookup keeps its default 0.0 in the stored array.
        /// </summary>
        public static RegistryEditor SplitLine
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313700) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313704)];
                values[PaneManagerContextEditor.SaveLine(1313708)] = PaneManagerContextEditor.AttachDrive(1313712);
                values[PaneManagerContextEditor.SaveLine(1313720)] = PaneManagerContextEditor.AttachDrive(1313724);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67695),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor UnregisterPane
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313732) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313736)];
                values[PaneManagerContextEditor.SaveLine(1313740)] = PaneManagerContextEditor.AttachDrive(1313744);
                values[PaneManagerContextEditor.SaveLine(1313752)] = PaneManagerContextEditor.AttachDrive(1313756);
                collection.DisposeMethod = values;
                // The RegistryEditor receives a ResourceCollection that is fully initialised, and
                // nothing in this getter touches it or the array after that point.
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67724),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor ClearAddin
        {
            get
            {
                // The FormCollection is created on this line, so if this first lookup throws, the
                // getter ends before any array or collection exists.
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313764) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313768)];
                values[PaneManagerContextEditor.SaveLine(1313772)] = PaneManagerContextEditor.AttachDrive(1313776);
                values[PaneManagerContextEditor.SaveLine(1313784)] = PaneManagerContextEditor.AttachDrive(1313788);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67753),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor ConnectCondition
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313796) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313800)];
                // With a length of 1, both index lookups must return 0 to stay in range, and the
                // second write then overwrites this one.
                values[PaneManagerContextEditor.SaveLine(1313804)] = PaneManagerContextEditor.AttachDrive(1313808);
                values[PaneManagerContextEditor.SaveLine(1313816)] = PaneManagerContextEditor.AttachDrive(1313820);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67782),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// This is a single-key preset again: three SaveLine-family calls come before
        /// NavigateXmlFile, and none of their results is checked here beyond the nonzero test for
        /// the flag.
        /// </summary>
        public static RegistryEditor PrintForm
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313828) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313832)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313836);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67811),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor EditDockingPane
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313869) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313873)];
                // If the length lookup gave 0, ToggleDatabase is handed an empty array and
                // DisposeMethod ends up holding a zero-length array rather than null.
                PaneManagerContextEditor.ToggleDatabase(values, 1313877);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67840),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor ResolveMenuItem
        {
            get
            {
                // Local variables only: this getter reads no static field of its own, so its
                // result depends solely on what the helper calls return for these keys.
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313910) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313914)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313918);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67869),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor CloneSelection
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313951) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313955)];
                // The index is read before the value, so if SaveLine here returns an out-of-range
                // index, the exception surfaces on this assignment and the later AttachDrive for
                // the second slot never runs.
                values[PaneManagerContextEditor.SaveLine(1313959)] = PaneManagerContextEditor.AttachDrive(1313963);
                values[PaneManagerContextEditor.SaveLine(1313971)] = PaneManagerContextEditor.AttachDrive(1313975);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67898),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor CloseStub
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1313983) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313987)];
                values[PaneManagerContextEditor.SaveLine(1313991)] = PaneManagerContextEditor.AttachDrive(1313995);
                // The second pair is written last. When both pairs target the same index, the
                // value from AttachDrive(1314007) is the one that survives.
                values[PaneManagerContextEditor.SaveLine(1314003)] = PaneManagerContextEditor.AttachDrive(1314007);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67925),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor SelectDeployment
        {
            get
            {
                // Two-slot preset: the array always has at least the default-filled tail beyond
                // the two written positions whenever the looked-up length exceeds 2.
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314015) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314019)];
                values[PaneManagerContextEditor.SaveLine(1314023)] = PaneManagerContextEditor.AttachDrive(1314027);
                values[PaneManagerContextEditor.SaveLine(1314035)] = PaneManagerContextEditor.AttachDrive(1314039);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67952),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor LoadSolution
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314047) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314051)];
                // Worked example: a length of 3 with indices 2 and 0 leaves values[1] at 0.0,
                // while the two AttachDrive results sit at the ends.
                values[PaneManagerContextEditor.SaveLine(1314055)] = PaneManagerContextEditor.AttachDrive(1314059);
                values[PaneManagerContextEditor.SaveLine(1314067)] = PaneManagerContextEditor.AttachDrive(1314071);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67979),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor CloseDialog
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314079) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314083)];
                // The whole array is handed to ToggleDatabase in one call, unlike the two-slot
                // presets, so no index lookup happens in this getter.
                PaneManagerContextEditor.ToggleDatabase(values, 1314087);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68006),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// Repeated reads of this property repeat every lookup, including the NavigateXmlFile call
        /// for AddAspect, so callers wanting one shared instance must keep the returned editor
        /// themselves.
        /// </summary>
        public static RegistryEditor FindActivity
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314120) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314124)];
                PaneManagerContextEditor.ToggleDatabase(values, 1314128);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68033),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor BuildOptions
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314161) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314165)];
                PaneManagerContextEditor.ToggleDatabase(values, 1314169);
                // DisposeMethod receives the reference to the local array. This getter keeps no
                // other reference to it, so after return only the FormCollection and whatever it
                // passes the array to can reach it.
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68060),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor SortDisk
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314202) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314206)];
                // A negative index from this lookup throws IndexOutOfRangeException just as an
                // index equal to the length does. Valid values run from 0 up to the length minus
                // one.
                values[PaneManagerContextEditor.SaveLine(1314210)] = PaneManagerContextEditor.AttachDrive(1314214);
                values[PaneManagerContextEditor.SaveLine(1314222)] = PaneManagerContextEditor.AttachDrive(1314226);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68087),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// Two AttachDrive values are placed by index, so what DisposeMethod sees depends on three
        /// SaveLine results and two AttachDrive results.
        /// </summary>
        public static RegistryEditor ToggleReference
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314234) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314238)];
                values[PaneManagerContextEditor.SaveLine(1314242)] = PaneManagerContextEditor.AttachDrive(1314246);
                values[PaneManagerContextEditor.SaveLine(1314254)] = PaneManagerContextEditor.AttachDrive(1314258);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68116),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor AddPane
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314266) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314270)];
                values[PaneManagerContextEditor.SaveLine(1314274)] = PaneManagerContextEditor.AttachDrive(1314278);
                values[PaneManagerContextEditor.SaveLine(1314286)] = PaneManagerContextEditor.AttachDrive(1314290);
                collection.DisposeMethod = values;
                // By this point both slots have been written, so whatever DisposeMethod does with
                // the array on assignment works with its final contents.
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68145),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor OpenBitmap
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314298) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314302)];
                // The bool flag and the array are independent lookups, and nothing here requires a
                // true flag before the array is filled or attached.
                PaneManagerContextEditor.ToggleDatabase(values, 1314306);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68174),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// This single-key preset builds in the same order as TestVector, differing only by keys,
        /// so both share every rule on length, default zeros and allocation per access.
        /// </summary>
        public static RegistryEditor DisableSolution
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314339) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314343)];
                PaneManagerContextEditor.ToggleDatabase(values, 1314347);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68203),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor DeleteCommand
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314380) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314384)];
                // ToggleDatabase can only write within the array's bounds as sized on the line
                // above; the length is fixed before the call and cannot grow inside it.
                PaneManagerContextEditor.ToggleDatabase(values, 1314388);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68232),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// No parameters and no caching: the property behaves like a factory method, and each
        /// evaluation pays the full cost of its lookups.
        /// </summary>
        public static RegistryEditor InsertStream
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314421) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314425)];
                PaneManagerContextEditor.ToggleDatabase(values, 1314429);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68261),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor AttachProject
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314462) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314466)];
                // Worked example: if both index lookups return 0 for a length of 2, values[0] ends
                // up holding the later AttachDrive result and values[1] stays 0.0.
                values[PaneManagerContextEditor.SaveLine(1314470)] = PaneManagerContextEditor.AttachDrive(1314474);
                values[PaneManagerContextEditor.SaveLine(1314482)] = PaneManagerContextEditor.AttachDrive(1314486);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68290),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// Two-slot preset: the flag, length and two index keys all go through SaveLine, while only
        /// the stored values come from AttachDrive.
        /// </summary>
        public static RegistryEditor TestDirectory
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314494) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314498)];
                values[PaneManagerContextEditor.SaveLine(1314502)] = PaneManagerContextEditor.AttachDrive(1314506);
                values[PaneManagerContextEditor.SaveLine(1314514)] = PaneManagerContextEditor.AttachDrive(1314518);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68317),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor LoadContext
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314526) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314530)];
                values[PaneManagerContextEditor.SaveLine(1314534)] = PaneManagerContextEditor.AttachDrive(1314538);
                // This write finishes the fill. Any earlier write to the same slot is lost, since
                // double elements hold a single value with no accumulation.
                values[PaneManagerContextEditor.SaveLine(1314546)] = PaneManagerContextEditor.AttachDrive(1314550);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68344),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor EditImage
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314558) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314562)];
                // Unlike the two-slot presets, the number of elements written here is set by
                // ToggleDatabase, so the array may end up fully populated or left partly at 0.0.
                PaneManagerContextEditor.ToggleDatabase(values, 1314566);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68371),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// The FormCollection flag for this preset comes from its own key and is not derived from
        /// the array or from the NavigateXmlFile result.
        /// </summary>
        public static RegistryEditor JoinDialog
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314599) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314603)];
                PaneManagerContextEditor.ToggleDatabase(values, 1314607);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68398),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor NavigateSymbol
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314640) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314644)];
                // Since the array was just allocated, every element is 0.0 on entry to
                // ToggleDatabase, and any element it skips carries that 0.0 into DisposeMethod.
                PaneManagerContextEditor.ToggleDatabase(values, 1314648);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68425),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor GenerateTreeNode
        {
            get
            {
                // Two-slot preset built the same way as SaveDialog and ExitXmlFile below. The
                // three differ only in keys, so a change to the sequence must be made in each
                // copy.
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314681) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314685)];
                values[PaneManagerContextEditor.SaveLine(1314689)] = PaneManagerContextEditor.AttachDrive(1314693);
                values[PaneManagerContextEditor.SaveLine(1314701)] = PaneManagerContextEditor.AttachDrive(1314705);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68452),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor SaveDialog
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314713) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314717)];
                // The value side is evaluated after the index side, so the AttachDrive call is
                // skipped entirely when the SaveLine call for the index throws.
                values[PaneManagerContextEditor.SaveLine(1314721)] = PaneManagerContextEditor.AttachDrive(1314725);
                values[PaneManagerContextEditor.SaveLine(1314733)] = PaneManagerContextEditor.AttachDrive(1314737);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68479),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// With a looked-up length of 5, at most two of the five slots receive explicit values and
        /// at least three stay 0.0 in the stored array.
        /// </summary>
        public static RegistryEditor ExitXmlFile
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314745) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314749)];
                values[PaneManagerContextEditor.SaveLine(1314753)] = PaneManagerContextEditor.AttachDrive(1314757);
                values[PaneManagerContextEditor.SaveLine(1314765)] = PaneManagerContextEditor.AttachDrive(1314769);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68506),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor SearchResource
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314777) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314781)];
                // If ToggleDatabase throws, the exception leaves the getter before DisposeMethod
                // is set or any ResourceCollection or RegistryEditor is created.
                PaneManagerContextEditor.ToggleDatabase(values, 1314785);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68533),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// Single-key preset: the FormCollection is built before the array, so the flag lookup
        /// always runs first even though the collection is not used until the attach step.
        /// </summary>
        public static RegistryEditor ViewNode
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314818) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314822)];
                PaneManagerContextEditor.ToggleDatabase(values, 1314826);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68560),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor AllocateEditor
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314859) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314863)];
                // ToggleDatabase can read the array's Length, which always equals the looked-up
                // size, because no code runs between allocation and this call.
                PaneManagerContextEditor.ToggleDatabase(values, 1314867);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68587),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// The NavigateXmlFile result is stored in AddAspect without any check here. Whatever it
        /// returns, including any null, passes straight into the editor's ResourceCollection.
        /// </summary>
        public static RegistryEditor ToggleXmlFile
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314900) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314904)];
                PaneManagerContextEditor.ToggleDatabase(values, 1314908);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68614),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor ClearDatabase
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314941) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314945)];
                // Each getter in the two-slot form writes exactly two times. Presets needing a
                // third explicit value would have to use the single-key fill or add another index
                // and value pair.
                values[PaneManagerContextEditor.SaveLine(1314949)] = PaneManagerContextEditor.AttachDrive(1314953);
                values[PaneManagerContextEditor.SaveLine(1314961)] = PaneManagerContextEditor.AttachDrive(1314965);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68641),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// Two-slot preset: the keys run in ascending order through flag, length, index, value,
        /// index, value, matching the order in which the statements execute.
        /// </summary>
        public static RegistryEditor ClearOptions
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1314973) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1314977)];
                values[PaneManagerContextEditor.SaveLine(1314981)] = PaneManagerContextEditor.AttachDrive(1314985);
                values[PaneManagerContextEditor.SaveLine(1314993)] = PaneManagerContextEditor.AttachDrive(1314997);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68670),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor SelectGroup
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1315005) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1315009)];
                values[PaneManagerContextEditor.SaveLine(1315013)] = PaneManagerContextEditor.AttachDrive(1315017);
                // When the index here matches the earlier one, only this AttachDrive result stays
                // in the array, though both AttachDrive calls still run.
                values[PaneManagerContextEditor.SaveLine(1315025)] = PaneManagerContextEditor.AttachDrive(1315029);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68699),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// This single-key preset ends the run of ToggleDatabase presets that differ only in keys,
        /// so every one of them shares the same failure points: flag lookup, length lookup, fill
        /// and NavigateXmlFile.
        /// </summary>
        public static RegistryEditor CopyPane
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1315037) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1315041)];
                PaneManagerContextEditor.ToggleDatabase(values, 1315045);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68728),
                    QuoteComponent = collection
                });
            }
        }

        public static RegistryEditor UncheckToolbar
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1315078) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1315082)];
                // Passing the array before DisposeMethod is set means ToggleDatabase cannot reach
                // the FormCollection through it, only the element storage.
                PaneManagerContextEditor.ToggleDatabase(values, 1315086);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68757),
                    QuoteComponent = collection
                });
            }
        }

        /// <summary>
        /// Like every preset here, this getter returns a new RegistryEditor on each read, built
        /// from freshly looked-up values and a newly allocated array.
        /// </summary>
        public static RegistryEditor ViewMenu
        {
            get
            {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1315119) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1315123)];
                PaneManagerContextEditor.ToggleDatabase(values, 1315127);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(68786),
                    QuoteComponent = collection
                });
            }
        }
    }
}
