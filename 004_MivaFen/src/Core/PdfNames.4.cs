/*
 * Fills the shared static map versionCache so that each key returned by FunctionResolver.OpenNode
 * for a given integer leads back to one static member of PdfNames. The work is split between two
 * private static methods, ExtractDisk and EnableMenu, which register different members: the first
 * covers Metadata through Reference, the second Registry through TrueType. Neither method reads,
 * clears or checks the map; each only stores entries, so lookups for both ranges work only after
 * both methods have run. Each method copies the members' current values, so those members must
 * already be set when it is called.
 */
namespace MivaFen.Core
{
	public partial class PdfNames
	{
		/// <summary>
		/// Registers the first group of members, Metadata through Reference, in versionCache. Each
		/// line has the same shape: the integer goes through FunctionResolver.OpenNode, and the
		/// result becomes the key for one member. The method returns nothing and keeps no state of
		/// its own; its only effect is on versionCache, which EnableMenu also writes. Being private
		/// and static, it can only be called from inside PdfNames, and it needs no instance.
		/// </summary>
		private static void ExtractDisk()
		{
			// The key is whatever OpenNode returns for this integer, and the value is Metadata as
			// it stands when this line runs. If Metadata is still unset at that moment, the map
			// stores that unset value and will not refresh it later. Each line is an indexer
			// assignment, not an Add call. If versionCache is a standard Dictionary, running the
			// method twice therefore overwrites the same entries instead of throwing on duplicate
			// keys.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454813)] = Metadata;
			// C# identifiers are case-sensitive, so min here and Min on the next line are two
			// separate members. Each gets its own OpenNode call and its own key. Merging them, or
			// giving both the same integer, would leave only one of the two in the map.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454832)] = min;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454841)] = Min;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(70454)] = MissingWidth;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23853)] = MK;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454850)] = MMType1;
			// The integers passed to OpenNode are not in ascending order; small ones such as this
			// one sit between large ones. Entries do not depend on each other, so the order of the
			// lines does not change the result unless two calls return the same key. In that case
			// the later line wins.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(277)] = ModDate;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454867)] = MR;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454874)] = MS;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(73821)] = Multiply;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15867)] = N;
			// n0 through n4, on this line and the next four, are five separate members, each with
			// its own integer and its own entry. Keep the group together when editing, so a gap in
			// the sequence is easy to spot.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454881)] = n0;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454888)] = n1;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138094)] = n2;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454895)] = n3;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454902)] = n4;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454909)] = NA;
			// Name is stored under its own key like every other member. The map holds it as a
			// value only; nothing in this method gives it a special role.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23799)] = Name;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454916)] = Named;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454929)] = Names;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454942)] = Navigation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454965)] = NavigationPane;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(454996)] = Near;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15662)] = NeedAppearances;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455007)] = NewWindow;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455028)] = Next;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455039)] = NextPage;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23265)] = NM;
			// Each key must be unique to its member. If this integer were copied onto another
			// line, the second assignment would replace this entry and None could no longer be
			// found through its key.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(1806)] = None;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455058)] = NonFullScreenPageMode;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455103)] = NonStruct;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455124)] = Note;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(2031)] = NumCopies;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455135)] = Nums;
			// Single-letter members such as O, P, R, S and T are registered the same way as the
			// longer ones, each through its own OpenNode call.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12787)] = O;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455146)] = Obj;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(26931)] = OBJR;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455155)] = ObjStm;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455170)] = OC;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12739)] = OCG;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455177)] = OCGs;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12748)] = OCMD;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455188)] = OCProperties;
			// Off here and OFF on the next line differ only in case, and both stay in the map
			// under separate keys. Any lookup has to use the key built from the matching integer,
			// not one that assumes case-insensitive names.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(132644)] = Off;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(88082)] = OFF;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(88075)] = ON;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14307)] = OneColumn;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455215)] = Open;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455226)] = OpenAction;
			// OP and op, on this line and the next, also differ only in case and are kept apart by
			// their different integers. OPM, which follows, is a third distinct member.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(73798)] = OP;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(73805)] = op;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(73812)] = OPM;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455249)] = Opt;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(132618)] = Order;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455258)] = Ordering;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455277)] = Oscillating;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455302)] = Outlines;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(625)] = OutputCondition;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(658)] = OutputConditionIdentifier;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455321)] = OutputIntent;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455348)] = OutputIntents;
			// To add a member to this group, add one more line of the same form with a new integer
			// for OpenNode. Reusing an existing integer would silently replace that earlier entry
			// rather than add a new one.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(820)] = P;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455377)] = Page;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455388)] = PageLabels;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14440)] = PageLayout;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455411)] = PageMode;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455430)] = Pages;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455443)] = PaintType;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455464)] = Panose;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455479)] = Params;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23978)] = Parent;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455494)] = ParentTree;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455517)] = PassContextClick;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14973)] = Pattern;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22509)] = PatternType;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455552)] = PC;
			// PDF and PdfDocEncoding, on the next line, are different members despite the shared
			// prefix, and each has its own key.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(71561)] = PDF;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455559)] = PdfDocEncoding;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19254)] = Perceptual;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455590)] = Perms;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455603)] = Pg;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455610)] = PI;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455617)] = PlayCount;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455638)] = PO;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455645)] = Polygon;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455662)] = PolyLine;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16388)] = Popup;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455681)] = Position;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455700)] = Predictor;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455721)] = Preferred;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455742)] = Presentation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455769)] = PreserveRB;
			// Prev and PrevPage, on the next line, are registered independently. Removing one line
			// leaves the other entry untouched.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455792)] = Prev;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455803)] = PrevPage;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455822)] = Print;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455835)] = PrintArea;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455856)] = PrintClip;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455877)] = PrintPageRange;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455908)] = PrintScaling;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(88112)] = PrintState;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455935)] = Private;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25006)] = ProcSet;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(231)] = Producer;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(24944)] = Properties;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18308)] = PS;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455952)] = PushPin;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455969)] = PV;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(137803)] = Q;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455976)] = QuadPoints;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455999)] = Quote;
			// R and R2L, on the next line, are separate entries; the shorter name is not a prefix
			// match for the longer one in the map.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(13133)] = R;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456012)] = R2L;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456021)] = Range;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456034)] = RC;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456041)] = RBGroups;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456060)] = Reason;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456075)] = Recipients;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23821)] = Rect;
			// Reference is the last member this method registers. The next member, Registry, is in
			// EnableMenu, so a lookup for anything in that second range fails until EnableMenu has
			// also run.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456098)] = Reference;
		}

