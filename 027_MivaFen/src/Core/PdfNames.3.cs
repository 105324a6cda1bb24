/*
 * Fills the shared static table syncObjectHandle so that code holding a key can get back one of
 * the PdfNames static objects. Each key is the result of ClientSettings.CloneDirectory for the
 * fixed integer argument written beside it, so which key stands for which name depends wholly on
 * that method and those arguments. The work is split over two private static methods writing into
 * the same table: ListPage covers Metadata through Reference, and DisconnectFile covers Registry
 * through TrueType. Both must have run before lookups for names in both ranges can succeed.
 */
using System;
using MivaFen.Core;
using MivaFen.Mono;

namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// Adds the first part of the table, from Metadata to Reference. Each statement evaluates
        /// CloneDirectory with its argument to form the key, then reads the PdfNames field and
        /// stores it under that key. The field is read at the moment of the call, so a field not
        /// yet assigned would be stored in whatever state it then has. Worked example: once this
        /// runs, reading syncObjectHandle with the key that CloneDirectory(16393) yields returns
        /// PdfNames.N, provided no later statement writes to that same key.
        /// </summary>
        private static void ListPage() {
            syncObjectHandle[ClientSettings.CloneDirectory(454506)] = PdfNames.Metadata;
            // min and Min differ only in letter case, yet each gets its own call with its own
            // argument (454525 versus 454534), so they become two separate entries. A lookup must
            // use the exact key for the one it wants rather than expect the two names to share an
            // entry.
            syncObjectHandle[ClientSettings.CloneDirectory(454525)] = PdfNames.min;
            syncObjectHandle[ClientSettings.CloneDirectory(454534)] = PdfNames.Min;
            syncObjectHandle[ClientSettings.CloneDirectory(70323)] = PdfNames.MissingWidth;
            syncObjectHandle[ClientSettings.CloneDirectory(24364)] = PdfNames.MK;
            syncObjectHandle[ClientSettings.CloneDirectory(454543)] = PdfNames.MMType1;
            syncObjectHandle[ClientSettings.CloneDirectory(277)] = PdfNames.ModDate;
            syncObjectHandle[ClientSettings.CloneDirectory(454560)] = PdfNames.MR;
            syncObjectHandle[ClientSettings.CloneDirectory(454567)] = PdfNames.MS;
            syncObjectHandle[ClientSettings.CloneDirectory(73690)] = PdfNames.Multiply;
            syncObjectHandle[ClientSettings.CloneDirectory(16393)] = PdfNames.N;
            // n0 through n4 are entered one statement at a time, and a lookup for any of them
            // works only because each has its own line here. Nothing in this method builds entries
            // in a loop, so another name of this kind would need its own added statement.
            syncObjectHandle[ClientSettings.CloneDirectory(454574)] = PdfNames.n0;
            syncObjectHandle[ClientSettings.CloneDirectory(454581)] = PdfNames.n1;
            syncObjectHandle[ClientSettings.CloneDirectory(138190)] = PdfNames.n2;
            syncObjectHandle[ClientSettings.CloneDirectory(454588)] = PdfNames.n3;
            syncObjectHandle[ClientSettings.CloneDirectory(454595)] = PdfNames.n4;
            syncObjectHandle[ClientSettings.CloneDirectory(454602)] = PdfNames.NA;
            syncObjectHandle[ClientSettings.CloneDirectory(24310)] = PdfNames.Name;
            syncObjectHandle[ClientSettings.CloneDirectory(454609)] = PdfNames.Named;
            syncObjectHandle[ClientSettings.CloneDirectory(454622)] = PdfNames.Names;
            syncObjectHandle[ClientSettings.CloneDirectory(454635)] = PdfNames.Navigation;
            syncObjectHandle[ClientSettings.CloneDirectory(454658)] = PdfNames.NavigationPane;
            syncObjectHandle[ClientSettings.CloneDirectory(454689)] = PdfNames.Near;
            syncObjectHandle[ClientSettings.CloneDirectory(16188)] = PdfNames.NeedAppearances;
            syncObjectHandle[ClientSettings.CloneDirectory(454700)] = PdfNames.NewWindow;
            syncObjectHandle[ClientSettings.CloneDirectory(454721)] = PdfNames.Next;
            syncObjectHandle[ClientSettings.CloneDirectory(454732)] = PdfNames.NextPage;
            syncObjectHandle[ClientSettings.CloneDirectory(23776)] = PdfNames.NM;
            syncObjectHandle[ClientSettings.CloneDirectory(1806)] = PdfNames.None;
            syncObjectHandle[ClientSettings.CloneDirectory(454751)] = PdfNames.NonFullScreenPageMode;
            syncObjectHandle[ClientSettings.CloneDirectory(454796)] = PdfNames.NonStruct;
            syncObjectHandle[ClientSettings.CloneDirectory(454817)] = PdfNames.Note;
            syncObjectHandle[ClientSettings.CloneDirectory(2031)] = PdfNames.NumCopies;
            syncObjectHandle[ClientSettings.CloneDirectory(454828)] = PdfNames.Nums;
            // Single-letter names such as O, P, Q and R, and later S and T, are entered the same
            // way as longer ones. The key comes only from the argument, so the length of the name
            // plays no part in how its entry is found.
            syncObjectHandle[ClientSettings.CloneDirectory(12787)] = PdfNames.O;
            syncObjectHandle[ClientSettings.CloneDirectory(454839)] = PdfNames.Obj;
            syncObjectHandle[ClientSettings.CloneDirectory(15204)] = PdfNames.OBJR;
            syncObjectHandle[ClientSettings.CloneDirectory(454848)] = PdfNames.ObjStm;
            syncObjectHandle[ClientSettings.CloneDirectory(454863)] = PdfNames.OC;
            syncObjectHandle[ClientSettings.CloneDirectory(12739)] = PdfNames.OCG;
            syncObjectHandle[ClientSettings.CloneDirectory(454870)] = PdfNames.OCGs;
            syncObjectHandle[ClientSettings.CloneDirectory(12748)] = PdfNames.OCMD;
            syncObjectHandle[ClientSettings.CloneDirectory(454881)] = PdfNames.OCProperties;
            // Off and OFF again differ only by case and use separate arguments (132740 and 87997),
            // with ON following from 87990. Nothing here folds case, so code that reads one of
            // these entries must pick the key for that exact spelling.
            syncObjectHandle[ClientSettings.CloneDirectory(132740)] = PdfNames.Off;
            syncObjectHandle[ClientSettings.CloneDirectory(87997)] = PdfNames.OFF;
            syncObjectHandle[ClientSettings.CloneDirectory(87990)] = PdfNames.ON;
            syncObjectHandle[ClientSettings.CloneDirectory(14307)] = PdfNames.OneColumn;
            syncObjectHandle[ClientSettings.CloneDirectory(454908)] = PdfNames.Open;
            syncObjectHandle[ClientSettings.CloneDirectory(454919)] = PdfNames.OpenAction;
            // OP and op form another case-only pair, with keys from 73667 and 73674, and OPM
            // follows from 73681. These stay three distinct statements, because giving two of them
            // the same key would let the later write replace the earlier entry and leave one name
            // without its object.
            syncObjectHandle[ClientSettings.CloneDirectory(73667)] = PdfNames.OP;
            syncObjectHandle[ClientSettings.CloneDirectory(73674)] = PdfNames.op;
            syncObjectHandle[ClientSettings.CloneDirectory(73681)] = PdfNames.OPM;
            syncObjectHandle[ClientSettings.CloneDirectory(454942)] = PdfNames.Opt;
            syncObjectHandle[ClientSettings.CloneDirectory(132714)] = PdfNames.Order;
            syncObjectHandle[ClientSettings.CloneDirectory(454951)] = PdfNames.Ordering;
            syncObjectHandle[ClientSettings.CloneDirectory(454970)] = PdfNames.Oscillating;
            syncObjectHandle[ClientSettings.CloneDirectory(454995)] = PdfNames.Outlines;
            syncObjectHandle[ClientSettings.CloneDirectory(625)] = PdfNames.OutputCondition;
            syncObjectHandle[ClientSettings.CloneDirectory(658)] = PdfNames.OutputConditionIdentifier;
            syncObjectHandle[ClientSettings.CloneDirectory(455014)] = PdfNames.OutputIntent;
            syncObjectHandle[ClientSettings.CloneDirectory(455041)] = PdfNames.OutputIntents;
            syncObjectHandle[ClientSettings.CloneDirectory(820)] = PdfNames.P;
            syncObjectHandle[ClientSettings.CloneDirectory(455070)] = PdfNames.Page;
            syncObjectHandle[ClientSettings.CloneDirectory(455081)] = PdfNames.PageLabels;
            syncObjectHandle[ClientSettings.CloneDirectory(14440)] = PdfNames.PageLayout;
            syncObjectHandle[ClientSettings.CloneDirectory(455104)] = PdfNames.PageMode;
            syncObjectHandle[ClientSettings.CloneDirectory(455123)] = PdfNames.Pages;
            syncObjectHandle[ClientSettings.CloneDirectory(455136)] = PdfNames.PaintType;
            syncObjectHandle[ClientSettings.CloneDirectory(455157)] = PdfNames.Panose;
            syncObjectHandle[ClientSettings.CloneDirectory(455172)] = PdfNames.Params;
            syncObjectHandle[ClientSettings.CloneDirectory(24489)] = PdfNames.Parent;
            syncObjectHandle[ClientSettings.CloneDirectory(455187)] = PdfNames.ParentTree;
            syncObjectHandle[ClientSettings.CloneDirectory(455210)] = PdfNames.PassContextClick;
            syncObjectHandle[ClientSettings.CloneDirectory(15499)] = PdfNames.Pattern;
            syncObjectHandle[ClientSettings.CloneDirectory(23020)] = PdfNames.PatternType;
            syncObjectHandle[ClientSettings.CloneDirectory(455245)] = PdfNames.PC;
            syncObjectHandle[ClientSettings.CloneDirectory(71430)] = PdfNames.PDF;
            syncObjectHandle[ClientSettings.CloneDirectory(455252)] = PdfNames.PdfDocEncoding;
            syncObjectHandle[ClientSettings.CloneDirectory(19780)] = PdfNames.Perceptual;
            syncObjectHandle[ClientSettings.CloneDirectory(455283)] = PdfNames.Perms;
            syncObjectHandle[ClientSettings.CloneDirectory(455296)] = PdfNames.Pg;
            syncObjectHandle[ClientSettings.CloneDirectory(455303)] = PdfNames.PI;
            syncObjectHandle[ClientSettings.CloneDirectory(455310)] = PdfNames.PlayCount;
            syncObjectHandle[ClientSettings.CloneDirectory(455331)] = PdfNames.PO;
            syncObjectHandle[ClientSettings.CloneDirectory(455338)] = PdfNames.Polygon;
            syncObjectHandle[ClientSettings.CloneDirectory(455355)] = PdfNames.PolyLine;
            syncObjectHandle[ClientSettings.CloneDirectory(16914)] = PdfNames.Popup;
            syncObjectHandle[ClientSettings.CloneDirectory(455374)] = PdfNames.Position;
            syncObjectHandle[ClientSettings.CloneDirectory(455393)] = PdfNames.Predictor;
            syncObjectHandle[ClientSettings.CloneDirectory(455414)] = PdfNames.Preferred;
            syncObjectHandle[ClientSettings.CloneDirectory(455435)] = PdfNames.Presentation;
            syncObjectHandle[ClientSettings.CloneDirectory(455462)] = PdfNames.PreserveRB;
            syncObjectHandle[ClientSettings.CloneDirectory(455485)] = PdfNames.Prev;
            syncObjectHandle[ClientSettings.CloneDirectory(455496)] = PdfNames.PrevPage;
            syncObjectHandle[ClientSettings.CloneDirectory(455515)] = PdfNames.Print;
            syncObjectHandle[ClientSettings.CloneDirectory(455528)] = PdfNames.PrintArea;
            syncObjectHandle[ClientSettings.CloneDirectory(455549)] = PdfNames.PrintClip;
            syncObjectHandle[ClientSettings.CloneDirectory(455570)] = PdfNames.PrintPageRange;
            syncObjectHandle[ClientSettings.CloneDirectory(455601)] = PdfNames.PrintScaling;
            syncObjectHandle[ClientSettings.CloneDirectory(88027)] = PdfNames.PrintState;
            syncObjectHandle[ClientSettings.CloneDirectory(455628)] = PdfNames.Private;
            syncObjectHandle[ClientSettings.CloneDirectory(25517)] = PdfNames.ProcSet;
            syncObjectHandle[ClientSettings.CloneDirectory(231)] = PdfNames.Producer;
            syncObjectHandle[ClientSettings.CloneDirectory(25455)] = PdfNames.Properties;
            syncObjectHandle[ClientSettings.CloneDirectory(18834)] = PdfNames.PS;
            syncObjectHandle[ClientSettings.CloneDirectory(455645)] = PdfNames.PushPin;
            syncObjectHandle[ClientSettings.CloneDirectory(455662)] = PdfNames.PV;
            syncObjectHandle[ClientSettings.CloneDirectory(137899)] = PdfNames.Q;
            syncObjectHandle[ClientSettings.CloneDirectory(455669)] = PdfNames.QuadPoints;
            syncObjectHandle[ClientSettings.CloneDirectory(455692)] = PdfNames.Quote;
            syncObjectHandle[ClientSettings.CloneDirectory(13133)] = PdfNames.R;
            syncObjectHandle[ClientSettings.CloneDirectory(455705)] = PdfNames.R2L;
            syncObjectHandle[ClientSettings.CloneDirectory(455714)] = PdfNames.Range;
            syncObjectHandle[ClientSettings.CloneDirectory(455727)] = PdfNames.RC;
            syncObjectHandle[ClientSettings.CloneDirectory(455734)] = PdfNames.RBGroups;
            syncObjectHandle[ClientSettings.CloneDirectory(455753)] = PdfNames.Reason;
            syncObjectHandle[ClientSettings.CloneDirectory(455768)] = PdfNames.Recipients;
            syncObjectHandle[ClientSettings.CloneDirectory(24332)] = PdfNames.Rect;
            // Reference is the last entry written by ListPage, and Registry, the next one in
            // sequence, starts DisconnectFile. A name in this first range is therefore available
            // only after ListPage has run, whatever DisconnectFile has done.
            syncObjectHandle[ClientSettings.CloneDirectory(455791)] = PdfNames.Reference;
        }
        /// <summary>
        /// Adds the rest of the table, from Registry through TrueType, the same way ListPage does:
        /// one assignment per name, each keyed by CloneDirectory's result for its argument. It
        /// writes into the same syncObjectHandle, so calling only one of the two methods leaves the
        /// other range's names without entries from this code.
        /// </summary>
        private static void DisconnectFile() {
            syncObjectHandle[ClientSettings.CloneDirectory(455812)] = PdfNames.Registry;
            syncObjectHandle[ClientSettings.CloneDirectory(762)] = PdfNames.RegistryName;
            syncObjectHandle[ClientSettings.CloneDirectory(19694)] = PdfNames.RelativeColorimetric;
            syncObjectHandle[ClientSettings.CloneDirectory(455831)] = PdfNames.Rendition;
            syncObjectHandle[ClientSettings.CloneDirectory(23533)] = PdfNames.ResetForm;
            syncObjectHandle[ClientSettings.CloneDirectory(455852)] = PdfNames.Resources;
            syncObjectHandle[ClientSettings.CloneDirectory(21508)] = PdfNames.RI;
            syncObjectHandle[ClientSettings.CloneDirectory(455873)] = PdfNames.RichMedia;
            // Each of the RichMedia names from RichMedia through RichMediaWindow has its own
            // statement and its own argument, and none is derived from another. Renaming or
            // removing one therefore touches only its own line and leaves the other entries as
            // they are.
            syncObjectHandle[ClientSettings.CloneDirectory(455894)] = PdfNames.RichMediaActivation;
            syncObjectHandle[ClientSettings.CloneDirectory(455935)] = PdfNames.RichMediaAnimation;
            syncObjectHandle[ClientSettings.CloneDirectory(455974)] = PdfNames.RichMediaCommand;
            syncObjectHandle[ClientSettings.CloneDirectory(456009)] = PdfNames.RichMediaConfiguration;
            syncObjectHandle[ClientSettings.CloneDirectory(456056)] = PdfNames.RichMediaContent;
            syncObjectHandle[ClientSettings.CloneDirectory(456091)] = PdfNames.RichMediaDeactivation;
            syncObjectHandle[ClientSettings.CloneDirectory(456136)] = PdfNames.RichMediaExecute;
            syncObjectHandle[ClientSettings.CloneDirectory(456171)] = PdfNames.RichMediaInstance;
            syncObjectHandle[ClientSettings.CloneDirectory(456208)] = PdfNames.RichMediaParams;
            syncObjectHandle[ClientSettings.CloneDirectory(456241)] = PdfNames.RichMediaPosition;
            syncObjectHandle[ClientSettings.CloneDirectory(456278)] = PdfNames.RichMediaPresentation;
            syncObjectHandle[ClientSettings.CloneDirectory(456323)] = PdfNames.RichMediaSettings;
            syncObjectHandle[ClientSettings.CloneDirectory(456360)] = PdfNames.RichMediaWindow;
            syncObjectHandle[ClientSettings.CloneDirectory(456393)] = PdfNames.RM;
            syncObjectHandle[ClientSettings.CloneDirectory(456400)] = PdfNames.RoleMap;
            syncObjectHandle[ClientSettings.CloneDirectory(456417)] = PdfNames.Root;
            syncObjectHandle[ClientSettings.CloneDirectory(71439)] = PdfNames.Rotate;
            syncObjectHandle[ClientSettings.CloneDirectory(456428)] = PdfNames.Rows;
            syncObjectHandle[ClientSettings.CloneDirectory(24140)] = PdfNames.RT;
            syncObjectHandle[ClientSettings.CloneDirectory(456439)] = PdfNames.RunLengthDecode;
            syncObjectHandle[ClientSettings.CloneDirectory(456472)] = PdfNames.RV;
            // S is written before Saturation, SA and SC, so the statements do not follow strict
            // sort order within a letter. That is harmless, because entries are stored and found
            // by key, not by position, and a new name can be added at any point in the method.
            syncObjectHandle[ClientSettings.CloneDirectory(496)] = PdfNames.S;
            syncObjectHandle[ClientSettings.CloneDirectory(19803)] = PdfNames.Saturation;
            syncObjectHandle[ClientSettings.CloneDirectory(456479)] = PdfNames.SA;
            syncObjectHandle[ClientSettings.CloneDirectory(456486)] = PdfNames.SC;
            syncObjectHandle[ClientSettings.CloneDirectory(456493)] = PdfNames.Schema;
            syncObjectHandle[ClientSettings.CloneDirectory(73709)] = PdfNames.Screen;
            syncObjectHandle[ClientSettings.CloneDirectory(456508)] = PdfNames.Scripts;
            syncObjectHandle[ClientSettings.CloneDirectory(456525)] = PdfNames.Sect;
            syncObjectHandle[ClientSettings.CloneDirectory(22416)] = PdfNames.Separation;
            syncObjectHandle[ClientSettings.CloneDirectory(456536)] = PdfNames.SetOCGState;
            syncObjectHandle[ClientSettings.CloneDirectory(456561)] = PdfNames.Settings;
            syncObjectHandle[ClientSettings.CloneDirectory(25438)] = PdfNames.Shading;
            syncObjectHandle[ClientSettings.CloneDirectory(456580)] = PdfNames.ShadingType;
            syncObjectHandle[ClientSettings.CloneDirectory(456605)] = PdfNames.ShiftJIS;
            // Sig, SigFlags and SigRef share a prefix but are separate keys from separate
            // arguments. The key for Sig does not match or stand in for the longer names, so each
            // must be looked up by its own key.
            syncObjectHandle[ClientSettings.CloneDirectory(24540)] = PdfNames.Sig;
            syncObjectHandle[ClientSettings.CloneDirectory(456626)] = PdfNames.SigFlags;
            syncObjectHandle[ClientSettings.CloneDirectory(456645)] = PdfNames.SigRef;
            syncObjectHandle[ClientSettings.CloneDirectory(1817)] = PdfNames.Simplex;
            syncObjectHandle[ClientSettings.CloneDirectory(14284)] = PdfNames.SinglePage;
            syncObjectHandle[ClientSettings.CloneDirectory(26562)] = PdfNames.Size;
            syncObjectHandle[ClientSettings.CloneDirectory(18968)] = PdfNames.SMask;
            syncObjectHandle[ClientSettings.CloneDirectory(456660)] = PdfNames.Sort;
            syncObjectHandle[ClientSettings.CloneDirectory(23507)] = PdfNames.Sound;
            syncObjectHandle[ClientSettings.CloneDirectory(81573)] = PdfNames.Span;
            syncObjectHandle[ClientSettings.CloneDirectory(456671)] = PdfNames.Speed;
            syncObjectHandle[ClientSettings.CloneDirectory(456684)] = PdfNames.Split;
            syncObjectHandle[ClientSettings.CloneDirectory(16780)] = PdfNames.Square;
            syncObjectHandle[ClientSettings.CloneDirectory(16852)] = PdfNames.Squiggly;
            syncObjectHandle[ClientSettings.CloneDirectory(813)] = PdfNames.St;
            syncObjectHandle[ClientSettings.CloneDirectory(16892)] = PdfNames.Stamp;
            syncObjectHandle[ClientSettings.CloneDirectory(456697)] = PdfNames.Standard;
            syncObjectHandle[ClientSettings.CloneDirectory(456716)] = PdfNames.State;
            syncObjectHandle[ClientSettings.CloneDirectory(456729)] = PdfNames.StateModel;
            syncObjectHandle[ClientSettings.CloneDirectory(456752)] = PdfNames.StdCF;
            syncObjectHandle[ClientSettings.CloneDirectory(66363)] = PdfNames.StemH;
            syncObjectHandle[ClientSettings.CloneDirectory(66350)] = PdfNames.StemV;
            // StmF and StrF differ by one letter and take their keys from 456765 and 456776.
            // Swapping those two arguments would store each object under the other's key, so a
            // lookup for StmF would return PdfNames.StrF and the reverse, with no error raised.
            syncObjectHandle[ClientSettings.CloneDirectory(456765)] = PdfNames.StmF;
            syncObjectHandle[ClientSettings.CloneDirectory(456776)] = PdfNames.StrF;
            syncObjectHandle[ClientSettings.CloneDirectory(16871)] = PdfNames.StrikeOut;
            syncObjectHandle[ClientSettings.CloneDirectory(456787)] = PdfNames.StructElem;
            syncObjectHandle[ClientSettings.CloneDirectory(456810)] = PdfNames.StructParent;
            syncObjectHandle[ClientSettings.CloneDirectory(456837)] = PdfNames.StructParents;
            syncObjectHandle[ClientSettings.CloneDirectory(456866)] = PdfNames.StructTreeRoot;
            syncObjectHandle[ClientSettings.CloneDirectory(456897)] = PdfNames.Style;
            syncObjectHandle[ClientSettings.CloneDirectory(456910)] = PdfNames.SubFilter;
            syncObjectHandle[ClientSettings.CloneDirectory(456931)] = PdfNames.Subj;
            syncObjectHandle[ClientSettings.CloneDirectory(178)] = PdfNames.Subject;
            syncObjectHandle[ClientSettings.CloneDirectory(456942)] = PdfNames.SubmitForm;
            syncObjectHandle[ClientSettings.CloneDirectory(439)] = PdfNames.Subtype;
            syncObjectHandle[ClientSettings.CloneDirectory(108)] = PdfNames.Supplement;
            syncObjectHandle[ClientSettings.CloneDirectory(456965)] = PdfNames.SV;
            syncObjectHandle[ClientSettings.CloneDirectory(456972)] = PdfNames.SW;
            syncObjectHandle[ClientSettings.CloneDirectory(70681)] = PdfNames.Symbol;
            syncObjectHandle[ClientSettings.CloneDirectory(24086)] = PdfNames.T;
            syncObjectHandle[ClientSettings.CloneDirectory(456979)] = PdfNames.TA;
            syncObjectHandle[ClientSettings.CloneDirectory(139299)] = PdfNames.Table;
            syncObjectHandle[ClientSettings.CloneDirectory(456986)] = PdfNames.Tabs;
            syncObjectHandle[ClientSettings.CloneDirectory(456997)] = PdfNames.TBody;
            syncObjectHandle[ClientSettings.CloneDirectory(457010)] = PdfNames.TD;
            syncObjectHandle[ClientSettings.CloneDirectory(16728)] = PdfNames.Text;
            syncObjectHandle[ClientSettings.CloneDirectory(457017)] = PdfNames.TF;
            syncObjectHandle[ClientSettings.CloneDirectory(457024)] = PdfNames.TFoot;
            syncObjectHandle[ClientSettings.CloneDirectory(457037)] = PdfNames.TH;
            syncObjectHandle[ClientSettings.CloneDirectory(457044)] = PdfNames.THead;
            syncObjectHandle[ClientSettings.CloneDirectory(457057)] = PdfNames.Thumb;
            syncObjectHandle[ClientSettings.CloneDirectory(457070)] = PdfNames.Threads;
            syncObjectHandle[ClientSettings.CloneDirectory(457087)] = PdfNames.TI;
            syncObjectHandle[ClientSettings.CloneDirectory(457094)] = PdfNames.Time;
            syncObjectHandle[ClientSettings.CloneDirectory(457105)] = PdfNames.TilingType;
            // The four Times names are entered as separate statements in the order Roman, Bold,
            // Italic, BoldItalic. Each style is a distinct key, so a lookup for a styled variant
            // must use that variant's own key rather than the one for TimesRoman.
            syncObjectHandle[ClientSettings.CloneDirectory(70470)] = PdfNames.TimesRoman;
            syncObjectHandle[ClientSettings.CloneDirectory(70495)] = PdfNames.TimesBold;
            syncObjectHandle[ClientSettings.CloneDirectory(70518)] = PdfNames.TimesItalic;
            syncObjectHandle[ClientSettings.CloneDirectory(70545)] = PdfNames.TimesBoldItalic;
            syncObjectHandle[ClientSettings.CloneDirectory(150)] = PdfNames.Title;
            syncObjectHandle[ClientSettings.CloneDirectory(457128)] = PdfNames.TK;
            syncObjectHandle[ClientSettings.CloneDirectory(134826)] = PdfNames.TM;
            syncObjectHandle[ClientSettings.CloneDirectory(457135)] = PdfNames.TOC;
            syncObjectHandle[ClientSettings.CloneDirectory(457144)] = PdfNames.TOCI;
            syncObjectHandle[ClientSettings.CloneDirectory(457155)] = PdfNames.Toggle;
            syncObjectHandle[ClientSettings.CloneDirectory(457170)] = PdfNames.Toolbar;
            syncObjectHandle[ClientSettings.CloneDirectory(25365)] = PdfNames.ToUnicode;
            syncObjectHandle[ClientSettings.CloneDirectory(137892)] = PdfNames.TP;
            syncObjectHandle[ClientSettings.CloneDirectory(457187)] = PdfNames.TR;
            // TR and TR2 are separate entries with keys from 457187 and 21228. The trailing digit
            // makes them distinct names, and each must be looked up by its own key.
            syncObjectHandle[ClientSettings.CloneDirectory(21228)] = PdfNames.TR2;
            syncObjectHandle[ClientSettings.CloneDirectory(457194)] = PdfNames.Trans;
            syncObjectHandle[ClientSettings.CloneDirectory(457207)] = PdfNames.TransformParams;
            syncObjectHandle[ClientSettings.CloneDirectory(457240)] = PdfNames.TransformMethod;
            syncObjectHandle[ClientSettings.CloneDirectory(16409)] = PdfNames.Transparency;
            syncObjectHandle[ClientSettings.CloneDirectory(457273)] = PdfNames.Transparent;
            syncObjectHandle[ClientSettings.CloneDirectory(457298)] = PdfNames.Trapped;
            syncObjectHandle[ClientSettings.CloneDirectory(13039)] = PdfNames.TrimBox;
            // TrueType is the last entry DisconnectFile adds, so names that sort after it get no
            // entry from either of these two methods.
            syncObjectHandle[ClientSettings.CloneDirectory(20767)] = PdfNames.TrueType;
        }
    }
}
