/*
 * Supplies fifty ready-made RegistryEditor values as static read-only properties, each built the
 * same way from integer ids passed to PaneManagerContextEditor and IconConverterContextEditor. A
 * getter makes a FormCollection whose constructor flag comes from one SaveLine lookup. It gives
 * that collection a double array sized by a second lookup and filled either by ToggleDatabase or
 * by one or two AttachDrive values at looked-up indexes. It then pairs the collection with a
 * NavigateXmlFile result in a ResourceCollection handed to the RegistryEditor constructor. Nothing
 * is cached, so every read repeats all lookups and returns a new object; thirty-two getters use
 * ToggleDatabase, five write one value, thirteen write two.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    public partial class RegistryEditor : ProcessResolver {
        /// <summary>
        /// Uses the ToggleDatabase form with ids 1341224 for the flag, 1341228 for the array length
        /// and 1341232 for ToggleDatabase, and 88543 for NavigateXmlFile. Within every
        /// ToggleDatabase getter the three ids step by 4, and the next getter begins 41 past this
        /// one's first id, here ReduceNetwork at 1341265, so the id ranges of neighbouring getters
        /// never overlap.
        /// </summary>
        public static RegistryEditor CheckBitmap {
            get {
                // The flag given to the FormCollection constructor is true exactly when SaveLine
                // returns a nonzero value for the id; any nonzero result, negative included,
                // counts as true.
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341224) != 0);
                FormCollection resources = default_resources;
                // The array length is whatever SaveLine returns; a new double array starts with
                // every element 0.0, so zero yields an empty array, and a negative length makes
                // the allocation throw OverflowException before anything else in the getter is
                // built.
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341228)];
                // ToggleDatabase receives the still-zeroed array and a third id; any values it
                // writes are already in place when the array is handed to DisposeMethod on the
                // next step.
                PaneManagerContextEditor.ToggleDatabase(history, 1341232);
                resources.DisposeMethod = history;

                // The ResourceCollection is built only after the FormCollection has its flag and
                // array, and it carries both the NavigateXmlFile result and that FormCollection
                // into the RegistryEditor constructor.
                ResourceCollection database = new ResourceCollection();
                // NavigateXmlFile ids form their own sequence, one per getter, rising through this
                // file from 88543 to 89922 in steps of 27 or 29, so no two getters share one.
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88543);
                database.QuoteComponent = default_resources;
                // A new RegistryEditor is constructed on every read, so two reads of the same
                // property give two distinct objects and ReferenceEquals on them is false.
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase form with flag id 1341265, length id 1341269 and fill id 1341273, 41 past
        /// CheckBitmap's ids; NavigateXmlFile gets 88572, 29 above the previous getter's.
        /// </summary>
        public static RegistryEditor ReduceNetwork {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341265) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341269)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341273);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88572);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Same ToggleDatabase construction keyed by 1341306, 1341310 and 1341314, with 88601 for
        /// the ResourceCollection; reading it runs all four lookups again and yields a new
        /// instance.
        /// </summary>
        public static RegistryEditor UpdateAssistant {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341306) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341310)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341314);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88601);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Builds from 1341347 as the constructor flag, 1341351 as the array length and 1341355 as
        /// the ToggleDatabase id; 88630 selects the NavigateXmlFile value.
        /// </summary>
        public static RegistryEditor IncreasePartition {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341347) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341351)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341355);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88630);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Keyed by 1341388, 1341392 and 1341396, with 88659 for NavigateXmlFile; if the length
        /// lookup gives zero, ToggleDatabase still receives an empty array, not null.
        /// </summary>
        public static RegistryEditor ClearDevice {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341388) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341392)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341396);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88659);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase getter on ids 1341429, 1341433, 1341437 and 88688; none of these ids is
        /// passed by any other getter in this file.
        /// </summary>
        public static RegistryEditor AllocateIcon {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341429) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341433)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341437);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88688);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Uses 1341470 for the flag, 1341474 for the length, 1341478 for ToggleDatabase and 88717
        /// for NavigateXmlFile.
        /// </summary>
        public static RegistryEditor ExtractLine {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341470) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341474)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341478);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88717);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase form with 1341511, 1341515, 1341519 and NavigateXmlFile id 88746; an
        /// exception thrown by any lookup reaches the caller of the property, since the getter
        /// catches nothing.
        /// </summary>
        public static RegistryEditor GenerateConfig {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341511) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341515)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341519);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88746);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Flag 1341552, length 1341556, fill 1341560 and NavigateXmlFile 88775, called in the same
        /// order as in every ToggleDatabase getter here.
        /// </summary>
        public static RegistryEditor ResolvePage {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341552) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341556)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341560);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88775);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Built from 1341593, 1341597 and 1341601, plus 88804; these SaveLine-side ids sit 41
        /// above ResolvePage's.
        /// </summary>
        public static RegistryEditor ExtractPackage {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341593) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341597)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341601);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88804);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Ids 1341634, 1341638, 1341642 and 88833 drive the same ToggleDatabase construction.
        /// </summary>
        public static RegistryEditor NavigateDirectory {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341634) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341638)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341642);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88833);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase getter keyed by 1341675, 1341679 and 1341683, with NavigateXmlFile id
        /// 88862.
        /// </summary>
        public static RegistryEditor ExitOutline {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341675) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341679)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341683);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88862);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Flag from 1341716, length from 1341720, fill through 1341724, and 88891 for the
        /// ResourceCollection's AddAspect.
        /// </summary>
        public static RegistryEditor AddCommand {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341716) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341720)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341724);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88891);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Same shape on 1341757, 1341761, 1341765 and 88920; only these ids distinguish it from
        /// neighbouring getters.
        /// </summary>
        public static RegistryEditor Connect {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341757) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341761)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341765);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88920);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase form with 1341798, 1341802, 1341806 and NavigateXmlFile id 88949.
        /// </summary>
        public static RegistryEditor IncreaseNode {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341798) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341802)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341806);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88949);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Last of the opening run of sixteen ToggleDatabase getters, keyed by 1341839, 1341843,
        /// 1341847 and 88978.
        /// </summary>
        public static RegistryEditor ViewAction {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341839) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341843)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341847);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(88978);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// First getter in the file without ToggleDatabase: ids 1341880 for the flag and 1341884
        /// for the length, then one AttachDrive value. Single-write getters take ids n, n+4, n+8
        /// and n+12, and the next getter begins at n+20, here RegisterBitmap at 1341900.
        /// </summary>
        public static RegistryEditor RegisterWindow {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341880) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341884)];
                // SaveLine for the index is called before AttachDrive, by C#'s left-to-right
                // evaluation; an index that is negative or not below the length throws
                // IndexOutOfRangeException, ending the getter before any ResourceCollection is
                // made. Every other element stays 0.0.
                history[PaneManagerContextEditor.SaveLine(1341888)] = PaneManagerContextEditor.AttachDrive(1341892);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89007);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// First two-write getter: flag 1341900, length 1341904, then index and value pairs
        /// 1341908/1341912 and 1341920/1341924. Two-write getters use n through n+24 with n+16
        /// never passed, and the next getter begins at n+32, here ReplaceQueue at 1341932.
        /// </summary>
        public static RegistryEditor RegisterBitmap {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341900) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341904)];
                history[PaneManagerContextEditor.SaveLine(1341908)] = PaneManagerContextEditor.AttachDrive(1341912);
                // If both index lookups return the same index, this later write overwrites the
                // first, leaving one written slot instead of two.
                history[PaneManagerContextEditor.SaveLine(1341920)] = PaneManagerContextEditor.AttachDrive(1341924);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89036);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Returns to the ToggleDatabase form with 1341932, 1341936, 1341940 and 89065, starting 32
        /// after RegisterBitmap.
        /// </summary>
        public static RegistryEditor ReplaceQueue {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341932) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341936)];
                PaneManagerContextEditor.ToggleDatabase(history, 1341940);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89065);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Two-write getter: flag 1341973, length 1341977, pairs 1341981/1341985 and
        /// 1341993/1341997, NavigateXmlFile 89094.
        /// </summary>
        public static RegistryEditor RemoveDialog {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1341973) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1341977)];
                // Both pairs index the same array, so its length from SaveLine(1341977) must be
                // greater than each index returned here and for the second pair, or the store
                // throws.
                history[PaneManagerContextEditor.SaveLine(1341981)] = PaneManagerContextEditor.AttachDrive(1341985);
                history[PaneManagerContextEditor.SaveLine(1341993)] = PaneManagerContextEditor.AttachDrive(1341997);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89094);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase form keyed by 1342005, 1342009, 1342013 and 89123, 32 after
        /// RemoveDialog's first id.
        /// </summary>
        public static RegistryEditor ConnectQueue {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342005) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342009)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342013);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89123);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Ids 1342046, 1342050, 1342054 and 89152 in the ToggleDatabase pattern.
        /// </summary>
        public static RegistryEditor AllocateTextFile {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342046) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342050)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342054);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89152);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase getter on 1342087, 1342091 and 1342095, with 89181 for NavigateXmlFile.
        /// </summary>
        public static RegistryEditor LoadTreeNode {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342087) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342091)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342095);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89181);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Flag 1342128, length 1342132, fill 1342136 and NavigateXmlFile 89210.
        /// </summary>
        public static RegistryEditor SortToolbox {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342128) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342132)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342136);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89210);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Keyed by 1342169, 1342173, 1342177 and 89239, the last NavigateXmlFile id before the
        /// step between getters drops from 29 to 27.
        /// </summary>
        public static RegistryEditor OrderFunction {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342169) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342173)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342177);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89239);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Two-write getter keyed by 1342210 and 1342214; it writes, at indexes from 1342218 and
        /// 1342230, the values from 1342222 and 1342234, and NavigateXmlFile gets 89266.
        /// </summary>
        public static RegistryEditor ShowEmulator {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342210) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342214)];
                history[PaneManagerContextEditor.SaveLine(1342218)] = PaneManagerContextEditor.AttachDrive(1342222);
                history[PaneManagerContextEditor.SaveLine(1342230)] = PaneManagerContextEditor.AttachDrive(1342234);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89266);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Single-write getter: flag 1342242, length 1342246, one index from 1342250 holding
        /// AttachDrive(1342254), and 89293; all other slots remain 0.0.
        /// </summary>
        public static RegistryEditor Resolve {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342242) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342246)];
                // With a single write, at most one slot is set from AttachDrive; if the length
                // lookup returns 1, the only valid index is 0.
                history[PaneManagerContextEditor.SaveLine(1342250)] = PaneManagerContextEditor.AttachDrive(1342254);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89293);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Two writes, from pairs 1342270/1342274 and 1342282/1342286, into an array sized by
        /// 1342266, with flag 1342262 and NavigateXmlFile 89320; begins 20 after Resolve.
        /// </summary>
        public static RegistryEditor SearchAction {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342262) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342266)];
                history[PaneManagerContextEditor.SaveLine(1342270)] = PaneManagerContextEditor.AttachDrive(1342274);
                history[PaneManagerContextEditor.SaveLine(1342282)] = PaneManagerContextEditor.AttachDrive(1342286);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89320);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Flag 1342294, length 1342298, writes 1342302/1342306 then 1342314/1342318, and 89347; a
        /// shared index keeps the second value.
        /// </summary>
        public static RegistryEditor DeployClient {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342294) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342298)];
                history[PaneManagerContextEditor.SaveLine(1342302)] = PaneManagerContextEditor.AttachDrive(1342306);
                history[PaneManagerContextEditor.SaveLine(1342314)] = PaneManagerContextEditor.AttachDrive(1342318);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89347);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Single-write getter on 1342326 for the flag, 1342330 for the length, 1342334/1342338 for
        /// index and value, and 89374; a zero length makes that one store throw.
        /// </summary>
        public static RegistryEditor HideEmulator {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342326) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342330)];
                history[PaneManagerContextEditor.SaveLine(1342334)] = PaneManagerContextEditor.AttachDrive(1342338);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89374);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Two-write getter: 1342346 and 1342350, then 1342354/1342358 and 1342366/1342370, with
        /// 89401 for NavigateXmlFile.
        /// </summary>
        public static RegistryEditor CloseMenuItem {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342346) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342350)];
                history[PaneManagerContextEditor.SaveLine(1342354)] = PaneManagerContextEditor.AttachDrive(1342358);
                history[PaneManagerContextEditor.SaveLine(1342366)] = PaneManagerContextEditor.AttachDrive(1342370);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89401);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Ids 1342378 and 1342382, pairs 1342386/1342390 and 1342398/1342402, and 89428; it begins
        /// 32 after CloseMenuItem.
        /// </summary>
        public static RegistryEditor SelectQueue {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342378) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342382)];
                history[PaneManagerContextEditor.SaveLine(1342386)] = PaneManagerContextEditor.AttachDrive(1342390);
                history[PaneManagerContextEditor.SaveLine(1342398)] = PaneManagerContextEditor.AttachDrive(1342402);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89428);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Two writes into an array sized by SaveLine(1342414): indexes from 1342418 and 1342430,
        /// values from AttachDrive(1342422) and AttachDrive(1342434); flag 1342410 and
        /// NavigateXmlFile 89455.
        /// </summary>
        public static RegistryEditor ListPartition {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342410) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342414)];
                history[PaneManagerContextEditor.SaveLine(1342418)] = PaneManagerContextEditor.AttachDrive(1342422);
                history[PaneManagerContextEditor.SaveLine(1342430)] = PaneManagerContextEditor.AttachDrive(1342434);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89455);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Keyed by 1342442 and 1342446, writing pairs 1342450/1342454 and 1342462/1342466, with
        /// 89482.
        /// </summary>
        public static RegistryEditor DisconnectConfig {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342442) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342446)];
                history[PaneManagerContextEditor.SaveLine(1342450)] = PaneManagerContextEditor.AttachDrive(1342454);
                history[PaneManagerContextEditor.SaveLine(1342462)] = PaneManagerContextEditor.AttachDrive(1342466);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89482);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Two-write getter on 1342474, 1342478, 1342482/1342486, 1342494/1342498 and
        /// NavigateXmlFile 89509.
        /// </summary>
        public static RegistryEditor ConnectVector {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342474) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342478)];
                history[PaneManagerContextEditor.SaveLine(1342482)] = PaneManagerContextEditor.AttachDrive(1342486);
                history[PaneManagerContextEditor.SaveLine(1342494)] = PaneManagerContextEditor.AttachDrive(1342498);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89509);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Sixth two-write getter in a row, keyed by 1342506 and 1342510, pairs 1342514/1342518 and
        /// 1342526/1342530, and 89536.
        /// </summary>
        public static RegistryEditor DeleteBookmark {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342506) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342510)];
                history[PaneManagerContextEditor.SaveLine(1342514)] = PaneManagerContextEditor.AttachDrive(1342518);
                history[PaneManagerContextEditor.SaveLine(1342526)] = PaneManagerContextEditor.AttachDrive(1342530);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89536);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Single-write getter: flag 1342538, length 1342542, index 1342546, value
        /// AttachDrive(1342550), and 89563; the next getter starts 20 later.
        /// </summary>
        public static RegistryEditor DisposeDirectory {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342538) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342542)];
                history[PaneManagerContextEditor.SaveLine(1342546)] = PaneManagerContextEditor.AttachDrive(1342550);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89563);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Two-write getter keyed by 1342558 and 1342562, pairs 1342566/1342570 and
        /// 1342578/1342582, plus 89590.
        /// </summary>
        public static RegistryEditor ClearCondition {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342558) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342562)];
                history[PaneManagerContextEditor.SaveLine(1342566)] = PaneManagerContextEditor.AttachDrive(1342570);
                history[PaneManagerContextEditor.SaveLine(1342578)] = PaneManagerContextEditor.AttachDrive(1342582);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89590);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Starts the third ToggleDatabase run with 1342590, 1342594, 1342598 and 89617.
        /// </summary>
        public static RegistryEditor PrintDatabase {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342590) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342594)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342598);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89617);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase form on 1342631, 1342635 and 1342639, NavigateXmlFile 89644.
        /// </summary>
        public static RegistryEditor OpenToolbar {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342631) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342635)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342639);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89644);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Flag 1342672, length 1342676, fill 1342680 and 89671.
        /// </summary>
        public static RegistryEditor IncreaseProject {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342672) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342676)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342680);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89671);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Keyed by 1342713, 1342717, 1342721 and 89698, using ToggleDatabase.
        /// </summary>
        public static RegistryEditor CleanToolbox {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342713) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342717)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342721);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89698);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase getter with 1342754, 1342758, 1342762 and NavigateXmlFile id 89725.
        /// </summary>
        public static RegistryEditor FormatDialog {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342754) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342758)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342762);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89725);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Ids 1342795, 1342799, 1342803 and 89752; BatchBuildReference starts 41 later.
        /// </summary>
        public static RegistryEditor AddDeployment {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342795) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342799)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342803);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89752);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Fifth and last single-write getter: flag 1342836, length 1342840, index 1342844, value
        /// from 1342848, NavigateXmlFile 89779.
        /// </summary>
        public static RegistryEditor BatchBuildReference {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342836) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342840)];
                // The index call runs before AttachDrive(1342848), left to right, so if that
                // SaveLine call throws, AttachDrive is never called.
                history[PaneManagerContextEditor.SaveLine(1342844)] = PaneManagerContextEditor.AttachDrive(1342848);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89779);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase form keyed by 1342856, 1342860, 1342864 and 89806, 20 after
        /// BatchBuildReference.
        /// </summary>
        public static RegistryEditor BuildDevice {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342856) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342860)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342864);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89806);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Flag 1342897, length 1342901, fill 1342905; its NavigateXmlFile id 89835 is 29 above
        /// BuildDevice's, where the preceding getters stepped by 27.
        /// </summary>
        public static RegistryEditor InsertControl {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342897) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342901)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342905);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89835);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// ToggleDatabase getter on 1342938, 1342942, 1342946 and 89864.
        /// </summary>
        public static RegistryEditor FreeMenuItem {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342938) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342942)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342946);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89864);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Last ToggleDatabase getter, keyed by 1342979, 1342983, 1342987 and 89893.
        /// </summary>
        public static RegistryEditor DisconnectBookmark {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1342979) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1342983)];
                PaneManagerContextEditor.ToggleDatabase(history, 1342987);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89893);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }

        /// <summary>
        /// Final getter, with two writes: flag 1343020, length 1343024, pairs 1343028/1343032 and
        /// 1343040/1343044, NavigateXmlFile 89922; its SaveLine-side ids end at 1343044.
        /// </summary>
        public static RegistryEditor DisconnectToolbox {
            get {
                FormCollection default_resources = new FormCollection(PaneManagerContextEditor.SaveLine(1343020) != 0);
                FormCollection resources = default_resources;
                double[] history = new double[PaneManagerContextEditor.SaveLine(1343024)];
                history[PaneManagerContextEditor.SaveLine(1343028)] = PaneManagerContextEditor.AttachDrive(1343032);
                // Second write of the last getter; if its index equals the first pair's, only this
                // value remains in that slot.
                history[PaneManagerContextEditor.SaveLine(1343040)] = PaneManagerContextEditor.AttachDrive(1343044);
                resources.DisposeMethod = history;

                ResourceCollection database = new ResourceCollection();
                database.AddAspect = IconConverterContextEditor.NavigateXmlFile(89922);
                database.QuoteComponent = default_resources;
                return new RegistryEditor(database);
            }
        }
    }
}
