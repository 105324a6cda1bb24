/*
 * Fills the shared static table nodeInitialized with static members of PdfNames. Each member is
 * stored under the key that SelectionResolver.NavigateProcess returns for a fixed integer
 * argument. The two methods work the same way on different sets of members: on each line one
 * resolver call produces a key, and then the indexer stores the member's current value under it.
 * Neither method reads the table or returns anything. Both are private, so only code inside
 * PdfNames can run them. Line order matters only if two calls produce equal keys; with a
 * dictionary-style indexer, the later line would then decide the stored value.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// Stores the first batch of 93 entries, one per statement, with no loop or shared counter.
        /// Each statement stands alone, so a line can be added, removed or moved without touching
        /// the others. The only link between a member and its key is the integer written beside it,
        /// and nothing here checks that the pairing is right.
        /// </summary>
        private static void NavigateProcess()
        {
            // C# evaluates the table reference first, then the NavigateProcess call, then reads
            // VerticesPerRow, and only then calls the indexer setter. If the call throws, nothing
            // is stored for this line and the method stops. Entries written above stay in the
            // table, and every entry below is never written.
            nodeInitialized[SelectionResolver.NavigateProcess(449710)] = VerticesPerRow;
            nodeInitialized[SelectionResolver.NavigateProcess(449741)] = BitsPerFlag;
            // Short members such as RO are stored exactly like long ones. The key comes only from
            // the integer passed to the resolver, never from the member's name.
            nodeInitialized[SelectionResolver.NavigateProcess(449766)] = RO;
            nodeInitialized[SelectionResolver.NavigateProcess(449773)] = OverlayText;
            nodeInitialized[SelectionResolver.NavigateProcess(449798)] = Redact;
            nodeInitialized[SelectionResolver.NavigateProcess(449813)] = VP;
            nodeInitialized[SelectionResolver.NavigateProcess(449820)] = Cloud;
            // The arguments drop here from the 449xxx range to 24303, 24312 and 24321, then climb
            // back to 449833 on the next line. Each call is independent of the argument before it,
            // so mixing ranges changes nothing except which keys are produced.
            nodeInitialized[SelectionResolver.NavigateProcess(24303)] = LAT;
            nodeInitialized[SelectionResolver.NavigateProcess(24312)] = LON;
            nodeInitialized[SelectionResolver.NavigateProcess(24321)] = ALT;
            nodeInitialized[SelectionResolver.NavigateProcess(449833)] = XPTS;
            nodeInitialized[SelectionResolver.NavigateProcess(449844)] = GPTS;
            nodeInitialized[SelectionResolver.NavigateProcess(449855)] = LPTS;
            nodeInitialized[SelectionResolver.NavigateProcess(23886)] = KM;
            nodeInitialized[SelectionResolver.NavigateProcess(23900)] = USFT;
            nodeInitialized[SelectionResolver.NavigateProcess(23911)] = MI;
            nodeInitialized[SelectionResolver.NavigateProcess(23982)] = SQM;
            nodeInitialized[SelectionResolver.NavigateProcess(23991)] = HA;
            nodeInitialized[SelectionResolver.NavigateProcess(23998)] = SQKM;
            nodeInitialized[SelectionResolver.NavigateProcess(24009)] = SQFT;
            nodeInitialized[SelectionResolver.NavigateProcess(24020)] = SQMI;
            nodeInitialized[SelectionResolver.NavigateProcess(24080)] = DEG;
            nodeInitialized[SelectionResolver.NavigateProcess(24089)] = GRD;
            nodeInitialized[SelectionResolver.NavigateProcess(449866)] = CMapName;
            nodeInitialized[SelectionResolver.NavigateProcess(449885)] = OneByteIdentityH;
            nodeInitialized[SelectionResolver.NavigateProcess(78191)] = G;
            // Every line has the same two-step shape. If an argument such as 449920 were mistyped
            // by one digit, the line would still compile and still store DigestMethod, only under
            // whatever key the changed integer yields. The compiler cannot catch such a slip.
            nodeInitialized[SelectionResolver.NavigateProcess(449920)] = DigestMethod;
            nodeInitialized[SelectionResolver.NavigateProcess(449947)] = DocTimeStamp;
            nodeInitialized[SelectionResolver.NavigateProcess(449974)] = DSS;
            nodeInitialized[SelectionResolver.NavigateProcess(449983)] = Certs;
            nodeInitialized[SelectionResolver.NavigateProcess(449996)] = OCSPs;
            nodeInitialized[SelectionResolver.NavigateProcess(450009)] = CRLs;
            nodeInitialized[SelectionResolver.NavigateProcess(450020)] = PubSec;
            nodeInitialized[SelectionResolver.NavigateProcess(450035)] = AdbePkcs7S5;
            nodeInitialized[SelectionResolver.NavigateProcess(450064)] = Suspects;
            nodeInitialized[SelectionResolver.NavigateProcess(450083)] = Stm;
            nodeInitialized[SelectionResolver.NavigateProcess(450092)] = StmOwn;
            nodeInitialized[SelectionResolver.NavigateProcess(450107)] = PhoneticAlphabet;
            nodeInitialized[SelectionResolver.NavigateProcess(450142)] = Phoneme;
            nodeInitialized[SelectionResolver.NavigateProcess(450159)] = IDTree;
            nodeInitialized[SelectionResolver.NavigateProcess(450174)] = ParentTreeNextKey;
            nodeInitialized[SelectionResolver.NavigateProcess(450211)] = Layout;
            nodeInitialized[SelectionResolver.NavigateProcess(450226)] = List;
            nodeInitialized[SelectionResolver.NavigateProcess(450237)] = PrintField;
            nodeInitialized[SelectionResolver.NavigateProcess(75403)] = Artifact;
            nodeInitialized[SelectionResolver.NavigateProcess(450260)] = Header;
            nodeInitialized[SelectionResolver.NavigateProcess(450275)] = Footer;
            nodeInitialized[SelectionResolver.NavigateProcess(450290)] = BaseState;
            nodeInitialized[SelectionResolver.NavigateProcess(450311)] = Configs;
            // Line order and argument order are unrelated. AllOn comes first with 89129, yet AnyOn
            // on the next line uses the smaller 89116. Either order can change without affecting
            // the other.
            nodeInitialized[SelectionResolver.NavigateProcess(89129)] = AllOn;
            nodeInitialized[SelectionResolver.NavigateProcess(89116)] = AnyOn;
            nodeInitialized[SelectionResolver.NavigateProcess(89142)] = AllOff;
            nodeInitialized[SelectionResolver.NavigateProcess(89157)] = AnyOff;
            nodeInitialized[SelectionResolver.NavigateProcess(450328)] = ColorTransform;
            nodeInitialized[SelectionResolver.NavigateProcess(15236)] = Normal;
            nodeInitialized[SelectionResolver.NavigateProcess(450359)] = GCS;
            nodeInitialized[SelectionResolver.NavigateProcess(450368)] = DCS;
            nodeInitialized[SelectionResolver.NavigateProcess(450377)] = PDU;
            nodeInitialized[SelectionResolver.NavigateProcess(23818)] = GEOGCS;
            nodeInitialized[SelectionResolver.NavigateProcess(23833)] = PROJCS;
            nodeInitialized[SelectionResolver.NavigateProcess(23798)] = EPSG;
            nodeInitialized[SelectionResolver.NavigateProcess(23809)] = WKT;
            nodeInitialized[SelectionResolver.NavigateProcess(24430)] = CXY;
            nodeInitialized[SelectionResolver.NavigateProcess(450386)] = Y;
            nodeInitialized[SelectionResolver.NavigateProcess(24296)] = SS;
            nodeInitialized[SelectionResolver.NavigateProcess(24289)] = RD;
            nodeInitialized[SelectionResolver.NavigateProcess(24275)] = FD;
            nodeInitialized[SelectionResolver.NavigateProcess(450391)] = NumberFormat;
            nodeInitialized[SelectionResolver.NavigateProcess(450418)] = RL;
            nodeInitialized[SelectionResolver.NavigateProcess(24186)] = GEO;
            nodeInitialized[SelectionResolver.NavigateProcess(450425)] = PtData;
            nodeInitialized[SelectionResolver.NavigateProcess(450440)] = Measure;
            nodeInitialized[SelectionResolver.NavigateProcess(450457)] = Viewport;
            nodeInitialized[SelectionResolver.NavigateProcess(450476)] = OS;
            nodeInitialized[SelectionResolver.NavigateProcess(450483)] = OB;
            nodeInitialized[SelectionResolver.NavigateProcess(450490)] = DIS;
            nodeInitialized[SelectionResolver.NavigateProcess(450499)] = TB;
            nodeInitialized[SelectionResolver.NavigateProcess(450506)] = CV;
            nodeInitialized[SelectionResolver.NavigateProcess(450513)] = IV;
            nodeInitialized[SelectionResolver.NavigateProcess(450520)] = NP;
            nodeInitialized[SelectionResolver.NavigateProcess(450527)] = NR;
            nodeInitialized[SelectionResolver.NavigateProcess(450534)] = SigFieldLock;
            nodeInitialized[SelectionResolver.NavigateProcess(450561)] = Yes;
            nodeInitialized[SelectionResolver.NavigateProcess(450570)] = Child;
            nodeInitialized[SelectionResolver.NavigateProcess(450583)] = Folder;
            nodeInitialized[SelectionResolver.NavigateProcess(450598)] = Folders;
            nodeInitialized[SelectionResolver.NavigateProcess(450615)] = OnInstantiate;
            nodeInitialized[SelectionResolver.NavigateProcess(450644)] = GoTo3DView;
            nodeInitialized[SelectionResolver.NavigateProcess(22581)] = DeviceN;
            nodeInitialized[SelectionResolver.NavigateProcess(79264)] = DefaultForPrinting;
            nodeInitialized[SelectionResolver.NavigateProcess(450667)] = PickTrayByPDFSize;
            nodeInitialized[SelectionResolver.NavigateProcess(450704)] = Pagination;
            // BatesN is the last store in this batch, and the method returns right after it. A
            // caller can count on all 93 entries from this method being present only once it has
            // returned normally.
            nodeInitialized[SelectionResolver.NavigateProcess(450727)] = BatesN;
        }

        /// <summary>
        /// Stores a second batch of 121 entries in the same way as NavigateProcess above, into the
        /// same static table. If a key were produced in both methods, a dictionary-style indexer
        /// would keep the value from whichever method runs later. So the calling order of the two
        /// methods matters only in that case.
        /// </summary>
        private static void DisconnectForm()
        {
            nodeInitialized[SelectionResolver.NavigateProcess(450742)] = PieceInfo;
            nodeInitialized[SelectionResolver.NavigateProcess(450763)] = OPI;
            nodeInitialized[SelectionResolver.NavigateProcess(450772)] = Subtype2;
            nodeInitialized[SelectionResolver.NavigateProcess(450791)] = Ref;
            nodeInitialized[SelectionResolver.NavigateProcess(450800)] = Matte;
            // The members written with a leading underscore are read and stored like every other
            // member. Their keys still come only from the integer arguments.
            nodeInitialized[SelectionResolver.NavigateProcess(450813)] = _3D;
            nodeInitialized[SelectionResolver.NavigateProcess(450820)] = _3DA;
            nodeInitialized[SelectionResolver.NavigateProcess(450829)] = _3DAnimationStyle;
            nodeInitialized[SelectionResolver.NavigateProcess(450864)] = _3DBG;
            nodeInitialized[SelectionResolver.NavigateProcess(450875)] = _3DD;
            nodeInitialized[SelectionResolver.NavigateProcess(450884)] = _3DRenderMode;
            nodeInitialized[SelectionResolver.NavigateProcess(450911)] = _3DView;
            // From here on the members run mostly in alphabetical order, with exceptions such as
            // ADBE before ActualText, AS after Ascent and BlockQuote before BleedBox. That order
            // only helps reading, because each line stores its entry independently.
            nodeInitialized[SelectionResolver.NavigateProcess(13138)] = A;
            nodeInitialized[SelectionResolver.NavigateProcess(24492)] = AA;
            nodeInitialized[SelectionResolver.NavigateProcess(19879)] = AbsoluteColorimetric;
            nodeInitialized[SelectionResolver.NavigateProcess(450926)] = AC;
            nodeInitialized[SelectionResolver.NavigateProcess(450933)] = AcroForm;
            nodeInitialized[SelectionResolver.NavigateProcess(137950)] = Action;
            nodeInitialized[SelectionResolver.NavigateProcess(450952)] = Activation;
            nodeInitialized[SelectionResolver.NavigateProcess(1642)] = ADBE;
            nodeInitialized[SelectionResolver.NavigateProcess(450975)] = ActualText;
            nodeInitialized[SelectionResolver.NavigateProcess(450998)] = AESV2;
            nodeInitialized[SelectionResolver.NavigateProcess(451011)] = AESV3;
            // Arguments are not confined to one range. AF uses 143 while its neighbours use values
            // above 451000, and each is passed to the resolver in the same way.
            nodeInitialized[SelectionResolver.NavigateProcess(143)] = AF;
            nodeInitialized[SelectionResolver.NavigateProcess(451024)] = AIS;
            nodeInitialized[SelectionResolver.NavigateProcess(137965)] = All;
            nodeInitialized[SelectionResolver.NavigateProcess(451033)] = AllPages;
            nodeInitialized[SelectionResolver.NavigateProcess(451052)] = Alt;
            nodeInitialized[SelectionResolver.NavigateProcess(451061)] = Alternate;
            nodeInitialized[SelectionResolver.NavigateProcess(451082)] = Alternates;
            nodeInitialized[SelectionResolver.NavigateProcess(451105)] = AN;
            nodeInitialized[SelectionResolver.NavigateProcess(451112)] = Animation;
            nodeInitialized[SelectionResolver.NavigateProcess(12759)] = Annot;
            nodeInitialized[SelectionResolver.NavigateProcess(16855)] = Annots;
            nodeInitialized[SelectionResolver.NavigateProcess(73398)] = AntiAlias;
            nodeInitialized[SelectionResolver.NavigateProcess(24485)] = AP;
            nodeInitialized[SelectionResolver.NavigateProcess(1783)] = AppDefault;
            nodeInitialized[SelectionResolver.NavigateProcess(451133)] = Art;
            nodeInitialized[SelectionResolver.NavigateProcess(13024)] = ArtBox;
            nodeInitialized[SelectionResolver.NavigateProcess(66394)] = Ascent;
            nodeInitialized[SelectionResolver.NavigateProcess(24499)] = AS;
            nodeInitialized[SelectionResolver.NavigateProcess(451142)] = ASCII85Decode;
            nodeInitialized[SelectionResolver.NavigateProcess(451171)] = ASCIIHexDecode;
            nodeInitialized[SelectionResolver.NavigateProcess(451202)] = Asset;
            nodeInitialized[SelectionResolver.NavigateProcess(451215)] = Assets;
            nodeInitialized[SelectionResolver.NavigateProcess(451230)] = AuthEvent;
            nodeInitialized[SelectionResolver.NavigateProcess(163)] = Author;
            nodeInitialized[SelectionResolver.NavigateProcess(66507)] = AvgWidth;
            nodeInitialized[SelectionResolver.NavigateProcess(135272)] = B;
            nodeInitialized[SelectionResolver.NavigateProcess(451251)] = Background;
            nodeInitialized[SelectionResolver.NavigateProcess(451274)] = BaseEncoding;
            nodeInitialized[SelectionResolver.NavigateProcess(68906)] = BaseFont;
            nodeInitialized[SelectionResolver.NavigateProcess(1451)] = BaseVersion;
            nodeInitialized[SelectionResolver.NavigateProcess(451301)] = BBox;
            nodeInitialized[SelectionResolver.NavigateProcess(135142)] = BC;
            nodeInitialized[SelectionResolver.NavigateProcess(451312)] = BE;
            nodeInitialized[SelectionResolver.NavigateProcess(135277)] = BG;
            nodeInitialized[SelectionResolver.NavigateProcess(451319)] = BibEntry;
            nodeInitialized[SelectionResolver.NavigateProcess(451338)] = BigFive;
            nodeInitialized[SelectionResolver.NavigateProcess(451355)] = Binding;
            nodeInitialized[SelectionResolver.NavigateProcess(451372)] = BindingMaterialName;
            nodeInitialized[SelectionResolver.NavigateProcess(77510)] = BitsPerComponent;
            nodeInitialized[SelectionResolver.NavigateProcess(451413)] = BitsPerCoordinate;
            nodeInitialized[SelectionResolver.NavigateProcess(132589)] = BitsPerSample;
            nodeInitialized[SelectionResolver.NavigateProcess(135135)] = Bl;
            nodeInitialized[SelectionResolver.NavigateProcess(451450)] = BlackIs1;
            nodeInitialized[SelectionResolver.NavigateProcess(451469)] = BlackPoint;
            nodeInitialized[SelectionResolver.NavigateProcess(451492)] = BlockQuote;
            nodeInitialized[SelectionResolver.NavigateProcess(13056)] = BleedBox;
            nodeInitialized[SelectionResolver.NavigateProcess(451515)] = Blinds;
            nodeInitialized[SelectionResolver.NavigateProcess(22051)] = BM;
            nodeInitialized[SelectionResolver.NavigateProcess(451530)] = Border;
            nodeInitialized[SelectionResolver.NavigateProcess(451545)] = Bounds;
            nodeInitialized[SelectionResolver.NavigateProcess(451560)] = Box;
            nodeInitialized[SelectionResolver.NavigateProcess(24513)] = BS;
            nodeInitialized[SelectionResolver.NavigateProcess(24666)] = Btn;
            nodeInitialized[SelectionResolver.NavigateProcess(451569)] = ByteRange;
            nodeInitialized[SelectionResolver.NavigateProcess(12792)] = C;
            nodeInitialized[SelectionResolver.NavigateProcess(451590)] = C2W;
            nodeInitialized[SelectionResolver.NavigateProcess(451599)] = C0;
            nodeInitialized[SelectionResolver.NavigateProcess(451606)] = C1;
            // CA and ca are two distinct members, because C# names are case-sensitive. They are
            // passed different arguments, 17273 and 74449, so each is stored through its own
            // resolver call.
            nodeInitialized[SelectionResolver.NavigateProcess(17273)] = CA;
            nodeInitialized[SelectionResolver.NavigateProcess(74449)] = ca;
            nodeInitialized[SelectionResolver.NavigateProcess(78227)] = CalGray;
            nodeInitialized[SelectionResolver.NavigateProcess(78244)] = CalRGB;
            nodeInitialized[SelectionResolver.NavigateProcess(66443)] = CapHeight;
            nodeInitialized[SelectionResolver.NavigateProcess(451613)] = Caption;
            nodeInitialized[SelectionResolver.NavigateProcess(451630)] = Catalog;
            nodeInitialized[SelectionResolver.NavigateProcess(451647)] = Category;
            // This method does no grouping or batching. The number of resolver calls equals the
            // number of statements, 121 here, and each call happens once per run.
            nodeInitialized[SelectionResolver.NavigateProcess(451666)] = CCITTFaxDecode;
            nodeInitialized[SelectionResolver.NavigateProcess(451697)] = Center;
            nodeInitialized[SelectionResolver.NavigateProcess(451712)] = CenterWindow;
            nodeInitialized[SelectionResolver.NavigateProcess(451739)] = Cert;
            nodeInitialized[SelectionResolver.NavigateProcess(451750)] = CF;
            nodeInitialized[SelectionResolver.NavigateProcess(451757)] = CFM;
            nodeInitialized[SelectionResolver.NavigateProcess(24675)] = Ch;
            nodeInitialized[SelectionResolver.NavigateProcess(451766)] = CharProcs;
            nodeInitialized[SelectionResolver.NavigateProcess(451787)] = CI;
            nodeInitialized[SelectionResolver.NavigateProcess(21060)] = CIDFontType0;
            nodeInitialized[SelectionResolver.NavigateProcess(20928)] = CIDFontType2;
            nodeInitialized[SelectionResolver.NavigateProcess(451794)] = CIDSet;
            nodeInitialized[SelectionResolver.NavigateProcess(451809)] = CIDSystemInfo;
            nodeInitialized[SelectionResolver.NavigateProcess(451838)] = CIDToGIDMap;
            nodeInitialized[SelectionResolver.NavigateProcess(16937)] = Circle;
            nodeInitialized[SelectionResolver.NavigateProcess(451863)] = CMD;
            nodeInitialized[SelectionResolver.NavigateProcess(451872)] = CO;
            nodeInitialized[SelectionResolver.NavigateProcess(451879)] = Code;
            nodeInitialized[SelectionResolver.NavigateProcess(451890)] = Colors;
            // ColorSpace sits before Collection, out of alphabetical order. This has no effect,
            // because no line depends on the position of another.
            nodeInitialized[SelectionResolver.NavigateProcess(1384)] = ColorSpace;
            nodeInitialized[SelectionResolver.NavigateProcess(451905)] = Collection;
            nodeInitialized[SelectionResolver.NavigateProcess(451928)] = CollectionField;
            nodeInitialized[SelectionResolver.NavigateProcess(451961)] = CollectionItem;
            nodeInitialized[SelectionResolver.NavigateProcess(451992)] = CollectionSchema;
            nodeInitialized[SelectionResolver.NavigateProcess(452027)] = CollectionSort;
            nodeInitialized[SelectionResolver.NavigateProcess(452058)] = CollectionSubitem;
            nodeInitialized[SelectionResolver.NavigateProcess(452095)] = Columns;
            nodeInitialized[SelectionResolver.NavigateProcess(452112)] = Condition;
            nodeInitialized[SelectionResolver.NavigateProcess(452133)] = Configuration;
            nodeInitialized[SelectionResolver.NavigateProcess(452162)] = Configurations;
            nodeInitialized[SelectionResolver.NavigateProcess(452193)] = ContactInfo;
            // Content ends the second batch. To add a member, add one line with its own argument
            // in either method; no count or index ties the lines together.
            nodeInitialized[SelectionResolver.NavigateProcess(452218)] = Content;
        }
    }
}