		/// <summary>
		/// Registers the second group, Registry through TrueType, in the same versionCache that
		/// ExtractDisk fills, using the same one-line-per-member pattern. Its entries do not
		/// overlap with ExtractDisk's members. The two methods can run in either order, and the
		/// finished map is the same as long as no OpenNode call in one method returns a key used in
		/// the other. Like ExtractDisk, it only writes and takes the members' values at call time.
		/// </summary>
		private static void EnableMenu()
		{
			// Registry and RegistryName, on the next line, are two entries. Each value is read
			// when its line runs, so the member must already hold its final value by then.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456119)] = Registry;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(762)] = RegistryName;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19168)] = RelativeColorimetric;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456138)] = Rendition;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23022)] = ResetForm;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456159)] = Resources;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20982)] = RI;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456180)] = RichMedia;
			// The RichMedia members, from this line through RichMediaWindow, each get their own
			// key despite the shared prefix. Dropping one line removes only that member's lookup.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456201)] = RichMediaActivation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456242)] = RichMediaAnimation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456281)] = RichMediaCommand;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456316)] = RichMediaConfiguration;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456363)] = RichMediaContent;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456398)] = RichMediaDeactivation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456443)] = RichMediaExecute;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456478)] = RichMediaInstance;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456515)] = RichMediaParams;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456548)] = RichMediaPosition;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456585)] = RichMediaPresentation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456630)] = RichMediaSettings;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456667)] = RichMediaWindow;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456700)] = RM;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456707)] = RoleMap;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456724)] = Root;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(71570)] = Rotate;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456735)] = Rows;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23629)] = RT;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456746)] = RunLengthDecode;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456779)] = RV;
			// S is registered like the other short names. Its integer is passed to OpenNode as it
			// stands, and the returned key maps to S alone.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(496)] = S;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19277)] = Saturation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456786)] = SA;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456793)] = SC;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456800)] = Schema;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(73840)] = Screen;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456815)] = Scripts;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456832)] = Sect;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21905)] = Separation;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456843)] = SetOCGState;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456868)] = Settings;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(24927)] = Shading;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456887)] = ShadingType;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456912)] = ShiftJIS;
			// Sig, SigFlags and SigRef, on this line and the next two, are three independent
			// entries. The shared prefix has no effect on how they are keyed.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(24029)] = Sig;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456933)] = SigFlags;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456952)] = SigRef;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(1817)] = Simplex;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14284)] = SinglePage;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(26040)] = Size;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18442)] = SMask;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456967)] = Sort;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22996)] = Sound;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(81687)] = Span;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456978)] = Speed;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(456991)] = Split;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16254)] = Square;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16326)] = Squiggly;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(813)] = St;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16366)] = Stamp;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457004)] = Standard;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457023)] = State;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457036)] = StateModel;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457059)] = StdCF;
			// StemH and StemV, on this line and the next, are listed in that order. Swapping the
			// lines would not change the map, since their keys differ.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66494)] = StemH;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66481)] = StemV;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457072)] = StmF;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457083)] = StrF;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16345)] = StrikeOut;
			// StructElem, StructParent, StructParents and StructTreeRoot, on this line and the
			// next three, each take their own key. StructParent and StructParents differ only by
			// the final letter and are still separate entries.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457094)] = StructElem;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457117)] = StructParent;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457144)] = StructParents;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457173)] = StructTreeRoot;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457204)] = Style;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457217)] = SubFilter;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457238)] = Subj;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(178)] = Subject;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457249)] = SubmitForm;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(439)] = Subtype;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(108)] = Supplement;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457272)] = SV;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457279)] = SW;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(70812)] = Symbol;
			// T is registered like the other one-letter members. It is followed by a run of short
			// two- to five-letter members, each under its own integer.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23575)] = T;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457286)] = TA;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(139203)] = Table;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457293)] = Tabs;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457304)] = TBody;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457317)] = TD;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16202)] = Text;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457324)] = TF;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457331)] = TFoot;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457344)] = TH;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457351)] = THead;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457364)] = Thumb;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457377)] = Threads;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457394)] = TI;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457401)] = Time;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457412)] = TilingType;
			// TimesRoman, TimesBold, TimesItalic and TimesBoldItalic, on this line and the next
			// three, have nearby integers and separate entries. They are kept in this order, but
			// any order gives the same map.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(70601)] = TimesRoman;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(70626)] = TimesBold;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(70649)] = TimesItalic;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(70676)] = TimesBoldItalic;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(150)] = Title;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457435)] = TK;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(134730)] = TM;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457442)] = TOC;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457451)] = TOCI;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457462)] = Toggle;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457477)] = Toolbar;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(24854)] = ToUnicode;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(137796)] = TP;
			// TR and TR2, on this line and the next, are distinct members with different integers,
			// so both remain reachable.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457494)] = TR;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20702)] = TR2;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457501)] = Trans;
			// TransformParams is listed before TransformMethod. Since each line only sets its own
			// key, this order does not affect lookups.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457514)] = TransformParams;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457547)] = TransformMethod;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15883)] = Transparency;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457580)] = Transparent;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457605)] = Trapped;
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(13039)] = TrimBox;
			// TrueType is the last entry this method adds. After both methods have run,
			// versionCache holds every member from Metadata through TrueType.
			versionCache[MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20241)] = TrueType;
		}
	}
}
