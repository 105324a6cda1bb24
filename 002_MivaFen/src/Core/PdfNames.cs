using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
namespace MivaFen.Core
{
    /// <summary>
    /// Catalogue of predefined PDF name objects, one shared instance per name text. Each instance
    /// is reachable through its static field and, once registered in the static constructor,
    /// through GetMatchingName by its text. A name found in the table comes back as the same object
    /// every time, so reference comparison works only for registered names.
    /// </summary>
    public class PdfNames
	{
        /// <summary>
        /// The dictionary for quick access
        /// </summary>
        private static Dictionary<string, PdfCosName> nameTable = new Dictionary<string, PdfCosName>();

        #region names

        /// <summary>
        /// Every field is built by a static initializer. All of them run in textual order before
        /// the static constructor body, so each field already holds its object when the Add calls
        /// read it.
        /// </summary>
        public static PdfCosName Configs = new PredefinedCosName("/Configs");
        public static PdfCosName BaseState = new PredefinedCosName("/BaseState");
        public static PdfCosName ClassMap = new PredefinedCosName("/ClassMap");
        public static PdfCosName Scope = new PredefinedCosName("/Scope");
        public static PdfCosName Headers = new PredefinedCosName("/Headers");
        public static PdfCosName Short = new PredefinedCosName("/Short");
        public static PdfCosName RowSpan = new PredefinedCosName("/RowSpan");
        public static PdfCosName ColSpan = new PredefinedCosName("/ColSpan");
        public static PdfCosName Checked = new PredefinedCosName("/Checked");
        public static PdfCosName Role = new PredefinedCosName("/Role");
        public static PdfCosName ContinuedFrom = new PredefinedCosName("/ContinuedFrom");
        public static PdfCosName ContinuedList = new PredefinedCosName("/ContinuedList");
        public static PdfCosName ListNumbering = new PredefinedCosName("/ListNumbering");
        public static PdfCosName Placement = new PredefinedCosName("/Placement");
        public static PdfCosName TextPosition = new PredefinedCosName("/TextPosition");
        public static PdfCosName WritingMode = new PredefinedCosName("/WritingMode");
        public static PdfCosName BackgroundColor = new PredefinedCosName("/BackgroundColor");
        public static PdfCosName BorderColor = new PredefinedCosName("/BorderColor");
        public static PdfCosName BorderStyle = new PredefinedCosName("/BorderStyle");
        public static PdfCosName BorderThickness = new PredefinedCosName("/BorderThickness");
        public static PdfCosName Color = new PredefinedCosName("/Color");
        public static PdfCosName Padding = new PredefinedCosName("/Padding");
        public static PdfCosName SpaceBefore = new PredefinedCosName("/SpaceBefore");
        public static PdfCosName SpaceAfter = new PredefinedCosName("/SpaceAfter");
        public static PdfCosName StartIndent = new PredefinedCosName("/StartIndent");
        public static PdfCosName EndIndent = new PredefinedCosName("/EndIndent");
        public static PdfCosName TextIndent = new PredefinedCosName("/TextIndent");
        public static PdfCosName TextAlign = new PredefinedCosName("/TextAlign");
        public static PdfCosName BlockAlign = new PredefinedCosName("/BlockAlign");
        public static PdfCosName InlineAlign = new PredefinedCosName("/InlineAlign");
        public static PdfCosName TBorderStyle = new PredefinedCosName("/TBorderStyle");
        public static PdfCosName TPadding = new PredefinedCosName("/TPadding");
        public static PdfCosName BaselineShift = new PredefinedCosName("/BaselineShift");
        public static PdfCosName LineHeight = new PredefinedCosName("/LineHeight");
        public static PdfCosName TextDecorationType = new PredefinedCosName("/TextDecorationType");
        public static PdfCosName TextDecorationColor = new PredefinedCosName("/TextDecorationColor");
        public static PdfCosName TextDecorationThickness = new PredefinedCosName("/TextDecorationThickness");
        public static PdfCosName ColumnCount = new PredefinedCosName("/ColumnCount");
        public static PdfCosName ColumnWidths = new PredefinedCosName("/ColumnWidths");
        public static PdfCosName ColumnGap = new PredefinedCosName("/ColumnGap");
        public static PdfCosName GlyphOrientationVertical = new PredefinedCosName("/GlyphOrientationVertical");
        public static PdfCosName RubyAlign = new PredefinedCosName("/RubyAlign");
        public static PdfCosName RubyPosition = new PredefinedCosName("/RubyPosition");
        public static PdfCosName Layout = new PredefinedCosName("/Layout");
        public static PdfCosName List = new PredefinedCosName("/List");
        public static PdfCosName PrintField = new PredefinedCosName("/PrintField");
        public static PdfCosName Artifact = new PredefinedCosName("/Artifact");
        public static PdfCosName ParentTreeNextKey = new PredefinedCosName("/ParentTreeNextKey");
        public static PdfCosName IDTree = new PredefinedCosName("/IDTree");
        public static PdfCosName PhoneticAlphabet = new PredefinedCosName("/PhoneticAlphabet");
        public static PdfCosName Phoneme = new PredefinedCosName("/Phoneme");
        public static PdfCosName Stm = new PredefinedCosName("/Stm");
        public static PdfCosName StmOwn = new PredefinedCosName("/StmOwn");
        public static PdfCosName Suspects = new PredefinedCosName("/Suspects");
        public static PdfCosName Header = new PredefinedCosName("/Header");
        public static PdfCosName Footer = new PredefinedCosName("/Footer");
        /// <summary>
        /// The field name is PascalCase but the name text stays lowercase with dots, so a lookup
        /// must use "/adbe.pkcs7.s5" exactly.
        /// </summary>
        public static PdfCosName AdbePkcs7S5 = new PredefinedCosName("/adbe.pkcs7.s5");
        public static PdfCosName PubSec = new PredefinedCosName("/PubSec");
        public static PdfCosName Certs = new PredefinedCosName("/Certs");
        public static PdfCosName OCSPs = new PredefinedCosName("/OCSPs");
        public static PdfCosName CRLs = new PredefinedCosName("/CRLs");
        public static PdfCosName DSS = new PredefinedCosName("/DSS");
        public static PdfCosName DocTimeStamp = new PredefinedCosName("/DocTimeStamp");
        public static PdfCosName DigestMethod = new PredefinedCosName("/DigestMethod");
        /// <summary>
        /// The single-letter and two-letter fields below each hold the name of the same text, e.g.
        /// G holds "/G".
        /// </summary>
        public static PdfCosName G = new PredefinedCosName("/G");
        public static PdfCosName CMapName = new PredefinedCosName("/CMapName");
        public static PdfCosName OneByteIdentityH = new PredefinedCosName("/OneByteIdentityH");
        public static PdfCosName VerticesPerRow = new PredefinedCosName("/VerticesPerRow");
        public static PdfCosName BitsPerFlag = new PredefinedCosName("/BitsPerFlag");
        public static PdfCosName RO = new PredefinedCosName("/RO");
        public static PdfCosName OverlayText = new PredefinedCosName("/OverlayText");
        public static PdfCosName Redact = new PredefinedCosName("/Redact");
        public static PdfCosName VP = new PredefinedCosName("/VP");
        public static PdfCosName Cloud = new PredefinedCosName("/Cloud");
        public static PdfCosName LAT = new PredefinedCosName("/LAT");
        public static PdfCosName LON = new PredefinedCosName("/LON");
        public static PdfCosName ALT = new PredefinedCosName("/ALT");
        public static PdfCosName XPTS = new PredefinedCosName("/XPTS");
        public static PdfCosName GPTS = new PredefinedCosName("/GPTS");
        public static PdfCosName LPTS = new PredefinedCosName("/LPTS");
        public static PdfCosName KM = new PredefinedCosName("/KM");
        public static PdfCosName USFT = new PredefinedCosName("/USFT");
        public static PdfCosName MI = new PredefinedCosName("/MI");
        public static PdfCosName SQM = new PredefinedCosName("/SQM");
        public static PdfCosName HA = new PredefinedCosName("/HA");
        public static PdfCosName SQKM = new PredefinedCosName("/SQKM");
        public static PdfCosName SQFT = new PredefinedCosName("/SQFT");
        public static PdfCosName SQMI = new PredefinedCosName("/SQMI");
        public static PdfCosName DEG = new PredefinedCosName("/DEG");
        public static PdfCosName GRD = new PredefinedCosName("/GRD");
        public static PdfCosName GCS = new PredefinedCosName("/GCS");
        public static PdfCosName DCS = new PredefinedCosName("/DCS");
        public static PdfCosName PDU = new PredefinedCosName("/PDU");
        public static PdfCosName GEOGCS = new PredefinedCosName("/GEOGCS");
        public static PdfCosName PROJCS = new PredefinedCosName("/PROJCS");
        public static PdfCosName EPSG = new PredefinedCosName("/EPSG");
        public static PdfCosName WKT = new PredefinedCosName("/WKT");
        public static PdfCosName CXY = new PredefinedCosName("/CXY");
        public static PdfCosName Y = new PredefinedCosName("/Y");
        public static PdfCosName SS = new PredefinedCosName("/SS");
        public static PdfCosName RD = new PredefinedCosName("/RD");
        public static PdfCosName FD = new PredefinedCosName("/FD");
        public static PdfCosName NumberFormat = new PredefinedCosName("/NumberFormat");
        public static PdfCosName RL = new PredefinedCosName("/RL");
        public static PdfCosName GEO = new PredefinedCosName("/GEO");
        public static PdfCosName PtData = new PredefinedCosName("/PtData");
        public static PdfCosName Measure = new PredefinedCosName("/Measure");
        public static PdfCosName Viewport = new PredefinedCosName("/Viewport");
        public static PdfCosName Matte = new PredefinedCosName("/Matte");
        public static PdfCosName OPI = new PredefinedCosName("/OPI");
        public static PdfCosName Subtype2 = new PredefinedCosName("/Subtype2");
        public static PdfCosName Ref = new PredefinedCosName("/Ref");
        public static PdfCosName Pagination = new PredefinedCosName("/Pagination");
        public static PdfCosName BatesN = new PredefinedCosName("/BatesN");
        public static PdfCosName PieceInfo = new PredefinedCosName("/PieceInfo");
        public static PdfCosName PickTrayByPDFSize = new PredefinedCosName("/PickTrayByPDFSize");
        public static PdfCosName DefaultForPrinting = new PredefinedCosName("/DefaultForPrinting");
        public static PdfCosName GoTo3DView = new PredefinedCosName("/GoTo3DView");
        public static PdfCosName OB = new PredefinedCosName("/OB");
        public static PdfCosName OS = new PredefinedCosName("/OS");
        public static PdfCosName DIS = new PredefinedCosName("/DIS");
        public static PdfCosName TB = new PredefinedCosName("/TB");
        public static PdfCosName NP = new PredefinedCosName("/NP");
        public static PdfCosName NR = new PredefinedCosName("/NR");
        public static PdfCosName CV = new PredefinedCosName("/CV");
        public static PdfCosName IV = new PredefinedCosName("/IV");

