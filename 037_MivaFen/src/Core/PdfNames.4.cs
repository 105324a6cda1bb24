/*
 * Fills the shared static table handlerHeader with members of PdfNames, each stored under a key
 * returned by MivaFen.Wpf.MemoryInfo.BatchBuildMethod for a fixed integer argument. ConnectPath
 * writes one run of entries, from Metadata to Reference. SelectActivator writes the next run, from
 * Registry to TrueType, in roughly alphabetical order. Both methods only assign into handlerHeader
 * and read each member's value at the moment of assignment. So handlerHeader must already exist,
 * and the members should already hold their values, before either method runs.
 */
namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// Runs straight through a fixed sequence of indexer assignments with no branching, checks
        /// or return value. If a BatchBuildMethod call or the indexer throws partway, the run stops
        /// there and the entries written before that line stay in the table.
        /// </summary>
        private static void ConnectPath()
        {
            // The integer passed to BatchBuildMethod, not the member's name, decides the key.
            // Renaming a member leaves the table unchanged, while changing the integer moves the
            // entry. When editing, keep each integer paired with its member.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456220)] = Metadata;
            // min and Min are distinct members that differ only in case, and each is written by
            // its own line with its own integer. As long as their keys differ, both entries sit
            // side by side, so neither line can be dropped as a duplicate.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456239)] = min;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456248)] = Min;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(72844)] = MissingWidth;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23853)] = MK;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456257)] = MMType1;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(348)] = ModDate;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456274)] = MR;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456281)] = MS;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(77129)] = Multiply;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(15867)] = N;
            // The integers in this run do not rise evenly: the third line drops to a far smaller
            // value than its neighbours. A new entry's integer therefore cannot be worked out from
            // the lines around it.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456288)] = n0;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456295)] = n1;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(138524)] = n2;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456302)] = n3;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456309)] = n4;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456316)] = NA;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23799)] = Name;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456323)] = Named;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450445)] = Names;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456336)] = Navigation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456359)] = NavigationPane;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456390)] = Near;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(15662)] = NeedAppearances;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456401)] = NewWindow;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456422)] = Next;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456433)] = NextPage;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23265)] = NM;
            // The member's current value is stored as it is, because nothing here tests it. If a
            // member were still null when this runs, null would be stored under its key rather
            // than the line being skipped.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(1972)] = None;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456452)] = NonFullScreenPageMode;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456497)] = NonStruct;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456518)] = Note;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(2197)] = NumCopies;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456529)] = Nums;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(13336)] = O;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456540)] = Obj;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(26942)] = OBJR;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456549)] = ObjStm;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456564)] = OC;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(12884)] = OCG;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456571)] = OCGs;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(12893)] = OCMD;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456582)] = OCProperties;
            // Off and OFF differ only in case and are written with different integers, so each
            // fills its own entry. Removing one to tidy up would drop a key that lookups may rely
            // on.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(132880)] = Off;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88154)] = OFF;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88147)] = ON;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(12689)] = OneColumn;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456609)] = Open;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456620)] = OpenAction;
            // This line and the next again store two members whose names differ only in case, each
            // under its own integer. Keep both.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(77106)] = OP;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(77113)] = op;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(77120)] = OPM;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456643)] = Opt;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(132854)] = Order;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456652)] = Ordering;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456671)] = Oscillating;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450407)] = Outlines;
            // Some integers here are far smaller than those around them, as on this line and the
            // next. They are passed to BatchBuildMethod like every other argument and need no
            // different treatment in this method.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(791)] = OutputCondition;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(824)] = OutputConditionIdentifier;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456696)] = OutputIntent;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456723)] = OutputIntents;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(986)] = P;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450107)] = Page;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456752)] = PageLabels;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(12822)] = PageLayout;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456775)] = PageMode;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450118)] = Pages;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456794)] = PaintType;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456815)] = Panose;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456830)] = Params;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23978)] = Parent;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456845)] = ParentTree;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456868)] = PassContextClick;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(14973)] = Pattern;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(22509)] = PatternType;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456903)] = PC;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(75992)] = PDF;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456910)] = PdfDocEncoding;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(19254)] = Perceptual;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456941)] = Perms;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456954)] = Pg;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456961)] = PI;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456968)] = PlayCount;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456989)] = PO;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(456996)] = Polygon;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457013)] = PolyLine;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(16388)] = Popup;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457032)] = Position;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457051)] = Predictor;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457072)] = Preferred;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457093)] = Presentation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457120)] = PreserveRB;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450070)] = Prev;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457143)] = PrevPage;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457162)] = Print;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457175)] = PrintArea;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457196)] = PrintClip;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457217)] = PrintPageRange;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457248)] = PrintScaling;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88184)] = PrintState;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457275)] = Private;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25045)] = ProcSet;
            // Like the other small integers in this table, 302 is just the argument that selects
            // this member's key. The alphabetical position of the line has no bearing on which key
            // results.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(302)] = Producer;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(24983)] = Properties;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(18308)] = PS;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457292)] = PushPin;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457309)] = PV;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(138062)] = Q;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457316)] = QuadPoints;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457339)] = Quote;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(13682)] = R;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457352)] = R2L;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457361)] = Range;
            // The order of lines here is not strictly alphabetical, since RC comes before
            // RBGroups. Order only matters if two lines produce the same key, in which case the
            // later assignment runs last.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457374)] = RC;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457381)] = RBGroups;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457400)] = Reason;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457415)] = Recipients;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23821)] = Rect;
            // Reference is the last entry ConnectPath writes, and the run resumes at Registry in
            // SelectActivator. A new name falling between these two fits at the start of
            // SelectActivator to keep the split between the methods as it is.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457438)] = Reference;

        }

        /// <summary>
        /// Follows the same pattern as ConnectPath and writes into the same handlerHeader. If a key
        /// produced here equals one produced there, the entry left in the table is decided by
        /// whichever method runs later, when the indexer replaces existing values. Apart from that
        /// case, the two methods do not depend on each other's order.
        /// </summary>
        private static void SelectActivator()
        {
            // Each value is read once, at this assignment. A member that is only set after
            // SelectActivator runs is stored with whatever value it held at that moment, not its
            // later one.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457459)] = Registry;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(928)] = RegistryName;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(19168)] = RelativeColorimetric;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457478)] = Rendition;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23022)] = ResetForm;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450019)] = Resources;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(20982)] = RI;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457499)] = RichMedia;
            // The RichMedia entries use a block of steadily rising integers. An entry added inside
            // this block still needs its own integer, not one picked between neighbours, since the
            // integer alone decides the key.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457520)] = RichMediaActivation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457561)] = RichMediaAnimation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457600)] = RichMediaCommand;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457635)] = RichMediaConfiguration;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457682)] = RichMediaContent;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457717)] = RichMediaDeactivation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457762)] = RichMediaExecute;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457797)] = RichMediaInstance;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457834)] = RichMediaParams;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457867)] = RichMediaPosition;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457904)] = RichMediaPresentation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457949)] = RichMediaSettings;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(457986)] = RichMediaWindow;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458019)] = RM;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458026)] = RoleMap;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458043)] = Root;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(76001)] = Rotate;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458054)] = Rows;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23629)] = RT;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458065)] = RunLengthDecode;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458098)] = RV;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(662)] = S;
            // Saturation is written before SA and SC here, so the sequence is only roughly
            // alphabetical. Searching for an entry by scanning for its alphabetical position can
            // miss it.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(19277)] = Saturation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458105)] = SA;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458112)] = SC;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458119)] = Schema;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(77148)] = Screen;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458134)] = Scripts;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458151)] = Sect;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(21905)] = Separation;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458162)] = SetOCGState;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458187)] = Settings;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(24966)] = Shading;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458206)] = ShadingType;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458231)] = ShiftJIS;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(24029)] = Sig;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458252)] = SigFlags;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458271)] = SigRef;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(1983)] = Simplex;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(12666)] = SinglePage;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25905)] = Size;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(18442)] = SMask;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458286)] = Sort;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(22996)] = Sound;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(81730)] = Span;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458297)] = Speed;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458310)] = Split;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(16254)] = Square;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(16326)] = Squiggly;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(979)] = St;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(16366)] = Stamp;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458323)] = Standard;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458342)] = State;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458355)] = StateModel;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458378)] = StdCF;
            // The integer for StemH is larger than the one for StemV on the next line. Integers
            // need not follow the line order, and each line stands on its own.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69342)] = StemH;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(69329)] = StemV;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458391)] = StmF;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458402)] = StrF;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(16345)] = StrikeOut;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458413)] = StructElem;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458436)] = StructParent;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458463)] = StructParents;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450458)] = StructTreeRoot;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458492)] = Style;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458505)] = SubFilter;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458526)] = Subj;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(249)] = Subject;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458537)] = SubmitForm;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(510)] = Subtype;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(179)] = Supplement;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458560)] = SV;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458567)] = SW;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(73202)] = Symbol;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(23575)] = T;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458574)] = TA;
            // Every line performs the same independent assignment. Moving a line within this
            // method changes nothing unless two lines yield the same key.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(139439)] = Table;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458581)] = Tabs;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458592)] = TBody;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458605)] = TD;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(16202)] = Text;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458612)] = TF;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458619)] = TFoot;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458632)] = TH;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458639)] = THead;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458652)] = Thumb;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450531)] = Threads;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458665)] = TI;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458672)] = Time;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458683)] = TilingType;
            // The four Times entries are separate members with separate integers. They are written
            // in this order only by placement, and nothing here links them to one another.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(72991)] = TimesRoman;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(73016)] = TimesBold;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(73039)] = TimesItalic;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(73066)] = TimesBoldItalic;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(221)] = Title;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458706)] = TK;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(135004)] = TM;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458713)] = TOC;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458722)] = TOCI;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458733)] = Toggle;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458748)] = Toolbar;
            // ToUnicode's integer is much smaller than those of its neighbours. It is nonetheless
            // an ordinary argument and is handled like the rest.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(24893)] = ToUnicode;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(138055)] = TP;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458765)] = TR;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(20702)] = TR2;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458772)] = Trans;
            // TransformParams is listed before TransformMethod, again out of alphabetical order.
            // This is harmless as long as their keys differ.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458785)] = TransformParams;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458818)] = TransformMethod;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(15883)] = Transparency;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458851)] = Transparent;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(458876)] = Trapped;
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(13588)] = TrimBox;
            // TrueType is the final entry SelectActivator writes. Once the method returns without
            // throwing, every member listed from Registry down to here has been assigned into
            // handlerHeader.
            handlerHeader[MivaFen.Wpf.MemoryInfo.BatchBuildMethod(20241)] = TrueType;
        }
    }
}
