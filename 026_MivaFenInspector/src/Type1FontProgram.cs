/*
 * Reads a font program from a seekable stream and turns it into lookup tables that glyph building
 * draws on. PublishNode drives the work: ReadClearText copies bytes up to a closing marker,
 * ReadEncryptedPart copies the rest, Decrypt undoes a rolling-key cipher on that rest, and the
 * Parse methods pull out the matrix, bounding box, encoding tables, lenIV, subroutines and char
 * strings. ParseLenIV has to run before ParseSubroutines and ParseCharStrings, because both
 * decrypt every entry with lenIV as the count of leading bytes to drop. All parse helpers share
 * tokenBuffer and skipTable as scratch space, so each call overwrites what the previous one left
 * there. CleanAssistant hands glyph work to a Type1Interpreter bound to this instance, while
 * SaveMenu, CopyRegistry and AttachReference expose the decrypted bytes by code, by encoding slot
 * and by subroutine number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MivaFen.Inspector
{
	#region Type1FontProgram.

	/// <summary>
	/// IconToken variant that fills the base members managerEnabled, JoinAction, captionCache,
	/// windowSet and currentSyncObject from parsed data, and reads the base pathCount table to map
	/// codes to glyph names.
	/// </summary>
	class Type1FontProgram : IconToken
	{
		#region Fields.

		/// <summary>
		/// Set by ParseClearText from comparing the token that follows the encoding key with one
		/// fixed word; the same flag then decides whether the per-code encoding loop runs. It stays
		/// false when the encoding key is never found.
		/// </summary>
		private bool standardEncoding;
		/// <summary>
		/// Starts as a default ActionEventArgs from the constructor and is replaced only when
		/// ParseClearText reads enough numbers after the matrix key; PublishNode divides a fixed
		/// value by its ToggleDatabase to derive captionCache.
		/// </summary>
		private ActionEventArgs fontMatrix;
		/// <summary>
		/// Scratch buffer sized once by a fixed value; ReadToken stores at most this many bytes and
		/// drops the rest of a longer token while still moving past it, so a long token is seen
		/// truncated by every caller.
		/// </summary>
		private byte[] tokenBuffer;
		/// <summary>
		/// Code-indexed table giving the name that CopyRegistry looks up in charStrings; it is kept
		/// in step with encodingNames because both are seeded from the same string sequence and
		/// ParseClearText writes both at the same code.
		/// </summary>
		private string[] encodingKeys;
		/// <summary>
		/// Code-indexed name table returned by CleanSolution; every slot first gets one default
		/// string, selected slots are then overwritten by the constructor and later by any custom
		/// encoding found in the clear text.
		/// </summary>
		private string[] encodingNames;
		/// <summary>
		/// Count of leading bytes dropped from each decrypted subroutine and char string. It starts
		/// from a fixed value and ParseLenIV may replace it, so its final value must be settled
		/// before those entries are decrypted.
		/// </summary>
		private int lenIV;
		/// <summary>
		/// Shift table for FindToken, indexed by character code and rebuilt at the start of every
		/// search, so no search depends on the token used before it.
		/// </summary>
		private int[] skipTable;
		/// <summary>
		/// Decrypted subroutines keyed by their number; a repeated number replaces the earlier
		/// bytes because the indexer assigns rather than adds.
		/// </summary>
		private Dictionary<int, byte[]> subroutines;
		/// <summary>
		/// Decrypted char strings keyed by glyph name with its leading characters removed; a
		/// repeated name replaces the earlier entry, and the final Count becomes JoinAction.
		/// </summary>
		private Dictionary<string, byte[]> charStrings;
		/// <summary>
		/// Null until PublishNode finishes; it then gets one record built from fixed values at a
		/// fixed slot, the same instance that is assigned to currentSyncObject.
		/// </summary>
		private AssistantDesigner[] encodingRecords;

		#endregion

		#region Constructors.

		/// <summary>
		/// Sets every default before parsing can start: empty dictionaries, scratch buffers, the
		/// default lenIV and both encoding tables. The two table initialisers do not depend on each
		/// other, but both must run before ParseClearText, which overwrites their slots.
		/// </summary>
		internal Type1FontProgram()
		{
			this.fontMatrix = new ActionEventArgs();
			// tokenBuffer and skipTable are allocated once here and then reused by every parse
			// call on this instance instead of being allocated per token.
			this.tokenBuffer = new byte[PaneManagerContextEditor.SaveLine(1072127)];
			this.skipTable = new int[PaneManagerContextEditor.SaveLine(1072131)];
			// This default lenIV stays in force when the decrypted section has no lenIV entry,
			// because ParseLenIV returns early without touching the field.
			this.lenIV = PaneManagerContextEditor.SaveLine(1072135);
			this.subroutines = new Dictionary<int, byte[]>();
			this.charStrings = new Dictionary<string, byte[]>();
			// Base state is set from a fixed value before any data is read, so it holds even when
			// PublishNode is never called.
			base.managerEnabled = (DialogScope)PaneManagerContextEditor.SaveLine(1072139);
			this.InitializeEncodingNames();
			this.InitializeEncodingKeys();
		}

		#endregion

		#region Public methods.

		/// <summary>
		/// Only meaningful after PublishNode; before that, or when no encoding key is found, it
		/// returns the field's default of false.
		/// </summary>
		internal bool ClearPlugin
		{
			get
			{
				return this.standardEncoding;
			}
		}

		/// <summary>
		/// Returns the live array rather than a copy, so any change a caller makes shows up in
		/// later lookups on this instance.
		/// </summary>
		internal override string[] CleanSolution
		{
			get
			{
				return this.encodingNames;
			}
		}

		/// <summary>
		/// Returns null until PublishNode has built the records.
		/// </summary>
		internal override AssistantDesigner[] SaveComponent
		{
			get
			{
				return this.encodingRecords;
			}
		}

		/// <summary>
		///  Detects whether the input stream holds a file of this format.
		/// </summary>
		/// <param name="stream">
		///  Input stream.
		/// </param>
		/// <returns>
		///  True: the input stream holds a file of this format.
		///  False: the input stream does not hold a file of this format.
		/// </returns>
		internal static bool ViewSelection(Stream stream)
		{
			// The header length is fixed, so only that many leading bytes take part in detection.
			byte[] header = new byte[PaneManagerContextEditor.SaveLine(1069891)];
			// Stream.Read may deliver fewer bytes than asked for; the unfilled tail keeps its zero
			// bytes and is decoded with the rest. The read also advances the stream, so a caller
			// that goes on to parse the same stream has to seek back first.
			stream.Read(header, PaneManagerContextEditor.SaveLine(1069895), header.Length);
			// The whole buffer is decoded as UTF-8 so that IndexOf can find the marker strings
			// anywhere in the header, not only at its first byte.
			string text = System.Text.Encoding.UTF8.GetString(header, PaneManagerContextEditor.SaveLine(1069899), header.Length);
			// The nested conditional folds two IndexOf results, one per marker string, into the
			// returned bool; each result is compared with a fixed value, so the outcome depends on
			// whether and where each marker occurs in the decoded header.
			return (text.IndexOf(IconConverterContextEditor.NavigateXmlFile(48709)) != PaneManagerContextEditor.SaveLine(1069903) ? PaneManagerContextEditor.SaveLine(1069915) : (text.IndexOf(IconConverterContextEditor.NavigateXmlFile(48730)) == PaneManagerContextEditor.SaveLine(1069907) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1069911) ? 1 : 0) != 0;
		}

		#endregion

		#region Non-public methods.

		/// <summary>
		/// Builds the default code-to-name table in two passes: a fill that gives every slot one
		/// shared default string, then a fixed list that overwrites selected slots.
		/// InitializeEncodingKeys assigns the same string ids in the same order, so an edit to this
		/// list usually needs the matching edit there.
		/// </summary>
		private void InitializeEncodingNames()
		{
			this.encodingNames = new string[PaneManagerContextEditor.SaveLine(1069919)];
			// Size, start index and step all come from fixed values; the default fill has to run
			// before the named entries below, otherwise it would overwrite them.
			for (int index = PaneManagerContextEditor.SaveLine(1069923); index < this.encodingNames.Length; index += PaneManagerContextEditor.SaveLine(1069927))
			{
				this.encodingNames[index] = IconConverterContextEditor.NavigateXmlFile(34631);
			}

			// Each line places one named entry at a fixed slot; if two lines ever hit the same
			// slot, the later one wins because assignment simply overwrites.
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069931)] = IconConverterContextEditor.NavigateXmlFile(34646);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069935)] = IconConverterContextEditor.NavigateXmlFile(34657);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069939)] = IconConverterContextEditor.NavigateXmlFile(34670);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069943)] = IconConverterContextEditor.NavigateXmlFile(34687);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069947)] = IconConverterContextEditor.NavigateXmlFile(34708);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069951)] = IconConverterContextEditor.NavigateXmlFile(34721);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069955)] = IconConverterContextEditor.NavigateXmlFile(34736);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069959)] = IconConverterContextEditor.NavigateXmlFile(34755);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069963)] = IconConverterContextEditor.NavigateXmlFile(34776);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069967)] = IconConverterContextEditor.NavigateXmlFile(34795);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069971)] = IconConverterContextEditor.NavigateXmlFile(34816);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069975)] = IconConverterContextEditor.NavigateXmlFile(34833);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069979)] = IconConverterContextEditor.NavigateXmlFile(34842);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069983)] = IconConverterContextEditor.NavigateXmlFile(34853);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069987)] = IconConverterContextEditor.NavigateXmlFile(34866);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069991)] = IconConverterContextEditor.NavigateXmlFile(34879);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069995)] = IconConverterContextEditor.NavigateXmlFile(34890);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1069999)] = IconConverterContextEditor.NavigateXmlFile(34899);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070003)] = IconConverterContextEditor.NavigateXmlFile(34906);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070007)] = IconConverterContextEditor.NavigateXmlFile(34913);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070011)] = IconConverterContextEditor.NavigateXmlFile(34924);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070015)] = IconConverterContextEditor.NavigateXmlFile(34933);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070019)] = IconConverterContextEditor.NavigateXmlFile(34942);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070023)] = IconConverterContextEditor.NavigateXmlFile(34949);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070027)] = IconConverterContextEditor.NavigateXmlFile(34960);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070031)] = IconConverterContextEditor.NavigateXmlFile(34971);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070035)] = IconConverterContextEditor.NavigateXmlFile(34980);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070039)] = IconConverterContextEditor.NavigateXmlFile(34991);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070043)] = IconConverterContextEditor.NavigateXmlFile(35010);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070047)] = IconConverterContextEditor.NavigateXmlFile(35019);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070051)] = IconConverterContextEditor.NavigateXmlFile(35030);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070055)] = IconConverterContextEditor.NavigateXmlFile(35045);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070059)] = IconConverterContextEditor.NavigateXmlFile(35062);
			// Some ids from here on lie outside the otherwise rising run of ids; the keys table
			// repeats each of them at the same position in its own list.
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070063)] = IconConverterContextEditor.NavigateXmlFile(1308);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070067)] = IconConverterContextEditor.NavigateXmlFile(13887);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070071)] = IconConverterContextEditor.NavigateXmlFile(35067);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070075)] = IconConverterContextEditor.NavigateXmlFile(35070);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070079)] = IconConverterContextEditor.NavigateXmlFile(35073);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070083)] = IconConverterContextEditor.NavigateXmlFile(19568);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070087)] = IconConverterContextEditor.NavigateXmlFile(35076);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070091)] = IconConverterContextEditor.NavigateXmlFile(35079);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070095)] = IconConverterContextEditor.NavigateXmlFile(35082);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070099)] = IconConverterContextEditor.NavigateXmlFile(35085);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070103)] = IconConverterContextEditor.NavigateXmlFile(35088);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070107)] = IconConverterContextEditor.NavigateXmlFile(35091);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070111)] = IconConverterContextEditor.NavigateXmlFile(35094);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070115)] = IconConverterContextEditor.NavigateXmlFile(35097);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070119)] = IconConverterContextEditor.NavigateXmlFile(35100);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070123)] = IconConverterContextEditor.NavigateXmlFile(35103);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070127)] = IconConverterContextEditor.NavigateXmlFile(35106);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070131)] = IconConverterContextEditor.NavigateXmlFile(35109);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070135)] = IconConverterContextEditor.NavigateXmlFile(35112);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070139)] = IconConverterContextEditor.NavigateXmlFile(35115);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070143)] = IconConverterContextEditor.NavigateXmlFile(21961);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070147)] = IconConverterContextEditor.NavigateXmlFile(35118);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070151)] = IconConverterContextEditor.NavigateXmlFile(35121);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070155)] = IconConverterContextEditor.NavigateXmlFile(1311);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070159)] = IconConverterContextEditor.NavigateXmlFile(35124);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070163)] = IconConverterContextEditor.NavigateXmlFile(35127);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070167)] = IconConverterContextEditor.NavigateXmlFile(35130);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070171)] = IconConverterContextEditor.NavigateXmlFile(35153);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070175)] = IconConverterContextEditor.NavigateXmlFile(35172);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070179)] = IconConverterContextEditor.NavigateXmlFile(35197);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070183)] = IconConverterContextEditor.NavigateXmlFile(35220);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070187)] = IconConverterContextEditor.NavigateXmlFile(35241);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070191)] = IconConverterContextEditor.NavigateXmlFile(35260);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070195)] = IconConverterContextEditor.NavigateXmlFile(35263);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070199)] = IconConverterContextEditor.NavigateXmlFile(35266);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070203)] = IconConverterContextEditor.NavigateXmlFile(33389);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070207)] = IconConverterContextEditor.NavigateXmlFile(35269);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070211)] = IconConverterContextEditor.NavigateXmlFile(21785);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070215)] = IconConverterContextEditor.NavigateXmlFile(33787);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070219)] = IconConverterContextEditor.NavigateXmlFile(35272);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070223)] = IconConverterContextEditor.NavigateXmlFile(35275);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070227)] = IconConverterContextEditor.NavigateXmlFile(35278);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070231)] = IconConverterContextEditor.NavigateXmlFile(35281);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070235)] = IconConverterContextEditor.NavigateXmlFile(35284);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070239)] = IconConverterContextEditor.NavigateXmlFile(35287);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070243)] = IconConverterContextEditor.NavigateXmlFile(35290);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070247)] = IconConverterContextEditor.NavigateXmlFile(21320);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070251)] = IconConverterContextEditor.NavigateXmlFile(35293);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070255)] = IconConverterContextEditor.NavigateXmlFile(35296);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070259)] = IconConverterContextEditor.NavigateXmlFile(35299);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070263)] = IconConverterContextEditor.NavigateXmlFile(35302);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070267)] = IconConverterContextEditor.NavigateXmlFile(35305);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070271)] = IconConverterContextEditor.NavigateXmlFile(35308);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070275)] = IconConverterContextEditor.NavigateXmlFile(35311);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070279)] = IconConverterContextEditor.NavigateXmlFile(35314);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070283)] = IconConverterContextEditor.NavigateXmlFile(1314);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070287)] = IconConverterContextEditor.NavigateXmlFile(35317);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070291)] = IconConverterContextEditor.NavigateXmlFile(35320);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070295)] = IconConverterContextEditor.NavigateXmlFile(35323);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070299)] = IconConverterContextEditor.NavigateXmlFile(35342);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070303)] = IconConverterContextEditor.NavigateXmlFile(35349);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070307)] = IconConverterContextEditor.NavigateXmlFile(35370);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070311)] = IconConverterContextEditor.NavigateXmlFile(35391);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070315)] = IconConverterContextEditor.NavigateXmlFile(35412);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070319)] = IconConverterContextEditor.NavigateXmlFile(35421);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070323)] = IconConverterContextEditor.NavigateXmlFile(35438);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070327)] = IconConverterContextEditor.NavigateXmlFile(35455);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070331)] = IconConverterContextEditor.NavigateXmlFile(35462);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070335)] = IconConverterContextEditor.NavigateXmlFile(35475);
			// This id also breaks the rising run, and the keys table uses the same id at the
			// matching position, which keeps the two tables aligned.
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070339)] = IconConverterContextEditor.NavigateXmlFile(48759);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070343)] = IconConverterContextEditor.NavigateXmlFile(35507);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070347)] = IconConverterContextEditor.NavigateXmlFile(35530);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070351)] = IconConverterContextEditor.NavigateXmlFile(35555);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070355)] = IconConverterContextEditor.NavigateXmlFile(35582);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070359)] = IconConverterContextEditor.NavigateXmlFile(35609);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070363)] = IconConverterContextEditor.NavigateXmlFile(35638);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070367)] = IconConverterContextEditor.NavigateXmlFile(35643);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070371)] = IconConverterContextEditor.NavigateXmlFile(35648);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070375)] = IconConverterContextEditor.NavigateXmlFile(35661);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070379)] = IconConverterContextEditor.NavigateXmlFile(35674);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070383)] = IconConverterContextEditor.NavigateXmlFile(35693);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070387)] = IconConverterContextEditor.NavigateXmlFile(35722);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070391)] = IconConverterContextEditor.NavigateXmlFile(35741);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070395)] = IconConverterContextEditor.NavigateXmlFile(35754);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070399)] = IconConverterContextEditor.NavigateXmlFile(35783);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070403)] = IconConverterContextEditor.NavigateXmlFile(35808);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070407)] = IconConverterContextEditor.NavigateXmlFile(35835);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070411)] = IconConverterContextEditor.NavigateXmlFile(35864);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070415)] = IconConverterContextEditor.NavigateXmlFile(35881);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070419)] = IconConverterContextEditor.NavigateXmlFile(35904);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070423)] = IconConverterContextEditor.NavigateXmlFile(35929);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070427)] = IconConverterContextEditor.NavigateXmlFile(35940);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070431)] = IconConverterContextEditor.NavigateXmlFile(35951);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070435)] = IconConverterContextEditor.NavigateXmlFile(35972);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070439)] = IconConverterContextEditor.NavigateXmlFile(35983);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070443)] = IconConverterContextEditor.NavigateXmlFile(35996);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070447)] = IconConverterContextEditor.NavigateXmlFile(36007);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070451)] = IconConverterContextEditor.NavigateXmlFile(36026);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070455)] = IconConverterContextEditor.NavigateXmlFile(36043);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070459)] = IconConverterContextEditor.NavigateXmlFile(36052);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070463)] = IconConverterContextEditor.NavigateXmlFile(36067);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070467)] = IconConverterContextEditor.NavigateXmlFile(36092);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070471)] = IconConverterContextEditor.NavigateXmlFile(36105);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070475)] = IconConverterContextEditor.NavigateXmlFile(36116);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070479)] = IconConverterContextEditor.NavigateXmlFile(36129);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070483)] = IconConverterContextEditor.NavigateXmlFile(36134);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070487)] = IconConverterContextEditor.NavigateXmlFile(36157);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070491)] = IconConverterContextEditor.NavigateXmlFile(36170);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070495)] = IconConverterContextEditor.NavigateXmlFile(36183);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070499)] = IconConverterContextEditor.NavigateXmlFile(36188);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070503)] = IconConverterContextEditor.NavigateXmlFile(36213);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070507)] = IconConverterContextEditor.NavigateXmlFile(36218);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070511)] = IconConverterContextEditor.NavigateXmlFile(36235);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070515)] = IconConverterContextEditor.NavigateXmlFile(36248);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070519)] = IconConverterContextEditor.NavigateXmlFile(36261);
			this.encodingNames[PaneManagerContextEditor.SaveLine(1070523)] = IconConverterContextEditor.NavigateXmlFile(36266);
		}

		/// <summary>
		/// Same two-pass build as InitializeEncodingNames, for the table CopyRegistry reads; a slot
		/// that keeps the default string makes CopyRegistry look up that default string as a
		/// char-string name.
		/// </summary>
		private void InitializeEncodingKeys()
		{
			this.encodingKeys = new string[PaneManagerContextEditor.SaveLine(1070527)];
			// The default fill must come before the named entries below so it does not overwrite
			// them.
			for (int index = PaneManagerContextEditor.SaveLine(1070531); index < this.encodingKeys.Length; index += PaneManagerContextEditor.SaveLine(1070535))
			{
				this.encodingKeys[index] = IconConverterContextEditor.NavigateXmlFile(34631);
			}

			// The ids from here on follow InitializeEncodingNames one for one; keeping both lists
			// identical keeps name and key aligned for every default code.
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070539)] = IconConverterContextEditor.NavigateXmlFile(34646);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070543)] = IconConverterContextEditor.NavigateXmlFile(34657);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070547)] = IconConverterContextEditor.NavigateXmlFile(34670);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070551)] = IconConverterContextEditor.NavigateXmlFile(34687);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070555)] = IconConverterContextEditor.NavigateXmlFile(34708);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070559)] = IconConverterContextEditor.NavigateXmlFile(34721);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070563)] = IconConverterContextEditor.NavigateXmlFile(34736);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070567)] = IconConverterContextEditor.NavigateXmlFile(34755);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070571)] = IconConverterContextEditor.NavigateXmlFile(34776);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070575)] = IconConverterContextEditor.NavigateXmlFile(34795);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070579)] = IconConverterContextEditor.NavigateXmlFile(34816);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070583)] = IconConverterContextEditor.NavigateXmlFile(34833);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070587)] = IconConverterContextEditor.NavigateXmlFile(34842);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070591)] = IconConverterContextEditor.NavigateXmlFile(34853);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070595)] = IconConverterContextEditor.NavigateXmlFile(34866);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070599)] = IconConverterContextEditor.NavigateXmlFile(34879);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070603)] = IconConverterContextEditor.NavigateXmlFile(34890);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070607)] = IconConverterContextEditor.NavigateXmlFile(34899);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070611)] = IconConverterContextEditor.NavigateXmlFile(34906);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070615)] = IconConverterContextEditor.NavigateXmlFile(34913);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070619)] = IconConverterContextEditor.NavigateXmlFile(34924);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070623)] = IconConverterContextEditor.NavigateXmlFile(34933);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070627)] = IconConverterContextEditor.NavigateXmlFile(34942);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070631)] = IconConverterContextEditor.NavigateXmlFile(34949);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070635)] = IconConverterContextEditor.NavigateXmlFile(34960);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070639)] = IconConverterContextEditor.NavigateXmlFile(34971);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070643)] = IconConverterContextEditor.NavigateXmlFile(34980);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070647)] = IconConverterContextEditor.NavigateXmlFile(34991);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070651)] = IconConverterContextEditor.NavigateXmlFile(35010);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070655)] = IconConverterContextEditor.NavigateXmlFile(35019);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070659)] = IconConverterContextEditor.NavigateXmlFile(35030);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070663)] = IconConverterContextEditor.NavigateXmlFile(35045);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070667)] = IconConverterContextEditor.NavigateXmlFile(35062);
			// As in the names table, a few ids here sit outside the rising run and must stay
			// matched with their counterparts there.
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070671)] = IconConverterContextEditor.NavigateXmlFile(1308);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070675)] = IconConverterContextEditor.NavigateXmlFile(13887);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070679)] = IconConverterContextEditor.NavigateXmlFile(35067);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070683)] = IconConverterContextEditor.NavigateXmlFile(35070);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070687)] = IconConverterContextEditor.NavigateXmlFile(35073);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070691)] = IconConverterContextEditor.NavigateXmlFile(19568);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070695)] = IconConverterContextEditor.NavigateXmlFile(35076);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070699)] = IconConverterContextEditor.NavigateXmlFile(35079);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070703)] = IconConverterContextEditor.NavigateXmlFile(35082);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070707)] = IconConverterContextEditor.NavigateXmlFile(35085);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070711)] = IconConverterContextEditor.NavigateXmlFile(35088);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070715)] = IconConverterContextEditor.NavigateXmlFile(35091);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070719)] = IconConverterContextEditor.NavigateXmlFile(35094);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070723)] = IconConverterContextEditor.NavigateXmlFile(35097);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070727)] = IconConverterContextEditor.NavigateXmlFile(35100);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070731)] = IconConverterContextEditor.NavigateXmlFile(35103);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070735)] = IconConverterContextEditor.NavigateXmlFile(35106);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070739)] = IconConverterContextEditor.NavigateXmlFile(35109);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070743)] = IconConverterContextEditor.NavigateXmlFile(35112);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070747)] = IconConverterContextEditor.NavigateXmlFile(35115);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070751)] = IconConverterContextEditor.NavigateXmlFile(21961);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070755)] = IconConverterContextEditor.NavigateXmlFile(35118);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070759)] = IconConverterContextEditor.NavigateXmlFile(35121);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070763)] = IconConverterContextEditor.NavigateXmlFile(1311);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070767)] = IconConverterContextEditor.NavigateXmlFile(35124);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070771)] = IconConverterContextEditor.NavigateXmlFile(35127);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070775)] = IconConverterContextEditor.NavigateXmlFile(35130);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070779)] = IconConverterContextEditor.NavigateXmlFile(35153);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070783)] = IconConverterContextEditor.NavigateXmlFile(35172);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070787)] = IconConverterContextEditor.NavigateXmlFile(35197);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070791)] = IconConverterContextEditor.NavigateXmlFile(35220);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070795)] = IconConverterContextEditor.NavigateXmlFile(35241);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070799)] = IconConverterContextEditor.NavigateXmlFile(35260);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070803)] = IconConverterContextEditor.NavigateXmlFile(35263);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070807)] = IconConverterContextEditor.NavigateXmlFile(35266);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070811)] = IconConverterContextEditor.NavigateXmlFile(33389);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070815)] = IconConverterContextEditor.NavigateXmlFile(35269);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070819)] = IconConverterContextEditor.NavigateXmlFile(21785);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070823)] = IconConverterContextEditor.NavigateXmlFile(33787);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070827)] = IconConverterContextEditor.NavigateXmlFile(35272);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070831)] = IconConverterContextEditor.NavigateXmlFile(35275);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070835)] = IconConverterContextEditor.NavigateXmlFile(35278);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070839)] = IconConverterContextEditor.NavigateXmlFile(35281);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070843)] = IconConverterContextEditor.NavigateXmlFile(35284);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070847)] = IconConverterContextEditor.NavigateXmlFile(35287);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070851)] = IconConverterContextEditor.NavigateXmlFile(35290);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070855)] = IconConverterContextEditor.NavigateXmlFile(21320);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070859)] = IconConverterContextEditor.NavigateXmlFile(35293);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070863)] = IconConverterContextEditor.NavigateXmlFile(35296);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070867)] = IconConverterContextEditor.NavigateXmlFile(35299);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070871)] = IconConverterContextEditor.NavigateXmlFile(35302);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070875)] = IconConverterContextEditor.NavigateXmlFile(35305);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070879)] = IconConverterContextEditor.NavigateXmlFile(35308);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070883)] = IconConverterContextEditor.NavigateXmlFile(35311);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070887)] = IconConverterContextEditor.NavigateXmlFile(35314);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070891)] = IconConverterContextEditor.NavigateXmlFile(1314);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070895)] = IconConverterContextEditor.NavigateXmlFile(35317);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070899)] = IconConverterContextEditor.NavigateXmlFile(35320);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070903)] = IconConverterContextEditor.NavigateXmlFile(35323);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070907)] = IconConverterContextEditor.NavigateXmlFile(35342);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070911)] = IconConverterContextEditor.NavigateXmlFile(35349);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070915)] = IconConverterContextEditor.NavigateXmlFile(35370);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070919)] = IconConverterContextEditor.NavigateXmlFile(35391);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070923)] = IconConverterContextEditor.NavigateXmlFile(35412);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070927)] = IconConverterContextEditor.NavigateXmlFile(35421);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070931)] = IconConverterContextEditor.NavigateXmlFile(35438);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070935)] = IconConverterContextEditor.NavigateXmlFile(35455);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070939)] = IconConverterContextEditor.NavigateXmlFile(35462);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070943)] = IconConverterContextEditor.NavigateXmlFile(35475);
			// Counterpart of the out-of-run id in the names table; changing one without the other
			// breaks the alignment between the tables.
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070947)] = IconConverterContextEditor.NavigateXmlFile(48759);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070951)] = IconConverterContextEditor.NavigateXmlFile(35507);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070955)] = IconConverterContextEditor.NavigateXmlFile(35530);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070959)] = IconConverterContextEditor.NavigateXmlFile(35555);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070963)] = IconConverterContextEditor.NavigateXmlFile(35582);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070967)] = IconConverterContextEditor.NavigateXmlFile(35609);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070971)] = IconConverterContextEditor.NavigateXmlFile(35638);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070975)] = IconConverterContextEditor.NavigateXmlFile(35643);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070979)] = IconConverterContextEditor.NavigateXmlFile(35648);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070983)] = IconConverterContextEditor.NavigateXmlFile(35661);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070987)] = IconConverterContextEditor.NavigateXmlFile(35674);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070991)] = IconConverterContextEditor.NavigateXmlFile(35693);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070995)] = IconConverterContextEditor.NavigateXmlFile(35722);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1070999)] = IconConverterContextEditor.NavigateXmlFile(35741);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071003)] = IconConverterContextEditor.NavigateXmlFile(35754);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071007)] = IconConverterContextEditor.NavigateXmlFile(35783);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071011)] = IconConverterContextEditor.NavigateXmlFile(35808);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071015)] = IconConverterContextEditor.NavigateXmlFile(35835);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071019)] = IconConverterContextEditor.NavigateXmlFile(35864);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071023)] = IconConverterContextEditor.NavigateXmlFile(35881);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071027)] = IconConverterContextEditor.NavigateXmlFile(35904);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071031)] = IconConverterContextEditor.NavigateXmlFile(35929);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071035)] = IconConverterContextEditor.NavigateXmlFile(35940);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071039)] = IconConverterContextEditor.NavigateXmlFile(35951);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071043)] = IconConverterContextEditor.NavigateXmlFile(35972);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071047)] = IconConverterContextEditor.NavigateXmlFile(35983);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071051)] = IconConverterContextEditor.NavigateXmlFile(35996);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071055)] = IconConverterContextEditor.NavigateXmlFile(36007);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071059)] = IconConverterContextEditor.NavigateXmlFile(36026);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071063)] = IconConverterContextEditor.NavigateXmlFile(36043);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071067)] = IconConverterContextEditor.NavigateXmlFile(36052);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071071)] = IconConverterContextEditor.NavigateXmlFile(36067);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071075)] = IconConverterContextEditor.NavigateXmlFile(36092);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071079)] = IconConverterContextEditor.NavigateXmlFile(36105);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071083)] = IconConverterContextEditor.NavigateXmlFile(36116);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071087)] = IconConverterContextEditor.NavigateXmlFile(36129);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071091)] = IconConverterContextEditor.NavigateXmlFile(36134);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071095)] = IconConverterContextEditor.NavigateXmlFile(36157);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071099)] = IconConverterContextEditor.NavigateXmlFile(36170);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071103)] = IconConverterContextEditor.NavigateXmlFile(36183);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071107)] = IconConverterContextEditor.NavigateXmlFile(36188);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071111)] = IconConverterContextEditor.NavigateXmlFile(36213);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071115)] = IconConverterContextEditor.NavigateXmlFile(36218);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071119)] = IconConverterContextEditor.NavigateXmlFile(36235);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071123)] = IconConverterContextEditor.NavigateXmlFile(36248);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071127)] = IconConverterContextEditor.NavigateXmlFile(36261);
			this.encodingKeys[PaneManagerContextEditor.SaveLine(1071131)] = IconConverterContextEditor.NavigateXmlFile(36266);
		}

		/// <summary>
		/// Character codes map to themselves; no remapping table is consulted for this program.
		/// </summary>
		internal override int SelectMenu(int code)
		{
			return code;
		}
		
		/// <summary>
		/// A new Type1Interpreter is created on each call and bound to this program, so it sees
		/// whatever PublishNode stored; calling this before PublishNode leaves the char-string and
		/// subroutine dictionaries empty.
		/// </summary>
		protected override QueueSite CleanAssistant(int code, double size, BuilderSerializer serializer)
		{
			Type1Interpreter layout = new Type1Interpreter(this);
			QueueSite result = layout.BuildGlyph(code, serializer);
			return result;
		}

		/// <summary>
		/// Linear search over the base pathCount names with ordinal, case-sensitive string
		/// equality; the first matching index wins, and a fixed fallback value is returned when no
		/// entry matches.
		/// </summary>
		internal override int DetachForm(string name)
		{
			int result = PaneManagerContextEditor.SaveLine(1071135);
			for (int index = PaneManagerContextEditor.SaveLine(1071139); index < this.pathCount.Length; index += PaneManagerContextEditor.SaveLine(1071143))
			{
				if (this.pathCount[index] == name)
				{
					result = index;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Maps a code to a glyph name through the base pathCount table and then to its decrypted
		/// char string. The result is null when the code is at or above a fixed bound, when the
		/// slot holds no name, or when no char string was stored under that name.
		/// </summary>
		internal byte[] SaveMenu(int code)
		{
			byte[] data = null;
			if (code < PaneManagerContextEditor.SaveLine(1071147))
			{
				string name = this.pathCount[code];
				if (name != null)
				{
					// TryGetValue sets data to null on a miss, so the null result needs no extra
					// branch.
					this.charStrings.TryGetValue(name, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Same lookup path as SaveMenu but through encodingKeys, which ParseClearText may have
		/// rewritten, so the result follows the font's own encoding whenever one was parsed.
		/// </summary>
		internal byte[] CopyRegistry(int code)
		{
			byte[] data = null;
			if (code < PaneManagerContextEditor.SaveLine(1071151))
			{
				string name = this.encodingKeys[code];
				if (name != null)
				{
					this.charStrings.TryGetValue(name, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Returns the decrypted subroutine stored under the number, or null because TryGetValue
		/// clears data when none exists.
		/// </summary>
		internal byte[] AttachReference(int number)
		{
			byte[] data = null;
			this.subroutines.TryGetValue(number, out data);
			return data;
		}

		/// <summary>
		/// The clear part has to be read first: ReadClearText stops right after its marker and
		/// leaves the stream there, which is where ReadEncryptedPart begins. Both buffers have
		/// fixed capacity, so bytes beyond either capacity are never read.
		/// </summary>
		internal void PublishNode(Stream stream)
		{
			// ReadClearText returns once this buffer is full even if it never found the marker, so
			// the returned length can equal the capacity.
			byte[] clearText = new byte[PaneManagerContextEditor.SaveLine(1071155)];
			int clearLength = this.ReadClearText(stream, clearText);
			byte[] encrypted = new byte[PaneManagerContextEditor.SaveLine(1071159)];
			// encryptedLength is the number of bytes actually copied, which can be less than the
			// buffer size when the stream is shorter.
			int encryptedLength = this.ReadEncryptedPart(stream, encrypted);
			int start = PaneManagerContextEditor.SaveLine(1071163);
			// The test reads three fixed positions at the start of the encrypted bytes and
			// compares them with fixed byte values; when it passes, decryption starts at a
			// different fixed offset instead of the default one.
			if ((byte)(encrypted[PaneManagerContextEditor.SaveLine(1071167)] != PaneManagerContextEditor.SaveLine(1071171) ? PaneManagerContextEditor.SaveLine(1071195) : encrypted[PaneManagerContextEditor.SaveLine(1071175)] == PaneManagerContextEditor.SaveLine(1071179) ? PaneManagerContextEditor.SaveLine(1071191) : encrypted[PaneManagerContextEditor.SaveLine(1071183)] == PaneManagerContextEditor.SaveLine(1071187) ? 1 : 0) != 0)
			{
				start = PaneManagerContextEditor.SaveLine(1071199);
			}

			// Decrypt returns a new array that replaces encrypted; in its decrypting branch the
			// result is shorter than the input by the skip count, and encryptedLength is then
			// lowered by a fixed amount to follow that shorter result.
			encrypted = this.Decrypt(encrypted, start, encryptedLength, PaneManagerContextEditor.SaveLine(1071203), PaneManagerContextEditor.SaveLine(1071207));
			encryptedLength -= PaneManagerContextEditor.SaveLine(1071211);
			// The clear text is parsed before the decrypted part; it sets fontMatrix, windowSet
			// and the encoding tables, none of which the later passes need.
			this.ParseClearText(clearText, clearLength);
			// lenIV must be settled here, before the next two calls, because both pass it to
			// Decrypt for every entry they store.
			this.ParseLenIV(encrypted, encryptedLength);
			this.ParseSubroutines(encrypted, encryptedLength);
			this.ParseCharStrings(encrypted, encryptedLength);
			// The glyph count is the number of distinct names stored, so duplicate names and
			// entries rejected by bounds checks are not counted.
			base.JoinAction = this.charStrings.Count;
			if (this.fontMatrix == null)
			{
				base.captionCache = (ushort)PaneManagerContextEditor.SaveLine(1071215);
			}
			else
			{
				// The quotient plus a fixed addend is truncated by the ushort cast; for example a
				// sum of 1000.7 is stored as 1000, so the addend controls where the rounding
				// boundary falls.
				base.captionCache = (ushort)(PaneManagerContextEditor.AttachDrive(1071219) / this.fontMatrix.ToggleDatabase + PaneManagerContextEditor.AttachDrive(1071227));
			}
			
			// The record array is rebuilt on every PublishNode call, so an earlier parse leaves no
			// records behind.
			this.encodingRecords = new AssistantDesigner[PaneManagerContextEditor.SaveLine(1071235)];
			AssistantDesigner record = new AssistantDesigner();
			record.EnableServer = (ushort)PaneManagerContextEditor.SaveLine(1071239);
			record.FormatCondition = (ushort)PaneManagerContextEditor.SaveLine(1071243);
			record.Encoding = (ActivityHelper)PaneManagerContextEditor.SaveLine(1071247);
			this.encodingRecords[PaneManagerContextEditor.SaveLine(1071251)] = record;
			// currentSyncObject and the array slot refer to the same record instance, so a change
			// made through one is visible through the other.
			base.currentSyncObject = record;
		}

		/// <summary>
		/// Copies bytes one at a time so that reading stops exactly after the marker and the stream
		/// is left at the start of the next section. The return value is the count of bytes kept
		/// before the byte that completed the marker.
		/// </summary>
		private int ReadClearText(Stream stream, byte[] buffer)
		{
			int length = PaneManagerContextEditor.SaveLine(1071255);
			// The loop ends only by returning: either the buffer is full, or the marker has been
			// matched backward from the byte just stored.
			while (true)
			{
				if (length >= buffer.Length)
				{
					return length;
				}

				// ReadByte returns -1 at end of stream, which the byte cast turns into 255, so a
				// stream that ends early fills the rest of the buffer with that value until the
				// capacity check returns.
				buffer[length] = (byte)stream.ReadByte();
				// Only a byte equal to a fixed trigger value starts the backward marker
				// comparison, which keeps the comparison off most bytes.
				if (buffer[length] == PaneManagerContextEditor.SaveLine(1071259))
				{
					string marker = IconConverterContextEditor.NavigateXmlFile(48778);
					int markerIndex = PaneManagerContextEditor.SaveLine(1071263);
					// Matching runs backward from the byte just stored, pairing buffer bytes with
					// marker characters from a fixed marker index downward.
					int bufferIndex = length;
					bool found = PaneManagerContextEditor.SaveLine(1071267) != 0;
					// The comparison continues while both indexes stay within their ranges; the
					// exact bounds come from fixed values.
					while ((byte)(bufferIndex < PaneManagerContextEditor.SaveLine(1071287) ? PaneManagerContextEditor.SaveLine(1071299) : (markerIndex < PaneManagerContextEditor.SaveLine(1071291) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071295) ? 1 : 0) != 0)
					{
						// A mismatch sets found from a fixed value and leaves the comparison at
						// once, so reading resumes with the next byte.
						if ((buffer[bufferIndex] == marker[markerIndex] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071271))
						{
							found = PaneManagerContextEditor.SaveLine(1071275) != 0;
							break;
						}

						bufferIndex -= PaneManagerContextEditor.SaveLine(1071279);
						markerIndex -= PaneManagerContextEditor.SaveLine(1071283);
					}

					// When the loop stopped with markerIndex still above a fixed bound, not all
					// marker characters were compared, and found is set again from a fixed value.
					if (markerIndex > PaneManagerContextEditor.SaveLine(1071303))
					{
						found = PaneManagerContextEditor.SaveLine(1071307) != 0;
					}

					if (found)
					{
						// buffer[length] holds the trigger byte, so the returned count leaves it
						// out even though the stream has already consumed it.
						return length;
					}
				}

				length += PaneManagerContextEditor.SaveLine(1071311);
			}
		}

		/// <summary>
		/// Skips separator bytes first, then copies everything that remains into the buffer. The
		/// stream must support Position and Length, so a non-seekable stream throws
		/// NotSupportedException here.
		/// </summary>
		private int ReadEncryptedPart(Stream stream, byte[] buffer)
		{
			int value = stream.ReadByte();
			// Bytes matching fixed values are skipped; at end of stream ReadByte gives -1, which
			// takes part in the same test.
			while ((byte)(!(value != PaneManagerContextEditor.SaveLine(1071319) && value != PaneManagerContextEditor.SaveLine(1071323)) ? PaneManagerContextEditor.SaveLine(1071331) : value == PaneManagerContextEditor.SaveLine(1071327) ? 1 : 0) != 0)
			{
				value = stream.ReadByte();
			}

			// Steps back by a fixed amount so the first byte that ended the skip is read again
			// into the buffer rather than lost.
			stream.Position = stream.Position - PaneManagerContextEditor.SaveLine(1071335);
			// Math.Min keeps the read inside the buffer; Stream.Read may still return fewer bytes,
			// and that actual count is what the caller receives.
			int available = (int)(stream.Length - stream.Position);
			int read = stream.Read(buffer, PaneManagerContextEditor.SaveLine(1071339), Math.Min(available, buffer.Length));
			return read;
		}

		/// <summary>
		/// Rolling-key decryption: each output byte is the input byte XOR a slice of a running
		/// state, and the state then advances using the input byte. The first skip output bytes are
		/// computed but not kept.
		/// </summary>
		private byte[] Decrypt(byte[] data, int start, int length, int key, int skip)
		{
			byte[] result = null;
			// Comparing skip with a fixed value chooses between decrypting and returning a plain
			// copy of the range.
			if ((skip < PaneManagerContextEditor.SaveLine(1071343) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071347))
			{
				// Math.Max keeps the size non-negative: with length 3 and skip 4 the result is an
				// empty array, and every byte only advances the state.
				result = new byte[Math.Max(length - skip, 0)];
				int multiplier = PaneManagerContextEditor.SaveLine(1071351);
				int increment = PaneManagerContextEditor.SaveLine(1071355);
				// state is a long and is never masked; addition and multiplication wrap modulo
				// 2^64, and the low bits of a sum or product depend only on the low bits of the
				// operands, so the byte taken after the shift matches a narrower masked register
				// as long as the shift plus eight stays within 64 bits.
				long state = key;
				for (int index = start; index < start + length; index += PaneManagerContextEditor.SaveLine(1071367))
				{
					// Only positions with index - start at least skip fit the output; with start
					// 2, skip 4 and length 10, indexes 2 to 5 only advance the state, index 6
					// lands in result[0] and index 11 in result[5].
					if ((index - start < skip ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071359))
					{
						// The byte cast keeps the low eight bits of the shifted state, which are
						// XORed with the input byte.
						result[index - start - skip] = (byte)((long)data[index] ^ state >> PaneManagerContextEditor.SaveLine(1071363));
					}

					// The state advances with the input byte, not the decrypted one, so dropped
					// bytes still move it forward; leaving them out of this update would shift
					// every later byte out of step.
					state = (data[index] + state) * multiplier + increment;
				}
			}
			else
			{
				// The copy branch keeps all length bytes, with nothing dropped.
				result = new byte[length];
				Buffer.BlockCopy(data, start, result, PaneManagerContextEditor.SaveLine(1071371), length);
			}

			return result;
		}

		/// <summary>
		/// Bad-character shift search: the token is compared from its last character backward, and
		/// on a mismatch the window jumps ahead by a table value. It returns the offset of the
		/// first byte of the match, which callers add the token length to, or a fixed sentinel when
		/// there is no match.
		/// </summary>
		private int FindToken(byte[] data, int start, int length, string token)
		{
			int index = PaneManagerContextEditor.SaveLine(1071375);
			// Every entry first gets the full token length, so a byte that never occurs in the
			// token lets the window jump completely past it.
			for (; index < PaneManagerContextEditor.SaveLine(1071383); index += PaneManagerContextEditor.SaveLine(1071379))
			{
				this.skipTable[index] = token.Length;
			}

			index = PaneManagerContextEditor.SaveLine(1071387);
			for (; (index > token.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071399); index += PaneManagerContextEditor.SaveLine(1071395))
			{
				// A character at token position index - 1 gets token.Length - index, the distance
				// to the token's end; later positions overwrite earlier ones, so a repeated
				// character keeps its smallest shift. For a token of length 6, the character at
				// position 4 gets 1.
				this.skipTable[(int)token[index - PaneManagerContextEditor.SaveLine(1071391)]] = token.Length - index;
			}

			int tokenLength = token.Length;
			int dataLength = data.Length;
			// The window's end starts at tokenLength, so the first comparison pairs the token's
			// last character with the byte just before that position.
			int position = tokenLength;
			index = position;
			int searching;
			do
			{
				// On a match both cursors step back one, checking the next pair to the left.
				if (data[position - PaneManagerContextEditor.SaveLine(1071403)] == token[index - PaneManagerContextEditor.SaveLine(1071407)])
				{
					position -= PaneManagerContextEditor.SaveLine(1071411);
					index -= PaneManagerContextEditor.SaveLine(1071415);
				}
				else
				{
					// The shift is the larger of the matched count plus one and the table entry
					// for the mismatching byte; with token length 5, two characters matched (index
					// 3) and a table entry of 1, tokenLength - index + 1 is 3, so position moves
					// ahead by 3.
					if (tokenLength - index + PaneManagerContextEditor.SaveLine(1071419) > this.skipTable[(int)data[position - PaneManagerContextEditor.SaveLine(1071423)]])
					{
						position += tokenLength - index + PaneManagerContextEditor.SaveLine(1071427);
					}
					else
					{
						position += this.skipTable[(int)data[position - PaneManagerContextEditor.SaveLine(1071431)]];
					}

					// The token cursor goes back to the token's end so the next window is compared
					// from its last character again.
					index = tokenLength;
				}

				// The search continues until the token cursor reaches a fixed bound, meaning a
				// full match, or the window passes the end of the data.
				searching = index < PaneManagerContextEditor.SaveLine(1071435) ? PaneManagerContextEditor.SaveLine(1071443) : (position > dataLength ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071439) ? 1 : 0;
			}
			while ((byte)searching != 0);
			// After a full match position has stepped back over every token character and points
			// at the match's first byte; otherwise the fixed sentinel is returned.
			if ((position < dataLength ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071447))
			{
				return PaneManagerContextEditor.SaveLine(1071451);
			}
			else
			{
				return position;
			}
		}

		/// <summary>
		/// Reads one whitespace-delimited token: separator bytes are skipped, then bytes are copied
		/// until a delimiter or length. The returned position is the first byte after the token, so
		/// successive calls walk through the data.
		/// </summary>
		private int ReadToken(byte[] data, int position, int length, byte[] token, out int tokenLength)
		{
			int count = PaneManagerContextEditor.SaveLine(1071455);
			// Leading bytes equal to fixed separator values are skipped, and the skip stops at
			// length.
			while ((byte)(position >= length ? PaneManagerContextEditor.SaveLine(1071479) : !(data[position] != PaneManagerContextEditor.SaveLine(1071463) && data[position] != PaneManagerContextEditor.SaveLine(1071467)) ? PaneManagerContextEditor.SaveLine(1071475) : data[position] == PaneManagerContextEditor.SaveLine(1071471) ? 1 : 0) != 0)
			{
				position += PaneManagerContextEditor.SaveLine(1071459);
			}

			// Copying stops at length or at a byte equal to one of the fixed delimiter values, and
			// that delimiter is left for the next call.
			while ((byte)(!(position < length && data[position] != PaneManagerContextEditor.SaveLine(1071491) && data[position] != PaneManagerContextEditor.SaveLine(1071495)) ? PaneManagerContextEditor.SaveLine(1071507) : (data[position] == PaneManagerContextEditor.SaveLine(1071499) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071503) ? 1 : 0) != 0)
			{
				// Bytes beyond the buffer's capacity are not stored, but position still moves past
				// them so the token is consumed whole.
				if (count < token.Length)
				{
					token[count] = data[position];
					count += PaneManagerContextEditor.SaveLine(1071487);
				}

				position += PaneManagerContextEditor.SaveLine(1071483);
			}

			// tokenLength is the stored count, capped at the buffer length; callers treat zero as
			// a sign that no further token exists.
			tokenLength = count;
			return position;
		}

		/// <summary>
		/// Parses an unsigned integer by hand from the bytes after any separators. The bytes are
		/// not checked as digits, so any byte that is not a delimiter contributes its offset
		/// difference to the value.
		/// </summary>
		private int ReadInteger(byte[] data, int position, int length, byte[] digits, out int value)
		{
			int count = PaneManagerContextEditor.SaveLine(1071511);
			// Leading bytes matching three fixed values are skipped.
			while (position < length && (byte)(!(data[position] == PaneManagerContextEditor.SaveLine(1071519) || (data[position] == PaneManagerContextEditor.SaveLine(1071523) || data[position] == PaneManagerContextEditor.SaveLine(1071527))) ? PaneManagerContextEditor.SaveLine(1071531) : position < length ? 1 : 0) != 0)
			{
				position += PaneManagerContextEditor.SaveLine(1071515);
			}

			// Bytes are collected until one of three fixed delimiter values or length; bytes
			// beyond the buffer's capacity are passed over without being stored, so only the first
			// stored bytes form the value.
			while (position < length && (byte)(!(data[position] != PaneManagerContextEditor.SaveLine(1071543) && data[position] != PaneManagerContextEditor.SaveLine(1071547) && data[position] != PaneManagerContextEditor.SaveLine(1071551)) ? PaneManagerContextEditor.SaveLine(1071555) : position < length ? 1 : 0) != 0)
			{
				if (count < digits.Length)
				{
					digits[count] = data[position];
					count += PaneManagerContextEditor.SaveLine(1071539);
				}

				position += PaneManagerContextEditor.SaveLine(1071535);
			}

			value = PaneManagerContextEditor.SaveLine(1071559);
			// count now points at the last stored byte, because the value is built from the least
			// significant byte backward.
			count -= PaneManagerContextEditor.SaveLine(1071563);
			int factor = PaneManagerContextEditor.SaveLine(1071567);
			while ((count < PaneManagerContextEditor.SaveLine(1071583) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071587))
			{
				// Each byte minus a fixed offset o is multiplied by the current factor; with
				// factor start f and growth m, stored bytes b0 b1 b2 give (b2-o)*f + (b1-o)*f*m +
				// (b0-o)*f*m*m.
				value = value + (digits[count] - PaneManagerContextEditor.SaveLine(1071571)) * factor;
				factor *= PaneManagerContextEditor.SaveLine(1071575);
				count -= PaneManagerContextEditor.SaveLine(1071579);
			}

			return position;
		}

		/// <summary>
		/// Reads a list of numbers, optionally starting with the open character and ending at a
		/// token that carries the close character. Each number is parsed with the invariant culture
		/// so the decimal separator does not depend on the machine's locale.
		/// </summary>
		private double[] ReadNumbers(byte[] data, int position, int length, char open, char close)
		{
			List<double> numbers = new List<double>();
			int tokenLength = PaneManagerContextEditor.SaveLine(1071591);
			double number = PaneManagerContextEditor.AttachDrive(1071595);
			bool last = PaneManagerContextEditor.SaveLine(1071603) != 0;
			// Leading separator bytes are skipped before looking for the open character.
			while (position < length && (byte)(!(data[position] == PaneManagerContextEditor.SaveLine(1071611) || (data[position] == PaneManagerContextEditor.SaveLine(1071615) || data[position] == PaneManagerContextEditor.SaveLine(1071619))) ? PaneManagerContextEditor.SaveLine(1071623) : position < length ? 1 : 0) != 0)
			{
				position += PaneManagerContextEditor.SaveLine(1071607);
			}

			if (position < length)
			{
				// The open character is consumed only when present, so a list without it is still
				// read from its first token.
				if (data[position] == open)
				{
					position += PaneManagerContextEditor.SaveLine(1071627);
				}

				do
				{
					position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
					// Reading stops on an empty token or on a position test, so an unterminated
					// list ends when the data does.
					if ((byte)(tokenLength == 0 ? PaneManagerContextEditor.SaveLine(1071635) : (position < length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071631) ? 1 : 0) != 0)
					{
						break;
					}

					// A close character at the end of a token is stripped; for a token made of
					// digits followed by the close character, the digits are still parsed and
					// added, and the loop then ends.
					if (this.tokenBuffer[tokenLength - PaneManagerContextEditor.SaveLine(1071639)] == close)
					{
						tokenLength -= PaneManagerContextEditor.SaveLine(1071643);
						// A token made of the close character alone adds nothing and ends the
						// list.
						if (tokenLength == PaneManagerContextEditor.SaveLine(1071647))
						{
							break;
						}

						last = PaneManagerContextEditor.SaveLine(1071651) != 0;
					}

					// double.TryParse sets number to 0 when it fails, and that 0 is still added,
					// so a token that is not a number shows up as 0 in the result.
					double.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, PaneManagerContextEditor.SaveLine(1071655), tokenLength), (NumberStyles)PaneManagerContextEditor.SaveLine(1071659), CultureInfo.InvariantCulture, out number);
					numbers.Add(number);
				}
				while ((last ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071663));
			}

			return numbers.ToArray();
		}

		/// <summary>
		/// Compares a raw byte token with a string character by character; each byte is compared
		/// with the char's UTF-16 code, so only text whose characters fit one byte can match.
		/// </summary>
		private bool TokenEquals(byte[] token, int length, string text)
		{
			// Tokens of a different length return a fixed result at once without comparing any
			// bytes.
			if ((length == text.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071667))
			{
				return PaneManagerContextEditor.SaveLine(1071671) != 0;
			}
			else
			{
				int index = PaneManagerContextEditor.SaveLine(1071675);
				while (index < length)
				{
					// The first differing position returns a fixed result, so the loop finishes
					// only when every byte agrees.
					if ((token[index] == text[index] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071679))
					{
						return PaneManagerContextEditor.SaveLine(1071683) != 0;
					}

					index += PaneManagerContextEditor.SaveLine(1071687);
				}

				return PaneManagerContextEditor.SaveLine(1071691) != 0;
			}
		}

		/// <summary>
		/// Extracts three independent things from the clear text: the matrix numbers, the bounding
		/// box numbers and the encoding. Each starts with its own FindToken call, so they may
		/// appear in any order in the data.
		/// </summary>
		private void ParseClearText(byte[] data, int length)
		{
			int tokenLength = PaneManagerContextEditor.SaveLine(1071695);
			int position = PaneManagerContextEditor.SaveLine(1071699);
			int found = this.FindToken(data, PaneManagerContextEditor.SaveLine(1071703), length, IconConverterContextEditor.NavigateXmlFile(48789));
			if ((found == PaneManagerContextEditor.SaveLine(1071707) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071711))
			{
				// Numbers are read from just past the key, since FindToken returns where the key
				// begins and the key's length is added here.
				double[] matrix = this.ReadNumbers(data, found + IconConverterContextEditor.NavigateXmlFile(48789).Length, length, (char)PaneManagerContextEditor.SaveLine(1071715), (char)PaneManagerContextEditor.SaveLine(1071719));
				// The length guard protects the six index reads below; a shorter list leaves the
				// default matrix in place.
				if ((matrix.Length < PaneManagerContextEditor.SaveLine(1071723) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071727))
				{
					this.fontMatrix = new ActionEventArgs(matrix[PaneManagerContextEditor.SaveLine(1071731)], matrix[PaneManagerContextEditor.SaveLine(1071735)], matrix[PaneManagerContextEditor.SaveLine(1071739)], matrix[PaneManagerContextEditor.SaveLine(1071743)], matrix[PaneManagerContextEditor.SaveLine(1071747)], matrix[PaneManagerContextEditor.SaveLine(1071751)]);
				}
			}

			found = this.FindToken(data, PaneManagerContextEditor.SaveLine(1071755), length, IconConverterContextEditor.NavigateXmlFile(48812));
			if ((found == PaneManagerContextEditor.SaveLine(1071759) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071763))
			{
				double[] box = this.ReadNumbers(data, found + IconConverterContextEditor.NavigateXmlFile(48812).Length, length, (char)PaneManagerContextEditor.SaveLine(1071767), (char)PaneManagerContextEditor.SaveLine(1071771));
				// The length guard protects the four index reads below; with a shorter list
				// windowSet is left unchanged.
				if ((box.Length < PaneManagerContextEditor.SaveLine(1071775) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071779))
				{
					// The four numbers go straight into the base windowSet, replacing any earlier
					// value only when the list is long enough.
					base.windowSet = new PartitionAttribute(box[PaneManagerContextEditor.SaveLine(1071783)], box[PaneManagerContextEditor.SaveLine(1071787)], box[PaneManagerContextEditor.SaveLine(1071791)], box[PaneManagerContextEditor.SaveLine(1071795)]);
				}
			}

			found = this.FindToken(data, PaneManagerContextEditor.SaveLine(1071799), length, IconConverterContextEditor.NavigateXmlFile(31593));
			if ((found == PaneManagerContextEditor.SaveLine(1071803) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071807))
			{
				// The first token after the encoding key decides the encoding form, either the
				// fixed word or an entry count.
				position = this.ReadToken(data, found + IconConverterContextEditor.NavigateXmlFile(31593).Length, length, this.tokenBuffer, out tokenLength);
				bool matched = PaneManagerContextEditor.SaveLine(1071811) != 0;
				// state drives a small state machine: a keyword moves it to expecting a code, a
				// parsed code moves it to expecting a name, and storing the name moves it back.
				int state = PaneManagerContextEditor.SaveLine(1071815);
				bool parsed = PaneManagerContextEditor.SaveLine(1071819) != 0;
				int code = PaneManagerContextEditor.SaveLine(1071823);
				// standardEncoding is rewritten on every call, so a second parse overrides the
				// first result.
				this.standardEncoding = this.TokenEquals(this.tokenBuffer, tokenLength, IconConverterContextEditor.NavigateXmlFile(48831));
				if ((this.standardEncoding ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071827))
				{
					int count = PaneManagerContextEditor.SaveLine(1071831);
					// The same token is parsed as a count; a failed parse gives 0. The count only
					// decides whether the loop runs at all, since the loop ends on tokens rather
					// than after count entries.
					int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, PaneManagerContextEditor.SaveLine(1071835), tokenLength), (NumberStyles)PaneManagerContextEditor.SaveLine(1071839), CultureInfo.InvariantCulture, out count);
					if (count > PaneManagerContextEditor.SaveLine(1071843))
					{
						while (true)
						{
							// Each pass reads one token and feeds it to the state machine.
							position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
							if ((byte)(tokenLength == 0 ? PaneManagerContextEditor.SaveLine(1071851) : (position < length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071847) ? 1 : 0) != 0)
							{
								break;
							}

							// The entry keyword restarts an entry from any state, so a half-read
							// entry is abandoned.
							matched = this.TokenEquals(this.tokenBuffer, tokenLength, IconConverterContextEditor.NavigateXmlFile(48864));
							if (matched)
							{
								state = PaneManagerContextEditor.SaveLine(1071855);
							}
							else if (state == PaneManagerContextEditor.SaveLine(1071859))
							{
								// When the code fails to parse, state is unchanged and the next
								// token is tried as the code instead.
								parsed = int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, PaneManagerContextEditor.SaveLine(1071863), tokenLength), (NumberStyles)PaneManagerContextEditor.SaveLine(1071867), CultureInfo.InvariantCulture, out code);
								if (parsed)
								{
									state = PaneManagerContextEditor.SaveLine(1071871);
								}
							}
							else if (state == PaneManagerContextEditor.SaveLine(1071875))
							{
								// Keyword, then a code such as 65, then a name: both tables get
								// that name at slot 65, with a fixed number of leading characters
								// removed.
								string name = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, PaneManagerContextEditor.SaveLine(1071879), tokenLength);
								// Codes outside either table are dropped without throwing, and the
								// state still resets below.
								if (code >= 0 && code < this.encodingNames.Length && code < this.encodingKeys.Length)
								{
									this.encodingNames[code] = name.Substring(PaneManagerContextEditor.SaveLine(1071883));
									this.encodingKeys[code] = name.Substring(PaneManagerContextEditor.SaveLine(1071887));
								}
								state = PaneManagerContextEditor.SaveLine(1071891);
							}
							else if (this.TokenEquals(this.tokenBuffer, tokenLength, IconConverterContextEditor.NavigateXmlFile(48871)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads lenIV from the decrypted part; without a match the default from the constructor
		/// stays.
		/// </summary>
		private void ParseLenIV(byte[] data, int length)
		{
			int position = this.FindToken(data, PaneManagerContextEditor.SaveLine(1071899), length, IconConverterContextEditor.NavigateXmlFile(48888));
			if (position == PaneManagerContextEditor.SaveLine(1071903))
			{
				return;
			}

			// The fixed step moves past the key so the next token read is its value.
			position += PaneManagerContextEditor.SaveLine(1071907);
			int tokenLength = PaneManagerContextEditor.SaveLine(1071911);
			this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			if (tokenLength > PaneManagerContextEditor.SaveLine(1071915))
			{
				// int.TryParse writes the out field even when it fails, so a non-numeric value
				// sets lenIV to 0 rather than keeping the default.
				int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, PaneManagerContextEditor.SaveLine(1071919), tokenLength), (NumberStyles)PaneManagerContextEditor.SaveLine(1071923), CultureInfo.InvariantCulture, out this.lenIV);
			}
		}

		/// <summary>
		/// Reads the subroutine count, finds the first entry keyword, then reads up to count
		/// entries through ReadSubroutine.
		/// </summary>
		private void ParseSubroutines(byte[] data, int length)
		{
			int position = this.FindToken(data, PaneManagerContextEditor.SaveLine(1071927), length, IconConverterContextEditor.NavigateXmlFile(48901));
			if (position == PaneManagerContextEditor.SaveLine(1071931))
			{
				return;
			}

			position += PaneManagerContextEditor.SaveLine(1071935);
			int count = PaneManagerContextEditor.SaveLine(1071939);
			// The count bounds the entry loop below, so extra entries in the data are ignored.
			position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);
			int tokenLength = PaneManagerContextEditor.SaveLine(1071943);
			bool matched = PaneManagerContextEditor.SaveLine(1071947) != 0;
			// Tokens are read until the entry keyword appears or the data ends, passing over
			// whatever lies between the count and the first entry.
			while (true)
			{
				position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
				if ((byte)(tokenLength == 0 ? PaneManagerContextEditor.SaveLine(1071955) : (position < length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071951) ? 1 : 0) != 0)
				{
					break;
				}

				matched = this.TokenEquals(this.tokenBuffer, tokenLength, IconConverterContextEditor.NavigateXmlFile(48864));
				if (matched)
				{
					break;
				}
			}

			if (matched)
			{
				// position steps back by a fixed amount because ReadSubroutine begins each entry
				// by reading and matching that same keyword.
				position -= PaneManagerContextEditor.SaveLine(1071963);
				for (int index = PaneManagerContextEditor.SaveLine(1071967); index < count; index += PaneManagerContextEditor.SaveLine(1071971))
				{
					// Stopping at the end of the data keeps a count larger than the real entry
					// list from reading past it.
					if (position >= length)
					{
						break;
					}

					this.ReadSubroutine(data, length, ref position);
				}
			}
		}

		/// <summary>
		/// Reads one entry made of keyword, number, size, a token, a fixed separator and then size
		/// encrypted bytes, which are decrypted and stored under the number. An entry that fails a
		/// check stops early, and a bounds failure moves position to length, which ends the
		/// caller's loop.
		/// </summary>
		private void ReadSubroutine(byte[] data, int length, ref int position)
		{
			int tokenLength = PaneManagerContextEditor.SaveLine(1071975);
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			if ((byte)(tokenLength == 0 ? PaneManagerContextEditor.SaveLine(1071983) : (position < length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071979) ? 1 : 0) != 0)
			{
				return;
			}
			else
			{
				bool matched = this.TokenEquals(this.tokenBuffer, tokenLength, IconConverterContextEditor.NavigateXmlFile(48864));
				// A token other than the keyword ends this entry; position has still moved past
				// that token, so each call advances.
				if ((matched ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071987))
				{
					return;
				}

				int number = PaneManagerContextEditor.SaveLine(1071991);
				position = this.ReadInteger(data, position, length, this.tokenBuffer, out number);
				// The number is compared with a fixed bound before the entry is read further.
				if ((number < PaneManagerContextEditor.SaveLine(1071995) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1071999))
				{
					int size = PaneManagerContextEditor.SaveLine(1072003);
					position = this.ReadInteger(data, position, length, this.tokenBuffer, out size);
					// Only a positive size leads to reading the encrypted bytes.
					if (size > PaneManagerContextEditor.SaveLine(1072007))
					{
						// The token between the size and the bytes is read and discarded, then a
						// fixed count of separator bytes is skipped.
						position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
						position = position + PaneManagerContextEditor.SaveLine(1072011);
						// Writing size > length - position instead of position + size > length
						// avoids int overflow; with length 100, position 90 and size 20, 20 > 10
						// so position becomes 100 and parsing stops.
						if (position < 0 || position > length || size > length - position)
						{
							position = length;
							return;
						}

						// Each entry is decrypted with its own fixed starting key and lenIV as the
						// skip, so its stored bytes are shorter than size by lenIV.
						byte[] subroutine = this.Decrypt(data, position, size, PaneManagerContextEditor.SaveLine(1072015), this.lenIV);
						this.subroutines[number] = subroutine;
						position = position + size;
						// Position moves over the bytes after the encrypted data, stopping
						// according to a test on two fixed byte values, which is where the next
						// entry's read begins.
						while (position < length && (byte)(!(data[position] != PaneManagerContextEditor.SaveLine(1072023) && data[position] != PaneManagerContextEditor.SaveLine(1072027)) ? PaneManagerContextEditor.SaveLine(1072031) : position < length ? 1 : 0) != 0)
						{
							position = position + PaneManagerContextEditor.SaveLine(1072019);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the char-string count and up to that many named entries through ReadCharString,
		/// which stores them in charStrings.
		/// </summary>
		private void ParseCharStrings(byte[] data, int length)
		{
			int position = this.FindToken(data, PaneManagerContextEditor.SaveLine(1072035), length, IconConverterContextEditor.NavigateXmlFile(48914));
			if (position == PaneManagerContextEditor.SaveLine(1072039))
			{
				return;
			}

			position += PaneManagerContextEditor.SaveLine(1072043);
			int count = PaneManagerContextEditor.SaveLine(1072047);
			position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);
			// Position moves ahead according to a test on one fixed byte value before the first
			// entry.
			while (position < length && (byte)(data[position] == PaneManagerContextEditor.SaveLine(1072055) ? PaneManagerContextEditor.SaveLine(1072059) : position < length ? 1 : 0) != 0)
			{
				position += PaneManagerContextEditor.SaveLine(1072051);
			}

			// The count bounds the loop, so an entry that returns without advancing is retried at
			// most count times.
			for (int index = PaneManagerContextEditor.SaveLine(1072063); index < count; index += PaneManagerContextEditor.SaveLine(1072067))
			{
				if (position >= length)
				{
					break;
				}

				this.ReadCharString(data, length, ref position);
			}
		}

		/// <summary>
		/// Reads one entry made of name, size, a token, a fixed separator and size encrypted bytes,
		/// and stores the decrypted bytes under the name. Malformed input moves position to length,
		/// which ends the caller's loop.
		/// </summary>
		private void ReadCharString(byte[] data, int length, ref int position)
		{
			// A failed first-byte check returns without moving position; the caller's bounded loop
			// is what stops repeated calls at the same spot.
			if ((byte)(position >= data.Length ? PaneManagerContextEditor.SaveLine(1072079) : (data[position] == PaneManagerContextEditor.SaveLine(1072071) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072075) ? 1 : 0) != 0)
			{
				return;
			}

			int tokenLength = PaneManagerContextEditor.SaveLine(1072083);
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			// An empty name means no token is left, so parsing of char strings ends here.
			if (tokenLength == 0)
			{
				position = length;
				return;
			}

			string name = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, PaneManagerContextEditor.SaveLine(1072087), tokenLength);
			// A fixed number of leading characters is removed so stored names match the form used
			// by the encoding tables.
			name = name.Substring(PaneManagerContextEditor.SaveLine(1072091));
			int size = PaneManagerContextEditor.SaveLine(1072095);
			position = this.ReadInteger(data, position, length, this.tokenBuffer, out size);
			// The token between size and data is read and discarded, and then a fixed count of
			// separator bytes is skipped.
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			position = position + PaneManagerContextEditor.SaveLine(1072099);
			// Unlike ReadSubroutine, a negative size is rejected here as well, and the subtraction
			// form keeps the bounds test from overflowing.
			if (size < 0 || position < 0 || position > length || size > length - position)
			{
				position = length;
				return;
			}

			// Decrypted with a fixed starting key and lenIV as the skip, so the stored bytes are
			// shorter than size by lenIV.
			byte[] charString = this.Decrypt(data, position, size, PaneManagerContextEditor.SaveLine(1072103), this.lenIV);
			// A repeated name replaces the earlier entry, which keeps JoinAction equal to the
			// number of distinct names.
			this.charStrings[name] = charString;
			position = position + size;
			// The token that follows the data is read and discarded before moving on.
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			// Position moves over trailing bytes according to a test on three fixed byte values,
			// leaving it at the next entry's name.
			while (position < length && (byte)(!(data[position] == PaneManagerContextEditor.SaveLine(1072111) || data[position] == PaneManagerContextEditor.SaveLine(1072115) || data[position] == PaneManagerContextEditor.SaveLine(1072119)) ? PaneManagerContextEditor.SaveLine(1072123) : position < length ? 1 : 0) != 0)
			{
				position = position + PaneManagerContextEditor.SaveLine(1072107);
			}
		}

		#endregion
	}

	#endregion
}