        public static PdfCosName SigFieldLock = new PredefinedCosName("/SigFieldLock");
        public static PdfCosName Yes = new PredefinedCosName("/Yes");
        public static PdfCosName Child = new PredefinedCosName("/Child");
        public static PdfCosName Folder = new PredefinedCosName("/Folder");
        public static PdfCosName Folders = new PredefinedCosName("/Folders");
        public static PdfCosName OnInstantiate = new PredefinedCosName("/OnInstantiate");
        public static PdfCosName DeviceN = new PredefinedCosName("/DeviceN");

        /// <summary>
        /// C# identifiers cannot start with a digit, so the names beginning with "3" take a leading
        /// underscore. The text keeps no underscore: _3D is "/3D".
        /// </summary>
        public static PdfCosName _3D = new PredefinedCosName("/3D");
        public static PdfCosName _3DA = new PredefinedCosName("/3DA");
        public static PdfCosName _3DAnimationStyle = new PredefinedCosName("/3DAnimationStyle");
        public static PdfCosName _3DBG = new PredefinedCosName("/3DBG");
        public static PdfCosName _3DD = new PredefinedCosName("/3DD");
        public static PdfCosName _3DRenderMode = new PredefinedCosName("/3DRenderMode");
        public static PdfCosName _3DView = new PredefinedCosName("/3DView");
        public static PdfCosName A = new PredefinedCosName("/A");
        public static PdfCosName AA = new PredefinedCosName("/AA");
        public static PdfCosName AbsoluteColorimetric = new PredefinedCosName("/AbsoluteColorimetric");
        public static PdfCosName AC = new PredefinedCosName("/AC");
        public static PdfCosName AcroForm = new PredefinedCosName("/AcroForm");
        public static PdfCosName Action = new PredefinedCosName("/Action");
        public static PdfCosName Activation = new PredefinedCosName("/Activation");
        public static PdfCosName ADBE = new PredefinedCosName("/ADBE");
        public static PdfCosName ActualText = new PredefinedCosName("/ActualText");
        public static PdfCosName AESV2 = new PredefinedCosName("/AESV2");
        public static PdfCosName AESV3 = new PredefinedCosName("/AESV3");
        public static PdfCosName AIS = new PredefinedCosName("/AIS");
        public static PdfCosName All = new PredefinedCosName("/All");
        public static PdfCosName AllPages = new PredefinedCosName("/AllPages");
        public static PdfCosName Alt = new PredefinedCosName("/Alt");
        public static PdfCosName Alternate = new PredefinedCosName("/Alternate");
        public static PdfCosName Alternates = new PredefinedCosName("/Alternates");
        public static PdfCosName AN = new PredefinedCosName("/AN");
        public static PdfCosName Animation = new PredefinedCosName("/Animation");
        public static PdfCosName Annot = new PredefinedCosName("/Annot");
        public static PdfCosName Annots = new PredefinedCosName("/Annots");
        public static PdfCosName AntiAlias = new PredefinedCosName("/AntiAlias");
        public static PdfCosName AP = new PredefinedCosName("/AP");
        public static PdfCosName AppDefault = new PredefinedCosName("/AppDefault");
        public static PdfCosName Art = new PredefinedCosName("/Art");
        public static PdfCosName ArtBox = new PredefinedCosName("/ArtBox");
        public static PdfCosName Ascent = new PredefinedCosName("/Ascent");
        public static PdfCosName AS = new PredefinedCosName("/AS");
        public static PdfCosName ASCII85Decode = new PredefinedCosName("/ASCII85Decode");
        public static PdfCosName ASCIIHexDecode = new PredefinedCosName("/ASCIIHexDecode");
        public static PdfCosName Asset = new PredefinedCosName("/Asset");
        public static PdfCosName Assets = new PredefinedCosName("/Assets");
        public static PdfCosName AuthEvent = new PredefinedCosName("/AuthEvent");
        public static PdfCosName Author = new PredefinedCosName("/Author");
        public static PdfCosName AvgWidth = new PredefinedCosName("/AvgWidth");
        public static PdfCosName B = new PredefinedCosName("/B");
        public static PdfCosName Background = new PredefinedCosName("/Background");
        public static PdfCosName BaseEncoding = new PredefinedCosName("/BaseEncoding");
        public static PdfCosName BaseFont = new PredefinedCosName("/BaseFont");
        public static PdfCosName BaseVersion = new PredefinedCosName("/BaseVersion");
        public static PdfCosName BBox = new PredefinedCosName("/BBox");
        public static PdfCosName BC = new PredefinedCosName("/BC");
        public static PdfCosName BE = new PredefinedCosName("/BE");
        public static PdfCosName BG = new PredefinedCosName("/BG");
        public static PdfCosName BibEntry = new PredefinedCosName("/BibEntry");
        public static PdfCosName BigFive = new PredefinedCosName("/BigFive");
        public static PdfCosName Binding = new PredefinedCosName("/Binding");
        public static PdfCosName BindingMaterialName = new PredefinedCosName("/BindingMaterialName");
        public static PdfCosName BitsPerComponent = new PredefinedCosName("/BitsPerComponent");
        public static PdfCosName BitsPerCoordinate = new PredefinedCosName("/BitsPerCoordinate");
        public static PdfCosName BitsPerSample = new PredefinedCosName("/BitsPerSample");
        public static PdfCosName Bl = new PredefinedCosName("/Bl");
        public static PdfCosName BlackIs1 = new PredefinedCosName("/BlackIs1");
        public static PdfCosName BlackPoint = new PredefinedCosName("/BlackPoint");
        public static PdfCosName BlockQuote = new PredefinedCosName("/BlockQuote");
        public static PdfCosName BleedBox = new PredefinedCosName("/BleedBox");
        public static PdfCosName Blinds = new PredefinedCosName("/Blinds");
        public static PdfCosName BM = new PredefinedCosName("/BM");
        public static PdfCosName Border = new PredefinedCosName("/Border");
        public static PdfCosName Bounds = new PredefinedCosName("/Bounds");
        public static PdfCosName Box = new PredefinedCosName("/Box");
        public static PdfCosName BS = new PredefinedCosName("/BS");
        public static PdfCosName Btn = new PredefinedCosName("/Btn");
        public static PdfCosName ByteRange = new PredefinedCosName("/ByteRange");
        public static PdfCosName C = new PredefinedCosName("/C");
        public static PdfCosName C2W = new PredefinedCosName("/C2W");
        public static PdfCosName C0 = new PredefinedCosName("/C0");
        public static PdfCosName C1 = new PredefinedCosName("/C1");
        public static PdfCosName CA = new PredefinedCosName("/CA");
        /// <summary>
        /// ca and CA are separate names because PDF names are case-sensitive. Each one is
        /// registered under its own key.
        /// </summary>
        public static PdfCosName ca = new PredefinedCosName("/ca");
        public static PdfCosName CalGray = new PredefinedCosName("/CalGray");
        public static PdfCosName CalRGB = new PredefinedCosName("/CalRGB");
        public static PdfCosName CapHeight = new PredefinedCosName("/CapHeight");
        public static PdfCosName Caption = new PredefinedCosName("/Caption");
        public static PdfCosName Catalog = new PredefinedCosName("/Catalog");
        public static PdfCosName Category = new PredefinedCosName("/Category");
        public static PdfCosName CCITTFaxDecode = new PredefinedCosName("/CCITTFaxDecode");
        public static PdfCosName Center = new PredefinedCosName("/Center");
        public static PdfCosName CenterWindow = new PredefinedCosName("/CenterWindow");
        public static PdfCosName Cert = new PredefinedCosName("/Cert");
        public static PdfCosName CF = new PredefinedCosName("/CF");
        public static PdfCosName CFM = new PredefinedCosName("/CFM");
        public static PdfCosName Ch = new PredefinedCosName("/Ch");
        public static PdfCosName CharProcs = new PredefinedCosName("/CharProcs");
        public static PdfCosName CI = new PredefinedCosName("/CI");
        public static PdfCosName CIDFontType0 = new PredefinedCosName("/CIDFontType0");
        public static PdfCosName CIDFontType2 = new PredefinedCosName("/CIDFontType2");
        public static PdfCosName CIDSet = new PredefinedCosName("/CIDSet");
        public static PdfCosName CIDSystemInfo = new PredefinedCosName("/CIDSystemInfo");
        public static PdfCosName CIDToGIDMap = new PredefinedCosName("/CIDToGIDMap");
        public static PdfCosName Circle = new PredefinedCosName("/Circle");
        public static PdfCosName CMD = new PredefinedCosName("/CMD");
        public static PdfCosName CO = new PredefinedCosName("/CO");
        public static PdfCosName Code = new PredefinedCosName("/Code");
        public static PdfCosName Colors = new PredefinedCosName("/Colors");
        public static PdfCosName ColorSpace = new PredefinedCosName("/ColorSpace");
        public static PdfCosName Collection = new PredefinedCosName("/Collection");
        public static PdfCosName CollectionField = new PredefinedCosName("/CollectionField");
        public static PdfCosName CollectionItem = new PredefinedCosName("/CollectionItem");
        public static PdfCosName CollectionSchema = new PredefinedCosName("/CollectionSchema");
        public static PdfCosName CollectionSort = new PredefinedCosName("/CollectionSort");
        public static PdfCosName CollectionSubitem = new PredefinedCosName("/CollectionSubitem");
        public static PdfCosName Columns = new PredefinedCosName("/Columns");
        public static PdfCosName Condition = new PredefinedCosName("/Condition");
        public static PdfCosName Configuration = new PredefinedCosName("/Configuration");
        public static PdfCosName Configurations = new PredefinedCosName("/Configurations");
        public static PdfCosName ContactInfo = new PredefinedCosName("/ContactInfo");
        public static PdfCosName Content = new PredefinedCosName("/Content");
        public static PdfCosName Contents = new PredefinedCosName("/Contents");
        public static PdfCosName Coords = new PredefinedCosName("/Coords");
        public static PdfCosName Count = new PredefinedCosName("/Count");
        public static PdfCosName Courier = new PredefinedCosName("/Courier");
        /// <summary>
        /// The field drops the hyphen because it cannot appear in an identifier. The name text
        /// keeps it, so the lookup key is "/Courier-Bold".
        /// </summary>
        public static PdfCosName CourierBold = new PredefinedCosName("/Courier-Bold");
        public static PdfCosName CourierOblique = new PredefinedCosName("/Courier-Oblique");
        public static PdfCosName CourierBoldOblique = new PredefinedCosName("/Courier-BoldOblique");
        public static PdfCosName CreationDate = new PredefinedCosName("/CreationDate");
        public static PdfCosName Creator = new PredefinedCosName("/Creator");
        public static PdfCosName CreatorInfo = new PredefinedCosName("/CreatorInfo");
        public static PdfCosName CropBox = new PredefinedCosName("/CropBox");
        public static PdfCosName Crypt = new PredefinedCosName("/Crypt");
        public static PdfCosName CS = new PredefinedCosName("/CS");
        public static PdfCosName CT = new PredefinedCosName("/CT");
        public static PdfCosName CuePoint = new PredefinedCosName("/CuePoint");
        public static PdfCosName CuePoints = new PredefinedCosName("/CuePoints");
        public static PdfCosName D = new PredefinedCosName("/D");
        public static PdfCosName DA = new PredefinedCosName("/DA");
        public static PdfCosName Data = new PredefinedCosName("/Data");
        public static PdfCosName DC = new PredefinedCosName("/DC");
        public static PdfCosName DCTDecode = new PredefinedCosName("/DCTDecode");
        public static PdfCosName Deactivation = new PredefinedCosName("/Deactivation");
        public static PdfCosName Decode = new PredefinedCosName("/Decode");
        public static PdfCosName DecodeParms = new PredefinedCosName("/DecodeParms");
        public static PdfCosName Default = new PredefinedCosName("/Default");
        public static PdfCosName DefaultCryptFilter = new PredefinedCosName("/DefaultCryptFilter");
        public static PdfCosName DefaultCMYK = new PredefinedCosName("/DefaultCMYK");
        public static PdfCosName DefaultGray = new PredefinedCosName("/DefaultGray");
        public static PdfCosName DefaultRGB = new PredefinedCosName("/DefaultRGB");
        public static PdfCosName Desc = new PredefinedCosName("/Desc");
        public static PdfCosName DescendantFonts = new PredefinedCosName("/DescendantFonts");
        public static PdfCosName Descent = new PredefinedCosName("/Descent");
        public static PdfCosName Dest = new PredefinedCosName("/Dest");
        public static PdfCosName DestOutputProfile = new PredefinedCosName("/DestOutputProfile");
        public static PdfCosName Dests = new PredefinedCosName("/Dests");
        public static PdfCosName DeviceGray = new PredefinedCosName("/DeviceGray");
        public static PdfCosName DeviceRGB = new PredefinedCosName("/DeviceRGB");
        public static PdfCosName DeviceCMYK = new PredefinedCosName("/DeviceCMYK");
        public static PdfCosName Di = new PredefinedCosName("/Di");
        public static PdfCosName Differences = new PredefinedCosName("/Differences");
        public static PdfCosName Dissolve = new PredefinedCosName("/Dissolve");
        public static PdfCosName Direction = new PredefinedCosName("/Direction");
        public static PdfCosName DisplayDocTitle = new PredefinedCosName("/DisplayDocTitle");
        public static PdfCosName Div = new PredefinedCosName("/Div");
        public static PdfCosName DL = new PredefinedCosName("/DL");
        public static PdfCosName Dm = new PredefinedCosName("/Dm");
        public static PdfCosName DocMDP = new PredefinedCosName("/DocMDP");
        public static PdfCosName DocOpen = new PredefinedCosName("/DocOpen");
        public static PdfCosName Domain = new PredefinedCosName("/Domain");
        public static PdfCosName DP = new PredefinedCosName("/DP");
        public static PdfCosName Draft = new PredefinedCosName("/Draft");
        public static PdfCosName DR = new PredefinedCosName("/DR");
        public static PdfCosName DS = new PredefinedCosName("/DS");
        public static PdfCosName Dur = new PredefinedCosName("/Dur");
        public static PdfCosName Duplex = new PredefinedCosName("/Duplex");
        public static PdfCosName DuplexFlipShortEdge = new PredefinedCosName("/DuplexFlipShortEdge");
        public static PdfCosName DuplexFlipLongEdge = new PredefinedCosName("/DuplexFlipLongEdge");
        public static PdfCosName DV = new PredefinedCosName("/DV");
        public static PdfCosName DW = new PredefinedCosName("/DW");
        public static PdfCosName E = new PredefinedCosName("/E");
        public static PdfCosName EA = new PredefinedCosName("/EA");
        public static PdfCosName EarlyChange = new PredefinedCosName("/EarlyChange");
        public static PdfCosName EF = new PredefinedCosName("/EF");
        public static PdfCosName EFF = new PredefinedCosName("/EFF");
        public static PdfCosName EFOpen = new PredefinedCosName("/EFOpen");
        public static PdfCosName Embedded = new PredefinedCosName("/Embedded");
        public static PdfCosName EmbeddedFile = new PredefinedCosName("/EmbeddedFile");
        public static PdfCosName EmbeddedFiles = new PredefinedCosName("/EmbeddedFiles");
        public static PdfCosName Encode = new PredefinedCosName("/Encode");
        public static PdfCosName EncodedByteAlign = new PredefinedCosName("/EncodedByteAlign");
        public static PdfCosName Encoding = new PredefinedCosName("/Encoding");
        public static PdfCosName Encrypt = new PredefinedCosName("/Encrypt");
        public static PdfCosName EncryptMetadata = new PredefinedCosName("/EncryptMetadata");
        public static PdfCosName EndOfBlock = new PredefinedCosName("/EndOfBlock");
        public static PdfCosName EndOfLine = new PredefinedCosName("/EndOfLine");
        public static PdfCosName Extend = new PredefinedCosName("/Extend");
        public static PdfCosName Extensions = new PredefinedCosName("/Extensions");
        public static PdfCosName ExtensionLevel = new PredefinedCosName("/ExtensionLevel");
        public static PdfCosName ExtGState = new PredefinedCosName("/ExtGState");
        public static PdfCosName Export = new PredefinedCosName("/Export");
        public static PdfCosName ExportState = new PredefinedCosName("/ExportState");
        public static PdfCosName Event = new PredefinedCosName("/Event");
        public static PdfCosName F = new PredefinedCosName("/F");
        public static PdfCosName Far = new PredefinedCosName("/Far");
        public static PdfCosName FB = new PredefinedCosName("/FB");
        public static PdfCosName FC = new PredefinedCosName("/FC");
        public static PdfCosName FDecodeParms = new PredefinedCosName("/FDecodeParms");
        public static PdfCosName FDF = new PredefinedCosName("/FDF");
        public static PdfCosName Ff = new PredefinedCosName("/Ff");
        public static PdfCosName FFilter = new PredefinedCosName("/FFilter");
        public static PdfCosName Fields = new PredefinedCosName("/Fields");
        public static PdfCosName FileAttachment = new PredefinedCosName("/FileAttachment");
        public static PdfCosName Filespec = new PredefinedCosName("/Filespec");
        public static PdfCosName Filter = new PredefinedCosName("/Filter");
        public static PdfCosName First = new PredefinedCosName("/First");
        public static PdfCosName FirstChar = new PredefinedCosName("/FirstChar");
        public static PdfCosName FirstPage = new PredefinedCosName("/FirstPage");
        public static PdfCosName Fit = new PredefinedCosName("/Fit");
        public static PdfCosName FitH = new PredefinedCosName("/FitH");
        public static PdfCosName FitV = new PredefinedCosName("/FitV");
        public static PdfCosName FitR = new PredefinedCosName("/FitR");
        public static PdfCosName FitB = new PredefinedCosName("/FitB");
        public static PdfCosName FitBH = new PredefinedCosName("/FitBH");
        public static PdfCosName FitBV = new PredefinedCosName("/FitBV");
        public static PdfCosName FitWindow = new PredefinedCosName("/FitWindow");
        public static PdfCosName Flags = new PredefinedCosName("/Flags");
        public static PdfCosName Flash = new PredefinedCosName("/Flash");
        public static PdfCosName FlashVars = new PredefinedCosName("/FlashVars");
        public static PdfCosName FlateDecode = new PredefinedCosName("/FlateDecode");
        public static PdfCosName Fo = new PredefinedCosName("/Fo");
        public static PdfCosName Font = new PredefinedCosName("/Font");
        public static PdfCosName FontBBox = new PredefinedCosName("/FontBBox");
        public static PdfCosName FontDescriptor = new PredefinedCosName("/FontDescriptor");
        public static PdfCosName FontFile = new PredefinedCosName("/FontFile");
        public static PdfCosName FontFile2 = new PredefinedCosName("/FontFile2");
        public static PdfCosName FontFile3 = new PredefinedCosName("/FontFile3");
        public static PdfCosName FontMatrix = new PredefinedCosName("/FontMatrix");
        public static PdfCosName FontName = new PredefinedCosName("/FontName");
        public static PdfCosName Foreground = new PredefinedCosName("/Foreground");
        public static PdfCosName Form = new PredefinedCosName("/Form");
        public static PdfCosName FormType = new PredefinedCosName("/FormType");
        public static PdfCosName FOV = new PredefinedCosName("/FOV");
        public static PdfCosName FreeText = new PredefinedCosName("/FreeText");
        public static PdfCosName FRM = new PredefinedCosName("/FRM");
        public static PdfCosName FS = new PredefinedCosName("/FS");
        public static PdfCosName FT = new PredefinedCosName("/FT");
        public static PdfCosName FullScreen = new PredefinedCosName("/FullScreen");
        public static PdfCosName Function = new PredefinedCosName("/Function");
        public static PdfCosName Functions = new PredefinedCosName("/Functions");
        public static PdfCosName FunctionType = new PredefinedCosName("/FunctionType");
        public static PdfCosName Gamma = new PredefinedCosName("/Gamma");
        public static PdfCosName GBK = new PredefinedCosName("/GBK");
        public static PdfCosName Glitter = new PredefinedCosName("/Glitter");
        public static PdfCosName GoTo = new PredefinedCosName("/GoTo");
        public static PdfCosName GoToE = new PredefinedCosName("/GoToE");
        public static PdfCosName GoToR = new PredefinedCosName("/GoToR");
        public static PdfCosName Group = new PredefinedCosName("/Group");
        public static PdfCosName GTS_PDFA1 = new PredefinedCosName("/GTS_PDFA1");
        public static PdfCosName GTS_PDFX = new PredefinedCosName("/GTS_PDFX");
        public static PdfCosName GTS_PDFXVersion = new PredefinedCosName("/GTS_PDFXVersion");
        public static PdfCosName H = new PredefinedCosName("/H");
        public static PdfCosName H2 = new PredefinedCosName("/H2");
        public static PdfCosName H3 = new PredefinedCosName("/H3");
        public static PdfCosName H4 = new PredefinedCosName("/H4");
        public static PdfCosName H5 = new PredefinedCosName("/H5");
        public static PdfCosName H6 = new PredefinedCosName("/H6");
        public static PdfCosName HAlign = new PredefinedCosName("/HAlign");
        public static PdfCosName Height = new PredefinedCosName("/Height");
        public static PdfCosName Helv = new PredefinedCosName("/Helv");
        public static PdfCosName Helvetica = new PredefinedCosName("/Helvetica");
        /// <summary>
        /// As with the Courier variants, the hyphen is dropped only from the field name and kept in
        /// the text.
        /// </summary>
        public static PdfCosName HelveticaBold = new PredefinedCosName("/Helvetica-Bold");
        public static PdfCosName HelveticaOblique = new PredefinedCosName("/Helvetica-Oblique");
        public static PdfCosName HelveticaBoldOblique = new PredefinedCosName("/Helvetica-BoldOblique");
        public static PdfCosName Hid = new PredefinedCosName("/Hid");
        public static PdfCosName Hide = new PredefinedCosName("/Hide");
        public static PdfCosName HideMenubar = new PredefinedCosName("/HideMenubar");
        public static PdfCosName HideToolbar = new PredefinedCosName("/HideToolbar");
        public static PdfCosName HideWindowUI = new PredefinedCosName("/HideWindowUI");
        public static PdfCosName Highlight = new PredefinedCosName("/Highlight");
        public static PdfCosName HOffset = new PredefinedCosName("/HOffset");

