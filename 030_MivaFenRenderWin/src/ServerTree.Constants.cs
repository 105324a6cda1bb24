/*
 * Builds two static lookup tables that map strings returned by ViewResolver.JoinLine to integer
 * positions. UncheckFile fills currentFilter and ReplaceDirectory fills timerCount, each with the
 * same argument sequence and the same values, 0 through 222 in line order. The two tables
 * therefore agree key for key as long as JoinLine returns the same string for the same number.
 * Each method stores a fresh dictionary in its field before filling it, so calling it again
 * discards the earlier table. Both fields are declared outside these lines, and a lookup in either
 * table is meaningful only after the matching method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class ServerTree : DeviceResolver
    {
		/// <summary>
		/// Fills currentFilter so that each JoinLine string in the list below maps to its place in
		/// the list, counting from 0. The method takes no input and returns nothing; its only
		/// effect is the dictionary left in the static field. Because the field is static, every
		/// instance of the partial class shares that one table.
		/// </summary>
		static void UncheckFile()
		{
			// The new dictionary is assigned before any entry is added, so nothing from an earlier
			// call survives. It uses the default string comparer, which makes lookups ordinal and
			// case-sensitive. Code that reads currentFilter while this method is still running
			// sees only the entries added so far.
			currentFilter = new Dictionary<string, int>();
			// Each line stores the string JoinLine returns for its number as the key and the
			// running position as the value; the string from 30069 maps to 0, and the one from
			// 30080 maps to 1. The indexer setter adds a missing key and replaces an existing one
			// instead of throwing, so a repeated key keeps the value from its last assignment. A
			// null key would make the setter throw ArgumentNullException and leave the table
			// partly filled.
			currentFilter[ViewResolver.JoinLine(30069)] = 0;
			currentFilter[ViewResolver.JoinLine(30080)] = 1;
			currentFilter[ViewResolver.JoinLine(30093)] = 2;
			currentFilter[ViewResolver.JoinLine(30110)] = 3;
			currentFilter[ViewResolver.JoinLine(30131)] = 4;
			currentFilter[ViewResolver.JoinLine(30144)] = 5;
			currentFilter[ViewResolver.JoinLine(30159)] = 6;
			// The argument 30954 breaks the rising run of arguments around it but still gets the
			// next position, 7. This shows that the value is the line's place in the sequence and
			// is not computed from the argument.
			currentFilter[ViewResolver.JoinLine(30954)] = 7;
			currentFilter[ViewResolver.JoinLine(30199)] = 8;
			currentFilter[ViewResolver.JoinLine(30218)] = 9;
			currentFilter[ViewResolver.JoinLine(30239)] = 10;
			currentFilter[ViewResolver.JoinLine(30256)] = 11;
			currentFilter[ViewResolver.JoinLine(30265)] = 12;
			currentFilter[ViewResolver.JoinLine(30276)] = 13;
			currentFilter[ViewResolver.JoinLine(30289)] = 14;
			currentFilter[ViewResolver.JoinLine(30302)] = 15;
			currentFilter[ViewResolver.JoinLine(30313)] = 16;
			currentFilter[ViewResolver.JoinLine(30322)] = 17;
			currentFilter[ViewResolver.JoinLine(30329)] = 18;
			currentFilter[ViewResolver.JoinLine(30336)] = 19;
			currentFilter[ViewResolver.JoinLine(30347)] = 20;
			currentFilter[ViewResolver.JoinLine(30356)] = 21;
			currentFilter[ViewResolver.JoinLine(30365)] = 22;
			currentFilter[ViewResolver.JoinLine(30372)] = 23;
			currentFilter[ViewResolver.JoinLine(30383)] = 24;
			currentFilter[ViewResolver.JoinLine(30394)] = 25;
			currentFilter[ViewResolver.JoinLine(30403)] = 26;
			currentFilter[ViewResolver.JoinLine(30414)] = 27;
			currentFilter[ViewResolver.JoinLine(30433)] = 28;
			currentFilter[ViewResolver.JoinLine(30442)] = 29;
			currentFilter[ViewResolver.JoinLine(30453)] = 30;
			currentFilter[ViewResolver.JoinLine(30468)] = 31;
			currentFilter[ViewResolver.JoinLine(30485)] = 32;
			// Inserting or removing a line shifts the value of every later entry by one. The
			// positions here must therefore stay in step with any code that relies on these
			// numbers, including the matching table in ReplaceDirectory.
			currentFilter[ViewResolver.JoinLine(30490)] = 33;
			currentFilter[ViewResolver.JoinLine(30493)] = 34;
			currentFilter[ViewResolver.JoinLine(30496)] = 35;
			currentFilter[ViewResolver.JoinLine(30499)] = 36;
			currentFilter[ViewResolver.JoinLine(30502)] = 37;
			currentFilter[ViewResolver.JoinLine(30505)] = 38;
			currentFilter[ViewResolver.JoinLine(30508)] = 39;
			currentFilter[ViewResolver.JoinLine(30511)] = 40;
			currentFilter[ViewResolver.JoinLine(30514)] = 41;
			currentFilter[ViewResolver.JoinLine(30517)] = 42;
			currentFilter[ViewResolver.JoinLine(30520)] = 43;
			currentFilter[ViewResolver.JoinLine(30523)] = 44;
			currentFilter[ViewResolver.JoinLine(30526)] = 45;
			currentFilter[ViewResolver.JoinLine(30529)] = 46;
			currentFilter[ViewResolver.JoinLine(30532)] = 47;
			currentFilter[ViewResolver.JoinLine(30535)] = 48;
			currentFilter[ViewResolver.JoinLine(30538)] = 49;
			currentFilter[ViewResolver.JoinLine(30541)] = 50;
			currentFilter[ViewResolver.JoinLine(30544)] = 51;
			currentFilter[ViewResolver.JoinLine(30547)] = 52;
			currentFilter[ViewResolver.JoinLine(30550)] = 53;
			currentFilter[ViewResolver.JoinLine(30553)] = 54;
			currentFilter[ViewResolver.JoinLine(30556)] = 55;
			currentFilter[ViewResolver.JoinLine(30559)] = 56;
			currentFilter[ViewResolver.JoinLine(30562)] = 57;
			currentFilter[ViewResolver.JoinLine(30565)] = 58;
			currentFilter[ViewResolver.JoinLine(30568)] = 59;
			currentFilter[ViewResolver.JoinLine(30591)] = 60;
			currentFilter[ViewResolver.JoinLine(30610)] = 61;
			currentFilter[ViewResolver.JoinLine(30635)] = 62;
			currentFilter[ViewResolver.JoinLine(30658)] = 63;
			currentFilter[ViewResolver.JoinLine(31376)] = 64;
			currentFilter[ViewResolver.JoinLine(30698)] = 65;
			currentFilter[ViewResolver.JoinLine(30701)] = 66;
			currentFilter[ViewResolver.JoinLine(30704)] = 67;
			// This argument, and the one at value 71, lie well below the run around them; as
			// everywhere in the list, only the line's position decides the value, here 68.
			currentFilter[ViewResolver.JoinLine(28812)] = 68;
			currentFilter[ViewResolver.JoinLine(30707)] = 69;
			currentFilter[ViewResolver.JoinLine(30710)] = 70;
			currentFilter[ViewResolver.JoinLine(29210)] = 71;
			currentFilter[ViewResolver.JoinLine(30713)] = 72;
			currentFilter[ViewResolver.JoinLine(30716)] = 73;
			currentFilter[ViewResolver.JoinLine(30719)] = 74;
			currentFilter[ViewResolver.JoinLine(30722)] = 75;
			currentFilter[ViewResolver.JoinLine(30725)] = 76;
			currentFilter[ViewResolver.JoinLine(30728)] = 77;
			currentFilter[ViewResolver.JoinLine(30731)] = 78;
			currentFilter[ViewResolver.JoinLine(30734)] = 79;
			currentFilter[ViewResolver.JoinLine(30737)] = 80;
			currentFilter[ViewResolver.JoinLine(30740)] = 81;
			currentFilter[ViewResolver.JoinLine(30743)] = 82;
			currentFilter[ViewResolver.JoinLine(30746)] = 83;
			currentFilter[ViewResolver.JoinLine(30749)] = 84;
			currentFilter[ViewResolver.JoinLine(30752)] = 85;
			currentFilter[ViewResolver.JoinLine(30755)] = 86;
			currentFilter[ViewResolver.JoinLine(30758)] = 87;
			currentFilter[ViewResolver.JoinLine(30761)] = 88;
			currentFilter[ViewResolver.JoinLine(30764)] = 89;
			currentFilter[ViewResolver.JoinLine(30767)] = 90;
			currentFilter[ViewResolver.JoinLine(30770)] = 91;
			// From about this point the arguments no longer rise in step with the values.
			// Reordering these lines changes which string maps to which number, even though every
			// string keeps its place in the table.
			currentFilter[ViewResolver.JoinLine(30789)] = 92;
			currentFilter[ViewResolver.JoinLine(30796)] = 93;
			currentFilter[ViewResolver.JoinLine(30817)] = 94;
			// The argument 31188 recurs at values 97, 109, 111, 112, 117 and 125. If JoinLine
			// returns the same string each time, each of those assignments replaces the one
			// before. The key then ends holding 125, and a lookup of it never yields 95, 97, 109,
			// 111, 112 or 117.
			currentFilter[ViewResolver.JoinLine(31188)] = 95;
			// The argument 37162 lies far outside the range of its neighbours; it is still given
			// the next position, 96.
			currentFilter[ViewResolver.JoinLine(37162)] = 96;
			currentFilter[ViewResolver.JoinLine(31188)] = 97;
			currentFilter[ViewResolver.JoinLine(31201)] = 98;
			currentFilter[ViewResolver.JoinLine(30909)] = 99;
			currentFilter[ViewResolver.JoinLine(31230)] = 100;
			currentFilter[ViewResolver.JoinLine(31311)] = 101;
			currentFilter[ViewResolver.JoinLine(31108)] = 102;
			currentFilter[ViewResolver.JoinLine(31121)] = 103;
			currentFilter[ViewResolver.JoinLine(31398)] = 104;
			currentFilter[ViewResolver.JoinLine(31328)] = 105;
			currentFilter[ViewResolver.JoinLine(32422)] = 106;
			currentFilter[ViewResolver.JoinLine(31029)] = 107;
			currentFilter[ViewResolver.JoinLine(31630)] = 108;
			currentFilter[ViewResolver.JoinLine(31188)] = 109;
			currentFilter[ViewResolver.JoinLine(32535)] = 110;
			currentFilter[ViewResolver.JoinLine(31188)] = 111;
			currentFilter[ViewResolver.JoinLine(31188)] = 112;
			currentFilter[ViewResolver.JoinLine(30679)] = 113;
			currentFilter[ViewResolver.JoinLine(30178)] = 114;
			currentFilter[ViewResolver.JoinLine(30977)] = 115;
			currentFilter[ViewResolver.JoinLine(31255)] = 116;
			currentFilter[ViewResolver.JoinLine(31188)] = 117;
			currentFilter[ViewResolver.JoinLine(31095)] = 118;
			currentFilter[ViewResolver.JoinLine(31563)] = 119;
			currentFilter[ViewResolver.JoinLine(31419)] = 120;
			currentFilter[ViewResolver.JoinLine(31783)] = 121;
			currentFilter[ViewResolver.JoinLine(32887)] = 122;
			currentFilter[ViewResolver.JoinLine(31056)] = 123;
			currentFilter[ViewResolver.JoinLine(31708)] = 124;
			// This is the last assignment for 31188 in this table, so 125 is the value that key
			// holds when the method returns.
			currentFilter[ViewResolver.JoinLine(31188)] = 125;
			currentFilter[ViewResolver.JoinLine(33000)] = 126;
			currentFilter[ViewResolver.JoinLine(32516)] = 127;
			currentFilter[ViewResolver.JoinLine(30838)] = 128;
			currentFilter[ViewResolver.JoinLine(30859)] = 129;
			currentFilter[ViewResolver.JoinLine(30868)] = 130;
			currentFilter[ViewResolver.JoinLine(30937)] = 131;
			currentFilter[ViewResolver.JoinLine(30902)] = 132;
			currentFilter[ViewResolver.JoinLine(31888)] = 133;
			currentFilter[ViewResolver.JoinLine(30922)] = 134;
			currentFilter[ViewResolver.JoinLine(31473)] = 135;
			currentFilter[ViewResolver.JoinLine(32064)] = 136;
			currentFilter[ViewResolver.JoinLine(31581)] = 137;
			currentFilter[ViewResolver.JoinLine(31002)] = 138;
			currentFilter[ViewResolver.JoinLine(31757)] = 139;
			// The argument 30276 was already used at value 13. If JoinLine returns the same string
			// again, this line replaces 13 with 140, and no lookup in the finished table returns
			// 13.
			currentFilter[ViewResolver.JoinLine(30276)] = 140;
			currentFilter[ViewResolver.JoinLine(31981)] = 141;
			currentFilter[ViewResolver.JoinLine(31430)] = 142;
			currentFilter[ViewResolver.JoinLine(31907)] = 143;
			currentFilter[ViewResolver.JoinLine(31824)] = 144;
			currentFilter[ViewResolver.JoinLine(31958)] = 145;
			currentFilter[ViewResolver.JoinLine(32037)] = 146;
			currentFilter[ViewResolver.JoinLine(31387)] = 147;
			currentFilter[ViewResolver.JoinLine(31778)] = 148;
			currentFilter[ViewResolver.JoinLine(31169)] = 149;
			currentFilter[ViewResolver.JoinLine(31140)] = 150;
			currentFilter[ViewResolver.JoinLine(31499)] = 151;
			currentFilter[ViewResolver.JoinLine(31734)] = 152;
			currentFilter[ViewResolver.JoinLine(31635)] = 153;
			currentFilter[ViewResolver.JoinLine(31282)] = 154;
			currentFilter[ViewResolver.JoinLine(31854)] = 155;
			currentFilter[ViewResolver.JoinLine(31809)] = 156;
			currentFilter[ViewResolver.JoinLine(31931)] = 157;
			currentFilter[ViewResolver.JoinLine(31351)] = 158;
			currentFilter[ViewResolver.JoinLine(32138)] = 159;
			currentFilter[ViewResolver.JoinLine(32083)] = 160;
			currentFilter[ViewResolver.JoinLine(32096)] = 161;
			currentFilter[ViewResolver.JoinLine(32162)] = 162;
			currentFilter[ViewResolver.JoinLine(32119)] = 163;
			currentFilter[ViewResolver.JoinLine(32151)] = 164;
			currentFilter[ViewResolver.JoinLine(31576)] = 165;
			currentFilter[ViewResolver.JoinLine(32175)] = 166;
			currentFilter[ViewResolver.JoinLine(32247)] = 167;
			currentFilter[ViewResolver.JoinLine(32192)] = 168;
			currentFilter[ViewResolver.JoinLine(32205)] = 169;
			currentFilter[ViewResolver.JoinLine(32228)] = 170;
			currentFilter[ViewResolver.JoinLine(32315)] = 171;
			currentFilter[ViewResolver.JoinLine(32260)] = 172;
			currentFilter[ViewResolver.JoinLine(32273)] = 173;
			currentFilter[ViewResolver.JoinLine(32296)] = 174;
			currentFilter[ViewResolver.JoinLine(31802)] = 175;
			currentFilter[ViewResolver.JoinLine(32328)] = 176;
			currentFilter[ViewResolver.JoinLine(32396)] = 177;
			currentFilter[ViewResolver.JoinLine(32341)] = 178;
			currentFilter[ViewResolver.JoinLine(32354)] = 179;
			currentFilter[ViewResolver.JoinLine(32409)] = 180;
			currentFilter[ViewResolver.JoinLine(32377)] = 181;
			currentFilter[ViewResolver.JoinLine(32020)] = 182;
			currentFilter[ViewResolver.JoinLine(31617)] = 183;
			currentFilter[ViewResolver.JoinLine(32490)] = 184;
			currentFilter[ViewResolver.JoinLine(32435)] = 185;
			currentFilter[ViewResolver.JoinLine(32448)] = 186;
			currentFilter[ViewResolver.JoinLine(32471)] = 187;
			currentFilter[ViewResolver.JoinLine(32503)] = 188;
			currentFilter[ViewResolver.JoinLine(31843)] = 189;
			currentFilter[ViewResolver.JoinLine(31713)] = 190;
			currentFilter[ViewResolver.JoinLine(32603)] = 191;
			currentFilter[ViewResolver.JoinLine(32548)] = 192;
			currentFilter[ViewResolver.JoinLine(32561)] = 193;
			currentFilter[ViewResolver.JoinLine(32627)] = 194;
			currentFilter[ViewResolver.JoinLine(32584)] = 195;
			currentFilter[ViewResolver.JoinLine(32616)] = 196;
			currentFilter[ViewResolver.JoinLine(31660)] = 197;
			currentFilter[ViewResolver.JoinLine(32640)] = 198;
			currentFilter[ViewResolver.JoinLine(32712)] = 199;
			currentFilter[ViewResolver.JoinLine(32657)] = 200;
			currentFilter[ViewResolver.JoinLine(32670)] = 201;
			currentFilter[ViewResolver.JoinLine(32693)] = 202;
			currentFilter[ViewResolver.JoinLine(32780)] = 203;
			currentFilter[ViewResolver.JoinLine(32725)] = 204;
			currentFilter[ViewResolver.JoinLine(32738)] = 205;
			currentFilter[ViewResolver.JoinLine(32761)] = 206;
			currentFilter[ViewResolver.JoinLine(32013)] = 207;
			currentFilter[ViewResolver.JoinLine(32793)] = 208;
			currentFilter[ViewResolver.JoinLine(32861)] = 209;
			currentFilter[ViewResolver.JoinLine(32806)] = 210;
			currentFilter[ViewResolver.JoinLine(32819)] = 211;
			currentFilter[ViewResolver.JoinLine(32874)] = 212;
			currentFilter[ViewResolver.JoinLine(32842)] = 213;
			currentFilter[ViewResolver.JoinLine(31875)] = 214;
			currentFilter[ViewResolver.JoinLine(31695)] = 215;
			currentFilter[ViewResolver.JoinLine(32955)] = 216;
			currentFilter[ViewResolver.JoinLine(32900)] = 217;
			currentFilter[ViewResolver.JoinLine(32913)] = 218;
			currentFilter[ViewResolver.JoinLine(32936)] = 219;
			currentFilter[ViewResolver.JoinLine(32968)] = 220;
			currentFilter[ViewResolver.JoinLine(31920)] = 221;
			// The last position is 222, so the values run from 0 to 222 with gaps where entries
			// were overwritten. If each distinct argument yields its own string, the 223
			// assignments leave 216 entries. That is fewer than the highest value plus one, so a
			// value cannot be used as a count or as an index below Count.
			currentFilter[ViewResolver.JoinLine(32981)] = 222;
		}

		/// <summary>
		/// Builds timerCount from the same argument sequence and the same values that UncheckFile
		/// uses for currentFilter. The method is static and private by default, and it acts only
		/// through the shared static field.
		/// </summary>
		static void ReplaceDirectory()
		{
			// Replacing the field first gives a new table on every call. Readers of timerCount
			// between this assignment and the method's return see a partial map.
			timerCount = new Dictionary<string, int>();
			// As in currentFilter, the string from 30069 maps to 0. Each value is the line's place
			// in the sequence, and the indexer overwrites without error when a key repeats.
			timerCount[ViewResolver.JoinLine(30069)] = 0;
			timerCount[ViewResolver.JoinLine(30080)] = 1;
			timerCount[ViewResolver.JoinLine(30093)] = 2;
			timerCount[ViewResolver.JoinLine(30110)] = 3;
			timerCount[ViewResolver.JoinLine(30131)] = 4;
			timerCount[ViewResolver.JoinLine(30144)] = 5;
			timerCount[ViewResolver.JoinLine(30159)] = 6;
			timerCount[ViewResolver.JoinLine(30954)] = 7;
			timerCount[ViewResolver.JoinLine(30199)] = 8;
			timerCount[ViewResolver.JoinLine(30218)] = 9;
			timerCount[ViewResolver.JoinLine(30239)] = 10;
			timerCount[ViewResolver.JoinLine(30256)] = 11;
			timerCount[ViewResolver.JoinLine(30265)] = 12;
			// This entry for 30276 gets value 13, which the later line for the same argument
			// overwrites with 140.
			timerCount[ViewResolver.JoinLine(30276)] = 13;
			timerCount[ViewResolver.JoinLine(30289)] = 14;
			timerCount[ViewResolver.JoinLine(30302)] = 15;
			timerCount[ViewResolver.JoinLine(30313)] = 16;
			timerCount[ViewResolver.JoinLine(30322)] = 17;
			timerCount[ViewResolver.JoinLine(30329)] = 18;
			timerCount[ViewResolver.JoinLine(30336)] = 19;
			timerCount[ViewResolver.JoinLine(30347)] = 20;
			timerCount[ViewResolver.JoinLine(30356)] = 21;
			timerCount[ViewResolver.JoinLine(30365)] = 22;
			timerCount[ViewResolver.JoinLine(30372)] = 23;
			timerCount[ViewResolver.JoinLine(30383)] = 24;
			timerCount[ViewResolver.JoinLine(30394)] = 25;
			timerCount[ViewResolver.JoinLine(30403)] = 26;
			timerCount[ViewResolver.JoinLine(30414)] = 27;
			timerCount[ViewResolver.JoinLine(30433)] = 28;
			timerCount[ViewResolver.JoinLine(30442)] = 29;
			timerCount[ViewResolver.JoinLine(30453)] = 30;
			timerCount[ViewResolver.JoinLine(30468)] = 31;
			timerCount[ViewResolver.JoinLine(30485)] = 32;
			timerCount[ViewResolver.JoinLine(30490)] = 33;
			timerCount[ViewResolver.JoinLine(30493)] = 34;
			timerCount[ViewResolver.JoinLine(30496)] = 35;
			timerCount[ViewResolver.JoinLine(30499)] = 36;
			timerCount[ViewResolver.JoinLine(30502)] = 37;
			timerCount[ViewResolver.JoinLine(30505)] = 38;
			timerCount[ViewResolver.JoinLine(30508)] = 39;
			timerCount[ViewResolver.JoinLine(30511)] = 40;
			timerCount[ViewResolver.JoinLine(30514)] = 41;
			timerCount[ViewResolver.JoinLine(30517)] = 42;
			timerCount[ViewResolver.JoinLine(30520)] = 43;
			timerCount[ViewResolver.JoinLine(30523)] = 44;
			timerCount[ViewResolver.JoinLine(30526)] = 45;
			timerCount[ViewResolver.JoinLine(30529)] = 46;
			timerCount[ViewResolver.JoinLine(30532)] = 47;
			timerCount[ViewResolver.JoinLine(30535)] = 48;
			timerCount[ViewResolver.JoinLine(30538)] = 49;
			timerCount[ViewResolver.JoinLine(30541)] = 50;
			timerCount[ViewResolver.JoinLine(30544)] = 51;
			timerCount[ViewResolver.JoinLine(30547)] = 52;
			timerCount[ViewResolver.JoinLine(30550)] = 53;
			timerCount[ViewResolver.JoinLine(30553)] = 54;
			timerCount[ViewResolver.JoinLine(30556)] = 55;
			timerCount[ViewResolver.JoinLine(30559)] = 56;
			timerCount[ViewResolver.JoinLine(30562)] = 57;
			timerCount[ViewResolver.JoinLine(30565)] = 58;
			timerCount[ViewResolver.JoinLine(30568)] = 59;
			// After value 59 the arguments step by larger and uneven amounts, but each value still
			// follows line order only.
			timerCount[ViewResolver.JoinLine(30591)] = 60;
			timerCount[ViewResolver.JoinLine(30610)] = 61;
			timerCount[ViewResolver.JoinLine(30635)] = 62;
			timerCount[ViewResolver.JoinLine(30658)] = 63;
			timerCount[ViewResolver.JoinLine(31376)] = 64;
			timerCount[ViewResolver.JoinLine(30698)] = 65;
			timerCount[ViewResolver.JoinLine(30701)] = 66;
			timerCount[ViewResolver.JoinLine(30704)] = 67;
			timerCount[ViewResolver.JoinLine(28812)] = 68;
			timerCount[ViewResolver.JoinLine(30707)] = 69;
			timerCount[ViewResolver.JoinLine(30710)] = 70;
			timerCount[ViewResolver.JoinLine(29210)] = 71;
			timerCount[ViewResolver.JoinLine(30713)] = 72;
			timerCount[ViewResolver.JoinLine(30716)] = 73;
			timerCount[ViewResolver.JoinLine(30719)] = 74;
			timerCount[ViewResolver.JoinLine(30722)] = 75;
			timerCount[ViewResolver.JoinLine(30725)] = 76;
			timerCount[ViewResolver.JoinLine(30728)] = 77;
			timerCount[ViewResolver.JoinLine(30731)] = 78;
			timerCount[ViewResolver.JoinLine(30734)] = 79;
			timerCount[ViewResolver.JoinLine(30737)] = 80;
			timerCount[ViewResolver.JoinLine(30740)] = 81;
			timerCount[ViewResolver.JoinLine(30743)] = 82;
			timerCount[ViewResolver.JoinLine(30746)] = 83;
			timerCount[ViewResolver.JoinLine(30749)] = 84;
			timerCount[ViewResolver.JoinLine(30752)] = 85;
			timerCount[ViewResolver.JoinLine(30755)] = 86;
			timerCount[ViewResolver.JoinLine(30758)] = 87;
			timerCount[ViewResolver.JoinLine(30761)] = 88;
			timerCount[ViewResolver.JoinLine(30764)] = 89;
			timerCount[ViewResolver.JoinLine(30767)] = 90;
			timerCount[ViewResolver.JoinLine(30770)] = 91;
			timerCount[ViewResolver.JoinLine(30789)] = 92;
			timerCount[ViewResolver.JoinLine(30796)] = 93;
			timerCount[ViewResolver.JoinLine(30817)] = 94;
			// This is the first of seven lines using 31188. If JoinLine is deterministic, the last
			// of them, at value 125, sets what a lookup of that string returns.
			timerCount[ViewResolver.JoinLine(31188)] = 95;
			timerCount[ViewResolver.JoinLine(37162)] = 96;
			timerCount[ViewResolver.JoinLine(31188)] = 97;
			timerCount[ViewResolver.JoinLine(31201)] = 98;
			timerCount[ViewResolver.JoinLine(30909)] = 99;
			timerCount[ViewResolver.JoinLine(31230)] = 100;
			timerCount[ViewResolver.JoinLine(31311)] = 101;
			timerCount[ViewResolver.JoinLine(31108)] = 102;
			timerCount[ViewResolver.JoinLine(31121)] = 103;
			timerCount[ViewResolver.JoinLine(31398)] = 104;
			timerCount[ViewResolver.JoinLine(31328)] = 105;
			timerCount[ViewResolver.JoinLine(32422)] = 106;
			timerCount[ViewResolver.JoinLine(31029)] = 107;
			timerCount[ViewResolver.JoinLine(31630)] = 108;
			timerCount[ViewResolver.JoinLine(31188)] = 109;
			timerCount[ViewResolver.JoinLine(32535)] = 110;
			timerCount[ViewResolver.JoinLine(31188)] = 111;
			timerCount[ViewResolver.JoinLine(31188)] = 112;
			timerCount[ViewResolver.JoinLine(30679)] = 113;
			timerCount[ViewResolver.JoinLine(30178)] = 114;
			timerCount[ViewResolver.JoinLine(30977)] = 115;
			timerCount[ViewResolver.JoinLine(31255)] = 116;
			timerCount[ViewResolver.JoinLine(31188)] = 117;
			timerCount[ViewResolver.JoinLine(31095)] = 118;
			timerCount[ViewResolver.JoinLine(31563)] = 119;
			timerCount[ViewResolver.JoinLine(31419)] = 120;
			timerCount[ViewResolver.JoinLine(31783)] = 121;
			timerCount[ViewResolver.JoinLine(32887)] = 122;
			timerCount[ViewResolver.JoinLine(31056)] = 123;
			timerCount[ViewResolver.JoinLine(31708)] = 124;
			// This is the last assignment for 31188, so 125 is the value that remains for that
			// key.
			timerCount[ViewResolver.JoinLine(31188)] = 125;
			timerCount[ViewResolver.JoinLine(33000)] = 126;
			timerCount[ViewResolver.JoinLine(32516)] = 127;
			timerCount[ViewResolver.JoinLine(30838)] = 128;
			timerCount[ViewResolver.JoinLine(30859)] = 129;
			timerCount[ViewResolver.JoinLine(30868)] = 130;
			timerCount[ViewResolver.JoinLine(30937)] = 131;
			timerCount[ViewResolver.JoinLine(30902)] = 132;
			timerCount[ViewResolver.JoinLine(31888)] = 133;
			timerCount[ViewResolver.JoinLine(30922)] = 134;
			timerCount[ViewResolver.JoinLine(31473)] = 135;
			timerCount[ViewResolver.JoinLine(32064)] = 136;
			timerCount[ViewResolver.JoinLine(31581)] = 137;
			timerCount[ViewResolver.JoinLine(31002)] = 138;
			timerCount[ViewResolver.JoinLine(31757)] = 139;
			// This line overwrites the value 13 set earlier for the 30276 string, leaving 140 for
			// that key.
			timerCount[ViewResolver.JoinLine(30276)] = 140;
			timerCount[ViewResolver.JoinLine(31981)] = 141;
			timerCount[ViewResolver.JoinLine(31430)] = 142;
			timerCount[ViewResolver.JoinLine(31907)] = 143;
			timerCount[ViewResolver.JoinLine(31824)] = 144;
			timerCount[ViewResolver.JoinLine(31958)] = 145;
			timerCount[ViewResolver.JoinLine(32037)] = 146;
			timerCount[ViewResolver.JoinLine(31387)] = 147;
			timerCount[ViewResolver.JoinLine(31778)] = 148;
			timerCount[ViewResolver.JoinLine(31169)] = 149;
			timerCount[ViewResolver.JoinLine(31140)] = 150;
			timerCount[ViewResolver.JoinLine(31499)] = 151;
			timerCount[ViewResolver.JoinLine(31734)] = 152;
			timerCount[ViewResolver.JoinLine(31635)] = 153;
			timerCount[ViewResolver.JoinLine(31282)] = 154;
			timerCount[ViewResolver.JoinLine(31854)] = 155;
			timerCount[ViewResolver.JoinLine(31809)] = 156;
			timerCount[ViewResolver.JoinLine(31931)] = 157;
			timerCount[ViewResolver.JoinLine(31351)] = 158;
			timerCount[ViewResolver.JoinLine(32138)] = 159;
			timerCount[ViewResolver.JoinLine(32083)] = 160;
			timerCount[ViewResolver.JoinLine(32096)] = 161;
			timerCount[ViewResolver.JoinLine(32162)] = 162;
			timerCount[ViewResolver.JoinLine(32119)] = 163;
			timerCount[ViewResolver.JoinLine(32151)] = 164;
			timerCount[ViewResolver.JoinLine(31576)] = 165;
			timerCount[ViewResolver.JoinLine(32175)] = 166;
			timerCount[ViewResolver.JoinLine(32247)] = 167;
			timerCount[ViewResolver.JoinLine(32192)] = 168;
			timerCount[ViewResolver.JoinLine(32205)] = 169;
			timerCount[ViewResolver.JoinLine(32228)] = 170;
			timerCount[ViewResolver.JoinLine(32315)] = 171;
			timerCount[ViewResolver.JoinLine(32260)] = 172;
			timerCount[ViewResolver.JoinLine(32273)] = 173;
			timerCount[ViewResolver.JoinLine(32296)] = 174;
			timerCount[ViewResolver.JoinLine(31802)] = 175;
			timerCount[ViewResolver.JoinLine(32328)] = 176;
			timerCount[ViewResolver.JoinLine(32396)] = 177;
			timerCount[ViewResolver.JoinLine(32341)] = 178;
			timerCount[ViewResolver.JoinLine(32354)] = 179;
			timerCount[ViewResolver.JoinLine(32409)] = 180;
			timerCount[ViewResolver.JoinLine(32377)] = 181;
			timerCount[ViewResolver.JoinLine(32020)] = 182;
			timerCount[ViewResolver.JoinLine(31617)] = 183;
			timerCount[ViewResolver.JoinLine(32490)] = 184;
			timerCount[ViewResolver.JoinLine(32435)] = 185;
			timerCount[ViewResolver.JoinLine(32448)] = 186;
			timerCount[ViewResolver.JoinLine(32471)] = 187;
			timerCount[ViewResolver.JoinLine(32503)] = 188;
			timerCount[ViewResolver.JoinLine(31843)] = 189;
			timerCount[ViewResolver.JoinLine(31713)] = 190;
			timerCount[ViewResolver.JoinLine(32603)] = 191;
			timerCount[ViewResolver.JoinLine(32548)] = 192;
			timerCount[ViewResolver.JoinLine(32561)] = 193;
			timerCount[ViewResolver.JoinLine(32627)] = 194;
			timerCount[ViewResolver.JoinLine(32584)] = 195;
			timerCount[ViewResolver.JoinLine(32616)] = 196;
			timerCount[ViewResolver.JoinLine(31660)] = 197;
			timerCount[ViewResolver.JoinLine(32640)] = 198;
			timerCount[ViewResolver.JoinLine(32712)] = 199;
			timerCount[ViewResolver.JoinLine(32657)] = 200;
			timerCount[ViewResolver.JoinLine(32670)] = 201;
			timerCount[ViewResolver.JoinLine(32693)] = 202;
			timerCount[ViewResolver.JoinLine(32780)] = 203;
			timerCount[ViewResolver.JoinLine(32725)] = 204;
			timerCount[ViewResolver.JoinLine(32738)] = 205;
			timerCount[ViewResolver.JoinLine(32761)] = 206;
			timerCount[ViewResolver.JoinLine(32013)] = 207;
			timerCount[ViewResolver.JoinLine(32793)] = 208;
			timerCount[ViewResolver.JoinLine(32861)] = 209;
			timerCount[ViewResolver.JoinLine(32806)] = 210;
			timerCount[ViewResolver.JoinLine(32819)] = 211;
			timerCount[ViewResolver.JoinLine(32874)] = 212;
			timerCount[ViewResolver.JoinLine(32842)] = 213;
			timerCount[ViewResolver.JoinLine(31875)] = 214;
			timerCount[ViewResolver.JoinLine(31695)] = 215;
			timerCount[ViewResolver.JoinLine(32955)] = 216;
			timerCount[ViewResolver.JoinLine(32900)] = 217;
			timerCount[ViewResolver.JoinLine(32913)] = 218;
			timerCount[ViewResolver.JoinLine(32936)] = 219;
			timerCount[ViewResolver.JoinLine(32968)] = 220;
			timerCount[ViewResolver.JoinLine(31920)] = 221;
			// Final position 222. This table mirrors currentFilter entry for entry, so a change
			// made to one list and not the other makes the two lookups disagree for the affected
			// strings.
			timerCount[ViewResolver.JoinLine(32981)] = 222;
		}
    }
}
