/*
 * Fills the shared handlerHeader table: each entry is keyed by the result of
 * Wpf.MemoryInfo.BatchBuildMethod for an integer argument and holds one of the class's own
 * members. The work is split across two parameterless private static methods, BatchBuildMethod and
 * GenerateIcon, each a flat run of independent assignments with no branching, loops or return
 * value. Neither method creates handlerHeader, so the table must already exist before either runs.
 * Only code inside PdfNames can call them, and the entries they write become visible to every
 * later lookup made through the same static table.
 */
namespace MivaFen.Core;

public partial class PdfNames
{
    /// <summary>
    /// Registers the first batch of entries, one assignment per line, each done the same way: call
    /// Wpf.MemoryInfo.BatchBuildMethod with a literal, then store the named member under whatever
    /// key comes back. handlerHeader is used without an instance inside a static method, so it must
    /// be a static member; the entries therefore belong to the type and outlive any single PdfNames
    /// object. If handlerHeader is null when this runs, the first indexer access throws a
    /// NullReferenceException and nothing after that line is stored. Calling this method does not
    /// clear or replace the table; it only adds or overwrites entries.
    /// </summary>
    private static void BatchBuildMethod()
    {
        // Worked case: BatchBuildMethod(451268) is evaluated first, and VerticesPerRow is then
        // stored under the key it returns. Each line repeats that two-step pattern and depends on
        // no other line, so a line can be added or removed without touching the rest.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451268)] = VerticesPerRow;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451299)] = BitsPerFlag;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451324)] = RO;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451331)] = OverlayText;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451356)] = Redact;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451371)] = VP;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451378)] = Cloud;
        // The literal arguments are not in ascending order. Most climb from 451268 towards 452285,
        // but values from a lower range, such as 23650, 23659 and 23668 here, are placed between
        // them. Since each call stands alone, reordering lines changes nothing unless two calls
        // produce keys that the table treats as equal.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23650)] = LAT;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23659)] = LON;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23668)] = ALT;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451391)] = XPTS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451402)] = GPTS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451413)] = LPTS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23233)] = KM;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23247)] = USFT;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23258)] = MI;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23329)] = SQM;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23338)] = HA;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23345)] = SQKM;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23356)] = SQFT;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23367)] = SQMI;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23427)] = DEG;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23436)] = GRD;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451424)] = CMapName;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451443)] = OneByteIdentityH;
        // The right-hand names are read without an instance, so each must be a static member or
        // constant that this class can reach. Whatever value such a member holds at the moment
        // this line runs is the value that gets stored.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(35157)] = G;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451478)] = DigestMethod;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451505)] = DocTimeStamp;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451532)] = DSS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451541)] = Certs;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451554)] = OCSPs;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451567)] = CRLs;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451578)] = PubSec;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451593)] = AdbePkcs7S5;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451622)] = Suspects;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451641)] = Stm;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451650)] = StmOwn;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451665)] = PhoneticAlphabet;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451700)] = Phoneme;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451717)] = IDTree;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451732)] = ParentTreeNextKey;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451769)] = Layout;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451784)] = List;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451795)] = PrintField;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(78338)] = Artifact;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451818)] = Header;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451833)] = Footer;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451848)] = BaseState;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451869)] = Configs;
        // The arguments stay out of order even within a small group: 88576 comes before 88563
        // here. Keep each argument paired with its own member when editing. The key is derived
        // only from the argument, so moving an argument to a different line files the entry under
        // a different member.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(88576)] = AllOn;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(88563)] = AnyOn;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(88589)] = AllOff;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(88604)] = AnyOff;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451886)] = ColorTransform;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(21390)] = Normal;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451917)] = GCS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451926)] = DCS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451935)] = PDU;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23165)] = GEOGCS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23180)] = PROJCS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23145)] = EPSG;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23156)] = WKT;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23777)] = CXY;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451944)] = Y;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23643)] = SS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23636)] = RD;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23622)] = FD;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451949)] = NumberFormat;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451976)] = RL;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23533)] = GEO;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451983)] = PtData;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(451998)] = Measure;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452015)] = Viewport;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452034)] = OS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452041)] = OB;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452048)] = DIS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452057)] = TB;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452064)] = CV;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452071)] = IV;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452078)] = NP;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452085)] = NR;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452092)] = SigFieldLock;
        // No argument literal appears twice across the two methods. Any collision between entries
        // could therefore come only from BatchBuildMethod returning equal keys for different
        // inputs; the arguments themselves never repeat.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452119)] = Yes;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452128)] = Child;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452141)] = Folder;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452156)] = Folders;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452173)] = OnInstantiate;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452202)] = GoTo3DView;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(21928)] = DeviceN;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(75078)] = DefaultForPrinting;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452225)] = PickTrayByPDFSize;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452262)] = Pagination;
        // This is the last entry of the first batch. Anything that reads handlerHeader for these
        // members before this method has finished will not find the later entries, so this method
        // must run to completion before such reads.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452285)] = BatesN;
    }