        public static PdfCosName I = new PredefinedCosName("/I");
        public static PdfCosName IC = new PredefinedCosName("/IC");
        public static PdfCosName ICCBased = new PredefinedCosName("/ICCBased");
        public static PdfCosName ID = new PredefinedCosName("/ID");
        public static PdfCosName Identity = new PredefinedCosName("/Identity");
        /// <summary>
        /// The field name has no hyphen; the name text is "/Identity-H".
        /// </summary>
        public static PdfCosName IdentityH = new PredefinedCosName("/Identity-H");
        public static PdfCosName IdentityV = new PredefinedCosName("/Identity-V");
        public static PdfCosName IF = new PredefinedCosName("/IF");
        public static PdfCosName Image = new PredefinedCosName("/Image");
        public static PdfCosName ImageB = new PredefinedCosName("/ImageB");
        public static PdfCosName ImageC = new PredefinedCosName("/ImageC");
        public static PdfCosName ImageI = new PredefinedCosName("/ImageI");
        public static PdfCosName ImageMask = new PredefinedCosName("/ImageMask");
        public static PdfCosName IN = new PredefinedCosName("/IN");
        public static PdfCosName Index = new PredefinedCosName("/Index");
        public static PdfCosName Indexed = new PredefinedCosName("/Indexed");
        public static PdfCosName Info = new PredefinedCosName("/Info");
        public static PdfCosName Ink = new PredefinedCosName("/Ink");
        public static PdfCosName InkList = new PredefinedCosName("/InkList");
        public static PdfCosName Instances = new PredefinedCosName("/Instances");
        public static PdfCosName ImportData = new PredefinedCosName("/ImportData");
        public static PdfCosName Intent = new PredefinedCosName("/Intent");
        public static PdfCosName Interpolate = new PredefinedCosName("/Interpolate");
        public static PdfCosName IsMap = new PredefinedCosName("/IsMap");
        public static PdfCosName IRT = new PredefinedCosName("/IRT");
        public static PdfCosName ItalicAngle = new PredefinedCosName("/ItalicAngle");
        public static PdfCosName ITXT = new PredefinedCosName("/ITXT");
        public static PdfCosName IX = new PredefinedCosName("/IX");

