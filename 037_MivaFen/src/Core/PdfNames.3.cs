/*
 * Fills the shared static handlerHeader table of PdfNames with entries whose keys come from
 * MemoryInfo.BatchBuildMethod applied to an integer argument, and whose values are the class's own
 * static name members, from Contents through MCR. The work is split between two private static
 * methods that do nothing but indexer assignments into that same table: AttachEmulator writes
 * Contents through Form and LoadDisk writes FormType through MCR. Both read the name members at
 * the moment they run, so those members need their values before either method is called. A lookup
 * in handlerHeader finds one of these entries only after the method that writes it has run.
 */
using MivaFen.Wpf;
namespace MivaFen.Core
{
	/// <summary>
	/// Represents the PDF dictionary key.
	/// </summary>
	public partial class PdfNames
	{
        /// <summary>
        /// Adds the first block of entries, Contents through Form, listed mostly in alphabetical
        /// order of the member names. It takes no arguments and returns nothing. Its only effect is
        /// on handlerHeader, which it shares with LoadDisk. Running it a second time calls
        /// BatchBuildMethod again for every line and assigns the same members again.
        /// </summary>
        private static void AttachEmulator()
        {
            // Every line follows one pattern. The integer is passed to
            // MemoryInfo.BatchBuildMethod, the result becomes the key, and the member on the right
            // becomes the value. Here the result for 450000 is mapped to Contents. To add a name,
            // add one such line with its own argument and member; the argument, not the member's
            // identifier, decides which key the entry is stored under.
            handlerHeader[MemoryInfo.BatchBuildMethod(450000)] = Contents;
            handlerHeader[MemoryInfo.BatchBuildMethod(453774)] = Coords;
            handlerHeader[MemoryInfo.BatchBuildMethod(634)] = Count;
            // The four Courier members cover the standard Courier font family in plain, bold,
            // oblique and bold-oblique form. Each is written under its own argument, so the entry
            // for one variant does not depend on the others.
            handlerHeader[MemoryInfo.BatchBuildMethod(23947)] = Courier;
            handlerHeader[MemoryInfo.BatchBuildMethod(73101)] = CourierBold;
            handlerHeader[MemoryInfo.BatchBuildMethod(73128)] = CourierOblique;
            handlerHeader[MemoryInfo.BatchBuildMethod(73161)] = CourierBoldOblique;
            handlerHeader[MemoryInfo.BatchBuildMethod(321)] = CreationDate;
            handlerHeader[MemoryInfo.BatchBuildMethod(285)] = Creator;
            handlerHeader[MemoryInfo.BatchBuildMethod(453789)] = CreatorInfo;
            handlerHeader[MemoryInfo.BatchBuildMethod(13556)] = CropBox;
            handlerHeader[MemoryInfo.BatchBuildMethod(453814)] = Crypt;
            // Short members such as CS and CT are stored in the same way as long ones. Nothing in
            // this method treats them differently, and the length of a name plays no part in how
            // its entry is built.
            handlerHeader[MemoryInfo.BatchBuildMethod(453827)] = CS;
            handlerHeader[MemoryInfo.BatchBuildMethod(26409)] = CT;
            handlerHeader[MemoryInfo.BatchBuildMethod(453834)] = CuePoint;
            handlerHeader[MemoryInfo.BatchBuildMethod(453853)] = CuePoints;
            handlerHeader[MemoryInfo.BatchBuildMethod(23570)] = D;
            handlerHeader[MemoryInfo.BatchBuildMethod(23867)] = DA;
            handlerHeader[MemoryInfo.BatchBuildMethod(143)] = Data;
            handlerHeader[MemoryInfo.BatchBuildMethod(453874)] = DC;
            // DCTDecode is a PDF stream filter name, as are FlateDecode, LZWDecode, JBIG2Decode
            // and JPXDecode further on. The filter names are spread across both methods by their
            // place in the alphabet rather than grouped together, so look for a filter under its
            // initial letter.
            handlerHeader[MemoryInfo.BatchBuildMethod(27280)] = DCTDecode;
            handlerHeader[MemoryInfo.BatchBuildMethod(453881)] = Deactivation;
            handlerHeader[MemoryInfo.BatchBuildMethod(453908)] = Decode;
            handlerHeader[MemoryInfo.BatchBuildMethod(453923)] = DecodeParms;
            handlerHeader[MemoryInfo.BatchBuildMethod(20711)] = Default;
            handlerHeader[MemoryInfo.BatchBuildMethod(453948)] = DefaultCryptFilter;
            // The Default colour space members are written as three separate entries. Each line
            // stands alone, so removing or reordering one leaves the others untouched.
            handlerHeader[MemoryInfo.BatchBuildMethod(453987)] = DefaultCMYK;
            handlerHeader[MemoryInfo.BatchBuildMethod(454012)] = DefaultGray;
            handlerHeader[MemoryInfo.BatchBuildMethod(454037)] = DefaultRGB;
            handlerHeader[MemoryInfo.BatchBuildMethod(556)] = Desc;
            handlerHeader[MemoryInfo.BatchBuildMethod(71785)] = DescendantFonts;
            handlerHeader[MemoryInfo.BatchBuildMethod(69257)] = Descent;
            handlerHeader[MemoryInfo.BatchBuildMethod(454060)] = Dest;
            handlerHeader[MemoryInfo.BatchBuildMethod(454071)] = DestOutputProfile;
            handlerHeader[MemoryInfo.BatchBuildMethod(450518)] = Dests;
            // DeviceGray, DeviceRGB and DeviceCMYK are PDF device colour space names. Among
            // themselves they are not in alphabetical order. That changes nothing in the finished
            // table as long as their keys differ, because each line writes only its own key.
            handlerHeader[MemoryInfo.BatchBuildMethod(14906)] = DeviceGray;
            handlerHeader[MemoryInfo.BatchBuildMethod(14929)] = DeviceRGB;
            handlerHeader[MemoryInfo.BatchBuildMethod(14950)] = DeviceCMYK;
            handlerHeader[MemoryInfo.BatchBuildMethod(454108)] = Di;
            handlerHeader[MemoryInfo.BatchBuildMethod(454115)] = Differences;
            handlerHeader[MemoryInfo.BatchBuildMethod(454140)] = Dissolve;
            handlerHeader[MemoryInfo.BatchBuildMethod(454159)] = Direction;
            handlerHeader[MemoryInfo.BatchBuildMethod(454180)] = DisplayDocTitle;
            handlerHeader[MemoryInfo.BatchBuildMethod(454213)] = Div;
            handlerHeader[MemoryInfo.BatchBuildMethod(454222)] = DL;
            handlerHeader[MemoryInfo.BatchBuildMethod(454229)] = Dm;
            handlerHeader[MemoryInfo.BatchBuildMethod(454236)] = DocMDP;
            handlerHeader[MemoryInfo.BatchBuildMethod(454251)] = DocOpen;
            handlerHeader[MemoryInfo.BatchBuildMethod(454268)] = Domain;
            handlerHeader[MemoryInfo.BatchBuildMethod(454283)] = DP;
            handlerHeader[MemoryInfo.BatchBuildMethod(454290)] = Draft;
            handlerHeader[MemoryInfo.BatchBuildMethod(454303)] = DR;
            handlerHeader[MemoryInfo.BatchBuildMethod(454310)] = DS;
            handlerHeader[MemoryInfo.BatchBuildMethod(454317)] = Dur;
            // Duplex and the two DuplexFlip members are three independent entries. The longer
            // names are not built from Duplex by this code; each has its own argument and its own
            // member.
            handlerHeader[MemoryInfo.BatchBuildMethod(454326)] = Duplex;
            handlerHeader[MemoryInfo.BatchBuildMethod(2039)] = DuplexFlipShortEdge;
            handlerHeader[MemoryInfo.BatchBuildMethod(2000)] = DuplexFlipLongEdge;
            handlerHeader[MemoryInfo.BatchBuildMethod(135016)] = DV;
            handlerHeader[MemoryInfo.BatchBuildMethod(72871)] = DW;
            handlerHeader[MemoryInfo.BatchBuildMethod(25900)] = E;
            handlerHeader[MemoryInfo.BatchBuildMethod(454341)] = EA;
            handlerHeader[MemoryInfo.BatchBuildMethod(454348)] = EarlyChange;
            handlerHeader[MemoryInfo.BatchBuildMethod(454373)] = EF;
            handlerHeader[MemoryInfo.BatchBuildMethod(454380)] = EFF;
            handlerHeader[MemoryInfo.BatchBuildMethod(454389)] = EFOpen;
            handlerHeader[MemoryInfo.BatchBuildMethod(454404)] = Embedded;
            handlerHeader[MemoryInfo.BatchBuildMethod(454423)] = EmbeddedFile;
            handlerHeader[MemoryInfo.BatchBuildMethod(450489)] = EmbeddedFiles;
            handlerHeader[MemoryInfo.BatchBuildMethod(454450)] = Encode;
            handlerHeader[MemoryInfo.BatchBuildMethod(454465)] = EncodedByteAlign;
            handlerHeader[MemoryInfo.BatchBuildMethod(24851)] = Encoding;
            handlerHeader[MemoryInfo.BatchBuildMethod(449600)] = Encrypt;
            handlerHeader[MemoryInfo.BatchBuildMethod(454500)] = EncryptMetadata;
            handlerHeader[MemoryInfo.BatchBuildMethod(454533)] = EndOfBlock;
            handlerHeader[MemoryInfo.BatchBuildMethod(454556)] = EndOfLine;
            handlerHeader[MemoryInfo.BatchBuildMethod(81187)] = Extend;
            handlerHeader[MemoryInfo.BatchBuildMethod(454577)] = Extensions;
            handlerHeader[MemoryInfo.BatchBuildMethod(1586)] = ExtensionLevel;
            handlerHeader[MemoryInfo.BatchBuildMethod(24945)] = ExtGState;
            handlerHeader[MemoryInfo.BatchBuildMethod(454600)] = Export;
            handlerHeader[MemoryInfo.BatchBuildMethod(88207)] = ExportState;
            handlerHeader[MemoryInfo.BatchBuildMethod(454615)] = Event;
            // F, SetF and ClrF get three separate entries, as do Ff, SetFf and ClrFf a few lines
            // below. The Set and Clr members are distinct values that this code reads as they
            // stand; nothing here derives them from F or Ff.
            handlerHeader[MemoryInfo.BatchBuildMethod(534)] = F;
            handlerHeader[MemoryInfo.BatchBuildMethod(454628)] = SetF;
            handlerHeader[MemoryInfo.BatchBuildMethod(454639)] = ClrF;
            handlerHeader[MemoryInfo.BatchBuildMethod(454650)] = Far;
            handlerHeader[MemoryInfo.BatchBuildMethod(454659)] = FB;
            handlerHeader[MemoryInfo.BatchBuildMethod(454666)] = FC;
            handlerHeader[MemoryInfo.BatchBuildMethod(454673)] = FDecodeParms;
            handlerHeader[MemoryInfo.BatchBuildMethod(454700)] = FDF;
            handlerHeader[MemoryInfo.BatchBuildMethod(23993)] = Ff;
            handlerHeader[MemoryInfo.BatchBuildMethod(454709)] = SetFf;
            handlerHeader[MemoryInfo.BatchBuildMethod(454722)] = ClrFf;
            handlerHeader[MemoryInfo.BatchBuildMethod(454735)] = FFilter;
            handlerHeader[MemoryInfo.BatchBuildMethod(454752)] = Fields;
            handlerHeader[MemoryInfo.BatchBuildMethod(454767)] = FileAttachment;
            handlerHeader[MemoryInfo.BatchBuildMethod(454798)] = Filespec;
            handlerHeader[MemoryInfo.BatchBuildMethod(25099)] = Filter;
            handlerHeader[MemoryInfo.BatchBuildMethod(450094)] = First;
            handlerHeader[MemoryInfo.BatchBuildMethod(72686)] = FirstChar;
            handlerHeader[MemoryInfo.BatchBuildMethod(454817)] = FirstPage;
            // Fit, FitH, FitV, FitR, FitB, FitBH and FitBV are PDF destination view names. FitR is
            // entered before FitB here. Since each line writes only its own key, that order does
            // not change the finished table unless two arguments yield the same key.
            handlerHeader[MemoryInfo.BatchBuildMethod(449340)] = Fit;
            handlerHeader[MemoryInfo.BatchBuildMethod(449349)] = FitH;
            handlerHeader[MemoryInfo.BatchBuildMethod(449360)] = FitV;
            handlerHeader[MemoryInfo.BatchBuildMethod(449382)] = FitR;
            handlerHeader[MemoryInfo.BatchBuildMethod(449371)] = FitB;
            handlerHeader[MemoryInfo.BatchBuildMethod(449393)] = FitBH;
            handlerHeader[MemoryInfo.BatchBuildMethod(449406)] = FitBV;
            handlerHeader[MemoryInfo.BatchBuildMethod(454838)] = FitWindow;
            handlerHeader[MemoryInfo.BatchBuildMethod(454859)] = Flags;
            handlerHeader[MemoryInfo.BatchBuildMethod(454872)] = Flash;
            handlerHeader[MemoryInfo.BatchBuildMethod(454885)] = FlashVars;
            handlerHeader[MemoryInfo.BatchBuildMethod(454906)] = FlateDecode;
            handlerHeader[MemoryInfo.BatchBuildMethod(135402)] = Fo;
            // The font-related members from Font through FontName are entered one per line, like
            // everything else in this method. FontFile, FontFile2 and FontFile3 are distinct
            // members with distinct arguments; the digit in the identifier plays no part in
            // forming the key.
            handlerHeader[MemoryInfo.BatchBuildMethod(24917)] = Font;
            handlerHeader[MemoryInfo.BatchBuildMethod(454931)] = FontBBox;
            handlerHeader[MemoryInfo.BatchBuildMethod(454950)] = FontDescriptor;
            handlerHeader[MemoryInfo.BatchBuildMethod(454981)] = FontFile;
            handlerHeader[MemoryInfo.BatchBuildMethod(455000)] = FontFile2;
            handlerHeader[MemoryInfo.BatchBuildMethod(455021)] = FontFile3;
            handlerHeader[MemoryInfo.BatchBuildMethod(455042)] = FontMatrix;
            handlerHeader[MemoryInfo.BatchBuildMethod(69223)] = FontName;
            handlerHeader[MemoryInfo.BatchBuildMethod(455065)] = Foreground;
            // Form is the last entry this method writes. The alphabetical run continues with
            // FormType at the top of LoadDisk, so a new name sorting between the two fits at the
            // end of this method or at the start of that one.
            handlerHeader[MemoryInfo.BatchBuildMethod(14802)] = Form;
        }

