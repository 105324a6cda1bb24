/*
 * Builds a string-to-integer lookup and stores it in the static field firstVariable of the
 * SymbolCollection partial class. JoinBitmap allocates a fresh Dictionary<string, int>. For each
 * of 223 lines, it calls ConfigConverter.ProcessDrive with an integer argument and uses the
 * returned string as the key for the next value in the run 0 through 222. The field is reassigned
 * to a new dictionary before any entry is written, so calling the method again replaces the
 * earlier table rather than merging into it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	partial class SymbolCollection : BitmapFactory
	{
		/// <summary>
		/// Static and parameterless, so its whole effect is the new contents of firstVariable; it
		/// returns nothing. Each value is fixed by the line's position in the list, counting from
		/// zero, and not by the argument passed to ProcessDrive. Inserting or removing a line
		/// therefore needs the literal values after it renumbered by hand to keep the run
		/// contiguous.
		/// </summary>
		static void JoinBitmap ()
		{
			// The dictionary is created and published before any key is set. Without this line,
			// the writes below would land in whatever firstVariable already held, or throw
			// NullReferenceException if it were null. With no comparer supplied, the string keys
			// match by exact, case-sensitive ordinal equality.
			firstVariable = new Dictionary<string, int> ();
			// Every line uses the indexer setter rather than Add, so a key that is already present
			// is overwritten with the new value instead of raising ArgumentException. A null
			// string from ProcessDrive would make the indexer throw ArgumentNullException. Since
			// the field was already assigned, that would leave a partly built table holding only
			// the earlier entries.
			firstVariable [ConfigConverter.ProcessDrive (29062)] = 0;
			firstVariable [ConfigConverter.ProcessDrive (29073)] = 1;
			firstVariable [ConfigConverter.ProcessDrive (29086)] = 2;
			firstVariable [ConfigConverter.ProcessDrive (29103)] = 3;
			firstVariable [ConfigConverter.ProcessDrive (29124)] = 4;
			firstVariable [ConfigConverter.ProcessDrive (29137)] = 5;
			firstVariable [ConfigConverter.ProcessDrive (29152)] = 6;
			// The argument 29932 breaks the otherwise rising run of arguments. The assigned value,
			// 7, still follows line position alone, so the arguments need not be kept sorted.
			firstVariable [ConfigConverter.ProcessDrive (29932)] = 7;
			firstVariable [ConfigConverter.ProcessDrive (29192)] = 8;
			firstVariable [ConfigConverter.ProcessDrive (29211)] = 9;
			firstVariable [ConfigConverter.ProcessDrive (29232)] = 10;
			firstVariable [ConfigConverter.ProcessDrive (29249)] = 11;
			firstVariable [ConfigConverter.ProcessDrive (29258)] = 12;
			firstVariable [ConfigConverter.ProcessDrive (29269)] = 13;
			firstVariable [ConfigConverter.ProcessDrive (29282)] = 14;
			firstVariable [ConfigConverter.ProcessDrive (29295)] = 15;
			firstVariable [ConfigConverter.ProcessDrive (29306)] = 16;
			firstVariable [ConfigConverter.ProcessDrive (29315)] = 17;
			firstVariable [ConfigConverter.ProcessDrive (29322)] = 18;
			firstVariable [ConfigConverter.ProcessDrive (29329)] = 19;
			firstVariable [ConfigConverter.ProcessDrive (29340)] = 20;
			firstVariable [ConfigConverter.ProcessDrive (29349)] = 21;
			firstVariable [ConfigConverter.ProcessDrive (29358)] = 22;
			firstVariable [ConfigConverter.ProcessDrive (29365)] = 23;
			firstVariable [ConfigConverter.ProcessDrive (29376)] = 24;
			firstVariable [ConfigConverter.ProcessDrive (29387)] = 25;
			firstVariable [ConfigConverter.ProcessDrive (29396)] = 26;
			firstVariable [ConfigConverter.ProcessDrive (29407)] = 27;
			firstVariable [ConfigConverter.ProcessDrive (29426)] = 28;
			firstVariable [ConfigConverter.ProcessDrive (29435)] = 29;
			firstVariable [ConfigConverter.ProcessDrive (29446)] = 30;
			firstVariable [ConfigConverter.ProcessDrive (29461)] = 31;
			firstVariable [ConfigConverter.ProcessDrive (29478)] = 32;
			firstVariable [ConfigConverter.ProcessDrive (29483)] = 33;
			firstVariable [ConfigConverter.ProcessDrive (29486)] = 34;
			firstVariable [ConfigConverter.ProcessDrive (29489)] = 35;
			firstVariable [ConfigConverter.ProcessDrive (29492)] = 36;
			firstVariable [ConfigConverter.ProcessDrive (29495)] = 37;
			firstVariable [ConfigConverter.ProcessDrive (29498)] = 38;
			firstVariable [ConfigConverter.ProcessDrive (29501)] = 39;
			firstVariable [ConfigConverter.ProcessDrive (29504)] = 40;
			firstVariable [ConfigConverter.ProcessDrive (29507)] = 41;
			firstVariable [ConfigConverter.ProcessDrive (29510)] = 42;
			firstVariable [ConfigConverter.ProcessDrive (29513)] = 43;
			firstVariable [ConfigConverter.ProcessDrive (29516)] = 44;
			firstVariable [ConfigConverter.ProcessDrive (29519)] = 45;
			firstVariable [ConfigConverter.ProcessDrive (29522)] = 46;
			firstVariable [ConfigConverter.ProcessDrive (29525)] = 47;
			firstVariable [ConfigConverter.ProcessDrive (29528)] = 48;
			firstVariable [ConfigConverter.ProcessDrive (29531)] = 49;
			firstVariable [ConfigConverter.ProcessDrive (29534)] = 50;
			firstVariable [ConfigConverter.ProcessDrive (29537)] = 51;
			firstVariable [ConfigConverter.ProcessDrive (29540)] = 52;
			firstVariable [ConfigConverter.ProcessDrive (29543)] = 53;
			firstVariable [ConfigConverter.ProcessDrive (29546)] = 54;
			firstVariable [ConfigConverter.ProcessDrive (29549)] = 55;
			// Another out-of-order argument, 28992 after 29549. As before, the value 56 comes from
			// position alone.
			firstVariable [ConfigConverter.ProcessDrive (28992)] = 56;
			firstVariable [ConfigConverter.ProcessDrive (29552)] = 57;
			firstVariable [ConfigConverter.ProcessDrive (29555)] = 58;
			firstVariable [ConfigConverter.ProcessDrive (29558)] = 59;
			firstVariable [ConfigConverter.ProcessDrive (29581)] = 60;
			firstVariable [ConfigConverter.ProcessDrive (29600)] = 61;
			firstVariable [ConfigConverter.ProcessDrive (29625)] = 62;
			firstVariable [ConfigConverter.ProcessDrive (29648)] = 63;
			firstVariable [ConfigConverter.ProcessDrive (30354)] = 64;
			firstVariable [ConfigConverter.ProcessDrive (29688)] = 65;
			firstVariable [ConfigConverter.ProcessDrive (29691)] = 66;
			firstVariable [ConfigConverter.ProcessDrive (29001)] = 67;
			firstVariable [ConfigConverter.ProcessDrive (29694)] = 68;
			firstVariable [ConfigConverter.ProcessDrive (29697)] = 69;
			firstVariable [ConfigConverter.ProcessDrive (29700)] = 70;
			firstVariable [ConfigConverter.ProcessDrive (29703)] = 71;
			firstVariable [ConfigConverter.ProcessDrive (29010)] = 72;
			firstVariable [ConfigConverter.ProcessDrive (29706)] = 73;
			firstVariable [ConfigConverter.ProcessDrive (29709)] = 74;
			firstVariable [ConfigConverter.ProcessDrive (29712)] = 75;
			firstVariable [ConfigConverter.ProcessDrive (28998)] = 76;
			firstVariable [ConfigConverter.ProcessDrive (28995)] = 77;
			firstVariable [ConfigConverter.ProcessDrive (29715)] = 78;
			firstVariable [ConfigConverter.ProcessDrive (29718)] = 79;
			firstVariable [ConfigConverter.ProcessDrive (29721)] = 80;
			firstVariable [ConfigConverter.ProcessDrive (29724)] = 81;
			firstVariable [ConfigConverter.ProcessDrive (29727)] = 82;
			firstVariable [ConfigConverter.ProcessDrive (29730)] = 83;
			firstVariable [ConfigConverter.ProcessDrive (29733)] = 84;
			firstVariable [ConfigConverter.ProcessDrive (29736)] = 85;
			firstVariable [ConfigConverter.ProcessDrive (29004)] = 86;
			firstVariable [ConfigConverter.ProcessDrive (29739)] = 87;
			firstVariable [ConfigConverter.ProcessDrive (29742)] = 88;
			firstVariable [ConfigConverter.ProcessDrive (29007)] = 89;
			firstVariable [ConfigConverter.ProcessDrive (29745)] = 90;
			firstVariable [ConfigConverter.ProcessDrive (29748)] = 91;
			firstVariable [ConfigConverter.ProcessDrive (29767)] = 92;
			firstVariable [ConfigConverter.ProcessDrive (29774)] = 93;
			firstVariable [ConfigConverter.ProcessDrive (29795)] = 94;
			// The argument 30166 first appears here with value 95 and recurs for 97, 109, 111,
			// 112, 117 and 125. If ProcessDrive yields the same string for the same argument, each
			// repeat overwrites the value before it. That key would then hold 125 when the method
			// ends, and none of 95, 97, 109, 111, 112 or 117 would be reachable through any key.
			firstVariable [ConfigConverter.ProcessDrive (30166)] = 95;
			// The argument 36140 lies far above its neighbours. The value 96 is still set purely
			// by the line's position.
			firstVariable [ConfigConverter.ProcessDrive (36140)] = 96;
			firstVariable [ConfigConverter.ProcessDrive (30166)] = 97;
			firstVariable [ConfigConverter.ProcessDrive (30179)] = 98;
			firstVariable [ConfigConverter.ProcessDrive (29887)] = 99;
			firstVariable [ConfigConverter.ProcessDrive (30208)] = 100;
			firstVariable [ConfigConverter.ProcessDrive (30289)] = 101;
			firstVariable [ConfigConverter.ProcessDrive (30086)] = 102;
			firstVariable [ConfigConverter.ProcessDrive (30099)] = 103;
			firstVariable [ConfigConverter.ProcessDrive (30376)] = 104;
			firstVariable [ConfigConverter.ProcessDrive (30306)] = 105;
			firstVariable [ConfigConverter.ProcessDrive (31400)] = 106;
			firstVariable [ConfigConverter.ProcessDrive (30007)] = 107;
			firstVariable [ConfigConverter.ProcessDrive (30608)] = 108;
			firstVariable [ConfigConverter.ProcessDrive (30166)] = 109;
			firstVariable [ConfigConverter.ProcessDrive (31513)] = 110;
			firstVariable [ConfigConverter.ProcessDrive (30166)] = 111;
			firstVariable [ConfigConverter.ProcessDrive (30166)] = 112;
			firstVariable [ConfigConverter.ProcessDrive (29669)] = 113;
			firstVariable [ConfigConverter.ProcessDrive (29171)] = 114;
			firstVariable [ConfigConverter.ProcessDrive (29955)] = 115;
			firstVariable [ConfigConverter.ProcessDrive (30233)] = 116;
			firstVariable [ConfigConverter.ProcessDrive (30166)] = 117;
			firstVariable [ConfigConverter.ProcessDrive (30073)] = 118;
			firstVariable [ConfigConverter.ProcessDrive (30541)] = 119;
			firstVariable [ConfigConverter.ProcessDrive (30397)] = 120;
			firstVariable [ConfigConverter.ProcessDrive (30761)] = 121;
			firstVariable [ConfigConverter.ProcessDrive (31865)] = 122;
			firstVariable [ConfigConverter.ProcessDrive (30034)] = 123;
			firstVariable [ConfigConverter.ProcessDrive (30686)] = 124;
			// Last use of 30166. Under the overwrite behaviour described where it first appears,
			// 125 is the value that remains for that key.
			firstVariable [ConfigConverter.ProcessDrive (30166)] = 125;
			firstVariable [ConfigConverter.ProcessDrive (31978)] = 126;
			firstVariable [ConfigConverter.ProcessDrive (31494)] = 127;
			firstVariable [ConfigConverter.ProcessDrive (29816)] = 128;
			firstVariable [ConfigConverter.ProcessDrive (29837)] = 129;
			firstVariable [ConfigConverter.ProcessDrive (29846)] = 130;
			firstVariable [ConfigConverter.ProcessDrive (29915)] = 131;
			firstVariable [ConfigConverter.ProcessDrive (29880)] = 132;
			firstVariable [ConfigConverter.ProcessDrive (30866)] = 133;
			firstVariable [ConfigConverter.ProcessDrive (29900)] = 134;
			firstVariable [ConfigConverter.ProcessDrive (30451)] = 135;
			firstVariable [ConfigConverter.ProcessDrive (31042)] = 136;
			firstVariable [ConfigConverter.ProcessDrive (30559)] = 137;
			firstVariable [ConfigConverter.ProcessDrive (29980)] = 138;
			firstVariable [ConfigConverter.ProcessDrive (30735)] = 139;
			// Second use of 29269, first passed with value 13. If both calls return the same
			// string, this write replaces 13 with 140, and 13 is left without a key.
			firstVariable [ConfigConverter.ProcessDrive (29269)] = 140;
			firstVariable [ConfigConverter.ProcessDrive (30959)] = 141;
			firstVariable [ConfigConverter.ProcessDrive (30408)] = 142;
			firstVariable [ConfigConverter.ProcessDrive (30885)] = 143;
			firstVariable [ConfigConverter.ProcessDrive (30802)] = 144;
			firstVariable [ConfigConverter.ProcessDrive (30936)] = 145;
			firstVariable [ConfigConverter.ProcessDrive (31015)] = 146;
			firstVariable [ConfigConverter.ProcessDrive (30365)] = 147;
			firstVariable [ConfigConverter.ProcessDrive (30756)] = 148;
			firstVariable [ConfigConverter.ProcessDrive (30147)] = 149;
			firstVariable [ConfigConverter.ProcessDrive (30118)] = 150;
			firstVariable [ConfigConverter.ProcessDrive (30477)] = 151;
			firstVariable [ConfigConverter.ProcessDrive (30712)] = 152;
			firstVariable [ConfigConverter.ProcessDrive (30613)] = 153;
			firstVariable [ConfigConverter.ProcessDrive (30260)] = 154;
			firstVariable [ConfigConverter.ProcessDrive (30832)] = 155;
			firstVariable [ConfigConverter.ProcessDrive (30787)] = 156;
			firstVariable [ConfigConverter.ProcessDrive (30909)] = 157;
			firstVariable [ConfigConverter.ProcessDrive (30329)] = 158;
			firstVariable [ConfigConverter.ProcessDrive (31116)] = 159;
			firstVariable [ConfigConverter.ProcessDrive (31061)] = 160;
			firstVariable [ConfigConverter.ProcessDrive (31074)] = 161;
			firstVariable [ConfigConverter.ProcessDrive (31140)] = 162;
			firstVariable [ConfigConverter.ProcessDrive (31097)] = 163;
			firstVariable [ConfigConverter.ProcessDrive (31129)] = 164;
			firstVariable [ConfigConverter.ProcessDrive (30554)] = 165;
			firstVariable [ConfigConverter.ProcessDrive (31153)] = 166;
			firstVariable [ConfigConverter.ProcessDrive (31225)] = 167;
			firstVariable [ConfigConverter.ProcessDrive (31170)] = 168;
			firstVariable [ConfigConverter.ProcessDrive (31183)] = 169;
			firstVariable [ConfigConverter.ProcessDrive (31206)] = 170;
			firstVariable [ConfigConverter.ProcessDrive (31293)] = 171;
			firstVariable [ConfigConverter.ProcessDrive (31238)] = 172;
			firstVariable [ConfigConverter.ProcessDrive (31251)] = 173;
			firstVariable [ConfigConverter.ProcessDrive (31274)] = 174;
			firstVariable [ConfigConverter.ProcessDrive (30780)] = 175;
			firstVariable [ConfigConverter.ProcessDrive (31306)] = 176;
			firstVariable [ConfigConverter.ProcessDrive (31374)] = 177;
			firstVariable [ConfigConverter.ProcessDrive (31319)] = 178;
			firstVariable [ConfigConverter.ProcessDrive (31332)] = 179;
			firstVariable [ConfigConverter.ProcessDrive (31387)] = 180;
			firstVariable [ConfigConverter.ProcessDrive (31355)] = 181;
			firstVariable [ConfigConverter.ProcessDrive (30998)] = 182;
			firstVariable [ConfigConverter.ProcessDrive (30595)] = 183;
			firstVariable [ConfigConverter.ProcessDrive (31468)] = 184;
			firstVariable [ConfigConverter.ProcessDrive (31413)] = 185;
			firstVariable [ConfigConverter.ProcessDrive (31426)] = 186;
			firstVariable [ConfigConverter.ProcessDrive (31449)] = 187;
			firstVariable [ConfigConverter.ProcessDrive (31481)] = 188;
			firstVariable [ConfigConverter.ProcessDrive (30821)] = 189;
			firstVariable [ConfigConverter.ProcessDrive (30691)] = 190;
			firstVariable [ConfigConverter.ProcessDrive (31581)] = 191;
			firstVariable [ConfigConverter.ProcessDrive (31526)] = 192;
			firstVariable [ConfigConverter.ProcessDrive (31539)] = 193;
			firstVariable [ConfigConverter.ProcessDrive (31605)] = 194;
			firstVariable [ConfigConverter.ProcessDrive (31562)] = 195;
			firstVariable [ConfigConverter.ProcessDrive (31594)] = 196;
			firstVariable [ConfigConverter.ProcessDrive (30638)] = 197;
			firstVariable [ConfigConverter.ProcessDrive (31618)] = 198;
			firstVariable [ConfigConverter.ProcessDrive (31690)] = 199;
			firstVariable [ConfigConverter.ProcessDrive (31635)] = 200;
			firstVariable [ConfigConverter.ProcessDrive (31648)] = 201;
			firstVariable [ConfigConverter.ProcessDrive (31671)] = 202;
			firstVariable [ConfigConverter.ProcessDrive (31758)] = 203;
			firstVariable [ConfigConverter.ProcessDrive (31703)] = 204;
			firstVariable [ConfigConverter.ProcessDrive (31716)] = 205;
			firstVariable [ConfigConverter.ProcessDrive (31739)] = 206;
			firstVariable [ConfigConverter.ProcessDrive (30991)] = 207;
			firstVariable [ConfigConverter.ProcessDrive (31771)] = 208;
			firstVariable [ConfigConverter.ProcessDrive (31839)] = 209;
			firstVariable [ConfigConverter.ProcessDrive (31784)] = 210;
			firstVariable [ConfigConverter.ProcessDrive (31797)] = 211;
			firstVariable [ConfigConverter.ProcessDrive (31852)] = 212;
			firstVariable [ConfigConverter.ProcessDrive (31820)] = 213;
			firstVariable [ConfigConverter.ProcessDrive (30853)] = 214;
			firstVariable [ConfigConverter.ProcessDrive (30673)] = 215;
			firstVariable [ConfigConverter.ProcessDrive (31933)] = 216;
			firstVariable [ConfigConverter.ProcessDrive (31878)] = 217;
			firstVariable [ConfigConverter.ProcessDrive (31891)] = 218;
			firstVariable [ConfigConverter.ProcessDrive (31914)] = 219;
			firstVariable [ConfigConverter.ProcessDrive (31946)] = 220;
			firstVariable [ConfigConverter.ProcessDrive (30898)] = 221;
			// Final entry, value 222, the 223rd assignment. Count reaches 223 only if every
			// returned string is distinct; each repeated key lowers Count by one and drops the
			// value it replaced. Callers therefore must not assume that every integer from 0 to
			// 222 has a key.
			firstVariable [ConfigConverter.ProcessDrive (31959)] = 222;
			// The table is complete at this point. It is left as the same mutable dictionary
			// instance held by firstVariable, so any later write through that field changes the
			// lookup that other readers see.
			return;
		}
	}
}
