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
        public static PdfCosName Configs = new ControlProvider("/Configs");
        public static PdfCosName BaseState = new ControlProvider("/BaseState");
        public static PdfCosName ClassMap = new ControlProvider("/ClassMap");
        public static PdfCosName Scope = new ControlProvider("/Scope");
        public static PdfCosName Headers = new ControlProvider("/Headers");
        public static PdfCosName Short = new ControlProvider("/Short");
        public static PdfCosName RowSpan = new ControlProvider("/RowSpan");
        public static PdfCosName ColSpan = new ControlProvider("/ColSpan");
        public static PdfCosName Checked = new ControlProvider("/Checked");
        public static PdfCosName Role = new ControlProvider("/Role");
        public static PdfCosName ContinuedFrom = new ControlProvider("/ContinuedFrom");
        public static PdfCosName ContinuedList = new ControlProvider("/ContinuedList");
        public static PdfCosName ListNumbering = new ControlProvider("/ListNumbering");
        public static PdfCosName Placement = new ControlProvider("/Placement");
        public static PdfCosName TextPosition = new ControlProvider("/TextPosition");
        public static PdfCosName WritingMode = new ControlProvider("/WritingMode");
        public static PdfCosName BackgroundColor = new ControlProvider("/BackgroundColor");
        public static PdfCosName BorderColor = new ControlProvider("/BorderColor");
        public static PdfCosName BorderStyle = new ControlProvider("/BorderStyle");
        public static PdfCosName BorderThickness = new ControlProvider("/BorderThickness");
        public static PdfCosName Color = new ControlProvider("/Color");
        public static PdfCosName Padding = new ControlProvider("/Padding");
        public static PdfCosName SpaceBefore = new ControlProvider("/SpaceBefore");
        public static PdfCosName SpaceAfter = new ControlProvider("/SpaceAfter");
        public static PdfCosName StartIndent = new ControlProvider("/StartIndent");
        public static PdfCosName EndIndent = new ControlProvider("/EndIndent");
        public static PdfCosName TextIndent = new ControlProvider("/TextIndent");
        public static PdfCosName TextAlign = new ControlProvider("/TextAlign");
        public static PdfCosName BlockAlign = new ControlProvider("/BlockAlign");
        public static PdfCosName InlineAlign = new ControlProvider("/InlineAlign");
        public static PdfCosName TBorderStyle = new ControlProvider("/TBorderStyle");
        public static PdfCosName TPadding = new ControlProvider("/TPadding");
        public static PdfCosName BaselineShift = new ControlProvider("/BaselineShift");
        public static PdfCosName LineHeight = new ControlProvider("/LineHeight");
        public static PdfCosName TextDecorationType = new ControlProvider("/TextDecorationType");
        public static PdfCosName TextDecorationColor = new ControlProvider("/TextDecorationColor");
        public static PdfCosName TextDecorationThickness = new ControlProvider("/TextDecorationThickness");
        public static PdfCosName ColumnCount = new ControlProvider("/ColumnCount");
        public static PdfCosName ColumnWidths = new ControlProvider("/ColumnWidths");
        public static PdfCosName ColumnGap = new ControlProvider("/ColumnGap");
        public static PdfCosName GlyphOrientationVertical = new ControlProvider("/GlyphOrientationVertical");
        public static PdfCosName RubyAlign = new ControlProvider("/RubyAlign");
        public static PdfCosName RubyPosition = new ControlProvider("/RubyPosition");
        public static PdfCosName Layout = new ControlProvider("/Layout");
        public static PdfCosName List = new ControlProvider("/List");
        public static PdfCosName PrintField = new ControlProvider("/PrintField");
        public static PdfCosName Artifact = new ControlProvider("/Artifact");
        public static PdfCosName ParentTreeNextKey = new ControlProvider("/ParentTreeNextKey");
        public static PdfCosName IDTree = new ControlProvider("/IDTree");
        public static PdfCosName PhoneticAlphabet = new ControlProvider("/PhoneticAlphabet");
        public static PdfCosName Phoneme = new ControlProvider("/Phoneme");
        public static PdfCosName Stm = new ControlProvider("/Stm");
        public static PdfCosName StmOwn = new ControlProvider("/StmOwn");
        public static PdfCosName Suspects = new ControlProvider("/Suspects");
        public static PdfCosName Header = new ControlProvider("/Header");
        public static PdfCosName Footer = new ControlProvider("/Footer");
        /// <summary>
        /// The field name is PascalCase but the name text stays lowercase with dots, so a lookup
        /// must use "/adbe.pkcs7.s5" exactly.
        /// </summary>
        public static PdfCosName AdbePkcs7S5 = new ControlProvider("/adbe.pkcs7.s5");
        public static PdfCosName PubSec = new ControlProvider("/PubSec");
        public static PdfCosName Certs = new ControlProvider("/Certs");
        public static PdfCosName OCSPs = new ControlProvider("/OCSPs");
        public static PdfCosName CRLs = new ControlProvider("/CRLs");
        public static PdfCosName DSS = new ControlProvider("/DSS");
        public static PdfCosName DocTimeStamp = new ControlProvider("/DocTimeStamp");
        public static PdfCosName DigestMethod = new ControlProvider("/DigestMethod");
        /// <summary>
        /// The single-letter and two-letter fields below each hold the name of the same text, e.g.
        /// G holds "/G".
        /// </summary>
        public static PdfCosName G = new ControlProvider("/G");
        public static PdfCosName CMapName = new ControlProvider("/CMapName");
        public static PdfCosName OneByteIdentityH = new ControlProvider("/OneByteIdentityH");
        public static PdfCosName VerticesPerRow = new ControlProvider("/VerticesPerRow");
        public static PdfCosName BitsPerFlag = new ControlProvider("/BitsPerFlag");
        public static PdfCosName RO = new ControlProvider("/RO");
        public static PdfCosName OverlayText = new ControlProvider("/OverlayText");
        public static PdfCosName Redact = new ControlProvider("/Redact");
        public static PdfCosName VP = new ControlProvider("/VP");
        public static PdfCosName Cloud = new ControlProvider("/Cloud");
        public static PdfCosName LAT = new ControlProvider("/LAT");
        public static PdfCosName LON = new ControlProvider("/LON");
        public static PdfCosName ALT = new ControlProvider("/ALT");
        public static PdfCosName XPTS = new ControlProvider("/XPTS");
        public static PdfCosName GPTS = new ControlProvider("/GPTS");
        public static PdfCosName LPTS = new ControlProvider("/LPTS");
        public static PdfCosName KM = new ControlProvider("/KM");
        public static PdfCosName USFT = new ControlProvider("/USFT");
        public static PdfCosName MI = new ControlProvider("/MI");
        public static PdfCosName SQM = new ControlProvider("/SQM");
        public static PdfCosName HA = new ControlProvider("/HA");
        public static PdfCosName SQKM = new ControlProvider("/SQKM");
        public static PdfCosName SQFT = new ControlProvider("/SQFT");
        public static PdfCosName SQMI = new ControlProvider("/SQMI");
        public static PdfCosName DEG = new ControlProvider("/DEG");
        public static PdfCosName GRD = new ControlProvider("/GRD");
        public static PdfCosName GCS = new ControlProvider("/GCS");
        public static PdfCosName DCS = new ControlProvider("/DCS");
        public static PdfCosName PDU = new ControlProvider("/PDU");
        public static PdfCosName GEOGCS = new ControlProvider("/GEOGCS");
        public static PdfCosName PROJCS = new ControlProvider("/PROJCS");
        public static PdfCosName EPSG = new ControlProvider("/EPSG");
        public static PdfCosName WKT = new ControlProvider("/WKT");
        public static PdfCosName CXY = new ControlProvider("/CXY");
        public static PdfCosName Y = new ControlProvider("/Y");
        public static PdfCosName SS = new ControlProvider("/SS");
        public static PdfCosName RD = new ControlProvider("/RD");
        public static PdfCosName FD = new ControlProvider("/FD");
        public static PdfCosName NumberFormat = new ControlProvider("/NumberFormat");
        public static PdfCosName RL = new ControlProvider("/RL");
        public static PdfCosName GEO = new ControlProvider("/GEO");
        public static PdfCosName PtData = new ControlProvider("/PtData");
        public static PdfCosName Measure = new ControlProvider("/Measure");
        public static PdfCosName Viewport = new ControlProvider("/Viewport");
        public static PdfCosName Matte = new ControlProvider("/Matte");
        public static PdfCosName OPI = new ControlProvider("/OPI");
        public static PdfCosName Subtype2 = new ControlProvider("/Subtype2");
        public static PdfCosName Ref = new ControlProvider("/Ref");
        public static PdfCosName Pagination = new ControlProvider("/Pagination");
        public static PdfCosName BatesN = new ControlProvider("/BatesN");
        public static PdfCosName PieceInfo = new ControlProvider("/PieceInfo");
        public static PdfCosName PickTrayByPDFSize = new ControlProvider("/PickTrayByPDFSize");
        public static PdfCosName DefaultForPrinting = new ControlProvider("/DefaultForPrinting");
        public static PdfCosName GoTo3DView = new ControlProvider("/GoTo3DView");
        public static PdfCosName OB = new ControlProvider("/OB");
        public static PdfCosName OS = new ControlProvider("/OS");
        public static PdfCosName DIS = new ControlProvider("/DIS");
        public static PdfCosName TB = new ControlProvider("/TB");
        public static PdfCosName NP = new ControlProvider("/NP");
        public static PdfCosName NR = new ControlProvider("/NR");
        public static PdfCosName CV = new ControlProvider("/CV");
        public static PdfCosName IV = new ControlProvider("/IV");

        public static PdfCosName SigFieldLock = new ControlProvider("/SigFieldLock");
        public static PdfCosName Yes = new ControlProvider("/Yes");
        public static PdfCosName Child = new ControlProvider("/Child");
        public static PdfCosName Folder = new ControlProvider("/Folder");
        public static PdfCosName Folders = new ControlProvider("/Folders");
        public static PdfCosName OnInstantiate = new ControlProvider("/OnInstantiate");
        public static PdfCosName DeviceN = new ControlProvider("/DeviceN");

        /// <summary>
        /// C# identifiers cannot start with a digit, so the names beginning with "3" take a leading
        /// underscore. The text keeps no underscore: _3D is "/3D".
        /// </summary>
        public static PdfCosName _3D = new ControlProvider("/3D");
        public static PdfCosName _3DA = new ControlProvider("/3DA");
        public static PdfCosName _3DAnimationStyle = new ControlProvider("/3DAnimationStyle");
        public static PdfCosName _3DBG = new ControlProvider("/3DBG");
        public static PdfCosName _3DD = new ControlProvider("/3DD");
        public static PdfCosName _3DRenderMode = new ControlProvider("/3DRenderMode");
        public static PdfCosName _3DView = new ControlProvider("/3DView");
        public static PdfCosName A = new ControlProvider("/A");
        public static PdfCosName AA = new ControlProvider("/AA");
        public static PdfCosName AbsoluteColorimetric = new ControlProvider("/AbsoluteColorimetric");
        public static PdfCosName AC = new ControlProvider("/AC");
        public static PdfCosName AcroForm = new ControlProvider("/AcroForm");
        public static PdfCosName Action = new ControlProvider("/Action");
        public static PdfCosName Activation = new ControlProvider("/Activation");
        public static PdfCosName ADBE = new ControlProvider("/ADBE");
        public static PdfCosName ActualText = new ControlProvider("/ActualText");
        public static PdfCosName AESV2 = new ControlProvider("/AESV2");
        public static PdfCosName AESV3 = new ControlProvider("/AESV3");
        public static PdfCosName AIS = new ControlProvider("/AIS");
        public static PdfCosName All = new ControlProvider("/All");
        public static PdfCosName AllPages = new ControlProvider("/AllPages");
        public static PdfCosName Alt = new ControlProvider("/Alt");
        public static PdfCosName Alternate = new ControlProvider("/Alternate");
        public static PdfCosName Alternates = new ControlProvider("/Alternates");
        public static PdfCosName AN = new ControlProvider("/AN");
        public static PdfCosName Animation = new ControlProvider("/Animation");
        public static PdfCosName Annot = new ControlProvider("/Annot");
        public static PdfCosName Annots = new ControlProvider("/Annots");
        public static PdfCosName AntiAlias = new ControlProvider("/AntiAlias");
        public static PdfCosName AP = new ControlProvider("/AP");
        public static PdfCosName AppDefault = new ControlProvider("/AppDefault");
        public static PdfCosName Art = new ControlProvider("/Art");
        public static PdfCosName ArtBox = new ControlProvider("/ArtBox");
        public static PdfCosName Ascent = new ControlProvider("/Ascent");
        public static PdfCosName AS = new ControlProvider("/AS");
        public static PdfCosName ASCII85Decode = new ControlProvider("/ASCII85Decode");
        public static PdfCosName ASCIIHexDecode = new ControlProvider("/ASCIIHexDecode");
        public static PdfCosName Asset = new ControlProvider("/Asset");
        public static PdfCosName Assets = new ControlProvider("/Assets");
        public static PdfCosName AuthEvent = new ControlProvider("/AuthEvent");
        public static PdfCosName Author = new ControlProvider("/Author");
        public static PdfCosName AvgWidth = new ControlProvider("/AvgWidth");
        public static PdfCosName B = new ControlProvider("/B");
        public static PdfCosName Background = new ControlProvider("/Background");
        public static PdfCosName BaseEncoding = new ControlProvider("/BaseEncoding");
        public static PdfCosName BaseFont = new ControlProvider("/BaseFont");
        public static PdfCosName BaseVersion = new ControlProvider("/BaseVersion");
        public static PdfCosName BBox = new ControlProvider("/BBox");
        public static PdfCosName BC = new ControlProvider("/BC");
        public static PdfCosName BE = new ControlProvider("/BE");
        public static PdfCosName BG = new ControlProvider("/BG");
        public static PdfCosName BibEntry = new ControlProvider("/BibEntry");
        public static PdfCosName BigFive = new ControlProvider("/BigFive");
        public static PdfCosName Binding = new ControlProvider("/Binding");
        public static PdfCosName BindingMaterialName = new ControlProvider("/BindingMaterialName");
        public static PdfCosName BitsPerComponent = new ControlProvider("/BitsPerComponent");
        public static PdfCosName BitsPerCoordinate = new ControlProvider("/BitsPerCoordinate");
        public static PdfCosName BitsPerSample = new ControlProvider("/BitsPerSample");
        public static PdfCosName Bl = new ControlProvider("/Bl");
        public static PdfCosName BlackIs1 = new ControlProvider("/BlackIs1");
        public static PdfCosName BlackPoint = new ControlProvider("/BlackPoint");
        public static PdfCosName BlockQuote = new ControlProvider("/BlockQuote");
        public static PdfCosName BleedBox = new ControlProvider("/BleedBox");
        public static PdfCosName Blinds = new ControlProvider("/Blinds");
        public static PdfCosName BM = new ControlProvider("/BM");
        public static PdfCosName Border = new ControlProvider("/Border");
        public static PdfCosName Bounds = new ControlProvider("/Bounds");
        public static PdfCosName Box = new ControlProvider("/Box");
        public static PdfCosName BS = new ControlProvider("/BS");
        public static PdfCosName Btn = new ControlProvider("/Btn");
        public static PdfCosName ByteRange = new ControlProvider("/ByteRange");
        public static PdfCosName C = new ControlProvider("/C");
        public static PdfCosName C2W = new ControlProvider("/C2W");
        public static PdfCosName C0 = new ControlProvider("/C0");
        public static PdfCosName C1 = new ControlProvider("/C1");
        public static PdfCosName CA = new ControlProvider("/CA");
        /// <summary>
        /// ca and CA are separate names because PDF names are case-sensitive. Each one is
        /// registered under its own key.
        /// </summary>
        public static PdfCosName ca = new ControlProvider("/ca");
        public static PdfCosName CalGray = new ControlProvider("/CalGray");
        public static PdfCosName CalRGB = new ControlProvider("/CalRGB");
        public static PdfCosName CapHeight = new ControlProvider("/CapHeight");
        public static PdfCosName Caption = new ControlProvider("/Caption");
        public static PdfCosName Catalog = new ControlProvider("/Catalog");
        public static PdfCosName Category = new ControlProvider("/Category");
        public static PdfCosName CCITTFaxDecode = new ControlProvider("/CCITTFaxDecode");
        public static PdfCosName Center = new ControlProvider("/Center");
        public static PdfCosName CenterWindow = new ControlProvider("/CenterWindow");
        public static PdfCosName Cert = new ControlProvider("/Cert");
        public static PdfCosName CF = new ControlProvider("/CF");
        public static PdfCosName CFM = new ControlProvider("/CFM");
        public static PdfCosName Ch = new ControlProvider("/Ch");
        public static PdfCosName CharProcs = new ControlProvider("/CharProcs");
        public static PdfCosName CI = new ControlProvider("/CI");
        public static PdfCosName CIDFontType0 = new ControlProvider("/CIDFontType0");
        public static PdfCosName CIDFontType2 = new ControlProvider("/CIDFontType2");
        public static PdfCosName CIDSet = new ControlProvider("/CIDSet");
        public static PdfCosName CIDSystemInfo = new ControlProvider("/CIDSystemInfo");
        public static PdfCosName CIDToGIDMap = new ControlProvider("/CIDToGIDMap");
        public static PdfCosName Circle = new ControlProvider("/Circle");
        public static PdfCosName CMD = new ControlProvider("/CMD");
        public static PdfCosName CO = new ControlProvider("/CO");
        public static PdfCosName Code = new ControlProvider("/Code");
        public static PdfCosName Colors = new ControlProvider("/Colors");
        public static PdfCosName ColorSpace = new ControlProvider("/ColorSpace");
        public static PdfCosName Collection = new ControlProvider("/Collection");
        public static PdfCosName CollectionField = new ControlProvider("/CollectionField");
        public static PdfCosName CollectionItem = new ControlProvider("/CollectionItem");
        public static PdfCosName CollectionSchema = new ControlProvider("/CollectionSchema");
        public static PdfCosName CollectionSort = new ControlProvider("/CollectionSort");
        public static PdfCosName CollectionSubitem = new ControlProvider("/CollectionSubitem");
        public static PdfCosName Columns = new ControlProvider("/Columns");
        public static PdfCosName Condition = new ControlProvider("/Condition");
        public static PdfCosName Configuration = new ControlProvider("/Configuration");
        public static PdfCosName Configurations = new ControlProvider("/Configurations");
        public static PdfCosName ContactInfo = new ControlProvider("/ContactInfo");
        public static PdfCosName Content = new ControlProvider("/Content");
        public static PdfCosName Contents = new ControlProvider("/Contents");
        public static PdfCosName Coords = new ControlProvider("/Coords");
        public static PdfCosName Count = new ControlProvider("/Count");
        public static PdfCosName Courier = new ControlProvider("/Courier");
        /// <summary>
        /// The field drops the hyphen because it cannot appear in an identifier. The name text
        /// keeps it, so the lookup key is "/Courier-Bold".
        /// </summary>
        public static PdfCosName CourierBold = new ControlProvider("/Courier-Bold");
        public static PdfCosName CourierOblique = new ControlProvider("/Courier-Oblique");
        public static PdfCosName CourierBoldOblique = new ControlProvider("/Courier-BoldOblique");
        public static PdfCosName CreationDate = new ControlProvider("/CreationDate");
        public static PdfCosName Creator = new ControlProvider("/Creator");
        public static PdfCosName CreatorInfo = new ControlProvider("/CreatorInfo");
        public static PdfCosName CropBox = new ControlProvider("/CropBox");
        public static PdfCosName Crypt = new ControlProvider("/Crypt");
        public static PdfCosName CS = new ControlProvider("/CS");
        public static PdfCosName CT = new ControlProvider("/CT");
        public static PdfCosName CuePoint = new ControlProvider("/CuePoint");
        public static PdfCosName CuePoints = new ControlProvider("/CuePoints");
        public static PdfCosName D = new ControlProvider("/D");
        public static PdfCosName DA = new ControlProvider("/DA");
        public static PdfCosName Data = new ControlProvider("/Data");
        public static PdfCosName DC = new ControlProvider("/DC");
        public static PdfCosName DCTDecode = new ControlProvider("/DCTDecode");
        public static PdfCosName Deactivation = new ControlProvider("/Deactivation");
        public static PdfCosName Decode = new ControlProvider("/Decode");
        public static PdfCosName DecodeParms = new ControlProvider("/DecodeParms");
        public static PdfCosName Default = new ControlProvider("/Default");
        public static PdfCosName DefaultCryptFilter = new ControlProvider("/DefaultCryptFilter");
        public static PdfCosName DefaultCMYK = new ControlProvider("/DefaultCMYK");
        public static PdfCosName DefaultGray = new ControlProvider("/DefaultGray");
        public static PdfCosName DefaultRGB = new ControlProvider("/DefaultRGB");
        public static PdfCosName Desc = new ControlProvider("/Desc");
        public static PdfCosName DescendantFonts = new ControlProvider("/DescendantFonts");
        public static PdfCosName Descent = new ControlProvider("/Descent");
        public static PdfCosName Dest = new ControlProvider("/Dest");
        public static PdfCosName DestOutputProfile = new ControlProvider("/DestOutputProfile");
        public static PdfCosName Dests = new ControlProvider("/Dests");
        public static PdfCosName DeviceGray = new ControlProvider("/DeviceGray");
        public static PdfCosName DeviceRGB = new ControlProvider("/DeviceRGB");
        public static PdfCosName DeviceCMYK = new ControlProvider("/DeviceCMYK");
        public static PdfCosName Di = new ControlProvider("/Di");
        public static PdfCosName Differences = new ControlProvider("/Differences");
        public static PdfCosName Dissolve = new ControlProvider("/Dissolve");
        public static PdfCosName Direction = new ControlProvider("/Direction");
        public static PdfCosName DisplayDocTitle = new ControlProvider("/DisplayDocTitle");
        public static PdfCosName Div = new ControlProvider("/Div");
        public static PdfCosName DL = new ControlProvider("/DL");
        public static PdfCosName Dm = new ControlProvider("/Dm");
        public static PdfCosName DocMDP = new ControlProvider("/DocMDP");
        public static PdfCosName DocOpen = new ControlProvider("/DocOpen");
        public static PdfCosName Domain = new ControlProvider("/Domain");
        public static PdfCosName DP = new ControlProvider("/DP");
        public static PdfCosName Draft = new ControlProvider("/Draft");
        public static PdfCosName DR = new ControlProvider("/DR");
        public static PdfCosName DS = new ControlProvider("/DS");
        public static PdfCosName Dur = new ControlProvider("/Dur");
        public static PdfCosName Duplex = new ControlProvider("/Duplex");
        public static PdfCosName DuplexFlipShortEdge = new ControlProvider("/DuplexFlipShortEdge");
        public static PdfCosName DuplexFlipLongEdge = new ControlProvider("/DuplexFlipLongEdge");
        public static PdfCosName DV = new ControlProvider("/DV");
        public static PdfCosName DW = new ControlProvider("/DW");
        public static PdfCosName E = new ControlProvider("/E");
        public static PdfCosName EA = new ControlProvider("/EA");
        public static PdfCosName EarlyChange = new ControlProvider("/EarlyChange");
        public static PdfCosName EF = new ControlProvider("/EF");
        public static PdfCosName EFF = new ControlProvider("/EFF");
        public static PdfCosName EFOpen = new ControlProvider("/EFOpen");
        public static PdfCosName Embedded = new ControlProvider("/Embedded");
        public static PdfCosName EmbeddedFile = new ControlProvider("/EmbeddedFile");
        public static PdfCosName EmbeddedFiles = new ControlProvider("/EmbeddedFiles");
        public static PdfCosName Encode = new ControlProvider("/Encode");
        public static PdfCosName EncodedByteAlign = new ControlProvider("/EncodedByteAlign");
        public static PdfCosName Encoding = new ControlProvider("/Encoding");
        public static PdfCosName Encrypt = new ControlProvider("/Encrypt");
        public static PdfCosName EncryptMetadata = new ControlProvider("/EncryptMetadata");
        public static PdfCosName EndOfBlock = new ControlProvider("/EndOfBlock");
        public static PdfCosName EndOfLine = new ControlProvider("/EndOfLine");
        public static PdfCosName Extend = new ControlProvider("/Extend");
        public static PdfCosName Extensions = new ControlProvider("/Extensions");
        public static PdfCosName ExtensionLevel = new ControlProvider("/ExtensionLevel");
        public static PdfCosName ExtGState = new ControlProvider("/ExtGState");
        public static PdfCosName Export = new ControlProvider("/Export");
        public static PdfCosName ExportState = new ControlProvider("/ExportState");
        public static PdfCosName Event = new ControlProvider("/Event");
        public static PdfCosName F = new ControlProvider("/F");
        public static PdfCosName Far = new ControlProvider("/Far");
        public static PdfCosName FB = new ControlProvider("/FB");
        public static PdfCosName FC = new ControlProvider("/FC");
        public static PdfCosName FDecodeParms = new ControlProvider("/FDecodeParms");
        public static PdfCosName FDF = new ControlProvider("/FDF");
        public static PdfCosName Ff = new ControlProvider("/Ff");
        public static PdfCosName FFilter = new ControlProvider("/FFilter");
        public static PdfCosName Fields = new ControlProvider("/Fields");
        public static PdfCosName FileAttachment = new ControlProvider("/FileAttachment");
        public static PdfCosName Filespec = new ControlProvider("/Filespec");
        public static PdfCosName Filter = new ControlProvider("/Filter");
        public static PdfCosName First = new ControlProvider("/First");
        public static PdfCosName FirstChar = new ControlProvider("/FirstChar");
        public static PdfCosName FirstPage = new ControlProvider("/FirstPage");
        public static PdfCosName Fit = new ControlProvider("/Fit");
        public static PdfCosName FitH = new ControlProvider("/FitH");
        public static PdfCosName FitV = new ControlProvider("/FitV");
        public static PdfCosName FitR = new ControlProvider("/FitR");
        public static PdfCosName FitB = new ControlProvider("/FitB");
        public static PdfCosName FitBH = new ControlProvider("/FitBH");
        public static PdfCosName FitBV = new ControlProvider("/FitBV");
        public static PdfCosName FitWindow = new ControlProvider("/FitWindow");
        public static PdfCosName Flags = new ControlProvider("/Flags");
        public static PdfCosName Flash = new ControlProvider("/Flash");
        public static PdfCosName FlashVars = new ControlProvider("/FlashVars");
        public static PdfCosName FlateDecode = new ControlProvider("/FlateDecode");
        public static PdfCosName Fo = new ControlProvider("/Fo");
        public static PdfCosName Font = new ControlProvider("/Font");
        public static PdfCosName FontBBox = new ControlProvider("/FontBBox");
        public static PdfCosName FontDescriptor = new ControlProvider("/FontDescriptor");
        public static PdfCosName FontFile = new ControlProvider("/FontFile");
        public static PdfCosName FontFile2 = new ControlProvider("/FontFile2");
        public static PdfCosName FontFile3 = new ControlProvider("/FontFile3");
        public static PdfCosName FontMatrix = new ControlProvider("/FontMatrix");
        public static PdfCosName FontName = new ControlProvider("/FontName");
        public static PdfCosName Foreground = new ControlProvider("/Foreground");
        public static PdfCosName Form = new ControlProvider("/Form");
        public static PdfCosName FormType = new ControlProvider("/FormType");
        public static PdfCosName FOV = new ControlProvider("/FOV");
        public static PdfCosName FreeText = new ControlProvider("/FreeText");
        public static PdfCosName FRM = new ControlProvider("/FRM");
        public static PdfCosName FS = new ControlProvider("/FS");
        public static PdfCosName FT = new ControlProvider("/FT");
        public static PdfCosName FullScreen = new ControlProvider("/FullScreen");
        public static PdfCosName Function = new ControlProvider("/Function");
        public static PdfCosName Functions = new ControlProvider("/Functions");
        public static PdfCosName FunctionType = new ControlProvider("/FunctionType");
        public static PdfCosName Gamma = new ControlProvider("/Gamma");
        public static PdfCosName GBK = new ControlProvider("/GBK");
        public static PdfCosName Glitter = new ControlProvider("/Glitter");
        public static PdfCosName GoTo = new ControlProvider("/GoTo");
        public static PdfCosName GoToE = new ControlProvider("/GoToE");
        public static PdfCosName GoToR = new ControlProvider("/GoToR");
        public static PdfCosName Group = new ControlProvider("/Group");
        public static PdfCosName GTS_PDFA1 = new ControlProvider("/GTS_PDFA1");
        public static PdfCosName GTS_PDFX = new ControlProvider("/GTS_PDFX");
        public static PdfCosName GTS_PDFXVersion = new ControlProvider("/GTS_PDFXVersion");
        public static PdfCosName H = new ControlProvider("/H");
        public static PdfCosName H2 = new ControlProvider("/H2");
        public static PdfCosName H3 = new ControlProvider("/H3");
        public static PdfCosName H4 = new ControlProvider("/H4");
        public static PdfCosName H5 = new ControlProvider("/H5");
        public static PdfCosName H6 = new ControlProvider("/H6");
        public static PdfCosName HAlign = new ControlProvider("/HAlign");
        public static PdfCosName Height = new ControlProvider("/Height");
        public static PdfCosName Helv = new ControlProvider("/Helv");
        public static PdfCosName Helvetica = new ControlProvider("/Helvetica");
        /// <summary>
        /// As with the Courier variants, the hyphen is dropped only from the field name and kept in
        /// the text.
        /// </summary>
        public static PdfCosName HelveticaBold = new ControlProvider("/Helvetica-Bold");
        public static PdfCosName HelveticaOblique = new ControlProvider("/Helvetica-Oblique");
        public static PdfCosName HelveticaBoldOblique = new ControlProvider("/Helvetica-BoldOblique");
        public static PdfCosName Hid = new ControlProvider("/Hid");
        public static PdfCosName Hide = new ControlProvider("/Hide");
        public static PdfCosName HideMenubar = new ControlProvider("/HideMenubar");
        public static PdfCosName HideToolbar = new ControlProvider("/HideToolbar");
        public static PdfCosName HideWindowUI = new ControlProvider("/HideWindowUI");
        public static PdfCosName Highlight = new ControlProvider("/Highlight");
        public static PdfCosName HOffset = new ControlProvider("/HOffset");

        public static PdfCosName I = new ControlProvider("/I");
        public static PdfCosName IC = new ControlProvider("/IC");
        public static PdfCosName ICCBased = new ControlProvider("/ICCBased");
        public static PdfCosName ID = new ControlProvider("/ID");
        public static PdfCosName Identity = new ControlProvider("/Identity");
        /// <summary>
        /// The field name has no hyphen; the name text is "/Identity-H".
        /// </summary>
        public static PdfCosName IdentityH = new ControlProvider("/Identity-H");
        public static PdfCosName IdentityV = new ControlProvider("/Identity-V");
        public static PdfCosName IF = new ControlProvider("/IF");
        public static PdfCosName Image = new ControlProvider("/Image");
        public static PdfCosName ImageB = new ControlProvider("/ImageB");
        public static PdfCosName ImageC = new ControlProvider("/ImageC");
        public static PdfCosName ImageI = new ControlProvider("/ImageI");
        public static PdfCosName ImageMask = new ControlProvider("/ImageMask");
        public static PdfCosName IN = new ControlProvider("/IN");
        public static PdfCosName Index = new ControlProvider("/Index");
        public static PdfCosName Indexed = new ControlProvider("/Indexed");
        public static PdfCosName Info = new ControlProvider("/Info");
        public static PdfCosName Ink = new ControlProvider("/Ink");
        public static PdfCosName InkList = new ControlProvider("/InkList");
        public static PdfCosName Instances = new ControlProvider("/Instances");
        public static PdfCosName ImportData = new ControlProvider("/ImportData");
        public static PdfCosName Intent = new ControlProvider("/Intent");
        public static PdfCosName Interpolate = new ControlProvider("/Interpolate");
        public static PdfCosName IsMap = new ControlProvider("/IsMap");
        public static PdfCosName IRT = new ControlProvider("/IRT");
        public static PdfCosName ItalicAngle = new ControlProvider("/ItalicAngle");
        public static PdfCosName ITXT = new ControlProvider("/ITXT");
        public static PdfCosName IX = new ControlProvider("/IX");

        public static PdfCosName JavaScript = new ControlProvider("/JavaScript");
        public static PdfCosName JBIG2Decode = new ControlProvider("/JBIG2Decode");
        public static PdfCosName JBIG2Globals = new ControlProvider("/JBIG2Globals");
        public static PdfCosName JPXDecode = new ControlProvider("/JPXDecode");
        public static PdfCosName JS = new ControlProvider("/JS");

        public static PdfCosName K = new ControlProvider("/K");
        public static PdfCosName Keywords = new ControlProvider("/Keywords");
        public static PdfCosName Kids = new ControlProvider("/Kids");

        public static PdfCosName L = new ControlProvider("/L");
        public static PdfCosName L2R = new ControlProvider("/L2R");
        public static PdfCosName Lab = new ControlProvider("/Lab");
        public static PdfCosName Lang = new ControlProvider("/Lang");
        public static PdfCosName Language = new ControlProvider("/Language");
        public static PdfCosName Last = new ControlProvider("/Last");
        public static PdfCosName LastChar = new ControlProvider("/LastChar");
        public static PdfCosName LastPage = new ControlProvider("/LastPage");
        public static PdfCosName Launch = new ControlProvider("/Launch");
        public static PdfCosName Lbl = new ControlProvider("/Lbl");
        public static PdfCosName LBody = new ControlProvider("/LBody");
        public static PdfCosName LE = new ControlProvider("/LE");
        public static PdfCosName Leading = new ControlProvider("/Leading");
        public static PdfCosName Length = new ControlProvider("/Length");
        public static PdfCosName Length1 = new ControlProvider("/Length1");
        public static PdfCosName Length2 = new ControlProvider("/Length2");
        public static PdfCosName Length3 = new ControlProvider("/Length3");
        public static PdfCosName LI = new ControlProvider("/LI");
        public static PdfCosName Limits = new ControlProvider("/Limits");
        public static PdfCosName Line = new ControlProvider("/Line");
        public static PdfCosName Linear = new ControlProvider("/Linear");
        public static PdfCosName Link = new ControlProvider("/Link");
        public static PdfCosName ListMode = new ControlProvider("/ListMode");
        public static PdfCosName Location = new ControlProvider("/Location");
        public static PdfCosName Lock = new ControlProvider("/Lock");
        public static PdfCosName Locked = new ControlProvider("/Locked");
        public static PdfCosName LS = new ControlProvider("/LS");
        public static PdfCosName LZWDecode = new ControlProvider("/LZWDecode");

        public static PdfCosName M = new ControlProvider("/M");
        public static PdfCosName Material = new ControlProvider("/Material");
        public static PdfCosName Matrix = new ControlProvider("/Matrix");
        public static PdfCosName MacExpertEncoding = new ControlProvider("/MacExpertEncoding");
        public static PdfCosName MacRomanEncoding = new ControlProvider("/MacRomanEncoding");
        public static PdfCosName Marked = new ControlProvider("/Marked");
        public static PdfCosName MarkInfo = new ControlProvider("/MarkInfo");
        public static PdfCosName Mask = new ControlProvider("/Mask");
        /// <summary>
        /// max and Max differ only by case and stay two distinct objects with two distinct keys.
        /// The same holds for min/Min.
        /// </summary>
        public static PdfCosName max = new ControlProvider("/max");
        public static PdfCosName Max = new ControlProvider("/Max");
        public static PdfCosName MaxLen = new ControlProvider("/MaxLen");
        public static PdfCosName MaxWidth = new ControlProvider("/MaxWidth");
        public static PdfCosName MediaBox = new ControlProvider("/MediaBox");
        public static PdfCosName MCD = new ControlProvider("/MCD");
        public static PdfCosName MCID = new ControlProvider("/MCID");
        public static PdfCosName MCR = new ControlProvider("/MCR");
        public static PdfCosName Metadata = new ControlProvider("/Metadata");
        /// <summary>
        /// Lowercase twin of Min below. It is a separate key under the ordinal, case-sensitive
        /// comparer.
        /// </summary>
        public static PdfCosName min = new ControlProvider("/min");
        public static PdfCosName Min = new ControlProvider("/Min");
        public static PdfCosName MissingWidth = new ControlProvider("/MissingWidth");
        public static PdfCosName MK = new ControlProvider("/MK");
        public static PdfCosName MMType1 = new ControlProvider("/MMType1");
        public static PdfCosName ModDate = new ControlProvider("/ModDate");
        public static PdfCosName MR = new ControlProvider("/MR");
        public static PdfCosName MS = new ControlProvider("/MS");
        public static PdfCosName Multiply = new ControlProvider("/Multiply");

        public static PdfCosName N = new ControlProvider("/N");
        /// <summary>
        /// The lowercase n0 to n4 fields hold "/n0" to "/n4". Uppercase "/N" is a different name.
        /// </summary>
        public static PdfCosName n0 = new ControlProvider("/n0");
        public static PdfCosName n1 = new ControlProvider("/n1");
        public static PdfCosName n2 = new ControlProvider("/n2");
        public static PdfCosName n3 = new ControlProvider("/n3");
        public static PdfCosName n4 = new ControlProvider("/n4");
        public static PdfCosName NA = new ControlProvider("/NA");
        public static PdfCosName Name = new ControlProvider("/Name");
        public static PdfCosName Named = new ControlProvider("/Named");
        public static PdfCosName Names = new ControlProvider("/Names");
        public static PdfCosName Navigation = new ControlProvider("/Navigation");
        public static PdfCosName NavigationPane = new ControlProvider("/NavigationPane");
        public static PdfCosName Near = new ControlProvider("/Near");
        public static PdfCosName NeedAppearances = new ControlProvider("/NeedAppearances");
        public static PdfCosName NewWindow = new ControlProvider("/NewWindow");
        public static PdfCosName Next = new ControlProvider("/Next");
        public static PdfCosName NextPage = new ControlProvider("/NextPage");
        public static PdfCosName NM = new ControlProvider("/NM");
        public static PdfCosName None = new ControlProvider("/None");
        public static PdfCosName NonFullScreenPageMode = new ControlProvider("/NonFullScreenPageMode");
        public static PdfCosName NonStruct = new ControlProvider("/NonStruct");
        public static PdfCosName Note = new ControlProvider("/Note");
        public static PdfCosName NumCopies = new ControlProvider("/NumCopies");
        public static PdfCosName Nums = new ControlProvider("/Nums");

        public static PdfCosName O = new ControlProvider("/O");
        public static PdfCosName Obj = new ControlProvider("/Obj");
        public static PdfCosName OBJR = new ControlProvider("/OBJR");
        public static PdfCosName ObjStm = new ControlProvider("/ObjStm");
        public static PdfCosName OC = new ControlProvider("/OC");
        public static PdfCosName OCG = new ControlProvider("/OCG");
        public static PdfCosName OCGs = new ControlProvider("/OCGs");
        public static PdfCosName OCMD = new ControlProvider("/OCMD");
        public static PdfCosName OCProperties = new ControlProvider("/OCProperties");
        /// <summary>
        /// Off and OFF are distinct names and distinct table keys because the comparer does not
        /// fold case.
        /// </summary>
        public static PdfCosName Off = new ControlProvider("/Off");
        public static PdfCosName OFF = new ControlProvider("/OFF");
        public static PdfCosName ON = new ControlProvider("/ON");
        public static PdfCosName OneColumn = new ControlProvider("/OneColumn");
        public static PdfCosName Open = new ControlProvider("/Open");
        public static PdfCosName OpenAction = new ControlProvider("/OpenAction");
        public static PdfCosName OP = new ControlProvider("/OP");
        /// <summary>
        /// op and OP are distinct names, like ca and CA.
        /// </summary>
        public static PdfCosName op = new ControlProvider("/op");
        public static PdfCosName OPM = new ControlProvider("/OPM");
        public static PdfCosName Opt = new ControlProvider("/Opt");
        public static PdfCosName Order = new ControlProvider("/Order");
        public static PdfCosName Ordering = new ControlProvider("/Ordering");
        public static PdfCosName Oscillating = new ControlProvider("/Oscillating");
        public static PdfCosName Outlines = new ControlProvider("/Outlines");
        public static PdfCosName OutputCondition = new ControlProvider("/OutputCondition");
        public static PdfCosName OutputConditionIdentifier = new ControlProvider("/OutputConditionIdentifier");
        public static PdfCosName OutputIntent = new ControlProvider("/OutputIntent");
        public static PdfCosName OutputIntents = new ControlProvider("/OutputIntents");

        public static PdfCosName P = new ControlProvider("/P");
        public static PdfCosName Page = new ControlProvider("/Page");
        public static PdfCosName PageLabels = new ControlProvider("/PageLabels");
        public static PdfCosName PageLayout = new ControlProvider("/PageLayout");
        public static PdfCosName PageMode = new ControlProvider("/PageMode");
        public static PdfCosName Pages = new ControlProvider("/Pages");
        public static PdfCosName PaintType = new ControlProvider("/PaintType");
        public static PdfCosName Panose = new ControlProvider("/Panose");
        public static PdfCosName Params = new ControlProvider("/Params");
        public static PdfCosName Parent = new ControlProvider("/Parent");
        public static PdfCosName ParentTree = new ControlProvider("/ParentTree");
        public static PdfCosName PassContextClick = new ControlProvider("/PassContextClick");
        public static PdfCosName Pattern = new ControlProvider("/Pattern");
        public static PdfCosName PatternType = new ControlProvider("/PatternType");
        public static PdfCosName PC = new ControlProvider("/PC");
        public static PdfCosName PDF = new ControlProvider("/PDF");
        public static PdfCosName PdfDocEncoding = new ControlProvider("/PDFDocEncoding");
        public static PdfCosName Perceptual = new ControlProvider("/Perceptual");
        public static PdfCosName Perms = new ControlProvider("/Perms");
        public static PdfCosName Pg = new ControlProvider("/Pg");
        public static PdfCosName PI = new ControlProvider("/PI");
        public static PdfCosName PlayCount = new ControlProvider("/PlayCount");
        public static PdfCosName PO = new ControlProvider("/PO");
        public static PdfCosName Polygon = new ControlProvider("/Polygon");
        public static PdfCosName PolyLine = new ControlProvider("/PolyLine");
        public static PdfCosName Popup = new ControlProvider("/Popup");
        public static PdfCosName Position = new ControlProvider("/Position");
        public static PdfCosName Predictor = new ControlProvider("/Predictor");
        public static PdfCosName Preferred = new ControlProvider("/Preferred");
        public static PdfCosName Presentation = new ControlProvider("/Presentation");
        public static PdfCosName PreserveRB = new ControlProvider("/PreserveRB");
        public static PdfCosName Prev = new ControlProvider("/Prev");
        public static PdfCosName PrevPage = new ControlProvider("/PrevPage");
        public static PdfCosName Print = new ControlProvider("/Print");
        public static PdfCosName PrintArea = new ControlProvider("/PrintArea");
        public static PdfCosName PrintClip = new ControlProvider("/PrintClip");
        public static PdfCosName PrintPageRange = new ControlProvider("/PrintPageRange");
        public static PdfCosName PrintScaling = new ControlProvider("/PrintScaling");
        public static PdfCosName PrintState = new ControlProvider("/PrintState");
        public static PdfCosName Private = new ControlProvider("/Private");
        public static PdfCosName ProcSet = new ControlProvider("/ProcSet");
        public static PdfCosName Producer = new ControlProvider("/Producer");
        public static PdfCosName Properties = new ControlProvider("/Properties");
        public static PdfCosName PS = new ControlProvider("/PS");
        public static PdfCosName PushPin = new ControlProvider("/PushPin");
        public static PdfCosName PV = new ControlProvider("/PV");
        
        public static PdfCosName Q = new ControlProvider("/Q");
        public static PdfCosName QuadPoints = new ControlProvider("/QuadPoints");
        public static PdfCosName Quote = new ControlProvider("/Quote");

        public static PdfCosName R = new ControlProvider("/R");
        public static PdfCosName R2L = new ControlProvider("/R2L");
        public static PdfCosName Range = new ControlProvider("/Range");
        public static PdfCosName RC = new ControlProvider("/RC");
        public static PdfCosName RBGroups = new ControlProvider("/RBGroups");
        public static PdfCosName Reason = new ControlProvider("/Reason");
        public static PdfCosName Recipients = new ControlProvider("/Recipients");
        public static PdfCosName Rect = new ControlProvider("/Rect");
        public static PdfCosName Reference = new ControlProvider("/Reference");
        public static PdfCosName Registry = new ControlProvider("/Registry");
        public static PdfCosName RegistryName = new ControlProvider("/RegistryName");
        public static PdfCosName RelativeColorimetric = new ControlProvider("/RelativeColorimetric");
        public static PdfCosName Rendition = new ControlProvider("/Rendition");
        public static PdfCosName ResetForm = new ControlProvider("/ResetForm");
        public static PdfCosName Resources = new ControlProvider("/Resources");
        public static PdfCosName RI = new ControlProvider("/RI");
        public static PdfCosName RichMedia = new ControlProvider("/RichMedia");
        public static PdfCosName RichMediaActivation = new ControlProvider("/RichMediaActivation");
        public static PdfCosName RichMediaAnimation = new ControlProvider("/RichMediaAnimation");
        public static PdfCosName RichMediaCommand = new ControlProvider("/RichMediaCommand");
        public static PdfCosName RichMediaConfiguration = new ControlProvider("/RichMediaConfiguration");
        public static PdfCosName RichMediaContent = new ControlProvider("/RichMediaContent");
        public static PdfCosName RichMediaDeactivation = new ControlProvider("/RichMediaDeactivation");
        public static PdfCosName RichMediaExecute = new ControlProvider("/RichMediaExecute");
        public static PdfCosName RichMediaInstance = new ControlProvider("/RichMediaInstance");
        public static PdfCosName RichMediaParams = new ControlProvider("/RichMediaParams");
        public static PdfCosName RichMediaPosition = new ControlProvider("/RichMediaPosition");
        public static PdfCosName RichMediaPresentation = new ControlProvider("/RichMediaPresentation");
        public static PdfCosName RichMediaSettings = new ControlProvider("/RichMediaSettings");
        public static PdfCosName RichMediaWindow = new ControlProvider("/RichMediaWindow");
        public static PdfCosName RM = new ControlProvider("/RM");
        public static PdfCosName RoleMap = new ControlProvider("/RoleMap");
        public static PdfCosName Root = new ControlProvider("/Root");
        public static PdfCosName Rotate = new ControlProvider("/Rotate");
        public static PdfCosName Rows = new ControlProvider("/Rows");
        public static PdfCosName RT = new ControlProvider("/RT");
        public static PdfCosName RunLengthDecode = new ControlProvider("/RunLengthDecode");
        public static PdfCosName RV = new ControlProvider("/RV");

        public static PdfCosName S = new ControlProvider("/S");
        public static PdfCosName Saturation = new ControlProvider("/Saturation");
        public static PdfCosName SA = new ControlProvider("/SA");
        public static PdfCosName SC = new ControlProvider("/SC");
        public static PdfCosName Schema = new ControlProvider("/Schema");
        public static PdfCosName Screen = new ControlProvider("/Screen");
        public static PdfCosName Scripts = new ControlProvider("/Scripts");
        public static PdfCosName Sect = new ControlProvider("/Sect");
        public static PdfCosName Separation = new ControlProvider("/Separation");
        public static PdfCosName SetOCGState = new ControlProvider("/SetOCGState");
        public static PdfCosName Settings = new ControlProvider("/Settings");
        public static PdfCosName Shading = new ControlProvider("/Shading");
        public static PdfCosName ShadingType = new ControlProvider("/ShadingType");
        /// <summary>
        /// The field drops the hyphen; the name text and its key are "/Shift-JIS".
        /// </summary>
        public static PdfCosName ShiftJIS = new ControlProvider("/Shift-JIS");
        public static PdfCosName Sig = new ControlProvider("/Sig");
        public static PdfCosName SigFlags = new ControlProvider("/SigFlags");
        public static PdfCosName SigRef = new ControlProvider("/SigRef");
        public static PdfCosName Simplex = new ControlProvider("/Simplex");
        public static PdfCosName SinglePage = new ControlProvider("/SinglePage");
        public static PdfCosName Size = new ControlProvider("/Size");
        public static PdfCosName SMask = new ControlProvider("/SMask");
        public static PdfCosName Sort = new ControlProvider("/Sort");
        public static PdfCosName Sound = new ControlProvider("/Sound");
        public static PdfCosName Span = new ControlProvider("/Span");
        public static PdfCosName Speed = new ControlProvider("/Speed");
        public static PdfCosName Split = new ControlProvider("/Split");
        public static PdfCosName Square = new ControlProvider("/Square");
        public static PdfCosName Squiggly = new ControlProvider("/Squiggly");
        public static PdfCosName St = new ControlProvider("/St");
        public static PdfCosName Stamp = new ControlProvider("/Stamp");
        public static PdfCosName Standard = new ControlProvider("/Standard");
        public static PdfCosName State = new ControlProvider("/State");
        public static PdfCosName StateModel = new ControlProvider("/StateModel");
        public static PdfCosName StdCF = new ControlProvider("/StdCF");
        public static PdfCosName StemH = new ControlProvider("/StemH");
        public static PdfCosName StemV = new ControlProvider("/StemV");
        public static PdfCosName StmF = new ControlProvider("/StmF");
        public static PdfCosName StrF = new ControlProvider("/StrF");
        public static PdfCosName StrikeOut = new ControlProvider("/StrikeOut");
        public static PdfCosName StructElem = new ControlProvider("/StructElem");
        public static PdfCosName StructParent = new ControlProvider("/StructParent");
        public static PdfCosName StructParents = new ControlProvider("/StructParents");
        public static PdfCosName StructTreeRoot = new ControlProvider("/StructTreeRoot");
        public static PdfCosName Style = new ControlProvider("/Style");
        public static PdfCosName SubFilter = new ControlProvider("/SubFilter");
        public static PdfCosName Subj = new ControlProvider("/Subj");
        public static PdfCosName Subject = new ControlProvider("/Subject");
        public static PdfCosName SubmitForm = new ControlProvider("/SubmitForm");
        public static PdfCosName Subtype = new ControlProvider("/Subtype");
        public static PdfCosName Supplement = new ControlProvider("/Supplement");
        public static PdfCosName SV = new ControlProvider("/SV");
        public static PdfCosName SW = new ControlProvider("/SW");
        public static PdfCosName Symbol = new ControlProvider("/Symbol");

        public static PdfCosName T = new ControlProvider("/T");
        public static PdfCosName TA = new ControlProvider("/TA");
        public static PdfCosName Table = new ControlProvider("/Table");
        public static PdfCosName Tabs = new ControlProvider("/Tabs");
        public static PdfCosName TBody = new ControlProvider("/TBody");
        public static PdfCosName TD = new ControlProvider("/TD");
        public static PdfCosName Text = new ControlProvider("/Text");
        public static PdfCosName TF = new ControlProvider("/TF");
        public static PdfCosName TFoot = new ControlProvider("/TFoot");
        public static PdfCosName TH = new ControlProvider("/TH");
        public static PdfCosName THead = new ControlProvider("/THead");
        public static PdfCosName Thumb = new ControlProvider("/Thumb");
        public static PdfCosName Threads = new ControlProvider("/Threads");
        public static PdfCosName TI = new ControlProvider("/TI");
        public static PdfCosName Time = new ControlProvider("/Time");
        public static PdfCosName TilingType = new ControlProvider("/TilingType");
        /// <summary>
        /// The Times fields drop the hyphen; the text keeps it, e.g. "/Times-Roman".
        /// </summary>
        public static PdfCosName TimesRoman = new ControlProvider("/Times-Roman");
        public static PdfCosName TimesBold = new ControlProvider("/Times-Bold");
        public static PdfCosName TimesItalic = new ControlProvider("/Times-Italic");
        public static PdfCosName TimesBoldItalic = new ControlProvider("/Times-BoldItalic");
        public static PdfCosName Title = new ControlProvider("/Title");
        public static PdfCosName TK = new ControlProvider("/TK");
        public static PdfCosName TM = new ControlProvider("/TM");
        public static PdfCosName TOC = new ControlProvider("/TOC");
        public static PdfCosName TOCI = new ControlProvider("/TOCI");
        public static PdfCosName Toggle = new ControlProvider("/Toggle");
        public static PdfCosName Toolbar = new ControlProvider("/Toolbar");
        public static PdfCosName ToUnicode = new ControlProvider("/ToUnicode");
        public static PdfCosName TP = new ControlProvider("/TP");
        public static PdfCosName TR = new ControlProvider("/TR");
        public static PdfCosName TR2 = new ControlProvider("/TR2");
        public static PdfCosName Trans = new ControlProvider("/Trans");
        public static PdfCosName TransformParams = new ControlProvider("/TransformParams");
        public static PdfCosName TransformMethod = new ControlProvider("/TransformMethod");
        public static PdfCosName Transparency = new ControlProvider("/Transparency");
        public static PdfCosName Transparent = new ControlProvider("/Transparent");
        public static PdfCosName Trapped = new ControlProvider("/Trapped");
        public static PdfCosName TrimBox = new ControlProvider("/TrimBox");
        public static PdfCosName TrueType = new ControlProvider("/TrueType");
        public static PdfCosName TU = new ControlProvider("/TU");
        public static PdfCosName TwoColumnLeft = new ControlProvider("/TwoColumnLeft");
        public static PdfCosName TwoColumnRight = new ControlProvider("/TwoColumnRight");
        public static PdfCosName TwoPageLeft = new ControlProvider("/TwoPageLeft");
        public static PdfCosName TwoPageRight = new ControlProvider("/TwoPageRight");
        public static PdfCosName Tx = new ControlProvider("/Tx");
        public static PdfCosName Type = new ControlProvider("/Type");
        public static PdfCosName Type0 = new ControlProvider("/Type0");
        public static PdfCosName Type1 = new ControlProvider("/Type1");
        public static PdfCosName Type3 = new ControlProvider("/Type3");

        public static PdfCosName U = new ControlProvider("/U");
        public static PdfCosName U3D = new ControlProvider("/U3D");
        public static PdfCosName U3DPath = new ControlProvider("/U3DPath");
        public static PdfCosName UF = new ControlProvider("/UF");
        public static PdfCosName UHC = new ControlProvider("/UHC");
        public static PdfCosName Underline = new ControlProvider("/Underline");
        public static PdfCosName UR = new ControlProvider("/UR");
        public static PdfCosName UR3 = new ControlProvider("/UR3");
        public static PdfCosName URI = new ControlProvider("/URI");
        public static PdfCosName URL = new ControlProvider("/URL");
        public static PdfCosName Usage = new ControlProvider("/Usage");
        public static PdfCosName UseAttachments = new ControlProvider("/UseAttachments");
        public static PdfCosName UseNone = new ControlProvider("/UseNone");
        public static PdfCosName UseOC = new ControlProvider("/UseOC");
        public static PdfCosName UseOutlines = new ControlProvider("/UseOutlines");
        public static PdfCosName User = new ControlProvider("/User");
        public static PdfCosName UserProperties = new ControlProvider("/UserProperties");
        public static PdfCosName UserUnit = new ControlProvider("/UserUnit");
        public static PdfCosName UseThumbs = new ControlProvider("/UseThumbs");

        public static PdfCosName V = new ControlProvider("/V");
        public static PdfCosName V2 = new ControlProvider("/V2");
        public static PdfCosName VA = new ControlProvider("/VA");
        public static PdfCosName VAlign = new ControlProvider("/VAlign");
        public static PdfCosName Version = new ControlProvider("/Version");
        public static PdfCosName Vertices = new ControlProvider("/Vertices");
        public static PdfCosName Video = new ControlProvider("/Video");
        public static PdfCosName View = new ControlProvider("/View");
        public static PdfCosName Views = new ControlProvider("/Views");
        public static PdfCosName ViewArea = new ControlProvider("/ViewArea");
        public static PdfCosName ViewClip = new ControlProvider("/ViewClip");
        public static PdfCosName ViewerPreferences = new ControlProvider("/ViewerPreferences");
        public static PdfCosName ViewState = new ControlProvider("/ViewState");
        public static PdfCosName VisiblePages = new ControlProvider("/VisiblePages");
        public static PdfCosName VOffset = new ControlProvider("/VOffset");

        public static PdfCosName W = new ControlProvider("/W");
        public static PdfCosName W2 = new ControlProvider("/W2");
        public static PdfCosName Warichu = new ControlProvider("/Warichu");
        public static PdfCosName WC = new ControlProvider("/WC");
        public static PdfCosName Widget = new ControlProvider("/Widget");
        public static PdfCosName Width = new ControlProvider("/Width");
        public static PdfCosName Widths = new ControlProvider("/Widths");
        public static PdfCosName Win = new ControlProvider("/Win");
        public static PdfCosName WinAnsiEncoding = new ControlProvider("/WinAnsiEncoding");
        public static PdfCosName Window = new ControlProvider("/Window");
        public static PdfCosName Windowed = new ControlProvider("/Windowed");
        public static PdfCosName Wipe = new ControlProvider("/Wipe");
        public static PdfCosName WhitePoint = new ControlProvider("/WhitePoint");
        public static PdfCosName WP = new ControlProvider("/WP");
        public static PdfCosName WS = new ControlProvider("/WS");

        public static PdfCosName X = new ControlProvider("/X");
        public static PdfCosName XA = new ControlProvider("/XA");
        public static PdfCosName XD = new ControlProvider("/XD");
        public static PdfCosName XFA = new ControlProvider("/XFA");
        public static PdfCosName XHeight = new ControlProvider("/XHeight");
        public static PdfCosName XML = new ControlProvider("/XML");
        public static PdfCosName XN = new ControlProvider("/XN");
        public static PdfCosName XObject = new ControlProvider("/XObject");
        public static PdfCosName XStep = new ControlProvider("/XStep");
        public static PdfCosName XRef = new ControlProvider("/XRef");
        public static PdfCosName XRefStm = new ControlProvider("/XRefStm");
        public static PdfCosName XYZ = new ControlProvider("/XYZ");

        public static PdfCosName YStep = new ControlProvider("/YStep");

        public static PdfCosName ZaDb = new ControlProvider("/ZaDb");
        public static PdfCosName ZapfDingbats = new ControlProvider("/ZapfDingbats");
        public static PdfCosName Zoom = new ControlProvider("/Zoom");
        // Names the rendering libraries use: visibility policies, the ExtGState line keys and the
        // Normal blend mode.
        public static PdfCosName AllOff = new ControlProvider("/AllOff");
        public static PdfCosName AllOn = new ControlProvider("/AllOn");
        public static PdfCosName AnyOff = new ControlProvider("/AnyOff");
        public static PdfCosName AnyOn = new ControlProvider("/AnyOn");
        public static PdfCosName Compatible = new ControlProvider("/Compatible");
        public static PdfCosName LC = new ControlProvider("/LC");
        public static PdfCosName LJ = new ControlProvider("/LJ");
        public static PdfCosName LW = new ControlProvider("/LW");
        public static PdfCosName ML = new ControlProvider("/ML");
        public static PdfCosName Normal = new ControlProvider("/Normal");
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
            nameTable.Add("/GTS_PDFXVersion", GTS_PDFXVersion);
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
            nameTable.Add("/AllOff", AllOff);
            nameTable.Add("/AllOn", AllOn);
            nameTable.Add("/AnyOff", AnyOff);
            nameTable.Add("/AnyOn", AnyOn);
            nameTable.Add("/Compatible", Compatible);
            nameTable.Add("/LC", LC);
            nameTable.Add("/LJ", LJ);
            nameTable.Add("/LW", LW);
            nameTable.Add("/ML", ML);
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