        public static PdfCosName JavaScript = new PredefinedCosName("/JavaScript");
        public static PdfCosName JBIG2Decode = new PredefinedCosName("/JBIG2Decode");
        public static PdfCosName JBIG2Globals = new PredefinedCosName("/JBIG2Globals");
        public static PdfCosName JPXDecode = new PredefinedCosName("/JPXDecode");
        public static PdfCosName JS = new PredefinedCosName("/JS");

        public static PdfCosName K = new PredefinedCosName("/K");
        public static PdfCosName Keywords = new PredefinedCosName("/Keywords");
        public static PdfCosName Kids = new PredefinedCosName("/Kids");

        public static PdfCosName L = new PredefinedCosName("/L");
        public static PdfCosName L2R = new PredefinedCosName("/L2R");
        public static PdfCosName Lab = new PredefinedCosName("/Lab");
        public static PdfCosName Lang = new PredefinedCosName("/Lang");
        public static PdfCosName Language = new PredefinedCosName("/Language");
        public static PdfCosName Last = new PredefinedCosName("/Last");
        public static PdfCosName LastChar = new PredefinedCosName("/LastChar");
        public static PdfCosName LastPage = new PredefinedCosName("/LastPage");
        public static PdfCosName Launch = new PredefinedCosName("/Launch");
        public static PdfCosName Lbl = new PredefinedCosName("/Lbl");
        public static PdfCosName LBody = new PredefinedCosName("/LBody");
        public static PdfCosName LE = new PredefinedCosName("/LE");
        public static PdfCosName Leading = new PredefinedCosName("/Leading");
        public static PdfCosName Length = new PredefinedCosName("/Length");
        public static PdfCosName Length1 = new PredefinedCosName("/Length1");
        public static PdfCosName Length2 = new PredefinedCosName("/Length2");
        public static PdfCosName Length3 = new PredefinedCosName("/Length3");
        public static PdfCosName LI = new PredefinedCosName("/LI");
        public static PdfCosName Limits = new PredefinedCosName("/Limits");
        public static PdfCosName Line = new PredefinedCosName("/Line");
        public static PdfCosName Linear = new PredefinedCosName("/Linear");
        public static PdfCosName Link = new PredefinedCosName("/Link");
        public static PdfCosName ListMode = new PredefinedCosName("/ListMode");
        public static PdfCosName Location = new PredefinedCosName("/Location");
        public static PdfCosName Lock = new PredefinedCosName("/Lock");
        public static PdfCosName Locked = new PredefinedCosName("/Locked");
        public static PdfCosName LS = new PredefinedCosName("/LS");
        public static PdfCosName LZWDecode = new PredefinedCosName("/LZWDecode");

