/*
 * Fills the static lookup syncObjectHandle of PdfNames. In each statement,
 * ClientSettings.CloneDirectory is called with a fixed number, and one static PdfNames member is
 * stored under the key it returns. DeployDatabase covers the members from Contents through Form,
 * and AddOutline continues from FormType through MCR, so both have to run before the whole run of
 * names is in the table. Neither method clears or reads the table first. Entries already present
 * stay, and each key written gets the member's value as read at that moment. syncObjectHandle must
 * exist before either method runs.
 */
using System;
using MivaFen.Mono;

namespace MivaFen.Core
{
    public partial class PdfNames
    {
        #region methods
        /// <summary>
        /// Stores the first part of the run, from Contents to Form, mostly in member-name order.
        /// Each PdfNames member is read when its own line executes, so the table gets whatever the
        /// member holds at that instant. If the member is reassigned later, the table does not see
        /// it through this method.
        /// </summary>
        private static void DeployDatabase()
        {
            // A null syncObjectHandle fails right here with a NullReferenceException, before any
            // entry is written. If CloneDirectory or the indexer throws on any later line, the
            // method stops there, and the entries written by earlier lines stay in the table.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(451928)] = PdfNames.Contents;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(451947)] = PdfNames.Coords;
            // Lines follow the member names, not the numbers: 14248 and 24458 come after 451947.
            // The position of a line says nothing about its key; only the number passed to
            // CloneDirectory decides it.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(14248)] = PdfNames.Count;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(24458)] = PdfNames.Courier;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70580)] = PdfNames.CourierBold;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70607)] = PdfNames.CourierOblique;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70640)] = PdfNames.CourierBoldOblique;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(250)] = PdfNames.CreationDate;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(214)] = PdfNames.Creator;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(451962)] = PdfNames.CreatorInfo;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(13007)] = PdfNames.CropBox;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(451987)] = PdfNames.Crypt;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452000)] = PdfNames.CS;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(26920)] = PdfNames.CT;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452007)] = PdfNames.CuePoint;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452026)] = PdfNames.CuePoints;
            // One- and two-letter members are stored the same way as the rest. The key never
            // involves the member's name, so renaming a member here leaves its entry's key
            // unchanged.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(24081)] = PdfNames.D;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(24378)] = PdfNames.DA;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(72)] = PdfNames.Data;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452047)] = PdfNames.DC;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(27138)] = PdfNames.DCTDecode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452054)] = PdfNames.Deactivation;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452081)] = PdfNames.Decode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452096)] = PdfNames.DecodeParms;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(21237)] = PdfNames.Default;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452121)] = PdfNames.DefaultCryptFilter;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452160)] = PdfNames.DefaultCMYK;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452185)] = PdfNames.DefaultGray;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452210)] = PdfNames.DefaultRGB;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(485)] = PdfNames.Desc;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(78251)] = PdfNames.DescendantFonts;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(66278)] = PdfNames.Descent;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452233)] = PdfNames.Dest;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452244)] = PdfNames.DestOutputProfile;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452281)] = PdfNames.Dests;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(15432)] = PdfNames.DeviceGray;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(15455)] = PdfNames.DeviceRGB;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(15476)] = PdfNames.DeviceCMYK;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452294)] = PdfNames.Di;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452301)] = PdfNames.Differences;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452326)] = PdfNames.Dissolve;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452345)] = PdfNames.Direction;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452366)] = PdfNames.DisplayDocTitle;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452399)] = PdfNames.Div;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452408)] = PdfNames.DL;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452415)] = PdfNames.Dm;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452422)] = PdfNames.DocMDP;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452437)] = PdfNames.DocOpen;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452454)] = PdfNames.Domain;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452469)] = PdfNames.DP;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452476)] = PdfNames.Draft;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452489)] = PdfNames.DR;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452496)] = PdfNames.DS;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452503)] = PdfNames.Dur;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452512)] = PdfNames.Duplex;
            // DuplexFlipShortEdge is written before DuplexFlipLongEdge, against name order. Line
            // order only matters if two calls return equal keys. With an overwriting indexer, the
            // later line's value is then the one left in the table.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(1873)] = PdfNames.DuplexFlipShortEdge;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(1834)] = PdfNames.DuplexFlipLongEdge;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(134838)] = PdfNames.DV;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70350)] = PdfNames.DW;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(26557)] = PdfNames.E;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452527)] = PdfNames.EA;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452534)] = PdfNames.EarlyChange;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452559)] = PdfNames.EF;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452566)] = PdfNames.EFF;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452575)] = PdfNames.EFOpen;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452590)] = PdfNames.Embedded;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452609)] = PdfNames.EmbeddedFile;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452636)] = PdfNames.EmbeddedFiles;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452665)] = PdfNames.Encode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452680)] = PdfNames.EncodedByteAlign;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(25323)] = PdfNames.Encoding;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452715)] = PdfNames.Encrypt;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452732)] = PdfNames.EncryptMetadata;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452765)] = PdfNames.EndOfBlock;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452788)] = PdfNames.EndOfLine;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(72540)] = PdfNames.Extend;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452809)] = PdfNames.Extensions;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(1420)] = PdfNames.ExtensionLevel;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(25417)] = PdfNames.ExtGState;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452832)] = PdfNames.Export;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(88050)] = PdfNames.ExportState;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452847)] = PdfNames.Event;
            // SetF and ClrF sit directly after F rather than in their alphabetical places, keeping
            // the three F names together. Ff, SetFf and ClrFf are grouped the same way a few lines
            // below.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(463)] = PdfNames.F;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452860)] = PdfNames.SetF;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452871)] = PdfNames.ClrF;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452882)] = PdfNames.Far;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452891)] = PdfNames.FB;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452898)] = PdfNames.FC;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452905)] = PdfNames.FDecodeParms;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452932)] = PdfNames.FDF;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(24504)] = PdfNames.Ff;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452941)] = PdfNames.SetFf;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452954)] = PdfNames.ClrFf;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452967)] = PdfNames.FFilter;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452984)] = PdfNames.Fields;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(452999)] = PdfNames.FileAttachment;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453030)] = PdfNames.Filespec;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(25610)] = PdfNames.Filter;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453049)] = PdfNames.First;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(68705)] = PdfNames.FirstChar;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453062)] = PdfNames.FirstPage;
            // The Fit group is written as Fit, FitH, FitV, FitR, FitB, FitBH, FitBV, and FitR's
            // number is larger than FitB's. Neither ordering affects lookups while the keys stay
            // distinct.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(448797)] = PdfNames.Fit;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(448806)] = PdfNames.FitH;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(448817)] = PdfNames.FitV;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(448839)] = PdfNames.FitR;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(448828)] = PdfNames.FitB;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(448850)] = PdfNames.FitBH;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(448863)] = PdfNames.FitBV;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453083)] = PdfNames.FitWindow;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453104)] = PdfNames.Flags;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453117)] = PdfNames.Flash;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453130)] = PdfNames.FlashVars;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453151)] = PdfNames.FlateDecode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(135224)] = PdfNames.Fo;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(25389)] = PdfNames.Font;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453176)] = PdfNames.FontBBox;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453195)] = PdfNames.FontDescriptor;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453226)] = PdfNames.FontFile;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453245)] = PdfNames.FontFile2;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453266)] = PdfNames.FontFile3;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453287)] = PdfNames.FontMatrix;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(66244)] = PdfNames.FontName;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453310)] = PdfNames.Foreground;
            // Form is the last entry this method writes. FormType, the next name in the run, opens
            // AddOutline, so the run is only complete once both methods have executed.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(14729)] = PdfNames.Form;

        }

