/*
 * Fills the shared static versionCache with entries, each pairing the key that
 * FunctionResolver.OpenNode returns for an integer argument with one static member of PdfNames.
 * OrderMenuItem stores the members from Contents through Form, and QuoteSolution stores FormType
 * through MCR, so together they cover one run of member names in roughly alphabetical order.
 * Neither method calls the other or returns anything; their only effect is writing into
 * versionCache, which must exist before either runs. Each value is read from its member at the
 * moment of the call, so the members need their intended values before these methods are invoked.
 */
using System;
using System.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Core
{
    public partial class PdfNames

    {

        /// <summary>
        /// Writes the first block of entries, one assignment per member, with no branching and no
        /// return value. The integer passed to OpenNode on each line is all that decides that
        /// entry's key. Changing a number therefore moves a member to a different key without
        /// touching the member itself. versionCache has to be assigned before this runs, since the
        /// very first line already indexes into it.
        /// </summary>
        private static void OrderMenuItem()
    {
            // The key is whatever OpenNode(452235) returns, and the value is whatever Contents
            // holds right now, so a later lookup with an equal key yields that object. This line
            // writes through the indexer rather than calling Add. With a Dictionary, a repeated
            // key therefore replaces the earlier value instead of throwing.
            versionCache[FunctionResolver.OpenNode(452235)] = Contents;
            versionCache[FunctionResolver.OpenNode(452254)] = Coords;
            versionCache[FunctionResolver.OpenNode(14248)] = Count;
            // The four Courier members are separate entries with their own keys. Deleting one of
            // these lines drops only that member from the cache, and a lookup for its key then
            // finds nothing unless another line stores something under it.
            versionCache[FunctionResolver.OpenNode(23947)] = Courier;
            versionCache[FunctionResolver.OpenNode(70711)] = CourierBold;
            versionCache[FunctionResolver.OpenNode(70738)] = CourierOblique;
            versionCache[FunctionResolver.OpenNode(70771)] = CourierBoldOblique;
            // A small argument such as 250 is handled no differently from the six-digit ones; only
            // the value OpenNode returns for it matters.
            versionCache[FunctionResolver.OpenNode(250)] = CreationDate;
            versionCache[FunctionResolver.OpenNode(214)] = Creator;
            versionCache[FunctionResolver.OpenNode(452269)] = CreatorInfo;
            versionCache[FunctionResolver.OpenNode(13007)] = CropBox;
            versionCache[FunctionResolver.OpenNode(452294)] = Crypt;
            // Short names such as CS and CT are ordinary members here and get no special handling;
            // each is stored exactly as the longer names are.
            versionCache[FunctionResolver.OpenNode(452307)] = CS;
            versionCache[FunctionResolver.OpenNode(26398)] = CT;
            versionCache[FunctionResolver.OpenNode(452314)] = CuePoint;
            versionCache[FunctionResolver.OpenNode(452333)] = CuePoints;
            // This starts the D entries. As everywhere else, the member's current value goes under
            // the key produced from the number on the same line.
            versionCache[FunctionResolver.OpenNode(23570)] = D;
            versionCache[FunctionResolver.OpenNode(23867)] = DA;
            versionCache[FunctionResolver.OpenNode(72)] = Data;
            versionCache[FunctionResolver.OpenNode(452354)] = DC;
            versionCache[FunctionResolver.OpenNode(27269)] = DCTDecode;
            versionCache[FunctionResolver.OpenNode(452361)] = Deactivation;
            versionCache[FunctionResolver.OpenNode(452388)] = Decode;
            versionCache[FunctionResolver.OpenNode(452403)] = DecodeParms;
            versionCache[FunctionResolver.OpenNode(20711)] = Default;
            versionCache[FunctionResolver.OpenNode(452428)] = DefaultCryptFilter;
            versionCache[FunctionResolver.OpenNode(452467)] = DefaultCMYK;
            versionCache[FunctionResolver.OpenNode(452492)] = DefaultGray;
            versionCache[FunctionResolver.OpenNode(452517)] = DefaultRGB;
            versionCache[FunctionResolver.OpenNode(485)] = Desc;
            versionCache[FunctionResolver.OpenNode(78210)] = DescendantFonts;
            versionCache[FunctionResolver.OpenNode(66409)] = Descent;
            versionCache[FunctionResolver.OpenNode(452540)] = Dest;
            versionCache[FunctionResolver.OpenNode(452551)] = DestOutputProfile;
            versionCache[FunctionResolver.OpenNode(452588)] = Dests;
            // DeviceGray, DeviceRGB and DeviceCMYK are three independent entries, not one shared
            // entry, so each needs its own line to be found by its own key.
            versionCache[FunctionResolver.OpenNode(14906)] = DeviceGray;
            versionCache[FunctionResolver.OpenNode(14929)] = DeviceRGB;
            versionCache[FunctionResolver.OpenNode(14950)] = DeviceCMYK;
            versionCache[FunctionResolver.OpenNode(452601)] = Di;
            versionCache[FunctionResolver.OpenNode(452608)] = Differences;
            // Dissolve comes before Direction, out of alphabetical order, and this has no effect
            // on the result. Each assignment touches only its own key, so lines can be reordered
            // freely unless two produce an equal key, in which case the later line's member is the
            // one left in the cache.
            versionCache[FunctionResolver.OpenNode(452633)] = Dissolve;
            versionCache[FunctionResolver.OpenNode(452652)] = Direction;
            versionCache[FunctionResolver.OpenNode(452673)] = DisplayDocTitle;
            versionCache[FunctionResolver.OpenNode(452706)] = Div;
            versionCache[FunctionResolver.OpenNode(452715)] = DL;
            versionCache[FunctionResolver.OpenNode(452722)] = Dm;
            versionCache[FunctionResolver.OpenNode(452729)] = DocMDP;
            versionCache[FunctionResolver.OpenNode(452744)] = DocOpen;
            versionCache[FunctionResolver.OpenNode(452761)] = Domain;
            versionCache[FunctionResolver.OpenNode(452776)] = DP;
            versionCache[FunctionResolver.OpenNode(452783)] = Draft;
            versionCache[FunctionResolver.OpenNode(452796)] = DR;
            versionCache[FunctionResolver.OpenNode(452803)] = DS;
            versionCache[FunctionResolver.OpenNode(452810)] = Dur;
            versionCache[FunctionResolver.OpenNode(452819)] = Duplex;
            versionCache[FunctionResolver.OpenNode(1873)] = DuplexFlipShortEdge;
            versionCache[FunctionResolver.OpenNode(1834)] = DuplexFlipLongEdge;
            versionCache[FunctionResolver.OpenNode(134742)] = DV;
            versionCache[FunctionResolver.OpenNode(70481)] = DW;
            versionCache[FunctionResolver.OpenNode(26035)] = E;
            versionCache[FunctionResolver.OpenNode(452834)] = EA;
            versionCache[FunctionResolver.OpenNode(452841)] = EarlyChange;
            versionCache[FunctionResolver.OpenNode(452866)] = EF;
            versionCache[FunctionResolver.OpenNode(452873)] = EFF;
            versionCache[FunctionResolver.OpenNode(452882)] = EFOpen;
            versionCache[FunctionResolver.OpenNode(452897)] = Embedded;
            versionCache[FunctionResolver.OpenNode(452916)] = EmbeddedFile;
            versionCache[FunctionResolver.OpenNode(452943)] = EmbeddedFiles;
            versionCache[FunctionResolver.OpenNode(452972)] = Encode;
            versionCache[FunctionResolver.OpenNode(452987)] = EncodedByteAlign;
            versionCache[FunctionResolver.OpenNode(24812)] = Encoding;
            versionCache[FunctionResolver.OpenNode(453022)] = Encrypt;
            versionCache[FunctionResolver.OpenNode(453039)] = EncryptMetadata;
            versionCache[FunctionResolver.OpenNode(453072)] = EndOfBlock;
            versionCache[FunctionResolver.OpenNode(453095)] = EndOfLine;
            // Extend, Extensions, ExtensionLevel, ExtGState, Export, ExportState and Event are not
            // in strict alphabetical order either. The final contents of versionCache are the same
            // as long as every line stays in this block.
            versionCache[FunctionResolver.OpenNode(72671)] = Extend;
            versionCache[FunctionResolver.OpenNode(453116)] = Extensions;
            versionCache[FunctionResolver.OpenNode(1420)] = ExtensionLevel;
            versionCache[FunctionResolver.OpenNode(24906)] = ExtGState;
            versionCache[FunctionResolver.OpenNode(453139)] = Export;
            versionCache[FunctionResolver.OpenNode(88135)] = ExportState;
            versionCache[FunctionResolver.OpenNode(453154)] = Event;
            // F is followed by SetF and ClrF, which are distinct members with distinct keys, so
            // removing one of the three lines does not affect the other two.
            versionCache[FunctionResolver.OpenNode(463)] = F;
            versionCache[FunctionResolver.OpenNode(453167)] = SetF;
            versionCache[FunctionResolver.OpenNode(453178)] = ClrF;
            versionCache[FunctionResolver.OpenNode(453189)] = Far;
            versionCache[FunctionResolver.OpenNode(453198)] = FB;
            versionCache[FunctionResolver.OpenNode(453205)] = FC;
            versionCache[FunctionResolver.OpenNode(453212)] = FDecodeParms;
            versionCache[FunctionResolver.OpenNode(453239)] = FDF;
            // Ff, SetFf and ClrFf follow the same grouping as F, SetF and ClrF above, with one
            // assignment and one key for each member.
            versionCache[FunctionResolver.OpenNode(23993)] = Ff;
            versionCache[FunctionResolver.OpenNode(453248)] = SetFf;
            versionCache[FunctionResolver.OpenNode(453261)] = ClrFf;
            versionCache[FunctionResolver.OpenNode(453274)] = FFilter;
            versionCache[FunctionResolver.OpenNode(453291)] = Fields;
            versionCache[FunctionResolver.OpenNode(453306)] = FileAttachment;
            versionCache[FunctionResolver.OpenNode(453337)] = Filespec;
            versionCache[FunctionResolver.OpenNode(25088)] = Filter;
            versionCache[FunctionResolver.OpenNode(453356)] = First;
            versionCache[FunctionResolver.OpenNode(68836)] = FirstChar;
            versionCache[FunctionResolver.OpenNode(453369)] = FirstPage;
            // The Fit members list FitR before FitB. Because every line writes its own key, the
            // listing order does not change what the cache holds once the method ends.
            versionCache[FunctionResolver.OpenNode(449104)] = Fit;
            versionCache[FunctionResolver.OpenNode(449113)] = FitH;
            versionCache[FunctionResolver.OpenNode(449124)] = FitV;
            versionCache[FunctionResolver.OpenNode(449146)] = FitR;
            versionCache[FunctionResolver.OpenNode(449135)] = FitB;
            versionCache[FunctionResolver.OpenNode(449157)] = FitBH;
            versionCache[FunctionResolver.OpenNode(449170)] = FitBV;
            versionCache[FunctionResolver.OpenNode(453390)] = FitWindow;
            versionCache[FunctionResolver.OpenNode(453411)] = Flags;
            versionCache[FunctionResolver.OpenNode(453424)] = Flash;
            versionCache[FunctionResolver.OpenNode(453437)] = FlashVars;
            versionCache[FunctionResolver.OpenNode(453458)] = FlateDecode;
            versionCache[FunctionResolver.OpenNode(135128)] = Fo;
            versionCache[FunctionResolver.OpenNode(24878)] = Font;
            versionCache[FunctionResolver.OpenNode(453483)] = FontBBox;
            versionCache[FunctionResolver.OpenNode(453502)] = FontDescriptor;
            versionCache[FunctionResolver.OpenNode(453533)] = FontFile;
            versionCache[FunctionResolver.OpenNode(453552)] = FontFile2;
            versionCache[FunctionResolver.OpenNode(453573)] = FontFile3;
            versionCache[FunctionResolver.OpenNode(453594)] = FontMatrix;
            versionCache[FunctionResolver.OpenNode(66375)] = FontName;
            versionCache[FunctionResolver.OpenNode(453617)] = Foreground;
            // Form is the last entry of this method, and FormType opens QuoteSolution. Running
            // only OrderMenuItem therefore leaves every member from FormType onward out of the
            // cache.
            versionCache[FunctionResolver.OpenNode(14871)] = Form;
        }

        /// <summary>
        /// Writes the second block, continuing the run where OrderMenuItem stops. It depends on
        /// nothing written by OrderMenuItem, so the two can run in either order when none of their
        /// keys are equal. Running it again re-reads every member and overwrites its entry through
        /// the indexer, so a member changed in between would be stored with its new value.
        /// </summary>
        private static void QuoteSolution()
        {
            // FormType is the first write here. Like every line in both methods, it reads the
            // member at call time and does not keep a link that later tracks changes to the
            // member.
            versionCache[FunctionResolver.OpenNode(453640)] = FormType;
            versionCache[FunctionResolver.OpenNode(453659)] = FOV;
            versionCache[FunctionResolver.OpenNode(16224)] = FreeText;
            versionCache[FunctionResolver.OpenNode(453668)] = FRM;
            versionCache[FunctionResolver.OpenNode(453677)] = FS;
            versionCache[FunctionResolver.OpenNode(23240)] = FT;
            versionCache[FunctionResolver.OpenNode(1716)] = FullScreen;
            versionCache[FunctionResolver.OpenNode(453684)] = Function;
            versionCache[FunctionResolver.OpenNode(453703)] = Functions;
            versionCache[FunctionResolver.OpenNode(132169)] = FunctionType;
            versionCache[FunctionResolver.OpenNode(31840)] = Gamma;
            versionCache[FunctionResolver.OpenNode(453724)] = GBK;
            versionCache[FunctionResolver.OpenNode(453733)] = Glitter;
            versionCache[FunctionResolver.OpenNode(453750)] = GoTo;
            versionCache[FunctionResolver.OpenNode(453761)] = GoToE;
            versionCache[FunctionResolver.OpenNode(453774)] = GoToR;
            versionCache[FunctionResolver.OpenNode(453787)] = Group;
            // GTS_PDFA1, GTS_PDFX and GTS_PDFXVersion are member names taken as they stand,
            // underscores included. Each is stored under its own key like any other name.
            versionCache[FunctionResolver.OpenNode(520)] = GTS_PDFA1;
            versionCache[FunctionResolver.OpenNode(501)] = GTS_PDFX;
            versionCache[FunctionResolver.OpenNode(453800)] = GTS_PDFXVersion;
            // H and the numbered H2 to H6 members that follow are six separate entries, each keyed
            // from the number on its own line.
            versionCache[FunctionResolver.OpenNode(25777)] = H;
            versionCache[FunctionResolver.OpenNode(453833)] = H2;
            versionCache[FunctionResolver.OpenNode(453840)] = H3;
            versionCache[FunctionResolver.OpenNode(453847)] = H4;
            versionCache[FunctionResolver.OpenNode(453854)] = H5;
            versionCache[FunctionResolver.OpenNode(453861)] = H6;
            versionCache[FunctionResolver.OpenNode(453868)] = HAlign;
            versionCache[FunctionResolver.OpenNode(25039)] = Height;
            // Helv and Helvetica are different members with different keys, so a lookup by one key
            // never returns the other member.
            versionCache[FunctionResolver.OpenNode(23874)] = Helv;
            versionCache[FunctionResolver.OpenNode(23885)] = Helvetica;
            versionCache[FunctionResolver.OpenNode(70488)] = HelveticaBold;
            versionCache[FunctionResolver.OpenNode(70519)] = HelveticaOblique;
            versionCache[FunctionResolver.OpenNode(70556)] = HelveticaBoldOblique;
            versionCache[FunctionResolver.OpenNode(453883)] = Hid;
            versionCache[FunctionResolver.OpenNode(453892)] = Hide;
            versionCache[FunctionResolver.OpenNode(453903)] = HideMenubar;
            versionCache[FunctionResolver.OpenNode(453928)] = HideToolbar;
            versionCache[FunctionResolver.OpenNode(453953)] = HideWindowUI;
            versionCache[FunctionResolver.OpenNode(16284)] = Highlight;
            versionCache[FunctionResolver.OpenNode(453980)] = HOffset;
            versionCache[FunctionResolver.OpenNode(79210)] = I;
            versionCache[FunctionResolver.OpenNode(453997)] = IC;
            versionCache[FunctionResolver.OpenNode(33337)] = ICCBased;
            versionCache[FunctionResolver.OpenNode(25746)] = ID;
            // Identity, IdentityH and IdentityV each get their own entry. A lookup by IdentityH's
            // key returns IdentityH and not Identity.
            versionCache[FunctionResolver.OpenNode(454004)] = Identity;
            versionCache[FunctionResolver.OpenNode(454023)] = IdentityH;
            versionCache[FunctionResolver.OpenNode(454044)] = IdentityV;
            versionCache[FunctionResolver.OpenNode(454065)] = IF;
            // Image and its four variants, ImageB, ImageC, ImageI and ImageMask, are five
            // independent assignments.
            versionCache[FunctionResolver.OpenNode(12840)] = Image;
            versionCache[FunctionResolver.OpenNode(24976)] = ImageB;
            versionCache[FunctionResolver.OpenNode(24991)] = ImageC;
            versionCache[FunctionResolver.OpenNode(454072)] = ImageI;
            versionCache[FunctionResolver.OpenNode(454087)] = ImageMask;
            versionCache[FunctionResolver.OpenNode(454108)] = IN;
            versionCache[FunctionResolver.OpenNode(454115)] = Index;
            versionCache[FunctionResolver.OpenNode(79176)] = Indexed;
            versionCache[FunctionResolver.OpenNode(789)] = Info;
            versionCache[FunctionResolver.OpenNode(16379)] = Ink;
            versionCache[FunctionResolver.OpenNode(454128)] = InkList;
            versionCache[FunctionResolver.OpenNode(454145)] = Instances;
            // ImportData sits between Instances and Intent instead of in alphabetical place. As
            // elsewhere, this does not alter the resulting cache contents.
            versionCache[FunctionResolver.OpenNode(23043)] = ImportData;
            versionCache[FunctionResolver.OpenNode(19153)] = Intent;
            versionCache[FunctionResolver.OpenNode(18980)] = Interpolate;
            versionCache[FunctionResolver.OpenNode(454166)] = IsMap;
            versionCache[FunctionResolver.OpenNode(454179)] = IRT;
            versionCache[FunctionResolver.OpenNode(454188)] = ItalicAngle;
            versionCache[FunctionResolver.OpenNode(454213)] = IT;
            versionCache[FunctionResolver.OpenNode(454220)] = IX;
            // JavaScript and JS are distinct members with distinct keys, so both must stay to be
            // found by their respective keys.
            versionCache[FunctionResolver.OpenNode(23066)] = JavaScript;
            versionCache[FunctionResolver.OpenNode(454227)] = JBIG2Decode;
            versionCache[FunctionResolver.OpenNode(454252)] = JBIG2Globals;
            versionCache[FunctionResolver.OpenNode(454279)] = JPXDecode;
            versionCache[FunctionResolver.OpenNode(454300)] = JS;
            versionCache[FunctionResolver.OpenNode(134737)] = K;
            versionCache[FunctionResolver.OpenNode(195)] = Keywords;
            versionCache[FunctionResolver.OpenNode(23967)] = Kids;
            // L comes right after the K entries, and the later L-prefixed members each have
            // separate keys of their own.
            versionCache[FunctionResolver.OpenNode(454307)] = L;
            versionCache[FunctionResolver.OpenNode(454312)] = L2R;
            versionCache[FunctionResolver.OpenNode(79215)] = Lab;
            versionCache[FunctionResolver.OpenNode(454321)] = Lang;
            versionCache[FunctionResolver.OpenNode(454332)] = Language;
            versionCache[FunctionResolver.OpenNode(454351)] = Last;
            versionCache[FunctionResolver.OpenNode(70317)] = LastChar;
            versionCache[FunctionResolver.OpenNode(454362)] = LastPage;
            versionCache[FunctionResolver.OpenNode(22981)] = Launch;
            versionCache[FunctionResolver.OpenNode(66426)] = Leading;
            versionCache[FunctionResolver.OpenNode(454381)] = Lbl;
            versionCache[FunctionResolver.OpenNode(454390)] = LBody;
            versionCache[FunctionResolver.OpenNode(454403)] = LE;
            // Length and the numbered Length1, Length2 and Length3 members are four entries.
            // Dropping the plain Length line would not make any numbered one answer for its key.
            versionCache[FunctionResolver.OpenNode(454410)] = Length;
            versionCache[FunctionResolver.OpenNode(454425)] = Length1;
            versionCache[FunctionResolver.OpenNode(454442)] = Length2;
            versionCache[FunctionResolver.OpenNode(454459)] = Length3;
            versionCache[FunctionResolver.OpenNode(454476)] = LI;
            versionCache[FunctionResolver.OpenNode(454483)] = Limits;
            versionCache[FunctionResolver.OpenNode(16243)] = Line;
            versionCache[FunctionResolver.OpenNode(454498)] = Linear;
            versionCache[FunctionResolver.OpenNode(16213)] = Link;
            versionCache[FunctionResolver.OpenNode(454513)] = ListMode;
            versionCache[FunctionResolver.OpenNode(454532)] = Location;
            versionCache[FunctionResolver.OpenNode(454551)] = Lock;
            versionCache[FunctionResolver.OpenNode(454562)] = Locked;
            versionCache[FunctionResolver.OpenNode(454577)] = LS;
            versionCache[FunctionResolver.OpenNode(454584)] = LZWDecode;
            versionCache[FunctionResolver.OpenNode(23228)] = M;
            versionCache[FunctionResolver.OpenNode(454605)] = Material;
            versionCache[FunctionResolver.OpenNode(454624)] = Matrix;
            // MacExpertEncoding and MacRomanEncoding appear after Matrix, out of order. This
            // changes nothing, because each write is independent.
            versionCache[FunctionResolver.OpenNode(454639)] = MacExpertEncoding;
            versionCache[FunctionResolver.OpenNode(454676)] = MacRomanEncoding;
            versionCache[FunctionResolver.OpenNode(454711)] = Marked;
            versionCache[FunctionResolver.OpenNode(454726)] = MarkInfo;
            versionCache[FunctionResolver.OpenNode(454745)] = Mask;
            // max and Max differ only in case but are separate C# identifiers, since the language
            // is case-sensitive. Each is stored under the key from its own OpenNode argument,
            // 454756 and 454765 respectively.
            versionCache[FunctionResolver.OpenNode(454756)] = max;
            versionCache[FunctionResolver.OpenNode(454765)] = Max;
            versionCache[FunctionResolver.OpenNode(138101)] = MaxLen;
            versionCache[FunctionResolver.OpenNode(66526)] = MaxWidth;
            versionCache[FunctionResolver.OpenNode(454774)] = MediaBox;
            versionCache[FunctionResolver.OpenNode(454793)] = MCD;
            versionCache[FunctionResolver.OpenNode(454802)] = MCID;
            // MCR is the final write of the method. Once this line runs, versionCache holds an
            // entry for every member assigned above, and the method returns with no result.
            versionCache[FunctionResolver.OpenNode(26922)] = MCR;
        }

    }
}
