/*
 * Keeps a fixed set of PDF name objects as public static fields, plus a private string-keyed
 * dictionary that maps each registered spelling, leading slash included, to its shared instance.
 * Field initializers build every instance first. The static constructor then runs seven
 * registration methods that copy most of those references into the dictionary. GetMatchingName is
 * the read path: a registered spelling returns the shared instance, and any other string gets a
 * new PdfCosName that is built on the spot and never stored. After the static constructor
 * finishes, nothing in this class adds to or removes from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
namespace MivaFen.Core
{
    /// <summary>
    /// The class declares only static members, so it is used through the type name. Callers read a
    /// field such as PdfNames.Type for a name known at compile time, or call GetMatchingName with a
    /// spelling read at run time. Because an explicit static constructor exists, every field and
    /// the lookup table are filled on first use of the type. The runtime runs that initialization
    /// once, even when several threads reach the class at the same moment.
    /// </summary>
    public class PdfNames
	{
        /// <summary>
        /// The dictionary for quick access
        /// </summary>
        private static Dictionary<string, PdfCosName> nameTable = new Dictionary<string, PdfCosName>();

        #region names

        /// <summary>
        /// Field initializers run in textual order, and all of them finish before the static
        /// constructor body starts. So every one of these fields already holds its instance when
        /// the Add calls copy it into nameTable. Each string keeps its leading slash, and the
        /// registration methods use that same slash-prefixed spelling as the key. Configs and
        /// BaseState are among the names AddExtendedNames registers.
        /// </summary>
        public static PdfCosName Configs = new VerbatimCosName("/Configs");
        public static PdfCosName BaseState = new VerbatimCosName("/BaseState");
        /// <summary>
        /// ClassMap, and the run of fields from Scope down to RubyPosition, are not added by any
        /// registration method. As a result, GetMatchingName("/ClassMap") or
        /// GetMatchingName("/Scope") returns a freshly built PdfCosName, not these instances. Code
        /// that needs these exact objects has to read the fields directly.
        /// </summary>
        public static PdfCosName ClassMap = new VerbatimCosName("/ClassMap");
        public static PdfCosName Scope = new VerbatimCosName("/Scope");
        public static PdfCosName Headers = new VerbatimCosName("/Headers");
        public static PdfCosName Short = new VerbatimCosName("/Short");
        public static PdfCosName RowSpan = new VerbatimCosName("/RowSpan");
        public static PdfCosName ColSpan = new VerbatimCosName("/ColSpan");
        public static PdfCosName Checked = new VerbatimCosName("/Checked");
        public static PdfCosName Role = new VerbatimCosName("/Role");
        public static PdfCosName ContinuedFrom = new VerbatimCosName("/ContinuedFrom");
        public static PdfCosName ContinuedList = new VerbatimCosName("/ContinuedList");
        public static PdfCosName ListNumbering = new VerbatimCosName("/ListNumbering");
        public static PdfCosName Placement = new VerbatimCosName("/Placement");
        public static PdfCosName TextPosition = new VerbatimCosName("/TextPosition");
        public static PdfCosName WritingMode = new VerbatimCosName("/WritingMode");
        public static PdfCosName BackgroundColor = new VerbatimCosName("/BackgroundColor");
        public static PdfCosName BorderColor = new VerbatimCosName("/BorderColor");
        public static PdfCosName BorderStyle = new VerbatimCosName("/BorderStyle");
        public static PdfCosName BorderThickness = new VerbatimCosName("/BorderThickness");
        public static PdfCosName Color = new VerbatimCosName("/Color");
        public static PdfCosName Padding = new VerbatimCosName("/Padding");
        public static PdfCosName SpaceBefore = new VerbatimCosName("/SpaceBefore");
        public static PdfCosName SpaceAfter = new VerbatimCosName("/SpaceAfter");
        public static PdfCosName StartIndent = new VerbatimCosName("/StartIndent");
        public static PdfCosName EndIndent = new VerbatimCosName("/EndIndent");
        public static PdfCosName TextIndent = new VerbatimCosName("/TextIndent");
        public static PdfCosName TextAlign = new VerbatimCosName("/TextAlign");
        public static PdfCosName BlockAlign = new VerbatimCosName("/BlockAlign");
        public static PdfCosName InlineAlign = new VerbatimCosName("/InlineAlign");
        /// <summary>
        /// TBorderStyle and TPadding differ from BorderStyle and Padding only by a leading T.
        /// Neither pair is in the dictionary, so all four spellings reach GetMatchingName's
        /// fallback and each call yields a new object.
        /// </summary>
        public static PdfCosName TBorderStyle = new VerbatimCosName("/TBorderStyle");
        public static PdfCosName TPadding = new VerbatimCosName("/TPadding");
        public static PdfCosName BaselineShift = new VerbatimCosName("/BaselineShift");
        public static PdfCosName LineHeight = new VerbatimCosName("/LineHeight");
        public static PdfCosName TextDecorationType = new VerbatimCosName("/TextDecorationType");
        public static PdfCosName TextDecorationColor = new VerbatimCosName("/TextDecorationColor");
        public static PdfCosName TextDecorationThickness = new VerbatimCosName("/TextDecorationThickness");
        public static PdfCosName ColumnCount = new VerbatimCosName("/ColumnCount");
        public static PdfCosName ColumnWidths = new VerbatimCosName("/ColumnWidths");
        public static PdfCosName ColumnGap = new VerbatimCosName("/ColumnGap");
        public static PdfCosName GlyphOrientationVertical = new VerbatimCosName("/GlyphOrientationVertical");
        public static PdfCosName RubyAlign = new VerbatimCosName("/RubyAlign");
        public static PdfCosName RubyPosition = new VerbatimCosName("/RubyPosition");
        /// <summary>
        /// Registration resumes here. Layout, List, PrintField and Artifact are added by
        /// AddExtendedNames, so lookups of these four spellings return these very instances.
        /// </summary>
        public static PdfCosName Layout = new VerbatimCosName("/Layout");
        /// <summary>
        /// Inside this class, a bare List in expression context binds to this field. The generic
        /// collection type is still reached as List&lt;T&gt;, because a field has no type
        /// parameters and member lookup with one type argument skips it.
        /// </summary>
        public static PdfCosName List = new VerbatimCosName("/List");
        public static PdfCosName PrintField = new VerbatimCosName("/PrintField");
        public static PdfCosName Artifact = new VerbatimCosName("/Artifact");
        /// <summary>
        /// ParentTreeNextKey and the ParentTree field further down are unrelated entries. A
        /// dictionary key must equal the whole string, so a shared prefix never produces a partial
        /// match in GetMatchingName.
        /// </summary>
        public static PdfCosName ParentTreeNextKey = new VerbatimCosName("/ParentTreeNextKey");
        public static PdfCosName IDTree = new VerbatimCosName("/IDTree");
        public static PdfCosName PhoneticAlphabet = new VerbatimCosName("/PhoneticAlphabet");
        public static PdfCosName Phoneme = new VerbatimCosName("/Phoneme");
        public static PdfCosName Stm = new VerbatimCosName("/Stm");
        public static PdfCosName StmOwn = new VerbatimCosName("/StmOwn");
        public static PdfCosName Suspects = new VerbatimCosName("/Suspects");
        public static PdfCosName Header = new VerbatimCosName("/Header");
        public static PdfCosName Footer = new VerbatimCosName("/Footer");
        /// <summary>
        /// A C# identifier cannot contain dots, so the field is spelled AdbePkcs7S5 while its
        /// string keeps the lowercase dotted form. The key added in AddExtendedNames uses that
        /// dotted spelling, and lookups must match it character for character, since string keys
        /// are compared ordinally and case-sensitively.
        /// </summary>
        public static PdfCosName AdbePkcs7S5 = new VerbatimCosName("/adbe.pkcs7.s5");
        public static PdfCosName PubSec = new VerbatimCosName("/PubSec");
        public static PdfCosName Certs = new VerbatimCosName("/Certs");
        public static PdfCosName OCSPs = new VerbatimCosName("/OCSPs");
        public static PdfCosName CRLs = new VerbatimCosName("/CRLs");
        public static PdfCosName DSS = new VerbatimCosName("/DSS");
        public static PdfCosName DocTimeStamp = new VerbatimCosName("/DocTimeStamp");
        public static PdfCosName DigestMethod = new VerbatimCosName("/DigestMethod");
        /// <summary>
        /// G is registered by AddExtendedNames rather than by the alphabetical methods further
        /// down. Its key is exactly the two characters slash and G, so "/GBK" or "/GCS" never match
        /// it.
        /// </summary>
        public static PdfCosName G = new VerbatimCosName("/G");
        public static PdfCosName CMapName = new VerbatimCosName("/CMapName");
        /// <summary>
        /// OneByteIdentityH has no hyphen in either its field name or its string. It is therefore a
        /// different key from "/Identity-H", which belongs to the IdentityH field declared later;
        /// each lookup returns only its own instance.
        /// </summary>
        public static PdfCosName OneByteIdentityH = new VerbatimCosName("/OneByteIdentityH");
        /// <summary>
        /// VerticesPerRow down to GRD are added by AddExtendedNames in the same order they are
        /// declared, one Add per field, at the very top of that method.
        /// </summary>
        public static PdfCosName VerticesPerRow = new VerbatimCosName("/VerticesPerRow");
        public static PdfCosName BitsPerFlag = new VerbatimCosName("/BitsPerFlag");
        public static PdfCosName RO = new VerbatimCosName("/RO");
        public static PdfCosName OverlayText = new VerbatimCosName("/OverlayText");
        public static PdfCosName Redact = new VerbatimCosName("/Redact");
        public static PdfCosName VP = new VerbatimCosName("/VP");
        public static PdfCosName Cloud = new VerbatimCosName("/Cloud");
        public static PdfCosName LAT = new VerbatimCosName("/LAT");
        public static PdfCosName LON = new VerbatimCosName("/LON");
        /// <summary>
        /// ALT and the Alt field further down are two separate keys and two separate objects.
        /// Lookup is case-sensitive, so "/ALT" returns this instance, "/Alt" returns the other, and
        /// "/alt" matches neither and is built fresh.
        /// </summary>
        public static PdfCosName ALT = new VerbatimCosName("/ALT");
        public static PdfCosName XPTS = new VerbatimCosName("/XPTS");
        public static PdfCosName GPTS = new VerbatimCosName("/GPTS");
        public static PdfCosName LPTS = new VerbatimCosName("/LPTS");
        public static PdfCosName KM = new VerbatimCosName("/KM");
        public static PdfCosName USFT = new VerbatimCosName("/USFT");
        public static PdfCosName MI = new VerbatimCosName("/MI");
        public static PdfCosName SQM = new VerbatimCosName("/SQM");
        public static PdfCosName HA = new VerbatimCosName("/HA");
        public static PdfCosName SQKM = new VerbatimCosName("/SQKM");
        public static PdfCosName SQFT = new VerbatimCosName("/SQFT");
        public static PdfCosName SQMI = new VerbatimCosName("/SQMI");
        public static PdfCosName DEG = new VerbatimCosName("/DEG");
        public static PdfCosName GRD = new VerbatimCosName("/GRD");
        /// <summary>
        /// GCS through WKT are added by AddExtendedNames after the CMap, signature and structure
        /// entries, not next to the names just above. The order of Add calls does not mirror
        /// declaration order, and it has no effect on lookups.
        /// </summary>
        public static PdfCosName GCS = new VerbatimCosName("/GCS");
        public static PdfCosName DCS = new VerbatimCosName("/DCS");
        public static PdfCosName PDU = new VerbatimCosName("/PDU");
        public static PdfCosName GEOGCS = new VerbatimCosName("/GEOGCS");
        public static PdfCosName PROJCS = new VerbatimCosName("/PROJCS");
        public static PdfCosName EPSG = new VerbatimCosName("/EPSG");
        public static PdfCosName WKT = new VerbatimCosName("/WKT");
        public static PdfCosName CXY = new VerbatimCosName("/CXY");
        /// <summary>
        /// Y is registered and returns this instance. YStep, near the end of the list, is a
        /// distinct key, because keys compare whole strings.
        /// </summary>
        public static PdfCosName Y = new VerbatimCosName("/Y");
        public static PdfCosName SS = new VerbatimCosName("/SS");
        public static PdfCosName RD = new VerbatimCosName("/RD");
        public static PdfCosName FD = new VerbatimCosName("/FD");
        public static PdfCosName NumberFormat = new VerbatimCosName("/NumberFormat");
        public static PdfCosName RL = new VerbatimCosName("/RL");
        public static PdfCosName GEO = new VerbatimCosName("/GEO");
        public static PdfCosName PtData = new VerbatimCosName("/PtData");
        public static PdfCosName Measure = new VerbatimCosName("/Measure");
        public static PdfCosName Viewport = new VerbatimCosName("/Viewport");
        /// <summary>
        /// Matte, OPI, Subtype2, Ref and PieceInfo (a few lines below) are registered at the head
        /// of AddNamesAToContent, not in AddExtendedNames. Their lookups still work, because the
        /// dictionary does not care which method added an entry.
        /// </summary>
        public static PdfCosName Matte = new VerbatimCosName("/Matte");
        public static PdfCosName OPI = new VerbatimCosName("/OPI");
        /// <summary>
        /// Subtype2 and Subtype are unrelated entries: the digit is part of the key. A lookup of
        /// "/Subtype3" finds neither, and gets a fresh PdfCosName from the fallback.
        /// </summary>
        public static PdfCosName Subtype2 = new VerbatimCosName("/Subtype2");
        public static PdfCosName Ref = new VerbatimCosName("/Ref");
        /// <summary>
        /// Pagination and BatesN are the last two Adds in AddExtendedNames. PickTrayByPDFSize,
        /// DefaultForPrinting and GoTo3DView are registered a few lines before them there.
        /// </summary>
        public static PdfCosName Pagination = new VerbatimCosName("/Pagination");
        public static PdfCosName BatesN = new VerbatimCosName("/BatesN");
        public static PdfCosName PieceInfo = new VerbatimCosName("/PieceInfo");
        /// <summary>
        /// The key keeps the uppercase PDF inside this mixed-case name exactly as written.
        /// "/PickTrayByPdfSize" would miss the table and produce a new, unshared object.
        /// </summary>
        public static PdfCosName PickTrayByPDFSize = new VerbatimCosName("/PickTrayByPDFSize");
        public static PdfCosName DefaultForPrinting = new VerbatimCosName("/DefaultForPrinting");
        public static PdfCosName GoTo3DView = new VerbatimCosName("/GoTo3DView");
        /// <summary>
        /// AddExtendedNames adds these eight names in a different order from this declaration
        /// order: OS before OB, and CV and IV before NP and NR. Insertion order never affects what
        /// GetMatchingName returns.
        /// </summary>
        public static PdfCosName OB = new VerbatimCosName("/OB");
        public static PdfCosName OS = new VerbatimCosName("/OS");
        public static PdfCosName DIS = new VerbatimCosName("/DIS");
        public static PdfCosName TB = new VerbatimCosName("/TB");
        public static PdfCosName NP = new VerbatimCosName("/NP");
        public static PdfCosName NR = new VerbatimCosName("/NR");
        public static PdfCosName CV = new VerbatimCosName("/CV");
        public static PdfCosName IV = new VerbatimCosName("/IV");

        /// <summary>
        /// SigFieldLock through DeviceN sit apart from the block above but are still registered by
        /// AddExtendedNames.
        /// </summary>
        public static PdfCosName SigFieldLock = new VerbatimCosName("/SigFieldLock");
        /// <summary>
        /// Yes is an ordinary name object whose string is "/Yes". Because keys are case-sensitive,
        /// "/YES" or "/yes" miss the table.
        /// </summary>
        public static PdfCosName Yes = new VerbatimCosName("/Yes");
        public static PdfCosName Child = new VerbatimCosName("/Child");
        /// <summary>
        /// Folder and Folders are distinct keys. A trailing letter changes the key, so each
        /// spelling maps only to its own instance.
        /// </summary>
        public static PdfCosName Folder = new VerbatimCosName("/Folder");
        public static PdfCosName Folders = new VerbatimCosName("/Folders");
        public static PdfCosName OnInstantiate = new VerbatimCosName("/OnInstantiate");
        /// <summary>
        /// DeviceN is added by AddExtendedNames, while DeviceGray, DeviceRGB and DeviceCMYK further
        /// down are added by AddNamesContentsToForm. All four end up in the same dictionary.
        /// </summary>
        public static PdfCosName DeviceN = new VerbatimCosName("/DeviceN");

        /// <summary>
        /// A C# identifier cannot begin with a digit, so these seven fields carry a leading
        /// underscore while their strings start with "/3D". The underscore appears only in the
        /// field name, never in the key or the stored value, so callers look up "/3D", not "/_3D".
        /// </summary>
        public static PdfCosName _3D = new VerbatimCosName("/3D");
        public static PdfCosName _3DA = new VerbatimCosName("/3DA");
        public static PdfCosName _3DAnimationStyle = new VerbatimCosName("/3DAnimationStyle");
        public static PdfCosName _3DBG = new VerbatimCosName("/3DBG");
        public static PdfCosName _3DD = new VerbatimCosName("/3DD");
        public static PdfCosName _3DRenderMode = new VerbatimCosName("/3DRenderMode");
        public static PdfCosName _3DView = new VerbatimCosName("/3DView");
        /// <summary>
        /// From A onward the declarations run roughly alphabetically, and the five registration
        /// methods after AddExtendedNames cover consecutive slices of that order. A new name must
        /// be added in exactly one of the seven methods, or GetMatchingName will not return its
        /// field. Adding it in two of them makes the static constructor throw.
        /// </summary>
        public static PdfCosName A = new VerbatimCosName("/A");
        public static PdfCosName AA = new VerbatimCosName("/AA");
        public static PdfCosName AbsoluteColorimetric = new VerbatimCosName("/AbsoluteColorimetric");
        public static PdfCosName AC = new VerbatimCosName("/AC");
        public static PdfCosName AcroForm = new VerbatimCosName("/AcroForm");
        public static PdfCosName Action = new VerbatimCosName("/Action");
        public static PdfCosName Activation = new VerbatimCosName("/Activation");
        public static PdfCosName ADBE = new VerbatimCosName("/ADBE");
        public static PdfCosName ActualText = new VerbatimCosName("/ActualText");
        public static PdfCosName AESV2 = new VerbatimCosName("/AESV2");
        public static PdfCosName AESV3 = new VerbatimCosName("/AESV3");
        public static PdfCosName AIS = new VerbatimCosName("/AIS");
        public static PdfCosName All = new VerbatimCosName("/All");
        public static PdfCosName AllPages = new VerbatimCosName("/AllPages");
        /// <summary>
        /// Alt and the earlier ALT field are separate entries that differ only in case. Ordinal
        /// comparison keeps them apart, so each lookup returns the instance for its exact spelling.
        /// </summary>
        public static PdfCosName Alt = new VerbatimCosName("/Alt");
        public static PdfCosName Alternate = new VerbatimCosName("/Alternate");
        /// <summary>
        /// Alternate and Alternates are two keys. The same holds for the other singular and plural
        /// pairs in this list, such as Annot and Annots, Asset and Assets, or CuePoint and
        /// CuePoints.
        /// </summary>
        public static PdfCosName Alternates = new VerbatimCosName("/Alternates");
        public static PdfCosName AN = new VerbatimCosName("/AN");
        public static PdfCosName Animation = new VerbatimCosName("/Animation");
        public static PdfCosName Annot = new VerbatimCosName("/Annot");
        public static PdfCosName Annots = new VerbatimCosName("/Annots");
        public static PdfCosName AntiAlias = new VerbatimCosName("/AntiAlias");
        public static PdfCosName AP = new VerbatimCosName("/AP");
        public static PdfCosName AppDefault = new VerbatimCosName("/AppDefault");
        public static PdfCosName Art = new VerbatimCosName("/Art");
        public static PdfCosName ArtBox = new VerbatimCosName("/ArtBox");
        public static PdfCosName Ascent = new VerbatimCosName("/Ascent");
        public static PdfCosName AS = new VerbatimCosName("/AS");
        /// <summary>
        /// A digit is allowed after the first character of a C# identifier, so ASCII85Decode needs
        /// no underscore, unlike the 3D fields. Its key is the same spelling with a slash in front.
        /// </summary>
        public static PdfCosName ASCII85Decode = new VerbatimCosName("/ASCII85Decode");
        public static PdfCosName ASCIIHexDecode = new VerbatimCosName("/ASCIIHexDecode");
        public static PdfCosName Asset = new VerbatimCosName("/Asset");
        public static PdfCosName Assets = new VerbatimCosName("/Assets");
        public static PdfCosName AuthEvent = new VerbatimCosName("/AuthEvent");
        public static PdfCosName Author = new VerbatimCosName("/Author");
        public static PdfCosName AvgWidth = new VerbatimCosName("/AvgWidth");
        public static PdfCosName B = new VerbatimCosName("/B");
        public static PdfCosName Background = new VerbatimCosName("/Background");
        public static PdfCosName BaseEncoding = new VerbatimCosName("/BaseEncoding");
        public static PdfCosName BaseFont = new VerbatimCosName("/BaseFont");
        public static PdfCosName BaseVersion = new VerbatimCosName("/BaseVersion");
        public static PdfCosName BBox = new VerbatimCosName("/BBox");
        public static PdfCosName BC = new VerbatimCosName("/BC");
        public static PdfCosName BE = new VerbatimCosName("/BE");
        public static PdfCosName BG = new VerbatimCosName("/BG");
        public static PdfCosName BibEntry = new VerbatimCosName("/BibEntry");
        public static PdfCosName BigFive = new VerbatimCosName("/BigFive");
        public static PdfCosName Binding = new VerbatimCosName("/Binding");
        public static PdfCosName BindingMaterialName = new VerbatimCosName("/BindingMaterialName");
        public static PdfCosName BitsPerComponent = new VerbatimCosName("/BitsPerComponent");
        public static PdfCosName BitsPerCoordinate = new VerbatimCosName("/BitsPerCoordinate");
        public static PdfCosName BitsPerSample = new VerbatimCosName("/BitsPerSample");
        public static PdfCosName Bl = new VerbatimCosName("/Bl");
        public static PdfCosName BlackIs1 = new VerbatimCosName("/BlackIs1");
        public static PdfCosName BlackPoint = new VerbatimCosName("/BlackPoint");
        public static PdfCosName BlockQuote = new VerbatimCosName("/BlockQuote");
        public static PdfCosName BleedBox = new VerbatimCosName("/BleedBox");
        public static PdfCosName Blinds = new VerbatimCosName("/Blinds");
        public static PdfCosName BM = new VerbatimCosName("/BM");
        public static PdfCosName Border = new VerbatimCosName("/Border");
        public static PdfCosName Bounds = new VerbatimCosName("/Bounds");
        public static PdfCosName Box = new VerbatimCosName("/Box");
        public static PdfCosName BS = new VerbatimCosName("/BS");
        public static PdfCosName Btn = new VerbatimCosName("/Btn");
        public static PdfCosName ByteRange = new VerbatimCosName("/ByteRange");
        /// <summary>
        /// A single-letter key matches only itself. "/C" does not match "/C0", "/C1", "/C2W" or
        /// "/CA", each of which is its own entry.
        /// </summary>
        public static PdfCosName C = new VerbatimCosName("/C");
        public static PdfCosName C2W = new VerbatimCosName("/C2W");
        public static PdfCosName C0 = new VerbatimCosName("/C0");
        public static PdfCosName C1 = new VerbatimCosName("/C1");
        /// <summary>
        /// CA and ca differ only in case and are both registered. A lookup of "/CA" returns this
        /// field, "/ca" returns the next one, and "/Ca" misses both and is built fresh.
        /// </summary>
        public static PdfCosName CA = new VerbatimCosName("/CA");
        public static PdfCosName ca = new VerbatimCosName("/ca");
        public static PdfCosName CalGray = new VerbatimCosName("/CalGray");
        public static PdfCosName CalRGB = new VerbatimCosName("/CalRGB");
        public static PdfCosName CapHeight = new VerbatimCosName("/CapHeight");
        public static PdfCosName Caption = new VerbatimCosName("/Caption");
        public static PdfCosName Catalog = new VerbatimCosName("/Catalog");
        public static PdfCosName Category = new VerbatimCosName("/Category");
        public static PdfCosName CCITTFaxDecode = new VerbatimCosName("/CCITTFaxDecode");
        public static PdfCosName Center = new VerbatimCosName("/Center");
        public static PdfCosName CenterWindow = new VerbatimCosName("/CenterWindow");
        public static PdfCosName Cert = new VerbatimCosName("/Cert");
        public static PdfCosName CF = new VerbatimCosName("/CF");
        public static PdfCosName CFM = new VerbatimCosName("/CFM");
        public static PdfCosName Ch = new VerbatimCosName("/Ch");
        public static PdfCosName CharProcs = new VerbatimCosName("/CharProcs");
        public static PdfCosName CI = new VerbatimCosName("/CI");
        public static PdfCosName CIDFontType0 = new VerbatimCosName("/CIDFontType0");
        public static PdfCosName CIDFontType2 = new VerbatimCosName("/CIDFontType2");
        public static PdfCosName CIDSet = new VerbatimCosName("/CIDSet");
        public static PdfCosName CIDSystemInfo = new VerbatimCosName("/CIDSystemInfo");
        public static PdfCosName CIDToGIDMap = new VerbatimCosName("/CIDToGIDMap");
        public static PdfCosName Circle = new VerbatimCosName("/Circle");
        public static PdfCosName CMD = new VerbatimCosName("/CMD");
        public static PdfCosName CO = new VerbatimCosName("/CO");
        public static PdfCosName Code = new VerbatimCosName("/Code");
        public static PdfCosName Colors = new VerbatimCosName("/Colors");
        public static PdfCosName ColorSpace = new VerbatimCosName("/ColorSpace");
        public static PdfCosName Collection = new VerbatimCosName("/Collection");
        public static PdfCosName CollectionField = new VerbatimCosName("/CollectionField");
        public static PdfCosName CollectionItem = new VerbatimCosName("/CollectionItem");
        public static PdfCosName CollectionSchema = new VerbatimCosName("/CollectionSchema");
        public static PdfCosName CollectionSort = new VerbatimCosName("/CollectionSort");
        public static PdfCosName CollectionSubitem = new VerbatimCosName("/CollectionSubitem");
        public static PdfCosName Columns = new VerbatimCosName("/Columns");
        public static PdfCosName Condition = new VerbatimCosName("/Condition");
        public static PdfCosName Configuration = new VerbatimCosName("/Configuration");
        public static PdfCosName Configurations = new VerbatimCosName("/Configurations");
        public static PdfCosName ContactInfo = new VerbatimCosName("/ContactInfo");
        public static PdfCosName Content = new VerbatimCosName("/Content");
        public static PdfCosName Contents = new VerbatimCosName("/Contents");
        public static PdfCosName Coords = new VerbatimCosName("/Coords");
        public static PdfCosName Count = new VerbatimCosName("/Count");
        public static PdfCosName Courier = new VerbatimCosName("/Courier");
        /// <summary>
        /// The string contains a hyphen, which a C# identifier cannot hold, so the field drops it.
        /// The key added in AddNamesContentsToForm keeps the hyphen, so only "/Courier-Bold" finds
        /// this instance; "/CourierBold" does not. The two oblique variants below follow the same
        /// rule.
        /// </summary>
        public static PdfCosName CourierBold = new VerbatimCosName("/Courier-Bold");
        public static PdfCosName CourierOblique = new VerbatimCosName("/Courier-Oblique");
        public static PdfCosName CourierBoldOblique = new VerbatimCosName("/Courier-BoldOblique");
        public static PdfCosName CreationDate = new VerbatimCosName("/CreationDate");
        public static PdfCosName Creator = new VerbatimCosName("/Creator");
        public static PdfCosName CreatorInfo = new VerbatimCosName("/CreatorInfo");
        public static PdfCosName CropBox = new VerbatimCosName("/CropBox");
        public static PdfCosName Crypt = new VerbatimCosName("/Crypt");
        public static PdfCosName CS = new VerbatimCosName("/CS");
        public static PdfCosName CT = new VerbatimCosName("/CT");
        public static PdfCosName CuePoint = new VerbatimCosName("/CuePoint");
        public static PdfCosName CuePoints = new VerbatimCosName("/CuePoints");
        public static PdfCosName D = new VerbatimCosName("/D");
        public static PdfCosName DA = new VerbatimCosName("/DA");
        public static PdfCosName Data = new VerbatimCosName("/Data");
        public static PdfCosName DC = new VerbatimCosName("/DC");
        public static PdfCosName DCTDecode = new VerbatimCosName("/DCTDecode");
        public static PdfCosName Deactivation = new VerbatimCosName("/Deactivation");
        public static PdfCosName Decode = new VerbatimCosName("/Decode");
        public static PdfCosName DecodeParms = new VerbatimCosName("/DecodeParms");
        public static PdfCosName Default = new VerbatimCosName("/Default");
        public static PdfCosName DefaultCryptFilter = new VerbatimCosName("/DefaultCryptFilter");
        public static PdfCosName DefaultCMYK = new VerbatimCosName("/DefaultCMYK");
        public static PdfCosName DefaultGray = new VerbatimCosName("/DefaultGray");
        public static PdfCosName DefaultRGB = new VerbatimCosName("/DefaultRGB");
        public static PdfCosName Desc = new VerbatimCosName("/Desc");
        public static PdfCosName DescendantFonts = new VerbatimCosName("/DescendantFonts");
        public static PdfCosName Descent = new VerbatimCosName("/Descent");
        public static PdfCosName Dest = new VerbatimCosName("/Dest");
        public static PdfCosName DestOutputProfile = new VerbatimCosName("/DestOutputProfile");
        public static PdfCosName Dests = new VerbatimCosName("/Dests");
        /// <summary>
        /// DeviceGray, DeviceRGB and DeviceCMYK are registered by AddNamesContentsToForm. DeviceN,
        /// declared far above, is registered by AddExtendedNames.
        /// </summary>
        public static PdfCosName DeviceGray = new VerbatimCosName("/DeviceGray");
        public static PdfCosName DeviceRGB = new VerbatimCosName("/DeviceRGB");
        public static PdfCosName DeviceCMYK = new VerbatimCosName("/DeviceCMYK");
        public static PdfCosName Di = new VerbatimCosName("/Di");
        public static PdfCosName Differences = new VerbatimCosName("/Differences");
        public static PdfCosName Dissolve = new VerbatimCosName("/Dissolve");
        public static PdfCosName Direction = new VerbatimCosName("/Direction");
        public static PdfCosName DisplayDocTitle = new VerbatimCosName("/DisplayDocTitle");
        public static PdfCosName Div = new VerbatimCosName("/Div");
        public static PdfCosName DL = new VerbatimCosName("/DL");
        public static PdfCosName Dm = new VerbatimCosName("/Dm");
        public static PdfCosName DocMDP = new VerbatimCosName("/DocMDP");
        public static PdfCosName DocOpen = new VerbatimCosName("/DocOpen");
        public static PdfCosName Domain = new VerbatimCosName("/Domain");
        public static PdfCosName DP = new VerbatimCosName("/DP");
        public static PdfCosName Draft = new VerbatimCosName("/Draft");
        public static PdfCosName DR = new VerbatimCosName("/DR");
        public static PdfCosName DS = new VerbatimCosName("/DS");
        public static PdfCosName Dur = new VerbatimCosName("/Dur");
        public static PdfCosName Duplex = new VerbatimCosName("/Duplex");
        public static PdfCosName DuplexFlipShortEdge = new VerbatimCosName("/DuplexFlipShortEdge");
        public static PdfCosName DuplexFlipLongEdge = new VerbatimCosName("/DuplexFlipLongEdge");
        public static PdfCosName DV = new VerbatimCosName("/DV");
        public static PdfCosName DW = new VerbatimCosName("/DW");
        public static PdfCosName E = new VerbatimCosName("/E");
        public static PdfCosName EA = new VerbatimCosName("/EA");
        public static PdfCosName EarlyChange = new VerbatimCosName("/EarlyChange");
        public static PdfCosName EF = new VerbatimCosName("/EF");
        public static PdfCosName EFF = new VerbatimCosName("/EFF");
        public static PdfCosName EFOpen = new VerbatimCosName("/EFOpen");
        public static PdfCosName Embedded = new VerbatimCosName("/Embedded");
        public static PdfCosName EmbeddedFile = new VerbatimCosName("/EmbeddedFile");
        public static PdfCosName EmbeddedFiles = new VerbatimCosName("/EmbeddedFiles");
        public static PdfCosName Encode = new VerbatimCosName("/Encode");
        public static PdfCosName EncodedByteAlign = new VerbatimCosName("/EncodedByteAlign");
        /// <summary>
        /// Inside this class, an expression that starts with Encoding, such as Encoding.UTF8, binds
        /// to this field and not to System.Text.Encoding, even though that namespace is imported.
        /// Type positions, such as a parameter type, still resolve to the library type.
        /// </summary>
        public static PdfCosName Encoding = new VerbatimCosName("/Encoding");
        public static PdfCosName Encrypt = new VerbatimCosName("/Encrypt");
        public static PdfCosName EncryptMetadata = new VerbatimCosName("/EncryptMetadata");
        public static PdfCosName EndOfBlock = new VerbatimCosName("/EndOfBlock");
        public static PdfCosName EndOfLine = new VerbatimCosName("/EndOfLine");
        public static PdfCosName Extend = new VerbatimCosName("/Extend");
        public static PdfCosName Extensions = new VerbatimCosName("/Extensions");
        public static PdfCosName ExtensionLevel = new VerbatimCosName("/ExtensionLevel");
        public static PdfCosName ExtGState = new VerbatimCosName("/ExtGState");
        public static PdfCosName Export = new VerbatimCosName("/Export");
        public static PdfCosName ExportState = new VerbatimCosName("/ExportState");
        public static PdfCosName Event = new VerbatimCosName("/Event");
        public static PdfCosName F = new VerbatimCosName("/F");
        public static PdfCosName Far = new VerbatimCosName("/Far");
        public static PdfCosName FB = new VerbatimCosName("/FB");
        public static PdfCosName FC = new VerbatimCosName("/FC");
        public static PdfCosName FDecodeParms = new VerbatimCosName("/FDecodeParms");
        public static PdfCosName FDF = new VerbatimCosName("/FDF");
        public static PdfCosName Ff = new VerbatimCosName("/Ff");
        public static PdfCosName FFilter = new VerbatimCosName("/FFilter");
        public static PdfCosName Fields = new VerbatimCosName("/Fields");
        public static PdfCosName FileAttachment = new VerbatimCosName("/FileAttachment");
        public static PdfCosName Filespec = new VerbatimCosName("/Filespec");
        public static PdfCosName Filter = new VerbatimCosName("/Filter");
        public static PdfCosName First = new VerbatimCosName("/First");
        public static PdfCosName FirstChar = new VerbatimCosName("/FirstChar");
        public static PdfCosName FirstPage = new VerbatimCosName("/FirstPage");
        public static PdfCosName Fit = new VerbatimCosName("/Fit");
        public static PdfCosName FitH = new VerbatimCosName("/FitH");
        public static PdfCosName FitV = new VerbatimCosName("/FitV");
        public static PdfCosName FitR = new VerbatimCosName("/FitR");
        public static PdfCosName FitB = new VerbatimCosName("/FitB");
        public static PdfCosName FitBH = new VerbatimCosName("/FitBH");
        public static PdfCosName FitBV = new VerbatimCosName("/FitBV");
        public static PdfCosName FitWindow = new VerbatimCosName("/FitWindow");
        public static PdfCosName Flags = new VerbatimCosName("/Flags");
        public static PdfCosName Flash = new VerbatimCosName("/Flash");
        public static PdfCosName FlashVars = new VerbatimCosName("/FlashVars");
        public static PdfCosName FlateDecode = new VerbatimCosName("/FlateDecode");
        public static PdfCosName Fo = new VerbatimCosName("/Fo");
        public static PdfCosName Font = new VerbatimCosName("/Font");
        public static PdfCosName FontBBox = new VerbatimCosName("/FontBBox");
        public static PdfCosName FontDescriptor = new VerbatimCosName("/FontDescriptor");
        public static PdfCosName FontFile = new VerbatimCosName("/FontFile");
        public static PdfCosName FontFile2 = new VerbatimCosName("/FontFile2");
        public static PdfCosName FontFile3 = new VerbatimCosName("/FontFile3");
        public static PdfCosName FontMatrix = new VerbatimCosName("/FontMatrix");
        public static PdfCosName FontName = new VerbatimCosName("/FontName");
        public static PdfCosName Foreground = new VerbatimCosName("/Foreground");
        /// <summary>
        /// Form is the last name AddNamesContentsToForm adds. FormType, on the next line, is the
        /// first name added by AddNamesFormTypeToMCR.
        /// </summary>
        public static PdfCosName Form = new VerbatimCosName("/Form");
        public static PdfCosName FormType = new VerbatimCosName("/FormType");
        public static PdfCosName FOV = new VerbatimCosName("/FOV");
        public static PdfCosName FreeText = new VerbatimCosName("/FreeText");
        public static PdfCosName FRM = new VerbatimCosName("/FRM");
        public static PdfCosName FS = new VerbatimCosName("/FS");
        public static PdfCosName FT = new VerbatimCosName("/FT");
        public static PdfCosName FullScreen = new VerbatimCosName("/FullScreen");
        public static PdfCosName Function = new VerbatimCosName("/Function");
        public static PdfCosName Functions = new VerbatimCosName("/Functions");
        public static PdfCosName FunctionType = new VerbatimCosName("/FunctionType");
        public static PdfCosName Gamma = new VerbatimCosName("/Gamma");
        public static PdfCosName GBK = new VerbatimCosName("/GBK");
        public static PdfCosName Glitter = new VerbatimCosName("/Glitter");
        public static PdfCosName GoTo = new VerbatimCosName("/GoTo");
        public static PdfCosName GoToE = new VerbatimCosName("/GoToE");
        public static PdfCosName GoToR = new VerbatimCosName("/GoToR");
        public static PdfCosName Group = new VerbatimCosName("/Group");
        /// <summary>
        /// Underscores are legal in identifiers, so the GTS fields keep the same spelling as their
        /// strings. Their keys therefore read the same as the field names with a slash in front.
        /// </summary>
        public static PdfCosName GTS_PDFA1 = new VerbatimCosName("/GTS_PDFA1");
        public static PdfCosName GTS_PDFX = new VerbatimCosName("/GTS_PDFX");
        public static PdfCosName GTS_PDFXVersion = new VerbatimCosName("/GTS_PDFXVersion");
        /// <summary>
        /// H, H2 through H6, HAlign, Height and the other H names are each separate keys. There is
        /// no "/H1" entry, so that spelling goes to the fallback and returns a new object.
        /// </summary>
        public static PdfCosName H = new VerbatimCosName("/H");
        public static PdfCosName H2 = new VerbatimCosName("/H2");
        public static PdfCosName H3 = new VerbatimCosName("/H3");
        public static PdfCosName H4 = new VerbatimCosName("/H4");
        public static PdfCosName H5 = new VerbatimCosName("/H5");
        public static PdfCosName H6 = new VerbatimCosName("/H6");
        public static PdfCosName HAlign = new VerbatimCosName("/HAlign");
        public static PdfCosName Height = new VerbatimCosName("/Height");
        /// <summary>
        /// Helv and Helvetica are two unrelated entries. The shorter one is not a prefix match for
        /// the longer, because lookups compare whole strings.
        /// </summary>
        public static PdfCosName Helv = new VerbatimCosName("/Helv");
        public static PdfCosName Helvetica = new VerbatimCosName("/Helvetica");
        /// <summary>
        /// As with the Courier names, the hyphen is removed from the identifier but kept in the
        /// string and the key. So "/Helvetica-Bold", "/Helvetica-Oblique" and
        /// "/Helvetica-BoldOblique" are the spellings that return these shared instances.
        /// </summary>
        public static PdfCosName HelveticaBold = new VerbatimCosName("/Helvetica-Bold");
        public static PdfCosName HelveticaOblique = new VerbatimCosName("/Helvetica-Oblique");
        public static PdfCosName HelveticaBoldOblique = new VerbatimCosName("/Helvetica-BoldOblique");
        public static PdfCosName Hid = new VerbatimCosName("/Hid");
        public static PdfCosName Hide = new VerbatimCosName("/Hide");
        public static PdfCosName HideMenubar = new VerbatimCosName("/HideMenubar");
        public static PdfCosName HideToolbar = new VerbatimCosName("/HideToolbar");
        public static PdfCosName HideWindowUI = new VerbatimCosName("/HideWindowUI");
        public static PdfCosName Highlight = new VerbatimCosName("/Highlight");
        public static PdfCosName HOffset = new VerbatimCosName("/HOffset");

        public static PdfCosName I = new VerbatimCosName("/I");
        public static PdfCosName IC = new VerbatimCosName("/IC");
        public static PdfCosName ICCBased = new VerbatimCosName("/ICCBased");
        public static PdfCosName ID = new VerbatimCosName("/ID");
        public static PdfCosName Identity = new VerbatimCosName("/Identity");
        /// <summary>
        /// IdentityH and IdentityV hold the hyphenated strings "/Identity-H" and "/Identity-V".
        /// Identity, on the line above, is a third, separate key.
        /// </summary>
        public static PdfCosName IdentityH = new VerbatimCosName("/Identity-H");
        public static PdfCosName IdentityV = new VerbatimCosName("/Identity-V");
        public static PdfCosName IF = new VerbatimCosName("/IF");
        public static PdfCosName Image = new VerbatimCosName("/Image");
        public static PdfCosName ImageB = new VerbatimCosName("/ImageB");
        public static PdfCosName ImageC = new VerbatimCosName("/ImageC");
        public static PdfCosName ImageI = new VerbatimCosName("/ImageI");
        public static PdfCosName ImageMask = new VerbatimCosName("/ImageMask");
        public static PdfCosName IN = new VerbatimCosName("/IN");
        public static PdfCosName Index = new VerbatimCosName("/Index");
        public static PdfCosName Indexed = new VerbatimCosName("/Indexed");
        public static PdfCosName Info = new VerbatimCosName("/Info");
        public static PdfCosName Ink = new VerbatimCosName("/Ink");
        public static PdfCosName InkList = new VerbatimCosName("/InkList");
        public static PdfCosName Instances = new VerbatimCosName("/Instances");
        public static PdfCosName ImportData = new VerbatimCosName("/ImportData");
        public static PdfCosName Intent = new VerbatimCosName("/Intent");
        public static PdfCosName Interpolate = new VerbatimCosName("/Interpolate");
        public static PdfCosName IsMap = new VerbatimCosName("/IsMap");
        public static PdfCosName IRT = new VerbatimCosName("/IRT");
        public static PdfCosName ItalicAngle = new VerbatimCosName("/ItalicAngle");
        public static PdfCosName ITXT = new VerbatimCosName("/ITXT");
        public static PdfCosName IX = new VerbatimCosName("/IX");

        /// <summary>
        /// JavaScript and JS are distinct keys registered in the same method. Neither spelling
        /// resolves to the other's instance.
        /// </summary>
        public static PdfCosName JavaScript = new VerbatimCosName("/JavaScript");
        public static PdfCosName JBIG2Decode = new VerbatimCosName("/JBIG2Decode");
        public static PdfCosName JBIG2Globals = new VerbatimCosName("/JBIG2Globals");
        public static PdfCosName JPXDecode = new VerbatimCosName("/JPXDecode");
        public static PdfCosName JS = new VerbatimCosName("/JS");

        public static PdfCosName K = new VerbatimCosName("/K");
        public static PdfCosName Keywords = new VerbatimCosName("/Keywords");
        public static PdfCosName Kids = new VerbatimCosName("/Kids");

        public static PdfCosName L = new VerbatimCosName("/L");
        public static PdfCosName L2R = new VerbatimCosName("/L2R");
        public static PdfCosName Lab = new VerbatimCosName("/Lab");
        public static PdfCosName Lang = new VerbatimCosName("/Lang");
        public static PdfCosName Language = new VerbatimCosName("/Language");
        public static PdfCosName Last = new VerbatimCosName("/Last");
        public static PdfCosName LastChar = new VerbatimCosName("/LastChar");
        public static PdfCosName LastPage = new VerbatimCosName("/LastPage");
        public static PdfCosName Launch = new VerbatimCosName("/Launch");
        public static PdfCosName Lbl = new VerbatimCosName("/Lbl");
        public static PdfCosName LBody = new VerbatimCosName("/LBody");
        public static PdfCosName LE = new VerbatimCosName("/LE");
        public static PdfCosName Leading = new VerbatimCosName("/Leading");
        /// <summary>
        /// Length, Length1, Length2 and Length3 are four independent keys, because the digit suffix
        /// is part of the key. "/Length4" finds nothing and gets a fresh PdfCosName.
        /// </summary>
        public static PdfCosName Length = new VerbatimCosName("/Length");
        public static PdfCosName Length1 = new VerbatimCosName("/Length1");
        public static PdfCosName Length2 = new VerbatimCosName("/Length2");
        public static PdfCosName Length3 = new VerbatimCosName("/Length3");
        public static PdfCosName LI = new VerbatimCosName("/LI");
        public static PdfCosName Limits = new VerbatimCosName("/Limits");
        public static PdfCosName Line = new VerbatimCosName("/Line");
        public static PdfCosName Linear = new VerbatimCosName("/Linear");
        public static PdfCosName Link = new VerbatimCosName("/Link");
        public static PdfCosName ListMode = new VerbatimCosName("/ListMode");
        public static PdfCosName Location = new VerbatimCosName("/Location");
        public static PdfCosName Lock = new VerbatimCosName("/Lock");
        public static PdfCosName Locked = new VerbatimCosName("/Locked");
        public static PdfCosName LS = new VerbatimCosName("/LS");
        public static PdfCosName LZWDecode = new VerbatimCosName("/LZWDecode");

        public static PdfCosName M = new VerbatimCosName("/M");
        public static PdfCosName Material = new VerbatimCosName("/Material");
        public static PdfCosName Matrix = new VerbatimCosName("/Matrix");
        public static PdfCosName MacExpertEncoding = new VerbatimCosName("/MacExpertEncoding");
        public static PdfCosName MacRomanEncoding = new VerbatimCosName("/MacRomanEncoding");
        public static PdfCosName Marked = new VerbatimCosName("/Marked");
        public static PdfCosName MarkInfo = new VerbatimCosName("/MarkInfo");
        public static PdfCosName Mask = new VerbatimCosName("/Mask");
        /// <summary>
        /// max and Max both exist and both are registered. The lowercase field is legal because C#
        /// identifiers are case-sensitive, and the two keys stay apart because the dictionary is
        /// too.
        /// </summary>
        public static PdfCosName max = new VerbatimCosName("/max");
        public static PdfCosName Max = new VerbatimCosName("/Max");
        public static PdfCosName MaxLen = new VerbatimCosName("/MaxLen");
        public static PdfCosName MaxWidth = new VerbatimCosName("/MaxWidth");
        public static PdfCosName MediaBox = new VerbatimCosName("/MediaBox");
        public static PdfCosName MCD = new VerbatimCosName("/MCD");
        public static PdfCosName MCID = new VerbatimCosName("/MCID");
        public static PdfCosName MCR = new VerbatimCosName("/MCR");
        public static PdfCosName Metadata = new VerbatimCosName("/Metadata");
        /// <summary>
        /// min and Min mirror the max and Max pair above: two fields, two strings, two dictionary
        /// entries that differ only by the case of the first letter.
        /// </summary>
        public static PdfCosName min = new VerbatimCosName("/min");
        public static PdfCosName Min = new VerbatimCosName("/Min");
        public static PdfCosName MissingWidth = new VerbatimCosName("/MissingWidth");
        public static PdfCosName MK = new VerbatimCosName("/MK");
        public static PdfCosName MMType1 = new VerbatimCosName("/MMType1");
        public static PdfCosName ModDate = new VerbatimCosName("/ModDate");
        public static PdfCosName MR = new VerbatimCosName("/MR");
        public static PdfCosName MS = new VerbatimCosName("/MS");
        public static PdfCosName Multiply = new VerbatimCosName("/Multiply");

        public static PdfCosName N = new VerbatimCosName("/N");
        /// <summary>
        /// n0 through n4 are lowercase with a digit, and each is its own key. "/N0" would not match
        /// "/n0"; it would fall to the fallback.
        /// </summary>
        public static PdfCosName n0 = new VerbatimCosName("/n0");
        public static PdfCosName n1 = new VerbatimCosName("/n1");
        public static PdfCosName n2 = new VerbatimCosName("/n2");
        public static PdfCosName n3 = new VerbatimCosName("/n3");
        public static PdfCosName n4 = new VerbatimCosName("/n4");
        public static PdfCosName NA = new VerbatimCosName("/NA");
        public static PdfCosName Name = new VerbatimCosName("/Name");
        public static PdfCosName Named = new VerbatimCosName("/Named");
        public static PdfCosName Names = new VerbatimCosName("/Names");
        public static PdfCosName Navigation = new VerbatimCosName("/Navigation");
        public static PdfCosName NavigationPane = new VerbatimCosName("/NavigationPane");
        public static PdfCosName Near = new VerbatimCosName("/Near");
        public static PdfCosName NeedAppearances = new VerbatimCosName("/NeedAppearances");
        public static PdfCosName NewWindow = new VerbatimCosName("/NewWindow");
        public static PdfCosName Next = new VerbatimCosName("/Next");
        public static PdfCosName NextPage = new VerbatimCosName("/NextPage");
        public static PdfCosName NM = new VerbatimCosName("/NM");
        public static PdfCosName None = new VerbatimCosName("/None");
        public static PdfCosName NonFullScreenPageMode = new VerbatimCosName("/NonFullScreenPageMode");
        public static PdfCosName NonStruct = new VerbatimCosName("/NonStruct");
        public static PdfCosName Note = new VerbatimCosName("/Note");
        public static PdfCosName NumCopies = new VerbatimCosName("/NumCopies");
        public static PdfCosName Nums = new VerbatimCosName("/Nums");

        public static PdfCosName O = new VerbatimCosName("/O");
        public static PdfCosName Obj = new VerbatimCosName("/Obj");
        public static PdfCosName OBJR = new VerbatimCosName("/OBJR");
        public static PdfCosName ObjStm = new VerbatimCosName("/ObjStm");
        public static PdfCosName OC = new VerbatimCosName("/OC");
        public static PdfCosName OCG = new VerbatimCosName("/OCG");
        public static PdfCosName OCGs = new VerbatimCosName("/OCGs");
        public static PdfCosName OCMD = new VerbatimCosName("/OCMD");
        public static PdfCosName OCProperties = new VerbatimCosName("/OCProperties");
        /// <summary>
        /// Off and OFF are two registered entries with different case. A caller holding "/Off" gets
        /// one instance and a caller holding "/OFF" gets the other. There is no "/On" entry, only
        /// ON.
        /// </summary>
        public static PdfCosName Off = new VerbatimCosName("/Off");
        public static PdfCosName OFF = new VerbatimCosName("/OFF");
        public static PdfCosName ON = new VerbatimCosName("/ON");
        public static PdfCosName OneColumn = new VerbatimCosName("/OneColumn");
        public static PdfCosName Open = new VerbatimCosName("/Open");
        public static PdfCosName OpenAction = new VerbatimCosName("/OpenAction");
        /// <summary>
        /// OP and op are separate registered keys, in the same way as CA and ca. A mixed-case "/Op"
        /// matches neither.
        /// </summary>
        public static PdfCosName OP = new VerbatimCosName("/OP");
        public static PdfCosName op = new VerbatimCosName("/op");
        public static PdfCosName OPM = new VerbatimCosName("/OPM");
        public static PdfCosName Opt = new VerbatimCosName("/Opt");
        public static PdfCosName Order = new VerbatimCosName("/Order");
        public static PdfCosName Ordering = new VerbatimCosName("/Ordering");
        public static PdfCosName Oscillating = new VerbatimCosName("/Oscillating");
        public static PdfCosName Outlines = new VerbatimCosName("/Outlines");
        public static PdfCosName OutputCondition = new VerbatimCosName("/OutputCondition");
        public static PdfCosName OutputConditionIdentifier = new VerbatimCosName("/OutputConditionIdentifier");
        public static PdfCosName OutputIntent = new VerbatimCosName("/OutputIntent");
        public static PdfCosName OutputIntents = new VerbatimCosName("/OutputIntents");

        public static PdfCosName P = new VerbatimCosName("/P");
        public static PdfCosName Page = new VerbatimCosName("/Page");
        public static PdfCosName PageLabels = new VerbatimCosName("/PageLabels");
        public static PdfCosName PageLayout = new VerbatimCosName("/PageLayout");
        public static PdfCosName PageMode = new VerbatimCosName("/PageMode");
        public static PdfCosName Pages = new VerbatimCosName("/Pages");
        public static PdfCosName PaintType = new VerbatimCosName("/PaintType");
        public static PdfCosName Panose = new VerbatimCosName("/Panose");
        public static PdfCosName Params = new VerbatimCosName("/Params");
        public static PdfCosName Parent = new VerbatimCosName("/Parent");
        public static PdfCosName ParentTree = new VerbatimCosName("/ParentTree");
        public static PdfCosName PassContextClick = new VerbatimCosName("/PassContextClick");
        public static PdfCosName Pattern = new VerbatimCosName("/Pattern");
        public static PdfCosName PatternType = new VerbatimCosName("/PatternType");
        public static PdfCosName PC = new VerbatimCosName("/PC");
        /// <summary>
        /// PDF and PdfDocEncoding are independent entries. Note that PdfDocEncoding's field name is
        /// mixed case, while its string and key use "/PDFDocEncoding".
        /// </summary>
        public static PdfCosName PDF = new VerbatimCosName("/PDF");
        /// <summary>
        /// The field is spelled PdfDocEncoding, but its string and dictionary key are
        /// "/PDFDocEncoding". A lookup must use the uppercase form; "/PdfDocEncoding" misses and
        /// returns a new object.
        /// </summary>
        public static PdfCosName PdfDocEncoding = new VerbatimCosName("/PDFDocEncoding");
        public static PdfCosName Perceptual = new VerbatimCosName("/Perceptual");
        public static PdfCosName Perms = new VerbatimCosName("/Perms");
        public static PdfCosName Pg = new VerbatimCosName("/Pg");
        public static PdfCosName PI = new VerbatimCosName("/PI");
        public static PdfCosName PlayCount = new VerbatimCosName("/PlayCount");
        public static PdfCosName PO = new VerbatimCosName("/PO");
        public static PdfCosName Polygon = new VerbatimCosName("/Polygon");
        public static PdfCosName PolyLine = new VerbatimCosName("/PolyLine");
        public static PdfCosName Popup = new VerbatimCosName("/Popup");
        public static PdfCosName Position = new VerbatimCosName("/Position");
        public static PdfCosName Predictor = new VerbatimCosName("/Predictor");
        public static PdfCosName Preferred = new VerbatimCosName("/Preferred");
        public static PdfCosName Presentation = new VerbatimCosName("/Presentation");
        public static PdfCosName PreserveRB = new VerbatimCosName("/PreserveRB");
        public static PdfCosName Prev = new VerbatimCosName("/Prev");
        public static PdfCosName PrevPage = new VerbatimCosName("/PrevPage");
        public static PdfCosName Print = new VerbatimCosName("/Print");
        public static PdfCosName PrintArea = new VerbatimCosName("/PrintArea");
        public static PdfCosName PrintClip = new VerbatimCosName("/PrintClip");
        public static PdfCosName PrintPageRange = new VerbatimCosName("/PrintPageRange");
        public static PdfCosName PrintScaling = new VerbatimCosName("/PrintScaling");
        public static PdfCosName PrintState = new VerbatimCosName("/PrintState");
        public static PdfCosName Private = new VerbatimCosName("/Private");
        public static PdfCosName ProcSet = new VerbatimCosName("/ProcSet");
        public static PdfCosName Producer = new VerbatimCosName("/Producer");
        public static PdfCosName Properties = new VerbatimCosName("/Properties");
        public static PdfCosName PS = new VerbatimCosName("/PS");
        public static PdfCosName PushPin = new VerbatimCosName("/PushPin");
        public static PdfCosName PV = new VerbatimCosName("/PV");
        
        /// <summary>
        /// Q, QuadPoints and Quote are registered by AddNamesMetadataToReference, together with the
        /// P names above them.
        /// </summary>
        public static PdfCosName Q = new VerbatimCosName("/Q");
        public static PdfCosName QuadPoints = new VerbatimCosName("/QuadPoints");
        public static PdfCosName Quote = new VerbatimCosName("/Quote");

        /// <summary>
        /// Names beginning with R are split across two methods. R through Reference are added by
        /// AddNamesMetadataToReference, while Registry onward is added by
        /// AddNamesRegistryToTrueType.
        /// </summary>
        public static PdfCosName R = new VerbatimCosName("/R");
        public static PdfCosName R2L = new VerbatimCosName("/R2L");
        public static PdfCosName Range = new VerbatimCosName("/Range");
        public static PdfCosName RC = new VerbatimCosName("/RC");
        public static PdfCosName RBGroups = new VerbatimCosName("/RBGroups");
        public static PdfCosName Reason = new VerbatimCosName("/Reason");
        public static PdfCosName Recipients = new VerbatimCosName("/Recipients");
        public static PdfCosName Rect = new VerbatimCosName("/Rect");
        public static PdfCosName Reference = new VerbatimCosName("/Reference");
        /// <summary>
        /// Registry is the first name AddNamesRegistryToTrueType adds. RegistryName, right after
        /// it, is a separate key.
        /// </summary>
        public static PdfCosName Registry = new VerbatimCosName("/Registry");
        public static PdfCosName RegistryName = new VerbatimCosName("/RegistryName");
        public static PdfCosName RelativeColorimetric = new VerbatimCosName("/RelativeColorimetric");
        public static PdfCosName Rendition = new VerbatimCosName("/Rendition");
        public static PdfCosName ResetForm = new VerbatimCosName("/ResetForm");
        public static PdfCosName Resources = new VerbatimCosName("/Resources");
        public static PdfCosName RI = new VerbatimCosName("/RI");
        /// <summary>
        /// RichMedia and the thirteen RichMedia-prefixed names after it are each separate keys, all
        /// added in one run by AddNamesRegistryToTrueType.
        /// </summary>
        public static PdfCosName RichMedia = new VerbatimCosName("/RichMedia");
        public static PdfCosName RichMediaActivation = new VerbatimCosName("/RichMediaActivation");
        public static PdfCosName RichMediaAnimation = new VerbatimCosName("/RichMediaAnimation");
        public static PdfCosName RichMediaCommand = new VerbatimCosName("/RichMediaCommand");
        public static PdfCosName RichMediaConfiguration = new VerbatimCosName("/RichMediaConfiguration");
        public static PdfCosName RichMediaContent = new VerbatimCosName("/RichMediaContent");
        public static PdfCosName RichMediaDeactivation = new VerbatimCosName("/RichMediaDeactivation");
        public static PdfCosName RichMediaExecute = new VerbatimCosName("/RichMediaExecute");
        public static PdfCosName RichMediaInstance = new VerbatimCosName("/RichMediaInstance");
        public static PdfCosName RichMediaParams = new VerbatimCosName("/RichMediaParams");
        public static PdfCosName RichMediaPosition = new VerbatimCosName("/RichMediaPosition");
        public static PdfCosName RichMediaPresentation = new VerbatimCosName("/RichMediaPresentation");
        public static PdfCosName RichMediaSettings = new VerbatimCosName("/RichMediaSettings");
        public static PdfCosName RichMediaWindow = new VerbatimCosName("/RichMediaWindow");
        public static PdfCosName RM = new VerbatimCosName("/RM");
        public static PdfCosName RoleMap = new VerbatimCosName("/RoleMap");
        public static PdfCosName Root = new VerbatimCosName("/Root");
        public static PdfCosName Rotate = new VerbatimCosName("/Rotate");
        public static PdfCosName Rows = new VerbatimCosName("/Rows");
        public static PdfCosName RT = new VerbatimCosName("/RT");
        public static PdfCosName RunLengthDecode = new VerbatimCosName("/RunLengthDecode");
        public static PdfCosName RV = new VerbatimCosName("/RV");

        /// <summary>
        /// S is the first of the S names, all registered by AddNamesRegistryToTrueType. Its key is
        /// exactly "/S", so it never answers for "/SA", "/SC" or the longer names.
        /// </summary>
        public static PdfCosName S = new VerbatimCosName("/S");
        public static PdfCosName Saturation = new VerbatimCosName("/Saturation");
        public static PdfCosName SA = new VerbatimCosName("/SA");
        public static PdfCosName SC = new VerbatimCosName("/SC");
        public static PdfCosName Schema = new VerbatimCosName("/Schema");
        public static PdfCosName Screen = new VerbatimCosName("/Screen");
        public static PdfCosName Scripts = new VerbatimCosName("/Scripts");
        public static PdfCosName Sect = new VerbatimCosName("/Sect");
        public static PdfCosName Separation = new VerbatimCosName("/Separation");
        public static PdfCosName SetOCGState = new VerbatimCosName("/SetOCGState");
        public static PdfCosName Settings = new VerbatimCosName("/Settings");
        public static PdfCosName Shading = new VerbatimCosName("/Shading");
        public static PdfCosName ShadingType = new VerbatimCosName("/ShadingType");
        /// <summary>
        /// The hyphen in "/Shift-JIS" cannot appear in the field name, so the field is ShiftJIS.
        /// The key keeps the hyphen, and only that spelling returns this instance.
        /// </summary>
        public static PdfCosName ShiftJIS = new VerbatimCosName("/Shift-JIS");
        public static PdfCosName Sig = new VerbatimCosName("/Sig");
        public static PdfCosName SigFlags = new VerbatimCosName("/SigFlags");
        public static PdfCosName SigRef = new VerbatimCosName("/SigRef");
        public static PdfCosName Simplex = new VerbatimCosName("/Simplex");
        public static PdfCosName SinglePage = new VerbatimCosName("/SinglePage");
        public static PdfCosName Size = new VerbatimCosName("/Size");
        public static PdfCosName SMask = new VerbatimCosName("/SMask");
        public static PdfCosName Sort = new VerbatimCosName("/Sort");
        public static PdfCosName Sound = new VerbatimCosName("/Sound");
        public static PdfCosName Span = new VerbatimCosName("/Span");
        public static PdfCosName Speed = new VerbatimCosName("/Speed");
        public static PdfCosName Split = new VerbatimCosName("/Split");
        public static PdfCosName Square = new VerbatimCosName("/Square");
        public static PdfCosName Squiggly = new VerbatimCosName("/Squiggly");
        public static PdfCosName St = new VerbatimCosName("/St");
        public static PdfCosName Stamp = new VerbatimCosName("/Stamp");
        public static PdfCosName Standard = new VerbatimCosName("/Standard");
        public static PdfCosName State = new VerbatimCosName("/State");
        public static PdfCosName StateModel = new VerbatimCosName("/StateModel");
        public static PdfCosName StdCF = new VerbatimCosName("/StdCF");
        public static PdfCosName StemH = new VerbatimCosName("/StemH");
        public static PdfCosName StemV = new VerbatimCosName("/StemV");
        public static PdfCosName StmF = new VerbatimCosName("/StmF");
        public static PdfCosName StrF = new VerbatimCosName("/StrF");
        public static PdfCosName StrikeOut = new VerbatimCosName("/StrikeOut");
        public static PdfCosName StructElem = new VerbatimCosName("/StructElem");
        public static PdfCosName StructParent = new VerbatimCosName("/StructParent");
        public static PdfCosName StructParents = new VerbatimCosName("/StructParents");
        public static PdfCosName StructTreeRoot = new VerbatimCosName("/StructTreeRoot");
        public static PdfCosName Style = new VerbatimCosName("/Style");
        public static PdfCosName SubFilter = new VerbatimCosName("/SubFilter");
        public static PdfCosName Subj = new VerbatimCosName("/Subj");
        public static PdfCosName Subject = new VerbatimCosName("/Subject");
        public static PdfCosName SubmitForm = new VerbatimCosName("/SubmitForm");
        public static PdfCosName Subtype = new VerbatimCosName("/Subtype");
        public static PdfCosName Supplement = new VerbatimCosName("/Supplement");
        public static PdfCosName SV = new VerbatimCosName("/SV");
        public static PdfCosName SW = new VerbatimCosName("/SW");
        public static PdfCosName Symbol = new VerbatimCosName("/Symbol");

        /// <summary>
        /// T and its neighbours down to TrueType are still in AddNamesRegistryToTrueType. The
        /// method switch comes at TU.
        /// </summary>
        public static PdfCosName T = new VerbatimCosName("/T");
        public static PdfCosName TA = new VerbatimCosName("/TA");
        public static PdfCosName Table = new VerbatimCosName("/Table");
        public static PdfCosName Tabs = new VerbatimCosName("/Tabs");
        public static PdfCosName TBody = new VerbatimCosName("/TBody");
        public static PdfCosName TD = new VerbatimCosName("/TD");
        public static PdfCosName Text = new VerbatimCosName("/Text");
        public static PdfCosName TF = new VerbatimCosName("/TF");
        public static PdfCosName TFoot = new VerbatimCosName("/TFoot");
        public static PdfCosName TH = new VerbatimCosName("/TH");
        public static PdfCosName THead = new VerbatimCosName("/THead");
        public static PdfCosName Thumb = new VerbatimCosName("/Thumb");
        public static PdfCosName Threads = new VerbatimCosName("/Threads");
        public static PdfCosName TI = new VerbatimCosName("/TI");
        public static PdfCosName Time = new VerbatimCosName("/Time");
        public static PdfCosName TilingType = new VerbatimCosName("/TilingType");
        /// <summary>
        /// The four Times fields drop the hyphen that their strings keep. So "/Times-Roman" and its
        /// bold and italic variants are the keys that find them.
        /// </summary>
        public static PdfCosName TimesRoman = new VerbatimCosName("/Times-Roman");
        public static PdfCosName TimesBold = new VerbatimCosName("/Times-Bold");
        public static PdfCosName TimesItalic = new VerbatimCosName("/Times-Italic");
        public static PdfCosName TimesBoldItalic = new VerbatimCosName("/Times-BoldItalic");
        public static PdfCosName Title = new VerbatimCosName("/Title");
        public static PdfCosName TK = new VerbatimCosName("/TK");
        public static PdfCosName TM = new VerbatimCosName("/TM");
        public static PdfCosName TOC = new VerbatimCosName("/TOC");
        public static PdfCosName TOCI = new VerbatimCosName("/TOCI");
        public static PdfCosName Toggle = new VerbatimCosName("/Toggle");
        public static PdfCosName Toolbar = new VerbatimCosName("/Toolbar");
        public static PdfCosName ToUnicode = new VerbatimCosName("/ToUnicode");
        public static PdfCosName TP = new VerbatimCosName("/TP");
        public static PdfCosName TR = new VerbatimCosName("/TR");
        public static PdfCosName TR2 = new VerbatimCosName("/TR2");
        public static PdfCosName Trans = new VerbatimCosName("/Trans");
        public static PdfCosName TransformParams = new VerbatimCosName("/TransformParams");
        public static PdfCosName TransformMethod = new VerbatimCosName("/TransformMethod");
        public static PdfCosName Transparency = new VerbatimCosName("/Transparency");
        public static PdfCosName Transparent = new VerbatimCosName("/Transparent");
        public static PdfCosName Trapped = new VerbatimCosName("/Trapped");
        public static PdfCosName TrimBox = new VerbatimCosName("/TrimBox");
        /// <summary>
        /// TrueType is the last entry AddNamesRegistryToTrueType adds.
        /// </summary>
        public static PdfCosName TrueType = new VerbatimCosName("/TrueType");
        /// <summary>
        /// TU is where AddNamesTUToZoom begins. It registers every remaining alphabetical name from
        /// here to Zoom, and then the ten names at the end of this list.
        /// </summary>
        public static PdfCosName TU = new VerbatimCosName("/TU");
        public static PdfCosName TwoColumnLeft = new VerbatimCosName("/TwoColumnLeft");
        public static PdfCosName TwoColumnRight = new VerbatimCosName("/TwoColumnRight");
        public static PdfCosName TwoPageLeft = new VerbatimCosName("/TwoPageLeft");
        public static PdfCosName TwoPageRight = new VerbatimCosName("/TwoPageRight");
        public static PdfCosName Tx = new VerbatimCosName("/Tx");
        /// <summary>
        /// Inside this class, an expression that starts with Type binds to this field and not to
        /// System.Type. The field is not readonly, but the dictionary holds the reference taken
        /// during type initialization. Assigning a new object to PdfNames.Type later would leave
        /// GetMatchingName("/Type") returning the original instance.
        /// </summary>
        public static PdfCosName Type = new VerbatimCosName("/Type");
        public static PdfCosName Type0 = new VerbatimCosName("/Type0");
        public static PdfCosName Type1 = new VerbatimCosName("/Type1");
        public static PdfCosName Type3 = new VerbatimCosName("/Type3");

        /// <summary>
        /// U, U3D and U3DPath are three separate keys. Here the digit follows a letter, so no
        /// underscore is needed, unlike the fields that start with 3D.
        /// </summary>
        public static PdfCosName U = new VerbatimCosName("/U");
        public static PdfCosName U3D = new VerbatimCosName("/U3D");
        public static PdfCosName U3DPath = new VerbatimCosName("/U3DPath");
        public static PdfCosName UF = new VerbatimCosName("/UF");
        public static PdfCosName UHC = new VerbatimCosName("/UHC");
        public static PdfCosName Underline = new VerbatimCosName("/Underline");
        public static PdfCosName UR = new VerbatimCosName("/UR");
        public static PdfCosName UR3 = new VerbatimCosName("/UR3");
        public static PdfCosName URI = new VerbatimCosName("/URI");
        public static PdfCosName URL = new VerbatimCosName("/URL");
        public static PdfCosName Usage = new VerbatimCosName("/Usage");
        public static PdfCosName UseAttachments = new VerbatimCosName("/UseAttachments");
        public static PdfCosName UseNone = new VerbatimCosName("/UseNone");
        public static PdfCosName UseOC = new VerbatimCosName("/UseOC");
        public static PdfCosName UseOutlines = new VerbatimCosName("/UseOutlines");
        public static PdfCosName User = new VerbatimCosName("/User");
        public static PdfCosName UserProperties = new VerbatimCosName("/UserProperties");
        public static PdfCosName UserUnit = new VerbatimCosName("/UserUnit");
        public static PdfCosName UseThumbs = new VerbatimCosName("/UseThumbs");

        public static PdfCosName V = new VerbatimCosName("/V");
        public static PdfCosName V2 = new VerbatimCosName("/V2");
        public static PdfCosName VA = new VerbatimCosName("/VA");
        public static PdfCosName VAlign = new VerbatimCosName("/VAlign");
        public static PdfCosName Version = new VerbatimCosName("/Version");
        public static PdfCosName Vertices = new VerbatimCosName("/Vertices");
        public static PdfCosName Video = new VerbatimCosName("/Video");
        public static PdfCosName View = new VerbatimCosName("/View");
        public static PdfCosName Views = new VerbatimCosName("/Views");
        public static PdfCosName ViewArea = new VerbatimCosName("/ViewArea");
        public static PdfCosName ViewClip = new VerbatimCosName("/ViewClip");
        public static PdfCosName ViewerPreferences = new VerbatimCosName("/ViewerPreferences");
        public static PdfCosName ViewState = new VerbatimCosName("/ViewState");
        public static PdfCosName VisiblePages = new VerbatimCosName("/VisiblePages");
        public static PdfCosName VOffset = new VerbatimCosName("/VOffset");

        /// <summary>
        /// W and W2 are distinct entries, registered together in AddNamesTUToZoom.
        /// </summary>
        public static PdfCosName W = new VerbatimCosName("/W");
        public static PdfCosName W2 = new VerbatimCosName("/W2");
        public static PdfCosName Warichu = new VerbatimCosName("/Warichu");
        public static PdfCosName WC = new VerbatimCosName("/WC");
        public static PdfCosName Widget = new VerbatimCosName("/Widget");
        public static PdfCosName Width = new VerbatimCosName("/Width");
        public static PdfCosName Widths = new VerbatimCosName("/Widths");
        public static PdfCosName Win = new VerbatimCosName("/Win");
        public static PdfCosName WinAnsiEncoding = new VerbatimCosName("/WinAnsiEncoding");
        public static PdfCosName Window = new VerbatimCosName("/Window");
        public static PdfCosName Windowed = new VerbatimCosName("/Windowed");
        public static PdfCosName Wipe = new VerbatimCosName("/Wipe");
        /// <summary>
        /// WhitePoint is declared after Wipe and also added after Wipe. Out-of-order placement has
        /// no effect on lookups, as long as the name is added once.
        /// </summary>
        public static PdfCosName WhitePoint = new VerbatimCosName("/WhitePoint");
        public static PdfCosName WP = new VerbatimCosName("/WP");
        public static PdfCosName WS = new VerbatimCosName("/WS");

        public static PdfCosName X = new VerbatimCosName("/X");
        public static PdfCosName XA = new VerbatimCosName("/XA");
        public static PdfCosName XD = new VerbatimCosName("/XD");
        public static PdfCosName XFA = new VerbatimCosName("/XFA");
        public static PdfCosName XHeight = new VerbatimCosName("/XHeight");
        public static PdfCosName XML = new VerbatimCosName("/XML");
        public static PdfCosName XN = new VerbatimCosName("/XN");
        public static PdfCosName XObject = new VerbatimCosName("/XObject");
        public static PdfCosName XStep = new VerbatimCosName("/XStep");
        public static PdfCosName XRef = new VerbatimCosName("/XRef");
        public static PdfCosName XRefStm = new VerbatimCosName("/XRefStm");
        public static PdfCosName XYZ = new VerbatimCosName("/XYZ");

        /// <summary>
        /// YStep is registered in AddNamesTUToZoom. Y, declared near the top, is registered by
        /// AddExtendedNames.
        /// </summary>
        public static PdfCosName YStep = new VerbatimCosName("/YStep");

        /// <summary>
        /// ZaDb and ZapfDingbats are separate keys. The short spelling does not map to the long
        /// one's instance.
        /// </summary>
        public static PdfCosName ZaDb = new VerbatimCosName("/ZaDb");
        public static PdfCosName ZapfDingbats = new VerbatimCosName("/ZapfDingbats");
        public static PdfCosName Zoom = new VerbatimCosName("/Zoom");
        // Names the rendering libraries use: visibility policies, the ExtGState line keys and the
        // Normal blend mode.
        public static PdfCosName AllOff = new VerbatimCosName("/AllOff");
        public static PdfCosName AllOn = new VerbatimCosName("/AllOn");
        public static PdfCosName AnyOff = new VerbatimCosName("/AnyOff");
        public static PdfCosName AnyOn = new VerbatimCosName("/AnyOn");
        public static PdfCosName Compatible = new VerbatimCosName("/Compatible");
        /// <summary>
        /// LC, LJ, LW and ML are registered at the tail of AddNamesTUToZoom, after Zoom, not in the
        /// L or M slices of the alphabetical methods. ML and the earlier MI are different keys.
        /// </summary>
        public static PdfCosName LC = new VerbatimCosName("/LC");
        public static PdfCosName LJ = new VerbatimCosName("/LJ");
        public static PdfCosName LW = new VerbatimCosName("/LW");
        public static PdfCosName ML = new VerbatimCosName("/ML");
        /// <summary>
        /// Normal is the last field declared and also the last Add in AddNamesTUToZoom.
        /// </summary>
        public static PdfCosName Normal = new VerbatimCosName("/Normal");
#endregion names

        /// <summary>
        /// Fills the lookup table with the predefined names.
        /// </summary>
        static PdfNames()
        {
            // Dictionary.Add throws ArgumentException for a key that is already present. Inside a
            // static constructor, that exception surfaces as TypeInitializationException on first
            // use and again on every later use, leaving PdfNames unusable for the life of the
            // process. So each spelling must be added exactly once across these seven methods.
            AddExtendedNames();
            // The calls could run in any order without changing what lookups return. Order only
            // decides which Add would throw first if a key were repeated.
            AddNamesAToContent();
            AddNamesContentsToForm();
            AddNamesFormTypeToMCR();
            AddNamesMetadataToReference();
            AddNamesRegistryToTrueType();
            // Once this last call returns, the table is complete. From then on it is only read, by
            // GetMatchingName.
            AddNamesTUToZoom();
        }

        #region Private static methods
        /// <summary>
        /// Adds the extended names to the lookup table.
        /// </summary>
        private static void AddExtendedNames()
        {
            // AddExtendedNames registers names declared before the alphabetical block, and the
            // SigFieldLock group, in an order of its own. Each line passes the same slash-prefixed
            // string that the field was built with, so the key and the stored object's text agree.
            nameTable.Add("/VerticesPerRow", VerticesPerRow);
            nameTable.Add("/BitsPerFlag", BitsPerFlag);
            nameTable.Add("/RO", RO);
            nameTable.Add("/OverlayText", OverlayText);
            nameTable.Add("/Redact", Redact);
            nameTable.Add("/VP", VP);
            nameTable.Add("/Cloud", Cloud);
            nameTable.Add("/LAT", LAT);
            nameTable.Add("/LON", LON);
            nameTable.Add("/ALT", ALT);
            nameTable.Add("/XPTS", XPTS);
            nameTable.Add("/GPTS", GPTS);
            nameTable.Add("/LPTS", LPTS);
            nameTable.Add("/KM", KM);
            nameTable.Add("/USFT", USFT);
            nameTable.Add("/MI", MI);
            nameTable.Add("/SQM", SQM);
            nameTable.Add("/HA", HA);
            nameTable.Add("/SQKM", SQKM);
            nameTable.Add("/SQFT", SQFT);
            nameTable.Add("/SQMI", SQMI);
            nameTable.Add("/DEG", DEG);
            nameTable.Add("/GRD", GRD);
            // CMapName, OneByteIdentityH and G follow the measurement names here, though they are
            // declared after them. Only the one-time presence of each key matters.
            nameTable.Add("/CMapName", CMapName);
            nameTable.Add("/OneByteIdentityH", OneByteIdentityH);
            nameTable.Add("/G", G);
            nameTable.Add("/DigestMethod", DigestMethod);
            nameTable.Add("/DocTimeStamp", DocTimeStamp);
            nameTable.Add("/DSS", DSS);
            nameTable.Add("/Certs", Certs);
            nameTable.Add("/OCSPs", OCSPs);
            nameTable.Add("/CRLs", CRLs);
            nameTable.Add("/PubSec", PubSec);
            // The key must match the field's dotted, lowercase string exactly. The field name
            // AdbePkcs7S5 is used only as the value, never as a key.
            nameTable.Add("/adbe.pkcs7.s5", AdbePkcs7S5);
            nameTable.Add("/Suspects", Suspects);
            nameTable.Add("/Stm", Stm);
            nameTable.Add("/StmOwn", StmOwn);
            nameTable.Add("/PhoneticAlphabet", PhoneticAlphabet);
            nameTable.Add("/Phoneme", Phoneme);
            nameTable.Add("/IDTree", IDTree);
            nameTable.Add("/ParentTreeNextKey", ParentTreeNextKey);
            nameTable.Add("/Layout", Layout);
            nameTable.Add("/List", List);
            nameTable.Add("/PrintField", PrintField);
            nameTable.Add("/Artifact", Artifact);
            nameTable.Add("/Header", Header);
            nameTable.Add("/Footer", Footer);
            nameTable.Add("/BaseState", BaseState);
            nameTable.Add("/Configs", Configs);
            nameTable.Add("/GCS", GCS);
            nameTable.Add("/DCS", DCS);
            nameTable.Add("/PDU", PDU);
            nameTable.Add("/GEOGCS", GEOGCS);
            nameTable.Add("/PROJCS", PROJCS);
            nameTable.Add("/EPSG", EPSG);
            nameTable.Add("/WKT", WKT);
            nameTable.Add("/CXY", CXY);
            // Y is registered here among the CXY through FD names, so GetMatchingName("/Y")
            // returns the shared Y field.
            nameTable.Add("/Y", Y);
            nameTable.Add("/SS", SS);
            nameTable.Add("/RD", RD);
            nameTable.Add("/FD", FD);
            nameTable.Add("/NumberFormat", NumberFormat);
            nameTable.Add("/RL", RL);
            nameTable.Add("/GEO", GEO);
            nameTable.Add("/PtData", PtData);
            nameTable.Add("/Measure", Measure);
            nameTable.Add("/Viewport", Viewport);
            // OS is added before OB here, the reverse of their declaration order. A dictionary
            // does not depend on insertion order for lookups.
            nameTable.Add("/OS", OS);
            nameTable.Add("/OB", OB);
            nameTable.Add("/DIS", DIS);
            nameTable.Add("/TB", TB);
            nameTable.Add("/CV", CV);
            nameTable.Add("/IV", IV);
            nameTable.Add("/NP", NP);
            nameTable.Add("/NR", NR);
            // SigFieldLock through DeviceN are the group declared separately above the 3D fields.
            // All of them are added in this method.
            nameTable.Add("/SigFieldLock", SigFieldLock);
            nameTable.Add("/Yes", Yes);
            nameTable.Add("/Child", Child);
            nameTable.Add("/Folder", Folder);
            nameTable.Add("/Folders", Folders);
            nameTable.Add("/OnInstantiate", OnInstantiate);
            nameTable.Add("/GoTo3DView", GoTo3DView);
            nameTable.Add("/DeviceN", DeviceN);
            nameTable.Add("/DefaultForPrinting", DefaultForPrinting);
            nameTable.Add("/PickTrayByPDFSize", PickTrayByPDFSize);
            nameTable.Add("/Pagination", Pagination);
            // BatesN is the final Add of AddExtendedNames. With this method done, the static
            // constructor moves on to the alphabetical slices.
            nameTable.Add("/BatesN", BatesN);
        }
       
        /// <summary>
        /// Adds the names from /3D to /Content to the lookup table.
        /// </summary>
        static private void AddNamesAToContent()
        {
            // These five Adds come before the /3D entries and are not part of the alphabetical run
            // that follows. They belong to names declared among the earlier, non-alphabetical
            // fields.
            nameTable.Add("/PieceInfo", PieceInfo);
            nameTable.Add("/OPI", OPI);
            nameTable.Add("/Subtype2", Subtype2);
            nameTable.Add("/Ref", Ref);
            nameTable.Add("/Matte", Matte);

            // The key here is "/3D", while the value is the underscore-prefixed field. Only the
            // digit-first string is ever looked up.
            nameTable.Add("/3D", _3D);
            nameTable.Add("/3DA", _3DA);
            nameTable.Add("/3DAnimationStyle", _3DAnimationStyle);
            nameTable.Add("/3DBG", _3DBG);
            nameTable.Add("/3DD", _3DD);
            nameTable.Add("/3DRenderMode", _3DRenderMode);
            nameTable.Add("/3DView", _3DView);
            // The single-letter and multi-letter A names start here and continue alphabetically
            // down to Content, the last Add of this method.
            nameTable.Add("/A", A);
            nameTable.Add("/AA", AA);
            nameTable.Add("/AbsoluteColorimetric", AbsoluteColorimetric);
            nameTable.Add("/AC", AC);
            nameTable.Add("/AcroForm", AcroForm);
            nameTable.Add("/Action", Action);
            nameTable.Add("/Activation", Activation);
            nameTable.Add("/ADBE", ADBE);
            nameTable.Add("/ActualText", ActualText);
            nameTable.Add("/AESV2", AESV2);
            nameTable.Add("/AESV3", AESV3);
            nameTable.Add("/AIS", AIS);
            nameTable.Add("/All", All);
            nameTable.Add("/AllPages", AllPages);
            nameTable.Add("/Alt", Alt);
            nameTable.Add("/Alternate", Alternate);
            nameTable.Add("/Alternates", Alternates);
            nameTable.Add("/AN", AN);
            nameTable.Add("/Animation", Animation);
            nameTable.Add("/Annot", Annot);
            nameTable.Add("/Annots", Annots);
            nameTable.Add("/AntiAlias", AntiAlias);
            nameTable.Add("/AP", AP);
            nameTable.Add("/AppDefault", AppDefault);
            nameTable.Add("/Art", Art);
            nameTable.Add("/ArtBox", ArtBox);
            nameTable.Add("/Ascent", Ascent);
            nameTable.Add("/AS", AS);
            nameTable.Add("/ASCII85Decode", ASCII85Decode);
            nameTable.Add("/ASCIIHexDecode", ASCIIHexDecode);
            nameTable.Add("/Asset", Asset);
            nameTable.Add("/Assets", Assets);
            nameTable.Add("/AuthEvent", AuthEvent);
            nameTable.Add("/Author", Author);
            nameTable.Add("/AvgWidth", AvgWidth);
            nameTable.Add("/B", B);
            nameTable.Add("/Background", Background);
            nameTable.Add("/BaseEncoding", BaseEncoding);
            nameTable.Add("/BaseFont", BaseFont);
            nameTable.Add("/BaseVersion", BaseVersion);
            nameTable.Add("/BBox", BBox);
            nameTable.Add("/BC", BC);
            nameTable.Add("/BE", BE);
            nameTable.Add("/BG", BG);
            nameTable.Add("/BibEntry", BibEntry);
            nameTable.Add("/BigFive", BigFive);
            nameTable.Add("/Binding", Binding);
            nameTable.Add("/BindingMaterialName", BindingMaterialName);
            nameTable.Add("/BitsPerComponent", BitsPerComponent);
            nameTable.Add("/BitsPerCoordinate", BitsPerCoordinate);
            nameTable.Add("/BitsPerSample", BitsPerSample);
            nameTable.Add("/Bl", Bl);
            nameTable.Add("/BlackIs1", BlackIs1);
            nameTable.Add("/BlackPoint", BlackPoint);
            nameTable.Add("/BlockQuote", BlockQuote);
            nameTable.Add("/BleedBox", BleedBox);
            nameTable.Add("/Blinds", Blinds);
            nameTable.Add("/BM", BM);
            nameTable.Add("/Border", Border);
            nameTable.Add("/Bounds", Bounds);
            nameTable.Add("/Box", Box);
            nameTable.Add("/BS", BS);
            nameTable.Add("/Btn", Btn);
            nameTable.Add("/ByteRange", ByteRange);
            // "/C" is added as its own key, apart from "/C2W", "/C0", "/C1" and "/CA" on the
            // following lines.
            nameTable.Add("/C", C);
            nameTable.Add("/C2W", C2W);
            nameTable.Add("/C0", C0);
            nameTable.Add("/C1", C1);
            nameTable.Add("/CA", CA);
            // The lowercase "/ca" is added as a separate key right after "/CA". Without ordinal,
            // case-sensitive comparison these two Adds would collide and break type
            // initialization.
            nameTable.Add("/ca", ca);
            nameTable.Add("/CalGray", CalGray);
            nameTable.Add("/CalRGB", CalRGB);
            nameTable.Add("/CapHeight", CapHeight);
            nameTable.Add("/Caption", Caption);
            nameTable.Add("/Catalog", Catalog);
            nameTable.Add("/Category", Category);
            nameTable.Add("/CCITTFaxDecode", CCITTFaxDecode);
            nameTable.Add("/Center", Center);
            nameTable.Add("/CenterWindow", CenterWindow);
            nameTable.Add("/Cert", Cert);
            nameTable.Add("/CF", CF);
            nameTable.Add("/CFM", CFM);
            nameTable.Add("/Ch", Ch);
            nameTable.Add("/CharProcs", CharProcs);
            nameTable.Add("/CI", CI);
            nameTable.Add("/CIDFontType0", CIDFontType0);
            nameTable.Add("/CIDFontType2", CIDFontType2);
            nameTable.Add("/CIDSet", CIDSet);
            nameTable.Add("/CIDSystemInfo", CIDSystemInfo);
            nameTable.Add("/CIDToGIDMap", CIDToGIDMap);
            nameTable.Add("/Circle", Circle);
            nameTable.Add("/CMD", CMD);
            nameTable.Add("/CO", CO);
            nameTable.Add("/Code", Code);
            nameTable.Add("/Colors", Colors);
            nameTable.Add("/ColorSpace", ColorSpace);
            nameTable.Add("/Collection", Collection);
            nameTable.Add("/CollectionField", CollectionField);
            nameTable.Add("/CollectionItem", CollectionItem);
            nameTable.Add("/CollectionSchema", CollectionSchema);
            nameTable.Add("/CollectionSort", CollectionSort);
            nameTable.Add("/CollectionSubitem", CollectionSubitem);
            nameTable.Add("/Columns", Columns);
            nameTable.Add("/Condition", Condition);
            nameTable.Add("/Configuration", Configuration);
            nameTable.Add("/Configurations", Configurations);
            nameTable.Add("/ContactInfo", ContactInfo);
            // Content is the last Add here. Contents, its plural, is the first Add of
            // AddNamesContentsToForm.
            nameTable.Add("/Content", Content);
        }

        /// <summary>
        /// Adds the names from /Contents to /Form to the lookup table.
        /// </summary>
        static private void AddNamesContentsToForm()
        {
            // AddNamesContentsToForm covers Contents through Form in alphabetical order. The
            // hyphenated Courier keys come early in this run.
            nameTable.Add("/Contents", Contents);
            nameTable.Add("/Coords", Coords);
            nameTable.Add("/Count", Count);
            nameTable.Add("/Courier", Courier);
            // The hyphenated key "/Courier-Bold" is stored with the hyphen-less CourierBold field
            // as its value. The two oblique variants below follow the same pattern.
            nameTable.Add("/Courier-Bold", CourierBold);
            nameTable.Add("/Courier-Oblique", CourierOblique);
            nameTable.Add("/Courier-BoldOblique", CourierBoldOblique);
            nameTable.Add("/CreationDate", CreationDate);
            nameTable.Add("/Creator", Creator);
            nameTable.Add("/CreatorInfo", CreatorInfo);
            nameTable.Add("/CropBox", CropBox);
            nameTable.Add("/Crypt", Crypt);
            nameTable.Add("/CS", CS);
            nameTable.Add("/CT", CT);
            nameTable.Add("/CuePoint", CuePoint);
            nameTable.Add("/CuePoints", CuePoints);
            nameTable.Add("/D", D);
            nameTable.Add("/DA", DA);
            nameTable.Add("/Data", Data);
            nameTable.Add("/DC", DC);
            nameTable.Add("/DCTDecode", DCTDecode);
            nameTable.Add("/Deactivation", Deactivation);
            nameTable.Add("/Decode", Decode);
            nameTable.Add("/DecodeParms", DecodeParms);
            nameTable.Add("/Default", Default);
            nameTable.Add("/DefaultCryptFilter", DefaultCryptFilter);
            nameTable.Add("/DefaultCMYK", DefaultCMYK);
            nameTable.Add("/DefaultGray", DefaultGray);
            nameTable.Add("/DefaultRGB", DefaultRGB);
            nameTable.Add("/Desc", Desc);
            nameTable.Add("/DescendantFonts", DescendantFonts);
            nameTable.Add("/Descent", Descent);
            nameTable.Add("/Dest", Dest);
            nameTable.Add("/DestOutputProfile", DestOutputProfile);
            nameTable.Add("/Dests", Dests);
            nameTable.Add("/DeviceGray", DeviceGray);
            nameTable.Add("/DeviceRGB", DeviceRGB);
            nameTable.Add("/DeviceCMYK", DeviceCMYK);
            nameTable.Add("/Di", Di);
            nameTable.Add("/Differences", Differences);
            nameTable.Add("/Dissolve", Dissolve);
            nameTable.Add("/Direction", Direction);
            nameTable.Add("/DisplayDocTitle", DisplayDocTitle);
            nameTable.Add("/Div", Div);
            nameTable.Add("/DL", DL);
            nameTable.Add("/Dm", Dm);
            nameTable.Add("/DocMDP", DocMDP);
            nameTable.Add("/DocOpen", DocOpen);
            nameTable.Add("/Domain", Domain);
            nameTable.Add("/DP", DP);
            nameTable.Add("/Draft", Draft);
            nameTable.Add("/DR", DR);
            nameTable.Add("/DS", DS);
            nameTable.Add("/Dur", Dur);
            nameTable.Add("/Duplex", Duplex);
            nameTable.Add("/DuplexFlipShortEdge", DuplexFlipShortEdge);
            nameTable.Add("/DuplexFlipLongEdge", DuplexFlipLongEdge);
            nameTable.Add("/DV", DV);
            nameTable.Add("/DW", DW);
            nameTable.Add("/E", E);
            nameTable.Add("/EA", EA);
            nameTable.Add("/EarlyChange", EarlyChange);
            nameTable.Add("/EF", EF);
            nameTable.Add("/EFF", EFF);
            nameTable.Add("/EFOpen", EFOpen);
            nameTable.Add("/Embedded", Embedded);
            nameTable.Add("/EmbeddedFile", EmbeddedFile);
            nameTable.Add("/EmbeddedFiles", EmbeddedFiles);
            nameTable.Add("/Encode", Encode);
            nameTable.Add("/EncodedByteAlign", EncodedByteAlign);
            // Registers "/Encoding" with the field of the same name. Within this method that
            // identifier resolves to the field, so no qualification is needed.
            nameTable.Add("/Encoding", Encoding);
            nameTable.Add("/Encrypt", Encrypt);
            nameTable.Add("/EncryptMetadata", EncryptMetadata);
            nameTable.Add("/EndOfBlock", EndOfBlock);
            nameTable.Add("/EndOfLine", EndOfLine);
            nameTable.Add("/Extend", Extend);
            nameTable.Add("/Extensions", Extensions);
            nameTable.Add("/ExtensionLevel", ExtensionLevel);
            nameTable.Add("/ExtGState", ExtGState);
            nameTable.Add("/Export", Export);
            nameTable.Add("/ExportState", ExportState);
            nameTable.Add("/Event", Event);
            nameTable.Add("/F", F);
            nameTable.Add("/Far", Far);
            nameTable.Add("/FB", FB);
            nameTable.Add("/FC", FC);
            nameTable.Add("/FDecodeParms", FDecodeParms);
            nameTable.Add("/FDF", FDF);
            nameTable.Add("/Ff", Ff);
            nameTable.Add("/FFilter", FFilter);
            nameTable.Add("/Fields", Fields);
            nameTable.Add("/FileAttachment", FileAttachment);
            nameTable.Add("/Filespec", Filespec);
            nameTable.Add("/Filter", Filter);
            nameTable.Add("/First", First);
            nameTable.Add("/FirstChar", FirstChar);
            nameTable.Add("/FirstPage", FirstPage);
            nameTable.Add("/Fit", Fit);
            nameTable.Add("/FitH", FitH);
            nameTable.Add("/FitV", FitV);
            nameTable.Add("/FitR", FitR);
            nameTable.Add("/FitB", FitB);
            nameTable.Add("/FitBH", FitBH);
            nameTable.Add("/FitBV", FitBV);
            nameTable.Add("/FitWindow", FitWindow);
            nameTable.Add("/Flags", Flags);
            nameTable.Add("/Flash", Flash);
            nameTable.Add("/FlashVars", FlashVars);
            nameTable.Add("/FlateDecode", FlateDecode);
            nameTable.Add("/Fo", Fo);
            nameTable.Add("/Font", Font);
            nameTable.Add("/FontBBox", FontBBox);
            nameTable.Add("/FontDescriptor", FontDescriptor);
            nameTable.Add("/FontFile", FontFile);
            nameTable.Add("/FontFile2", FontFile2);
            nameTable.Add("/FontFile3", FontFile3);
            nameTable.Add("/FontMatrix", FontMatrix);
            nameTable.Add("/FontName", FontName);
            nameTable.Add("/Foreground", Foreground);
            // Form closes this method. FormType, added next, belongs to AddNamesFormTypeToMCR.
            nameTable.Add("/Form", Form);
        }

        /// <summary>
        /// Adds the names from /FormType to /MCR to the lookup table.
        /// </summary>
        static private void AddNamesFormTypeToMCR()
        {
            // AddNamesFormTypeToMCR covers FormType through MCR. That slice includes the H, I, J,
            // K and L letters entirely.
            nameTable.Add("/FormType", FormType);
            nameTable.Add("/FOV", FOV);
            nameTable.Add("/FreeText", FreeText);
            nameTable.Add("/FRM", FRM);
            nameTable.Add("/FS", FS);
            nameTable.Add("/FT", FT);
            nameTable.Add("/FullScreen", FullScreen);
            nameTable.Add("/Function", Function);
            nameTable.Add("/Functions", Functions);
            nameTable.Add("/FunctionType", FunctionType);
            nameTable.Add("/Gamma", Gamma);
            nameTable.Add("/GBK", GBK);
            nameTable.Add("/Glitter", Glitter);
            nameTable.Add("/GoTo", GoTo);
            nameTable.Add("/GoToE", GoToE);
            nameTable.Add("/GoToR", GoToR);
            nameTable.Add("/Group", Group);
            // These three keys keep their underscores, matching their field names with a slash in
            // front.
            nameTable.Add("/GTS_PDFA1", GTS_PDFA1);
            nameTable.Add("/GTS_PDFX", GTS_PDFX);
            nameTable.Add("/GTS_PDFXVersion", GTS_PDFXVersion);
            // "/H" and the numbered "/H2" to "/H6" are each added on their own line. There is no
            // "/H1" key.
            nameTable.Add("/H", H);
            nameTable.Add("/H2", H2);
            nameTable.Add("/H3", H3);
            nameTable.Add("/H4", H4);
            nameTable.Add("/H5", H5);
            nameTable.Add("/H6", H6);
            nameTable.Add("/HAlign", HAlign);
            nameTable.Add("/Height", Height);
            nameTable.Add("/Helv", Helv);
            nameTable.Add("/Helvetica", Helvetica);
            // As with Courier, the hyphenated Helvetica keys map to hyphen-less field names.
            nameTable.Add("/Helvetica-Bold", HelveticaBold);
            nameTable.Add("/Helvetica-Oblique", HelveticaOblique);
            nameTable.Add("/Helvetica-BoldOblique", HelveticaBoldOblique);
            nameTable.Add("/Hid", Hid);
            nameTable.Add("/Hide", Hide);
            nameTable.Add("/HideMenubar", HideMenubar);
            nameTable.Add("/HideToolbar", HideToolbar);
            nameTable.Add("/HideWindowUI", HideWindowUI);
            nameTable.Add("/Highlight", Highlight);
            nameTable.Add("/HOffset", HOffset);
            nameTable.Add("/I", I);
            nameTable.Add("/IC", IC);
            nameTable.Add("/ICCBased", ICCBased);
            nameTable.Add("/ID", ID);
            nameTable.Add("/Identity", Identity);
            // "/Identity-H" and "/Identity-V" keep their hyphens in the key, while the values are
            // the IdentityH and IdentityV fields.
            nameTable.Add("/Identity-H", IdentityH);
            nameTable.Add("/Identity-V", IdentityV);
            nameTable.Add("/IF", IF);
            nameTable.Add("/Image", Image);
            nameTable.Add("/ImageB", ImageB);
            nameTable.Add("/ImageC", ImageC);
            nameTable.Add("/ImageI", ImageI);
            nameTable.Add("/ImageMask", ImageMask);
            nameTable.Add("/IN", IN);
            nameTable.Add("/Index", Index);
            nameTable.Add("/Indexed", Indexed);
            nameTable.Add("/Info", Info);
            nameTable.Add("/Ink", Ink);
            nameTable.Add("/InkList", InkList);
            nameTable.Add("/Instances", Instances);
            nameTable.Add("/ImportData", ImportData);
            nameTable.Add("/Intent", Intent);
            nameTable.Add("/Interpolate", Interpolate);
            nameTable.Add("/IsMap", IsMap);
            nameTable.Add("/IRT", IRT);
            nameTable.Add("/ItalicAngle", ItalicAngle);
            nameTable.Add("/ITXT", ITXT);
            nameTable.Add("/IX", IX);
            nameTable.Add("/JavaScript", JavaScript);
            nameTable.Add("/JBIG2Decode", JBIG2Decode);
            nameTable.Add("/JBIG2Globals", JBIG2Globals);
            nameTable.Add("/JPXDecode", JPXDecode);
            nameTable.Add("/JS", JS);
            nameTable.Add("/K", K);
            nameTable.Add("/Keywords", Keywords);
            nameTable.Add("/Kids", Kids);
            nameTable.Add("/L", L);
            nameTable.Add("/L2R", L2R);
            nameTable.Add("/Lab", Lab);
            nameTable.Add("/Lang", Lang);
            nameTable.Add("/Language", Language);
            nameTable.Add("/Last", Last);
            nameTable.Add("/LastChar", LastChar);
            nameTable.Add("/LastPage", LastPage);
            nameTable.Add("/Launch", Launch);
            nameTable.Add("/Leading", Leading);
            nameTable.Add("/Lbl", Lbl);
            nameTable.Add("/LBody", LBody);
            nameTable.Add("/LE", LE);
            nameTable.Add("/Length", Length);
            nameTable.Add("/Length1", Length1);
            nameTable.Add("/Length2", Length2);
            nameTable.Add("/Length3", Length3);
            nameTable.Add("/LI", LI);
            nameTable.Add("/Limits", Limits);
            nameTable.Add("/Line", Line);
            nameTable.Add("/Linear", Linear);
            nameTable.Add("/Link", Link);
            nameTable.Add("/ListMode", ListMode);
            nameTable.Add("/Location", Location);
            nameTable.Add("/Lock", Lock);
            nameTable.Add("/Locked", Locked);
            nameTable.Add("/LS", LS);
            nameTable.Add("/LZWDecode", LZWDecode);
            nameTable.Add("/M", M);
            nameTable.Add("/Material", Material);
            nameTable.Add("/Matrix", Matrix);
            nameTable.Add("/MacExpertEncoding", MacExpertEncoding);
            nameTable.Add("/MacRomanEncoding", MacRomanEncoding);
            nameTable.Add("/Marked", Marked);
            nameTable.Add("/MarkInfo", MarkInfo);
            nameTable.Add("/Mask", Mask);
            // "/max" is added, and "/Max" on the next line is a second key, because comparison is
            // case-sensitive.
            nameTable.Add("/max", max);
            nameTable.Add("/Max", Max);
            nameTable.Add("/MaxLen", MaxLen);
            nameTable.Add("/MaxWidth", MaxWidth);
            nameTable.Add("/MediaBox", MediaBox);
            nameTable.Add("/MCD", MCD);
            nameTable.Add("/MCID", MCID);
            // MCR is the last Add of this method. Metadata starts AddNamesMetadataToReference.
            nameTable.Add("/MCR", MCR);
        }

        /// <summary>
        /// Adds the names from /Metadata to /Reference to the lookup table.
        /// </summary>
        static private void AddNamesMetadataToReference()
        {
            // AddNamesMetadataToReference covers Metadata through Reference: the rest of M, then N
            // through Q, and the first part of R.
            nameTable.Add("/Metadata", Metadata);
            // "/min" and "/Min" are added as two entries, mirroring the max pair in the previous
            // method.
            nameTable.Add("/min", min);
            nameTable.Add("/Min", Min);
            nameTable.Add("/MissingWidth", MissingWidth);
            nameTable.Add("/MK", MK);
            nameTable.Add("/MMType1", MMType1);
            nameTable.Add("/ModDate", ModDate);
            nameTable.Add("/MR", MR);
            nameTable.Add("/MS", MS);
            nameTable.Add("/Multiply", Multiply);
            nameTable.Add("/N", N);
            // The lowercase, digit-ending keys "/n0" through "/n4" are added in order. Their
            // uppercase forms are not registered.
            nameTable.Add("/n0", n0);
            nameTable.Add("/n1", n1);
            nameTable.Add("/n2", n2);
            nameTable.Add("/n3", n3);
            nameTable.Add("/n4", n4);
            nameTable.Add("/NA", NA);
            nameTable.Add("/Name", Name);
            nameTable.Add("/Named", Named);
            nameTable.Add("/Names", Names);
            nameTable.Add("/Navigation", Navigation);
            nameTable.Add("/NavigationPane", NavigationPane);
            nameTable.Add("/Near", Near);
            nameTable.Add("/NeedAppearances", NeedAppearances);
            nameTable.Add("/NewWindow", NewWindow);
            nameTable.Add("/Next", Next);
            nameTable.Add("/NextPage", NextPage);
            nameTable.Add("/NM", NM);
            nameTable.Add("/None", None);
            nameTable.Add("/NonFullScreenPageMode", NonFullScreenPageMode);
            nameTable.Add("/NonStruct", NonStruct);
            nameTable.Add("/Note", Note);
            nameTable.Add("/NumCopies", NumCopies);
            nameTable.Add("/Nums", Nums);
            nameTable.Add("/O", O);
            nameTable.Add("/Obj", Obj);
            nameTable.Add("/OBJR", OBJR);
            nameTable.Add("/ObjStm", ObjStm);
            nameTable.Add("/OC", OC);
            nameTable.Add("/OCG", OCG);
            nameTable.Add("/OCGs", OCGs);
            nameTable.Add("/OCMD", OCMD);
            nameTable.Add("/OCProperties", OCProperties);
            // "/Off" and "/OFF" are both added here. A caller that passes either spelling gets
            // back the instance for that exact case.
            nameTable.Add("/Off", Off);
            nameTable.Add("/OFF", OFF);
            nameTable.Add("/ON", ON);
            nameTable.Add("/OneColumn", OneColumn);
            nameTable.Add("/Open", Open);
            nameTable.Add("/OpenAction", OpenAction);
            // "/OP" and "/op" are added as separate keys on consecutive lines.
            nameTable.Add("/OP", OP);
            nameTable.Add("/op", op);
            nameTable.Add("/OPM", OPM);
            nameTable.Add("/Opt", Opt);
            nameTable.Add("/Order", Order);
            nameTable.Add("/Ordering", Ordering);
            nameTable.Add("/Oscillating", Oscillating);
            nameTable.Add("/Outlines", Outlines);
            nameTable.Add("/OutputCondition", OutputCondition);
            nameTable.Add("/OutputConditionIdentifier", OutputConditionIdentifier);
            nameTable.Add("/OutputIntent", OutputIntent);
            nameTable.Add("/OutputIntents", OutputIntents);
            nameTable.Add("/P", P);
            nameTable.Add("/Page", Page);
            nameTable.Add("/PageLabels", PageLabels);
            nameTable.Add("/PageLayout", PageLayout);
            nameTable.Add("/PageMode", PageMode);
            nameTable.Add("/Pages", Pages);
            nameTable.Add("/PaintType", PaintType);
            nameTable.Add("/Panose", Panose);
            nameTable.Add("/Params", Params);
            nameTable.Add("/Parent", Parent);
            nameTable.Add("/ParentTree", ParentTree);
            nameTable.Add("/PassContextClick", PassContextClick);
            nameTable.Add("/Pattern", Pattern);
            nameTable.Add("/PatternType", PatternType);
            nameTable.Add("/PC", PC);
            nameTable.Add("/PDF", PDF);
            // The key is the uppercase "/PDFDocEncoding", while the value is the field named
            // PdfDocEncoding. The key, not the field name, decides which spelling a lookup must
            // use.
            nameTable.Add("/PDFDocEncoding", PdfDocEncoding);
            nameTable.Add("/Perceptual", Perceptual);
            nameTable.Add("/Perms", Perms);
            nameTable.Add("/Pg", Pg);
            nameTable.Add("/PI", PI);
            nameTable.Add("/PlayCount", PlayCount);
            nameTable.Add("/PO", PO);
            nameTable.Add("/Polygon", Polygon);
            nameTable.Add("/PolyLine", PolyLine);
            nameTable.Add("/Popup", Popup);
            nameTable.Add("/Position", Position);
            nameTable.Add("/Predictor", Predictor);
            nameTable.Add("/Preferred", Preferred);
            nameTable.Add("/Presentation", Presentation);
            nameTable.Add("/PreserveRB", PreserveRB);
            nameTable.Add("/Prev", Prev);
            nameTable.Add("/PrevPage", PrevPage);
            nameTable.Add("/Print", Print);
            nameTable.Add("/PrintArea", PrintArea);
            nameTable.Add("/PrintClip", PrintClip);
            nameTable.Add("/PrintPageRange", PrintPageRange);
            nameTable.Add("/PrintScaling", PrintScaling);
            nameTable.Add("/PrintState", PrintState);
            nameTable.Add("/Private", Private);
            nameTable.Add("/ProcSet", ProcSet);
            nameTable.Add("/Producer", Producer);
            nameTable.Add("/Properties", Properties);
            nameTable.Add("/PS", PS);
            nameTable.Add("/PushPin", PushPin);
            nameTable.Add("/PV", PV);
            nameTable.Add("/Q", Q);
            nameTable.Add("/QuadPoints", QuadPoints);
            nameTable.Add("/Quote", Quote);
            nameTable.Add("/R", R);
            nameTable.Add("/R2L", R2L);
            nameTable.Add("/Range", Range);
            nameTable.Add("/RC", RC);
            nameTable.Add("/RBGroups", RBGroups);
            nameTable.Add("/Reason", Reason);
            nameTable.Add("/Recipients", Recipients);
            nameTable.Add("/Rect", Rect);
            // Reference is the last Add of this method. The rest of the R names are handled by
            // AddNamesRegistryToTrueType.
            nameTable.Add("/Reference", Reference);
        }

        /// <summary>
        /// Adds the names from /Registry to /TrueType to the lookup table.
        /// </summary>
        static private void AddNamesRegistryToTrueType()
        {
            // AddNamesRegistryToTrueType covers Registry through TrueType: the remaining R names,
            // all of S, and T up to TrueType.
            nameTable.Add("/Registry", Registry);
            nameTable.Add("/RegistryName", RegistryName);
            nameTable.Add("/RelativeColorimetric", RelativeColorimetric);
            nameTable.Add("/Rendition", Rendition);
            nameTable.Add("/ResetForm", ResetForm);
            nameTable.Add("/Resources", Resources);
            nameTable.Add("/RI", RI);
            // The fourteen RichMedia keys are added here in one run, each mapping to its own
            // field.
            nameTable.Add("/RichMedia", RichMedia);
            nameTable.Add("/RichMediaActivation", RichMediaActivation);
            nameTable.Add("/RichMediaAnimation", RichMediaAnimation);
            nameTable.Add("/RichMediaCommand", RichMediaCommand);
            nameTable.Add("/RichMediaConfiguration", RichMediaConfiguration);
            nameTable.Add("/RichMediaContent", RichMediaContent);
            nameTable.Add("/RichMediaDeactivation", RichMediaDeactivation);
            nameTable.Add("/RichMediaExecute", RichMediaExecute);
            nameTable.Add("/RichMediaInstance", RichMediaInstance);
            nameTable.Add("/RichMediaParams", RichMediaParams);
            nameTable.Add("/RichMediaPosition", RichMediaPosition);
            nameTable.Add("/RichMediaPresentation", RichMediaPresentation);
            nameTable.Add("/RichMediaSettings", RichMediaSettings);
            nameTable.Add("/RichMediaWindow", RichMediaWindow);
            nameTable.Add("/RM", RM);
            nameTable.Add("/RoleMap", RoleMap);
            nameTable.Add("/Root", Root);
            nameTable.Add("/Rotate", Rotate);
            nameTable.Add("/Rows", Rows);
            nameTable.Add("/RT", RT);
            nameTable.Add("/RunLengthDecode", RunLengthDecode);
            nameTable.Add("/RV", RV);
            nameTable.Add("/S", S);
            nameTable.Add("/Saturation", Saturation);
            nameTable.Add("/SA", SA);
            nameTable.Add("/SC", SC);
            nameTable.Add("/Schema", Schema);
            nameTable.Add("/Screen", Screen);
            nameTable.Add("/Scripts", Scripts);
            nameTable.Add("/Sect", Sect);
            nameTable.Add("/Separation", Separation);
            nameTable.Add("/SetOCGState", SetOCGState);
            nameTable.Add("/Settings", Settings);
            nameTable.Add("/Shading", Shading);
            nameTable.Add("/ShadingType", ShadingType);
            // The key keeps the hyphen of "/Shift-JIS", while the value is the hyphen-less
            // ShiftJIS field.
            nameTable.Add("/Shift-JIS", ShiftJIS);
            nameTable.Add("/Sig", Sig);
            nameTable.Add("/SigFlags", SigFlags);
            nameTable.Add("/SigRef", SigRef);
            nameTable.Add("/Simplex", Simplex);
            nameTable.Add("/SinglePage", SinglePage);
            nameTable.Add("/Size", Size);
            nameTable.Add("/SMask", SMask);
            nameTable.Add("/Sort", Sort);
            nameTable.Add("/Sound", Sound);
            nameTable.Add("/Span", Span);
            nameTable.Add("/Speed", Speed);
            nameTable.Add("/Split", Split);
            nameTable.Add("/Square", Square);
            nameTable.Add("/Squiggly", Squiggly);
            nameTable.Add("/St", St);
            nameTable.Add("/Stamp", Stamp);
            nameTable.Add("/Standard", Standard);
            nameTable.Add("/State", State);
            nameTable.Add("/StateModel", StateModel);
            nameTable.Add("/StdCF", StdCF);
            nameTable.Add("/StemH", StemH);
            nameTable.Add("/StemV", StemV);
            nameTable.Add("/StmF", StmF);
            nameTable.Add("/StrF", StrF);
            nameTable.Add("/StrikeOut", StrikeOut);
            nameTable.Add("/StructElem", StructElem);
            nameTable.Add("/StructParent", StructParent);
            nameTable.Add("/StructParents", StructParents);
            nameTable.Add("/StructTreeRoot", StructTreeRoot);
            nameTable.Add("/Style", Style);
            nameTable.Add("/SubFilter", SubFilter);
            nameTable.Add("/Subj", Subj);
            nameTable.Add("/Subject", Subject);
            nameTable.Add("/SubmitForm", SubmitForm);
            nameTable.Add("/Subtype", Subtype);
            nameTable.Add("/Supplement", Supplement);
            nameTable.Add("/SV", SV);
            nameTable.Add("/SW", SW);
            nameTable.Add("/Symbol", Symbol);
            nameTable.Add("/T", T);
            nameTable.Add("/TA", TA);
            nameTable.Add("/Table", Table);
            nameTable.Add("/Tabs", Tabs);
            nameTable.Add("/TBody", TBody);
            nameTable.Add("/TD", TD);
            nameTable.Add("/Text", Text);
            nameTable.Add("/TF", TF);
            nameTable.Add("/TFoot", TFoot);
            nameTable.Add("/TH", TH);
            nameTable.Add("/THead", THead);
            nameTable.Add("/Thumb", Thumb);
            nameTable.Add("/Threads", Threads);
            nameTable.Add("/TI", TI);
            nameTable.Add("/Time", Time);
            nameTable.Add("/TilingType", TilingType);
            // The four hyphenated Times keys are added here, each paired with a field whose name
            // drops the hyphen.
            nameTable.Add("/Times-Roman", TimesRoman);
            nameTable.Add("/Times-Bold", TimesBold);
            nameTable.Add("/Times-Italic", TimesItalic);
            nameTable.Add("/Times-BoldItalic", TimesBoldItalic);
            nameTable.Add("/Title", Title);
            nameTable.Add("/TK", TK);
            nameTable.Add("/TM", TM);
            nameTable.Add("/TOC", TOC);
            nameTable.Add("/TOCI", TOCI);
            nameTable.Add("/Toggle", Toggle);
            nameTable.Add("/Toolbar", Toolbar);
            nameTable.Add("/ToUnicode", ToUnicode);
            nameTable.Add("/TP", TP);
            nameTable.Add("/TR", TR);
            nameTable.Add("/TR2", TR2);
            nameTable.Add("/Trans", Trans);
            nameTable.Add("/TransformParams", TransformParams);
            nameTable.Add("/TransformMethod", TransformMethod);
            nameTable.Add("/Transparency", Transparency);
            nameTable.Add("/Transparent", Transparent);
            nameTable.Add("/Trapped", Trapped);
            nameTable.Add("/TrimBox", TrimBox);
            // TrueType is the last Add of this method. TU starts AddNamesTUToZoom.
            nameTable.Add("/TrueType", TrueType);
        }

        /// <summary>
        /// Adds the names from /TU to /Zoom to the lookup table.
        /// </summary>
        static private void AddNamesTUToZoom()
        {
            // AddNamesTUToZoom registers TU through Zoom alphabetically. After Zoom, it adds the
            // ten names declared at the end of the field list.
            nameTable.Add("/TU", TU);
            nameTable.Add("/TwoColumnLeft", TwoColumnLeft);
            nameTable.Add("/TwoColumnRight", TwoColumnRight);
            nameTable.Add("/TwoPageLeft", TwoPageLeft);
            nameTable.Add("/TwoPageRight", TwoPageRight);
            nameTable.Add("/Tx", Tx);
            // "/Type" is stored with the Type field's current object. Reassigning that field later
            // would not update this entry.
            nameTable.Add("/Type", Type);
            nameTable.Add("/Type0", Type0);
            nameTable.Add("/Type1", Type1);
            nameTable.Add("/Type3", Type3);
            nameTable.Add("/U", U);
            nameTable.Add("/U3D", U3D);
            nameTable.Add("/U3DPath", U3DPath);
            nameTable.Add("/UF", UF);
            nameTable.Add("/UHC", UHC);
            nameTable.Add("/Underline", Underline);
            nameTable.Add("/UR", UR);
            nameTable.Add("/UR3", UR3);
            nameTable.Add("/URI", URI);
            nameTable.Add("/URL", URL);
            nameTable.Add("/Usage", Usage);
            nameTable.Add("/UseAttachments", UseAttachments);
            nameTable.Add("/UseNone", UseNone);
            nameTable.Add("/UseOC", UseOC);
            nameTable.Add("/UseOutlines", UseOutlines);
            nameTable.Add("/User", User);
            nameTable.Add("/UserProperties", UserProperties);
            nameTable.Add("/UserUnit", UserUnit);
            nameTable.Add("/UseThumbs", UseThumbs);
            nameTable.Add("/V", V);
            nameTable.Add("/V2", V2);
            nameTable.Add("/VA", VA);
            nameTable.Add("/VAlign", VAlign);
            nameTable.Add("/Version", Version);
            nameTable.Add("/Vertices", Vertices);
            nameTable.Add("/Video", Video);
            nameTable.Add("/View", View);
            nameTable.Add("/Views", Views);
            nameTable.Add("/ViewArea", ViewArea);
            nameTable.Add("/ViewClip", ViewClip);
            nameTable.Add("/ViewerPreferences", ViewerPreferences);
            nameTable.Add("/ViewState", ViewState);
            nameTable.Add("/VisiblePages", VisiblePages);
            nameTable.Add("/VOffset", VOffset);
            // The W, X, Y and Z names are added in their declaration order, with WhitePoint after
            // Wipe as it is declared.
            nameTable.Add("/W", W);
            nameTable.Add("/W2", W2);
            nameTable.Add("/Warichu", Warichu);
            nameTable.Add("/WC", WC);
            nameTable.Add("/Widget", Widget);
            nameTable.Add("/Width", Width);
            nameTable.Add("/Widths", Widths);
            nameTable.Add("/Win", Win);
            nameTable.Add("/WinAnsiEncoding", WinAnsiEncoding);
            nameTable.Add("/Window", Window);
            nameTable.Add("/Windowed", Windowed);
            nameTable.Add("/Wipe", Wipe);
            nameTable.Add("/WhitePoint", WhitePoint);
            nameTable.Add("/WP", WP);
            nameTable.Add("/WS", WS);
            nameTable.Add("/X", X);
            nameTable.Add("/XA", XA);
            nameTable.Add("/XD", XD);
            nameTable.Add("/XFA", XFA);
            nameTable.Add("/XHeight", XHeight);
            nameTable.Add("/XML", XML);
            nameTable.Add("/XN", XN);
            nameTable.Add("/XObject", XObject);
            nameTable.Add("/XStep", XStep);
            nameTable.Add("/XRef", XRef);
            nameTable.Add("/XRefStm", XRefStm);
            nameTable.Add("/XYZ", XYZ);
            nameTable.Add("/YStep", YStep);
            // "/ZaDb" and "/ZapfDingbats" are two keys with two values. Neither lookup returns the
            // other's instance.
            nameTable.Add("/ZaDb", ZaDb);
            nameTable.Add("/ZapfDingbats", ZapfDingbats);
            // Zoom ends the alphabetical run. The Adds that follow cover the block declared after
            // Zoom.
            nameTable.Add("/Zoom", Zoom);
            // These ten Adds register the names declared after Zoom, so they live in the same
            // dictionary and are found by GetMatchingName like any other.
            nameTable.Add("/AllOff", AllOff);
            nameTable.Add("/AllOn", AllOn);
            nameTable.Add("/AnyOff", AnyOff);
            nameTable.Add("/AnyOn", AnyOn);
            nameTable.Add("/Compatible", Compatible);
            // LC, LJ, LW and ML are added here rather than in the L or M slices of earlier
            // methods. Each spelling still appears only once across all seven methods.
            nameTable.Add("/LC", LC);
            nameTable.Add("/LJ", LJ);
            nameTable.Add("/LW", LW);
            nameTable.Add("/ML", ML);
            // Normal is the last Add of the last method, so nameTable is complete when this
            // returns.
            nameTable.Add("/Normal", Normal);
        }
        #endregion Private static methods
        #region Public methods
        /// <summary>
        /// Gets the matching name.
        /// </summary>
        /// <param name="inputKey">The input key.</param>
        /// <returns></returns>
        public static PdfCosName GetMatchingName(string inputKey)
        {
            // The key is compared ordinally and case-sensitively, and must include the slash. For
            // example, "/Type" returns the shared Type instance, while "Type" or "/type" miss and
            // fall through to the line below. A null inputKey makes ContainsKey throw
            // ArgumentNullException. Once the static constructor has run, this method only reads
            // the dictionary.
            if (nameTable.ContainsKey(inputKey))
                return nameTable[inputKey];

            // This is the fallback for unregistered spellings, including the fields that were
            // never registered, such as Scope. Each call allocates a new plain PdfCosName, not a
            // VerbatimCosName, and never stores it. So two calls with the same unregistered string
            // return two distinct objects, and reference comparison against each other or against
            // a field fails. Whether they are equal by value depends on PdfCosName, not on this
            // class.
            return (new PdfCosName(inputKey));
        }
        #endregion
    }
}