        public static PdfCosName M = new PredefinedCosName("/M");
        public static PdfCosName Material = new PredefinedCosName("/Material");
        public static PdfCosName Matrix = new PredefinedCosName("/Matrix");
        public static PdfCosName MacExpertEncoding = new PredefinedCosName("/MacExpertEncoding");
        public static PdfCosName MacRomanEncoding = new PredefinedCosName("/MacRomanEncoding");
        public static PdfCosName Marked = new PredefinedCosName("/Marked");
        public static PdfCosName MarkInfo = new PredefinedCosName("/MarkInfo");
        public static PdfCosName Mask = new PredefinedCosName("/Mask");
        /// <summary>
        /// max and Max differ only by case and stay two distinct objects with two distinct keys.
        /// The same holds for min/Min.
        /// </summary>
        public static PdfCosName max = new PredefinedCosName("/max");
        public static PdfCosName Max = new PredefinedCosName("/Max");
        public static PdfCosName MaxLen = new PredefinedCosName("/MaxLen");
        public static PdfCosName MaxWidth = new PredefinedCosName("/MaxWidth");
        public static PdfCosName MediaBox = new PredefinedCosName("/MediaBox");
        public static PdfCosName MCD = new PredefinedCosName("/MCD");
        public static PdfCosName MCID = new PredefinedCosName("/MCID");
        public static PdfCosName MCR = new PredefinedCosName("/MCR");
        public static PdfCosName Metadata = new PredefinedCosName("/Metadata");
        /// <summary>
        /// Lowercase twin of Min below. It is a separate key under the ordinal, case-sensitive
        /// comparer.
        /// </summary>
        public static PdfCosName min = new PredefinedCosName("/min");
        public static PdfCosName Min = new PredefinedCosName("/Min");
        public static PdfCosName MissingWidth = new PredefinedCosName("/MissingWidth");
        public static PdfCosName MK = new PredefinedCosName("/MK");
        public static PdfCosName MMType1 = new PredefinedCosName("/MMType1");
        public static PdfCosName ModDate = new PredefinedCosName("/ModDate");
        public static PdfCosName MR = new PredefinedCosName("/MR");
        public static PdfCosName MS = new PredefinedCosName("/MS");
        public static PdfCosName Multiply = new PredefinedCosName("/Multiply");

        public static PdfCosName N = new PredefinedCosName("/N");
        /// <summary>
        /// The lowercase n0 to n4 fields hold "/n0" to "/n4". Uppercase "/N" is a different name.
        /// </summary>
        public static PdfCosName n0 = new PredefinedCosName("/n0");
        public static PdfCosName n1 = new PredefinedCosName("/n1");
        public static PdfCosName n2 = new PredefinedCosName("/n2");
        public static PdfCosName n3 = new PredefinedCosName("/n3");
        public static PdfCosName n4 = new PredefinedCosName("/n4");
        public static PdfCosName NA = new PredefinedCosName("/NA");
        public static PdfCosName Name = new PredefinedCosName("/Name");
        public static PdfCosName Named = new PredefinedCosName("/Named");
        public static PdfCosName Names = new PredefinedCosName("/Names");
        public static PdfCosName Navigation = new PredefinedCosName("/Navigation");
        public static PdfCosName NavigationPane = new PredefinedCosName("/NavigationPane");
        public static PdfCosName Near = new PredefinedCosName("/Near");
        public static PdfCosName NeedAppearances = new PredefinedCosName("/NeedAppearances");
        public static PdfCosName NewWindow = new PredefinedCosName("/NewWindow");
        public static PdfCosName Next = new PredefinedCosName("/Next");
        public static PdfCosName NextPage = new PredefinedCosName("/NextPage");
        public static PdfCosName NM = new PredefinedCosName("/NM");
        public static PdfCosName None = new PredefinedCosName("/None");
        public static PdfCosName NonFullScreenPageMode = new PredefinedCosName("/NonFullScreenPageMode");
        public static PdfCosName NonStruct = new PredefinedCosName("/NonStruct");
        public static PdfCosName Note = new PredefinedCosName("/Note");
        public static PdfCosName NumCopies = new PredefinedCosName("/NumCopies");
        public static PdfCosName Nums = new PredefinedCosName("/Nums");

        public static PdfCosName O = new PredefinedCosName("/O");
        public static PdfCosName Obj = new PredefinedCosName("/Obj");
        public static PdfCosName OBJR = new PredefinedCosName("/OBJR");
        public static PdfCosName ObjStm = new PredefinedCosName("/ObjStm");
        public static PdfCosName OC = new PredefinedCosName("/OC");
        public static PdfCosName OCG = new PredefinedCosName("/OCG");
        public static PdfCosName OCGs = new PredefinedCosName("/OCGs");
        public static PdfCosName OCMD = new PredefinedCosName("/OCMD");
        public static PdfCosName OCProperties = new PredefinedCosName("/OCProperties");
        /// <summary>
        /// Off and OFF are distinct names and distinct table keys because the comparer does not
        /// fold case.
        /// </summary>
        public static PdfCosName Off = new PredefinedCosName("/Off");
        public static PdfCosName OFF = new PredefinedCosName("/OFF");
        public static PdfCosName ON = new PredefinedCosName("/ON");
        public static PdfCosName OneColumn = new PredefinedCosName("/OneColumn");
        public static PdfCosName Open = new PredefinedCosName("/Open");
        public static PdfCosName OpenAction = new PredefinedCosName("/OpenAction");
        public static PdfCosName OP = new PredefinedCosName("/OP");
        /// <summary>
        /// op and OP are distinct names, like ca and CA.
        /// </summary>
        public static PdfCosName op = new PredefinedCosName("/op");
        public static PdfCosName OPM = new PredefinedCosName("/OPM");
        public static PdfCosName Opt = new PredefinedCosName("/Opt");
        public static PdfCosName Order = new PredefinedCosName("/Order");
        public static PdfCosName Ordering = new PredefinedCosName("/Ordering");
        public static PdfCosName Oscillating = new PredefinedCosName("/Oscillating");
        public static PdfCosName Outlines = new PredefinedCosName("/Outlines");
        public static PdfCosName OutputCondition = new PredefinedCosName("/OutputCondition");
        public static PdfCosName OutputConditionIdentifier = new PredefinedCosName("/OutputConditionIdentifier");
        public static PdfCosName OutputIntent = new PredefinedCosName("/OutputIntent");
        public static PdfCosName OutputIntents = new PredefinedCosName("/OutputIntents");