    /// <summary>
    /// Registers the second batch into the same handlerHeader table, using the identical pattern of
    /// one BatchBuildMethod key per member. Most of these members are listed in alphabetical order
    /// by name, from _3D through Content. The literal arguments are not sorted, however, and jump
    /// between ranges, for example from 13687 to 23839 to 19211. The two methods touch the same
    /// table and neither reads it, so they can run in either order. An entry whose key equals one
    /// already present is stored through the indexer like any other assignment.
    /// </summary>
    private static void GenerateIcon()
    {
        // The arguments in this method continue upward from where the first method stopped (452285
        // there, 452300 here), and are again interleaved with smaller values. Each line, as
        // before, evaluates its key first and then assigns the member.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452300)] = PieceInfo;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452321)] = OPI;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452330)] = Subtype2;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452349)] = Ref;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452358)] = Matte;
        // Members whose names begin with a digit carry a leading underscore, such as _3D, because
        // a C# identifier cannot start with a digit. The key they are stored under comes only from
        // the call's result and is not derived from the member name.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452371)] = _3D;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452378)] = _3DA;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452387)] = _3DAnimationStyle;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452422)] = _3DBG;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452433)] = _3DD;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452442)] = _3DRenderMode;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452469)] = _3DView;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(13687)] = A;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23839)] = AA;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(19211)] = AbsoluteColorimetric;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452484)] = AC;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(450426)] = AcroForm;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(138380)] = Action;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452491)] = Activation;
        // This line breaks the alphabetical run by placing ADBE before ActualText. The order of
        // lines has no effect on lookups, so lines like this can be kept where they are or moved
        // freely.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(1808)] = ADBE;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452514)] = ActualText;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452537)] = AESV2;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452550)] = AESV3;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(214)] = AF;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452563)] = AIS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(138395)] = All;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452572)] = AllPages;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452591)] = Alt;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452600)] = Alternate;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452621)] = Alternates;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452644)] = AN;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452651)] = Animation;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(13308)] = Annot;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(16187)] = Annots;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(81544)] = AntiAlias;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23832)] = AP;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(1949)] = AppDefault;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452672)] = Art;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(13573)] = ArtBox;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(69242)] = Ascent;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23846)] = AS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452681)] = ASCII85Decode;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452710)] = ASCIIHexDecode;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452741)] = Asset;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452754)] = Assets;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452769)] = AuthEvent;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(234)] = Author;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(69355)] = AvgWidth;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(135546)] = B;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452790)] = Background;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452813)] = BaseEncoding;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(71659)] = BaseFont;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(1617)] = BaseVersion;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452840)] = BBox;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(135416)] = BC;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452851)] = BE;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(135551)] = BG;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452858)] = BibEntry;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452877)] = BigFive;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452894)] = Binding;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452911)] = BindingMaterialName;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(75117)] = BitsPerComponent;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452952)] = BitsPerCoordinate;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(132825)] = BitsPerSample;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(135409)] = Bl;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(452989)] = BlackIs1;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453008)] = BlackPoint;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453031)] = BlockQuote;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(13605)] = BleedBox;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453054)] = Blinds;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(21383)] = BM;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453069)] = Border;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453084)] = Bounds;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453099)] = Box;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(23860)] = BS;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(24013)] = Btn;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453108)] = ByteRange;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(13341)] = C;
        // C2W comes before C0 and C1 in this run, another break in the alphabetical order. Each of
        // the three lines has its own distinct argument, so they write three separate entries,
        // provided the returned keys differ.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453129)] = C2W;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453138)] = C0;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453145)] = C1;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(16605)] = CA;
        // CA and ca are two different members because C# identifiers are case-sensitive. They are
        // passed different arguments, 16605 and 77387, so each gets its own key rather than
        // overwriting the other.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(77387)] = ca;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(35198)] = CalGray;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(35229)] = CalRGB;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(69291)] = CapHeight;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453152)] = Caption;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453169)] = Catalog;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453186)] = Category;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453205)] = CCITTFaxDecode;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453236)] = Center;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453251)] = CenterWindow;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453278)] = Cert;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453289)] = CF;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453296)] = CFM;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(24022)] = Ch;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453305)] = CharProcs;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453326)] = CI;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(20392)] = CIDFontType0;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(20260)] = CIDFontType2;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453333)] = CIDSet;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453348)] = CIDSystemInfo;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453377)] = CIDToGIDMap;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(16269)] = Circle;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453402)] = CMD;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453411)] = CO;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453418)] = Code;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453429)] = Colors;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(1550)] = ColorSpace;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453444)] = Collection;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453467)] = CollectionField;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453500)] = CollectionItem;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453531)] = CollectionSchema;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453566)] = CollectionSort;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453597)] = CollectionSubitem;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453634)] = Columns;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453651)] = Condition;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453672)] = Configuration;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453701)] = Configurations;
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453732)] = ContactInfo;
        // This is the final entry of the second batch. Code that relies on any member from this
        // method being present in handlerHeader must run only after this method has returned.
        handlerHeader[Wpf.MemoryInfo.BatchBuildMethod(453757)] = Content;
    }
}
