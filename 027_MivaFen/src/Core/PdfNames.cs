/*
 * Fills a shared keyed table, syncObjectHandle, with PdfNames members. Each entry's key is
 * whatever MivaFen.Mono.ClientSettings.CloneDirectory returns for a fixed integer, and its value
 * is a static member read at the moment of assignment. The work is split across two static
 * methods: CloneDirectory adds 93 entries and Register adds 121. Both write to the same table, and
 * neither calls the other, so both must run for all 214 assignments to happen. The public
 * constructor's body is empty and calls neither method.
 */
namespace MivaFen.Core
{
    public partial class PdfNames
    {
        #region Construction
        /// <summary>
        /// The body does nothing and does not invoke either table-filling method. Because those
        /// methods are static, their entries belong to the type rather than to any PdfNames object,
        /// so this constructor itself adds nothing to the table.
        /// </summary>
        public PdfNames()
        {
        }
    /// <summary>
    /// Fills the first part of the table. The method is private by default and static, so every
    /// unqualified name it reads, including syncObjectHandle and each assigned member, must be a
    /// static member or constant reachable from PdfNames. Its name matches the ClientSettings
    /// method it calls, but every call carries the full MivaFen.Mono.ClientSettings prefix, so none
    /// of them recurse back into this method.
    /// </summary>
    static void CloneDirectory() {
// Each line stores through the indexer of syncObjectHandle. The key is whatever
// ClientSettings.CloneDirectory yields for the literal, and the value is the member's contents at
// this moment. The value is read once and not tracked afterwards, so a member that is still
// unassigned here stores its default (null for a reference type), and a later reassignment of the
// member does not reach the table.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449403)] = VerticesPerRow;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449434)] = BitsPerFlag;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449459)] = RO;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449466)] = OverlayText;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449491)] = Redact;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449506)] = VP;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449513)] = Cloud;
// The integer arguments are not in ascending order (24161 follows 449513 here). Only the pairing
// of a literal with the member on the same line matters: moving a line keeps its entry intact,
// while changing a literal changes the key. Order between lines matters only if two calls produce
// equal keys, in which case the indexer receives the later line's value last.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24161)] = LAT;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24170)] = LON;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24179)] = ALT;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449526)] = XPTS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449537)] = GPTS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449548)] = LPTS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23744)] = KM;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23758)] = USFT;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23769)] = MI;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23840)] = SQM;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23849)] = HA;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23856)] = SQKM;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23867)] = SQFT;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23878)] = SQMI;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23938)] = DEG;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23947)] = GRD;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449559)] = CMapName;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449578)] = OneByteIdentityH;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(78077)] = G;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449613)] = DigestMethod;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449640)] = DocTimeStamp;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449667)] = DSS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449676)] = Certs;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449689)] = OCSPs;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449702)] = CRLs;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449713)] = PubSec;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449728)] = AdbePkcs7S5;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449757)] = Suspects;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449776)] = Stm;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449785)] = StmOwn;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449800)] = PhoneticAlphabet;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449835)] = Phoneme;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449852)] = IDTree;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449867)] = ParentTreeNextKey;
// No line reads the table or depends on the line before it. A single entry can therefore be
// removed without affecting its neighbours, though any lookup elsewhere that uses that key will no
// longer find it.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449904)] = Layout;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449919)] = List;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449930)] = PrintField;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(74913)] = Artifact;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449953)] = Header;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449968)] = Footer;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(449983)] = BaseState;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450004)] = Configs;
// AllOn, AnyOn, AllOff and AnyOff sit on adjacent lines with nearby literals from 88406 to 88447.
// Each still gets its own key through a separate call, and no key is derived from another, so
// editing one literal leaves the other three entries unchanged.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(88419)] = AllOn;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(88406)] = AnyOn;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(88432)] = AllOff;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(88447)] = AnyOff;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450021)] = ColorTransform;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(15094)] = Normal;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450052)] = GCS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450061)] = DCS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450070)] = PDU;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23676)] = GEOGCS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23691)] = PROJCS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23656)] = EPSG;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(23667)] = WKT;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24288)] = CXY;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450079)] = Y;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24154)] = SS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24147)] = RD;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24133)] = FD;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450084)] = NumberFormat;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450111)] = RL;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24044)] = GEO;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450118)] = PtData;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450133)] = Measure;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450150)] = Viewport;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450169)] = OS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450176)] = OB;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450183)] = DIS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450192)] = TB;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450199)] = CV;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450206)] = IV;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450213)] = NP;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450220)] = NR;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450227)] = SigFieldLock;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450254)] = Yes;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450263)] = Child;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450276)] = Folder;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450291)] = Folders;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450308)] = OnInstantiate;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450337)] = GoTo3DView;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(22439)] = DeviceN;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(79150)] = DefaultForPrinting;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450360)] = PickTrayByPDFSize;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450397)] = Pagination;
// This is the method's last entry, and no check or return value follows. If any ClientSettings
// call or indexer store throws, the exception propagates out. Every earlier line of this method
// stays applied and the later ones are skipped, leaving the table partly filled.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450420)] = BatesN;
        }
/// <summary>
/// Fills the second part of the same table with the same pattern: a ClientSettings key on the left
/// and a static member on the right. No line here reads the table, so these entries do not need
/// CloneDirectory to have run first. The two methods can run in either order unless they produce a
/// shared key, where the method run later supplies the stored value.
/// </summary>
static void Register() {
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450435)] = PieceInfo;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450456)] = OPI;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450465)] = Subtype2;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450484)] = Ref;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450493)] = Matte;
// C# identifiers cannot begin with a digit, so the members from here through _3DView carry a
// leading underscore. They are ordinary static members like the rest and are stored the same way.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450506)] = _3D;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450513)] = _3DA;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450522)] = _3DAnimationStyle;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450557)] = _3DBG;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450568)] = _3DD;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450577)] = _3DRenderMode;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450604)] = _3DView;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(13138)] = A;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24350)] = AA;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(19737)] = AbsoluteColorimetric;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450619)] = AC;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450626)] = AcroForm;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(138046)] = Action;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450645)] = Activation;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(1642)] = ADBE;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450668)] = ActualText;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450691)] = AESV2;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450704)] = AESV3;
// Small literals such as 143 here and 1642 above are handled the same way as the six-digit ones.
// This method gives no meaning to the size of the argument and passes it straight to
// ClientSettings.CloneDirectory.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(143)] = AF;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450717)] = AIS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(138061)] = All;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450726)] = AllPages;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450745)] = Alt;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450754)] = Alternate;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450775)] = Alternates;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450798)] = AN;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450805)] = Animation;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(12759)] = Annot;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(16713)] = Annots;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(72897)] = AntiAlias;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24343)] = AP;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(1783)] = AppDefault;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450826)] = Art;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(13024)] = ArtBox;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(66263)] = Ascent;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24357)] = AS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450835)] = ASCII85Decode;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450864)] = ASCIIHexDecode;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450895)] = Asset;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450908)] = Assets;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450923)] = AuthEvent;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(163)] = Author;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(66376)] = AvgWidth;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(135368)] = B;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450944)] = Background;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450967)] = BaseEncoding;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(68775)] = BaseFont;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(1451)] = BaseVersion;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(450994)] = BBox;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(135238)] = BC;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451005)] = BE;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(135373)] = BG;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451012)] = BibEntry;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451031)] = BigFive;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451048)] = Binding;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451065)] = BindingMaterialName;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(77020)] = BitsPerComponent;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451106)] = BitsPerCoordinate;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(132685)] = BitsPerSample;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(135231)] = Bl;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451143)] = BlackIs1;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451162)] = BlackPoint;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451185)] = BlockQuote;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(13056)] = BleedBox;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451208)] = Blinds;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(21909)] = BM;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451223)] = Border;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451238)] = Bounds;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451253)] = Box;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24371)] = BS;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24524)] = Btn;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451262)] = ByteRange;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(12792)] = C;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451283)] = C2W;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451292)] = C0;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451299)] = C1;
// CA on this line and ca on the next are two different members because C# names are
// case-sensitive. They are paired with different literals, 17131 and 73948, so they occupy
// separate entries as long as those literals yield different keys.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(17131)] = CA;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(73948)] = ca;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(78099)] = CalGray;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(78130)] = CalRGB;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(66312)] = CapHeight;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451306)] = Caption;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451323)] = Catalog;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451340)] = Category;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451359)] = CCITTFaxDecode;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451390)] = Center;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451405)] = CenterWindow;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451432)] = Cert;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451443)] = CF;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451450)] = CFM;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(24533)] = Ch;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451459)] = CharProcs;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451480)] = CI;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(20918)] = CIDFontType0;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(20786)] = CIDFontType2;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451487)] = CIDSet;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451502)] = CIDSystemInfo;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451531)] = CIDToGIDMap;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(16795)] = Circle;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451556)] = CMD;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451565)] = CO;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451572)] = Code;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451583)] = Colors;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(1384)] = ColorSpace;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451598)] = Collection;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451621)] = CollectionField;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451654)] = CollectionItem;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451685)] = CollectionSchema;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451720)] = CollectionSort;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451751)] = CollectionSubitem;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451788)] = Columns;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451805)] = Condition;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451826)] = Configuration;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451855)] = Configurations;
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451886)] = ContactInfo;
// This is the final entry of the second method. Once both methods have run, this code has made 214
// assignments. The table holds fewer distinct entries from them if any two literals give equal
// keys and the indexer replaces rather than adds.
syncObjectHandle[MivaFen.Mono.ClientSettings.CloneDirectory(451911)] = Content;
        }
        #endregion
    }
}
