/*
 * Maps each content-stream operator id to a name and serves as the base for operation infos that
 * write themselves to a stream. A static table, filled once by the static constructor, links ids
 * to names; ResolveXmlFile, ShowProject and ProcessControl all read it, so an id missing from it
 * makes them throw. The derived infos override ProcessControl to write their own operands first
 * and then call the base, which appends the operator name. CleanSolution and ClearWindow work the
 * other way, folding the characters of a name, or the first bytes of a buffer, into an id by a
 * weighted sum. SelectMenu links an info to its parent, which the marked content info walks to
 * find its tag name.
 */
using System.IO;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Inspector {
    /// <summary>
    /// Metadata operation info.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is base info which serves as a base for derived specialized info instances.")]
    public class PartitionInfo {

        /// <summary>
        /// Stores available metadata xml file lookup.
        /// </summary>
        private static Dictionary<MivaFen.Graphics.Operators.PdfContentStreamOperatorType, string> idAvailable;

        /// <summary>
        /// Stores parent metadata info, for internal use only.
        /// </summary>
        private TextFileStack rootWindow;

        /// <summary>
        /// Stores operation id.
        /// </summary>
        private MivaFen.Graphics.Operators.PdfContentStreamOperatorType sessionDisposed;

        /// <summary>
        /// Initializes a new instance of the metadata operation class.
        /// </summary>
        public PartitionInfo(MivaFen.Graphics.Operators.PdfContentStreamOperatorType lineAvailable) {
            // The id is stored without checking that the name table holds it, so a bad id is only
            // noticed later, when ResolveXmlFile, ShowProject or ProcessControl looks it up and
            // the dictionary throws KeyNotFoundException.
            this.sessionDisposed = lineAvailable;
        }

        /// <summary>
        /// Static contructor for resources initialization.
        /// </summary>
        static PartitionInfo() {
            // The runtime runs this once, before the type is first used, so the table is complete
            // before any instance or static helper reads it. The table is never changed after this
            // constructor.
            idAvailable = new Dictionary<MivaFen.Graphics.Operators.PdfContentStreamOperatorType, string>();
            // Each entry uses the indexer rather than Add, so if two keys come out equal the later
            // assignment silently replaces the earlier name instead of throwing.
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617769)] = IconConverterContextEditor.NavigateXmlFile(35263);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617773)] = IconConverterContextEditor.NavigateXmlFile(13887);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617777)] = IconConverterContextEditor.NavigateXmlFile(108755);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617781)] = IconConverterContextEditor.NavigateXmlFile(108760);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617785)] = IconConverterContextEditor.NavigateXmlFile(108765);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617789)] = IconConverterContextEditor.NavigateXmlFile(108772);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617793)] = IconConverterContextEditor.NavigateXmlFile(108777);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617797)] = IconConverterContextEditor.NavigateXmlFile(108784);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617801)] = IconConverterContextEditor.NavigateXmlFile(108789);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617805)] = IconConverterContextEditor.NavigateXmlFile(35266);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617809)] = IconConverterContextEditor.NavigateXmlFile(105214);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617813)] = IconConverterContextEditor.NavigateXmlFile(108794);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617817)] = IconConverterContextEditor.NavigateXmlFile(103049);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617821)] = IconConverterContextEditor.NavigateXmlFile(33389);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617825)] = IconConverterContextEditor.NavigateXmlFile(108799);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617829)] = IconConverterContextEditor.NavigateXmlFile(108804);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617833)] = IconConverterContextEditor.NavigateXmlFile(108809);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617837)] = IconConverterContextEditor.NavigateXmlFile(108814);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617841)] = IconConverterContextEditor.NavigateXmlFile(108819);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617845)] = IconConverterContextEditor.NavigateXmlFile(108824);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617849)] = IconConverterContextEditor.NavigateXmlFile(103039);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617853)] = IconConverterContextEditor.NavigateXmlFile(108831);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617857)] = IconConverterContextEditor.NavigateXmlFile(21785);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617861)] = IconConverterContextEditor.NavigateXmlFile(19568);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617865)] = IconConverterContextEditor.NavigateXmlFile(108836);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617869)] = IconConverterContextEditor.NavigateXmlFile(33787);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617873)] = IconConverterContextEditor.NavigateXmlFile(35076);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617877)] = IconConverterContextEditor.NavigateXmlFile(108841);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617881)] = IconConverterContextEditor.NavigateXmlFile(35272);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617885)] = IconConverterContextEditor.NavigateXmlFile(35275);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617889)] = IconConverterContextEditor.NavigateXmlFile(108846);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617893)] = IconConverterContextEditor.NavigateXmlFile(35278);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617897)] = IconConverterContextEditor.NavigateXmlFile(35085);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617901)] = IconConverterContextEditor.NavigateXmlFile(35281);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617905)] = IconConverterContextEditor.NavigateXmlFile(35088);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617909)] = IconConverterContextEditor.NavigateXmlFile(35284);
            // Ids that are never assigned here have no name, and looking them up throws rather
            // than returning null or an empty string.
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617913)] = IconConverterContextEditor.NavigateXmlFile(35287);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617917)] = IconConverterContextEditor.NavigateXmlFile(35094);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617921)] = IconConverterContextEditor.NavigateXmlFile(108851);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617925)] = IconConverterContextEditor.NavigateXmlFile(35290);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617929)] = IconConverterContextEditor.NavigateXmlFile(35296);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617933)] = IconConverterContextEditor.NavigateXmlFile(35106);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617937)] = IconConverterContextEditor.NavigateXmlFile(108856);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617941)] = IconConverterContextEditor.NavigateXmlFile(108861);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617945)] = IconConverterContextEditor.NavigateXmlFile(108866);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617949)] = IconConverterContextEditor.NavigateXmlFile(108871);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617953)] = IconConverterContextEditor.NavigateXmlFile(35302);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617957)] = IconConverterContextEditor.NavigateXmlFile(35112);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617961)] = IconConverterContextEditor.NavigateXmlFile(56222);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617965)] = IconConverterContextEditor.NavigateXmlFile(56217);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617969)] = IconConverterContextEditor.NavigateXmlFile(56810);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617973)] = IconConverterContextEditor.NavigateXmlFile(56803);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617977)] = IconConverterContextEditor.NavigateXmlFile(97311);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617981)] = IconConverterContextEditor.NavigateXmlFile(108876);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617985)] = IconConverterContextEditor.NavigateXmlFile(108881);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617989)] = IconConverterContextEditor.NavigateXmlFile(108886);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617993)] = IconConverterContextEditor.NavigateXmlFile(108891);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617997)] = IconConverterContextEditor.NavigateXmlFile(108896);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618001)] = IconConverterContextEditor.NavigateXmlFile(108901);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618005)] = IconConverterContextEditor.NavigateXmlFile(108906);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618009)] = IconConverterContextEditor.NavigateXmlFile(108911);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618013)] = IconConverterContextEditor.NavigateXmlFile(108916);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618017)] = IconConverterContextEditor.NavigateXmlFile(108921);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618021)] = IconConverterContextEditor.NavigateXmlFile(108926);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618025)] = IconConverterContextEditor.NavigateXmlFile(108931);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618029)] = IconConverterContextEditor.NavigateXmlFile(108936);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618033)] = IconConverterContextEditor.NavigateXmlFile(35311);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618037)] = IconConverterContextEditor.NavigateXmlFile(35314);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618041)] = IconConverterContextEditor.NavigateXmlFile(35121);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618045)] = IconConverterContextEditor.NavigateXmlFile(108941);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618049)] = IconConverterContextEditor.NavigateXmlFile(35317);
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618053)] = IconConverterContextEditor.NavigateXmlFile(104796);
            // This is the last entry; an operator that needs a name must be added to this block,
            // or every write of that operator fails at the lookup.
            idAvailable[(MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618057)] = IconConverterContextEditor.NavigateXmlFile(21392);
        }

        /// <summary>
        /// Gets or sets the metadata operation info, for internal use only.
        /// </summary>
        public TextFileStack SelectMenu {
            // Stays null until internal code sets it; the marked content info reads
            // SelectMenu.ClearResource without a null check, so its tag name getter throws unless
            // the parent is set first.
            get {
                // Returns the stored parent reference itself; no copy is made.
                return this.rootWindow;
            }
            // Only code in the same assembly can attach a parent, so outside callers can read the
            // link but not change it.
            internal set {
                // No null check is made, so a parent link can also be cleared by assigning null.
                this.rootWindow = value;
            }
        }

        /// <summary>
        /// Id of the metadata info.
        /// </summary>
        public MivaFen.Graphics.Operators.PdfContentStreamOperatorType DetachForm {
            // This id is the key used for every name lookup on this instance.
            get {
                // Returns the id given to the constructor unless it has been set since.
                return this.sessionDisposed;
            }
            // Changing the id changes which name ResolveXmlFile returns and which name
            // ProcessControl writes, but it leaves the operands held by a derived info as they
            // are.
            set {
                // As in the constructor, the value is not checked against the table, so setting an
                // unlisted id makes the next lookup throw.
                this.sessionDisposed = value;
            }
        }

        /// <summary>
        /// Gets available metadata xml file lookup.
        /// </summary>
        public string ResolveXmlFile {
            // The name is looked up on every read and never cached, so it always follows the
            // current DetachForm value.
            get {
                // The dictionary indexer throws KeyNotFoundException when the current id has no
                // entry.
                return idAvailable[this.sessionDisposed];
            }
        }

        /// <summary>
        /// Helper method for xml writing.
        /// </summary>
        /// <param name="lineAvailable">Stream to be written to.</param>
        internal virtual void ProcessControl(Stream lineAvailable) {
            // Derived infos call this last, after writing their operands, so in the stream each
            // operator name follows its operands; the marked content info skips the call entirely
            // when its tag is null, and then nothing at all is written for it.
            BookmarkLoader.NavigateXmlFile(lineAvailable, idAvailable[this.sessionDisposed]);
        }

        /// <summary>
        /// Gets operation id from an xml element name.
        /// </summary>
        /// <param name="lineAvailable">Xml element name.</param>
        /// <returns>The metadata operation id.</returns>
        internal static MivaFen.Graphics.Operators.PdfContentStreamOperatorType CleanSolution(string lineAvailable) {
            // The sum starts from a fixed value and grows by one weighted term per visited
            // character.
            int b1 = PaneManagerContextEditor.SaveLine(1617713);
            // This multiplier weights the first visited character and is scaled again after each
            // pass, so every position gets a different weight.
            int p1 = PaneManagerContextEditor.SaveLine(1617717);
            // The index starts at a fixed offset from the end of the name and moves by a fixed
            // step each pass, while the comparison with a fixed bound decides when to stop; an
            // empty or too short name can give a start index outside the string, and reading it
            // then throws IndexOutOfRangeException.
            for (int i = lineAvailable.Length - PaneManagerContextEditor.SaveLine(1617721); (i < PaneManagerContextEditor.SaveLine(1617733) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1617737); i -= PaneManagerContextEditor.SaveLine(1617729)) {
                // Each character adds its UTF-16 code times the current weight, so for a
                // multiplier of 2 and a step of one from the end, "ab" would give 98 plus 97 times
                // 2, which is 292, on top of the starting value.
                b1 += lineAvailable[i] * p1;
                // The arithmetic is on int, so with long names the weight and the sum can wrap
                // around silently unless the project is built with overflow checking.
                p1 *= PaneManagerContextEditor.SaveLine(1617725);
            }
            // The sum is cast straight to the enum, so any int is returned, even one that matches
            // no defined operator and has no entry in the name table.
            return (MivaFen.Graphics.Operators.PdfContentStreamOperatorType)b1;
        }

        /// <summary>
        /// Gets metadata operation parameter xml file name for operation id.
        /// </summary>
        internal static string ShowProject(MivaFen.Graphics.Operators.PdfContentStreamOperatorType lineAvailable) {
            // Performs the same lookup as ResolveXmlFile but needs no instance, and throws
            // KeyNotFoundException for an id with no name.
            return idAvailable[lineAvailable];
        }

        /// <summary>
        /// Gets operation id for operation bytes.
        /// </summary>
        /// <param name="lineAvailable">Metadata operation bytes.</param>
        /// <param name="managerInitialized">Number of metadata operation bytes.</param>
        /// <returns>The metadata operation id.</returns>
        internal static MivaFen.Graphics.Operators.PdfContentStreamOperatorType ClearWindow(byte[] lineAvailable, int managerInitialized) {
            // Same shape of weighted sum as CleanSolution, but over raw bytes, which lets an
            // operator be identified from buffered input before any string is built.
            int b1 = PaneManagerContextEditor.SaveLine(1617741);
            // The weight applied to the first visited byte; it is scaled after every pass, as in
            // the string version.
            int p1 = PaneManagerContextEditor.SaveLine(1617745);
            // The count parameter, not the array length, sets where the scan starts, so only the
            // first count bytes count and the rest of the buffer is ignored; a count larger than
            // the array can send the index past its end and throw.
            for (int i = managerInitialized - PaneManagerContextEditor.SaveLine(1617749); (i < PaneManagerContextEditor.SaveLine(1617761) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1617765); i -= PaneManagerContextEditor.SaveLine(1617757)) {
                // Bytes are unsigned, so each term adds a value from 0 to 255 times the current
                // weight.
                b1 += lineAvailable[i] * p1;
                // The weight is multiplied after use, so the next visited byte gets the larger
                // weight; int overflow wraps here just as it does in CleanSolution.
                p1 *= PaneManagerContextEditor.SaveLine(1617753);
            }
            // No check is made that the result is a known operator; callers that go on to look up
            // its name get KeyNotFoundException when it has none.
            return (MivaFen.Graphics.Operators.PdfContentStreamOperatorType)b1;
        }
    }
}