        public static PdfCosName P = new PredefinedCosName("/P");
        public static PdfCosName Page = new PredefinedCosName("/Page");
        public static PdfCosName PageLabels = new PredefinedCosName("/PageLabels");
        public static PdfCosName PageLayout = new PredefinedCosName("/PageLayout");
        public static PdfCosName PageMode = new PredefinedCosName("/PageMode");
        public static PdfCosName Pages = new PredefinedCosName("/Pages");
        public static PdfCosName PaintType = new PredefinedCosName("/PaintType");
        public static PdfCosName Panose = new PredefinedCosName("/Panose");
        public static PdfCosName Params = new PredefinedCosName("/Params");
        public static PdfCosName Parent = new PredefinedCosName("/Parent");
        public static PdfCosName ParentTree = new PredefinedCosName("/ParentTree");
        public static PdfCosName PassContextClick = new PredefinedCosName("/PassContextClick");
        public static PdfCosName Pattern = new PredefinedCosName("/Pattern");
        public static PdfCosName PatternType = new PredefinedCosName("/PatternType");
        public static PdfCosName PC = new PredefinedCosName("/PC");
        public static PdfCosName PDF = new PredefinedCosName("/PDF");
        public static PdfCosName PdfDocEncoding = new PredefinedCosName("/PDFDocEncoding");
        public static PdfCosName Perceptual = new PredefinedCosName("/Perceptual");
        public static PdfCosName Perms = new PredefinedCosName("/Perms");
        public static PdfCosName Pg = new PredefinedCosName("/Pg");
        public static PdfCosName PI = new PredefinedCosName("/PI");
        public static PdfCosName PlayCount = new PredefinedCosName("/PlayCount");
        public static PdfCosName PO = new PredefinedCosName("/PO");
        public static PdfCosName Polygon = new PredefinedCosName("/Polygon");
        public static PdfCosName PolyLine = new PredefinedCosName("/PolyLine");
        public static PdfCosName Popup = new PredefinedCosName("/Popup");
        public static PdfCosName Position = new PredefinedCosName("/Position");
        public static PdfCosName Predictor = new PredefinedCosName("/Predictor");
        public static PdfCosName Preferred = new PredefinedCosName("/Preferred");
        public static PdfCosName Presentation = new PredefinedCosName("/Presentation");
        public static PdfCosName PreserveRB = new PredefinedCosName("/PreserveRB");
        public static PdfCosName Prev = new PredefinedCosName("/Prev");
        public static PdfCosName PrevPage = new PredefinedCosName("/PrevPage");
        public static PdfCosName Print = new PredefinedCosName("/Print");
        public static PdfCosName PrintArea = new PredefinedCosName("/PrintArea");
        public static PdfCosName PrintClip = new PredefinedCosName("/PrintClip");
        public static PdfCosName PrintPageRange = new PredefinedCosName("/PrintPageRange");
        public static PdfCosName PrintScaling = new PredefinedCosName("/PrintScaling");
        public static PdfCosName PrintState = new PredefinedCosName("/PrintState");
        public static PdfCosName Private = new PredefinedCosName("/Private");
        public static PdfCosName ProcSet = new PredefinedCosName("/ProcSet");
        public static PdfCosName Producer = new PredefinedCosName("/Producer");
        public static PdfCosName Properties = new PredefinedCosName("/Properties");
        public static PdfCosName PS = new PredefinedCosName("/PS");
        public static PdfCosName PushPin = new PredefinedCosName("/PushPin");
        public static PdfCosName PV = new PredefinedCosName("/PV");
        
        public static PdfCosName Q = new PredefinedCosName("/Q");
        public static PdfCosName QuadPoints = new PredefinedCosName("/QuadPoints");
        public static PdfCosName Quote = new PredefinedCosName("/Quote");

        public static PdfCosName R = new PredefinedCosName("/R");
        public static PdfCosName R2L = new PredefinedCosName("/R2L");
        public static PdfCosName Range = new PredefinedCosName("/Range");
        public static PdfCosName RC = new PredefinedCosName("/RC");
        public static PdfCosName RBGroups = new PredefinedCosName("/RBGroups");
        public static PdfCosName Reason = new PredefinedCosName("/Reason");
        public static PdfCosName Recipients = new PredefinedCosName("/Recipients");
        public static PdfCosName Rect = new PredefinedCosName("/Rect");
        public static PdfCosName Reference = new PredefinedCosName("/Reference");
        public static PdfCosName Registry = new PredefinedCosName("/Registry");
        public static PdfCosName RegistryName = new PredefinedCosName("/RegistryName");
        public static PdfCosName RelativeColorimetric = new PredefinedCosName("/RelativeColorimetric");
        public static PdfCosName Rendition = new PredefinedCosName("/Rendition");
        public static PdfCosName ResetForm = new PredefinedCosName("/ResetForm");
        public static PdfCosName Resources = new PredefinedCosName("/Resources");
        public static PdfCosName RI = new PredefinedCosName("/RI");
        public static PdfCosName RichMedia = new PredefinedCosName("/RichMedia");
        public static PdfCosName RichMediaActivation = new PredefinedCosName("/RichMediaActivation");
        public static PdfCosName RichMediaAnimation = new PredefinedCosName("/RichMediaAnimation");
        public static PdfCosName RichMediaCommand = new PredefinedCosName("/RichMediaCommand");
        public static PdfCosName RichMediaConfiguration = new PredefinedCosName("/RichMediaConfiguration");
        public static PdfCosName RichMediaContent = new PredefinedCosName("/RichMediaContent");
        public static PdfCosName RichMediaDeactivation = new PredefinedCosName("/RichMediaDeactivation");
        public static PdfCosName RichMediaExecute = new PredefinedCosName("/RichMediaExecute");
        public static PdfCosName RichMediaInstance = new PredefinedCosName("/RichMediaInstance");
        public static PdfCosName RichMediaParams = new PredefinedCosName("/RichMediaParams");
        public static PdfCosName RichMediaPosition = new PredefinedCosName("/RichMediaPosition");
        public static PdfCosName RichMediaPresentation = new PredefinedCosName("/RichMediaPresentation");
        public static PdfCosName RichMediaSettings = new PredefinedCosName("/RichMediaSettings");
        public static PdfCosName RichMediaWindow = new PredefinedCosName("/RichMediaWindow");
        public static PdfCosName RM = new PredefinedCosName("/RM");
        public static PdfCosName RoleMap = new PredefinedCosName("/RoleMap");
        public static PdfCosName Root = new PredefinedCosName("/Root");
        public static PdfCosName Rotate = new PredefinedCosName("/Rotate");
        public static PdfCosName Rows = new PredefinedCosName("/Rows");
        public static PdfCosName RT = new PredefinedCosName("/RT");
        public static PdfCosName RunLengthDecode = new PredefinedCosName("/RunLengthDecode");
        public static PdfCosName RV = new PredefinedCosName("/RV");

