/*
 * Fills the shared static table addressInstance with the class's static name fields. Each field is
 * stored under the key that FileCollection.DetachQueue returns for a fixed integer. DetachQueue
 * and ExtractWindow both consist only of such indexer writes: neither reads the table back or
 * returns a value. Because they write into the same table, their effects add up, and when two
 * writes produce equal keys the later one decides the stored value. The static fields must already
 * hold their intended values before either method runs, since each line stores whatever its field
 * holds at that moment.
 */
using System;
using System.Collections.Generic;
using MivaFen.Cryptography;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core
{
    /// <summary>
    /// Contains PDF names.
    /// </summary>
    public partial class PdfNames
    {
        /// <summary>
        /// Registers 93 names, one per statement, all following one pattern.
        /// FileCollection.DetachQueue is called with a fixed integer to get the key, and the
        /// matching static field is then assigned to that key in addressInstance. The method keeps
        /// no state of its own and reads nothing, so running it a second time writes the same keys
        /// again. If addressInstance is a Dictionary, an indexer write replaces an existing entry
        /// instead of throwing the way Add would, so a repeat run leaves the entry count unchanged.
        /// </summary>
        private static void DetachQueue()
        {
            // The key depends only on the integer passed to FileCollection.DetachQueue, not on the
            // field named on the right. Renaming a field therefore leaves its key unchanged.
            // Changing the integer, by contrast, moves the field under a different key, and any
            // lookup using the old key would no longer find it.
            addressInstance[FileCollection.DetachQueue(449710)] = VerticesPerRow;
            addressInstance[FileCollection.DetachQueue(449741)] = BitsPerFlag;
            addressInstance[FileCollection.DetachQueue(449766)] = RO;
            addressInstance[FileCollection.DetachQueue(449773)] = OverlayText;
            addressInstance[FileCollection.DetachQueue(449798)] = Redact;
            addressInstance[FileCollection.DetachQueue(449813)] = VP;
            addressInstance[FileCollection.DetachQueue(449820)] = Cloud;
            // Statements here follow neither field-name order nor argument order: small and large
            // integers are interleaved throughout. The position of a line matters only when it
            // produces the same key as another line, because the one that runs last wins.
            addressInstance[FileCollection.DetachQueue(24303)] = LAT;
            addressInstance[FileCollection.DetachQueue(24312)] = LON;
            addressInstance[FileCollection.DetachQueue(24321)] = ALT;
            addressInstance[FileCollection.DetachQueue(449833)] = XPTS;
            addressInstance[FileCollection.DetachQueue(449844)] = GPTS;
            addressInstance[FileCollection.DetachQueue(449855)] = LPTS;
            addressInstance[FileCollection.DetachQueue(23886)] = KM;
            addressInstance[FileCollection.DetachQueue(23900)] = USFT;
            addressInstance[FileCollection.DetachQueue(23911)] = MI;
            addressInstance[FileCollection.DetachQueue(23982)] = SQM;
            addressInstance[FileCollection.DetachQueue(23991)] = HA;
            addressInstance[FileCollection.DetachQueue(23998)] = SQKM;
            addressInstance[FileCollection.DetachQueue(24009)] = SQFT;
            addressInstance[FileCollection.DetachQueue(24020)] = SQMI;
            addressInstance[FileCollection.DetachQueue(24080)] = DEG;
            addressInstance[FileCollection.DetachQueue(24089)] = GRD;
            addressInstance[FileCollection.DetachQueue(449866)] = CMapName;
            // A field assigned here while still null would be stored as null, not skipped, so a
            // later lookup on this key would find an entry whose value is null.
            addressInstance[FileCollection.DetachQueue(449885)] = OneByteIdentityH;
            addressInstance[FileCollection.DetachQueue(78191)] = G;
            addressInstance[FileCollection.DetachQueue(449920)] = DigestMethod;
            addressInstance[FileCollection.DetachQueue(449947)] = DocTimeStamp;
            addressInstance[FileCollection.DetachQueue(449974)] = DSS;
            addressInstance[FileCollection.DetachQueue(449983)] = Certs;
            addressInstance[FileCollection.DetachQueue(449996)] = OCSPs;
            addressInstance[FileCollection.DetachQueue(450009)] = CRLs;
            addressInstance[FileCollection.DetachQueue(450020)] = PubSec;
            addressInstance[FileCollection.DetachQueue(450035)] = AdbePkcs7S5;
            addressInstance[FileCollection.DetachQueue(450064)] = Suspects;
            addressInstance[FileCollection.DetachQueue(450083)] = Stm;
            addressInstance[FileCollection.DetachQueue(450092)] = StmOwn;
            addressInstance[FileCollection.DetachQueue(450107)] = PhoneticAlphabet;
            addressInstance[FileCollection.DetachQueue(450142)] = Phoneme;
            addressInstance[FileCollection.DetachQueue(450159)] = IDTree;
            addressInstance[FileCollection.DetachQueue(450174)] = ParentTreeNextKey;
            addressInstance[FileCollection.DetachQueue(450211)] = Layout;
            addressInstance[FileCollection.DetachQueue(450226)] = List;
            addressInstance[FileCollection.DetachQueue(450237)] = PrintField;
            addressInstance[FileCollection.DetachQueue(75403)] = Artifact;
            addressInstance[FileCollection.DetachQueue(450260)] = Header;
            addressInstance[FileCollection.DetachQueue(450275)] = Footer;
            addressInstance[FileCollection.DetachQueue(450290)] = BaseState;
            addressInstance[FileCollection.DetachQueue(450311)] = Configs;
            // These four entries sit together in the source, but each still gets an independent
            // key from its own integer. Reordering them has no effect unless two of them produce
            // the same key.
            addressInstance[FileCollection.DetachQueue(89129)] = AllOn;
            addressInstance[FileCollection.DetachQueue(89116)] = AnyOn;
            addressInstance[FileCollection.DetachQueue(89142)] = AllOff;
            addressInstance[FileCollection.DetachQueue(89157)] = AnyOff;
            addressInstance[FileCollection.DetachQueue(450328)] = ColorTransform;
            addressInstance[FileCollection.DetachQueue(15236)] = Normal;
            addressInstance[FileCollection.DetachQueue(450359)] = GCS;
            addressInstance[FileCollection.DetachQueue(450368)] = DCS;
            addressInstance[FileCollection.DetachQueue(450377)] = PDU;
            addressInstance[FileCollection.DetachQueue(23818)] = GEOGCS;
            addressInstance[FileCollection.DetachQueue(23833)] = PROJCS;
            addressInstance[FileCollection.DetachQueue(23798)] = EPSG;
            addressInstance[FileCollection.DetachQueue(23809)] = WKT;
            addressInstance[FileCollection.DetachQueue(24430)] = CXY;
            addressInstance[FileCollection.DetachQueue(450386)] = Y;
            addressInstance[FileCollection.DetachQueue(24296)] = SS;
            addressInstance[FileCollection.DetachQueue(24289)] = RD;
            addressInstance[FileCollection.DetachQueue(24275)] = FD;
            addressInstance[FileCollection.DetachQueue(450391)] = NumberFormat;
            addressInstance[FileCollection.DetachQueue(450418)] = RL;
            addressInstance[FileCollection.DetachQueue(24186)] = GEO;
            addressInstance[FileCollection.DetachQueue(450425)] = PtData;
            addressInstance[FileCollection.DetachQueue(450440)] = Measure;
            addressInstance[FileCollection.DetachQueue(450457)] = Viewport;
            addressInstance[FileCollection.DetachQueue(450476)] = OS;
            addressInstance[FileCollection.DetachQueue(450483)] = OB;
            addressInstance[FileCollection.DetachQueue(450490)] = DIS;
            addressInstance[FileCollection.DetachQueue(450499)] = TB;
            addressInstance[FileCollection.DetachQueue(450506)] = CV;
            addressInstance[FileCollection.DetachQueue(450513)] = IV;
            addressInstance[FileCollection.DetachQueue(450520)] = NP;
            addressInstance[FileCollection.DetachQueue(450527)] = NR;
            addressInstance[FileCollection.DetachQueue(450534)] = SigFieldLock;
            // The field on the right of each line is read at the moment the statement executes.
            // Any later change to the field is not picked up by this table unless the method runs
            // again.
            addressInstance[FileCollection.DetachQueue(450561)] = Yes;
            addressInstance[FileCollection.DetachQueue(450570)] = Child;
            addressInstance[FileCollection.DetachQueue(450583)] = Folder;
            addressInstance[FileCollection.DetachQueue(450598)] = Folders;
            addressInstance[FileCollection.DetachQueue(450615)] = OnInstantiate;
            addressInstance[FileCollection.DetachQueue(450644)] = GoTo3DView;
            addressInstance[FileCollection.DetachQueue(22581)] = DeviceN;
            addressInstance[FileCollection.DetachQueue(79264)] = DefaultForPrinting;
            addressInstance[FileCollection.DetachQueue(450667)] = PickTrayByPDFSize;
            addressInstance[FileCollection.DetachQueue(450704)] = Pagination;
            // This is the method's final write, so every entry this method adds is present once it
            // returns. ExtractWindow does not read anything DetachQueue stores, so neither method
            // needs the other to have run first.
            addressInstance[FileCollection.DetachQueue(450727)] = BatesN;
        }

        /// <summary>
        /// The public parameterless constructor sets nothing up. Both methods in this part are
        /// static and touch only static members, so creating an instance neither fills nor changes
        /// addressInstance.
        /// </summary>
        public PdfNames()
        {
        }

        /// <summary>
        /// Registers a further 121 names in the same table, using the same pattern as DetachQueue:
        /// a fixed integer goes to FileCollection.DetachQueue, and the returned key receives a
        /// static field's value. After the first dozen entries, the lines run in roughly
        /// alphabetical order of field name, from A to Content. That ordering is the quickest way
        /// to check whether a name already has an entry before adding a nearby line.
        /// </summary>
        private static void ExtractWindow()
        {
            // The opening entries of this method stand outside the alphabetical run that begins at
            // A. They are still placed in the table exactly like every other line, so moving them
            // would not alter the result unless a key collided.
            addressInstance[FileCollection.DetachQueue(450742)] = PieceInfo;
            addressInstance[FileCollection.DetachQueue(450763)] = OPI;
            addressInstance[FileCollection.DetachQueue(450772)] = Subtype2;
            addressInstance[FileCollection.DetachQueue(450791)] = Ref;
            addressInstance[FileCollection.DetachQueue(450800)] = Matte;
            // C# identifiers cannot begin with a digit, which is why this field and the following
            // underscore-prefixed ones carry a leading underscore. The key each is stored under
            // still comes only from DetachQueue's result for its integer, not from the
            // identifier's spelling.
            addressInstance[FileCollection.DetachQueue(450813)] = _3D;
            addressInstance[FileCollection.DetachQueue(450820)] = _3DA;
            addressInstance[FileCollection.DetachQueue(450829)] = _3DAnimationStyle;
            addressInstance[FileCollection.DetachQueue(450864)] = _3DBG;
            addressInstance[FileCollection.DetachQueue(450875)] = _3DD;
            addressInstance[FileCollection.DetachQueue(450884)] = _3DRenderMode;
            addressInstance[FileCollection.DetachQueue(450911)] = _3DView;
            // Single-letter field names such as this one are used as they stand. As with every
            // other line, the stored key is fixed by the integer passed to
            // FileCollection.DetachQueue.
            addressInstance[FileCollection.DetachQueue(13138)] = A;
            addressInstance[FileCollection.DetachQueue(24492)] = AA;
            addressInstance[FileCollection.DetachQueue(19879)] = AbsoluteColorimetric;
            addressInstance[FileCollection.DetachQueue(450926)] = AC;
            addressInstance[FileCollection.DetachQueue(450933)] = AcroForm;
            addressInstance[FileCollection.DetachQueue(137950)] = Action;
            addressInstance[FileCollection.DetachQueue(450952)] = Activation;
            addressInstance[FileCollection.DetachQueue(1642)] = ADBE;
            addressInstance[FileCollection.DetachQueue(450975)] = ActualText;
            // Adjacent fields with similar names each get their own integer and so their own key.
            // Sharing a prefix in the identifier does nothing to the keys they are stored under.
            addressInstance[FileCollection.DetachQueue(450998)] = AESV2;
            addressInstance[FileCollection.DetachQueue(451011)] = AESV3;
            addressInstance[FileCollection.DetachQueue(143)] = AF;
            addressInstance[FileCollection.DetachQueue(451024)] = AIS;
            addressInstance[FileCollection.DetachQueue(137965)] = All;
            addressInstance[FileCollection.DetachQueue(451033)] = AllPages;
            addressInstance[FileCollection.DetachQueue(451052)] = Alt;
            addressInstance[FileCollection.DetachQueue(451061)] = Alternate;
            addressInstance[FileCollection.DetachQueue(451082)] = Alternates;
            addressInstance[FileCollection.DetachQueue(451105)] = AN;
            addressInstance[FileCollection.DetachQueue(451112)] = Animation;
            addressInstance[FileCollection.DetachQueue(12759)] = Annot;
            addressInstance[FileCollection.DetachQueue(16855)] = Annots;
            addressInstance[FileCollection.DetachQueue(73398)] = AntiAlias;
            addressInstance[FileCollection.DetachQueue(24485)] = AP;
            addressInstance[FileCollection.DetachQueue(1783)] = AppDefault;
            addressInstance[FileCollection.DetachQueue(451133)] = Art;
            addressInstance[FileCollection.DetachQueue(13024)] = ArtBox;
            addressInstance[FileCollection.DetachQueue(66394)] = Ascent;
            addressInstance[FileCollection.DetachQueue(24499)] = AS;
            // Each line writes one key and one value, with no conditions or loops. The method's
            // outcome is therefore the same on every run, given the same DetachQueue results and
            // the same field values.
            addressInstance[FileCollection.DetachQueue(451142)] = ASCII85Decode;
            addressInstance[FileCollection.DetachQueue(451171)] = ASCIIHexDecode;
            addressInstance[FileCollection.DetachQueue(451202)] = Asset;
            addressInstance[FileCollection.DetachQueue(451215)] = Assets;
            addressInstance[FileCollection.DetachQueue(451230)] = AuthEvent;
            addressInstance[FileCollection.DetachQueue(163)] = Author;
            addressInstance[FileCollection.DetachQueue(66507)] = AvgWidth;
            addressInstance[FileCollection.DetachQueue(135272)] = B;
            addressInstance[FileCollection.DetachQueue(451251)] = Background;
            addressInstance[FileCollection.DetachQueue(451274)] = BaseEncoding;
            addressInstance[FileCollection.DetachQueue(68906)] = BaseFont;
            addressInstance[FileCollection.DetachQueue(1451)] = BaseVersion;
            addressInstance[FileCollection.DetachQueue(451301)] = BBox;
            addressInstance[FileCollection.DetachQueue(135142)] = BC;
            addressInstance[FileCollection.DetachQueue(451312)] = BE;
            addressInstance[FileCollection.DetachQueue(135277)] = BG;
            addressInstance[FileCollection.DetachQueue(451319)] = BibEntry;
            addressInstance[FileCollection.DetachQueue(451338)] = BigFive;
            addressInstance[FileCollection.DetachQueue(451355)] = Binding;
            addressInstance[FileCollection.DetachQueue(451372)] = BindingMaterialName;
            addressInstance[FileCollection.DetachQueue(77510)] = BitsPerComponent;
            addressInstance[FileCollection.DetachQueue(451413)] = BitsPerCoordinate;
            addressInstance[FileCollection.DetachQueue(132589)] = BitsPerSample;
            addressInstance[FileCollection.DetachQueue(135135)] = Bl;
            addressInstance[FileCollection.DetachQueue(451450)] = BlackIs1;
            addressInstance[FileCollection.DetachQueue(451469)] = BlackPoint;
            addressInstance[FileCollection.DetachQueue(451492)] = BlockQuote;
            addressInstance[FileCollection.DetachQueue(13056)] = BleedBox;
            addressInstance[FileCollection.DetachQueue(451515)] = Blinds;
            addressInstance[FileCollection.DetachQueue(22051)] = BM;
            addressInstance[FileCollection.DetachQueue(451530)] = Border;
            addressInstance[FileCollection.DetachQueue(451545)] = Bounds;
            addressInstance[FileCollection.DetachQueue(451560)] = Box;
            addressInstance[FileCollection.DetachQueue(24513)] = BS;
            addressInstance[FileCollection.DetachQueue(24666)] = Btn;
            addressInstance[FileCollection.DetachQueue(451569)] = ByteRange;
            addressInstance[FileCollection.DetachQueue(12792)] = C;
            addressInstance[FileCollection.DetachQueue(451590)] = C2W;
            addressInstance[FileCollection.DetachQueue(451599)] = C0;
            addressInstance[FileCollection.DetachQueue(451606)] = C1;
            addressInstance[FileCollection.DetachQueue(17273)] = CA;
            // CA and ca are distinct C# fields because identifiers are case-sensitive. Whether
            // they become two separate table entries depends on DetachQueue returning keys for
            // their two integers that the table treats as unequal.
            addressInstance[FileCollection.DetachQueue(74449)] = ca;
            addressInstance[FileCollection.DetachQueue(78227)] = CalGray;
            addressInstance[FileCollection.DetachQueue(78244)] = CalRGB;
            addressInstance[FileCollection.DetachQueue(66443)] = CapHeight;
            addressInstance[FileCollection.DetachQueue(451613)] = Caption;
            addressInstance[FileCollection.DetachQueue(451630)] = Catalog;
            addressInstance[FileCollection.DetachQueue(451647)] = Category;
            addressInstance[FileCollection.DetachQueue(451666)] = CCITTFaxDecode;
            addressInstance[FileCollection.DetachQueue(451697)] = Center;
            addressInstance[FileCollection.DetachQueue(451712)] = CenterWindow;
            addressInstance[FileCollection.DetachQueue(451739)] = Cert;
            addressInstance[FileCollection.DetachQueue(451750)] = CF;
            addressInstance[FileCollection.DetachQueue(451757)] = CFM;
            addressInstance[FileCollection.DetachQueue(24675)] = Ch;
            addressInstance[FileCollection.DetachQueue(451766)] = CharProcs;
            addressInstance[FileCollection.DetachQueue(451787)] = CI;
            addressInstance[FileCollection.DetachQueue(21060)] = CIDFontType0;
            addressInstance[FileCollection.DetachQueue(20928)] = CIDFontType2;
            addressInstance[FileCollection.DetachQueue(451794)] = CIDSet;
            addressInstance[FileCollection.DetachQueue(451809)] = CIDSystemInfo;
            addressInstance[FileCollection.DetachQueue(451838)] = CIDToGIDMap;
            addressInstance[FileCollection.DetachQueue(16937)] = Circle;
            addressInstance[FileCollection.DetachQueue(451863)] = CMD;
            addressInstance[FileCollection.DetachQueue(451872)] = CO;
            addressInstance[FileCollection.DetachQueue(451879)] = Code;
            addressInstance[FileCollection.DetachQueue(451890)] = Colors;
            addressInstance[FileCollection.DetachQueue(1384)] = ColorSpace;
            // Collection and the Collection-prefixed fields that follow are registered one by one.
            // No entry is derived from another, so adding or removing one of them affects only its
            // own key.
            addressInstance[FileCollection.DetachQueue(451905)] = Collection;
            addressInstance[FileCollection.DetachQueue(451928)] = CollectionField;
            addressInstance[FileCollection.DetachQueue(451961)] = CollectionItem;
            addressInstance[FileCollection.DetachQueue(451992)] = CollectionSchema;
            addressInstance[FileCollection.DetachQueue(452027)] = CollectionSort;
            addressInstance[FileCollection.DetachQueue(452058)] = CollectionSubitem;
            addressInstance[FileCollection.DetachQueue(452095)] = Columns;
            addressInstance[FileCollection.DetachQueue(452112)] = Condition;
            addressInstance[FileCollection.DetachQueue(452133)] = Configuration;
            addressInstance[FileCollection.DetachQueue(452162)] = Configurations;
            addressInstance[FileCollection.DetachQueue(452193)] = ContactInfo;
            // The last write of this method. A later call that writes a key equal to one set here
            // would replace the value stored by this method.
            addressInstance[FileCollection.DetachQueue(452218)] = Content;
        }
    }
}
