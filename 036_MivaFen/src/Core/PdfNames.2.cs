/*
 * Fills the shared static table lastFont with name members. Each entry's key is whatever
 * MivaFen.Win.ActivatorEditor.ConnectActivity returns for a fixed numeric argument, and each value
 * is a member referenced by its bare name. ConnectActivity and RegisterClient each write one fixed
 * batch of pairs as a straight run of index assignments, with no branching, reading or return
 * value. The two methods share nothing but lastFont and neither relies on the other having run.
 * Across both methods the 484xxx–486xxx arguments rise without a break, from 484448 to 486914,
 * while smaller arguments are mixed in between them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// Writes the first batch, VerticesPerRow through BatesN. Every call names its full
        /// MivaFen.Win.ActivatorEditor path, and it has to. This method is also called
        /// ConnectActivity and takes no parameters. An unqualified ConnectActivity(484448) inside
        /// PdfNames would find this method first, stop looking there, and then fail to compile
        /// because the argument count doesn't match.
        /// </summary>
        private static void ConnectActivity()
        {
            // On each line the key is computed first and then assigned. Here VerticesPerRow is
            // stored under the key ConnectActivity returns for 484448. If lastFont is a
            // Dictionary, indexer assignment replaces an entry whose key already exists instead of
            // throwing as Add would. So two arguments that yield equal keys would leave only the
            // later member, with no error.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484448)] = VerticesPerRow;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484479)] = BitsPerFlag;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484504)] = RO;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484511)] = OverlayText;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484536)] = Redact;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484551)] = VP;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484558)] = Cloud;
            // LAT, LON and ALT take 23650, 23659 and 23668, well below the surrounding 484xxx run.
            // The order of lines doesn't change the final table unless two arguments produce the
            // same key.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23650)] = LAT;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23659)] = LON;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23668)] = ALT;
            // XPTS, GPTS and LPTS go back to the rising run at 484571, 484582 and 484593. They
            // continue upward from the 484558 that Cloud used before the lower arguments above.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484571)] = XPTS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484582)] = GPTS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484593)] = LPTS;
            // KM through GRD all take arguments between 23233 and 23436. These rise line by line,
            // but each is still far below the run they interrupt.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23233)] = KM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23247)] = USFT;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23258)] = MI;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23329)] = SQM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23338)] = HA;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23345)] = SQKM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23356)] = SQFT;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23367)] = SQMI;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23427)] = DEG;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23436)] = GRD;
            // CMapName and OneByteIdentityH pick the rising run back up at 484604 and 484623. Up
            // to the end of the method it is broken only by the lower arguments given to G,
            // Artifact, AllOn through AnyOff, Normal, GEOGCS through CXY, SS through FD, GEO,
            // GoTo3DView, DeviceN and DefaultForPrinting.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484604)] = CMapName;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484623)] = OneByteIdentityH;
            // G takes 35373, one of the scattered low arguments. DigestMethod on the next line
            // resumes the run at 484658.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(35373)] = G;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484658)] = DigestMethod;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484685)] = DocTimeStamp;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484712)] = DSS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484721)] = Certs;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484734)] = OCSPs;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484747)] = CRLs;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484758)] = PubSec;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484773)] = AdbePkcs7S5;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484802)] = Suspects;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484821)] = Stm;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484830)] = StmOwn;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484845)] = PhoneticAlphabet;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484880)] = Phoneme;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484897)] = IDTree;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484912)] = ParentTreeNextKey;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484949)] = Layout;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484964)] = List;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484975)] = PrintField;
            // Artifact takes 78539 between Footer's neighbours 484975 and 484998. The entry is
            // still written under its own key like any other.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(78539)] = Artifact;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(484998)] = Header;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485013)] = Footer;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485028)] = BaseState;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485049)] = Configs;
            // AllOn is listed before AnyOn even though its argument, 88696, is larger than AnyOn's
            // 88683. Each pair still gets its own key, so this order has no effect on what the
            // table holds.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(88696)] = AllOn;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(88683)] = AnyOn;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(88709)] = AllOff;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(88724)] = AnyOff;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485066)] = ColorTransform;
            // Normal takes 21390, below the run on either side of it. GCS, DCS and PDU then
            // continue the run at 485097, 485106 and 485115.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(21390)] = Normal;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485097)] = GCS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485106)] = DCS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485115)] = PDU;
            // GEOGCS, PROJCS, EPSG, WKT and CXY take 23165, 23180, 23145, 23156 and 23777. These
            // are not in ascending order even among themselves, which again changes nothing unless
            // keys collide.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23165)] = GEOGCS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23180)] = PROJCS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23145)] = EPSG;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23156)] = WKT;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23777)] = CXY;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485124)] = Y;
            // SS, RD and FD take 23643, 23636 and 23622, descending line by line. NumberFormat
            // then returns to the run at 485129.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23643)] = SS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23636)] = RD;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23622)] = FD;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485129)] = NumberFormat;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485156)] = RL;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(23533)] = GEO;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485163)] = PtData;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485178)] = Measure;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485195)] = Viewport;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485214)] = OS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485221)] = OB;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485228)] = DIS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485237)] = TB;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485244)] = CV;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485251)] = IV;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485258)] = NP;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485265)] = NR;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485272)] = SigFieldLock;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485299)] = Yes;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485308)] = Child;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485321)] = Folder;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485336)] = Folders;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485353)] = OnInstantiate;
            // GoTo3DView takes 171797, DeviceN 21928 and DefaultForPrinting 75964. All three sit
            // inside the final stretch of the run, which ends at 485442.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171797)] = GoTo3DView;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(21928)] = DeviceN;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(75964)] = DefaultForPrinting;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485382)] = PickTrayByPDFSize;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485419)] = Pagination;
            // BatesN is the last entry of this batch. If any ConnectActivity call or index
            // assignment above throws, the method stops there. Entries written before that point
            // stay in lastFont and later ones are never added, so the table can be left with only
            // part of this batch.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485442)] = BatesN;
        }

        /// <summary>
        /// Writes the second batch, PieceInfo through Content. Its first argument, 485457, follows
        /// right after the 485442 that ended the other method's run. The calls need the full
        /// ActivatorEditor path here too, because a bare ConnectActivity inside PdfNames would find
        /// the parameterless method above. That method has no return value for an indexer to use.
        /// </summary>
        private static void RegisterClient()
        {
            // PieceInfo through _3DView take rising arguments from 485457 to 485626, with no lower
            // values between them.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485457)] = PieceInfo;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485478)] = OPI;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485487)] = Subtype2;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485506)] = Ref;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485515)] = Matte;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485528)] = _3D;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485535)] = _3DA;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485544)] = _3DAnimationStyle;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485579)] = _3DBG;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485590)] = _3DD;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485599)] = _3DRenderMode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485626)] = _3DView;
            // From A onward, low arguments are mixed into the run again: 13687 here, 25303 for AA
            // and 19211 for AbsoluteColorimetric. Each still maps to a key of its own.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13687)] = A;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25303)] = AA;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(19211)] = AbsoluteColorimetric;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485641)] = AC;
            // AcroForm takes 483655. That is below 484448, where the run starts, so this argument
            // belongs to neither the run nor the small scattered values.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(483655)] = AcroForm;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171010)] = Action;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485648)] = Activation;
            // ADBE takes 1808. Together with AF at 820, Author at 827, BaseVersion at 1617 and
            // AppDefault at 1949, it is among the smallest arguments in either method.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1808)] = ADBE;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485671)] = ActualText;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485694)] = AESV2;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485707)] = AESV3;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(820)] = AF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485720)] = AIS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(171025)] = All;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485729)] = AllPages;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485748)] = Alt;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485757)] = Alternate;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485778)] = Alternates;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485801)] = AN;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485808)] = Animation;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13308)] = Annot;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16187)] = Annots;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(81745)] = AntiAlias;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25296)] = AP;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1949)] = AppDefault;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485829)] = Art;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13573)] = ArtBox;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(69458)] = Ascent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25310)] = AS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485838)] = ASCII85Decode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485867)] = ASCIIHexDecode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485898)] = Asset;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485911)] = Assets;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485926)] = AuthEvent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(827)] = Author;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(69571)] = AvgWidth;
            // B, BC, BG and Bl take 168176, 168046, 168181 and 168039. These sit close together
            // but are written in no ascending order.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(168176)] = B;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485947)] = Background;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485970)] = BaseEncoding;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(71970)] = BaseFont;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(1617)] = BaseVersion;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(485997)] = BBox;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(168046)] = BC;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486008)] = BE;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(168181)] = BG;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486015)] = BibEntry;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486034)] = BigFive;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486051)] = Binding;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486068)] = BindingMaterialName;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(76003)] = BitsPerComponent;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486109)] = BitsPerCoordinate;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(165086)] = BitsPerSample;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(168039)] = Bl;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486146)] = BlackIs1;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486165)] = BlackPoint;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486188)] = BlockQuote;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13605)] = BleedBox;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486211)] = Blinds;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(21383)] = BM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486226)] = Border;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486241)] = Bounds;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486256)] = Box;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25324)] = BS;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25477)] = Btn;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486265)] = ByteRange;
            // C takes 13341. The run continues right after it with C2W, C0 and C1 at 486286,
            // 486295 and 486302.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(13341)] = C;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486286)] = C2W;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486295)] = C0;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486302)] = C1;
            // CA and ca are separate members with separate arguments, 16605 and 77588. They stay
            // separate entries only while ConnectActivity gives them keys that differ under
            // whatever comparison lastFont applies.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16605)] = CA;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(77588)] = ca;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(35414)] = CalGray;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(35445)] = CalRGB;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(69507)] = CapHeight;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486309)] = Caption;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486326)] = Catalog;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486343)] = Category;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486362)] = CCITTFaxDecode;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486393)] = Center;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486408)] = CenterWindow;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486435)] = Cert;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486446)] = CF;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486453)] = CFM;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(25486)] = Ch;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486462)] = CharProcs;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486483)] = CI;
            // CIDFontType0 takes 20392 and CIDFontType2 takes 20260. The later line has the
            // smaller argument, which has no effect on the entries.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(20392)] = CIDFontType0;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(20260)] = CIDFontType2;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486490)] = CIDSet;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486505)] = CIDSystemInfo;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486534)] = CIDToGIDMap;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(16269)] = Circle;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486559)] = CMD;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486568)] = CO;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486575)] = Code;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486586)] = Colors;
            // ColorSpace takes 528, the smallest argument anywhere in the two batches. It sits
            // between Colors at 486586 and Collection at 486601.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(528)] = ColorSpace;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486601)] = Collection;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486624)] = CollectionField;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486657)] = CollectionItem;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486688)] = CollectionSchema;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486723)] = CollectionSort;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486754)] = CollectionSubitem;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486791)] = Columns;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486808)] = Condition;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486829)] = Configuration;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486858)] = Configurations;
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486889)] = ContactInfo;
            // Content, at 486914, is the last entry and the highest argument in either method. As
            // in the other batch, an exception partway through would leave only the entries before
            // it in place.
            lastFont[MivaFen.Win.ActivatorEditor.ConnectActivity(486914)] = Content;
        }
    }
}
