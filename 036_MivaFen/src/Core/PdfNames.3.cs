/*
 * Fills the shared static lookup lastFont with one entry per name member of the class, covering
 * the run from Contents to MCR. RegisterNamesFromContents writes the first slice and
 * RegisterNamesFromFormType writes the second, and the members appear in roughly alphabetical
 * order. Each key is whatever Win.ActivatorEditor.ConnectActivity returns for that line's integer
 * literal, and the member on the right is stored under it. Both methods only write and never read
 * lastFont back, so code that expects these entries depends on both methods having been called
 * first.
 */
namespace MivaFen.Core {
    public partial class PdfNames {
        /// <summary>
        /// Writes the first slice, Contents through Form, with one indexer assignment per member.
        /// The method does not look anything up, compare keys or test the values it stores, so a
        /// null member or a key that another line also produces passes through without notice.
        /// </summary>
        private static void RegisterNamesFromContents() {
            // The right-hand member is read at the moment this line runs, not when lastFont is
            // consulted later. If a member has not been given its value yet, its default (null for
            // a reference type) is what gets stored, and later reassigning the member does not
            // change the entry.
            lastFont[Win.ActivatorEditor.ConnectActivity(483245)] = Contents;
            lastFont[Win.ActivatorEditor.ConnectActivity(486931)] = Coords;
            lastFont[Win.ActivatorEditor.ConnectActivity(653)] = Count;
            // The four Courier members each get their own key, so the bold, oblique and
            // bold-oblique forms are separate entries. They are not derived from the Courier
            // entry, and removing one line drops only that variant.
            lastFont[Win.ActivatorEditor.ConnectActivity(25411)] = Courier;
            lastFont[Win.ActivatorEditor.ConnectActivity(73198)] = CourierBold;
            lastFont[Win.ActivatorEditor.ConnectActivity(73225)] = CourierOblique;
            lastFont[Win.ActivatorEditor.ConnectActivity(73258)] = CourierBoldOblique;
            lastFont[Win.ActivatorEditor.ConnectActivity(914)] = CreationDate;
            lastFont[Win.ActivatorEditor.ConnectActivity(878)] = Creator;
            lastFont[Win.ActivatorEditor.ConnectActivity(486946)] = CreatorInfo;
            lastFont[Win.ActivatorEditor.ConnectActivity(13556)] = CropBox;
            lastFont[Win.ActivatorEditor.ConnectActivity(486971)] = Crypt;
            lastFont[Win.ActivatorEditor.ConnectActivity(486984)] = CS;
            lastFont[Win.ActivatorEditor.ConnectActivity(25177)] = CT;
            lastFont[Win.ActivatorEditor.ConnectActivity(486991)] = CuePoint;
            lastFont[Win.ActivatorEditor.ConnectActivity(487010)] = CuePoints;
            // Only the integer argument decides the key; the C# identifier of the member plays no
            // part in it. Changing the literal moves this member to whatever key the new argument
            // yields, and the old key no longer receives it from this line.
            lastFont[Win.ActivatorEditor.ConnectActivity(23570)] = D;
            lastFont[Win.ActivatorEditor.ConnectActivity(25331)] = DA;
            lastFont[Win.ActivatorEditor.ConnectActivity(752)] = Data;
            lastFont[Win.ActivatorEditor.ConnectActivity(487031)] = DC;
            lastFont[Win.ActivatorEditor.ConnectActivity(27280)] = DCTDecode;
            lastFont[Win.ActivatorEditor.ConnectActivity(487038)] = Deactivation;
            lastFont[Win.ActivatorEditor.ConnectActivity(487065)] = Decode;
            lastFont[Win.ActivatorEditor.ConnectActivity(487080)] = DecodeParms;
            lastFont[Win.ActivatorEditor.ConnectActivity(20711)] = Default;
            lastFont[Win.ActivatorEditor.ConnectActivity(487105)] = DefaultCryptFilter;
            lastFont[Win.ActivatorEditor.ConnectActivity(487144)] = DefaultCMYK;
            lastFont[Win.ActivatorEditor.ConnectActivity(487169)] = DefaultGray;
            lastFont[Win.ActivatorEditor.ConnectActivity(487194)] = DefaultRGB;
            lastFont[Win.ActivatorEditor.ConnectActivity(1144)] = Desc;
            lastFont[Win.ActivatorEditor.ConnectActivity(72087)] = DescendantFonts;
            lastFont[Win.ActivatorEditor.ConnectActivity(69473)] = Descent;
            lastFont[Win.ActivatorEditor.ConnectActivity(487217)] = Dest;
            lastFont[Win.ActivatorEditor.ConnectActivity(487228)] = DestOutputProfile;
            lastFont[Win.ActivatorEditor.ConnectActivity(483747)] = Dests;
            // DeviceGray, DeviceRGB and DeviceCMYK are three independent entries. Registering one
            // does not register the others, so a lookup for any of them needs its own line here.
            lastFont[Win.ActivatorEditor.ConnectActivity(14906)] = DeviceGray;
            lastFont[Win.ActivatorEditor.ConnectActivity(14929)] = DeviceRGB;
            lastFont[Win.ActivatorEditor.ConnectActivity(14950)] = DeviceCMYK;
            lastFont[Win.ActivatorEditor.ConnectActivity(487265)] = Di;
            lastFont[Win.ActivatorEditor.ConnectActivity(487272)] = Differences;
            lastFont[Win.ActivatorEditor.ConnectActivity(487297)] = Dissolve;
            lastFont[Win.ActivatorEditor.ConnectActivity(487316)] = Direction;
            lastFont[Win.ActivatorEditor.ConnectActivity(487337)] = DisplayDocTitle;
            lastFont[Win.ActivatorEditor.ConnectActivity(487370)] = Div;
            lastFont[Win.ActivatorEditor.ConnectActivity(487379)] = DL;
            lastFont[Win.ActivatorEditor.ConnectActivity(487386)] = Dm;
            lastFont[Win.ActivatorEditor.ConnectActivity(487393)] = DocMDP;
            lastFont[Win.ActivatorEditor.ConnectActivity(487408)] = DocOpen;
            lastFont[Win.ActivatorEditor.ConnectActivity(487425)] = Domain;
            lastFont[Win.ActivatorEditor.ConnectActivity(487440)] = DP;
            lastFont[Win.ActivatorEditor.ConnectActivity(487447)] = Draft;
            lastFont[Win.ActivatorEditor.ConnectActivity(487460)] = DR;
            lastFont[Win.ActivatorEditor.ConnectActivity(487467)] = DS;
            lastFont[Win.ActivatorEditor.ConnectActivity(487474)] = Dur;
            lastFont[Win.ActivatorEditor.ConnectActivity(487483)] = Duplex;
            lastFont[Win.ActivatorEditor.ConnectActivity(2039)] = DuplexFlipShortEdge;
            lastFont[Win.ActivatorEditor.ConnectActivity(2000)] = DuplexFlipLongEdge;
            lastFont[Win.ActivatorEditor.ConnectActivity(167646)] = DV;
            lastFont[Win.ActivatorEditor.ConnectActivity(73518)] = DW;
            lastFont[Win.ActivatorEditor.ConnectActivity(25051)] = E;
            lastFont[Win.ActivatorEditor.ConnectActivity(487498)] = EA;
            lastFont[Win.ActivatorEditor.ConnectActivity(487505)] = EarlyChange;
            lastFont[Win.ActivatorEditor.ConnectActivity(487530)] = EF;
            lastFont[Win.ActivatorEditor.ConnectActivity(487537)] = EFF;
            lastFont[Win.ActivatorEditor.ConnectActivity(487546)] = EFOpen;
            lastFont[Win.ActivatorEditor.ConnectActivity(487561)] = Embedded;
            lastFont[Win.ActivatorEditor.ConnectActivity(487580)] = EmbeddedFile;
            lastFont[Win.ActivatorEditor.ConnectActivity(483718)] = EmbeddedFiles;
            lastFont[Win.ActivatorEditor.ConnectActivity(487607)] = Encode;
            lastFont[Win.ActivatorEditor.ConnectActivity(487622)] = EncodedByteAlign;
            lastFont[Win.ActivatorEditor.ConnectActivity(26303)] = Encoding;
            lastFont[Win.ActivatorEditor.ConnectActivity(482866)] = Encrypt;
            lastFont[Win.ActivatorEditor.ConnectActivity(487657)] = EncryptMetadata;
            lastFont[Win.ActivatorEditor.ConnectActivity(487690)] = EndOfBlock;
            lastFont[Win.ActivatorEditor.ConnectActivity(487713)] = EndOfLine;
            lastFont[Win.ActivatorEditor.ConnectActivity(81388)] = Extend;
            lastFont[Win.ActivatorEditor.ConnectActivity(487734)] = Extensions;
            lastFont[Win.ActivatorEditor.ConnectActivity(1586)] = ExtensionLevel;
            lastFont[Win.ActivatorEditor.ConnectActivity(26397)] = ExtGState;
            lastFont[Win.ActivatorEditor.ConnectActivity(487757)] = Export;
            lastFont[Win.ActivatorEditor.ConnectActivity(88876)] = ExportState;
            lastFont[Win.ActivatorEditor.ConnectActivity(487772)] = Event;
            // F, SetF and ClrF are distinct members with distinct arguments, so each gets its own
            // entry. The SetF and ClrF lines do not modify or replace the F entry, and the same
            // holds for Ff, SetFf and ClrFf further down.
            lastFont[Win.ActivatorEditor.ConnectActivity(648)] = F;
            lastFont[Win.ActivatorEditor.ConnectActivity(487785)] = SetF;
            lastFont[Win.ActivatorEditor.ConnectActivity(487796)] = ClrF;
            lastFont[Win.ActivatorEditor.ConnectActivity(487807)] = Far;
            lastFont[Win.ActivatorEditor.ConnectActivity(487816)] = FB;
            lastFont[Win.ActivatorEditor.ConnectActivity(487823)] = FC;
            lastFont[Win.ActivatorEditor.ConnectActivity(487830)] = FDecodeParms;
            lastFont[Win.ActivatorEditor.ConnectActivity(487857)] = FDF;
            lastFont[Win.ActivatorEditor.ConnectActivity(25457)] = Ff;
            lastFont[Win.ActivatorEditor.ConnectActivity(487866)] = SetFf;
            lastFont[Win.ActivatorEditor.ConnectActivity(487879)] = ClrFf;
            lastFont[Win.ActivatorEditor.ConnectActivity(487892)] = FFilter;
            lastFont[Win.ActivatorEditor.ConnectActivity(171980)] = Fields;
            lastFont[Win.ActivatorEditor.ConnectActivity(487909)] = FileAttachment;
            lastFont[Win.ActivatorEditor.ConnectActivity(487940)] = Filespec;
            lastFont[Win.ActivatorEditor.ConnectActivity(23856)] = Filter;
            lastFont[Win.ActivatorEditor.ConnectActivity(483339)] = First;
            lastFont[Win.ActivatorEditor.ConnectActivity(71900)] = FirstChar;
            lastFont[Win.ActivatorEditor.ConnectActivity(171876)] = FirstPage;
            // FitR is written before FitB even though the names are otherwise in order. Between
            // distinct keys the order of assignments does not change the outcome. Order matters
            // only if two lines yield the same key, and then the later line is the last value
            // handed to the indexer.
            lastFont[Win.ActivatorEditor.ConnectActivity(171278)] = Fit;
            lastFont[Win.ActivatorEditor.ConnectActivity(171287)] = FitH;
            lastFont[Win.ActivatorEditor.ConnectActivity(171298)] = FitV;
            lastFont[Win.ActivatorEditor.ConnectActivity(171320)] = FitR;
            lastFont[Win.ActivatorEditor.ConnectActivity(171309)] = FitB;
            lastFont[Win.ActivatorEditor.ConnectActivity(171331)] = FitBH;
            lastFont[Win.ActivatorEditor.ConnectActivity(171344)] = FitBV;
            lastFont[Win.ActivatorEditor.ConnectActivity(487959)] = FitWindow;
            lastFont[Win.ActivatorEditor.ConnectActivity(171967)] = Flags;
            lastFont[Win.ActivatorEditor.ConnectActivity(487980)] = Flash;
            lastFont[Win.ActivatorEditor.ConnectActivity(487993)] = FlashVars;
            lastFont[Win.ActivatorEditor.ConnectActivity(488014)] = FlateDecode;
            lastFont[Win.ActivatorEditor.ConnectActivity(168032)] = Fo;
            lastFont[Win.ActivatorEditor.ConnectActivity(26369)] = Font;
            lastFont[Win.ActivatorEditor.ConnectActivity(488039)] = FontBBox;
            lastFont[Win.ActivatorEditor.ConnectActivity(488058)] = FontDescriptor;
            lastFont[Win.ActivatorEditor.ConnectActivity(488089)] = FontFile;
            lastFont[Win.ActivatorEditor.ConnectActivity(488108)] = FontFile2;
            lastFont[Win.ActivatorEditor.ConnectActivity(488129)] = FontFile3;
            lastFont[Win.ActivatorEditor.ConnectActivity(488150)] = FontMatrix;
            lastFont[Win.ActivatorEditor.ConnectActivity(69439)] = FontName;
            lastFont[Win.ActivatorEditor.ConnectActivity(488173)] = Foreground;
            // Form ends the first slice and FormType begins the second. A new member that falls
            // alphabetically between them can go at the end of this method or the start of the
            // next, provided the chosen method is one that actually gets called.
            lastFont[Win.ActivatorEditor.ConnectActivity(14802)] = Form;
        }

