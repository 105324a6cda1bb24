/*
 * Declares a set of shared PdfCosName values, one per public static field, plus a private static
 * dictionary that maps strings to PdfCosName. None of the fields in this declaration has an
 * initializer, so each holds the default value of PdfCosName until some code assigns it; only the
 * dictionary is created when the type initializes. The fields are public, static and not readonly,
 * so there is a single copy that every reader sees, and any assignment replaces the value for all
 * of them. Code that reads a field gets whatever was last written, so a field must be assigned
 * before the value it holds is relied on.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Core
{
	public partial class PdfNames
	{
		/// <summary>
		/// Created once, when PdfNames is initialized, and shared by every thread because it is
		/// static. It is keyed by string with the default comparer, which is ordinal and
		/// case-sensitive, so "Off" and "OFF" would be separate entries. Add with a key already
		/// present throws ArgumentException, reading an absent key through the indexer throws
		/// KeyNotFoundException, and a null key throws ArgumentNullException. Dictionary does not
		/// guard against concurrent writes, so filling it from several threads at once needs
		/// outside locking.
		/// </summary>
		private static Dictionary<string, PdfCosName> nodeInitialized = new Dictionary<string, PdfCosName>();

		/// <summary>
		/// Each field below is its own static slot with no initializer, so each starts at
		/// default(PdfCosName). Static initializers run in textual order, and the dictionary above
		/// has the only one, so reordering these declarations changes nothing at runtime.
		/// </summary>
		public static PdfCosName Normal;

		public static PdfCosName ColorTransform;

		public static PdfCosName LW;

		public static PdfCosName LC;

		public static PdfCosName LJ;

		public static PdfCosName ML;

		/// <summary>
		/// AllOn, AnyOn, AllOff and AnyOff are four independent fields. Nothing in their
		/// declarations links them, so assigning one leaves the other three unchanged.
		/// </summary>
		public static PdfCosName AllOn;

		public static PdfCosName AnyOn;

		public static PdfCosName AllOff;

		public static PdfCosName AnyOff;

		public static PdfCosName Configs;

		public static PdfCosName BaseState;

		public static PdfCosName ClassMap;

		public static PdfCosName Scope;

		public static PdfCosName Headers;

		public static PdfCosName Short;

		public static PdfCosName RowSpan;

		public static PdfCosName ColSpan;

		public static PdfCosName Checked;

		public static PdfCosName Role;

		public static PdfCosName ContinuedFrom;

		public static PdfCosName ContinuedList;

		public static PdfCosName ListNumbering;

		public static PdfCosName Placement;

		public static PdfCosName TextPosition;

		public static PdfCosName WritingMode;

		public static PdfCosName BackgroundColor;

		public static PdfCosName BorderColor;

		public static PdfCosName BorderStyle;

		public static PdfCosName BorderThickness;

		public static PdfCosName Color;

		public static PdfCosName Padding;

		public static PdfCosName SpaceBefore;

		public static PdfCosName SpaceAfter;

		public static PdfCosName StartIndent;

		public static PdfCosName EndIndent;

		public static PdfCosName TextIndent;

		public static PdfCosName TextAlign;

		public static PdfCosName BlockAlign;

		public static PdfCosName InlineAlign;

		/// <summary>
		/// TBorderStyle and TPadding are separate from BorderStyle and Padding declared above.
		/// Writing to one of them has no effect on the other.
		/// </summary>
		public static PdfCosName TBorderStyle;

		public static PdfCosName TPadding;

		public static PdfCosName BaselineShift;

		public static PdfCosName LineHeight;

		public static PdfCosName TextDecorationType;

		public static PdfCosName TextDecorationColor;

		public static PdfCosName TextDecorationThickness;

		public static PdfCosName ColumnCount;

		public static PdfCosName ColumnWidths;

		public static PdfCosName ColumnGap;

		public static PdfCosName GlyphOrientationVertical;

		public static PdfCosName RubyAlign;

		public static PdfCosName RubyPosition;

		public static PdfCosName Layout;

		public static PdfCosName List;

		public static PdfCosName PrintField;

		public static PdfCosName Artifact;

		public static PdfCosName ParentTreeNextKey;

		public static PdfCosName IDTree;

		public static PdfCosName PhoneticAlphabet;

		public static PdfCosName Phoneme;

		public static PdfCosName Stm;

		public static PdfCosName StmOwn;

		public static PdfCosName Suspects;

		public static PdfCosName Header;

		public static PdfCosName Footer;

		public static PdfCosName AdbePkcs7S5;

		public static PdfCosName PubSec;

		public static PdfCosName Certs;

		public static PdfCosName OCSPs;

		public static PdfCosName CRLs;

		public static PdfCosName DSS;

		public static PdfCosName DocTimeStamp;

		public static PdfCosName DigestMethod;

		public static PdfCosName G;

		public static PdfCosName CMapName;

		public static PdfCosName OneByteIdentityH;

		public static PdfCosName VerticesPerRow;

		public static PdfCosName BitsPerFlag;

		public static PdfCosName RO;

		public static PdfCosName OverlayText;

		public static PdfCosName Redact;

		public static PdfCosName VP;

		public static PdfCosName Cloud;

		public static PdfCosName LAT;

		public static PdfCosName LON;

		public static PdfCosName ALT;

		public static PdfCosName XPTS;

		public static PdfCosName GPTS;

		public static PdfCosName LPTS;

		public static PdfCosName KM;

		public static PdfCosName USFT;

		public static PdfCosName MI;

		public static PdfCosName SQM;

		public static PdfCosName HA;

		public static PdfCosName SQKM;

		public static PdfCosName SQFT;

		public static PdfCosName SQMI;

		public static PdfCosName DEG;

		public static PdfCosName GRD;

		public static PdfCosName GCS;

		public static PdfCosName DCS;

		public static PdfCosName PDU;

		public static PdfCosName GEOGCS;

		public static PdfCosName PROJCS;

		public static PdfCosName EPSG;

		public static PdfCosName WKT;

		public static PdfCosName CXY;

		public static PdfCosName Y;

		public static PdfCosName SS;

		public static PdfCosName RD;

		public static PdfCosName FD;

		public static PdfCosName NumberFormat;

		public static PdfCosName RL;

		public static PdfCosName GEO;

		public static PdfCosName PtData;

		public static PdfCosName Measure;

		public static PdfCosName Viewport;

		public static PdfCosName Matte;

		public static PdfCosName OPI;

		/// <summary>
		/// Subtype2 is a separate field from Subtype, declared further down. The trailing digit is
		/// part of the identifier, so the two never share a value.
		/// </summary>
		public static PdfCosName Subtype2;

		public static PdfCosName Ref;

		public static PdfCosName Pagination;

		public static PdfCosName BatesN;

		public static PdfCosName PieceInfo;

		public static PdfCosName PickTrayByPDFSize;

		public static PdfCosName DefaultForPrinting;

		public static PdfCosName GoTo3DView;

		public static PdfCosName OB;

		public static PdfCosName OS;

		public static PdfCosName DIS;

		public static PdfCosName TB;

		public static PdfCosName NP;

		public static PdfCosName NR;

		public static PdfCosName CV;

		public static PdfCosName IV;

		public static PdfCosName SigFieldLock;

		public static PdfCosName Yes;

		public static PdfCosName Child;

		public static PdfCosName Folder;

		public static PdfCosName Folders;

		public static PdfCosName OnInstantiate;

		public static PdfCosName DeviceN;

		/// <summary>
		/// A C# identifier cannot begin with a digit, so every name in this run starts with an
		/// underscore. Code that refers to these fields must include the underscore.
		/// </summary>
		public static PdfCosName _3D;

		public static PdfCosName _3DA;

		public static PdfCosName _3DAnimationStyle;

		public static PdfCosName _3DBG;

		public static PdfCosName _3DD;

		public static PdfCosName _3DRenderMode;

		public static PdfCosName _3DView;

		public static PdfCosName A;

		/// <summary>
		/// This field is distinct from A just above because C# identifiers are case-sensitive. The
		/// same holds for CA and ca, OP and op, R and r, Max and max, Min and min, Off and OFF, and
		/// Alt and ALT in this class. Public members that differ only in case are not
		/// CLS-compliant, so a caller written in a case-insensitive .NET language may be unable to
		/// tell these pairs apart.
		/// </summary>
		public static PdfCosName a;

		public static PdfCosName AA;

		public static PdfCosName AbsoluteColorimetric;

		public static PdfCosName AC;

		public static PdfCosName AcroForm;

		public static PdfCosName Action;

		public static PdfCosName Activation;

		public static PdfCosName ADBE;

		public static PdfCosName ActualText;

		public static PdfCosName AESV2;

		public static PdfCosName AESV3;

		public static PdfCosName AF;

		public static PdfCosName AIS;

		public static PdfCosName All;

		public static PdfCosName AllPages;

		/// <summary>
		/// Alt differs from ALT, declared earlier, only in letter case. The two are independent
		/// fields, and code must use the exact spelling of the one it means.
		/// </summary>
		public static PdfCosName Alt;

		public static PdfCosName Alternate;

		public static PdfCosName Alternates;

		public static PdfCosName AN;

		public static PdfCosName Animation;

		public static PdfCosName Annot;

		public static PdfCosName Annots;

		public static PdfCosName AntiAlias;

		public static PdfCosName AP;

		public static PdfCosName AppDefault;

		public static PdfCosName Art;

		public static PdfCosName ArtBox;

		public static PdfCosName Ascent;

		public static PdfCosName AS;

		public static PdfCosName ASCII85Decode;

		public static PdfCosName ASCIIHexDecode;

		public static PdfCosName Asset;

		public static PdfCosName Assets;

		public static PdfCosName AuthEvent;

		public static PdfCosName Author;

		public static PdfCosName AvgWidth;

		public static PdfCosName B;

		public static PdfCosName Background;

		public static PdfCosName BaseEncoding;

		public static PdfCosName BaseFont;

		public static PdfCosName BaseVersion;

		public static PdfCosName BBox;

		public static PdfCosName BC;

		public static PdfCosName BE;

		public static PdfCosName BG;

		public static PdfCosName BibEntry;

		public static PdfCosName BigFive;

		public static PdfCosName Binding;

		public static PdfCosName BindingMaterialName;

		public static PdfCosName BitsPerComponent;

		public static PdfCosName BitsPerCoordinate;

		public static PdfCosName BitsPerSample;

		public static PdfCosName Bl;

		public static PdfCosName BlackIs1;

		public static PdfCosName BlackPoint;

		public static PdfCosName BlockQuote;

		public static PdfCosName BleedBox;

		public static PdfCosName Blinds;

		public static PdfCosName BM;

		public static PdfCosName Border;

		public static PdfCosName Bounds;

		public static PdfCosName Box;

		public static PdfCosName BS;

		public static PdfCosName Btn;

		public static PdfCosName ByteRange;

		public static PdfCosName C;

		public static PdfCosName C2W;

		/// <summary>
		/// C0 and C1 are two separate fields next to C. They are not indexed, so code that picks
		/// one by number has to name it directly.
		/// </summary>
		public static PdfCosName C0;

		public static PdfCosName C1;

		public static PdfCosName CA;

		/// <summary>
		/// ca and CA are distinct fields that differ only in case. A typo in the case of either
		/// name compiles against the other without any warning.
		/// </summary>
		public static PdfCosName ca;

		public static PdfCosName CalGray;

		public static PdfCosName CalRGB;

		public static PdfCosName CapHeight;

		public static PdfCosName Caption;

		public static PdfCosName Catalog;

		public static PdfCosName Category;

		public static PdfCosName CCITTFaxDecode;

		public static PdfCosName Center;

		public static PdfCosName CenterWindow;

		public static PdfCosName Cert;

		public static PdfCosName CF;

		public static PdfCosName CFM;

		public static PdfCosName Ch;

		public static PdfCosName CharProcs;

		public static PdfCosName CI;

		public static PdfCosName CIDFontType0;

		public static PdfCosName CIDFontType2;

		public static PdfCosName CIDSet;

		public static PdfCosName CIDSystemInfo;

		public static PdfCosName CIDToGIDMap;

		public static PdfCosName Circle;

		public static PdfCosName CMD;

		public static PdfCosName CO;

		public static PdfCosName Code;

		public static PdfCosName Colors;

		public static PdfCosName ColorSpace;

		public static PdfCosName Collection;

		public static PdfCosName CollectionField;

		public static PdfCosName CollectionItem;

		public static PdfCosName CollectionSchema;

		public static PdfCosName CollectionSort;

		public static PdfCosName CollectionSubitem;

		public static PdfCosName Columns;

		public static PdfCosName Condition;

		public static PdfCosName Configuration;

		public static PdfCosName Configurations;

		public static PdfCosName ContactInfo;

		public static PdfCosName Content;

		public static PdfCosName Contents;

		public static PdfCosName Coords;

		public static PdfCosName Count;

		public static PdfCosName Courier;

		public static PdfCosName CourierBold;

		public static PdfCosName CourierOblique;

		public static PdfCosName CourierBoldOblique;

		public static PdfCosName CreationDate;

		public static PdfCosName Creator;

		public static PdfCosName CreatorInfo;

		public static PdfCosName CropBox;

		public static PdfCosName Crypt;

		public static PdfCosName CS;

		public static PdfCosName CT;

		public static PdfCosName CuePoint;

		public static PdfCosName CuePoints;

		public static PdfCosName D;

		public static PdfCosName DA;

		public static PdfCosName Data;

		public static PdfCosName DC;

		public static PdfCosName DCTDecode;

		public static PdfCosName Deactivation;

		public static PdfCosName Decode;

		public static PdfCosName DecodeParms;

		/// <summary>
		/// The capital D keeps this identifier apart from the C# keyword default, so it needs no @
		/// prefix.
		/// </summary>
		public static PdfCosName Default;

		public static PdfCosName DefaultCryptFilter;

		public static PdfCosName DefaultCMYK;

		public static PdfCosName DefaultGray;

		public static PdfCosName DefaultRGB;

		public static PdfCosName Desc;

		public static PdfCosName DescendantFonts;

		public static PdfCosName Descent;

		public static PdfCosName Dest;

		public static PdfCosName DestOutputProfile;

		public static PdfCosName Dests;

		public static PdfCosName DeviceGray;

		public static PdfCosName DeviceRGB;

		public static PdfCosName DeviceCMYK;

		public static PdfCosName Di;

		public static PdfCosName Differences;

		public static PdfCosName Dissolve;

		public static PdfCosName Direction;

		public static PdfCosName DisplayDocTitle;

		public static PdfCosName Div;

		public static PdfCosName DL;

		public static PdfCosName Dm;

		public static PdfCosName DocMDP;

		public static PdfCosName DocOpen;

		public static PdfCosName Domain;

		public static PdfCosName DP;

		public static PdfCosName Draft;

		public static PdfCosName DR;

		public static PdfCosName DS;

		public static PdfCosName Dur;

		public static PdfCosName Duplex;

		public static PdfCosName DuplexFlipShortEdge;

		public static PdfCosName DuplexFlipLongEdge;

		public static PdfCosName DV;

		public static PdfCosName DW;

		public static PdfCosName E;

		public static PdfCosName EA;

		public static PdfCosName EarlyChange;

		public static PdfCosName EF;

		public static PdfCosName EFF;

		public static PdfCosName EFOpen;

		public static PdfCosName Embedded;

		public static PdfCosName EmbeddedFile;

		public static PdfCosName EmbeddedFiles;

		public static PdfCosName Encode;

		public static PdfCosName EncodedByteAlign;

		public static PdfCosName Encoding;

		public static PdfCosName Encrypt;

		public static PdfCosName EncryptMetadata;

		public static PdfCosName EndOfBlock;

		public static PdfCosName EndOfLine;

		public static PdfCosName Extend;

		public static PdfCosName Extensions;

		public static PdfCosName ExtensionLevel;

		public static PdfCosName ExtGState;

		public static PdfCosName Export;

		public static PdfCosName ExportState;

		public static PdfCosName Event;

		public static PdfCosName F;

		/// <summary>
		/// SetF and ClrF sit beside F as three unrelated fields. Assigning F does not set them, and
		/// assigning them does not set F. The same applies to SetFf and ClrFf beside Ff.
		/// </summary>
		public static PdfCosName SetF;

		public static PdfCosName ClrF;

		public static PdfCosName Far;

		public static PdfCosName FB;

		public static PdfCosName FC;

		public static PdfCosName FDecodeParms;

		public static PdfCosName FDF;

		public static PdfCosName Ff;

		public static PdfCosName SetFf;

		public static PdfCosName ClrFf;

		public static PdfCosName FFilter;

		public static PdfCosName Fields;

		public static PdfCosName FileAttachment;

		public static PdfCosName Filespec;

		public static PdfCosName Filter;

		public static PdfCosName First;

		public static PdfCosName FirstChar;

		public static PdfCosName FirstPage;

		public static PdfCosName Fit;

		public static PdfCosName FitH;

		public static PdfCosName FitV;

		public static PdfCosName FitR;

		public static PdfCosName FitB;

		public static PdfCosName FitBH;

		public static PdfCosName FitBV;

		public static PdfCosName FitWindow;

		public static PdfCosName Flags;

		public static PdfCosName Flash;

		public static PdfCosName FlashVars;

		public static PdfCosName FlateDecode;

		public static PdfCosName Fo;

		public static PdfCosName Font;

		public static PdfCosName FontBBox;

		public static PdfCosName FontDescriptor;

		public static PdfCosName FontFile;

		/// <summary>
		/// FontFile, FontFile2 and FontFile3 are three separate fields. The digit is only part of
		/// each identifier and is not an index into any collection.
		/// </summary>
		public static PdfCosName FontFile2;

		public static PdfCosName FontFile3;

		public static PdfCosName FontMatrix;

		public static PdfCosName FontName;

		public static PdfCosName Foreground;

		public static PdfCosName Form;

		public static PdfCosName FormType;

		public static PdfCosName FOV;

		public static PdfCosName FreeText;

		public static PdfCosName FRM;

		public static PdfCosName FS;

		public static PdfCosName FT;

		public static PdfCosName FullScreen;

		public static PdfCosName Function;

		public static PdfCosName Functions;

		public static PdfCosName FunctionType;

		public static PdfCosName Gamma;

		public static PdfCosName GBK;

		public static PdfCosName Glitter;

		public static PdfCosName GoTo;

		public static PdfCosName GoToE;

		public static PdfCosName GoToR;

		public static PdfCosName Group;

		/// <summary>
		/// Underscores are valid identifier characters, so the names in this run keep them exactly
		/// as written. Removing one would refer to a different identifier.
		/// </summary>
		public static PdfCosName GTS_PDFA1;

		public static PdfCosName GTS_PDFX;

		public static PdfCosName GTS_PDFXVersion;

		public static PdfCosName H;

		/// <summary>
		/// H2 through H6 follow H as individual fields rather than an array. Code that picks one of
		/// them from a computed number has to map that number to a field itself.
		/// </summary>
		public static PdfCosName H2;

		public static PdfCosName H3;

		public static PdfCosName H4;

		public static PdfCosName H5;

		public static PdfCosName H6;

		public static PdfCosName HAlign;

		public static PdfCosName Height;

		public static PdfCosName Helv;

		public static PdfCosName Helvetica;

		public static PdfCosName HelveticaBold;

		public static PdfCosName HelveticaOblique;

		public static PdfCosName HelveticaBoldOblique;

		public static PdfCosName Hid;

		public static PdfCosName Hide;

		public static PdfCosName HideMenubar;

		public static PdfCosName HideToolbar;

		public static PdfCosName HideWindowUI;

		public static PdfCosName Highlight;

		public static PdfCosName HOffset;

		public static PdfCosName I;

		public static PdfCosName IC;

		public static PdfCosName ICCBased;

		public static PdfCosName ID;

		public static PdfCosName Identity;

		public static PdfCosName IdentityH;

		public static PdfCosName IdentityV;

		public static PdfCosName IF;

		public static PdfCosName Image;

		public static PdfCosName ImageB;

		public static PdfCosName ImageC;

		public static PdfCosName ImageI;

		public static PdfCosName ImageMask;

		public static PdfCosName IN;

		public static PdfCosName Index;

		public static PdfCosName Indexed;

		public static PdfCosName Info;

		public static PdfCosName Ink;

		public static PdfCosName InkList;

		public static PdfCosName Instances;

		public static PdfCosName ImportData;

		public static PdfCosName Intent;

		public static PdfCosName Interpolate;

		public static PdfCosName IsMap;

		public static PdfCosName IRT;

		public static PdfCosName ItalicAngle;

		public static PdfCosName IT;

		public static PdfCosName IX;

		public static PdfCosName JavaScript;

		public static PdfCosName JBIG2Decode;

		public static PdfCosName JBIG2Globals;

		public static PdfCosName JPXDecode;

		public static PdfCosName JS;

		public static PdfCosName K;

		public static PdfCosName Keywords;

		public static PdfCosName Kids;

		public static PdfCosName L;

		public static PdfCosName L2R;

		public static PdfCosName Lab;

		public static PdfCosName Lang;

		public static PdfCosName Language;

		public static PdfCosName Last;

		public static PdfCosName LastChar;

		public static PdfCosName LastPage;

		public static PdfCosName Launch;

		public static PdfCosName Lbl;

		public static PdfCosName LBody;

		public static PdfCosName LE;

		public static PdfCosName Leading;

		public static PdfCosName Length;

		/// <summary>
		/// Length, Length1, Length2 and Length3 are four independent fields. They share no storage,
		/// so setting one says nothing about the others.
		/// </summary>
		public static PdfCosName Length1;

		public static PdfCosName Length2;

		public static PdfCosName Length3;

		public static PdfCosName LI;

		public static PdfCosName Limits;

		public static PdfCosName Line;

		public static PdfCosName Linear;

		public static PdfCosName Link;

		public static PdfCosName ListMode;

		public static PdfCosName Location;

		public static PdfCosName Lock;

		public static PdfCosName Locked;

		public static PdfCosName LS;

		public static PdfCosName LZWDecode;

		public static PdfCosName M;

		public static PdfCosName Material;

		public static PdfCosName Matrix;

		public static PdfCosName MacExpertEncoding;

		public static PdfCosName MacRomanEncoding;

		public static PdfCosName Marked;

		public static PdfCosName MarkInfo;

		public static PdfCosName Mask;

		/// <summary>
		/// max and Max, declared just below, are different fields because identifiers are
		/// case-sensitive. The same applies to min and Min further on.
		/// </summary>
		public static PdfCosName max;

		public static PdfCosName Max;

		public static PdfCosName MaxLen;

		public static PdfCosName MaxWidth;

		public static PdfCosName MediaBox;

		public static PdfCosName MCD;

		public static PdfCosName MCID;

		public static PdfCosName MCR;

		public static PdfCosName Metadata;

		public static PdfCosName min;

		public static PdfCosName Min;

		public static PdfCosName MissingWidth;

		public static PdfCosName MK;

		public static PdfCosName MMType1;

		public static PdfCosName ModDate;

		public static PdfCosName MR;

		public static PdfCosName MS;

		public static PdfCosName Multiply;

		public static PdfCosName N;

		/// <summary>
		/// n0 through n4 are five separately declared fields. No array or loop ties them together,
		/// so code that selects one by number must name each field.
		/// </summary>
		public static PdfCosName n0;

		public static PdfCosName n1;

		public static PdfCosName n2;

		public static PdfCosName n3;

		public static PdfCosName n4;

		public static PdfCosName NA;

		public static PdfCosName Name;

		public static PdfCosName Named;

		public static PdfCosName Names;

		public static PdfCosName Navigation;

		public static PdfCosName NavigationPane;

		public static PdfCosName Near;

		public static PdfCosName NeedAppearances;

		public static PdfCosName NewWindow;

		public static PdfCosName Next;

		public static PdfCosName NextPage;

		public static PdfCosName NM;

		public static PdfCosName None;

		public static PdfCosName NonFullScreenPageMode;

		public static PdfCosName NonStruct;

		public static PdfCosName Note;

		public static PdfCosName NumCopies;

		public static PdfCosName Nums;

		public static PdfCosName O;

		public static PdfCosName Obj;

		public static PdfCosName OBJR;

		public static PdfCosName ObjStm;

		public static PdfCosName OC;

		public static PdfCosName OCG;

		public static PdfCosName OCGs;

		public static PdfCosName OCMD;

		public static PdfCosName OCProperties;

		public static PdfCosName Off;

		/// <summary>
		/// OFF and Off, just above, differ only in case and are separate fields. ON has no
		/// differently cased twin in this class.
		/// </summary>
		public static PdfCosName OFF;

		public static PdfCosName ON;

		public static PdfCosName OneColumn;

		public static PdfCosName Open;

		public static PdfCosName OpenAction;

		public static PdfCosName OP;

		/// <summary>
		/// op and OP, just above, differ only in case. They are two storage slots, and a write to
		/// one leaves the other unchanged.
		/// </summary>
		public static PdfCosName op;

		public static PdfCosName OPM;

		public static PdfCosName Opt;

		public static PdfCosName Order;

		public static PdfCosName Ordering;

		public static PdfCosName Oscillating;

		public static PdfCosName Outlines;

		public static PdfCosName OutputCondition;

		public static PdfCosName OutputConditionIdentifier;

		public static PdfCosName OutputIntent;

		public static PdfCosName OutputIntents;

		public static PdfCosName P;

		public static PdfCosName Page;

		public static PdfCosName PageLabels;

		public static PdfCosName PageLayout;

		public static PdfCosName PageMode;

		public static PdfCosName Pages;

		public static PdfCosName PaintType;

		public static PdfCosName Panose;

		public static PdfCosName Params;

		public static PdfCosName Parent;

		public static PdfCosName ParentTree;

		public static PdfCosName PassContextClick;

		public static PdfCosName Pattern;

		public static PdfCosName PatternType;

		public static PdfCosName PC;

		public static PdfCosName PDF;

		public static PdfCosName PdfDocEncoding;

		public static PdfCosName Perceptual;

		public static PdfCosName Perms;

		public static PdfCosName Pg;

		public static PdfCosName PI;

		public static PdfCosName PlayCount;

		public static PdfCosName PO;

		public static PdfCosName Polygon;

		public static PdfCosName PolyLine;

		public static PdfCosName Popup;

		public static PdfCosName Position;

		public static PdfCosName Predictor;

		public static PdfCosName Preferred;

		public static PdfCosName Presentation;

		public static PdfCosName PreserveRB;

		public static PdfCosName Prev;

		public static PdfCosName PrevPage;

		public static PdfCosName Print;

		public static PdfCosName PrintArea;

		public static PdfCosName PrintClip;

		public static PdfCosName PrintPageRange;

		public static PdfCosName PrintScaling;

		public static PdfCosName PrintState;

		public static PdfCosName Private;

		public static PdfCosName ProcSet;

		public static PdfCosName Producer;

		public static PdfCosName Properties;

		public static PdfCosName PS;

		public static PdfCosName PushPin;

		public static PdfCosName PV;

		public static PdfCosName Q;

		public static PdfCosName QuadPoints;

		public static PdfCosName Quote;

		public static PdfCosName R;

		/// <summary>
		/// r and R, just above, are distinct fields that differ only in case. Because these names
		/// are so short, a one-letter case slip selects the other field and still compiles.
		/// </summary>
		public static PdfCosName r;

		public static PdfCosName R2L;

		public static PdfCosName Range;

		public static PdfCosName RC;

		public static PdfCosName RBGroups;

		public static PdfCosName Reason;

		public static PdfCosName Recipients;

		public static PdfCosName Rect;

		public static PdfCosName Reference;

		public static PdfCosName Registry;

		public static PdfCosName RegistryName;

		public static PdfCosName RelativeColorimetric;

		public static PdfCosName Rendition;

		public static PdfCosName ResetForm;

		public static PdfCosName Resources;

		public static PdfCosName RI;

		public static PdfCosName RichMedia;

		public static PdfCosName RichMediaActivation;

		public static PdfCosName RichMediaAnimation;

		public static PdfCosName RichMediaCommand;

		public static PdfCosName RichMediaConfiguration;

		public static PdfCosName RichMediaContent;

		public static PdfCosName RichMediaDeactivation;

		public static PdfCosName RichMediaExecute;

		public static PdfCosName RichMediaInstance;

		public static PdfCosName RichMediaParams;

		public static PdfCosName RichMediaPosition;

		public static PdfCosName RichMediaPresentation;

		public static PdfCosName RichMediaSettings;

		public static PdfCosName RichMediaWindow;

		public static PdfCosName RM;

		public static PdfCosName RoleMap;

		public static PdfCosName Root;

		public static PdfCosName Rotate;

		public static PdfCosName Rows;

		public static PdfCosName RT;

		public static PdfCosName RunLengthDecode;

		public static PdfCosName RV;

		public static PdfCosName S;

		public static PdfCosName Saturation;

		public static PdfCosName SA;

		public static PdfCosName SC;

		public static PdfCosName Schema;

		public static PdfCosName Screen;

		public static PdfCosName Scripts;

		public static PdfCosName Sect;

		public static PdfCosName Separation;

		public static PdfCosName SetOCGState;

		public static PdfCosName Settings;

		public static PdfCosName Shading;

		public static PdfCosName ShadingType;

		public static PdfCosName ShiftJIS;

		public static PdfCosName Sig;

		public static PdfCosName SigFlags;

		public static PdfCosName SigRef;

		public static PdfCosName Simplex;

		public static PdfCosName SinglePage;

		public static PdfCosName Size;

		public static PdfCosName SMask;

		public static PdfCosName Sort;

		public static PdfCosName Sound;

		public static PdfCosName Span;

		public static PdfCosName Speed;

		public static PdfCosName Split;

		public static PdfCosName Square;

		public static PdfCosName Squiggly;

		public static PdfCosName St;

		public static PdfCosName Stamp;

		public static PdfCosName Standard;

		public static PdfCosName State;

		public static PdfCosName StateModel;

		public static PdfCosName StdCF;

		public static PdfCosName StemH;

		public static PdfCosName StemV;

		public static PdfCosName StmF;

		public static PdfCosName StrF;

		public static PdfCosName StrikeOut;

		public static PdfCosName StructElem;

		public static PdfCosName StructParent;

		public static PdfCosName StructParents;

		public static PdfCosName StructTreeRoot;

		public static PdfCosName Style;

		public static PdfCosName SubFilter;

		public static PdfCosName Subj;

		public static PdfCosName Subject;

		public static PdfCosName SubmitForm;

		public static PdfCosName Subtype;

		public static PdfCosName Supplement;

		public static PdfCosName SV;

		public static PdfCosName SW;

		public static PdfCosName Symbol;

		public static PdfCosName T;

		public static PdfCosName TA;

		public static PdfCosName Table;

		public static PdfCosName Tabs;

		public static PdfCosName TBody;

		public static PdfCosName TD;

		public static PdfCosName Text;

		public static PdfCosName TF;

		public static PdfCosName TFoot;

		public static PdfCosName TH;

		public static PdfCosName THead;

		public static PdfCosName Thumb;

		public static PdfCosName Threads;

		public static PdfCosName TI;

		public static PdfCosName Time;

		public static PdfCosName TilingType;

		public static PdfCosName TimesRoman;

		public static PdfCosName TimesBold;

		public static PdfCosName TimesItalic;

		public static PdfCosName TimesBoldItalic;

		public static PdfCosName Title;

		public static PdfCosName TK;

		public static PdfCosName TM;

		public static PdfCosName TOC;

		public static PdfCosName TOCI;

		public static PdfCosName Toggle;

		public static PdfCosName Toolbar;

		public static PdfCosName ToUnicode;

		public static PdfCosName TP;

		public static PdfCosName TR;

		public static PdfCosName TR2;

		public static PdfCosName Trans;

		public static PdfCosName TransformParams;

		public static PdfCosName TransformMethod;

		public static PdfCosName Transparency;

		public static PdfCosName Transparent;

		public static PdfCosName Trapped;

		public static PdfCosName TrimBox;

		public static PdfCosName TrueType;

		public static PdfCosName TU;

		public static PdfCosName TwoColumnLeft;

		public static PdfCosName TwoColumnRight;

		public static PdfCosName TwoPageLeft;

		public static PdfCosName TwoPageRight;

		public static PdfCosName Tx;

		public static PdfCosName Type;

		/// <summary>
		/// Type0, Type1 and Type3 are separate fields beside Type. They are not elements of a
		/// sequence, so their digits cannot be used to reach them through an index.
		/// </summary>
		public static PdfCosName Type0;

		public static PdfCosName Type1;

		public static PdfCosName Type3;

		public static PdfCosName U;

		public static PdfCosName U3D;

		public static PdfCosName U3DPath;

		public static PdfCosName UF;

		public static PdfCosName UHC;

		public static PdfCosName Underline;

		public static PdfCosName UR;

		public static PdfCosName UR3;

		public static PdfCosName URI;

		public static PdfCosName URL;

		public static PdfCosName Usage;

		public static PdfCosName UseAttachments;

		public static PdfCosName UseNone;

		public static PdfCosName UseOC;

		public static PdfCosName UseOutlines;

		public static PdfCosName User;

		public static PdfCosName UserProperties;

		public static PdfCosName UserUnit;

		public static PdfCosName UseThumbs;

		public static PdfCosName V;

		public static PdfCosName V2;

		public static PdfCosName VA;

		public static PdfCosName VAlign;

		public static PdfCosName Version;

		public static PdfCosName Vertices;

		public static PdfCosName Video;

		public static PdfCosName View;

		public static PdfCosName Views;

		public static PdfCosName ViewArea;

		public static PdfCosName ViewClip;

		public static PdfCosName ViewerPreferences;

		public static PdfCosName ViewState;

		public static PdfCosName VisiblePages;

		public static PdfCosName VOffset;

		public static PdfCosName W;

		public static PdfCosName W2;

		public static PdfCosName Warichu;

		public static PdfCosName WC;

		public static PdfCosName Widget;

		public static PdfCosName Width;

		public static PdfCosName Widths;

		public static PdfCosName Win;

		public static PdfCosName WinAnsiEncoding;

		public static PdfCosName Window;

		public static PdfCosName Windowed;

		public static PdfCosName Wipe;

		public static PdfCosName WhitePoint;

		public static PdfCosName WP;

		public static PdfCosName WS;

		public static PdfCosName X;

		public static PdfCosName XA;

		public static PdfCosName XD;

		public static PdfCosName XFA;

		public static PdfCosName XHeight;

		public static PdfCosName XML;

		public static PdfCosName XN;

		public static PdfCosName XObject;

		public static PdfCosName XStep;

		public static PdfCosName XRef;

		public static PdfCosName XRefStm;

		public static PdfCosName XYZ;

		public static PdfCosName YStep;

		public static PdfCosName ZaDb;

		public static PdfCosName ZapfDingbats;

		/// <summary>
		/// This is the last field in declaration order. Because none of the fields carries an
		/// initializer, adding a new one anywhere in the list has no effect on how the existing
		/// ones are initialized.
		/// </summary>
		public static PdfCosName Zoom;
	}
}