        /// <summary>
        /// Adds the second block, FormType through MCR, into the same handlerHeader table that
        /// AttachEmulator fills. Neither method calls the other, and no member appears in both
        /// blocks. Their relative order would matter only if BatchBuildMethod returned the same key
        /// for arguments used in both methods.
        /// </summary>
        private static void LoadDisk()
        {
            handlerHeader[MemoryInfo.BatchBuildMethod(455088)] = FormType;
            handlerHeader[MemoryInfo.BatchBuildMethod(455107)] = FOV;
            handlerHeader[MemoryInfo.BatchBuildMethod(16224)] = FreeText;
            handlerHeader[MemoryInfo.BatchBuildMethod(455116)] = FRM;
            handlerHeader[MemoryInfo.BatchBuildMethod(455125)] = FS;
            handlerHeader[MemoryInfo.BatchBuildMethod(23240)] = FT;
            handlerHeader[MemoryInfo.BatchBuildMethod(1882)] = FullScreen;
            handlerHeader[MemoryInfo.BatchBuildMethod(455132)] = Function;
            handlerHeader[MemoryInfo.BatchBuildMethod(455151)] = Functions;
            handlerHeader[MemoryInfo.BatchBuildMethod(132405)] = FunctionType;
            handlerHeader[MemoryInfo.BatchBuildMethod(34531)] = Gamma;
            handlerHeader[MemoryInfo.BatchBuildMethod(455172)] = GBK;
            handlerHeader[MemoryInfo.BatchBuildMethod(455181)] = Glitter;
            handlerHeader[MemoryInfo.BatchBuildMethod(455198)] = GoTo;
            handlerHeader[MemoryInfo.BatchBuildMethod(455209)] = GoToE;
            handlerHeader[MemoryInfo.BatchBuildMethod(455222)] = GoToR;
            handlerHeader[MemoryInfo.BatchBuildMethod(450040)] = Group;
            // The underscores in GTS_PDFA1, GTS_PDFX and GTS_PDFXVersion are part of the C#
            // identifiers. The key for each entry is still whatever BatchBuildMethod returns for
            // its argument; it is not taken from the identifier text.
            handlerHeader[MemoryInfo.BatchBuildMethod(686)] = GTS_PDFA1;
            handlerHeader[MemoryInfo.BatchBuildMethod(667)] = GTS_PDFX;
            handlerHeader[MemoryInfo.BatchBuildMethod(455235)] = GTS_PDFXVersion;
            handlerHeader[MemoryInfo.BatchBuildMethod(26062)] = H;
            handlerHeader[MemoryInfo.BatchBuildMethod(455268)] = H2;
            handlerHeader[MemoryInfo.BatchBuildMethod(455275)] = H3;
            handlerHeader[MemoryInfo.BatchBuildMethod(455282)] = H4;
            handlerHeader[MemoryInfo.BatchBuildMethod(455289)] = H5;
            handlerHeader[MemoryInfo.BatchBuildMethod(455296)] = H6;
            handlerHeader[MemoryInfo.BatchBuildMethod(455303)] = HAlign;
            handlerHeader[MemoryInfo.BatchBuildMethod(24825)] = Height;
            // Helv and Helvetica are separate members with separate entries. The Helvetica family
            // then follows the same plain, bold, oblique and bold-oblique layout as the Courier
            // lines in AttachEmulator, one entry per variant.
            handlerHeader[MemoryInfo.BatchBuildMethod(23874)] = Helv;
            handlerHeader[MemoryInfo.BatchBuildMethod(23885)] = Helvetica;
            handlerHeader[MemoryInfo.BatchBuildMethod(72878)] = HelveticaBold;
            handlerHeader[MemoryInfo.BatchBuildMethod(72909)] = HelveticaOblique;
            handlerHeader[MemoryInfo.BatchBuildMethod(72946)] = HelveticaBoldOblique;
            handlerHeader[MemoryInfo.BatchBuildMethod(455318)] = Hid;
            handlerHeader[MemoryInfo.BatchBuildMethod(455327)] = Hide;
            handlerHeader[MemoryInfo.BatchBuildMethod(455338)] = HideMenubar;
            handlerHeader[MemoryInfo.BatchBuildMethod(455363)] = HideToolbar;
            handlerHeader[MemoryInfo.BatchBuildMethod(455388)] = HideWindowUI;
            handlerHeader[MemoryInfo.BatchBuildMethod(16284)] = Highlight;
            handlerHeader[MemoryInfo.BatchBuildMethod(455415)] = HOffset;
            handlerHeader[MemoryInfo.BatchBuildMethod(35215)] = I;
            handlerHeader[MemoryInfo.BatchBuildMethod(455432)] = IC;
            // ICCBased, like Indexed and Lab a little further down, is a PDF colour space name.
            // Each is stored under its own key in the same way as the Device colour spaces in
            // AttachEmulator.
            handlerHeader[MemoryInfo.BatchBuildMethod(35162)] = ICCBased;
            handlerHeader[MemoryInfo.BatchBuildMethod(26031)] = ID;
            handlerHeader[MemoryInfo.BatchBuildMethod(455439)] = Identity;
            handlerHeader[MemoryInfo.BatchBuildMethod(455458)] = IdentityH;
            handlerHeader[MemoryInfo.BatchBuildMethod(455479)] = IdentityV;
            handlerHeader[MemoryInfo.BatchBuildMethod(455500)] = IF;
            // Image, ImageB, ImageC and ImageI are four independent entries. The suffix letters
            // are part of the identifiers, so each member must keep its own argument for its entry
            // to be kept apart from the others.
            handlerHeader[MemoryInfo.BatchBuildMethod(13389)] = Image;
            handlerHeader[MemoryInfo.BatchBuildMethod(25015)] = ImageB;
            handlerHeader[MemoryInfo.BatchBuildMethod(25030)] = ImageC;
            handlerHeader[MemoryInfo.BatchBuildMethod(455507)] = ImageI;
            handlerHeader[MemoryInfo.BatchBuildMethod(455522)] = ImageMask;
            handlerHeader[MemoryInfo.BatchBuildMethod(455543)] = IN;
            handlerHeader[MemoryInfo.BatchBuildMethod(450081)] = Index;
            handlerHeader[MemoryInfo.BatchBuildMethod(35181)] = Indexed;
            handlerHeader[MemoryInfo.BatchBuildMethod(955)] = Info;
            handlerHeader[MemoryInfo.BatchBuildMethod(16379)] = Ink;
            handlerHeader[MemoryInfo.BatchBuildMethod(455550)] = InkList;
            handlerHeader[MemoryInfo.BatchBuildMethod(455567)] = Instances;
            handlerHeader[MemoryInfo.BatchBuildMethod(23043)] = ImportData;
            handlerHeader[MemoryInfo.BatchBuildMethod(19153)] = Intent;
            handlerHeader[MemoryInfo.BatchBuildMethod(18980)] = Interpolate;
            handlerHeader[MemoryInfo.BatchBuildMethod(455588)] = IsMap;
            handlerHeader[MemoryInfo.BatchBuildMethod(455601)] = IRT;
            handlerHeader[MemoryInfo.BatchBuildMethod(455610)] = ItalicAngle;
            handlerHeader[MemoryInfo.BatchBuildMethod(455635)] = IT;
            handlerHeader[MemoryInfo.BatchBuildMethod(455642)] = IX;
            handlerHeader[MemoryInfo.BatchBuildMethod(23066)] = JavaScript;
            // JBIG2Decode and JBIG2Globals are written as two separate entries. JPXDecode follows
            // as another filter name, with its own argument and its own key.
            handlerHeader[MemoryInfo.BatchBuildMethod(455649)] = JBIG2Decode;
            handlerHeader[MemoryInfo.BatchBuildMethod(455674)] = JBIG2Globals;
            handlerHeader[MemoryInfo.BatchBuildMethod(455701)] = JPXDecode;
            handlerHeader[MemoryInfo.BatchBuildMethod(455722)] = JS;
            handlerHeader[MemoryInfo.BatchBuildMethod(135011)] = K;
            handlerHeader[MemoryInfo.BatchBuildMethod(266)] = Keywords;
            handlerHeader[MemoryInfo.BatchBuildMethod(23967)] = Kids;
            handlerHeader[MemoryInfo.BatchBuildMethod(455729)] = L;
            handlerHeader[MemoryInfo.BatchBuildMethod(455734)] = L2R;
            handlerHeader[MemoryInfo.BatchBuildMethod(35220)] = Lab;
            handlerHeader[MemoryInfo.BatchBuildMethod(455743)] = Lang;
            handlerHeader[MemoryInfo.BatchBuildMethod(455754)] = Language;
            handlerHeader[MemoryInfo.BatchBuildMethod(455773)] = Last;
            handlerHeader[MemoryInfo.BatchBuildMethod(72707)] = LastChar;
            handlerHeader[MemoryInfo.BatchBuildMethod(455784)] = LastPage;
            handlerHeader[MemoryInfo.BatchBuildMethod(22981)] = Launch;
            handlerHeader[MemoryInfo.BatchBuildMethod(69274)] = Leading;
            handlerHeader[MemoryInfo.BatchBuildMethod(455803)] = Lbl;
            handlerHeader[MemoryInfo.BatchBuildMethod(455812)] = LBody;
            handlerHeader[MemoryInfo.BatchBuildMethod(455825)] = LE;
            // Length and the numbered members Length1 to Length3 each get their own entry. As with
            // the FontFile lines, the digits belong to the identifiers and play no part in how the
            // key is formed.
            handlerHeader[MemoryInfo.BatchBuildMethod(450191)] = Length;
            handlerHeader[MemoryInfo.BatchBuildMethod(455832)] = Length1;
            handlerHeader[MemoryInfo.BatchBuildMethod(455849)] = Length2;
            handlerHeader[MemoryInfo.BatchBuildMethod(455866)] = Length3;
            handlerHeader[MemoryInfo.BatchBuildMethod(455883)] = LI;
            handlerHeader[MemoryInfo.BatchBuildMethod(455890)] = Limits;
            handlerHeader[MemoryInfo.BatchBuildMethod(16243)] = Line;
            handlerHeader[MemoryInfo.BatchBuildMethod(455905)] = Linear;
            handlerHeader[MemoryInfo.BatchBuildMethod(16213)] = Link;
            handlerHeader[MemoryInfo.BatchBuildMethod(455920)] = ListMode;
            handlerHeader[MemoryInfo.BatchBuildMethod(455939)] = Location;
            handlerHeader[MemoryInfo.BatchBuildMethod(455958)] = Lock;
            handlerHeader[MemoryInfo.BatchBuildMethod(455969)] = Locked;
            handlerHeader[MemoryInfo.BatchBuildMethod(455984)] = LS;
            // LZWDecode is the last of the stream filter names in this file. It is written under
            // its own argument, just as DCTDecode and FlateDecode are in AttachEmulator.
            handlerHeader[MemoryInfo.BatchBuildMethod(455991)] = LZWDecode;
            handlerHeader[MemoryInfo.BatchBuildMethod(23228)] = M;
            handlerHeader[MemoryInfo.BatchBuildMethod(456012)] = Material;
            handlerHeader[MemoryInfo.BatchBuildMethod(456031)] = Matrix;
            // MacExpertEncoding and MacRomanEncoding are PDF font encoding names. They sit just
            // after Matrix rather than before Marked, which makes no difference to the table
            // because no line reads anything another line wrote.
            handlerHeader[MemoryInfo.BatchBuildMethod(456046)] = MacExpertEncoding;
            handlerHeader[MemoryInfo.BatchBuildMethod(456083)] = MacRomanEncoding;
            handlerHeader[MemoryInfo.BatchBuildMethod(456118)] = Marked;
            handlerHeader[MemoryInfo.BatchBuildMethod(456133)] = MarkInfo;
            handlerHeader[MemoryInfo.BatchBuildMethod(456152)] = Mask;
            // The members max and Max differ only in case. Each is assigned under the key built
            // from its own argument, so as long as those keys differ, the table keeps both as
            // separate entries.
            handlerHeader[MemoryInfo.BatchBuildMethod(456163)] = max;
            handlerHeader[MemoryInfo.BatchBuildMethod(456172)] = Max;
            handlerHeader[MemoryInfo.BatchBuildMethod(138531)] = MaxLen;
            handlerHeader[MemoryInfo.BatchBuildMethod(69374)] = MaxWidth;
            handlerHeader[MemoryInfo.BatchBuildMethod(456181)] = MediaBox;
            handlerHeader[MemoryInfo.BatchBuildMethod(456200)] = MCD;
            // MCD, MCID and MCR close this block. Like every line above them, each adds one entry
            // and reads nothing back from handlerHeader, so no line depends on an earlier one
            // having run.
            handlerHeader[MemoryInfo.BatchBuildMethod(456209)] = MCID;
            handlerHeader[MemoryInfo.BatchBuildMethod(26933)] = MCR;
        }
    }
}
