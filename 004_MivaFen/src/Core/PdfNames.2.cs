/*
 * Fills the shared static `versionCache` with entries that map the text of PDF names, such as
 * "Catalog", "AcroForm" or "BBox", to static members of `PdfNames` that carry the same name. Two
 * private static methods each add one batch of entries, and nothing here reads the cache back.
 * Each entry is written by indexer assignment, and the value is read from the member at the moment
 * the method runs. So the members must already hold their values before either method is called,
 * or the cache keeps whatever they held at that time. The two methods add different keys, so their
 * order does not change the result.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// Adds the first batch of entries to `versionCache`. The keys here are grouped loosely by
        /// topic rather than by spelling: geospatial units and measures, signature and timestamp
        /// data, optional-content states, structure roles and print settings. Each line copies one
        /// member's current value under a key that is written out by hand as a literal, so the key
        /// and the member name can differ, as they do in `NavigateMenuItem`.
        /// </summary>
        private static void OpenNode()
        {
            // The key literal must match the PDF name exactly, including case, because callers
            // look entries up by this text. Renaming the member does not change the key, and
            // editing the key does not rename the member.
            versionCache["VerticesPerRow"] = VerticesPerRow;
            versionCache["BitsPerFlag"] = BitsPerFlag;
            versionCache["RO"] = RO;
            versionCache["OverlayText"] = OverlayText;
            versionCache["Redact"] = Redact;
            versionCache["VP"] = VP;
            versionCache["Cloud"] = Cloud;
            versionCache["LAT"] = LAT;
            versionCache["LON"] = LON;
            versionCache["ALT"] = ALT;
            versionCache["XPTS"] = XPTS;
            versionCache["GPTS"] = GPTS;
            versionCache["LPTS"] = LPTS;
            // The unit names from here to "GRD" are separate short keys. A typo in any of them
            // only breaks the lookup for that single name, and it raises no error when the cache
            // is filled.
            versionCache["KM"] = KM;
            versionCache["USFT"] = USFT;
            versionCache["MI"] = MI;
            versionCache["SQM"] = SQM;
            versionCache["HA"] = HA;
            versionCache["SQKM"] = SQKM;
            versionCache["SQFT"] = SQFT;
            versionCache["SQMI"] = SQMI;
            versionCache["DEG"] = DEG;
            versionCache["GRD"] = GRD;
            versionCache["CMapName"] = CMapName;
            versionCache["OneByteIdentityH"] = OneByteIdentityH;
            versionCache["G"] = G;
            versionCache["DigestMethod"] = DigestMethod;
            versionCache["DocTimeStamp"] = DocTimeStamp;
            versionCache["DSS"] = DSS;
            versionCache["Certs"] = Certs;
            versionCache["OCSPs"] = OCSPs;
            versionCache["CRLs"] = CRLs;
            versionCache["PubSec"] = PubSec;
            // The key text contains a digit in the middle, which C# allows in an identifier, so
            // the member can share the exact spelling. Only a leading digit forces a different
            // member name, as with the "3D" names below.
            versionCache["AdbePkcs7S5"] = AdbePkcs7S5;
            versionCache["Suspects"] = Suspects;
            versionCache["Stm"] = Stm;
            versionCache["StmOwn"] = StmOwn;
            versionCache["PhoneticAlphabet"] = PhoneticAlphabet;
            versionCache["Phoneme"] = Phoneme;
            versionCache["IDTree"] = IDTree;
            versionCache["ParentTreeNextKey"] = ParentTreeNextKey;
            versionCache["Layout"] = Layout;
            versionCache["List"] = List;
            versionCache["PrintField"] = PrintField;
            versionCache["Artifact"] = Artifact;
            versionCache["Header"] = Header;
            versionCache["Footer"] = Footer;
            versionCache["BaseState"] = BaseState;
            versionCache["Configs"] = Configs;
            versionCache["AllOn"] = AllOn;
            versionCache["AnyOn"] = AnyOn;
            versionCache["AllOff"] = AllOff;
            versionCache["AnyOff"] = AnyOff;
            versionCache["ColorTransform"] = ColorTransform;
            versionCache["Normal"] = Normal;
            versionCache["GCS"] = GCS;
            versionCache["DCS"] = DCS;
            versionCache["PDU"] = PDU;
            versionCache["GEOGCS"] = GEOGCS;
            versionCache["PROJCS"] = PROJCS;
            versionCache["EPSG"] = EPSG;
            versionCache["WKT"] = WKT;
            versionCache["CXY"] = CXY;
            versionCache["Y"] = Y;
            versionCache["SS"] = SS;
            versionCache["RD"] = RD;
            versionCache["FD"] = FD;
            versionCache["NumberFormat"] = NumberFormat;
            versionCache["RL"] = RL;
            versionCache["GEO"] = GEO;
            versionCache["PtData"] = PtData;
            versionCache["Measure"] = Measure;
            versionCache["Viewport"] = Viewport;
            versionCache["OS"] = OS;
            versionCache["OB"] = OB;
            versionCache["DIS"] = DIS;
            versionCache["TB"] = TB;
            versionCache["CV"] = CV;
            versionCache["IV"] = IV;
            versionCache["NP"] = NP;
            versionCache["NR"] = NR;
            versionCache["SigFieldLock"] = SigFieldLock;
            versionCache["Yes"] = Yes;
            versionCache["Child"] = Child;
            versionCache["Folder"] = Folder;
            versionCache["Folders"] = Folders;
            versionCache["OnInstantiate"] = OnInstantiate;
            // The digit sits inside the name, so the member can share the key's exact spelling
            // with no prefix.
            versionCache["GoTo3DView"] = GoTo3DView;
            versionCache["DeviceN"] = DeviceN;
            versionCache["DefaultForPrinting"] = DefaultForPrinting;
            versionCache["PickTrayByPDFSize"] = PickTrayByPDFSize;
            versionCache["Pagination"] = Pagination;
            // This is the last entry of the first batch. To add a new name, add a line here or in
            // `NavigateMenuItem` whose key text is the exact PDF name. Nothing builds the key from
            // the member, so leaving the line out makes the name unreachable through the cache.
            versionCache["BatesN"] = BatesN;
        }

        /// <summary>
        /// Adds the second batch of entries to `versionCache`. After a few leading keys, this batch
        /// runs through the "3D" names and then the names starting with A, B and C. It has the same
        /// dependency as `OpenNode`: each member must already be set, because its current value is
        /// stored.
        /// </summary>
        private static void NavigateMenuItem()
        {
            // These first five keys come before the lettered run. They are ordinary entries, and
            // their position carries no meaning for the cache.
            versionCache["PieceInfo"] = PieceInfo;
            versionCache["OPI"] = OPI;
            versionCache["Subtype2"] = Subtype2;
            versionCache["Ref"] = Ref;
            versionCache["Matte"] = Matte;
            // A C# identifier cannot start with a digit, so the member is named `_3D` while the
            // key keeps the PDF spelling "3D". A lookup by "3D" finds this entry, but a lookup by
            // "_3D" finds nothing these methods added. The same holds for each "3D…" line down to
            // "3DView".
            versionCache["3D"] = _3D;
            versionCache["3DA"] = _3DA;
            versionCache["3DAnimationStyle"] = _3DAnimationStyle;
            versionCache["3DBG"] = _3DBG;
            versionCache["3DD"] = _3DD;
            versionCache["3DRenderMode"] = _3DRenderMode;
            versionCache["3DView"] = _3DView;
            versionCache["A"] = A;
            versionCache["AA"] = AA;
            versionCache["AbsoluteColorimetric"] = AbsoluteColorimetric;
            versionCache["AC"] = AC;
            versionCache["AcroForm"] = AcroForm;
            versionCache["Action"] = Action;
            versionCache["Activation"] = Activation;
            versionCache["ADBE"] = ADBE;
            versionCache["ActualText"] = ActualText;
            versionCache["AESV2"] = AESV2;
            versionCache["AESV3"] = AESV3;
            versionCache["AF"] = AF;
            versionCache["AIS"] = AIS;
            versionCache["All"] = All;
            versionCache["AllPages"] = AllPages;
            versionCache["Alt"] = Alt;
            versionCache["Alternate"] = Alternate;
            versionCache["Alternates"] = Alternates;
            versionCache["AN"] = AN;
            versionCache["Animation"] = Animation;
            versionCache["Annot"] = Annot;
            versionCache["Annots"] = Annots;
            versionCache["AntiAlias"] = AntiAlias;
            versionCache["AP"] = AP;
            versionCache["AppDefault"] = AppDefault;
            versionCache["Art"] = Art;
            versionCache["ArtBox"] = ArtBox;
            versionCache["Ascent"] = Ascent;
            versionCache["AS"] = AS;
            versionCache["ASCII85Decode"] = ASCII85Decode;
            versionCache["ASCIIHexDecode"] = ASCIIHexDecode;
            versionCache["Asset"] = Asset;
            versionCache["Assets"] = Assets;
            versionCache["AuthEvent"] = AuthEvent;
            versionCache["Author"] = Author;
            versionCache["AvgWidth"] = AvgWidth;
            versionCache["B"] = B;
            versionCache["Background"] = Background;
            versionCache["BaseEncoding"] = BaseEncoding;
            versionCache["BaseFont"] = BaseFont;
            versionCache["BaseVersion"] = BaseVersion;
            versionCache["BBox"] = BBox;
            versionCache["BC"] = BC;
            versionCache["BE"] = BE;
            versionCache["BG"] = BG;
            versionCache["BibEntry"] = BibEntry;
            versionCache["BigFive"] = BigFive;
            versionCache["Binding"] = Binding;
            versionCache["BindingMaterialName"] = BindingMaterialName;
            versionCache["BitsPerComponent"] = BitsPerComponent;
            versionCache["BitsPerCoordinate"] = BitsPerCoordinate;
            versionCache["BitsPerSample"] = BitsPerSample;
            versionCache["Bl"] = Bl;
            versionCache["BlackIs1"] = BlackIs1;
            versionCache["BlackPoint"] = BlackPoint;
            versionCache["BlockQuote"] = BlockQuote;
            versionCache["BleedBox"] = BleedBox;
            versionCache["Blinds"] = Blinds;
            versionCache["BM"] = BM;
            versionCache["Border"] = Border;
            versionCache["Bounds"] = Bounds;
            versionCache["Box"] = Box;
            versionCache["BS"] = BS;
            versionCache["Btn"] = Btn;
            versionCache["ByteRange"] = ByteRange;
            versionCache["C"] = C;
            versionCache["C2W"] = C2W;
            versionCache["C0"] = C0;
            versionCache["C1"] = C1;
            // "CA" and "ca" on the next line are separate keys that differ only in case, so they
            // stay two entries only if the cache compares keys case-sensitively. Under a
            // case-insensitive comparer, the "ca" assignment would replace the "CA" entry, because
            // indexer assignment overwrites instead of rejecting a duplicate.
            versionCache["CA"] = CA;
            versionCache["ca"] = ca;
            versionCache["CalGray"] = CalGray;
            versionCache["CalRGB"] = CalRGB;
            versionCache["CapHeight"] = CapHeight;
            versionCache["Caption"] = Caption;
            versionCache["Catalog"] = Catalog;
            versionCache["Category"] = Category;
            versionCache["CCITTFaxDecode"] = CCITTFaxDecode;
            versionCache["Center"] = Center;
            versionCache["CenterWindow"] = CenterWindow;
            versionCache["Cert"] = Cert;
            versionCache["CF"] = CF;
            versionCache["CFM"] = CFM;
            versionCache["Ch"] = Ch;
            versionCache["CharProcs"] = CharProcs;
            versionCache["CI"] = CI;
            versionCache["CIDFontType0"] = CIDFontType0;
            versionCache["CIDFontType2"] = CIDFontType2;
            versionCache["CIDSet"] = CIDSet;
            versionCache["CIDSystemInfo"] = CIDSystemInfo;
            versionCache["CIDToGIDMap"] = CIDToGIDMap;
            versionCache["Circle"] = Circle;
            versionCache["CMD"] = CMD;
            versionCache["CO"] = CO;
            versionCache["Code"] = Code;
            versionCache["Colors"] = Colors;
            versionCache["ColorSpace"] = ColorSpace;
            versionCache["Collection"] = Collection;
            versionCache["CollectionField"] = CollectionField;
            versionCache["CollectionItem"] = CollectionItem;
            versionCache["CollectionSchema"] = CollectionSchema;
            versionCache["CollectionSort"] = CollectionSort;
            versionCache["CollectionSubitem"] = CollectionSubitem;
            versionCache["Columns"] = Columns;
            versionCache["Condition"] = Condition;
            versionCache["Configuration"] = Configuration;
            versionCache["Configurations"] = Configurations;
            versionCache["ContactInfo"] = ContactInfo;
            // This is the last entry of the second batch. Keys after "Content" are not added by
            // either method, so any further names need their own assignments before they can be
            // found through `versionCache`.
            versionCache["Content"] = Content;
        }
    }
}
