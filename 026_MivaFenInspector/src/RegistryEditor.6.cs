/*
 * Exposes a set of static factory properties that each build a fresh RegistryEditor on every read,
 * using values looked up by integer keys through PaneManagerContextEditor and
 * IconConverterContextEditor. Every getter takes the same path: it creates a FormCollection with a
 * flag from SaveLine, sizes a double array from SaveLine, fills that array, stores it in the
 * form's DisposeMethod, and wraps the form and an AddAspect value from NavigateXmlFile in a
 * ResourceCollection passed to the constructor. Twenty-six properties fill the array by passing it
 * to ToggleDatabase, and twenty-two write two slots directly from AttachDrive. Nothing is cached
 * or shared between properties, so they can be read in any order and each read returns a distinct
 * object.
 */
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Builds a new instance on every access, so two reads of ProcessForm are never the same
        /// reference. Its keys are 1311629 for the flag, 1311633 for the array length and 1311637
        /// for ToggleDatabase, each four above the last, and 66125 for NavigateXmlFile.
        /// </summary>
        public static RegistryEditor ProcessForm
        {
            get
            {
                // Any nonzero result from SaveLine turns into true and only zero gives false, so
                // 1, -1 and 7 all produce the same form.
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311629) != 0);
                // The length comes from SaveLine at run time. A negative result makes the array
                // creation throw OverflowException, and zero gives an empty array. Every element
                // starts at 0.0.
                var values = new double[PaneManagerContextEditor.SaveLine(1311633)];
                // The array is passed by reference, so whatever ToggleDatabase writes into it with
                // key 1311637 is exactly what DisposeMethod sees on the next line. Elements it
                // leaves alone stay 0.0.
                PaneManagerContextEditor.ToggleDatabase(values, 1311637);
                // The array is attached only after it has been populated. Property initializers
                // run in order before the constructor, so the form is fully set up when it is
                // placed in the ResourceCollection below.
                form.DisposeMethod = values;
                // AddAspect and QuoteComponent are set by object initializer before the
                // ResourceCollection reaches the RegistryEditor constructor, so the constructor
                // never sees them unset.
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66125),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Same construction as ProcessForm using keys 1311670, 1311674 and 1311678 for flag,
        /// length and ToggleDatabase, and 66154 for AddAspect, which is 29 above ProcessForm's
        /// 66125. Each read allocates a new form, array, collection and editor.
        /// </summary>
        public static RegistryEditor RebuildToolbox
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311670) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311674)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311678);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66154),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Unlike the ToggleDatabase properties, this one writes two slots directly: the slot
        /// indexed by SaveLine(1311719) gets AttachDrive(1311723), and the slot indexed by
        /// SaveLine(1311731) gets AttachDrive(1311735). Any other slots keep their default 0.0.
        /// </summary>
        public static RegistryEditor NavigateGroup
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311711) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311715)];
                // The index is computed at run time and must be below the length read one line up.
                // For example, a length of 1 with an index of 1 throws IndexOutOfRangeException
                // before the editor is built.
                values[PaneManagerContextEditor.SaveLine(1311719)] = PaneManagerContextEditor.AttachDrive(1311723);
                // This assignment runs after the first one. If both SaveLine calls return the same
                // index, this value overwrites the previous one and only one slot ends up nonzero.
                values[PaneManagerContextEditor.SaveLine(1311731)] = PaneManagerContextEditor.AttachDrive(1311735);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66183),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Same two-slot pattern as NavigateGroup. The flag comes from 1311743 and the length from
        /// 1311747, the index keys 1311751 and 1311763 are paired with value keys 1311755 and
        /// 1311767, and AddAspect comes from 66210.
        /// </summary>
        public static RegistryEditor ReduceBitmap
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311743) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311747)];
                values[PaneManagerContextEditor.SaveLine(1311751)] = PaneManagerContextEditor.AttachDrive(1311755);
                values[PaneManagerContextEditor.SaveLine(1311763)] = PaneManagerContextEditor.AttachDrive(1311767);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66210),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant whose keys sit 32 above ReduceBitmap's: 1311775 for the flag, 1311779
        /// for the length, 1311783 and 1311795 for the indexes, and 1311787 and 1311799 for the
        /// AttachDrive values. AddAspect uses 66237.
        /// </summary>
        public static RegistryEditor ReplaceConfig
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311775) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311779)];
                values[PaneManagerContextEditor.SaveLine(1311783)] = PaneManagerContextEditor.AttachDrive(1311787);
                values[PaneManagerContextEditor.SaveLine(1311795)] = PaneManagerContextEditor.AttachDrive(1311799);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66237),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Fills its array through ToggleDatabase with key 1311815, after taking the flag from
        /// 1311807 and the length from 1311811. NavigateXmlFile(66264) supplies AddAspect. A fresh
        /// editor is produced per read.
        /// </summary>
        public static RegistryEditor BatchBuildEmulator
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311807) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311811)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311815);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66264),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Follows the ToggleDatabase path with keys 1311848, 1311852 and 1311856, again four
        /// apart. AddAspect comes from 66291. Nothing here is stored statically, so changing a key
        /// affects only later reads.
        /// </summary>
        public static RegistryEditor ListEmulator
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311848) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311852)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311856);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66291),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with flag key 1311889, length key 1311893 and fill key 1311897,
        /// and AddAspect from 66318. If the length is zero, ToggleDatabase still receives an empty,
        /// non-null array.
        /// </summary>
        public static RegistryEditor DetachBookmark
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311889) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311893)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311897);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66318),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Same steps as the other ToggleDatabase properties: flag from 1311930, length from
        /// 1311934, fill with 1311938, and AddAspect from NavigateXmlFile(66345).
        /// </summary>
        public static RegistryEditor QuotePackage
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311930) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311934)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311938);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66345),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. It writes AttachDrive(1311983) at SaveLine(1311979) and
        /// AttachDrive(1311995) at SaveLine(1311991), inside an array whose length comes from
        /// SaveLine(1311975). The flag uses 1311971 and AddAspect uses 66372.
        /// </summary>
        public static RegistryEditor FreePlugin
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1311971) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311975)];
                // Indexing out of range here throws before DisposeMethod is assigned, so no partly
                // built editor is returned.
                values[PaneManagerContextEditor.SaveLine(1311979)] = PaneManagerContextEditor.AttachDrive(1311983);
                values[PaneManagerContextEditor.SaveLine(1311991)] = PaneManagerContextEditor.AttachDrive(1311995);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66372),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant with flag key 1312003 and length key 1312007. Indexes come from 1312011
        /// and 1312023 and values from 1312015 and 1312027, and AddAspect is read from 66401.
        /// </summary>
        public static RegistryEditor DeleteDialog
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312003) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312007)];
                values[PaneManagerContextEditor.SaveLine(1312011)] = PaneManagerContextEditor.AttachDrive(1312015);
                values[PaneManagerContextEditor.SaveLine(1312023)] = PaneManagerContextEditor.AttachDrive(1312027);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66401),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The keys continue the step of 32 from DeleteDialog: flag 1312035,
        /// length 1312039, indexes 1312043 and 1312055, and values 1312047 and 1312059. AddAspect
        /// uses 66430.
        /// </summary>
        public static RegistryEditor ExitAspect
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312035) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312039)];
                values[PaneManagerContextEditor.SaveLine(1312043)] = PaneManagerContextEditor.AttachDrive(1312047);
                values[PaneManagerContextEditor.SaveLine(1312055)] = PaneManagerContextEditor.AttachDrive(1312059);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66430),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312067, the length from 1312071 and the
        /// fill key is 1312075. NavigateXmlFile(66459) provides AddAspect.
        /// </summary>
        public static RegistryEditor ResolveStore
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312067) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312071)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312075);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66459),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with keys 1312108, 1312112 and 1312116, and AddAspect from 66488.
        /// The returned editor holds the only reference created here to its form and array.
        /// </summary>
        public static RegistryEditor OpenTemplate
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312108) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312112)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312116);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66488),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312149, the length from 1312153, the fill
        /// key is 1312157 and AddAspect comes from 66517.
        /// </summary>
        public static RegistryEditor JoinVector
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312149) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312153)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312157);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66517),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with keys 1312190, 1312194 and 1312198, and AddAspect from 66546.
        /// Each access repeats all four lookups rather than reusing earlier results.
        /// </summary>
        public static RegistryEditor UpdateCondition
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312190) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312194)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312198);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66546),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1312231 and the length from 1312235, the indexes
        /// come from 1312239 and 1312251, and AttachDrive values are read with 1312243 and 1312255.
        /// AddAspect uses 66575.
        /// </summary>
        public static RegistryEditor CheckDomain
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312231) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312235)];
                values[PaneManagerContextEditor.SaveLine(1312239)] = PaneManagerContextEditor.AttachDrive(1312243);
                values[PaneManagerContextEditor.SaveLine(1312251)] = PaneManagerContextEditor.AttachDrive(1312255);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66575),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant with flag 1312263, length 1312267, index keys 1312271 and 1312283,
        /// value keys 1312275 and 1312287, and AddAspect 66604.
        /// </summary>
        public static RegistryEditor TogglePackage
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312263) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312267)];
                values[PaneManagerContextEditor.SaveLine(1312271)] = PaneManagerContextEditor.AttachDrive(1312275);
                values[PaneManagerContextEditor.SaveLine(1312283)] = PaneManagerContextEditor.AttachDrive(1312287);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66604),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1312295 and the length from 1312299, the slots at
        /// SaveLine(1312303) and SaveLine(1312315) get AttachDrive(1312307) and
        /// AttachDrive(1312319), and AddAspect comes from 66633.
        /// </summary>
        public static RegistryEditor ReplaceConnection
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312295) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312299)];
                values[PaneManagerContextEditor.SaveLine(1312303)] = PaneManagerContextEditor.AttachDrive(1312307);
                values[PaneManagerContextEditor.SaveLine(1312315)] = PaneManagerContextEditor.AttachDrive(1312319);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66633),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant with keys 1312327 for the flag and 1312331 for the length, 1312335 and
        /// 1312347 for the indexes, and 1312339 and 1312351 for the values. AddAspect comes from
        /// 66662.
        /// </summary>
        public static RegistryEditor DisconnectDevice
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312327) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312331)];
                values[PaneManagerContextEditor.SaveLine(1312335)] = PaneManagerContextEditor.AttachDrive(1312339);
                values[PaneManagerContextEditor.SaveLine(1312347)] = PaneManagerContextEditor.AttachDrive(1312351);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66662),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312359, the length from 1312363 and the
        /// fill key is 1312367. AddAspect is read with 66691.
        /// </summary>
        public static RegistryEditor RemoveAction
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312359) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312363)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312367);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66691),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with keys 1312400, 1312404 and 1312408, and AddAspect from 66720.
        /// The flag passed to FormCollection is true exactly when SaveLine(1312400) is nonzero.
        /// </summary>
        public static RegistryEditor SelectAssembly
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312400) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312404)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312408);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66720),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312441, the length from 1312445, the fill
        /// key is 1312449 and AddAspect comes from 66749.
        /// </summary>
        public static RegistryEditor OrderProcess
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312441) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312445)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312449);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66749),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1312482 and the length from 1312486, the indexes
        /// from 1312490 and 1312502, and the values from 1312494 and 1312506. AddAspect uses 66778.
        /// </summary>
        public static RegistryEditor OrderConnection
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312482) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312486)];
                values[PaneManagerContextEditor.SaveLine(1312490)] = PaneManagerContextEditor.AttachDrive(1312494);
                values[PaneManagerContextEditor.SaveLine(1312502)] = PaneManagerContextEditor.AttachDrive(1312506);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66778),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant with flag 1312514, length 1312518, indexes 1312522 and 1312534, values
        /// 1312526 and 1312538, and AddAspect 66807.
        /// </summary>
        public static RegistryEditor RegisterAssembly
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312514) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312518)];
                values[PaneManagerContextEditor.SaveLine(1312522)] = PaneManagerContextEditor.AttachDrive(1312526);
                values[PaneManagerContextEditor.SaveLine(1312534)] = PaneManagerContextEditor.AttachDrive(1312538);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66807),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The keys are 1312546 for the flag, 1312550 for the length, 1312554 and
        /// 1312566 for the indexes, and 1312558 and 1312570 for the values. AddAspect is read with
        /// 66836.
        /// </summary>
        public static RegistryEditor Enable
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312546) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312550)];
                values[PaneManagerContextEditor.SaveLine(1312554)] = PaneManagerContextEditor.AttachDrive(1312558);
                values[PaneManagerContextEditor.SaveLine(1312566)] = PaneManagerContextEditor.AttachDrive(1312570);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66836),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312578, the length from 1312582 and the
        /// fill key is 1312586. NavigateXmlFile(66865) gives AddAspect.
        /// </summary>
        public static RegistryEditor IncreaseMenu
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312578) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312582)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312586);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66865),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with keys 1312619, 1312623 and 1312627, and AddAspect from 66894.
        /// </summary>
        public static RegistryEditor CheckProject
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312619) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312623)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312627);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66894),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312660, the length from 1312664, the fill
        /// key is 1312668 and AddAspect comes from 66923. Callers get a new editor on each read.
        /// </summary>
        public static RegistryEditor ExitClient
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312660) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312664)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312668);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66923),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1312701 and the length from 1312705, the slots at
        /// SaveLine(1312709) and SaveLine(1312721) get AttachDrive(1312713) and
        /// AttachDrive(1312725), and AddAspect comes from 66952.
        /// </summary>
        public static RegistryEditor FormatQueue
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312701) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312705)];
                values[PaneManagerContextEditor.SaveLine(1312709)] = PaneManagerContextEditor.AttachDrive(1312713);
                values[PaneManagerContextEditor.SaveLine(1312721)] = PaneManagerContextEditor.AttachDrive(1312725);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66952),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant with flag 1312733, length 1312737, indexes 1312741 and 1312753, values
        /// 1312745 and 1312757, and AddAspect 66981.
        /// </summary>
        public static RegistryEditor QuoteActivity
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312733) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312737)];
                values[PaneManagerContextEditor.SaveLine(1312741)] = PaneManagerContextEditor.AttachDrive(1312745);
                values[PaneManagerContextEditor.SaveLine(1312753)] = PaneManagerContextEditor.AttachDrive(1312757);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(66981),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1312765, the length from 1312769, the index keys
        /// are 1312773 and 1312785, and the value keys are 1312777 and 1312789. AddAspect uses
        /// 67010.
        /// </summary>
        public static RegistryEditor RebuildStore
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312765) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312769)];
                values[PaneManagerContextEditor.SaveLine(1312773)] = PaneManagerContextEditor.AttachDrive(1312777);
                values[PaneManagerContextEditor.SaveLine(1312785)] = PaneManagerContextEditor.AttachDrive(1312789);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67010),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with flag 1312797, length 1312801, fill key 1312805 and AddAspect
        /// 67039.
        /// </summary>
        public static RegistryEditor UncheckWindow
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312797) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312801)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312805);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67039),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312838, the length from 1312842, the fill
        /// key is 1312846 and AddAspect comes from 67068.
        /// </summary>
        public static RegistryEditor FindNode
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312838) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312842)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312846);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67068),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with keys 1312879, 1312883 and 1312887, and AddAspect from 67097.
        /// </summary>
        public static RegistryEditor ListStub
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312879) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312883)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312887);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67097),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1312920 and the length from 1312924, the
        /// array is filled with 1312928, and AddAspect is read with 67126.
        /// </summary>
        public static RegistryEditor SaveTemplate
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312920) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312924)];
                PaneManagerContextEditor.ToggleDatabase(values, 1312928);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67126),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1312961 and the length from 1312965, the indexes
        /// from 1312969 and 1312981, and the values from 1312973 and 1312985. AddAspect uses 67155.
        /// </summary>
        public static RegistryEditor TestAssembly
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312961) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312965)];
                values[PaneManagerContextEditor.SaveLine(1312969)] = PaneManagerContextEditor.AttachDrive(1312973);
                values[PaneManagerContextEditor.SaveLine(1312981)] = PaneManagerContextEditor.AttachDrive(1312985);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67155),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant with flag 1312993, length 1312997, indexes 1313001 and 1313013, values
        /// 1313005 and 1313017, and AddAspect 67182.
        /// </summary>
        public static RegistryEditor NavigateQueue
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1312993) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1312997)];
                values[PaneManagerContextEditor.SaveLine(1313001)] = PaneManagerContextEditor.AttachDrive(1313005);
                values[PaneManagerContextEditor.SaveLine(1313013)] = PaneManagerContextEditor.AttachDrive(1313017);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67182),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1313025 and the length from 1313029, the slots at
        /// SaveLine(1313033) and SaveLine(1313045) get AttachDrive(1313037) and
        /// AttachDrive(1313049), and AddAspect comes from 67209.
        /// </summary>
        public static RegistryEditor SelectBookmark
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313025) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313029)];
                values[PaneManagerContextEditor.SaveLine(1313033)] = PaneManagerContextEditor.AttachDrive(1313037);
                values[PaneManagerContextEditor.SaveLine(1313045)] = PaneManagerContextEditor.AttachDrive(1313049);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67209),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with flag 1313057, length 1313061, fill key 1313065 and AddAspect
        /// 67236.
        /// </summary>
        public static RegistryEditor TestTemplate
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313057) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313061)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313065);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67236),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1313098, the length from 1313102, the fill
        /// key is 1313106 and AddAspect comes from 67263.
        /// </summary>
        public static RegistryEditor EnableDrive
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313098) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313102)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313106);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67263),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with keys 1313139, 1313143 and 1313147, and AddAspect from 67290.
        /// </summary>
        public static RegistryEditor EnableServer
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313139) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313143)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313147);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67290),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1313180 and the length from 1313184, the index
        /// keys are 1313188 and 1313200, and the value keys are 1313192 and 1313204. AddAspect uses
        /// 67317.
        /// </summary>
        public static RegistryEditor FormatCondition
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313180) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313184)];
                values[PaneManagerContextEditor.SaveLine(1313188)] = PaneManagerContextEditor.AttachDrive(1313192);
                values[PaneManagerContextEditor.SaveLine(1313200)] = PaneManagerContextEditor.AttachDrive(1313204);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67317),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant with flag 1313212, length 1313216, indexes 1313220 and 1313232, values
        /// 1313224 and 1313236, and AddAspect 67344.
        /// </summary>
        public static RegistryEditor DisposeOutline
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313212) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313216)];
                values[PaneManagerContextEditor.SaveLine(1313220)] = PaneManagerContextEditor.AttachDrive(1313224);
                values[PaneManagerContextEditor.SaveLine(1313232)] = PaneManagerContextEditor.AttachDrive(1313236);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67344),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// Two-slot variant. The flag comes from 1313244 and the length from 1313248, the indexes
        /// from 1313252 and 1313264, and the values from 1313256 and 1313268. AddAspect is read
        /// with 67371.
        /// </summary>
        public static RegistryEditor AddWindow
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313244) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313248)];
                values[PaneManagerContextEditor.SaveLine(1313252)] = PaneManagerContextEditor.AttachDrive(1313256);
                values[PaneManagerContextEditor.SaveLine(1313264)] = PaneManagerContextEditor.AttachDrive(1313268);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67371),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with flag 1313276, length 1313280, fill key 1313284 and AddAspect
        /// 67398.
        /// </summary>
        public static RegistryEditor ConnectDockingPane
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313276) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313280)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313284);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67398),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant. The flag comes from 1313317, the length from 1313321, the fill
        /// key is 1313325 and AddAspect comes from 67425.
        /// </summary>
        public static RegistryEditor EnableAddin
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313317) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313321)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313325);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67425),
                    QuoteComponent = form
                });
            }
        }

        /// <summary>
        /// ToggleDatabase variant with keys 1313358, 1313362 and 1313366, and AddAspect from 67452.
        /// Like every property here, it builds a new editor per read and shares no state with the
        /// others.
        /// </summary>
        public static RegistryEditor ResolveView
        {
            get
            {
                var form = new FormCollection(PaneManagerContextEditor.SaveLine(1313358) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1313362)];
                PaneManagerContextEditor.ToggleDatabase(values, 1313366);
                form.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection
                {
                    AddAspect = IconConverterContextEditor.NavigateXmlFile(67452),
                    QuoteComponent = form
                });
            }
        }
    }
}
