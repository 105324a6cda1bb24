/*
 * Keeps a static lookup table, nodeInitialized, that maps string keys to predefined PdfCosName
 * members of PdfNames, and resolves names through it. BuildPage and SplitBookmark each fill part
 * of the table. Every entry's key is the string SelectionResolver.NavigateProcess returns for a
 * fixed integer, and its value is one of the class's static name members. GetMatchingName reads
 * the table: a registered key yields the stored member, and any other string yields a newly
 * constructed PdfCosName. Lookups only succeed for keys already written, so the filling methods
 * must run before GetMatchingName can return the predefined members; earlier calls get new
 * instances instead.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
	public partial class PdfNames
	{
		/// <summary>
		/// Resolves a name string to a PdfCosName, preferring the preregistered member over a new
		/// object. For example, if the key registered for Resources is passed, the Resources member
		/// comes back; a string with no entry produces new PdfCosName(inputKey) carrying the input
		/// unchanged. A miss adds nothing to the table, so repeated calls with the same
		/// unregistered string each construct a separate instance.
		/// </summary>
		public static PdfCosName GetMatchingName(string inputKey)
		{
			// The membership check comes first so the indexer is read only for keys known to be
			// present; a miss falls through to construction instead of reading an absent entry.
			if (nodeInitialized.ContainsKey(inputKey))
				return nodeInitialized[inputKey];

			// Fallback for any key not in the table, including every key while neither filling
			// method has run yet.
			return new PdfCosName(inputKey);
		}

		/// <summary>
		/// Registers the first group of predefined names, from Registry through TrueType, each
		/// keyed by the string NavigateProcess returns for its integer. NavigateProcess runs once
		/// per entry while this method executes, so that cost is paid here rather than in each
		/// GetMatchingName call. Entries are written by indexer assignment, so running the method
		/// again writes the same keys again instead of adding new ones.
		/// </summary>
		private static void BuildPage()
		{
			// The key for each entry depends only on the integer argument. Changing a number
			// changes which input string GetMatchingName maps to the member on the right, and the
			// member itself is untouched. If a member on the right is still null when this runs,
			// the table stores null for its key, and GetMatchingName then returns that null rather
			// than a new name.
			nodeInitialized[SelectionResolver.NavigateProcess(456119)] = Registry;
			nodeInitialized[SelectionResolver.NavigateProcess(762)] = RegistryName;
			nodeInitialized[SelectionResolver.NavigateProcess(19836)] = RelativeColorimetric;
			nodeInitialized[SelectionResolver.NavigateProcess(456138)] = Rendition;
			nodeInitialized[SelectionResolver.NavigateProcess(23675)] = ResetForm;
			nodeInitialized[SelectionResolver.NavigateProcess(456159)] = Resources;
			nodeInitialized[SelectionResolver.NavigateProcess(21650)] = RI;
			nodeInitialized[SelectionResolver.NavigateProcess(456180)] = RichMedia;
			nodeInitialized[SelectionResolver.NavigateProcess(456201)] = RichMediaActivation;
			nodeInitialized[SelectionResolver.NavigateProcess(456242)] = RichMediaAnimation;
			nodeInitialized[SelectionResolver.NavigateProcess(456281)] = RichMediaCommand;
			nodeInitialized[SelectionResolver.NavigateProcess(456316)] = RichMediaConfiguration;
			nodeInitialized[SelectionResolver.NavigateProcess(456363)] = RichMediaContent;
			nodeInitialized[SelectionResolver.NavigateProcess(456398)] = RichMediaDeactivation;
			nodeInitialized[SelectionResolver.NavigateProcess(456443)] = RichMediaExecute;
			nodeInitialized[SelectionResolver.NavigateProcess(456478)] = RichMediaInstance;
			nodeInitialized[SelectionResolver.NavigateProcess(456515)] = RichMediaParams;
			nodeInitialized[SelectionResolver.NavigateProcess(456548)] = RichMediaPosition;
			nodeInitialized[SelectionResolver.NavigateProcess(456585)] = RichMediaPresentation;
			nodeInitialized[SelectionResolver.NavigateProcess(456630)] = RichMediaSettings;
			nodeInitialized[SelectionResolver.NavigateProcess(456667)] = RichMediaWindow;
			nodeInitialized[SelectionResolver.NavigateProcess(456700)] = RM;
			nodeInitialized[SelectionResolver.NavigateProcess(456707)] = RoleMap;
			nodeInitialized[SelectionResolver.NavigateProcess(456724)] = Root;
			// Where two entries yield the same key string, the later assignment decides which
			// member GetMatchingName returns for it, so reordering lines can change results in
			// that case.
			nodeInitialized[SelectionResolver.NavigateProcess(71943)] = Rotate;
			nodeInitialized[SelectionResolver.NavigateProcess(456735)] = Rows;
			nodeInitialized[SelectionResolver.NavigateProcess(24282)] = RT;
			nodeInitialized[SelectionResolver.NavigateProcess(456746)] = RunLengthDecode;
			nodeInitialized[SelectionResolver.NavigateProcess(456779)] = RV;
			nodeInitialized[SelectionResolver.NavigateProcess(496)] = S;
			nodeInitialized[SelectionResolver.NavigateProcess(19945)] = Saturation;
			nodeInitialized[SelectionResolver.NavigateProcess(456786)] = SA;
			nodeInitialized[SelectionResolver.NavigateProcess(456793)] = SC;
			nodeInitialized[SelectionResolver.NavigateProcess(456800)] = Schema;
			nodeInitialized[SelectionResolver.NavigateProcess(74210)] = Screen;
			nodeInitialized[SelectionResolver.NavigateProcess(456815)] = Scripts;
			nodeInitialized[SelectionResolver.NavigateProcess(456832)] = Sect;
			nodeInitialized[SelectionResolver.NavigateProcess(22558)] = Separation;
			nodeInitialized[SelectionResolver.NavigateProcess(456843)] = SetOCGState;
			nodeInitialized[SelectionResolver.NavigateProcess(456868)] = Settings;
			nodeInitialized[SelectionResolver.NavigateProcess(25580)] = Shading;
			nodeInitialized[SelectionResolver.NavigateProcess(456887)] = ShadingType;
			nodeInitialized[SelectionResolver.NavigateProcess(456912)] = ShiftJIS;
			nodeInitialized[SelectionResolver.NavigateProcess(24682)] = Sig;
			nodeInitialized[SelectionResolver.NavigateProcess(456933)] = SigFlags;
			nodeInitialized[SelectionResolver.NavigateProcess(456952)] = SigRef;
			nodeInitialized[SelectionResolver.NavigateProcess(1817)] = Simplex;
			nodeInitialized[SelectionResolver.NavigateProcess(14437)] = SinglePage;
			nodeInitialized[SelectionResolver.NavigateProcess(26693)] = Size;
			nodeInitialized[SelectionResolver.NavigateProcess(19110)] = SMask;
			nodeInitialized[SelectionResolver.NavigateProcess(456967)] = Sort;
			nodeInitialized[SelectionResolver.NavigateProcess(23649)] = Sound;
			nodeInitialized[SelectionResolver.NavigateProcess(82339)] = Span;
			nodeInitialized[SelectionResolver.NavigateProcess(456978)] = Speed;
			nodeInitialized[SelectionResolver.NavigateProcess(456991)] = Split;
			nodeInitialized[SelectionResolver.NavigateProcess(16922)] = Square;
			nodeInitialized[SelectionResolver.NavigateProcess(16994)] = Squiggly;
			nodeInitialized[SelectionResolver.NavigateProcess(813)] = St;
			nodeInitialized[SelectionResolver.NavigateProcess(17034)] = Stamp;
			nodeInitialized[SelectionResolver.NavigateProcess(457004)] = Standard;
			nodeInitialized[SelectionResolver.NavigateProcess(457023)] = State;
			nodeInitialized[SelectionResolver.NavigateProcess(457036)] = StateModel;
			nodeInitialized[SelectionResolver.NavigateProcess(457059)] = StdCF;
			nodeInitialized[SelectionResolver.NavigateProcess(66494)] = StemH;
			nodeInitialized[SelectionResolver.NavigateProcess(66481)] = StemV;
			nodeInitialized[SelectionResolver.NavigateProcess(457072)] = StmF;
			nodeInitialized[SelectionResolver.NavigateProcess(457083)] = StrF;
			nodeInitialized[SelectionResolver.NavigateProcess(17013)] = StrikeOut;
			nodeInitialized[SelectionResolver.NavigateProcess(457094)] = StructElem;
			nodeInitialized[SelectionResolver.NavigateProcess(457117)] = StructParent;
			nodeInitialized[SelectionResolver.NavigateProcess(457144)] = StructParents;
			nodeInitialized[SelectionResolver.NavigateProcess(457173)] = StructTreeRoot;
			nodeInitialized[SelectionResolver.NavigateProcess(457204)] = Style;
			nodeInitialized[SelectionResolver.NavigateProcess(457217)] = SubFilter;
			nodeInitialized[SelectionResolver.NavigateProcess(457238)] = Subj;
			nodeInitialized[SelectionResolver.NavigateProcess(178)] = Subject;
			nodeInitialized[SelectionResolver.NavigateProcess(457249)] = SubmitForm;
			nodeInitialized[SelectionResolver.NavigateProcess(439)] = Subtype;
			nodeInitialized[SelectionResolver.NavigateProcess(108)] = Supplement;
			nodeInitialized[SelectionResolver.NavigateProcess(457272)] = SV;
			nodeInitialized[SelectionResolver.NavigateProcess(457279)] = SW;
			nodeInitialized[SelectionResolver.NavigateProcess(70812)] = Symbol;
			nodeInitialized[SelectionResolver.NavigateProcess(24228)] = T;
			nodeInitialized[SelectionResolver.NavigateProcess(457286)] = TA;
			nodeInitialized[SelectionResolver.NavigateProcess(139203)] = Table;
			nodeInitialized[SelectionResolver.NavigateProcess(457293)] = Tabs;
			nodeInitialized[SelectionResolver.NavigateProcess(457304)] = TBody;
			nodeInitialized[SelectionResolver.NavigateProcess(457317)] = TD;
			nodeInitialized[SelectionResolver.NavigateProcess(16870)] = Text;
			nodeInitialized[SelectionResolver.NavigateProcess(457324)] = TF;
			nodeInitialized[SelectionResolver.NavigateProcess(457331)] = TFoot;
			nodeInitialized[SelectionResolver.NavigateProcess(457344)] = TH;
			nodeInitialized[SelectionResolver.NavigateProcess(457351)] = THead;
			nodeInitialized[SelectionResolver.NavigateProcess(457364)] = Thumb;
			nodeInitialized[SelectionResolver.NavigateProcess(457377)] = Threads;
			nodeInitialized[SelectionResolver.NavigateProcess(457394)] = TI;
			nodeInitialized[SelectionResolver.NavigateProcess(457401)] = Time;
			nodeInitialized[SelectionResolver.NavigateProcess(457412)] = TilingType;
			// The Times entries are independent writes like the rest. Each of these four members
			// is reachable by its own key only, and a string matching none of them gets a new
			// PdfCosName.
			nodeInitialized[SelectionResolver.NavigateProcess(70601)] = TimesRoman;
			nodeInitialized[SelectionResolver.NavigateProcess(70626)] = TimesBold;
			nodeInitialized[SelectionResolver.NavigateProcess(70649)] = TimesItalic;
			nodeInitialized[SelectionResolver.NavigateProcess(70676)] = TimesBoldItalic;
			nodeInitialized[SelectionResolver.NavigateProcess(150)] = Title;
			nodeInitialized[SelectionResolver.NavigateProcess(457435)] = TK;
			nodeInitialized[SelectionResolver.NavigateProcess(134730)] = TM;
			nodeInitialized[SelectionResolver.NavigateProcess(457442)] = TOC;
			nodeInitialized[SelectionResolver.NavigateProcess(457451)] = TOCI;
			nodeInitialized[SelectionResolver.NavigateProcess(457462)] = Toggle;
			nodeInitialized[SelectionResolver.NavigateProcess(457477)] = Toolbar;
			nodeInitialized[SelectionResolver.NavigateProcess(25507)] = ToUnicode;
			nodeInitialized[SelectionResolver.NavigateProcess(137796)] = TP;
			nodeInitialized[SelectionResolver.NavigateProcess(457494)] = TR;
			nodeInitialized[SelectionResolver.NavigateProcess(21370)] = TR2;
			nodeInitialized[SelectionResolver.NavigateProcess(457501)] = Trans;
			nodeInitialized[SelectionResolver.NavigateProcess(457514)] = TransformParams;
			nodeInitialized[SelectionResolver.NavigateProcess(457547)] = TransformMethod;
			nodeInitialized[SelectionResolver.NavigateProcess(16551)] = Transparency;
			nodeInitialized[SelectionResolver.NavigateProcess(457580)] = Transparent;
			nodeInitialized[SelectionResolver.NavigateProcess(457605)] = Trapped;
			nodeInitialized[SelectionResolver.NavigateProcess(13039)] = TrimBox;
			// Final entry of this group; the table continues in SplitBookmark with TU, and a name
			// from the later group is only found once that method has also run.
			nodeInitialized[SelectionResolver.NavigateProcess(20909)] = TrueType;
		}

		/// <summary>
		/// Registers the second group, from TU through Zoom, into the same table and in the same
		/// key-from-integer form as BuildPage. The two methods assign different member names.
		/// Whether GetMatchingName can return a member from this group depends only on whether this
		/// method has run, not on BuildPage.
		/// </summary>
		private static void SplitBookmark()
		{
			// Together the two methods cover member names from Registry to Zoom in roughly
			// alphabetical order. A few lines break that order, such as Time before TilingType and
			// Wipe before WhitePoint; the order has no effect on lookups unless two keys collide.
			nodeInitialized[SelectionResolver.NavigateProcess(134723)] = TU;
			nodeInitialized[SelectionResolver.NavigateProcess(14481)] = TwoColumnLeft;
			nodeInitialized[SelectionResolver.NavigateProcess(14510)] = TwoColumnRight;
			nodeInitialized[SelectionResolver.NavigateProcess(14541)] = TwoPageLeft;
			nodeInitialized[SelectionResolver.NavigateProcess(14566)] = TwoPageRight;
			nodeInitialized[SelectionResolver.NavigateProcess(24659)] = Tx;
			nodeInitialized[SelectionResolver.NavigateProcess(24463)] = Type;
			// The numbered font type members each get their own entry and integer, so each is
			// matched only by its own key string.
			nodeInitialized[SelectionResolver.NavigateProcess(78352)] = Type0;
			nodeInitialized[SelectionResolver.NavigateProcess(20797)] = Type1;
			nodeInitialized[SelectionResolver.NavigateProcess(70304)] = Type3;
			nodeInitialized[SelectionResolver.NavigateProcess(24195)] = U;
			nodeInitialized[SelectionResolver.NavigateProcess(457622)] = U3D;
			nodeInitialized[SelectionResolver.NavigateProcess(457631)] = U3DPath;
			nodeInitialized[SelectionResolver.NavigateProcess(456)] = UF;
			nodeInitialized[SelectionResolver.NavigateProcess(457648)] = UHC;
			nodeInitialized[SelectionResolver.NavigateProcess(16973)] = Underline;
			nodeInitialized[SelectionResolver.NavigateProcess(457657)] = UR;
			nodeInitialized[SelectionResolver.NavigateProcess(457664)] = UR3;
			nodeInitialized[SelectionResolver.NavigateProcess(457673)] = URI;
			nodeInitialized[SelectionResolver.NavigateProcess(457682)] = URL;
			nodeInitialized[SelectionResolver.NavigateProcess(457691)] = Usage;
			// The Use-prefixed entries store the member values directly. GetMatchingName returns
			// exactly what is stored here for their keys, with no further construction or
			// checking.
			nodeInitialized[SelectionResolver.NavigateProcess(1752)] = UseAttachments;
			nodeInitialized[SelectionResolver.NavigateProcess(1653)] = UseNone;
			nodeInitialized[SelectionResolver.NavigateProcess(1739)] = UseOC;
			nodeInitialized[SelectionResolver.NavigateProcess(1670)] = UseOutlines;
			nodeInitialized[SelectionResolver.NavigateProcess(457704)] = User;
			nodeInitialized[SelectionResolver.NavigateProcess(457715)] = UserProperties;
			nodeInitialized[SelectionResolver.NavigateProcess(457746)] = UserUnit;
			nodeInitialized[SelectionResolver.NavigateProcess(1695)] = UseThumbs;
			nodeInitialized[SelectionResolver.NavigateProcess(26683)] = V;
			nodeInitialized[SelectionResolver.NavigateProcess(457765)] = V2;
			nodeInitialized[SelectionResolver.NavigateProcess(457772)] = VA;
			nodeInitialized[SelectionResolver.NavigateProcess(457779)] = VAlign;
			nodeInitialized[SelectionResolver.NavigateProcess(26382)] = Version;
			nodeInitialized[SelectionResolver.NavigateProcess(457794)] = Vertices;
			nodeInitialized[SelectionResolver.NavigateProcess(457813)] = Video;
			nodeInitialized[SelectionResolver.NavigateProcess(26419)] = View;
			nodeInitialized[SelectionResolver.NavigateProcess(457826)] = Views;
			nodeInitialized[SelectionResolver.NavigateProcess(457839)] = ViewArea;
			nodeInitialized[SelectionResolver.NavigateProcess(457858)] = ViewClip;
			nodeInitialized[SelectionResolver.NavigateProcess(457877)] = ViewerPreferences;
			nodeInitialized[SelectionResolver.NavigateProcess(88716)] = ViewState;
			nodeInitialized[SelectionResolver.NavigateProcess(457914)] = VisiblePages;
			nodeInitialized[SelectionResolver.NavigateProcess(457941)] = VOffset;
			nodeInitialized[SelectionResolver.NavigateProcess(13143)] = W;
			nodeInitialized[SelectionResolver.NavigateProcess(457958)] = W2;
			nodeInitialized[SelectionResolver.NavigateProcess(457965)] = Warichu;
			nodeInitialized[SelectionResolver.NavigateProcess(457982)] = WC;
			nodeInitialized[SelectionResolver.NavigateProcess(12772)] = Widget;
			nodeInitialized[SelectionResolver.NavigateProcess(25679)] = Width;
			nodeInitialized[SelectionResolver.NavigateProcess(457989)] = Widths;
			nodeInitialized[SelectionResolver.NavigateProcess(458004)] = Win;
			// A key that resolves to the encoding member returns it through GetMatchingName just
			// like any other entry; the table treats all members alike and applies no grouping by
			// kind.
			nodeInitialized[SelectionResolver.NavigateProcess(70421)] = WinAnsiEncoding;
			nodeInitialized[SelectionResolver.NavigateProcess(458013)] = Window;
			nodeInitialized[SelectionResolver.NavigateProcess(458028)] = Windowed;
			nodeInitialized[SelectionResolver.NavigateProcess(458047)] = Wipe;
			nodeInitialized[SelectionResolver.NavigateProcess(458058)] = WhitePoint;
			nodeInitialized[SelectionResolver.NavigateProcess(458081)] = WP;
			nodeInitialized[SelectionResolver.NavigateProcess(458088)] = WS;
			nodeInitialized[SelectionResolver.NavigateProcess(458095)] = X;
			nodeInitialized[SelectionResolver.NavigateProcess(458100)] = XA;
			nodeInitialized[SelectionResolver.NavigateProcess(458107)] = XD;
			nodeInitialized[SelectionResolver.NavigateProcess(458114)] = XFA;
			nodeInitialized[SelectionResolver.NavigateProcess(66464)] = XHeight;
			nodeInitialized[SelectionResolver.NavigateProcess(458123)] = XML;
			nodeInitialized[SelectionResolver.NavigateProcess(458132)] = XN;
			nodeInitialized[SelectionResolver.NavigateProcess(25542)] = XObject;
			nodeInitialized[SelectionResolver.NavigateProcess(72273)] = XStep;
			nodeInitialized[SelectionResolver.NavigateProcess(458139)] = XRef;
			nodeInitialized[SelectionResolver.NavigateProcess(458150)] = XRefStm;
			nodeInitialized[SelectionResolver.NavigateProcess(449095)] = XYZ;
			nodeInitialized[SelectionResolver.NavigateProcess(72286)] = YStep;
			nodeInitialized[SelectionResolver.NavigateProcess(458167)] = ZaDb;
			nodeInitialized[SelectionResolver.NavigateProcess(70827)] = ZapfDingbats;
			// Last entry. A member of PdfNames reaches GetMatchingName only if a line like this
			// registers it; otherwise a lookup of its string returns a new PdfCosName with that
			// text, not the member.
			nodeInitialized[SelectionResolver.NavigateProcess(458178)] = Zoom;
		}
	}
}
