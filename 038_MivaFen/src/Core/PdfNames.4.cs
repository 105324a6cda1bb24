/*
 * Fills the static collection addressInstance with the values of static members that PdfNames can
 * reach, storing each value under the key that MivaFen.Xamarin.Mac.FileCollection.DetachQueue
 * returns for a fixed integer literal. The work is split between two private static methods:
 * ChangeNode covers the members from Metadata to Reference, and PrintServer covers those from
 * Registry to TrueType. Neither method takes arguments or returns a value, and their only direct
 * effect is writes through the addressInstance indexer. Each member's value is read when the
 * method runs, so the members must already hold their final values by then. Both methods must run
 * for all 240 assignments in this file to reach the collection.
 */
namespace MivaFen.Core {
    using System;

    public partial class PdfNames {
        /// <summary>
        /// Makes 119 writes, one per statement. On each line the integer passed to DetachQueue is
        /// the only input to the key, and the member on the right supplies the stored value.
        /// Calling the method again repeats all 119 DetachQueue calls and stores the members'
        /// current values again, under whatever keys DetachQueue then returns.
        /// </summary>
        private static void ChangeNode() {
             // In an indexer assignment C# evaluates the index before the right-hand side, so
             // DetachQueue(454813) runs before Metadata is read. If DetachQueue or the indexer
             // throws here or on any later line, the remaining entries of this method are never
             // written.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454813)] = Metadata;
             // min and Min are separate members because C# names are case-sensitive. Each is
             // stored under its own argument, 454832 and 454841, so their two entries clash only
             // if DetachQueue returns equal keys for both.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454832)] = min;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454841)] = Min;
             // The literal drops from the 4548xx range to 70454 here. It is passed through
             // unchanged, so this entry depends only on what DetachQueue returns for it, not on
             // where the line sits in the list.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70454)] = MissingWidth;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24506)] = MK;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454850)] = MMType1;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(277)] = ModDate;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454867)] = MR;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454874)] = MS;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(74191)] = Multiply;
             // N and n0 to n4 are six distinct members, told apart only by case and a trailing
             // digit. Renaming one changes only the source of the value on its line, while the key
             // stays tied to that line's literal.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16535)] = N;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454881)] = n0;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454888)] = n1;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(138094)] = n2;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454895)] = n3;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454902)] = n4;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454909)] = NA;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24452)] = Name;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454916)] = Named;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454929)] = Names;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454942)] = Navigation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454965)] = NavigationPane;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454996)] = Near;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16330)] = NeedAppearances;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455007)] = NewWindow;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455028)] = Next;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455039)] = NextPage;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23918)] = NM;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(1806)] = None;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455058)] = NonFullScreenPageMode;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455103)] = NonStruct;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455124)] = Note;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(2031)] = NumCopies;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455135)] = Nums;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(12787)] = O;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455146)] = Obj;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15346)] = OBJR;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455155)] = ObjStm;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455170)] = OC;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(12739)] = OCG;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455177)] = OCGs;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(12748)] = OCMD;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455188)] = OCProperties;
             // Off and OFF are distinct members with different literals, 132644 and 88707, and ON
             // follows with 88700. The right-hand sides are read at call time, so a member
             // reassigned after this method runs is not reflected in addressInstance until the
             // method runs again.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(132644)] = Off;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(88707)] = OFF;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(88700)] = ON;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(14460)] = OneColumn;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455215)] = Open;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455226)] = OpenAction;
             // OP and op differ only in case, like min and Min, and they sit after OpenAction
             // rather than in strict name order. Placement does not change the result unless two
             // lines produce equal keys. In that case, with a Dictionary- or array-style indexer,
             // the value written later is the one that remains.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(74168)] = OP;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(74175)] = op;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(74182)] = OPM;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455249)] = Opt;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(132618)] = Order;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455258)] = Ordering;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455277)] = Oscillating;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455302)] = Outlines;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(625)] = OutputCondition;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(658)] = OutputConditionIdentifier;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455321)] = OutputIntent;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455348)] = OutputIntents;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(820)] = P;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455377)] = Page;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455388)] = PageLabels;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(14593)] = PageLayout;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455411)] = PageMode;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455430)] = Pages;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455443)] = PaintType;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455464)] = Panose;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455479)] = Params;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24631)] = Parent;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455494)] = ParentTree;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455517)] = PassContextClick;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15641)] = Pattern;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23162)] = PatternType;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455552)] = PC;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(71934)] = PDF;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455559)] = PdfDocEncoding;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(19922)] = Perceptual;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455590)] = Perms;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455603)] = Pg;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455610)] = PI;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455617)] = PlayCount;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455638)] = PO;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455645)] = Polygon;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455662)] = PolyLine;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(17056)] = Popup;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455681)] = Position;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455700)] = Predictor;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455721)] = Preferred;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455742)] = Presentation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455769)] = PreserveRB;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455792)] = Prev;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455803)] = PrevPage;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455822)] = Print;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455835)] = PrintArea;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455856)] = PrintClip;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455877)] = PrintPageRange;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455908)] = PrintScaling;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(88737)] = PrintState;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455935)] = Private;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25659)] = ProcSet;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(231)] = Producer;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25597)] = Properties;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(18976)] = PS;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455952)] = PushPin;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455969)] = PV;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(137803)] = Q;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455976)] = QuadPoints;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(455999)] = Quote;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(13133)] = R;
             // The key never uses the member's name, only the literal, so a name containing a
             // digit such as R2L needs no special handling. Renaming a member leaves its key
             // unchanged.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456012)] = R2L;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456021)] = Range;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456034)] = RC;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456041)] = RBGroups;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456060)] = Reason;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456075)] = Recipients;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24474)] = Rect;
             // Reference is the last write in this method. Registry and the members after it are
             // written only by PrintServer, so running ChangeNode alone leaves them out of
             // addressInstance.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456098)] = Reference;
        }
        /// <summary>
        /// Makes the 121 writes that follow ChangeNode's range, from Registry to TrueType, using
        /// the same pattern: the key comes from DetachQueue applied to a literal, and the value is
        /// read from a static member. The two methods share no locals, and their order matters only
        /// if a key from one equals a key from the other. In that case, with a Dictionary- or
        /// array-style indexer, the method that runs later wins.
        /// </summary>
        private static void PrintServer() {
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456119)] = Registry;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(762)] = RegistryName;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(19836)] = RelativeColorimetric;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456138)] = Rendition;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23675)] = ResetForm;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456159)] = Resources;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(21650)] = RI;
             // The fourteen RichMedia members, from here to RichMediaWindow, each have their own
             // line and literal. None of these values is derived from another, so removing one
             // line drops only that entry.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456180)] = RichMedia;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456201)] = RichMediaActivation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456242)] = RichMediaAnimation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456281)] = RichMediaCommand;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456316)] = RichMediaConfiguration;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456363)] = RichMediaContent;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456398)] = RichMediaDeactivation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456443)] = RichMediaExecute;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456478)] = RichMediaInstance;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456515)] = RichMediaParams;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456548)] = RichMediaPosition;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456585)] = RichMediaPresentation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456630)] = RichMediaSettings;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456667)] = RichMediaWindow;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456700)] = RM;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456707)] = RoleMap;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456724)] = Root;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(71943)] = Rotate;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456735)] = Rows;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24282)] = RT;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456746)] = RunLengthDecode;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456779)] = RV;
             // S, Saturation and SA break name order, with Saturation placed between S and SA.
             // Lookups by key are unaffected by where a line sits unless two keys coincide.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(496)] = S;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(19945)] = Saturation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456786)] = SA;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456793)] = SC;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456800)] = Schema;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(74210)] = Screen;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456815)] = Scripts;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456832)] = Sect;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(22558)] = Separation;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456843)] = SetOCGState;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456868)] = Settings;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25580)] = Shading;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456887)] = ShadingType;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456912)] = ShiftJIS;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24682)] = Sig;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456933)] = SigFlags;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456952)] = SigRef;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(1817)] = Simplex;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(14437)] = SinglePage;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(26693)] = Size;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(19110)] = SMask;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456967)] = Sort;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23649)] = Sound;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(82339)] = Span;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456978)] = Speed;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(456991)] = Split;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16922)] = Square;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16994)] = Squiggly;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(813)] = St;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(17034)] = Stamp;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457004)] = Standard;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457023)] = State;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457036)] = StateModel;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457059)] = StdCF;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(66494)] = StemH;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(66481)] = StemV;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457072)] = StmF;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457083)] = StrF;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(17013)] = StrikeOut;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457094)] = StructElem;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457117)] = StructParent;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457144)] = StructParents;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457173)] = StructTreeRoot;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457204)] = Style;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457217)] = SubFilter;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457238)] = Subj;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(178)] = Subject;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457249)] = SubmitForm;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(439)] = Subtype;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(108)] = Supplement;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457272)] = SV;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457279)] = SW;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70812)] = Symbol;
             // T opens a run where short members such as TA, TD, TF, TH, TI, TK, TM, TP and TR are
             // mixed with longer ones. Each entry holds the member's current value, or the
             // reference for reference types, so two members holding the same object would appear
             // under two different keys.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24228)] = T;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457286)] = TA;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(139203)] = Table;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457293)] = Tabs;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457304)] = TBody;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457317)] = TD;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16870)] = Text;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457324)] = TF;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457331)] = TFoot;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457344)] = TH;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457351)] = THead;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457364)] = Thumb;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457377)] = Threads;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457394)] = TI;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457401)] = Time;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457412)] = TilingType;
             // TimesRoman, TimesBold, TimesItalic and TimesBoldItalic use the neighbouring
             // literals 70601, 70626, 70649 and 70676. Each literal still goes through DetachQueue
             // on its own, so these four writes are independent of one another.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70601)] = TimesRoman;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70626)] = TimesBold;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70649)] = TimesItalic;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70676)] = TimesBoldItalic;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(150)] = Title;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457435)] = TK;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(134730)] = TM;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457442)] = TOC;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457451)] = TOCI;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457462)] = Toggle;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457477)] = Toolbar;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25507)] = ToUnicode;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(137796)] = TP;
             // TR and TR2 are separate members with unrelated literals, 457494 and 21370. As with
             // R2L, the digit belongs only to the member name and plays no part in the key.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457494)] = TR;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(21370)] = TR2;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457501)] = Trans;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457514)] = TransformParams;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457547)] = TransformMethod;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16551)] = Transparency;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457580)] = Transparent;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(457605)] = Trapped;
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(13039)] = TrimBox;
             // TrueType is the final write. Once PrintServer returns without throwing, all 121 of
             // its writes have been made. Together with ChangeNode the collection has received 240
             // assignments, which leave fewer distinct entries only if some keys coincide.
             addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(20909)] = TrueType;
        }
    }
}
