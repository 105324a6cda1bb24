/*
 * Fills the static indexed collection lastFont with this class's own static members, each stored
 * under the key that MivaFen.Win.ActivatorEditor.ConnectActivity returns for a fixed integer
 * argument. Two private static methods share the work and use the same kind of statement
 * throughout. LoadConfigurationData covers the members from Metadata through Reference, and
 * LoadRemainingConfigurationData covers Registry through TrueType. Neither method takes input or
 * reads lastFont, so the only shared state is that collection and the members copied into it. Each
 * line reads its member at the moment it runs, so a member not yet assigned would be stored with
 * its default value.
 */
namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// Runs 119 indexer writes, one per statement, in source order with no branch, loop or
        /// check. Nothing here creates lastFont, so the statements only write into an instance that
        /// must already be in place. Running the method a second time repeats the same 119 writes
        /// with whatever values the members hold then.
        /// </summary>
        private static void LoadConfigurationData()
        {
            // Within each statement, C# evaluates lastFont first, then the ConnectActivity call
            // that builds the key, then the member on the right, and only then calls the indexer
            // setter. If ConnectActivity throws for any argument, the method stops at that
            // statement. Entries written by earlier lines stay in lastFont, and no later line in
            // this method runs.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489262)] = Metadata;
            // min and Min, on this line and the next, are two separate members because C#
            // identifiers are case-sensitive. Their keys come from two different arguments, 489281
            // and 489290. They therefore stay apart in lastFont unless ConnectActivity yields
            // equal keys for both arguments.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489281)] = min;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489290)] = Min;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(73491)] = MissingWidth;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25317)] = MK;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489299)] = MMType1;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(941)] = ModDate;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489316)] = MR;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489323)] = MS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(77330)] = Multiply;
            // N and the five members n0 to n4 that follow take six separate arguments: 15867,
            // 489330, 489337, 171154, 489344 and 489351. The arguments are not in increasing
            // order, so the argument for a new entry cannot be inferred from its neighbours in
            // this list.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(15867)] = N;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489330)] = n0;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489337)] = n1;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171154)] = n2;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489344)] = n3;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489351)] = n4;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489358)] = NA;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23799)] = Name;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171784)] = Named;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483674)] = Names;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489365)] = Navigation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489388)] = NavigationPane;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489419)] = Near;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(15662)] = NeedAppearances;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171855)] = NewWindow;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489430)] = Next;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171916)] = NextPage;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23265)] = NM;
            // None is a member of this class referenced by name, not a language keyword or a null
            // value. The line stores whatever that member holds, like every other line.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1972)] = None;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489441)] = NonFullScreenPageMode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489486)] = NonStruct;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489507)] = Note;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(2197)] = NumCopies;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489518)] = Nums;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13336)] = O;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489529)] = Obj;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(26942)] = OBJR;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489538)] = ObjStm;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489553)] = OC;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(12884)] = OCG;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489560)] = OCGs;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(12893)] = OCMD;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489571)] = OCProperties;
            // Off, OFF and ON, on this line and the next two, are distinct members. Off takes
            // argument 165510, while OFF and ON take 88823 and 88816. Merging the two spellings of
            // Off into one member would change which value sits under which key.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(165510)] = Off;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(88823)] = OFF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(88816)] = ON;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(12689)] = OneColumn;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489598)] = Open;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489609)] = OpenAction;
            // OP and op follow the same case rule as min and Min, and OPM on the next line is a
            // third separate entry. Their keys come from arguments 77307, 77314 and 77321, one per
            // member.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(77307)] = OP;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(77314)] = op;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(77321)] = OPM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489632)] = Opt;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(165115)] = Order;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489641)] = Ordering;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489660)] = Oscillating;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483636)] = Outlines;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1351)] = OutputCondition;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1384)] = OutputConditionIdentifier;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489685)] = OutputIntent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489712)] = OutputIntents;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1546)] = P;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483352)] = Page;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489741)] = PageLabels;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(12822)] = PageLayout;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489764)] = PageMode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483363)] = Pages;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489783)] = PaintType;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489804)] = Panose;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489819)] = Params;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25442)] = Parent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489834)] = ParentTree;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489857)] = PassContextClick;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(14973)] = Pattern;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(22509)] = PatternType;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489892)] = PC;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(76193)] = PDF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489899)] = PdfDocEncoding;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(19254)] = Perceptual;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489930)] = Perms;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489943)] = Pg;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489950)] = PI;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489957)] = PlayCount;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489978)] = PO;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(489985)] = Polygon;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490002)] = PolyLine;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16388)] = Popup;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490021)] = Position;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490040)] = Predictor;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490061)] = Preferred;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490082)] = Presentation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490109)] = PreserveRB;
            // Prev on this line and PrevPage on the next are separate members with separate
            // arguments, as are Next and NextPage earlier. One cannot stand in for the other in
            // lastFont.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483315)] = Prev;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171935)] = PrevPage;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171954)] = Print;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490132)] = PrintArea;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490153)] = PrintClip;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490174)] = PrintPageRange;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490205)] = PrintScaling;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(88853)] = PrintState;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490232)] = Private;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(26497)] = ProcSet;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(895)] = Producer;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(26435)] = Properties;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(18308)] = PS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490249)] = PushPin;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490266)] = PV;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(170692)] = Q;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490273)] = QuadPoints;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490296)] = Quote;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13682)] = R;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490309)] = R2L;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490318)] = Range;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490331)] = RC;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490338)] = RBGroups;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490357)] = Reason;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490372)] = Recipients;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25285)] = Rect;
            // Reference is the last entry this method writes, and the name run continues with
            // Registry at the top of LoadRemainingConfigurationData. An entry whose name falls
            // between Reference and Registry could go at the end of either method without changing
            // the keys or values written.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490395)] = Reference;
        }

        /// <summary>
        /// Writes 121 entries in the same form as LoadConfigurationData, with the same evaluation
        /// order and the same stop-on-exception behaviour. It reads nothing that method writes, so
        /// the two can run in either order. Order between them matters only if an argument here and
        /// one there yield equal keys. In that case, whichever method runs second makes the final
        /// write for that key.
        /// </summary>
        private static void LoadRemainingConfigurationData()
        {
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490416)] = Registry;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1488)] = RegistryName;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(19168)] = RelativeColorimetric;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490435)] = Rendition;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23022)] = ResetForm;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483264)] = Resources;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(20982)] = RI;
            // The fourteen members from RichMedia to RichMediaWindow each take their own argument.
            // RichMediaParams, on argument 490791, is a different member from Params, which takes
            // 489819 in the other method. The two land under separate keys unless ConnectActivity
            // maps both arguments alike.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490456)] = RichMedia;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490477)] = RichMediaActivation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490518)] = RichMediaAnimation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490557)] = RichMediaCommand;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490592)] = RichMediaConfiguration;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490639)] = RichMediaContent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490674)] = RichMediaDeactivation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490719)] = RichMediaExecute;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490754)] = RichMediaInstance;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490791)] = RichMediaParams;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490824)] = RichMediaPosition;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490861)] = RichMediaPresentation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490906)] = RichMediaSettings;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490943)] = RichMediaWindow;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490976)] = RM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(490983)] = RoleMap;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491000)] = Root;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(76202)] = Rotate;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491011)] = Rows;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23629)] = RT;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491022)] = RunLengthDecode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491055)] = RV;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1222)] = S;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(19277)] = Saturation;
            // Saturation is written before SA, and elsewhere RC precedes RBGroups and Time
            // precedes TilingType. The lines are therefore only roughly sorted by member name.
            // Nothing in either method depends on that order, beyond which write to a shared key
            // comes last.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491062)] = SA;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491069)] = SC;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491076)] = Schema;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(77349)] = Screen;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491091)] = Scripts;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491108)] = Sect;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(21905)] = Separation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171820)] = SetOCGState;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491119)] = Settings;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(26418)] = Shading;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491138)] = ShadingType;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491163)] = ShiftJIS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25493)] = Sig;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491184)] = SigFlags;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491203)] = SigRef;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1983)] = Simplex;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(12666)] = SinglePage;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25056)] = Size;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(18442)] = SMask;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491218)] = Sort;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(22996)] = Sound;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(81821)] = Span;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491229)] = Speed;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491242)] = Split;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16254)] = Square;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16326)] = Squiggly;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1539)] = St;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16366)] = Stamp;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491255)] = Standard;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491274)] = State;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491287)] = StateModel;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491310)] = StdCF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(69558)] = StemH;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(69545)] = StemV;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491323)] = StmF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491334)] = StrF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16345)] = StrikeOut;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491345)] = StructElem;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491368)] = StructParent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491395)] = StructParents;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483687)] = StructTreeRoot;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491424)] = Style;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491437)] = SubFilter;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491458)] = Subj;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(842)] = Subject;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171750)] = SubmitForm;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1103)] = Subtype;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(788)] = Supplement;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491469)] = SV;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491476)] = SW;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(73299)] = Symbol;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23575)] = T;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491483)] = TA;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(172818)] = Table;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491490)] = Tabs;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491501)] = TBody;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491514)] = TD;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16202)] = Text;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491521)] = TF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491528)] = TFoot;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491541)] = TH;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491548)] = THead;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491561)] = Thumb;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483760)] = Threads;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491574)] = TI;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491581)] = Time;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491592)] = TilingType;
            // TimesRoman, TimesBold, TimesItalic and TimesBoldItalic take arguments 73088, 73113,
            // 73136 and 73163, and they are not in strict name order. Each still writes under its
            // own argument, so reordering these four lines changes nothing unless two of their
            // keys are equal.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(73088)] = TimesRoman;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(73113)] = TimesBold;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(73136)] = TimesItalic;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(73163)] = TimesBoldItalic;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(635)] = Title;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491615)] = TK;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(167634)] = TM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491622)] = TOC;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491631)] = TOCI;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491642)] = Toggle;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491657)] = Toolbar;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(26345)] = ToUnicode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(170685)] = TP;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491674)] = TR;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(20702)] = TR2;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491681)] = Trans;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491694)] = TransformParams;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491727)] = TransformMethod;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(15883)] = Transparency;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491760)] = Transparent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(491785)] = Trapped;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13588)] = TrimBox;
            // TrueType is the final write of both methods. Once both finish without an exception,
            // lastFont has received 240 writes in total, 119 here and 121 in
            // LoadConfigurationData. The count of distinct keys is lower if any two arguments
            // yield equal keys.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(20241)] = TrueType;
        }
    }
}