        /// <summary>
        /// Adds the members from FormType through MCR to the same table, one statement per entry.
        /// The same rules apply: no clearing, no checks, and values read at call time. It never
        /// reads the entries DeployDatabase writes, so the two can run in either order, unless they
        /// produce a shared key. In that case the method that runs second decides the stored value.
        /// </summary>
        private static void AddOutline()
        {

            // As in DeployDatabase, a null syncObjectHandle throws here before this method writes
            // anything. An exception on a later line leaves the earlier entries from this method
            // in place.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453333)] = PdfNames.FormType;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453352)] = PdfNames.FOV;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(16750)] = PdfNames.FreeText;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453361)] = PdfNames.FRM;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453370)] = PdfNames.FS;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(23751)] = PdfNames.FT;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(1716)] = PdfNames.FullScreen;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453377)] = PdfNames.Function;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453396)] = PdfNames.Functions;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(132265)] = PdfNames.FunctionType;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(31709)] = PdfNames.Gamma;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453417)] = PdfNames.GBK;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453426)] = PdfNames.Glitter;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453443)] = PdfNames.GoTo;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453454)] = PdfNames.GoToE;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453467)] = PdfNames.GoToR;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453480)] = PdfNames.Group;
            // Members with underscores in their names, such as GTS_PDFA1, are handled like every
            // other line. The key still comes only from the number given to CloneDirectory.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(520)] = PdfNames.GTS_PDFA1;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(501)] = PdfNames.GTS_PDFX;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453493)] = PdfNames.GTS_PDFXVersion;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(26299)] = PdfNames.H;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453526)] = PdfNames.H2;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453533)] = PdfNames.H3;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453540)] = PdfNames.H4;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453547)] = PdfNames.H5;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453554)] = PdfNames.H6;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453561)] = PdfNames.HAlign;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(25550)] = PdfNames.Height;
            // Helv and Helvetica are separate members with separate numbers, so each has its own
            // entry even if the two members hold equal values.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(24385)] = PdfNames.Helv;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(24396)] = PdfNames.Helvetica;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70357)] = PdfNames.HelveticaBold;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70388)] = PdfNames.HelveticaOblique;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70425)] = PdfNames.HelveticaBoldOblique;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453576)] = PdfNames.Hid;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453585)] = PdfNames.Hide;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453596)] = PdfNames.HideMenubar;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453621)] = PdfNames.HideToolbar;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453646)] = PdfNames.HideWindowUI;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(16810)] = PdfNames.Highlight;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453673)] = PdfNames.HOffset;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(78116)] = PdfNames.I;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453690)] = PdfNames.IC;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(33206)] = PdfNames.ICCBased;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(26268)] = PdfNames.ID;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453697)] = PdfNames.Identity;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453716)] = PdfNames.IdentityH;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453737)] = PdfNames.IdentityV;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453758)] = PdfNames.IF;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(12840)] = PdfNames.Image;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(25487)] = PdfNames.ImageB;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(25502)] = PdfNames.ImageC;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453765)] = PdfNames.ImageI;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453780)] = PdfNames.ImageMask;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453801)] = PdfNames.IN;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453808)] = PdfNames.Index;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(78082)] = PdfNames.Indexed;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(789)] = PdfNames.Info;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(16905)] = PdfNames.Ink;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453821)] = PdfNames.InkList;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453838)] = PdfNames.Instances;
            // ImportData comes after Instances rather than in name order. As elsewhere, this
            // affects the outcome only if two keys coincide.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(23554)] = PdfNames.ImportData;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(19679)] = PdfNames.Intent;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(19506)] = PdfNames.Interpolate;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453859)] = PdfNames.IsMap;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453872)] = PdfNames.IRT;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453881)] = PdfNames.ItalicAngle;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453906)] = PdfNames.IT;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453913)] = PdfNames.IX;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(23577)] = PdfNames.JavaScript;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453920)] = PdfNames.JBIG2Decode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453945)] = PdfNames.JBIG2Globals;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453972)] = PdfNames.JPXDecode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(453993)] = PdfNames.JS;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(134833)] = PdfNames.K;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(195)] = PdfNames.Keywords;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(24478)] = PdfNames.Kids;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454000)] = PdfNames.L;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454005)] = PdfNames.L2R;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(78121)] = PdfNames.Lab;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454014)] = PdfNames.Lang;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454025)] = PdfNames.Language;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454044)] = PdfNames.Last;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(70186)] = PdfNames.LastChar;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454055)] = PdfNames.LastPage;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(23492)] = PdfNames.Launch;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(66295)] = PdfNames.Leading;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454074)] = PdfNames.Lbl;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454083)] = PdfNames.LBody;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454096)] = PdfNames.LE;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454103)] = PdfNames.Length;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454118)] = PdfNames.Length1;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454135)] = PdfNames.Length2;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454152)] = PdfNames.Length3;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454169)] = PdfNames.LI;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454176)] = PdfNames.Limits;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(16769)] = PdfNames.Line;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454191)] = PdfNames.Linear;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(16739)] = PdfNames.Link;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454206)] = PdfNames.ListMode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454225)] = PdfNames.Location;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454244)] = PdfNames.Lock;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454255)] = PdfNames.Locked;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454270)] = PdfNames.LS;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454277)] = PdfNames.LZWDecode;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(23739)] = PdfNames.M;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454298)] = PdfNames.Material;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454317)] = PdfNames.Matrix;
            // MacExpertEncoding and MacRomanEncoding follow Matrix rather than preceding it. The
            // position changes nothing about the keys they are stored under.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454332)] = PdfNames.MacExpertEncoding;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454369)] = PdfNames.MacRomanEncoding;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454404)] = PdfNames.Marked;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454419)] = PdfNames.MarkInfo;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454438)] = PdfNames.Mask;
            // max and Max are different members that differ only in letter case, and each is
            // stored under its own number. If both calls returned the same key, Max, being written
            // second, would be what remains under an overwriting indexer.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454449)] = PdfNames.max;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454458)] = PdfNames.Max;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(138197)] = PdfNames.MaxLen;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(66395)] = PdfNames.MaxWidth;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454467)] = PdfNames.MediaBox;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454486)] = PdfNames.MCD;
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(454495)] = PdfNames.MCID;
            // MCR is the final entry of AddOutline. The method returns right after it, leaving in
            // the table every entry from its lines that was written without an exception.
            PdfNames.syncObjectHandle[ClientSettings.CloneDirectory(15195)] = PdfNames.MCR;
        }

        #endregion

    }
}