        public static PdfCosName S = new PredefinedCosName("/S");
        public static PdfCosName Saturation = new PredefinedCosName("/Saturation");
        public static PdfCosName SA = new PredefinedCosName("/SA");
        public static PdfCosName SC = new PredefinedCosName("/SC");
        public static PdfCosName Schema = new PredefinedCosName("/Schema");
        public static PdfCosName Screen = new PredefinedCosName("/Screen");
        public static PdfCosName Scripts = new PredefinedCosName("/Scripts");
        public static PdfCosName Sect = new PredefinedCosName("/Sect");
        public static PdfCosName Separation = new PredefinedCosName("/Separation");
        public static PdfCosName SetOCGState = new PredefinedCosName("/SetOCGState");
        public static PdfCosName Settings = new PredefinedCosName("/Settings");
        public static PdfCosName Shading = new PredefinedCosName("/Shading");
        public static PdfCosName ShadingType = new PredefinedCosName("/ShadingType");
        /// <summary>
        /// The field drops the hyphen; the name text and its key are "/Shift-JIS".
        /// </summary>
        public static PdfCosName ShiftJIS = new PredefinedCosName("/Shift-JIS");
        public static PdfCosName Sig = new PredefinedCosName("/Sig");
        public static PdfCosName SigFlags = new PredefinedCosName("/SigFlags");
        public static PdfCosName SigRef = new PredefinedCosName("/SigRef");
        public static PdfCosName Simplex = new PredefinedCosName("/Simplex");
        public static PdfCosName SinglePage = new PredefinedCosName("/SinglePage");
        public static PdfCosName Size = new PredefinedCosName("/Size");
        public static PdfCosName SMask = new PredefinedCosName("/SMask");
        public static PdfCosName Sort = new PredefinedCosName("/Sort");
        public static PdfCosName Sound = new PredefinedCosName("/Sound");
        public static PdfCosName Span = new PredefinedCosName("/Span");
        public static PdfCosName Speed = new PredefinedCosName("/Speed");
        public static PdfCosName Split = new PredefinedCosName("/Split");
        public static PdfCosName Square = new PredefinedCosName("/Square");
        public static PdfCosName Squiggly = new PredefinedCosName("/Squiggly");
        public static PdfCosName St = new PredefinedCosName("/St");
        public static PdfCosName Stamp = new PredefinedCosName("/Stamp");
        public static PdfCosName Standard = new PredefinedCosName("/Standard");
        public static PdfCosName State = new PredefinedCosName("/State");
        public static PdfCosName StateModel = new PredefinedCosName("/StateModel");
        public static PdfCosName StdCF = new PredefinedCosName("/StdCF");
        public static PdfCosName StemH = new PredefinedCosName("/StemH");
        public static PdfCosName StemV = new PredefinedCosName("/StemV");
        public static PdfCosName StmF = new PredefinedCosName("/StmF");
        public static PdfCosName StrF = new PredefinedCosName("/StrF");
        public static PdfCosName StrikeOut = new PredefinedCosName("/StrikeOut");
        public static PdfCosName StructElem = new PredefinedCosName("/StructElem");
        public static PdfCosName StructParent = new PredefinedCosName("/StructParent");
        public static PdfCosName StructParents = new PredefinedCosName("/StructParents");
        public static PdfCosName StructTreeRoot = new PredefinedCosName("/StructTreeRoot");
        public static PdfCosName Style = new PredefinedCosName("/Style");
        public static PdfCosName SubFilter = new PredefinedCosName("/SubFilter");
        public static PdfCosName Subj = new PredefinedCosName("/Subj");
        public static PdfCosName Subject = new PredefinedCosName("/Subject");
        public static PdfCosName SubmitForm = new PredefinedCosName("/SubmitForm");
        public static PdfCosName Subtype = new PredefinedCosName("/Subtype");
        public static PdfCosName Supplement = new PredefinedCosName("/Supplement");
        public static PdfCosName SV = new PredefinedCosName("/SV");
        public static PdfCosName SW = new PredefinedCosName("/SW");
        public static PdfCosName Symbol = new PredefinedCosName("/Symbol");

        public static PdfCosName T = new PredefinedCosName("/T");
        public static PdfCosName TA = new PredefinedCosName("/TA");
        public static PdfCosName Table = new PredefinedCosName("/Table");
        public static PdfCosName Tabs = new PredefinedCosName("/Tabs");
        public static PdfCosName TBody = new PredefinedCosName("/TBody");
        public static PdfCosName TD = new PredefinedCosName("/TD");
        public static PdfCosName Text = new PredefinedCosName("/Text");
        public static PdfCosName TF = new PredefinedCosName("/TF");
        public static PdfCosName TFoot = new PredefinedCosName("/TFoot");
        public static PdfCosName TH = new PredefinedCosName("/TH");
        public static PdfCosName THead = new PredefinedCosName("/THead");
        public static PdfCosName Thumb = new PredefinedCosName("/Thumb");
        public static PdfCosName Threads = new PredefinedCosName("/Threads");
        public static PdfCosName TI = new PredefinedCosName("/TI");
        public static PdfCosName Time = new PredefinedCosName("/Time");
        public static PdfCosName TilingType = new PredefinedCosName("/TilingType");
        /// <summary>
        /// The Times fields drop the hyphen; the text keeps it, e.g. "/Times-Roman".
        /// </summary>
        public static PdfCosName TimesRoman = new PredefinedCosName("/Times-Roman");
        public static PdfCosName TimesBold = new PredefinedCosName("/Times-Bold");
        public static PdfCosName TimesItalic = new PredefinedCosName("/Times-Italic");
        public static PdfCosName TimesBoldItalic = new PredefinedCosName("/Times-BoldItalic");
        public static PdfCosName Title = new PredefinedCosName("/Title");
        public static PdfCosName TK = new PredefinedCosName("/TK");
        public static PdfCosName TM = new PredefinedCosName("/TM");
        public static PdfCosName TOC = new PredefinedCosName("/TOC");
        public static PdfCosName TOCI = new PredefinedCosName("/TOCI");
        public static PdfCosName Toggle = new PredefinedCosName("/Toggle");
        public static PdfCosName Toolbar = new PredefinedCosName("/Toolbar");
        public static PdfCosName ToUnicode = new PredefinedCosName("/ToUnicode");
        public static PdfCosName TP = new PredefinedCosName("/TP");
        public static PdfCosName TR = new PredefinedCosName("/TR");
        public static PdfCosName TR2 = new PredefinedCosName("/TR2");
        public static PdfCosName Trans = new PredefinedCosName("/Trans");
        public static PdfCosName TransformParams = new PredefinedCosName("/TransformParams");
        public static PdfCosName TransformMethod = new PredefinedCosName("/TransformMethod");
        public static PdfCosName Transparency = new PredefinedCosName("/Transparency");
        public static PdfCosName Transparent = new PredefinedCosName("/Transparent");
        public static PdfCosName Trapped = new PredefinedCosName("/Trapped");
        public static PdfCosName TrimBox = new PredefinedCosName("/TrimBox");
        public static PdfCosName TrueType = new PredefinedCosName("/TrueType");
        public static PdfCosName TU = new PredefinedCosName("/TU");
        public static PdfCosName TwoColumnLeft = new PredefinedCosName("/TwoColumnLeft");
        public static PdfCosName TwoColumnRight = new PredefinedCosName("/TwoColumnRight");
        public static PdfCosName TwoPageLeft = new PredefinedCosName("/TwoPageLeft");
        public static PdfCosName TwoPageRight = new PredefinedCosName("/TwoPageRight");
        public static PdfCosName Tx = new PredefinedCosName("/Tx");
        public static PdfCosName Type = new PredefinedCosName("/Type");
        public static PdfCosName Type0 = new PredefinedCosName("/Type0");
        public static PdfCosName Type1 = new PredefinedCosName("/Type1");
        public static PdfCosName Type3 = new PredefinedCosName("/Type3");

        public static PdfCosName U = new PredefinedCosName("/U");
        public static PdfCosName U3D = new PredefinedCosName("/U3D");
        public static PdfCosName U3DPath = new PredefinedCosName("/U3DPath");
        public static PdfCosName UF = new PredefinedCosName("/UF");
        public static PdfCosName UHC = new PredefinedCosName("/UHC");
        public static PdfCosName Underline = new PredefinedCosName("/Underline");
        public static PdfCosName UR = new PredefinedCosName("/UR");
        public static PdfCosName UR3 = new PredefinedCosName("/UR3");
        public static PdfCosName URI = new PredefinedCosName("/URI");
        public static PdfCosName URL = new PredefinedCosName("/URL");
        public static PdfCosName Usage = new PredefinedCosName("/Usage");
        public static PdfCosName UseAttachments = new PredefinedCosName("/UseAttachments");
        public static PdfCosName UseNone = new PredefinedCosName("/UseNone");
        public static PdfCosName UseOC = new PredefinedCosName("/UseOC");
        public static PdfCosName UseOutlines = new PredefinedCosName("/UseOutlines");
        public static PdfCosName User = new PredefinedCosName("/User");
        public static PdfCosName UserProperties = new PredefinedCosName("/UserProperties");
        public static PdfCosName UserUnit = new PredefinedCosName("/UserUnit");
        public static PdfCosName UseThumbs = new PredefinedCosName("/UseThumbs");

        public static PdfCosName V = new PredefinedCosName("/V");
        public static PdfCosName V2 = new PredefinedCosName("/V2");
        public static PdfCosName VA = new PredefinedCosName("/VA");
        public static PdfCosName VAlign = new PredefinedCosName("/VAlign");
        public static PdfCosName Version = new PredefinedCosName("/Version");
        public static PdfCosName Vertices = new PredefinedCosName("/Vertices");
        public static PdfCosName Video = new PredefinedCosName("/Video");
        public static PdfCosName View = new PredefinedCosName("/View");
        public static PdfCosName Views = new PredefinedCosName("/Views");
        public static PdfCosName ViewArea = new PredefinedCosName("/ViewArea");
        public static PdfCosName ViewClip = new PredefinedCosName("/ViewClip");
        public static PdfCosName ViewerPreferences = new PredefinedCosName("/ViewerPreferences");
        public static PdfCosName ViewState = new PredefinedCosName("/ViewState");
        public static PdfCosName VisiblePages = new PredefinedCosName("/VisiblePages");
        public static PdfCosName VOffset = new PredefinedCosName("/VOffset");

