/*
 * Holds the per-face data that ActivatorSite turns into font dictionaries, plus a separate mutable
 * record of font-wide measurements and names. The SelectionManager tables are static shared
 * arrays. The name table has one entry per face (32 in all), while every other table has one row
 * per group of four faces (8 rows), reached as face / 4. AssistantEventArgs stores settable values
 * with preset defaults, and its OrderFile property derives a flag word from five of them.
 */
namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// The fields are static and not readonly, so every ActivatorSite reads the same arrays and a
    /// change to any element alters every font built afterwards. Rows must stay aligned across the
    /// tables, because one index reaches them all.
    /// </summary>
    internal class SelectionManager
    {
        #region internal static string[] sessionCount

        /// <summary>
        /// Indexed by the full face value and used as FontName and both BaseFont entries. The 32
        /// entries form eight groups of four, and face n falls in group n / 4, matching row n / 4
        /// of the other tables.
        /// </summary>
        internal static string[] sessionCount = new[]
        {
            PaneToken.SplitClient(66628),
            PaneToken.SplitClient(66661),
            PaneToken.SplitClient(66704),
            PaneToken.SplitClient(66751),

            PaneToken.SplitClient(66806),
            PaneToken.SplitClient(66833),
            PaneToken.SplitClient(66870),
            PaneToken.SplitClient(66911),

            PaneToken.SplitClient(66960),
            PaneToken.SplitClient(66999),
            PaneToken.SplitClient(67048),
            PaneToken.SplitClient(67101),

            PaneToken.SplitClient(67162),
            PaneToken.SplitClient(67195),
            PaneToken.SplitClient(67238),
            PaneToken.SplitClient(67285),

            PaneToken.SplitClient(67340),
            PaneToken.SplitClient(67379),
            PaneToken.SplitClient(67428),
            PaneToken.SplitClient(67481),

            PaneToken.SplitClient(67542),
            PaneToken.SplitClient(67567),
            PaneToken.SplitClient(67602),
            PaneToken.SplitClient(67641),

            PaneToken.SplitClient(67688),
            PaneToken.SplitClient(67713),
            PaneToken.SplitClient(67748),
            PaneToken.SplitClient(67787),

            PaneToken.SplitClient(67834),
            PaneToken.SplitClient(67861),
            PaneToken.SplitClient(67898),
            PaneToken.SplitClient(67939)

        };

        #endregion

        #region internal static string[][] activePath

        /// <summary>
        /// Each row holds four strings, used in order as the CIDSystemInfo Registry, Ordering and
        /// Supplement (wrapped in AssemblyProvider), and as the Panose entry of the descriptor's
        /// Style dictionary. Column 0 uses the same lookup in all eight rows.
        /// </summary>
        internal static string[][] activePath = new[]
        {
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(67999), PaneToken.SplitClient(15753), PaneToken.SplitClient(68012)},
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(67999), PaneToken.SplitClient(15753), PaneToken.SplitClient(68037)},
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(67999), PaneToken.SplitClient(68062), PaneToken.SplitClient(68012)},
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(68065), PaneToken.SplitClient(12249), PaneToken.SplitClient(68012)},
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(68065), PaneToken.SplitClient(12249), PaneToken.SplitClient(68037)},
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(68078), PaneToken.SplitClient(30229), PaneToken.SplitClient(68012)},
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(68078), PaneToken.SplitClient(30229), PaneToken.SplitClient(68037)},
            new[] {PaneToken.SplitClient(67988), PaneToken.SplitClient(68087), PaneToken.SplitClient(15753), PaneToken.SplitClient(68037)}
        };

        #endregion

        #region internal static string[] filterInitialized

        /// <summary>
        /// Written as the Type0 font's Encoding, one entry per row. Rows 0–1, 3–4 and 5–6 share
        /// entries.
        /// </summary>
        internal static string[] filterInitialized = new[]
        {
            PaneToken.SplitClient(68094),
            PaneToken.SplitClient(68094),

            PaneToken.SplitClient(68123),
            PaneToken.SplitClient(68154),
            PaneToken.SplitClient(68154),

            PaneToken.SplitClient(68181),
            PaneToken.SplitClient(68181),
            PaneToken.SplitClient(68210)
        };

        #endregion

        #region internal static string[] parentQuery

        /// <summary>
        /// Text for the descendant font's W entry, wrapped in AssemblyProvider. Rows 0–2 share one
        /// entry, rows 3–4 another and rows 5–6 another.
        /// </summary>
        internal static string[] parentQuery = new[]
                                          {
                                              PaneToken.SplitClient(68237),
                                              PaneToken.SplitClient(68237),
                                              PaneToken.SplitClient(68237),

                                              PaneToken.SplitClient(68286),
                                              PaneToken.SplitClient(68286),

                                              PaneToken.SplitClient(68339),
                                              PaneToken.SplitClient(68339),
                                              PaneToken.SplitClient(68396)
                                          };

        #endregion

        #region internal static int[] optionsCollection

        /// <summary>
        /// Written as the descriptor's Flags entry, one integer per row. Face 9, for example, uses
        /// row 2 and gets 34.
        /// </summary>
        internal static int[] optionsCollection = new[] { 4, 6, 34, 4, 6, 4, 6, 6 };

        #endregion

        #region internal static string[] parentFilter

        /// <summary>
        /// Bounding-box text per row, stored as FontBBox. LoadFontMetrics accepts it only when it
        /// splits into exactly four numbers; otherwise it falls back to a 0 0 1000 1000 box.
        /// </summary>
        internal static string[] parentFilter = new[]
                                    {
                                        PaneToken.SplitClient(68497),
                                        PaneToken.SplitClient(68536),
                                        PaneToken.SplitClient(68577),
                                        PaneToken.SplitClient(68620),
                                        PaneToken.SplitClient(68657),
                                        PaneToken.SplitClient(68692),
                                        PaneToken.SplitClient(68731),
                                        PaneToken.SplitClient(68772)
                                    };

        #endregion

        #region internal static double[][] logToken

        /// <summary>
        /// Eleven values per row in the column order that CreateFontDictionary writes: ItalicAngle,
        /// Ascent, Descent, Leading, CapHeight, XHeight, StemV, StemH, AvgWidth, MaxWidth,
        /// MissingWidth. Column 4 also scales ActivatorSite.DetachQueue. Rows 3 to 7 hold identical
        /// values, and row 1, for example, yields Ascent 857 and Descent -143.
        /// </summary>
        internal static double[][] logToken = new[]
        {
            new[] {0.0, 875.0, -125.0, 250.0, 718.0, 500.0, 93.0, 93.0, 689.0, 1000.0, 500.0},
            new[] {0.0, 857.0, -143.0, 250.0, 718.0, 500.0, 93.0, 93.0, 702.0, 1000.0, 500.0},
            new[] {0.0, 1317.0, -340.0, 250.0, 742.0, 501.0, 80.0, 0.0, 500.0, 1000.0, 500.0},

            new[] {0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0},
            new[] {0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0},
            new[] {0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0},
            new[] {0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0},
            new[] {0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0}
        };

        #endregion
    }

    /// <summary>
    /// Represents Adobe Font Metrics. See http://partners.adobe.com/public/developer/en/font/5004.AFM_Spec.pdf for more info.
    /// </summary>
    internal class AssistantEventArgs
    {
        #region private string selection

        /// <summary>
        /// Exposed as ShowBitmap. OrderFile searches this string, so it starts empty rather than
        /// null; setting it to null makes OrderFile throw NullReferenceException.
        /// </summary>
        private string selection = "";

        #endregion

        #region private string openView

        private string openView = "";

        #endregion

        #region private string viewDrive

        private string viewDrive = "";

        #endregion

        #region private string editDevice

        /// <summary>
        /// Exposed as EditDevice. OrderFile sets bit 262144 when it equals one fixed string.
        /// </summary>
        private string editDevice = "";

        #endregion

        #region private double buildSymbol

        /// <summary>
        /// Exposed as BuildSymbol. OrderFile looks only at its sign, and any negative value sets
        /// bit 64.
        /// </summary>
        private double buildSymbol = 0.0;

        #endregion

        #region private bool rebuildSelection

        /// <summary>
        /// Exposed as RebuildSelection. When it is true, OrderFile sets bit 1.
        /// </summary>
        private bool rebuildSelection = false;

        #endregion

        #region private string disableTreeNode

        private string disableTreeNode = "";

        #endregion

        #region private double[] extractDockingPane

        /// <summary>
        /// Four-element default array. The property hands out this same array instance, so changing
        /// an element through the getter changes the stored value.
        /// </summary>
        private double[] extractDockingPane = new double[] {-50, -200, 1000, 900};

        #endregion

        #region private double exitEditor

        private double exitEditor = -100.0;

        #endregion

        #region private double navigateToolbar

        private double navigateToolbar = 50.0;

        #endregion

        #region private string editGroup

        /// <summary>
        /// Default for EditGroup. OrderFile compares it with two fixed strings to choose between
        /// bit 32 and bit 4.
        /// </summary>
        private string editGroup = PaneToken.SplitClient(69015);

        #endregion

        #region private double copyToolbox

        private double copyToolbox = 700.0;

        #endregion

        #region private double checkFunction

        private double checkFunction = 480.0;

        #endregion

        #region private double updateAction

        private double updateAction = 800.0;

        #endregion

        #region private double editDockingPane

        private double editDockingPane = -200.0;

        #endregion

        #region private double orderToolbox

        private double orderToolbox = 0.0;

        #endregion

        #region private double disconnectDialog

        private double disconnectDialog = 80.0;

        #endregion

        #region private Dictionary<int, double> cleanAssistant

        /// <summary>
        /// Created once and exposed without a setter, so callers fill it through the getter. The
        /// instance itself is never replaced.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, double> cleanAssistant = new System.Collections.Generic.Dictionary<int, double>();

        #endregion

        #region private double joinDirectory

        /// <summary>
        /// joinDirectory, changeTemplate, hideClient and cleanConfig have no initializer and start
        /// at 0.
        /// </summary>
        private double joinDirectory;

        #endregion

        #region private double changeTemplate

        private double changeTemplate;

        #endregion

        #region private int hideClient

        private int hideClient;

        #endregion

        #region private int cleanConfig

        private int cleanConfig;

        #endregion

        #region internal string ShowBitmap

        internal string ShowBitmap
        {
            get { return selection; }

            set { selection = value; }
        }

        #endregion

        #region internal string OpenView

        internal string OpenView
        {
            get { return openView; }

            set { openView = value; }
        }

        #endregion

        #region internal string ViewDrive

        internal string ViewDrive
        {
            get { return viewDrive; }

            set { viewDrive = value; }
        }

        #endregion

        #region internal string EditDevice

        internal string EditDevice
        {
            get { return editDevice; }

            set { editDevice = value; }
        }

        #endregion

        #region internal double BuildSymbol

        internal double BuildSymbol
        {
            get { return buildSymbol; }

            set { buildSymbol = value; }
        }

        #endregion

        #region internal bool RebuildSelection

        internal bool RebuildSelection
        {
            get { return rebuildSelection; }

            set { rebuildSelection = value; }
        }

        #endregion

        #region internal string DisableTreeNode

        internal string DisableTreeNode
        {
            get { return disableTreeNode; }

            set { disableTreeNode = value; }
        }

        #endregion

        #region internal double[] ExtractDockingPane

        /// <summary>
        /// Assigning replaces the whole array. Reading returns the live instance, not a copy.
        /// </summary>
        internal double[] ExtractDockingPane
        {
            get { return extractDockingPane; }

            set { extractDockingPane = value; }
        }

        #endregion

        #region internal double ExitEditor

        internal double ExitEditor
        {
            get { return exitEditor; }

            set { exitEditor = value; }
        }

        #endregion

        #region internal double NavigateToolbar

        internal double NavigateToolbar
        {
            get { return navigateToolbar; }

            set { navigateToolbar = value; }
        }

        #endregion

        #region internal string EditGroup

        internal string EditGroup
        {
            get { return editGroup; }

            set { editGroup = value; }
        }

        #endregion

        #region internal double CopyToolbox

        internal double CopyToolbox
        {
            get { return copyToolbox; }

            set { copyToolbox = value; }
        }

        #endregion

        #region internal double CheckFunction

        internal double CheckFunction
        {
            get { return checkFunction; }

            set { checkFunction = value; }
        }

        #endregion

        #region internal double UpdateAction

        internal double UpdateAction
        {
            get { return updateAction; }

            set { updateAction = value; }
        }

        #endregion

        #region internal double EditDockingPane

        internal double EditDockingPane
        {
            get { return editDockingPane; }

            set { editDockingPane = value; }
        }

        #endregion

        #region internal double OrderToolbox

        internal double OrderToolbox
        {
            get { return orderToolbox; }

            set { orderToolbox = value; }
        }

        #endregion

        #region internal double DisconnectDialog

        internal double DisconnectDialog
        {
            get { return disconnectDialog; }

            set { disconnectDialog = value; }
        }

        #endregion

        #region internal Dictionary<int, double> CleanAssistant

        /// <summary>
        /// Getter only. Entries are added, changed or removed on the returned dictionary itself.
        /// </summary>
        internal System.Collections.Generic.Dictionary<int, double> CleanAssistant
        {
            get { return cleanAssistant; }
        }

        #endregion

        #region internal int OrderFile

        /// <summary>
        /// Combines bits from five properties. Exactly one of 32 and 4 is always set, so the result
        /// is never 0. Example: RebuildSelection true, EditGroup matching neither string,
        /// BuildSymbol -12 and no match on ShowBitmap or EditDevice give 1 | 4 | 64 = 69.
        /// </summary>
        internal int OrderFile
        {
            get
            {
                int flags = 0;

                if (RebuildSelection)
                {
                    flags |= 1;
                }

                // A null EditGroup fails both equality tests, so it falls through to bit 4.
                if (EditGroup == PaneToken.SplitClient(68925) || EditGroup == PaneToken.SplitClient(68968))
                {
                    flags |= 32;
                }
                else
                {
                    flags |= 4;
                }

                if (BuildSymbol < 0)
                {
                    flags |= 64;
                }

                // IndexOf(string) and EndsWith(string) without a comparison argument use the
                // current culture, so the match can depend on device culture. Either test alone
                // sets bit 131072.
                if (ShowBitmap.IndexOf(PaneToken.SplitClient(69001)) >= 0
                    || ShowBitmap.EndsWith(PaneToken.SplitClient(69010)))
                {
                    flags |= 131072;
                }

                // String == compares ordinally and case-sensitively, and a null EditDevice simply
                // fails the test.
                if (EditDevice == PaneToken.SplitClient(68814))
                {
                    flags |= 262144;
                }

                return flags;
            }
        }

        #endregion

        #region internal double JoinDirectory

        internal double JoinDirectory
        {
            get { return joinDirectory; }

            set { joinDirectory = value; }
        }

        #endregion

        #region internal double ChangeTemplate

        internal double ChangeTemplate
        {
            get { return changeTemplate; }

            set { changeTemplate = value; }
        }

        #endregion

        #region internal int HideClient

        internal int HideClient
        {
            get { return hideClient; }

            set { hideClient = value; }
        }

        #endregion

        #region internal int CleanConfig

        internal int CleanConfig
        {
            get { return cleanConfig; }

            set { cleanConfig = value; }
        }

        #endregion
    }
}
