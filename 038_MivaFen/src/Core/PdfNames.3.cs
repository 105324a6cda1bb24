/*
 * Fills the static table addressInstance, writing one entry per row: the key is whatever
 * MivaFen.Xamarin.Mac.FileCollection.DetachQueue returns for that row's integer literal, and the
 * value is the PdfNames member named on the right. The work is split between two private static
 * methods. JoinPlugin covers Contents through Form and PrintDockingPane covers FormType through
 * MCR, in roughly alphabetical order. Neither method returns anything or reads the table back;
 * both only write through its indexer, so lookups elsewhere see these entries only after the
 * methods have run. Each right-hand member is read when its row executes, so addressInstance and
 * those members must be set up before either method is called.
 */
namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// JoinPlugin writes 124 rows. Each row calls DetachQueue once with its own literal and
        /// stores one member under the result, so the cost is one call plus one indexer write per
        /// row. The method has no branches, so it either finishes every row or stops at the first
        /// call that throws.
        /// </summary>
        private static void JoinPlugin() {
            // C# evaluates the table, then DetachQueue(452235), then Contents, and stores the
            // value Contents holds at this moment. If Contents is reassigned after this method
            // runs, the table still holds the earlier value until this row runs again.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452235)] = Contents;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452254)] = Coords;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(14248)] = Count;
            // Courier and its Bold, Oblique and BoldOblique forms are four members under four
            // separate literals. Changing a literal changes the key its member is filed under, so
            // any reader that finds Courier by key expects exactly this pairing.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24600)] = Courier;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70711)] = CourierBold;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70738)] = CourierOblique;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70771)] = CourierBoldOblique;
            // CreationDate and Creator carry small literals (250, 214) amid larger ones. No row
            // computes its literal from a neighbour, so literals need not ascend, and inserting a
            // row never shifts any other row.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(250)] = CreationDate;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(214)] = Creator;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452269)] = CreatorInfo;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(13007)] = CropBox;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452294)] = Crypt;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452307)] = CS;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(27051)] = CT;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452314)] = CuePoint;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452333)] = CuePoints;
            // If DetachQueue returned equal keys for two different literals, the later write would
            // land on the same slot. Where the indexer replaces an existing value, the row written
            // last would then decide which member a lookup returns, which makes row order
            // significant only in that case.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24223)] = D;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24520)] = DA;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(72)] = Data;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452354)] = DC;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(27269)] = DCTDecode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452361)] = Deactivation;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452388)] = Decode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452403)] = DecodeParms;
            // Default, DefaultCryptFilter, DefaultCMYK, DefaultGray and DefaultRGB share a prefix,
            // but each is a distinct member with its own literal. Nothing here matches by prefix,
            // so each needs its own row to be found.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(21379)] = Default;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452428)] = DefaultCryptFilter;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452467)] = DefaultCMYK;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452492)] = DefaultGray;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452517)] = DefaultRGB;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(485)] = Desc;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(78365)] = DescendantFonts;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(66409)] = Descent;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452540)] = Dest;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452551)] = DestOutputProfile;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452588)] = Dests;
            // DeviceGray, DeviceRGB and DeviceCMYK are not alphabetical among themselves. Lookups
            // go by key alone, so row order within a method affects nothing unless keys repeat.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574)] = DeviceGray;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597)] = DeviceRGB;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618)] = DeviceCMYK;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452601)] = Di;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452608)] = Differences;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452633)] = Dissolve;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452652)] = Direction;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452673)] = DisplayDocTitle;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452706)] = Div;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452715)] = DL;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452722)] = Dm;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452729)] = DocMDP;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452744)] = DocOpen;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452761)] = Domain;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452776)] = DP;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452783)] = Draft;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452796)] = DR;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452803)] = DS;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452810)] = Dur;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452819)] = Duplex;
            // DuplexFlipShortEdge is written before DuplexFlipLongEdge although its literal, 1873,
            // is larger than 1834. This is another case where literal order and row order are
            // unrelated.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(1873)] = DuplexFlipShortEdge;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(1834)] = DuplexFlipLongEdge;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(134742)] = DV;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70481)] = DW;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(26688)] = E;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452834)] = EA;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452841)] = EarlyChange;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452866)] = EF;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452873)] = EFF;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452882)] = EFOpen;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452897)] = Embedded;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452916)] = EmbeddedFile;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452943)] = EmbeddedFiles;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452972)] = Encode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(452987)] = EncodedByteAlign;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25465)] = Encoding;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453022)] = Encrypt;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453039)] = EncryptMetadata;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453072)] = EndOfBlock;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453095)] = EndOfLine;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(73041)] = Extend;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453116)] = Extensions;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(1420)] = ExtensionLevel;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25559)] = ExtGState;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453139)] = Export;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(88760)] = ExportState;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453154)] = Event;
            // F is followed by SetF and ClrF, and Ff further down by SetFf and ClrFf. Each stem
            // and its Set and Clr forms are three members under three keys, so a new form of
            // either kind needs its own row and literal here.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(463)] = F;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453167)] = SetF;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453178)] = ClrF;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453189)] = Far;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453198)] = FB;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453205)] = FC;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453212)] = FDecodeParms;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453239)] = FDF;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24646)] = Ff;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453248)] = SetFf;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453261)] = ClrFf;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453274)] = FFilter;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453291)] = Fields;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453306)] = FileAttachment;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453337)] = Filespec;
            // Filter and FFilter, like DecodeParms and FDecodeParms earlier, are separate rows. A
            // lookup with one of these keys returns the other only if DetachQueue yields equal
            // keys for the two literals.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25741)] = Filter;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453356)] = First;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(68836)] = FirstChar;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453369)] = FirstPage;
            // The seven Fit rows use literals near 449100, lower than the 453xxx rows around them.
            // FitR is written before FitB although 449146 exceeds 449135, so the order of these
            // rows carries no meaning for lookup.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(449104)] = Fit;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(449113)] = FitH;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(449124)] = FitV;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(449146)] = FitR;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(449135)] = FitB;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(449157)] = FitBH;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(449170)] = FitBV;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453390)] = FitWindow;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453411)] = Flags;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453424)] = Flash;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453437)] = FlashVars;
            // FlateDecode is stored like every other row. If it is added, removed or re-paired,
            // only its own key changes and no neighbouring entry is touched.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453458)] = FlateDecode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(135128)] = Fo;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25531)] = Font;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453483)] = FontBBox;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453502)] = FontDescriptor;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453533)] = FontFile;
            // FontFile, FontFile2 and FontFile3 differ only by a digit suffix, and each has its
            // own literal. The same holds for Length1 to Length3 and H2 to H6 later.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453552)] = FontFile2;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453573)] = FontFile3;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453594)] = FontMatrix;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(66375)] = FontName;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453617)] = Foreground;
            // Form is the last row of JoinPlugin, and FormType opens PrintDockingPane. The
            // boundary between the methods is only where one list stops, and it matters just in
            // that a member is available by key once the method holding its row has run.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(14871)] = Form;
        }

        /// <summary>
        /// PrintDockingPane writes 120 rows in the same one-call, one-write pattern. It reads
        /// nothing JoinPlugin stored, so the two can run in either order. The order matters only if
        /// their keys overlap, in which case, where the indexer replaces, the method run second
        /// supplies the value.
        /// </summary>
        private static void PrintDockingPane() {
            // FormType opens this method with literal 453640, continuing the 453xxx values where
            // JoinPlugin left off. This is an ordering of the literals only; neither method counts
            // or checks them.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453640)] = FormType;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453659)] = FOV;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16892)] = FreeText;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453668)] = FRM;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453677)] = FS;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23893)] = FT;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(1716)] = FullScreen;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453684)] = Function;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453703)] = Functions;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(132169)] = FunctionType;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(31840)] = Gamma;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453724)] = GBK;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453733)] = Glitter;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453750)] = GoTo;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453761)] = GoToE;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453774)] = GoToR;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453787)] = Group;
            // GTS_PDFA1 (520) is written before GTS_PDFX (501), and GTS_PDFXVersion follows with
            // 453800. These are three members stored under three separate keys.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(520)] = GTS_PDFA1;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(501)] = GTS_PDFX;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453800)] = GTS_PDFXVersion;
            // H uses 26430, while H2 through H6 use 453833 to 453861 in steps of seven. No code
            // here derives one literal from another, so a new row takes any literal as long as
            // DetachQueue's result is the key readers will use.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(26430)] = H;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453833)] = H2;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453840)] = H3;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453847)] = H4;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453854)] = H5;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453861)] = H6;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453868)] = HAlign;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25692)] = Height;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24527)] = Helv;
            // Helv and Helvetica are separate rows (24527 and 24538), followed by three longer
            // Helvetica members. A caller holding Helv's key gets Helv; no fallback from one name
            // to another exists in this table.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24538)] = Helvetica;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70488)] = HelveticaBold;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70519)] = HelveticaOblique;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70556)] = HelveticaBoldOblique;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453883)] = Hid;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453892)] = Hide;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453903)] = HideMenubar;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453928)] = HideToolbar;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453953)] = HideWindowUI;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16952)] = Highlight;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453980)] = HOffset;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(78213)] = I;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(453997)] = IC;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(33337)] = ICCBased;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(26399)] = ID;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454004)] = Identity;
            // IdentityH and IdentityV follow Identity as distinct members with literals 454023 and
            // 454044, so each can be found on its own.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454023)] = IdentityH;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454044)] = IdentityV;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454065)] = IF;
            // Image, ImageB, ImageC, ImageI and ImageMask are five members under five keys. Their
            // literals are not adjacent, with ImageB and ImageC near 25600 and the others above
            // 454000.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(12840)] = Image;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25629)] = ImageB;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25644)] = ImageC;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454072)] = ImageI;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454087)] = ImageMask;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454108)] = IN;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454115)] = Index;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(78196)] = Indexed;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(789)] = Info;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(17047)] = Ink;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454128)] = InkList;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454145)] = Instances;
            // ImportData (23696) sits among the rows starting with In and carries a literal far
            // below its neighbours. Its position has no effect on how it is found.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23696)] = ImportData;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(19821)] = Intent;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(19648)] = Interpolate;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454166)] = IsMap;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454179)] = IRT;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454188)] = ItalicAngle;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454213)] = IT;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454220)] = IX;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23719)] = JavaScript;
            // JBIG2Decode and JBIG2Globals have consecutive rows with separate literals. JPXDecode
            // follows, so three members starting with J are written between JavaScript and JS.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454227)] = JBIG2Decode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454252)] = JBIG2Globals;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454279)] = JPXDecode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454300)] = JS;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(134737)] = K;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(195)] = Keywords;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(24620)] = Kids;
            // L takes 454307 and L2R takes 454312. Short and suffixed names are stored the same
            // way as long ones, with one row and one key each.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454307)] = L;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454312)] = L2R;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(78218)] = Lab;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454321)] = Lang;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454332)] = Language;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454351)] = Last;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(70317)] = LastChar;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454362)] = LastPage;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23634)] = Launch;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(66426)] = Leading;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454381)] = Lbl;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454390)] = LBody;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454403)] = LE;
            // Length and Length1 to Length3 each get their own row. A reader needs the exact key
            // for the one it wants, because none is derived from Length.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454410)] = Length;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454425)] = Length1;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454442)] = Length2;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454459)] = Length3;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454476)] = LI;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454483)] = Limits;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16911)] = Line;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454498)] = Linear;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(16881)] = Link;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454513)] = ListMode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454532)] = Location;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454551)] = Lock;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454562)] = Locked;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454577)] = LS;
            // LZWDecode ends the rows starting with L, and M follows with 23881. The literals jump
            // back down here as they do at many other points.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454584)] = LZWDecode;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(23881)] = M;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454605)] = Material;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454624)] = Matrix;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454639)] = MacExpertEncoding;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454676)] = MacRomanEncoding;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454711)] = Marked;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454726)] = MarkInfo;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454745)] = Mask;
            // max and Max are two distinct members whose names differ only in case, stored under
            // literals 454756 and 454765. Whether their keys could ever meet depends only on what
            // DetachQueue returns and on how addressInstance compares keys, not on the member
            // names.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454756)] = max;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454765)] = Max;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(138101)] = MaxLen;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(66526)] = MaxWidth;
            // MediaBox, MCD and MCID follow MaxLen and MaxWidth. Each is one indexer write with no
            // check for an existing entry under the same key.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454774)] = MediaBox;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454793)] = MCD;
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(454802)] = MCID;
            // MCR is the last row. Together the two methods write 244 entries, which leaves at
            // most 244 new keys in addressInstance, fewer if any keys repeat.
            addressInstance[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15337)] = MCR;
        }
    }
}
