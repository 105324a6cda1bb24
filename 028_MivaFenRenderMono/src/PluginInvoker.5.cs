/*
 * Fills the static field query with a fixed table that maps strings to integer codes, and replaces
 * any table the field held before. Each key is the string PathEditor.TestAddin returns for a
 * numeric argument, and its code is the integer on the same line. The codes fall in two runs, 0
 * through 94 and 129 through 222, and none lies between 95 and 128. Most codes appear beside two
 * different arguments, so two keys lead to the same code. The method takes no input and only
 * writes the table, so code that reads query after this call finds these codes.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class PluginInvoker : DirectoryOptions
    {
        /// <summary>
        /// The only effect is the assignment to query. Calling this again builds a new dictionary
        /// and puts it in the field in place of the old one, but a reference to the old instance
        /// that was already taken still points at the old table.
        /// </summary>
        private static void CloneOutline()
        {
			// The dictionary uses the default string comparer. Keys therefore match only by exact,
			// case-sensitive ordinal equality, so a string that differs from a key only in letter
			// case finds no entry.
			query = new Dictionary<string, int>();
			// Entries are added through the indexer rather than Add. A key that comes up a second
			// time replaces its earlier code instead of throwing, so for any repeated key the last
			// assignment in this list decides the code. Here the string for argument 29062 gets
			// code 0.
			query[PathEditor.TestAddin(29062)] = 0;
			query[PathEditor.TestAddin(29073)] = 1;
			// Two different arguments, 36149 and 29086, both get code 2. Either of the two strings
			// then resolves to the same code. This pattern of two keys per code recurs through
			// most of the table.
			query[PathEditor.TestAddin(36149)] = 2;
			query[PathEditor.TestAddin(29086)] = 2;
			query[PathEditor.TestAddin(29103)] = 3;
			query[PathEditor.TestAddin(36168)] = 4;
			query[PathEditor.TestAddin(29124)] = 4;
			// Codes 5 and 6 each have a single key, as do 0, 1, 3, 8, 9, 11 and 12, so not every
			// code has a second key. Before adding or removing a key, check how many keys its code
			// already has.
			query[PathEditor.TestAddin(29137)] = 5;
			query[PathEditor.TestAddin(29152)] = 6;
			query[PathEditor.TestAddin(36191)] = 7;
			query[PathEditor.TestAddin(29932)] = 7;
			query[PathEditor.TestAddin(29192)] = 8;
			query[PathEditor.TestAddin(29211)] = 9;
			query[PathEditor.TestAddin(36208)] = 10;
			query[PathEditor.TestAddin(29232)] = 10;
			query[PathEditor.TestAddin(29249)] = 11;
			query[PathEditor.TestAddin(29258)] = 12;
			query[PathEditor.TestAddin(30980)] = 13;
			query[PathEditor.TestAddin(29269)] = 13;
			query[PathEditor.TestAddin(29282)] = 14;
			query[PathEditor.TestAddin(29295)] = 15;
			// From code 14 through 31 each code has exactly one key, one line per code. The paired
			// pattern resumes at 32.
			query[PathEditor.TestAddin(29306)] = 16;
			query[PathEditor.TestAddin(29315)] = 17;
			query[PathEditor.TestAddin(29322)] = 18;
			query[PathEditor.TestAddin(29329)] = 19;
			query[PathEditor.TestAddin(29340)] = 20;
			query[PathEditor.TestAddin(29349)] = 21;
			query[PathEditor.TestAddin(29358)] = 22;
			query[PathEditor.TestAddin(29365)] = 23;
			query[PathEditor.TestAddin(29376)] = 24;
			query[PathEditor.TestAddin(29387)] = 25;
			query[PathEditor.TestAddin(29396)] = 26;
			query[PathEditor.TestAddin(29407)] = 27;
			query[PathEditor.TestAddin(29426)] = 28;
			query[PathEditor.TestAddin(29435)] = 29;
			query[PathEditor.TestAddin(29446)] = 30;
			query[PathEditor.TestAddin(29461)] = 31;
			// From code 32 through 58 every code is written twice. The first line uses an argument
			// in the 35000s or 36000s and the second uses one in the 28000s or 29000s. For
			// example, 36233 and 29478 both give 32.
			query[PathEditor.TestAddin(36233)] = 32;
			query[PathEditor.TestAddin(29478)] = 32;
			query[PathEditor.TestAddin(36252)] = 33;
			query[PathEditor.TestAddin(29483)] = 33;
			query[PathEditor.TestAddin(36263)] = 34;
			query[PathEditor.TestAddin(29486)] = 34;
			query[PathEditor.TestAddin(36272)] = 35;
			query[PathEditor.TestAddin(29489)] = 35;
			query[PathEditor.TestAddin(35913)] = 36;
			query[PathEditor.TestAddin(29492)] = 36;
			query[PathEditor.TestAddin(36279)] = 37;
			query[PathEditor.TestAddin(29495)] = 37;
			query[PathEditor.TestAddin(36294)] = 38;
			query[PathEditor.TestAddin(29498)] = 38;
			query[PathEditor.TestAddin(36301)] = 39;
			query[PathEditor.TestAddin(29501)] = 39;
			query[PathEditor.TestAddin(36312)] = 40;
			query[PathEditor.TestAddin(29504)] = 40;
			query[PathEditor.TestAddin(36319)] = 41;
			query[PathEditor.TestAddin(29507)] = 41;
			query[PathEditor.TestAddin(36328)] = 42;
			query[PathEditor.TestAddin(29510)] = 42;
			query[PathEditor.TestAddin(36341)] = 43;
			query[PathEditor.TestAddin(29513)] = 43;
			query[PathEditor.TestAddin(36352)] = 44;
			query[PathEditor.TestAddin(29516)] = 44;
			query[PathEditor.TestAddin(36365)] = 45;
			query[PathEditor.TestAddin(29519)] = 45;
			query[PathEditor.TestAddin(36370)] = 46;
			query[PathEditor.TestAddin(29522)] = 46;
			query[PathEditor.TestAddin(36375)] = 47;
			query[PathEditor.TestAddin(29525)] = 47;
			query[PathEditor.TestAddin(36390)] = 48;
			query[PathEditor.TestAddin(29528)] = 48;
			query[PathEditor.TestAddin(36395)] = 49;
			query[PathEditor.TestAddin(29531)] = 49;
			query[PathEditor.TestAddin(36406)] = 50;
			query[PathEditor.TestAddin(29534)] = 50;
			query[PathEditor.TestAddin(36413)] = 51;
			query[PathEditor.TestAddin(29537)] = 51;
			query[PathEditor.TestAddin(36424)] = 52;
			query[PathEditor.TestAddin(29540)] = 52;
			query[PathEditor.TestAddin(36431)] = 53;
			query[PathEditor.TestAddin(29543)] = 53;
			query[PathEditor.TestAddin(36446)] = 54;
			query[PathEditor.TestAddin(29546)] = 54;
			query[PathEditor.TestAddin(35864)] = 55;
			query[PathEditor.TestAddin(29549)] = 55;
			query[PathEditor.TestAddin(36459)] = 56;
			query[PathEditor.TestAddin(28992)] = 56;
			query[PathEditor.TestAddin(36464)] = 57;
			query[PathEditor.TestAddin(29552)] = 57;
			query[PathEditor.TestAddin(36471)] = 58;
			query[PathEditor.TestAddin(29555)] = 58;
			// Code 59 has one key, and so do 61 and 63, while 60 and 62 have two. A change near
			// here has to keep each code's full set of keys, not assume that codes come in pairs.
			query[PathEditor.TestAddin(29558)] = 59;
			query[PathEditor.TestAddin(36480)] = 60;
			query[PathEditor.TestAddin(29581)] = 60;
			query[PathEditor.TestAddin(29600)] = 61;
			query[PathEditor.TestAddin(36499)] = 62;
			query[PathEditor.TestAddin(29625)] = 62;
			query[PathEditor.TestAddin(29648)] = 63;
			query[PathEditor.TestAddin(36526)] = 64;
			query[PathEditor.TestAddin(30354)] = 64;
			query[PathEditor.TestAddin(36545)] = 65;
			query[PathEditor.TestAddin(29688)] = 65;
			query[PathEditor.TestAddin(36556)] = 66;
			query[PathEditor.TestAddin(29691)] = 66;
			query[PathEditor.TestAddin(36565)] = 67;
			query[PathEditor.TestAddin(29001)] = 67;
			query[PathEditor.TestAddin(36572)] = 68;
			query[PathEditor.TestAddin(29694)] = 68;
			query[PathEditor.TestAddin(36583)] = 69;
			query[PathEditor.TestAddin(29697)] = 69;
			query[PathEditor.TestAddin(36598)] = 70;
			query[PathEditor.TestAddin(29700)] = 70;
			query[PathEditor.TestAddin(36605)] = 71;
			query[PathEditor.TestAddin(29703)] = 71;
			query[PathEditor.TestAddin(36616)] = 72;
			query[PathEditor.TestAddin(29010)] = 72;
			query[PathEditor.TestAddin(36623)] = 73;
			query[PathEditor.TestAddin(29706)] = 73;
			query[PathEditor.TestAddin(36632)] = 74;
			query[PathEditor.TestAddin(29709)] = 74;
			query[PathEditor.TestAddin(36641)] = 75;
			query[PathEditor.TestAddin(29712)] = 75;
			query[PathEditor.TestAddin(36652)] = 76;
			query[PathEditor.TestAddin(28998)] = 76;
			query[PathEditor.TestAddin(30756)] = 77;
			query[PathEditor.TestAddin(28995)] = 77;
			query[PathEditor.TestAddin(36665)] = 78;
			query[PathEditor.TestAddin(29715)] = 78;
			query[PathEditor.TestAddin(36670)] = 79;
			query[PathEditor.TestAddin(29718)] = 79;
			query[PathEditor.TestAddin(35842)] = 80;
			query[PathEditor.TestAddin(29721)] = 80;
			query[PathEditor.TestAddin(36685)] = 81;
			query[PathEditor.TestAddin(29724)] = 81;
			query[PathEditor.TestAddin(36696)] = 82;
			query[PathEditor.TestAddin(29727)] = 82;
			query[PathEditor.TestAddin(36703)] = 83;
			query[PathEditor.TestAddin(29730)] = 83;
			query[PathEditor.TestAddin(36714)] = 84;
			query[PathEditor.TestAddin(29733)] = 84;
			query[PathEditor.TestAddin(36721)] = 85;
			query[PathEditor.TestAddin(29736)] = 85;
			query[PathEditor.TestAddin(36736)] = 86;
			query[PathEditor.TestAddin(29004)] = 86;
			query[PathEditor.TestAddin(36749)] = 87;
			query[PathEditor.TestAddin(29739)] = 87;
			query[PathEditor.TestAddin(36760)] = 88;
			query[PathEditor.TestAddin(29742)] = 88;
			query[PathEditor.TestAddin(36765)] = 89;
			query[PathEditor.TestAddin(29007)] = 89;
			query[PathEditor.TestAddin(36772)] = 90;
			query[PathEditor.TestAddin(29745)] = 90;
			// Codes 91, 92 and 93 have one key each. Code 94, on the next two lines, closes the
			// first run.
			query[PathEditor.TestAddin(29748)] = 91;
			query[PathEditor.TestAddin(29767)] = 92;
			query[PathEditor.TestAddin(29774)] = 93;
			query[PathEditor.TestAddin(36781)] = 94;
			query[PathEditor.TestAddin(29795)] = 94;
			// The codes jump from 94 to 129 here, and no entry uses 95 through 128. A lookup for a
			// key that is not written anywhere in this list fails as usual for a Dictionary: the
			// indexer throws KeyNotFoundException and TryGetValue returns false.
			query[PathEditor.TestAddin(36796)] = 129;
			query[PathEditor.TestAddin(29816)] = 129;
			query[PathEditor.TestAddin(36813)] = 130;
			query[PathEditor.TestAddin(29837)] = 130;
			query[PathEditor.TestAddin(35741)] = 131;
			query[PathEditor.TestAddin(29846)] = 131;
			// Here the lower argument, 29863, comes before the higher one, 29915. The
			// higher-then-lower order seen in most pairs is therefore not a fixed rule of the
			// table.
			query[PathEditor.TestAddin(29863)] = 132;
			query[PathEditor.TestAddin(29915)] = 132;
			query[PathEditor.TestAddin(35724)] = 133;
			query[PathEditor.TestAddin(29880)] = 133;
			query[PathEditor.TestAddin(29887)] = 134;
			query[PathEditor.TestAddin(30866)] = 134;
			query[PathEditor.TestAddin(36826)] = 135;
			query[PathEditor.TestAddin(29900)] = 135;
			query[PathEditor.TestAddin(36835)] = 136;
			query[PathEditor.TestAddin(30451)] = 136;
			query[PathEditor.TestAddin(36850)] = 137;
			query[PathEditor.TestAddin(31042)] = 137;
			query[PathEditor.TestAddin(36861)] = 138;
			query[PathEditor.TestAddin(30559)] = 138;
			query[PathEditor.TestAddin(36872)] = 139;
			query[PathEditor.TestAddin(29980)] = 139;
			query[PathEditor.TestAddin(36891)] = 140;
			query[PathEditor.TestAddin(30735)] = 140;
			query[PathEditor.TestAddin(36910)] = 141;
			// Argument 29269 was already written with code 13 in the first run. If TestAddin
			// returns the same string both times, this assignment replaces that entry, and the key
			// ends up with 141 instead of 13. Code 13 is then still reached through argument
			// 30980.
			query[PathEditor.TestAddin(29269)] = 141;
			query[PathEditor.TestAddin(36925)] = 142;
			query[PathEditor.TestAddin(30959)] = 142;
			query[PathEditor.TestAddin(36946)] = 143;
			query[PathEditor.TestAddin(30408)] = 143;
			// Codes 144 and 145 have one key each, which breaks the paired run between 143 and
			// 146.
			query[PathEditor.TestAddin(30885)] = 144;
			query[PathEditor.TestAddin(30802)] = 145;
			query[PathEditor.TestAddin(36965)] = 146;
			query[PathEditor.TestAddin(30936)] = 146;
			query[PathEditor.TestAddin(35760)] = 147;
			query[PathEditor.TestAddin(31015)] = 147;
			query[PathEditor.TestAddin(30998)] = 148;
			query[PathEditor.TestAddin(30365)] = 148;
			query[PathEditor.TestAddin(36978)] = 149;
			// Argument 30756 was given code 77 earlier. If it yields the same string again, this
			// later assignment wins and leaves the key at 149, while 28995 still maps to 77.
			query[PathEditor.TestAddin(30756)] = 149;
			query[PathEditor.TestAddin(35785)] = 150;
			query[PathEditor.TestAddin(30147)] = 150;
			query[PathEditor.TestAddin(30166)] = 151;
			query[PathEditor.TestAddin(30118)] = 151;
			query[PathEditor.TestAddin(30853)] = 152;
			query[PathEditor.TestAddin(30477)] = 152;
			query[PathEditor.TestAddin(35707)] = 153;
			query[PathEditor.TestAddin(30712)] = 153;
			query[PathEditor.TestAddin(37003)] = 154;
			query[PathEditor.TestAddin(30613)] = 154;
			query[PathEditor.TestAddin(35890)] = 155;
			query[PathEditor.TestAddin(30260)] = 155;
			query[PathEditor.TestAddin(30289)] = 156;
			query[PathEditor.TestAddin(30832)] = 156;
			query[PathEditor.TestAddin(37026)] = 157;
			query[PathEditor.TestAddin(30787)] = 157;
			query[PathEditor.TestAddin(37049)] = 158;
			query[PathEditor.TestAddin(30909)] = 158;
			query[PathEditor.TestAddin(37074)] = 159;
			query[PathEditor.TestAddin(30329)] = 159;
			query[PathEditor.TestAddin(37103)] = 160;
			query[PathEditor.TestAddin(31116)] = 160;
			query[PathEditor.TestAddin(37114)] = 161;
			query[PathEditor.TestAddin(31061)] = 161;
			query[PathEditor.TestAddin(37131)] = 162;
			query[PathEditor.TestAddin(31074)] = 162;
			query[PathEditor.TestAddin(37148)] = 163;
			query[PathEditor.TestAddin(31140)] = 163;
			query[PathEditor.TestAddin(37171)] = 164;
			query[PathEditor.TestAddin(31097)] = 164;
			query[PathEditor.TestAddin(37200)] = 165;
			query[PathEditor.TestAddin(31129)] = 165;
			query[PathEditor.TestAddin(37221)] = 166;
			query[PathEditor.TestAddin(30554)] = 166;
			query[PathEditor.TestAddin(37238)] = 167;
			query[PathEditor.TestAddin(31153)] = 167;
			query[PathEditor.TestAddin(37263)] = 168;
			query[PathEditor.TestAddin(31225)] = 168;
			query[PathEditor.TestAddin(37274)] = 169;
			query[PathEditor.TestAddin(31170)] = 169;
			query[PathEditor.TestAddin(37303)] = 170;
			query[PathEditor.TestAddin(31183)] = 170;
			query[PathEditor.TestAddin(37332)] = 171;
			query[PathEditor.TestAddin(31206)] = 171;
			query[PathEditor.TestAddin(37351)] = 172;
			query[PathEditor.TestAddin(31293)] = 172;
			query[PathEditor.TestAddin(37376)] = 173;
			query[PathEditor.TestAddin(31238)] = 173;
			query[PathEditor.TestAddin(37401)] = 174;
			query[PathEditor.TestAddin(31251)] = 174;
			query[PathEditor.TestAddin(37416)] = 175;
			query[PathEditor.TestAddin(31274)] = 175;
			query[PathEditor.TestAddin(37437)] = 176;
			query[PathEditor.TestAddin(30780)] = 176;
			query[PathEditor.TestAddin(37448)] = 177;
			query[PathEditor.TestAddin(31306)] = 177;
			query[PathEditor.TestAddin(37465)] = 178;
			query[PathEditor.TestAddin(31374)] = 178;
			query[PathEditor.TestAddin(37492)] = 179;
			query[PathEditor.TestAddin(31319)] = 179;
			query[PathEditor.TestAddin(37521)] = 180;
			query[PathEditor.TestAddin(31332)] = 180;
			query[PathEditor.TestAddin(35827)] = 181;
			query[PathEditor.TestAddin(31387)] = 181;
			query[PathEditor.TestAddin(35875)] = 182;
			query[PathEditor.TestAddin(31355)] = 182;
			query[PathEditor.TestAddin(37550)] = 183;
			// Argument 30998 was given code 148 earlier, and the next line reuses 30735, which was
			// given 140. If each argument yields the same string again, these later lines move the
			// keys to 183 and 184. Codes 148 and 140 then keep only their other keys, 30365 and
			// 36891.
			query[PathEditor.TestAddin(30998)] = 183;
			query[PathEditor.TestAddin(30735)] = 184;
			query[PathEditor.TestAddin(30595)] = 184;
			query[PathEditor.TestAddin(37565)] = 185;
			query[PathEditor.TestAddin(31468)] = 185;
			query[PathEditor.TestAddin(37586)] = 186;
			query[PathEditor.TestAddin(31413)] = 186;
			query[PathEditor.TestAddin(37605)] = 187;
			query[PathEditor.TestAddin(31426)] = 187;
			query[PathEditor.TestAddin(37630)] = 188;
			query[PathEditor.TestAddin(31449)] = 188;
			query[PathEditor.TestAddin(37655)] = 189;
			query[PathEditor.TestAddin(31481)] = 189;
			query[PathEditor.TestAddin(37676)] = 190;
			query[PathEditor.TestAddin(30821)] = 190;
			query[PathEditor.TestAddin(37703)] = 191;
			query[PathEditor.TestAddin(30691)] = 191;
			query[PathEditor.TestAddin(35957)] = 192;
			query[PathEditor.TestAddin(31581)] = 192;
			query[PathEditor.TestAddin(37728)] = 193;
			query[PathEditor.TestAddin(31526)] = 193;
			query[PathEditor.TestAddin(37747)] = 194;
			query[PathEditor.TestAddin(31539)] = 194;
			query[PathEditor.TestAddin(37772)] = 195;
			query[PathEditor.TestAddin(31605)] = 195;
			query[PathEditor.TestAddin(37799)] = 196;
			query[PathEditor.TestAddin(31562)] = 196;
			query[PathEditor.TestAddin(35808)] = 197;
			query[PathEditor.TestAddin(31594)] = 197;
			query[PathEditor.TestAddin(37826)] = 198;
			query[PathEditor.TestAddin(30638)] = 198;
			query[PathEditor.TestAddin(37849)] = 199;
			query[PathEditor.TestAddin(31618)] = 199;
			query[PathEditor.TestAddin(37872)] = 200;
			query[PathEditor.TestAddin(31690)] = 200;
			query[PathEditor.TestAddin(37895)] = 201;
			query[PathEditor.TestAddin(31635)] = 201;
			query[PathEditor.TestAddin(37922)] = 202;
			query[PathEditor.TestAddin(31648)] = 202;
			query[PathEditor.TestAddin(37949)] = 203;
			query[PathEditor.TestAddin(31671)] = 203;
			query[PathEditor.TestAddin(37976)] = 204;
			query[PathEditor.TestAddin(31758)] = 204;
			query[PathEditor.TestAddin(37999)] = 205;
			query[PathEditor.TestAddin(31703)] = 205;
			query[PathEditor.TestAddin(38024)] = 206;
			query[PathEditor.TestAddin(31716)] = 206;
			query[PathEditor.TestAddin(38047)] = 207;
			query[PathEditor.TestAddin(31739)] = 207;
			// Code 208 has one key only. The pairs resume at 209.
			query[PathEditor.TestAddin(30991)] = 208;
			query[PathEditor.TestAddin(38062)] = 209;
			query[PathEditor.TestAddin(31771)] = 209;
			query[PathEditor.TestAddin(35847)] = 210;
			query[PathEditor.TestAddin(31839)] = 210;
			query[PathEditor.TestAddin(38083)] = 211;
			query[PathEditor.TestAddin(31784)] = 211;
			query[PathEditor.TestAddin(38104)] = 212;
			query[PathEditor.TestAddin(31797)] = 212;
			query[PathEditor.TestAddin(38125)] = 213;
			query[PathEditor.TestAddin(31852)] = 213;
			query[PathEditor.TestAddin(38146)] = 214;
			query[PathEditor.TestAddin(31820)] = 214;
			query[PathEditor.TestAddin(38171)] = 215;
			// Argument 30853 was given code 152 earlier. If it yields the same string again, this
			// assignment leaves that key at 215, and code 152 is then reached only through 30477.
			query[PathEditor.TestAddin(30853)] = 215;
			query[PathEditor.TestAddin(38196)] = 216;
			query[PathEditor.TestAddin(30673)] = 216;
			query[PathEditor.TestAddin(38221)] = 217;
			query[PathEditor.TestAddin(31933)] = 217;
			query[PathEditor.TestAddin(38250)] = 218;
			query[PathEditor.TestAddin(31878)] = 218;
			query[PathEditor.TestAddin(38279)] = 219;
			query[PathEditor.TestAddin(31891)] = 219;
			query[PathEditor.TestAddin(38308)] = 220;
			query[PathEditor.TestAddin(31914)] = 220;
			query[PathEditor.TestAddin(38333)] = 221;
			query[PathEditor.TestAddin(31946)] = 221;
			// Code 222 is the highest in the table. Every code stored here therefore lies in 0–94
			// or 129–222, and the last assignment for each key decides the value that remains.
			query[PathEditor.TestAddin(38360)] = 222;
			query[PathEditor.TestAddin(30898)] = 222;
		}
	}
}