        /// <summary>
        /// Writes the second slice, FormType through MCR, in the same one-assignment-per-line form
        /// as RegisterNamesFromContents. The two methods share lastFont but neither reads what the
        /// other wrote, so their call order matters only for a key produced in both. For such a
        /// key, whichever method runs second makes the last assignment to it.
        /// </summary>
        private static void RegisterNamesFromFormType() {
            lastFont[Win.ActivatorEditor.ConnectActivity(488196)] = FormType;
            lastFont[Win.ActivatorEditor.ConnectActivity(488215)] = FOV;
            lastFont[Win.ActivatorEditor.ConnectActivity(16224)] = FreeText;
            lastFont[Win.ActivatorEditor.ConnectActivity(488224)] = FRM;
            lastFont[Win.ActivatorEditor.ConnectActivity(488233)] = FS;
            lastFont[Win.ActivatorEditor.ConnectActivity(23240)] = FT;
            lastFont[Win.ActivatorEditor.ConnectActivity(1882)] = FullScreen;
            lastFont[Win.ActivatorEditor.ConnectActivity(488240)] = Function;
            lastFont[Win.ActivatorEditor.ConnectActivity(488259)] = Functions;
            lastFont[Win.ActivatorEditor.ConnectActivity(165035)] = FunctionType;
            lastFont[Win.ActivatorEditor.ConnectActivity(34821)] = Gamma;
            lastFont[Win.ActivatorEditor.ConnectActivity(488280)] = GBK;
            lastFont[Win.ActivatorEditor.ConnectActivity(488289)] = Glitter;
            lastFont[Win.ActivatorEditor.ConnectActivity(171717)] = GoTo;
            lastFont[Win.ActivatorEditor.ConnectActivity(488306)] = GoToE;
            lastFont[Win.ActivatorEditor.ConnectActivity(171728)] = GoToR;

            // Blank lines only group the assignments for reading and have no effect at run time.
            // The block from Group to GTS_PDFXVersion is handled exactly like the unbroken runs
            // around it.
            lastFont[Win.ActivatorEditor.ConnectActivity(483285)] = Group;
            // The underscores in GTS_PDFA1 and GTS_PDFX are part of the C# identifiers only. The
            // key still comes solely from ConnectActivity, so renaming either member leaves its
            // lookup key unchanged.
            lastFont[Win.ActivatorEditor.ConnectActivity(1246)] = GTS_PDFA1;
            lastFont[Win.ActivatorEditor.ConnectActivity(1227)] = GTS_PDFX;
            lastFont[Win.ActivatorEditor.ConnectActivity(488319)] = GTS_PDFXVersion;

            lastFont[Win.ActivatorEditor.ConnectActivity(24788)] = H;
            lastFont[Win.ActivatorEditor.ConnectActivity(488352)] = H2;
            lastFont[Win.ActivatorEditor.ConnectActivity(488359)] = H3;
            lastFont[Win.ActivatorEditor.ConnectActivity(488366)] = H4;
            lastFont[Win.ActivatorEditor.ConnectActivity(488373)] = H5;
            lastFont[Win.ActivatorEditor.ConnectActivity(488380)] = H6;
            lastFont[Win.ActivatorEditor.ConnectActivity(488387)] = HAlign;
            lastFont[Win.ActivatorEditor.ConnectActivity(26277)] = Height;
            // Helv and Helvetica are different members passed different arguments, so the short
            // and the full name are two separate entries. Updating one line does not affect the
            // other.
            lastFont[Win.ActivatorEditor.ConnectActivity(25338)] = Helv;
            lastFont[Win.ActivatorEditor.ConnectActivity(25349)] = Helvetica;
            // The three Helvetica variants follow the same pattern as the Courier group above,
            // with one independent entry each. A missing line here means only that variant is
            // absent from lastFont.
            lastFont[Win.ActivatorEditor.ConnectActivity(72975)] = HelveticaBold;
            lastFont[Win.ActivatorEditor.ConnectActivity(73006)] = HelveticaOblique;
            lastFont[Win.ActivatorEditor.ConnectActivity(73043)] = HelveticaBoldOblique;

            lastFont[Win.ActivatorEditor.ConnectActivity(488402)] = Hid;
            lastFont[Win.ActivatorEditor.ConnectActivity(171773)] = Hide;

            lastFont[Win.ActivatorEditor.ConnectActivity(488411)] = HideMenubar;
            lastFont[Win.ActivatorEditor.ConnectActivity(488436)] = HideToolbar;
            lastFont[Win.ActivatorEditor.ConnectActivity(488461)] = HideWindowUI;

            lastFont[Win.ActivatorEditor.ConnectActivity(16284)] = Highlight;
            lastFont[Win.ActivatorEditor.ConnectActivity(488488)] = HOffset;

            lastFont[Win.ActivatorEditor.ConnectActivity(35431)] = I;
            lastFont[Win.ActivatorEditor.ConnectActivity(488505)] = IC;
            lastFont[Win.ActivatorEditor.ConnectActivity(35378)] = ICCBased;
            lastFont[Win.ActivatorEditor.ConnectActivity(24757)] = ID;
            lastFont[Win.ActivatorEditor.ConnectActivity(488512)] = Identity;
            lastFont[Win.ActivatorEditor.ConnectActivity(488531)] = IdentityH;
            lastFont[Win.ActivatorEditor.ConnectActivity(488552)] = IdentityV;
            lastFont[Win.ActivatorEditor.ConnectActivity(488573)] = IF;
            lastFont[Win.ActivatorEditor.ConnectActivity(13389)] = Image;
            lastFont[Win.ActivatorEditor.ConnectActivity(26467)] = ImageB;
            lastFont[Win.ActivatorEditor.ConnectActivity(26482)] = ImageC;
            lastFont[Win.ActivatorEditor.ConnectActivity(488580)] = ImageI;
            lastFont[Win.ActivatorEditor.ConnectActivity(488595)] = ImageMask;
            lastFont[Win.ActivatorEditor.ConnectActivity(488616)] = IN;

            lastFont[Win.ActivatorEditor.ConnectActivity(483326)] = Index;
            lastFont[Win.ActivatorEditor.ConnectActivity(35397)] = Indexed;
            lastFont[Win.ActivatorEditor.ConnectActivity(1515)] = Info;
            lastFont[Win.ActivatorEditor.ConnectActivity(16379)] = Ink;
            lastFont[Win.ActivatorEditor.ConnectActivity(488623)] = InkList;
            lastFont[Win.ActivatorEditor.ConnectActivity(488640)] = Instances;
            lastFont[Win.ActivatorEditor.ConnectActivity(23043)] = ImportData;
            lastFont[Win.ActivatorEditor.ConnectActivity(19153)] = Intent;
            lastFont[Win.ActivatorEditor.ConnectActivity(18980)] = Interpolate;
            lastFont[Win.ActivatorEditor.ConnectActivity(488661)] = IsMap;
            lastFont[Win.ActivatorEditor.ConnectActivity(488674)] = IRT;
            lastFont[Win.ActivatorEditor.ConnectActivity(488683)] = ItalicAngle;
            lastFont[Win.ActivatorEditor.ConnectActivity(488708)] = IT;
            lastFont[Win.ActivatorEditor.ConnectActivity(488715)] = IX;
            // JavaScript and JS are registered under different arguments and hold different
            // members, so each is reachable only through its own key. Removing one leaves the
            // other in place.
            lastFont[Win.ActivatorEditor.ConnectActivity(23066)] = JavaScript;
            lastFont[Win.ActivatorEditor.ConnectActivity(488722)] = JBIG2Decode;
            lastFont[Win.ActivatorEditor.ConnectActivity(488747)] = JBIG2Globals;
            lastFont[Win.ActivatorEditor.ConnectActivity(488774)] = JPXDecode;
            lastFont[Win.ActivatorEditor.ConnectActivity(171848)] = JS;

            lastFont[Win.ActivatorEditor.ConnectActivity(167641)] = K;
            lastFont[Win.ActivatorEditor.ConnectActivity(859)] = Keywords;
            lastFont[Win.ActivatorEditor.ConnectActivity(25431)] = Kids;
            lastFont[Win.ActivatorEditor.ConnectActivity(171445)] = L;
            lastFont[Win.ActivatorEditor.ConnectActivity(488795)] = L2R;
            lastFont[Win.ActivatorEditor.ConnectActivity(35436)] = Lab;
            lastFont[Win.ActivatorEditor.ConnectActivity(488804)] = Lang;
            lastFont[Win.ActivatorEditor.ConnectActivity(488815)] = Language;
            lastFont[Win.ActivatorEditor.ConnectActivity(488834)] = Last;
            lastFont[Win.ActivatorEditor.ConnectActivity(73354)] = LastChar;
            lastFont[Win.ActivatorEditor.ConnectActivity(171897)] = LastPage;
            lastFont[Win.ActivatorEditor.ConnectActivity(22981)] = Launch;
            lastFont[Win.ActivatorEditor.ConnectActivity(69490)] = Leading;
            lastFont[Win.ActivatorEditor.ConnectActivity(488845)] = Lbl;
            lastFont[Win.ActivatorEditor.ConnectActivity(488854)] = LBody;
            lastFont[Win.ActivatorEditor.ConnectActivity(488867)] = LE;
            // Length and the numbered Length1, Length2 and Length3 are four unrelated entries as
            // far as this code goes. Nothing here derives the numbered ones from Length.
            lastFont[Win.ActivatorEditor.ConnectActivity(483436)] = Length;
            lastFont[Win.ActivatorEditor.ConnectActivity(488874)] = Length1;
            lastFont[Win.ActivatorEditor.ConnectActivity(488891)] = Length2;
            lastFont[Win.ActivatorEditor.ConnectActivity(488908)] = Length3;
            lastFont[Win.ActivatorEditor.ConnectActivity(488925)] = LI;
            lastFont[Win.ActivatorEditor.ConnectActivity(488932)] = Limits;
            lastFont[Win.ActivatorEditor.ConnectActivity(16243)] = Line;
            lastFont[Win.ActivatorEditor.ConnectActivity(488947)] = Linear;
            lastFont[Win.ActivatorEditor.ConnectActivity(16213)] = Link;
            lastFont[Win.ActivatorEditor.ConnectActivity(488962)] = ListMode;
            lastFont[Win.ActivatorEditor.ConnectActivity(488981)] = Location;
            lastFont[Win.ActivatorEditor.ConnectActivity(489000)] = Lock;
            lastFont[Win.ActivatorEditor.ConnectActivity(489011)] = Locked;
            lastFont[Win.ActivatorEditor.ConnectActivity(489026)] = LS;
            lastFont[Win.ActivatorEditor.ConnectActivity(489033)] = LZWDecode;

            lastFont[Win.ActivatorEditor.ConnectActivity(23228)] = M;
            lastFont[Win.ActivatorEditor.ConnectActivity(489054)] = Material;
            lastFont[Win.ActivatorEditor.ConnectActivity(489073)] = Matrix;
            lastFont[Win.ActivatorEditor.ConnectActivity(489088)] = MacExpertEncoding;
            lastFont[Win.ActivatorEditor.ConnectActivity(489125)] = MacRomanEncoding;
            lastFont[Win.ActivatorEditor.ConnectActivity(489160)] = Marked;
            lastFont[Win.ActivatorEditor.ConnectActivity(489175)] = MarkInfo;
            lastFont[Win.ActivatorEditor.ConnectActivity(489194)] = Mask;
            // max and Max are two distinct C# members, because identifiers are case-sensitive, and
            // they are given different arguments. Both therefore end up in lastFont as separate
            // entries, and merging them into one member would drop one of the two registrations.
            lastFont[Win.ActivatorEditor.ConnectActivity(489205)] = max;
            lastFont[Win.ActivatorEditor.ConnectActivity(489214)] = Max;
            lastFont[Win.ActivatorEditor.ConnectActivity(171161)] = MaxLen;
            lastFont[Win.ActivatorEditor.ConnectActivity(69590)] = MaxWidth;
            lastFont[Win.ActivatorEditor.ConnectActivity(489223)] = MediaBox;
            lastFont[Win.ActivatorEditor.ConnectActivity(489242)] = MCD;
            lastFont[Win.ActivatorEditor.ConnectActivity(489251)] = MCID;
            // MCR closes the second slice. Entries for names that sort after it are not written by
            // either method, so adding such a name here would extend this slice rather than start
            // a new method.
            lastFont[Win.ActivatorEditor.ConnectActivity(26933)] = MCR;
        }
    }
}
