/*
 * Builds a catalogue of named RegistryEditor values, each exposed as a static read-only property
 * whose getter assembles a fresh instance on every read. Every getter follows the same path. It
 * reads an integer flag and an array length from PaneManagerContextEditor.SaveLine and fills a
 * double array. It then attaches the flag and the array to a new FormCollection and wraps that
 * form, with a name from IconConverterContextEditor.NavigateXmlFile, in a ResourceCollection
 * passed to the RegistryEditor constructor. The array is filled either in bulk by ToggleDatabase
 * from one key, or by hand, where two SaveLine keys give indexes and two AttachDrive keys give
 * values. Keys inside one getter step by four from its first key, and the NavigateXmlFile key
 * grows by 29 per property, from 87064 for RemoveDrive to 88514 for QuotePath.
 */
namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// RemoveDrive shows the bulk-fill shape most getters here share: key 1339250 supplies the
        /// flag, 1339254 the array length and 1339258 the starting key for ToggleDatabase, with
        /// name key 87064. Nothing is cached, so every read repeats the lookups and allocates new
        /// FormCollection, array, ResourceCollection and RegistryEditor objects.
        /// </summary>
        public static RegistryEditor RemoveDrive
        {
            get
            {
                // Any nonzero value read for key 1339250 becomes true for the FormCollection
                // constructor; only zero gives false.
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339250) != 0);
                // The length comes from the data, not the code: zero gives an empty array, and a
                // negative result makes the allocation throw OverflowException before anything
                // else is built.
                var values = new double[PaneManagerContextEditor.SaveLine(1339254)];
                // ToggleDatabase receives the already-sized array, so how many values it can place
                // is bounded by the length read just above; key 1339258 sits four after the length
                // key.
                PaneManagerContextEditor.ToggleDatabase(values, 1339258);
                // The array is handed to the form only after ToggleDatabase has filled it, so
                // within this getter the form is never given a half-filled array.
                form.DisposeMethod = values;
                // Only now is the ResourceCollection built, pairing the name from
                // NavigateXmlFile(87064) with the prepared form, and the RegistryEditor
                // constructor takes it as its only argument.
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87064), QuoteComponent = form });
            }
        }

        /// <summary>
        /// SaveControl repeats the bulk-fill steps with keys 1339291, 1339295 and 1339299, starting
        /// 41 after RemoveDrive's first key, and takes its name from key 87093.
        /// </summary>
        public static RegistryEditor SaveControl
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339291) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339295)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339299);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87093), QuoteComponent = form });
            }
        }

        /// <summary>
        /// SplitReference uses flag key 1339332, length key 1339336, ToggleDatabase key 1339340 and
        /// name key 87122; a negative value at 1339336 throws here just as it does in RemoveDrive.
        /// </summary>
        public static RegistryEditor SplitReference
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339332) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339336)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339340);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87122), QuoteComponent = form });
            }
        }

        /// <summary>
        /// CloneTreeNode uses keys 1339373, 1339377 and 1339381; its name key is the fourth in the
        /// 29-step series: 87064 + 3 × 29 = 87151.
        /// </summary>
        public static RegistryEditor CloneTreeNode
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339373) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339377)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339381);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87151), QuoteComponent = form });
            }
        }

        /// <summary>
        /// FreeBitmap uses keys 1339414, 1339418 and 1339422 with name key 87180, the last
        /// bulk-filled getter before the first hand-filled run.
        /// </summary>
        public static RegistryEditor FreeBitmap
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339414) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339418)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339422);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87180), QuoteComponent = form });
            }
        }

        /// <summary>
        /// PublishMemory is the first getter that fills its array by hand instead of through
        /// ToggleDatabase. Its keys are 1339455 for the flag and 1339459 for the length, then
        /// index/value pairs 1339463/1339467 and 1339475/1339479, with name key 87209.
        /// </summary>
        public static RegistryEditor PublishMemory
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339455) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339459)];
                // Both slot and value come from lookups: SaveLine(1339463) picks the index and
                // AttachDrive(1339467) supplies the double. An index below zero, or at or beyond
                // the length read from 1339459, throws IndexOutOfRangeException.
                values[PaneManagerContextEditor.SaveLine(1339463)] = PaneManagerContextEditor.AttachDrive(1339467);
                // The second pair is written after the first, so if both index keys yield the same
                // slot, the value from AttachDrive(1339479) wins. Slots that neither pair touches
                // stay at 0.0.
                values[PaneManagerContextEditor.SaveLine(1339475)] = PaneManagerContextEditor.AttachDrive(1339479);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87209), QuoteComponent = form });
            }
        }

        /// <summary>
        /// OrderControl is hand-filled, with keys starting at 1339487, which is 32 after
        /// PublishMemory's 1339455. Its pairs are 1339495/1339499 and 1339507/1339511, with name
        /// key 87238.
        /// </summary>
        public static RegistryEditor OrderControl
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339487) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339491)];
                // If key 1339491 yields a length of zero, either write here fails, because an
                // empty array has no valid index.
                values[PaneManagerContextEditor.SaveLine(1339495)] = PaneManagerContextEditor.AttachDrive(1339499);
                values[PaneManagerContextEditor.SaveLine(1339507)] = PaneManagerContextEditor.AttachDrive(1339511);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87238), QuoteComponent = form });
            }
        }

        /// <summary>
        /// EditDeployment is hand-filled from key 1339519 onward, with index/value pairs
        /// 1339527/1339531 and 1339539/1339543 and name key 87267.
        /// </summary>
        public static RegistryEditor EditDeployment
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339519) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339523)];
                values[PaneManagerContextEditor.SaveLine(1339527)] = PaneManagerContextEditor.AttachDrive(1339531);
                values[PaneManagerContextEditor.SaveLine(1339539)] = PaneManagerContextEditor.AttachDrive(1339543);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87267), QuoteComponent = form });
            }
        }

        /// <summary>
        /// CopyControl is hand-filled with keys from 1339551, pairs 1339559/1339563 and
        /// 1339571/1339575, and name key 87296.
        /// </summary>
        public static RegistryEditor CopyControl
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339551) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339555)];
                values[PaneManagerContextEditor.SaveLine(1339559)] = PaneManagerContextEditor.AttachDrive(1339563);
                values[PaneManagerContextEditor.SaveLine(1339571)] = PaneManagerContextEditor.AttachDrive(1339575);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87296), QuoteComponent = form });
            }
        }

        /// <summary>
        /// ReduceToolbox closes the first run of five hand-filled getters: keys from 1339583, pairs
        /// 1339591/1339595 and 1339603/1339607, name key 87325.
        /// </summary>
        public static RegistryEditor ReduceToolbox
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339583) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339587)];
                values[PaneManagerContextEditor.SaveLine(1339591)] = PaneManagerContextEditor.AttachDrive(1339595);
                values[PaneManagerContextEditor.SaveLine(1339603)] = PaneManagerContextEditor.AttachDrive(1339607);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87325), QuoteComponent = form });
            }
        }

        /// <summary>
        /// UpdateRegistry returns to the bulk-fill shape, with flag key 1339615, length key
        /// 1339619, ToggleDatabase key 1339623 and name key 87354.
        /// </summary>
        public static RegistryEditor UpdateRegistry
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339615) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339619)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339623);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87354), QuoteComponent = form });
            }
        }

        /// <summary>
        /// JoinPath is bulk-filled from keys 1339656, 1339660 and 1339664, with name key 87383.
        /// </summary>
        public static RegistryEditor JoinPath
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339656) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339660)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339664);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87383), QuoteComponent = form });
            }
        }

        /// <summary>
        /// TestResource starts a second run of four hand-filled getters: keys from 1339697, pairs
        /// 1339705/1339709 and 1339717/1339721, name key 87412.
        /// </summary>
        public static RegistryEditor TestResource
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339697) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339701)];
                // Whatever AttachDrive returns is stored straight into a double element, so it
                // must be a double or convert to one implicitly.
                values[PaneManagerContextEditor.SaveLine(1339705)] = PaneManagerContextEditor.AttachDrive(1339709);
                values[PaneManagerContextEditor.SaveLine(1339717)] = PaneManagerContextEditor.AttachDrive(1339721);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87412), QuoteComponent = form });
            }
        }

        /// <summary>
        /// EditOutline is hand-filled with keys from 1339729, pairs 1339737/1339741 and
        /// 1339749/1339753, and name key 87441.
        /// </summary>
        public static RegistryEditor EditOutline
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339729) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339733)];
                values[PaneManagerContextEditor.SaveLine(1339737)] = PaneManagerContextEditor.AttachDrive(1339741);
                values[PaneManagerContextEditor.SaveLine(1339749)] = PaneManagerContextEditor.AttachDrive(1339753);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87441), QuoteComponent = form });
            }
        }

        /// <summary>
        /// GenerateQueue is hand-filled with keys from 1339761, pairs 1339769/1339773 and
        /// 1339781/1339785, and name key 87470.
        /// </summary>
        public static RegistryEditor GenerateQueue
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339761) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339765)];
                values[PaneManagerContextEditor.SaveLine(1339769)] = PaneManagerContextEditor.AttachDrive(1339773);
                values[PaneManagerContextEditor.SaveLine(1339781)] = PaneManagerContextEditor.AttachDrive(1339785);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87470), QuoteComponent = form });
            }
        }

        /// <summary>
        /// RebuildAspect ends the second hand-filled run: keys from 1339793, pairs 1339801/1339805
        /// and 1339813/1339817, name key 87499.
        /// </summary>
        public static RegistryEditor RebuildAspect
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339793) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339797)];
                values[PaneManagerContextEditor.SaveLine(1339801)] = PaneManagerContextEditor.AttachDrive(1339805);
                values[PaneManagerContextEditor.SaveLine(1339813)] = PaneManagerContextEditor.AttachDrive(1339817);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87499), QuoteComponent = form });
            }
        }

        /// <summary>
        /// ViewCommand begins a run of ten bulk-filled getters, using keys 1339825, 1339829 and
        /// 1339833 with name key 87528.
        /// </summary>
        public static RegistryEditor ViewCommand
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339825) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339829)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339833);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87528), QuoteComponent = form });
            }
        }

        /// <summary>
        /// FindDatabase is bulk-filled from keys 1339866, 1339870 and 1339874, with name key 87557.
        /// </summary>
        public static RegistryEditor FindDatabase
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339866) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339870)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339874);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87557), QuoteComponent = form });
            }
        }

        /// <summary>
        /// RegisterMethod is bulk-filled from keys 1339907, 1339911 and 1339915, with name key
        /// 87586.
        /// </summary>
        public static RegistryEditor RegisterMethod
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339907) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339911)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339915);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87586), QuoteComponent = form });
            }
        }

        /// <summary>
        /// AddServer is bulk-filled from keys 1339948, 1339952 and 1339956, with name key 87615.
        /// </summary>
        public static RegistryEditor AddServer
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339948) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339952)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339956);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87615), QuoteComponent = form });
            }
        }

        /// <summary>
        /// FindConfig is bulk-filled from keys 1339989, 1339993 and 1339997, with name key 87644.
        /// </summary>
        public static RegistryEditor FindConfig
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1339989) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1339993)];
                PaneManagerContextEditor.ToggleDatabase(values, 1339997);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87644), QuoteComponent = form });
            }
        }

        /// <summary>
        /// AddDialog is bulk-filled from keys 1340030, 1340034 and 1340038, with name key 87673.
        /// </summary>
        public static RegistryEditor AddDialog
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340030) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340034)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340038);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87673), QuoteComponent = form });
            }
        }

        /// <summary>
        /// DeleteDeployment is bulk-filled from keys 1340071, 1340075 and 1340079, with name key
        /// 87702.
        /// </summary>
        public static RegistryEditor DeleteDeployment
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340071) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340075)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340079);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87702), QuoteComponent = form });
            }
        }

        /// <summary>
        /// PrintVector is bulk-filled from keys 1340112, 1340116 and 1340120, with name key 87731.
        /// </summary>
        public static RegistryEditor PrintVector
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340112) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340116)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340120);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87731), QuoteComponent = form });
            }
        }

        /// <summary>
        /// RemoveAspect is bulk-filled from keys 1340153, 1340157 and 1340161, with name key 87760.
        /// </summary>
        public static RegistryEditor RemoveAspect
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340153) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340157)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340161);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87760), QuoteComponent = form });
            }
        }

        /// <summary>
        /// CloneWindow ends the run of ten, with keys 1340194, 1340198 and 1340202 and name key
        /// 87789.
        /// </summary>
        public static RegistryEditor CloneWindow
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340194) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340198)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340202);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87789), QuoteComponent = form });
            }
        }

        /// <summary>
        /// QuoteProject is a lone hand-filled getter between bulk-filled ones: keys from 1340235,
        /// pairs 1340243/1340247 and 1340255/1340259, name key 87818.
        /// </summary>
        public static RegistryEditor QuoteProject
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340235) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340239)];
                values[PaneManagerContextEditor.SaveLine(1340243)] = PaneManagerContextEditor.AttachDrive(1340247);
                values[PaneManagerContextEditor.SaveLine(1340255)] = PaneManagerContextEditor.AttachDrive(1340259);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87818), QuoteComponent = form });
            }
        }

        /// <summary>
        /// EnableStore is bulk-filled from keys 1340267, 1340271 and 1340275, with name key 87847.
        /// It starts 32 after QuoteProject's first key, the same spacing that follows every
        /// hand-filled getter here.
        /// </summary>
        public static RegistryEditor EnableStore
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340267) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340271)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340275);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87847), QuoteComponent = form });
            }
        }

        /// <summary>
        /// TestTreeNode is bulk-filled from keys 1340308, 1340312 and 1340316, 41 after
        /// EnableStore's first key, with name key 87876.
        /// </summary>
        public static RegistryEditor TestTreeNode
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340308) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340312)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340316);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87876), QuoteComponent = form });
            }
        }

        /// <summary>
        /// LoadLine is bulk-filled from keys 1340349, 1340353 and 1340357, with name key 87905.
        /// </summary>
        public static RegistryEditor LoadLine
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340349) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340353)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340357);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87905), QuoteComponent = form });
            }
        }

        /// <summary>
        /// RemovePlugin is bulk-filled from keys 1340390, 1340394 and 1340398, with name key 87934.
        /// </summary>
        public static RegistryEditor RemovePlugin
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340390) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340394)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340398);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87934), QuoteComponent = form });
            }
        }

        /// <summary>
        /// DisposeXmlFile is bulk-filled from keys 1340431, 1340435 and 1340439, with name key
        /// 87963.
        /// </summary>
        public static RegistryEditor DisposeXmlFile
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340431) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340435)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340439);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87963), QuoteComponent = form });
            }
        }

        /// <summary>
        /// AddFunction is bulk-filled from keys 1340472, 1340476 and 1340480, with name key 87992.
        /// </summary>
        public static RegistryEditor AddFunction
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340472) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340476)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340480);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(87992), QuoteComponent = form });
            }
        }

        /// <summary>
        /// AddActivity is hand-filled with keys from 1340513, pairs 1340521/1340525 and
        /// 1340533/1340537, and name key 88021.
        /// </summary>
        public static RegistryEditor AddActivity
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340513) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340517)];
                values[PaneManagerContextEditor.SaveLine(1340521)] = PaneManagerContextEditor.AttachDrive(1340525);
                values[PaneManagerContextEditor.SaveLine(1340533)] = PaneManagerContextEditor.AttachDrive(1340537);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88021), QuoteComponent = form });
            }
        }

        /// <summary>
        /// FreeWindow is hand-filled with keys from 1340545, pairs 1340553/1340557 and
        /// 1340565/1340569, and name key 88050.
        /// </summary>
        public static RegistryEditor FreeWindow
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340545) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340549)];
                values[PaneManagerContextEditor.SaveLine(1340553)] = PaneManagerContextEditor.AttachDrive(1340557);
                values[PaneManagerContextEditor.SaveLine(1340565)] = PaneManagerContextEditor.AttachDrive(1340569);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88050), QuoteComponent = form });
            }
        }

        /// <summary>
        /// ConnectServer starts a long bulk-filled run, using keys 1340577, 1340581 and 1340585
        /// with name key 88079.
        /// </summary>
        public static RegistryEditor ConnectServer
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340577) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340581)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340585);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88079), QuoteComponent = form });
            }
        }

        /// <summary>
        /// RebuildNode is bulk-filled from keys 1340618, 1340622 and 1340626, with name key 88108.
        /// </summary>
        public static RegistryEditor RebuildNode
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340618) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340622)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340626);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88108), QuoteComponent = form });
            }
        }

        /// <summary>
        /// DisconnectCondition is bulk-filled from keys 1340659, 1340663 and 1340667, with name key
        /// 88137.
        /// </summary>
        public static RegistryEditor DisconnectCondition
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340659) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340663)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340667);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88137), QuoteComponent = form });
            }
        }

        /// <summary>
        /// DisposeDockingPane is bulk-filled from keys 1340700, 1340704 and 1340708, with name key
        /// 88166.
        /// </summary>
        public static RegistryEditor DisposeDockingPane
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340700) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340704)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340708);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88166), QuoteComponent = form });
            }
        }

        /// <summary>
        /// ReduceActivator is bulk-filled from keys 1340741, 1340745 and 1340749, with name key
        /// 88195.
        /// </summary>
        public static RegistryEditor ReduceActivator
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340741) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340745)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340749);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88195), QuoteComponent = form });
            }
        }

        /// <summary>
        /// DisconnectReference is bulk-filled from keys 1340782, 1340786 and 1340790, with name key
        /// 88224.
        /// </summary>
        public static RegistryEditor DisconnectReference
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340782) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340786)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340790);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88224), QuoteComponent = form });
            }
        }

        /// <summary>
        /// ConnectDialog is bulk-filled from keys 1340823, 1340827 and 1340831, with name key
        /// 88253.
        /// </summary>
        public static RegistryEditor ConnectDialog
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340823) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340827)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340831);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88253), QuoteComponent = form });
            }
        }

        /// <summary>
        /// JoinOptions is bulk-filled from keys 1340864, 1340868 and 1340872, with name key 88282.
        /// </summary>
        public static RegistryEditor JoinOptions
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340864) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340868)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340872);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88282), QuoteComponent = form });
            }
        }

        /// <summary>
        /// EditResource is bulk-filled from keys 1340905, 1340909 and 1340913, with name key 88311.
        /// </summary>
        public static RegistryEditor EditResource
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340905) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340909)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340913);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88311), QuoteComponent = form });
            }
        }

        /// <summary>
        /// SelectServer is bulk-filled from keys 1340946, 1340950 and 1340954, with name key 88340.
        /// </summary>
        public static RegistryEditor SelectServer
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340946) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340950)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340954);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88340), QuoteComponent = form });
            }
        }

        /// <summary>
        /// GenerateAction is bulk-filled from keys 1340987, 1340991 and 1340995, with name key
        /// 88369.
        /// </summary>
        public static RegistryEditor GenerateAction
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1340987) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1340991)];
                PaneManagerContextEditor.ToggleDatabase(values, 1340995);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88369), QuoteComponent = form });
            }
        }

        /// <summary>
        /// QuoteTeltanex is bulk-filled from keys 1341028, 1341032 and 1341036, with name key
        /// 88398.
        /// </summary>
        public static RegistryEditor QuoteTeltanex
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1341028) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1341032)];
                PaneManagerContextEditor.ToggleDatabase(values, 1341036);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88398), QuoteComponent = form });
            }
        }

        /// <summary>
        /// BatchBuildClient is the last hand-filled getter: keys from 1341069, pairs
        /// 1341077/1341081 and 1341089/1341093, name key 88427.
        /// </summary>
        public static RegistryEditor BatchBuildClient
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1341069) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1341073)];
                values[PaneManagerContextEditor.SaveLine(1341077)] = PaneManagerContextEditor.AttachDrive(1341081);
                values[PaneManagerContextEditor.SaveLine(1341089)] = PaneManagerContextEditor.AttachDrive(1341093);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88427), QuoteComponent = form });
            }
        }

        /// <summary>
        /// DetachCommand is bulk-filled from keys 1341101, 1341105 and 1341109, with name key
        /// 88456, 32 after BatchBuildClient's first key.
        /// </summary>
        public static RegistryEditor DetachCommand
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1341101) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1341105)];
                PaneManagerContextEditor.ToggleDatabase(values, 1341109);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88456), QuoteComponent = form });
            }
        }

        /// <summary>
        /// IncreaseCondition is bulk-filled from keys 1341142, 1341146 and 1341150, with name key
        /// 88485.
        /// </summary>
        public static RegistryEditor IncreaseCondition
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1341142) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1341146)];
                PaneManagerContextEditor.ToggleDatabase(values, 1341150);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88485), QuoteComponent = form });
            }
        }

        /// <summary>
        /// QuotePath is the final property, bulk-filled from keys 1341183, 1341187 and 1341191 with
        /// name key 88514. Since (88514 − 87064) / 29 = 50, it is the 51st entry in the name-key
        /// series.
        /// </summary>
        public static RegistryEditor QuotePath
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1341183) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1341187)];
                PaneManagerContextEditor.ToggleDatabase(values, 1341191);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection { AddAspect = IconConverterContextEditor.NavigateXmlFile(88514), QuoteComponent = form });
            }
        }
    }
}
