/*
 * Builds two static lookup tables, lastUri and previousCategory, each mapping a string obtained
 * from ServerLayout.CleanContext to a sequential int index from 0 to 222. ExitEditor fills lastUri
 * and InsertTextFile fills previousCategory. Both methods pass the same arguments in the same
 * order, so the two maps end up holding the same pairs. Each method replaces its field with a new
 * Dictionary before filling it, so either one can be called again to rebuild its table from
 * scratch. The index given to a key is its position in the sequence of writes, not anything
 * computed from the CleanContext argument, and a repeated argument keeps the last index written
 * for it.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Mac
{
internal partial class EmulatorService : EmulatorEventArgs
{
	/// <summary>
	/// Rebuilds lastUri in one pass: it allocates the dictionary, then makes 223 indexer writes
	/// with values 0 through 222. It uses the indexer rather than Add, so a key seen twice never
	/// throws; the later write replaces the earlier value. Nothing is returned, and the only effect
	/// is the new contents of the static field.
	/// </summary>
	private static void ExitEditor()
	{
		// The field is assigned the empty dictionary before any entry is written, so code that
		// reads lastUri while this method is still running sees a partly filled table. Any
		// previous dictionary is dropped rather than cleared, so references taken earlier keep the
		// old contents. The default string comparer applies, so lookups are ordinal and
		// case-sensitive.
		lastUri = new Dictionary<string, int>();
		// Each line asks CleanContext for the string tied to one number and stores the running
		// position as its value; here the string for 30922 becomes the key for 0. If CleanContext
		// returned null for any argument, the Dictionary indexer would throw ArgumentNullException
		// and leave lastUri holding only the entries written up to that point.
		lastUri[ServerLayout.CleanContext(30922)] = 0;
		lastUri[ServerLayout.CleanContext(30933)] = 1;
		lastUri[ServerLayout.CleanContext(30946)] = 2;
		lastUri[ServerLayout.CleanContext(30963)] = 3;
		lastUri[ServerLayout.CleanContext(30984)] = 4;
		lastUri[ServerLayout.CleanContext(30997)] = 5;
		lastUri[ServerLayout.CleanContext(31012)] = 6;
		// The arguments are not in ascending order: 31807 sits at index 7, between 31012 and
		// 31052. An index therefore cannot be worked out from the size of its argument; only the
		// order of these lines defines it.
		lastUri[ServerLayout.CleanContext(31807)] = 7;
		lastUri[ServerLayout.CleanContext(31052)] = 8;
		lastUri[ServerLayout.CleanContext(31071)] = 9;
		lastUri[ServerLayout.CleanContext(31092)] = 10;
		lastUri[ServerLayout.CleanContext(31109)] = 11;
		lastUri[ServerLayout.CleanContext(31118)] = 12;
		lastUri[ServerLayout.CleanContext(31129)] = 13;
		lastUri[ServerLayout.CleanContext(31142)] = 14;
		lastUri[ServerLayout.CleanContext(31155)] = 15;
		lastUri[ServerLayout.CleanContext(31166)] = 16;
		lastUri[ServerLayout.CleanContext(31175)] = 17;
		lastUri[ServerLayout.CleanContext(31182)] = 18;
		lastUri[ServerLayout.CleanContext(31189)] = 19;
		lastUri[ServerLayout.CleanContext(31200)] = 20;
		lastUri[ServerLayout.CleanContext(31209)] = 21;
		lastUri[ServerLayout.CleanContext(31218)] = 22;
		lastUri[ServerLayout.CleanContext(31225)] = 23;
		lastUri[ServerLayout.CleanContext(31236)] = 24;
		lastUri[ServerLayout.CleanContext(31247)] = 25;
		lastUri[ServerLayout.CleanContext(31256)] = 26;
		lastUri[ServerLayout.CleanContext(31267)] = 27;
		lastUri[ServerLayout.CleanContext(31286)] = 28;
		lastUri[ServerLayout.CleanContext(31295)] = 29;
		lastUri[ServerLayout.CleanContext(31306)] = 30;
		lastUri[ServerLayout.CleanContext(31321)] = 31;
		lastUri[ServerLayout.CleanContext(31338)] = 32;
		lastUri[ServerLayout.CleanContext(31343)] = 33;
		lastUri[ServerLayout.CleanContext(31346)] = 34;
		lastUri[ServerLayout.CleanContext(31349)] = 35;
		lastUri[ServerLayout.CleanContext(31352)] = 36;
		lastUri[ServerLayout.CleanContext(31355)] = 37;
		lastUri[ServerLayout.CleanContext(31358)] = 38;
		lastUri[ServerLayout.CleanContext(31361)] = 39;
		// Small arguments such as 166 here, and 163 at index 54, are mixed in with the five-digit
		// ones. They are handled exactly like the rest, and the stored value is still just the
		// position, 40.
		lastUri[ServerLayout.CleanContext(166)] = 40;
		lastUri[ServerLayout.CleanContext(31364)] = 41;
		lastUri[ServerLayout.CleanContext(31367)] = 42;
		lastUri[ServerLayout.CleanContext(31370)] = 43;
		lastUri[ServerLayout.CleanContext(31373)] = 44;
		lastUri[ServerLayout.CleanContext(31376)] = 45;
		lastUri[ServerLayout.CleanContext(31379)] = 46;
		lastUri[ServerLayout.CleanContext(31382)] = 47;
		lastUri[ServerLayout.CleanContext(31385)] = 48;
		lastUri[ServerLayout.CleanContext(31388)] = 49;
		lastUri[ServerLayout.CleanContext(31391)] = 50;
		lastUri[ServerLayout.CleanContext(31394)] = 51;
		lastUri[ServerLayout.CleanContext(31397)] = 52;
		lastUri[ServerLayout.CleanContext(31400)] = 53;
		lastUri[ServerLayout.CleanContext(163)] = 54;
		lastUri[ServerLayout.CleanContext(31403)] = 55;
		lastUri[ServerLayout.CleanContext(31406)] = 56;
		lastUri[ServerLayout.CleanContext(31409)] = 57;
		lastUri[ServerLayout.CleanContext(31412)] = 58;
		lastUri[ServerLayout.CleanContext(31415)] = 59;
		lastUri[ServerLayout.CleanContext(31438)] = 60;
		lastUri[ServerLayout.CleanContext(31457)] = 61;
		lastUri[ServerLayout.CleanContext(31482)] = 62;
		lastUri[ServerLayout.CleanContext(31505)] = 63;
		// 32229 is stored at 64, between 31505 and 31545, another case where a position follows
		// the line order and not the argument's size.
		lastUri[ServerLayout.CleanContext(32229)] = 64;
		lastUri[ServerLayout.CleanContext(31545)] = 65;
		lastUri[ServerLayout.CleanContext(31548)] = 66;
		lastUri[ServerLayout.CleanContext(31551)] = 67;
		lastUri[ServerLayout.CleanContext(31554)] = 68;
		lastUri[ServerLayout.CleanContext(31557)] = 69;
		lastUri[ServerLayout.CleanContext(31560)] = 70;
		lastUri[ServerLayout.CleanContext(31563)] = 71;
		lastUri[ServerLayout.CleanContext(31566)] = 72;
		lastUri[ServerLayout.CleanContext(31569)] = 73;
		lastUri[ServerLayout.CleanContext(31572)] = 74;
		lastUri[ServerLayout.CleanContext(31575)] = 75;
		lastUri[ServerLayout.CleanContext(31578)] = 76;
		lastUri[ServerLayout.CleanContext(31581)] = 77;
		lastUri[ServerLayout.CleanContext(31584)] = 78;
		lastUri[ServerLayout.CleanContext(31587)] = 79;
		lastUri[ServerLayout.CleanContext(31590)] = 80;
		lastUri[ServerLayout.CleanContext(31593)] = 81;
		lastUri[ServerLayout.CleanContext(31596)] = 82;
		lastUri[ServerLayout.CleanContext(31599)] = 83;
		lastUri[ServerLayout.CleanContext(31602)] = 84;
		lastUri[ServerLayout.CleanContext(31605)] = 85;
		lastUri[ServerLayout.CleanContext(31608)] = 86;
		lastUri[ServerLayout.CleanContext(31611)] = 87;
		lastUri[ServerLayout.CleanContext(31614)] = 88;
		lastUri[ServerLayout.CleanContext(31617)] = 89;
		lastUri[ServerLayout.CleanContext(31620)] = 90;
		lastUri[ServerLayout.CleanContext(31623)] = 91;
		lastUri[ServerLayout.CleanContext(31642)] = 92;
		lastUri[ServerLayout.CleanContext(31649)] = 93;
		lastUri[ServerLayout.CleanContext(31670)] = 94;
		// 32041 is passed here for index 95 and again for 97, 109, 111, 112, 117 and 125. If
		// CleanContext yields the same string each time, every later write replaces the earlier
		// one. After the method finishes, that key maps to 125, and no lookup of it returns 95,
		// 97, 109, 111, 112 or 117.
		lastUri[ServerLayout.CleanContext(32041)] = 95;
		// 38015 is the largest argument in the list and lies outside the 30922 to 33853 span the
		// other five-digit arguments use. It is still stored at its position, 96.
		lastUri[ServerLayout.CleanContext(38015)] = 96;
		// This is the second write for 32041. If it names the same key, the value moves from 95 to
		// 97 and the dictionary's count does not grow.
		lastUri[ServerLayout.CleanContext(32041)] = 97;
		lastUri[ServerLayout.CleanContext(32054)] = 98;
		lastUri[ServerLayout.CleanContext(31762)] = 99;
		lastUri[ServerLayout.CleanContext(32083)] = 100;
		lastUri[ServerLayout.CleanContext(32164)] = 101;
		lastUri[ServerLayout.CleanContext(31961)] = 102;
		lastUri[ServerLayout.CleanContext(31974)] = 103;
		lastUri[ServerLayout.CleanContext(32251)] = 104;
		lastUri[ServerLayout.CleanContext(32181)] = 105;
		lastUri[ServerLayout.CleanContext(33275)] = 106;
		lastUri[ServerLayout.CleanContext(31882)] = 107;
		lastUri[ServerLayout.CleanContext(32483)] = 108;
		// With 32041 used for seven of the 223 writes, the table holds at most 217 distinct keys.
		// It holds fewer if CleanContext returns equal strings for different arguments.
		lastUri[ServerLayout.CleanContext(32041)] = 109;
		lastUri[ServerLayout.CleanContext(33388)] = 110;
		lastUri[ServerLayout.CleanContext(32041)] = 111;
		lastUri[ServerLayout.CleanContext(32041)] = 112;
		lastUri[ServerLayout.CleanContext(31526)] = 113;
		lastUri[ServerLayout.CleanContext(31031)] = 114;
		lastUri[ServerLayout.CleanContext(31830)] = 115;
		lastUri[ServerLayout.CleanContext(32108)] = 116;
		lastUri[ServerLayout.CleanContext(32041)] = 117;
		lastUri[ServerLayout.CleanContext(31948)] = 118;
		lastUri[ServerLayout.CleanContext(32416)] = 119;
		lastUri[ServerLayout.CleanContext(32272)] = 120;
		lastUri[ServerLayout.CleanContext(32636)] = 121;
		lastUri[ServerLayout.CleanContext(33740)] = 122;
		lastUri[ServerLayout.CleanContext(31909)] = 123;
		lastUri[ServerLayout.CleanContext(32561)] = 124;
		lastUri[ServerLayout.CleanContext(32041)] = 125;
		// From index 128 onward the arguments come in no numeric order, ending with 33834 at 222.
		// The values have no gaps, so every int from 0 to 222 is written once, though some are
		// overwritten under a shared key.
		lastUri[ServerLayout.CleanContext(33853)] = 126;
		lastUri[ServerLayout.CleanContext(33369)] = 127;
		lastUri[ServerLayout.CleanContext(31691)] = 128;
		lastUri[ServerLayout.CleanContext(31712)] = 129;
		lastUri[ServerLayout.CleanContext(31721)] = 130;
		lastUri[ServerLayout.CleanContext(31790)] = 131;
		lastUri[ServerLayout.CleanContext(31755)] = 132;
		lastUri[ServerLayout.CleanContext(32741)] = 133;
		lastUri[ServerLayout.CleanContext(31775)] = 134;
		lastUri[ServerLayout.CleanContext(32326)] = 135;
		lastUri[ServerLayout.CleanContext(32917)] = 136;
		lastUri[ServerLayout.CleanContext(32434)] = 137;
		lastUri[ServerLayout.CleanContext(31855)] = 138;
		lastUri[ServerLayout.CleanContext(32610)] = 139;
		lastUri[ServerLayout.CleanContext(32855)] = 140;
		lastUri[ServerLayout.CleanContext(32834)] = 141;
		lastUri[ServerLayout.CleanContext(32283)] = 142;
		lastUri[ServerLayout.CleanContext(32760)] = 143;
		lastUri[ServerLayout.CleanContext(32677)] = 144;
		lastUri[ServerLayout.CleanContext(32811)] = 145;
		lastUri[ServerLayout.CleanContext(32890)] = 146;
		lastUri[ServerLayout.CleanContext(32240)] = 147;
		lastUri[ServerLayout.CleanContext(32631)] = 148;
		lastUri[ServerLayout.CleanContext(32022)] = 149;
		lastUri[ServerLayout.CleanContext(31993)] = 150;
		lastUri[ServerLayout.CleanContext(32352)] = 151;
		lastUri[ServerLayout.CleanContext(32587)] = 152;
		lastUri[ServerLayout.CleanContext(32488)] = 153;
		lastUri[ServerLayout.CleanContext(32135)] = 154;
		lastUri[ServerLayout.CleanContext(32707)] = 155;
		lastUri[ServerLayout.CleanContext(32662)] = 156;
		lastUri[ServerLayout.CleanContext(32784)] = 157;
		lastUri[ServerLayout.CleanContext(32204)] = 158;
		lastUri[ServerLayout.CleanContext(32991)] = 159;
		lastUri[ServerLayout.CleanContext(32936)] = 160;
		lastUri[ServerLayout.CleanContext(32949)] = 161;
		lastUri[ServerLayout.CleanContext(33015)] = 162;
		lastUri[ServerLayout.CleanContext(32972)] = 163;
		lastUri[ServerLayout.CleanContext(33004)] = 164;
		lastUri[ServerLayout.CleanContext(32429)] = 165;
		lastUri[ServerLayout.CleanContext(33028)] = 166;
		lastUri[ServerLayout.CleanContext(33100)] = 167;
		lastUri[ServerLayout.CleanContext(33045)] = 168;
		lastUri[ServerLayout.CleanContext(33058)] = 169;
		lastUri[ServerLayout.CleanContext(33081)] = 170;
		lastUri[ServerLayout.CleanContext(33168)] = 171;
		lastUri[ServerLayout.CleanContext(33113)] = 172;
		lastUri[ServerLayout.CleanContext(33126)] = 173;
		lastUri[ServerLayout.CleanContext(33149)] = 174;
		lastUri[ServerLayout.CleanContext(32655)] = 175;
		lastUri[ServerLayout.CleanContext(33181)] = 176;
		lastUri[ServerLayout.CleanContext(33249)] = 177;
		lastUri[ServerLayout.CleanContext(33194)] = 178;
		lastUri[ServerLayout.CleanContext(33207)] = 179;
		lastUri[ServerLayout.CleanContext(33262)] = 180;
		lastUri[ServerLayout.CleanContext(33230)] = 181;
		lastUri[ServerLayout.CleanContext(32873)] = 182;
		lastUri[ServerLayout.CleanContext(32470)] = 183;
		lastUri[ServerLayout.CleanContext(33343)] = 184;
		lastUri[ServerLayout.CleanContext(33288)] = 185;
		lastUri[ServerLayout.CleanContext(33301)] = 186;
		lastUri[ServerLayout.CleanContext(33324)] = 187;
		lastUri[ServerLayout.CleanContext(33356)] = 188;
		lastUri[ServerLayout.CleanContext(32696)] = 189;
		lastUri[ServerLayout.CleanContext(32566)] = 190;
		lastUri[ServerLayout.CleanContext(33456)] = 191;
		lastUri[ServerLayout.CleanContext(33401)] = 192;
		lastUri[ServerLayout.CleanContext(33414)] = 193;
		lastUri[ServerLayout.CleanContext(33480)] = 194;
		lastUri[ServerLayout.CleanContext(33437)] = 195;
		lastUri[ServerLayout.CleanContext(33469)] = 196;
		lastUri[ServerLayout.CleanContext(32513)] = 197;
		lastUri[ServerLayout.CleanContext(33493)] = 198;
		lastUri[ServerLayout.CleanContext(33565)] = 199;
		lastUri[ServerLayout.CleanContext(33510)] = 200;
		lastUri[ServerLayout.CleanContext(33523)] = 201;
		lastUri[ServerLayout.CleanContext(33546)] = 202;
		lastUri[ServerLayout.CleanContext(33633)] = 203;
		lastUri[ServerLayout.CleanContext(33578)] = 204;
		lastUri[ServerLayout.CleanContext(33591)] = 205;
		lastUri[ServerLayout.CleanContext(33614)] = 206;
		lastUri[ServerLayout.CleanContext(32866)] = 207;
		lastUri[ServerLayout.CleanContext(33646)] = 208;
		lastUri[ServerLayout.CleanContext(33714)] = 209;
		lastUri[ServerLayout.CleanContext(33659)] = 210;
		lastUri[ServerLayout.CleanContext(33672)] = 211;
		lastUri[ServerLayout.CleanContext(33727)] = 212;
		lastUri[ServerLayout.CleanContext(33695)] = 213;
		lastUri[ServerLayout.CleanContext(32728)] = 214;
		lastUri[ServerLayout.CleanContext(32548)] = 215;
		lastUri[ServerLayout.CleanContext(33808)] = 216;
		lastUri[ServerLayout.CleanContext(33753)] = 217;
		lastUri[ServerLayout.CleanContext(33766)] = 218;
		lastUri[ServerLayout.CleanContext(33789)] = 219;
		lastUri[ServerLayout.CleanContext(33821)] = 220;
		lastUri[ServerLayout.CleanContext(32773)] = 221;
		// This is the last write, index 222. After it lastUri is complete, and the method returns
		// without comparing the entry count to the number of writes.
		lastUri[ServerLayout.CleanContext(33834)] = 222;
	}
	/// <summary>
	/// Builds previousCategory the same way ExitEditor builds lastUri, with the identical argument
	/// sequence and indices, so for any string both tables give the same int, including 125 for the
	/// string from 32041. The two are separate Dictionary objects, so changing one later leaves the
	/// other as it was. Calling one method does not rebuild the other table.
	/// </summary>
	private static void InsertTextFile()
	{
		// The order matches ExitEditor: the field points at the new, empty dictionary before any
		// entries arrive, and any earlier dictionary is dropped, not cleared.
		previousCategory = new Dictionary<string, int>();
		// Position 0 again goes to the string for 30922. Looking up a string that none of these
		// calls produced throws KeyNotFoundException through the indexer, or returns false through
		// TryGetValue.
		previousCategory[ServerLayout.CleanContext(30922)] = 0;
		previousCategory[ServerLayout.CleanContext(30933)] = 1;
		previousCategory[ServerLayout.CleanContext(30946)] = 2;
		previousCategory[ServerLayout.CleanContext(30963)] = 3;
		previousCategory[ServerLayout.CleanContext(30984)] = 4;
		previousCategory[ServerLayout.CleanContext(30997)] = 5;
		previousCategory[ServerLayout.CleanContext(31012)] = 6;
		// As in the other table, 31807 takes index 7 out of numeric order, between the strings for
		// 31012 and 31052.
		previousCategory[ServerLayout.CleanContext(31807)] = 7;
		previousCategory[ServerLayout.CleanContext(31052)] = 8;
		previousCategory[ServerLayout.CleanContext(31071)] = 9;
		previousCategory[ServerLayout.CleanContext(31092)] = 10;
		previousCategory[ServerLayout.CleanContext(31109)] = 11;
		previousCategory[ServerLayout.CleanContext(31118)] = 12;
		previousCategory[ServerLayout.CleanContext(31129)] = 13;
		previousCategory[ServerLayout.CleanContext(31142)] = 14;
		previousCategory[ServerLayout.CleanContext(31155)] = 15;
		previousCategory[ServerLayout.CleanContext(31166)] = 16;
		previousCategory[ServerLayout.CleanContext(31175)] = 17;
		previousCategory[ServerLayout.CleanContext(31182)] = 18;
		previousCategory[ServerLayout.CleanContext(31189)] = 19;
		previousCategory[ServerLayout.CleanContext(31200)] = 20;
		previousCategory[ServerLayout.CleanContext(31209)] = 21;
		previousCategory[ServerLayout.CleanContext(31218)] = 22;
		previousCategory[ServerLayout.CleanContext(31225)] = 23;
		previousCategory[ServerLayout.CleanContext(31236)] = 24;
		previousCategory[ServerLayout.CleanContext(31247)] = 25;
		previousCategory[ServerLayout.CleanContext(31256)] = 26;
		previousCategory[ServerLayout.CleanContext(31267)] = 27;
		previousCategory[ServerLayout.CleanContext(31286)] = 28;
		previousCategory[ServerLayout.CleanContext(31295)] = 29;
		previousCategory[ServerLayout.CleanContext(31306)] = 30;
		previousCategory[ServerLayout.CleanContext(31321)] = 31;
		previousCategory[ServerLayout.CleanContext(31338)] = 32;
		previousCategory[ServerLayout.CleanContext(31343)] = 33;
		previousCategory[ServerLayout.CleanContext(31346)] = 34;
		previousCategory[ServerLayout.CleanContext(31349)] = 35;
		previousCategory[ServerLayout.CleanContext(31352)] = 36;
		previousCategory[ServerLayout.CleanContext(31355)] = 37;
		previousCategory[ServerLayout.CleanContext(31358)] = 38;
		previousCategory[ServerLayout.CleanContext(31361)] = 39;
		// 166 here, and 163 further down, are stored like the rest at their positions, 40 and 54.
		previousCategory[ServerLayout.CleanContext(166)] = 40;
		previousCategory[ServerLayout.CleanContext(31364)] = 41;
		previousCategory[ServerLayout.CleanContext(31367)] = 42;
		previousCategory[ServerLayout.CleanContext(31370)] = 43;
		previousCategory[ServerLayout.CleanContext(31373)] = 44;
		previousCategory[ServerLayout.CleanContext(31376)] = 45;
		previousCategory[ServerLayout.CleanContext(31379)] = 46;
		previousCategory[ServerLayout.CleanContext(31382)] = 47;
		previousCategory[ServerLayout.CleanContext(31385)] = 48;
		previousCategory[ServerLayout.CleanContext(31388)] = 49;
		previousCategory[ServerLayout.CleanContext(31391)] = 50;
		previousCategory[ServerLayout.CleanContext(31394)] = 51;
		previousCategory[ServerLayout.CleanContext(31397)] = 52;
		previousCategory[ServerLayout.CleanContext(31400)] = 53;
		previousCategory[ServerLayout.CleanContext(163)] = 54;
		previousCategory[ServerLayout.CleanContext(31403)] = 55;
		previousCategory[ServerLayout.CleanContext(31406)] = 56;
		previousCategory[ServerLayout.CleanContext(31409)] = 57;
		previousCategory[ServerLayout.CleanContext(31412)] = 58;
		previousCategory[ServerLayout.CleanContext(31415)] = 59;
		previousCategory[ServerLayout.CleanContext(31438)] = 60;
		previousCategory[ServerLayout.CleanContext(31457)] = 61;
		previousCategory[ServerLayout.CleanContext(31482)] = 62;
		previousCategory[ServerLayout.CleanContext(31505)] = 63;
		previousCategory[ServerLayout.CleanContext(32229)] = 64;
		previousCategory[ServerLayout.CleanContext(31545)] = 65;
		previousCategory[ServerLayout.CleanContext(31548)] = 66;
		previousCategory[ServerLayout.CleanContext(31551)] = 67;
		previousCategory[ServerLayout.CleanContext(31554)] = 68;
		previousCategory[ServerLayout.CleanContext(31557)] = 69;
		previousCategory[ServerLayout.CleanContext(31560)] = 70;
		previousCategory[ServerLayout.CleanContext(31563)] = 71;
		previousCategory[ServerLayout.CleanContext(31566)] = 72;
		previousCategory[ServerLayout.CleanContext(31569)] = 73;
		previousCategory[ServerLayout.CleanContext(31572)] = 74;
		previousCategory[ServerLayout.CleanContext(31575)] = 75;
		previousCategory[ServerLayout.CleanContext(31578)] = 76;
		previousCategory[ServerLayout.CleanContext(31581)] = 77;
		previousCategory[ServerLayout.CleanContext(31584)] = 78;
		previousCategory[ServerLayout.CleanContext(31587)] = 79;
		previousCategory[ServerLayout.CleanContext(31590)] = 80;
		previousCategory[ServerLayout.CleanContext(31593)] = 81;
		previousCategory[ServerLayout.CleanContext(31596)] = 82;
		previousCategory[ServerLayout.CleanContext(31599)] = 83;
		previousCategory[ServerLayout.CleanContext(31602)] = 84;
		previousCategory[ServerLayout.CleanContext(31605)] = 85;
		previousCategory[ServerLayout.CleanContext(31608)] = 86;
		previousCategory[ServerLayout.CleanContext(31611)] = 87;
		previousCategory[ServerLayout.CleanContext(31614)] = 88;
		previousCategory[ServerLayout.CleanContext(31617)] = 89;
		previousCategory[ServerLayout.CleanContext(31620)] = 90;
		previousCategory[ServerLayout.CleanContext(31623)] = 91;
		previousCategory[ServerLayout.CleanContext(31642)] = 92;
		previousCategory[ServerLayout.CleanContext(31649)] = 93;
		previousCategory[ServerLayout.CleanContext(31670)] = 94;
		// This is the first of seven writes with 32041, at 95, 97, 109, 111, 112, 117 and 125. The
		// final one wins, so previousCategory maps that string to 125, matching lastUri.
		previousCategory[ServerLayout.CleanContext(32041)] = 95;
		previousCategory[ServerLayout.CleanContext(38015)] = 96;
		// Traced for this key, the value becomes 95, then 97 here, then 109, 111, 112, 117 and
		// finally 125. The entry count stays unchanged after the first of these writes.
		previousCategory[ServerLayout.CleanContext(32041)] = 97;
		previousCategory[ServerLayout.CleanContext(32054)] = 98;
		previousCategory[ServerLayout.CleanContext(31762)] = 99;
		previousCategory[ServerLayout.CleanContext(32083)] = 100;
		previousCategory[ServerLayout.CleanContext(32164)] = 101;
		previousCategory[ServerLayout.CleanContext(31961)] = 102;
		previousCategory[ServerLayout.CleanContext(31974)] = 103;
		previousCategory[ServerLayout.CleanContext(32251)] = 104;
		previousCategory[ServerLayout.CleanContext(32181)] = 105;
		previousCategory[ServerLayout.CleanContext(33275)] = 106;
		previousCategory[ServerLayout.CleanContext(31882)] = 107;
		previousCategory[ServerLayout.CleanContext(32483)] = 108;
		previousCategory[ServerLayout.CleanContext(32041)] = 109;
		previousCategory[ServerLayout.CleanContext(33388)] = 110;
		previousCategory[ServerLayout.CleanContext(32041)] = 111;
		previousCategory[ServerLayout.CleanContext(32041)] = 112;
		previousCategory[ServerLayout.CleanContext(31526)] = 113;
		previousCategory[ServerLayout.CleanContext(31031)] = 114;
		previousCategory[ServerLayout.CleanContext(31830)] = 115;
		previousCategory[ServerLayout.CleanContext(32108)] = 116;
		previousCategory[ServerLayout.CleanContext(32041)] = 117;
		previousCategory[ServerLayout.CleanContext(31948)] = 118;
		previousCategory[ServerLayout.CleanContext(32416)] = 119;
		previousCategory[ServerLayout.CleanContext(32272)] = 120;
		previousCategory[ServerLayout.CleanContext(32636)] = 121;
		previousCategory[ServerLayout.CleanContext(33740)] = 122;
		previousCategory[ServerLayout.CleanContext(31909)] = 123;
		previousCategory[ServerLayout.CleanContext(32561)] = 124;
		// This is the last write for 32041. Its value stays 125 from here on, because no later
		// line repeats that argument.
		previousCategory[ServerLayout.CleanContext(32041)] = 125;
		// 33853 is the largest argument after 38015; like 38015 at 96, it carries only its
		// position, here 126.
		previousCategory[ServerLayout.CleanContext(33853)] = 126;
		previousCategory[ServerLayout.CleanContext(33369)] = 127;
		previousCategory[ServerLayout.CleanContext(31691)] = 128;
		previousCategory[ServerLayout.CleanContext(31712)] = 129;
		previousCategory[ServerLayout.CleanContext(31721)] = 130;
		previousCategory[ServerLayout.CleanContext(31790)] = 131;
		previousCategory[ServerLayout.CleanContext(31755)] = 132;
		previousCategory[ServerLayout.CleanContext(32741)] = 133;
		previousCategory[ServerLayout.CleanContext(31775)] = 134;
		previousCategory[ServerLayout.CleanContext(32326)] = 135;
		previousCategory[ServerLayout.CleanContext(32917)] = 136;
		previousCategory[ServerLayout.CleanContext(32434)] = 137;
		previousCategory[ServerLayout.CleanContext(31855)] = 138;
		previousCategory[ServerLayout.CleanContext(32610)] = 139;
		previousCategory[ServerLayout.CleanContext(32855)] = 140;
		previousCategory[ServerLayout.CleanContext(32834)] = 141;
		previousCategory[ServerLayout.CleanContext(32283)] = 142;
		previousCategory[ServerLayout.CleanContext(32760)] = 143;
		previousCategory[ServerLayout.CleanContext(32677)] = 144;
		previousCategory[ServerLayout.CleanContext(32811)] = 145;
		previousCategory[ServerLayout.CleanContext(32890)] = 146;
		previousCategory[ServerLayout.CleanContext(32240)] = 147;
		previousCategory[ServerLayout.CleanContext(32631)] = 148;
		previousCategory[ServerLayout.CleanContext(32022)] = 149;
		previousCategory[ServerLayout.CleanContext(31993)] = 150;
		previousCategory[ServerLayout.CleanContext(32352)] = 151;
		previousCategory[ServerLayout.CleanContext(32587)] = 152;
		previousCategory[ServerLayout.CleanContext(32488)] = 153;
		previousCategory[ServerLayout.CleanContext(32135)] = 154;
		previousCategory[ServerLayout.CleanContext(32707)] = 155;
		previousCategory[ServerLayout.CleanContext(32662)] = 156;
		previousCategory[ServerLayout.CleanContext(32784)] = 157;
		previousCategory[ServerLayout.CleanContext(32204)] = 158;
		previousCategory[ServerLayout.CleanContext(32991)] = 159;
		previousCategory[ServerLayout.CleanContext(32936)] = 160;
		previousCategory[ServerLayout.CleanContext(32949)] = 161;
		previousCategory[ServerLayout.CleanContext(33015)] = 162;
		previousCategory[ServerLayout.CleanContext(32972)] = 163;
		previousCategory[ServerLayout.CleanContext(33004)] = 164;
		previousCategory[ServerLayout.CleanContext(32429)] = 165;
		previousCategory[ServerLayout.CleanContext(33028)] = 166;
		previousCategory[ServerLayout.CleanContext(33100)] = 167;
		previousCategory[ServerLayout.CleanContext(33045)] = 168;
		previousCategory[ServerLayout.CleanContext(33058)] = 169;
		previousCategory[ServerLayout.CleanContext(33081)] = 170;
		previousCategory[ServerLayout.CleanContext(33168)] = 171;
		previousCategory[ServerLayout.CleanContext(33113)] = 172;
		previousCategory[ServerLayout.CleanContext(33126)] = 173;
		previousCategory[ServerLayout.CleanContext(33149)] = 174;
		previousCategory[ServerLayout.CleanContext(32655)] = 175;
		previousCategory[ServerLayout.CleanContext(33181)] = 176;
		previousCategory[ServerLayout.CleanContext(33249)] = 177;
		previousCategory[ServerLayout.CleanContext(33194)] = 178;
		previousCategory[ServerLayout.CleanContext(33207)] = 179;
		previousCategory[ServerLayout.CleanContext(33262)] = 180;
		previousCategory[ServerLayout.CleanContext(33230)] = 181;
		previousCategory[ServerLayout.CleanContext(32873)] = 182;
		previousCategory[ServerLayout.CleanContext(32470)] = 183;
		previousCategory[ServerLayout.CleanContext(33343)] = 184;
		previousCategory[ServerLayout.CleanContext(33288)] = 185;
		previousCategory[ServerLayout.CleanContext(33301)] = 186;
		previousCategory[ServerLayout.CleanContext(33324)] = 187;
		previousCategory[ServerLayout.CleanContext(33356)] = 188;
		previousCategory[ServerLayout.CleanContext(32696)] = 189;
		previousCategory[ServerLayout.CleanContext(32566)] = 190;
		previousCategory[ServerLayout.CleanContext(33456)] = 191;
		previousCategory[ServerLayout.CleanContext(33401)] = 192;
		previousCategory[ServerLayout.CleanContext(33414)] = 193;
		previousCategory[ServerLayout.CleanContext(33480)] = 194;
		previousCategory[ServerLayout.CleanContext(33437)] = 195;
		previousCategory[ServerLayout.CleanContext(33469)] = 196;
		previousCategory[ServerLayout.CleanContext(32513)] = 197;
		previousCategory[ServerLayout.CleanContext(33493)] = 198;
		previousCategory[ServerLayout.CleanContext(33565)] = 199;
		previousCategory[ServerLayout.CleanContext(33510)] = 200;
		previousCategory[ServerLayout.CleanContext(33523)] = 201;
		previousCategory[ServerLayout.CleanContext(33546)] = 202;
		previousCategory[ServerLayout.CleanContext(33633)] = 203;
		previousCategory[ServerLayout.CleanContext(33578)] = 204;
		previousCategory[ServerLayout.CleanContext(33591)] = 205;
		previousCategory[ServerLayout.CleanContext(33614)] = 206;
		previousCategory[ServerLayout.CleanContext(32866)] = 207;
		previousCategory[ServerLayout.CleanContext(33646)] = 208;
		previousCategory[ServerLayout.CleanContext(33714)] = 209;
		previousCategory[ServerLayout.CleanContext(33659)] = 210;
		previousCategory[ServerLayout.CleanContext(33672)] = 211;
		previousCategory[ServerLayout.CleanContext(33727)] = 212;
		previousCategory[ServerLayout.CleanContext(33695)] = 213;
		previousCategory[ServerLayout.CleanContext(32728)] = 214;
		previousCategory[ServerLayout.CleanContext(32548)] = 215;
		previousCategory[ServerLayout.CleanContext(33808)] = 216;
		previousCategory[ServerLayout.CleanContext(33753)] = 217;
		previousCategory[ServerLayout.CleanContext(33766)] = 218;
		previousCategory[ServerLayout.CleanContext(33789)] = 219;
		previousCategory[ServerLayout.CleanContext(33821)] = 220;
		previousCategory[ServerLayout.CleanContext(32773)] = 221;
		// This is the final entry, at 222. previousCategory is complete once this line runs, and
		// nothing after it checks for duplicates or counts the entries.
		previousCategory[ServerLayout.CleanContext(33834)] = 222;
	}
}
}