        public static PdfCosName W = new PredefinedCosName("/W");
        public static PdfCosName W2 = new PredefinedCosName("/W2");
        public static PdfCosName Warichu = new PredefinedCosName("/Warichu");
        public static PdfCosName WC = new PredefinedCosName("/WC");
        public static PdfCosName Widget = new PredefinedCosName("/Widget");
        public static PdfCosName Width = new PredefinedCosName("/Width");
        public static PdfCosName Widths = new PredefinedCosName("/Widths");
        public static PdfCosName Win = new PredefinedCosName("/Win");
        public static PdfCosName WinAnsiEncoding = new PredefinedCosName("/WinAnsiEncoding");
        public static PdfCosName Window = new PredefinedCosName("/Window");
        public static PdfCosName Windowed = new PredefinedCosName("/Windowed");
        public static PdfCosName Wipe = new PredefinedCosName("/Wipe");
        public static PdfCosName WhitePoint = new PredefinedCosName("/WhitePoint");
        public static PdfCosName WP = new PredefinedCosName("/WP");
        public static PdfCosName WS = new PredefinedCosName("/WS");

        public static PdfCosName X = new PredefinedCosName("/X");
        public static PdfCosName XA = new PredefinedCosName("/XA");
        public static PdfCosName XD = new PredefinedCosName("/XD");
        public static PdfCosName XFA = new PredefinedCosName("/XFA");
        public static PdfCosName XHeight = new PredefinedCosName("/XHeight");
        public static PdfCosName XML = new PredefinedCosName("/XML");
        public static PdfCosName XN = new PredefinedCosName("/XN");
        public static PdfCosName XObject = new PredefinedCosName("/XObject");
        public static PdfCosName XStep = new PredefinedCosName("/XStep");
        public static PdfCosName XRef = new PredefinedCosName("/XRef");
        public static PdfCosName XRefStm = new PredefinedCosName("/XRefStm");
        public static PdfCosName XYZ = new PredefinedCosName("/XYZ");

        public static PdfCosName YStep = new PredefinedCosName("/YStep");

        public static PdfCosName ZaDb = new PredefinedCosName("/ZaDb");
        public static PdfCosName ZapfDingbats = new PredefinedCosName("/ZapfDingbats");
        public static PdfCosName Zoom = new PredefinedCosName("/Zoom");
#endregion names

        /// <summary>
        /// Fills the lookup table with the predefined names.
        /// </summary>
        static PdfNames()
        {
            // Dictionary.Add throws ArgumentException when a key is already present. A repeated
            // key in any of these helpers therefore fails the static constructor, and every later
            // use of PdfNames throws TypeInitializationException. Each name text may be added only
            // once across all seven helpers. The order of the calls does not matter as long as
            // that rule holds.
            AddExtendedNames();
            AddNamesAToContent();
            AddNamesContentsToForm();
            AddNamesFormTypeToMCR();
            AddNamesMetadataToReference();
            AddNamesRegistryToTrueType();
            AddNamesTUToZoom();
        }

        #region Private static methods
        /// <summary>
        /// Adds the extended names to the lookup table.
        /// </summary>
        private static void AddExtendedNames()
        {
            // The helpers split the registration into blocks, mostly by alphabetical range. This
            // block holds names that sit outside those ranges. A new name can go into any block,
            // but its key must be unique across all of them.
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
            // The key must match the case and punctuation of the name text exactly, because
            // lookups compare ordinally.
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
            nameTable.Add("/OS", OS);
            nameTable.Add("/OB", OB);
            nameTable.Add("/DIS", DIS);
            nameTable.Add("/TB", TB);
            nameTable.Add("/CV", CV);
            nameTable.Add("/IV", IV);
            nameTable.Add("/NP", NP);
            nameTable.Add("/NR", NR);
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
            nameTable.Add("/BatesN", BatesN);
        }
       
        /// <summary>
        /// Adds the names from /3D to /Content to the lookup table.
        /// </summary>
        static private void AddNamesAToContent()
        {
            // These five names sit outside the alphabetical run that follows. They are registered
            // here only so that each one is added exactly once.
            nameTable.Add("/PieceInfo", PieceInfo);
            nameTable.Add("/OPI", OPI);
            nameTable.Add("/Subtype2", Subtype2);
            nameTable.Add("/Ref", Ref);
            nameTable.Add("/Matte", Matte);

            nameTable.Add("/3D", _3D);
            nameTable.Add("/3DA", _3DA);
            nameTable.Add("/3DAnimationStyle", _3DAnimationStyle);
            nameTable.Add("/3DBG", _3DBG);
            nameTable.Add("/3DD", _3DD);
            nameTable.Add("/3DRenderMode", _3DRenderMode);
            nameTable.Add("/3DView", _3DView);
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
            nameTable.Add("/C", C);
            nameTable.Add("/C2W", C2W);
            nameTable.Add("/C0", C0);
            nameTable.Add("/C1", C1);
            nameTable.Add("/CA", CA);
            // "/ca" and "/CA" are both added. The case-sensitive comparer keeps them from
            // colliding as duplicates.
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
            nameTable.Add("/Content", Content);
        }

        /// <summary>
        /// Adds the names from /Contents to /Form to the lookup table.
        /// </summary>
        static private void AddNamesContentsToForm()
        {
            nameTable.Add("/Contents", Contents);
            nameTable.Add("/Coords", Coords);
            nameTable.Add("/Count", Count);
            nameTable.Add("/Courier", Courier);
            // For hyphenated fonts the key is the hyphenated text, not the field name.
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
            nameTable.Add("/Form", Form);
        }

        /// <summary>
        /// Adds the names from /FormType to /MCR to the lookup table.
        /// </summary>
        static private void AddNamesFormTypeToMCR()
        {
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
            nameTable.Add("/GTS_PDFA1", GTS_PDFA1);
            nameTable.Add("/GTS_PDFX", GTS_PDFX);
            nameTable.Add("/GTS_PdfXVersion", GTS_PDFXVersion);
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
            nameTable.Add("/IdentityH", IdentityH);
            nameTable.Add("/IdentityV", IdentityV);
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
            // "/max" and "/Max" are both added as separate keys.
            nameTable.Add("/max", max);
            nameTable.Add("/Max", Max);
            nameTable.Add("/MaxLen", MaxLen);
            nameTable.Add("/MaxWidth", MaxWidth);
            nameTable.Add("/MediaBox", MediaBox);
            nameTable.Add("/MCD", MCD);
            nameTable.Add("/MCID", MCID);
            nameTable.Add("/MCR", MCR);
        }

        /// <summary>
        /// Adds the names from /Metadata to /Reference to the lookup table.
        /// </summary>
        static private void AddNamesMetadataToReference()
        {
            nameTable.Add("/Metadata", Metadata);
            // "/min" and "/Min" are both added as separate keys.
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
            // "/Off" and "/OFF" differ only in case and are stored as two entries.
            nameTable.Add("/Off", Off);
            nameTable.Add("/OFF", OFF);
            nameTable.Add("/ON", ON);
            nameTable.Add("/OneColumn", OneColumn);
            nameTable.Add("/Open", Open);
            nameTable.Add("/OpenAction", OpenAction);
            nameTable.Add("/OP", OP);
            // "/op" and "/OP" are separate entries.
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
            nameTable.Add("/PdfDocEncoding", PdfDocEncoding);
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
            nameTable.Add("/Reference", Reference);
        }

        /// <summary>
        /// Adds the names from /Registry to /TrueType to the lookup table.
        /// </summary>
        static private void AddNamesRegistryToTrueType()
        {
            nameTable.Add("/Registry", Registry);
            nameTable.Add("/RegistryName", RegistryName);
            nameTable.Add("/RelativeColorimetric", RelativeColorimetric);
            nameTable.Add("/Rendition", Rendition);
            nameTable.Add("/ResetForm", ResetForm);
            nameTable.Add("/Resources", Resources);
            nameTable.Add("/RI", RI);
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
            // The key keeps the hyphen, matching the name text "/Shift-JIS".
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
            nameTable.Add("/TrueType", TrueType);
        }

        /// <summary>
        /// Adds the names from /TU to /Zoom to the lookup table.
        /// </summary>
        static private void AddNamesTUToZoom()
        {
            // Last block of the alphabetical run. Its keys must not repeat any key from the
            // earlier blocks, or the static constructor throws.
            nameTable.Add("/TU", TU);
            nameTable.Add("/TwoColumnLeft", TwoColumnLeft);
            nameTable.Add("/TwoColumnRight", TwoColumnRight);
            nameTable.Add("/TwoPageLeft", TwoPageLeft);
            nameTable.Add("/TwoPageRight", TwoPageRight);
            nameTable.Add("/Tx", Tx);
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
            nameTable.Add("/ZaDb", ZaDb);
            nameTable.Add("/ZapfDingbats", ZapfDingbats);
            nameTable.Add("/Zoom", Zoom);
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
            // Lookup is ordinal and case-sensitive, and the key must include the leading slash. A
            // null inputKey makes ContainsKey throw ArgumentNullException.
            if (nameTable.ContainsKey(inputKey))
                return nameTable[inputKey];

            // An unknown name gets a new object on every call and is not added to the table. Two
            // calls with the same unknown text therefore return two different instances, so
            // callers must compare such names by value, not by reference.
            return (new PdfCosName(inputKey));
        }
        #endregion
    }
}
