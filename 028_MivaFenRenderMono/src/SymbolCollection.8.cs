/*
 * Fills a static map from strings to small integer codes and stores it in the filterInitialized
 * field. Each key is the string that ConfigConverter.ProcessDrive returns for a fixed integer
 * argument, and each value is a code, so several keys can lead to the same code. AddStore creates
 * the dictionary itself, so it has to run before any code reads the field. A reader that runs
 * while the map is being filled sees only the entries added so far. Codes run from 0 to 94 and
 * then from 129 to 222, and nothing in this method assigns a code in between.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
  internal partial class SymbolCollection : BitmapFactory
  {
    /// <summary>
    /// Rebuilds the whole table on every call instead of adding to an existing one. Calling it
    /// again throws away all earlier entries and replays the same fixed list of 342 assignments. It
    /// takes no input and returns nothing. Its only effect here is the new dictionary left in the
    /// static field, plus whatever each ProcessDrive call does. If any ProcessDrive call throws,
    /// the method stops at that line and the field keeps the partly filled dictionary.
    /// </summary>
    private static void AddStore()
    {
      // The field is replaced before any entry is written, so from this line on it points at the
      // new, empty map. No comparer is passed, so keys match by the default string equality, which
      // is ordinal and case-sensitive. Two strings that differ only in letter case are therefore
      // separate keys.
      filterInitialized = new Dictionary<string, int>();
      // Each line writes through the indexer rather than calling Add. If a key string is already
      // present, its old value is overwritten instead of an ArgumentException being thrown. The
      // final value for any string is set by the last line in this method that produces that
      // string, so the order of these lines is part of what the table means.
      filterInitialized[ConfigConverter.ProcessDrive(29062)] = 0;
      filterInitialized[ConfigConverter.ProcessDrive(29073)] = 1;
      // From here on, most codes are reached by two keys written on consecutive lines. For
      // example, code 2 comes from both ProcessDrive(36149) and ProcessDrive(29086). Codes written
      // on a single line, such as 0, 1 and 3, have just one key. A reverse search by value finds
      // one string for those codes and two for code 2.
      filterInitialized[ConfigConverter.ProcessDrive(36149)] = 2;
      filterInitialized[ConfigConverter.ProcessDrive(29086)] = 2;
      filterInitialized[ConfigConverter.ProcessDrive(29103)] = 3;
      filterInitialized[ConfigConverter.ProcessDrive(36168)] = 4;
      filterInitialized[ConfigConverter.ProcessDrive(29124)] = 4;
      filterInitialized[ConfigConverter.ProcessDrive(29137)] = 5;
      filterInitialized[ConfigConverter.ProcessDrive(29152)] = 6;
      filterInitialized[ConfigConverter.ProcessDrive(36191)] = 7;
      filterInitialized[ConfigConverter.ProcessDrive(29932)] = 7;
      filterInitialized[ConfigConverter.ProcessDrive(29192)] = 8;
      filterInitialized[ConfigConverter.ProcessDrive(29211)] = 9;
      filterInitialized[ConfigConverter.ProcessDrive(36208)] = 10;
      filterInitialized[ConfigConverter.ProcessDrive(29232)] = 10;
      filterInitialized[ConfigConverter.ProcessDrive(29249)] = 11;
      filterInitialized[ConfigConverter.ProcessDrive(29258)] = 12;
      // Code 13 gets two keys here, from arguments 30980 and 29269. Argument 29269 is passed again
      // further down for code 141, so the value that key finally holds depends on that later line.
      filterInitialized[ConfigConverter.ProcessDrive(30980)] = 13;
      filterInitialized[ConfigConverter.ProcessDrive(29269)] = 13;
      // Codes 14 through 31 each get exactly one key, one line per code in ascending order. The
      // paired pattern starts again at code 32. Deleting any one of these lines removes its code
      // from the map entirely.
      filterInitialized[ConfigConverter.ProcessDrive(29282)] = 14;
      filterInitialized[ConfigConverter.ProcessDrive(29295)] = 15;
      filterInitialized[ConfigConverter.ProcessDrive(29306)] = 16;
      filterInitialized[ConfigConverter.ProcessDrive(29315)] = 17;
      filterInitialized[ConfigConverter.ProcessDrive(29322)] = 18;
      filterInitialized[ConfigConverter.ProcessDrive(29329)] = 19;
      filterInitialized[ConfigConverter.ProcessDrive(29340)] = 20;
      filterInitialized[ConfigConverter.ProcessDrive(29349)] = 21;
      filterInitialized[ConfigConverter.ProcessDrive(29358)] = 22;
      filterInitialized[ConfigConverter.ProcessDrive(29365)] = 23;
      filterInitialized[ConfigConverter.ProcessDrive(29376)] = 24;
      filterInitialized[ConfigConverter.ProcessDrive(29387)] = 25;
      filterInitialized[ConfigConverter.ProcessDrive(29396)] = 26;
      filterInitialized[ConfigConverter.ProcessDrive(29407)] = 27;
      filterInitialized[ConfigConverter.ProcessDrive(29426)] = 28;
      filterInitialized[ConfigConverter.ProcessDrive(29435)] = 29;
      filterInitialized[ConfigConverter.ProcessDrive(29446)] = 30;
      filterInitialized[ConfigConverter.ProcessDrive(29461)] = 31;
      // From code 32 to code 58, every code is written twice in a row: first from an argument
      // above 35000, then from one below 30000. Removing either line of a pair leaves the code
      // reachable through the other key alone.
      filterInitialized[ConfigConverter.ProcessDrive(36233)] = 32;
      filterInitialized[ConfigConverter.ProcessDrive(29478)] = 32;
      filterInitialized[ConfigConverter.ProcessDrive(36252)] = 33;
      filterInitialized[ConfigConverter.ProcessDrive(29483)] = 33;
      filterInitialized[ConfigConverter.ProcessDrive(36263)] = 34;
      filterInitialized[ConfigConverter.ProcessDrive(29486)] = 34;
      filterInitialized[ConfigConverter.ProcessDrive(36272)] = 35;
      filterInitialized[ConfigConverter.ProcessDrive(29489)] = 35;
      filterInitialized[ConfigConverter.ProcessDrive(35913)] = 36;
      filterInitialized[ConfigConverter.ProcessDrive(29492)] = 36;
      filterInitialized[ConfigConverter.ProcessDrive(36279)] = 37;
      filterInitialized[ConfigConverter.ProcessDrive(29495)] = 37;
      filterInitialized[ConfigConverter.ProcessDrive(36294)] = 38;
      filterInitialized[ConfigConverter.ProcessDrive(29498)] = 38;
      filterInitialized[ConfigConverter.ProcessDrive(36301)] = 39;
      filterInitialized[ConfigConverter.ProcessDrive(29501)] = 39;
      filterInitialized[ConfigConverter.ProcessDrive(36312)] = 40;
      filterInitialized[ConfigConverter.ProcessDrive(29504)] = 40;
      filterInitialized[ConfigConverter.ProcessDrive(36319)] = 41;
      filterInitialized[ConfigConverter.ProcessDrive(29507)] = 41;
      filterInitialized[ConfigConverter.ProcessDrive(36328)] = 42;
      filterInitialized[ConfigConverter.ProcessDrive(29510)] = 42;
      filterInitialized[ConfigConverter.ProcessDrive(36341)] = 43;
      filterInitialized[ConfigConverter.ProcessDrive(29513)] = 43;
      filterInitialized[ConfigConverter.ProcessDrive(36352)] = 44;
      filterInitialized[ConfigConverter.ProcessDrive(29516)] = 44;
      filterInitialized[ConfigConverter.ProcessDrive(36365)] = 45;
      filterInitialized[ConfigConverter.ProcessDrive(29519)] = 45;
      filterInitialized[ConfigConverter.ProcessDrive(36370)] = 46;
      filterInitialized[ConfigConverter.ProcessDrive(29522)] = 46;
      filterInitialized[ConfigConverter.ProcessDrive(36375)] = 47;
      filterInitialized[ConfigConverter.ProcessDrive(29525)] = 47;
      filterInitialized[ConfigConverter.ProcessDrive(36390)] = 48;
      filterInitialized[ConfigConverter.ProcessDrive(29528)] = 48;
      filterInitialized[ConfigConverter.ProcessDrive(36395)] = 49;
      filterInitialized[ConfigConverter.ProcessDrive(29531)] = 49;
      filterInitialized[ConfigConverter.ProcessDrive(36406)] = 50;
      filterInitialized[ConfigConverter.ProcessDrive(29534)] = 50;
      filterInitialized[ConfigConverter.ProcessDrive(36413)] = 51;
      filterInitialized[ConfigConverter.ProcessDrive(29537)] = 51;
      filterInitialized[ConfigConverter.ProcessDrive(36424)] = 52;
      filterInitialized[ConfigConverter.ProcessDrive(29540)] = 52;
      filterInitialized[ConfigConverter.ProcessDrive(36431)] = 53;
      filterInitialized[ConfigConverter.ProcessDrive(29543)] = 53;
      filterInitialized[ConfigConverter.ProcessDrive(36446)] = 54;
      filterInitialized[ConfigConverter.ProcessDrive(29546)] = 54;
      filterInitialized[ConfigConverter.ProcessDrive(35864)] = 55;
      filterInitialized[ConfigConverter.ProcessDrive(29549)] = 55;
      filterInitialized[ConfigConverter.ProcessDrive(36459)] = 56;
      filterInitialized[ConfigConverter.ProcessDrive(28992)] = 56;
      filterInitialized[ConfigConverter.ProcessDrive(36464)] = 57;
      filterInitialized[ConfigConverter.ProcessDrive(29552)] = 57;
      filterInitialized[ConfigConverter.ProcessDrive(36471)] = 58;
      filterInitialized[ConfigConverter.ProcessDrive(29555)] = 58;
      // Codes 59, 61 and 63 each have a single key, breaking up the pairs around them. Changing
      // one of these three lines changes the only way to reach that code.
      filterInitialized[ConfigConverter.ProcessDrive(29558)] = 59;
      filterInitialized[ConfigConverter.ProcessDrive(36480)] = 60;
      filterInitialized[ConfigConverter.ProcessDrive(29581)] = 60;
      filterInitialized[ConfigConverter.ProcessDrive(29600)] = 61;
      filterInitialized[ConfigConverter.ProcessDrive(36499)] = 62;
      filterInitialized[ConfigConverter.ProcessDrive(29625)] = 62;
      filterInitialized[ConfigConverter.ProcessDrive(29648)] = 63;
      filterInitialized[ConfigConverter.ProcessDrive(36526)] = 64;
      filterInitialized[ConfigConverter.ProcessDrive(30354)] = 64;
      filterInitialized[ConfigConverter.ProcessDrive(36545)] = 65;
      filterInitialized[ConfigConverter.ProcessDrive(29688)] = 65;
      filterInitialized[ConfigConverter.ProcessDrive(36556)] = 66;
      filterInitialized[ConfigConverter.ProcessDrive(29691)] = 66;
      filterInitialized[ConfigConverter.ProcessDrive(36565)] = 67;
      filterInitialized[ConfigConverter.ProcessDrive(29001)] = 67;
      filterInitialized[ConfigConverter.ProcessDrive(36572)] = 68;
      filterInitialized[ConfigConverter.ProcessDrive(29694)] = 68;
      filterInitialized[ConfigConverter.ProcessDrive(36583)] = 69;
      filterInitialized[ConfigConverter.ProcessDrive(29697)] = 69;
      filterInitialized[ConfigConverter.ProcessDrive(36598)] = 70;
      filterInitialized[ConfigConverter.ProcessDrive(29700)] = 70;
      filterInitialized[ConfigConverter.ProcessDrive(36605)] = 71;
      filterInitialized[ConfigConverter.ProcessDrive(29703)] = 71;
      filterInitialized[ConfigConverter.ProcessDrive(36616)] = 72;
      filterInitialized[ConfigConverter.ProcessDrive(29010)] = 72;
      filterInitialized[ConfigConverter.ProcessDrive(36623)] = 73;
      filterInitialized[ConfigConverter.ProcessDrive(29706)] = 73;
      filterInitialized[ConfigConverter.ProcessDrive(36632)] = 74;
      filterInitialized[ConfigConverter.ProcessDrive(29709)] = 74;
      filterInitialized[ConfigConverter.ProcessDrive(36641)] = 75;
      filterInitialized[ConfigConverter.ProcessDrive(29712)] = 75;
      filterInitialized[ConfigConverter.ProcessDrive(36652)] = 76;
      filterInitialized[ConfigConverter.ProcessDrive(28998)] = 76;
      // Argument 30756 is given code 77 here and is passed again for code 149 further down. So
      // this value holds for that key only until the later line runs, unless the two calls return
      // different strings.
      filterInitialized[ConfigConverter.ProcessDrive(30756)] = 77;
      filterInitialized[ConfigConverter.ProcessDrive(28995)] = 77;
      filterInitialized[ConfigConverter.ProcessDrive(36665)] = 78;
      filterInitialized[ConfigConverter.ProcessDrive(29715)] = 78;
      filterInitialized[ConfigConverter.ProcessDrive(36670)] = 79;
      filterInitialized[ConfigConverter.ProcessDrive(29718)] = 79;
      filterInitialized[ConfigConverter.ProcessDrive(35842)] = 80;
      filterInitialized[ConfigConverter.ProcessDrive(29721)] = 80;
      filterInitialized[ConfigConverter.ProcessDrive(36685)] = 81;
      filterInitialized[ConfigConverter.ProcessDrive(29724)] = 81;
      filterInitialized[ConfigConverter.ProcessDrive(36696)] = 82;
      filterInitialized[ConfigConverter.ProcessDrive(29727)] = 82;
      filterInitialized[ConfigConverter.ProcessDrive(36703)] = 83;
      filterInitialized[ConfigConverter.ProcessDrive(29730)] = 83;
      filterInitialized[ConfigConverter.ProcessDrive(36714)] = 84;
      filterInitialized[ConfigConverter.ProcessDrive(29733)] = 84;
      filterInitialized[ConfigConverter.ProcessDrive(36721)] = 85;
      filterInitialized[ConfigConverter.ProcessDrive(29736)] = 85;
      filterInitialized[ConfigConverter.ProcessDrive(36736)] = 86;
      filterInitialized[ConfigConverter.ProcessDrive(29004)] = 86;
      filterInitialized[ConfigConverter.ProcessDrive(36749)] = 87;
      filterInitialized[ConfigConverter.ProcessDrive(29739)] = 87;
      filterInitialized[ConfigConverter.ProcessDrive(36760)] = 88;
      filterInitialized[ConfigConverter.ProcessDrive(29742)] = 88;
      filterInitialized[ConfigConverter.ProcessDrive(36765)] = 89;
      filterInitialized[ConfigConverter.ProcessDrive(29007)] = 89;
      filterInitialized[ConfigConverter.ProcessDrive(36772)] = 90;
      filterInitialized[ConfigConverter.ProcessDrive(29745)] = 90;
      // Codes 91, 92 and 93 close the lower block with one key each, and code 94 ends it with a
      // pair. No line in the method assigns any code from 95 to 128.
      filterInitialized[ConfigConverter.ProcessDrive(29748)] = 91;
      filterInitialized[ConfigConverter.ProcessDrive(29767)] = 92;
      filterInitialized[ConfigConverter.ProcessDrive(29774)] = 93;
      filterInitialized[ConfigConverter.ProcessDrive(36781)] = 94;
      filterInitialized[ConfigConverter.ProcessDrive(29795)] = 94;
      // The codes jump from 94 to 129 here. A lookup in this map can only return values that
      // appear in this list. So a read through the dictionary indexer either gives a code from
      // 0–94 or 129–222, or throws KeyNotFoundException for a string that was never added.
      filterInitialized[ConfigConverter.ProcessDrive(36796)] = 129;
      filterInitialized[ConfigConverter.ProcessDrive(29816)] = 129;
      filterInitialized[ConfigConverter.ProcessDrive(36813)] = 130;
      filterInitialized[ConfigConverter.ProcessDrive(29837)] = 130;
      filterInitialized[ConfigConverter.ProcessDrive(35741)] = 131;
      filterInitialized[ConfigConverter.ProcessDrive(29846)] = 131;
      // Code 132 follows the same two-key pattern as its neighbours. As elsewhere, the two lines
      // of a pair carry the same code, so a lookup of either string gives 132.
      filterInitialized[ConfigConverter.ProcessDrive(29863)] = 132;
      filterInitialized[ConfigConverter.ProcessDrive(29915)] = 132;
      filterInitialized[ConfigConverter.ProcessDrive(35724)] = 133;
      filterInitialized[ConfigConverter.ProcessDrive(29880)] = 133;
      filterInitialized[ConfigConverter.ProcessDrive(29887)] = 134;
      filterInitialized[ConfigConverter.ProcessDrive(30866)] = 134;
      filterInitialized[ConfigConverter.ProcessDrive(36826)] = 135;
      filterInitialized[ConfigConverter.ProcessDrive(29900)] = 135;
      filterInitialized[ConfigConverter.ProcessDrive(36835)] = 136;
      filterInitialized[ConfigConverter.ProcessDrive(30451)] = 136;
      filterInitialized[ConfigConverter.ProcessDrive(36850)] = 137;
      filterInitialized[ConfigConverter.ProcessDrive(31042)] = 137;
      filterInitialized[ConfigConverter.ProcessDrive(36861)] = 138;
      filterInitialized[ConfigConverter.ProcessDrive(30559)] = 138;
      filterInitialized[ConfigConverter.ProcessDrive(36872)] = 139;
      filterInitialized[ConfigConverter.ProcessDrive(29980)] = 139;
      filterInitialized[ConfigConverter.ProcessDrive(36891)] = 140;
      // Argument 30735 receives code 140 here, next to ProcessDrive(36891). The same argument is
      // assigned again further down with code 184, so the key from this line is not final at this
      // point.
      filterInitialized[ConfigConverter.ProcessDrive(30735)] = 140;
      filterInitialized[ConfigConverter.ProcessDrive(36910)] = 141;
      // ProcessDrive(29269) was already used for code 13 earlier in this method. If the call
      // returns the same string both times, this line replaces 13 with 141 for that key. A lookup
      // of it then gives 141, and code 13 stays reachable only through ProcessDrive(30980).
      filterInitialized[ConfigConverter.ProcessDrive(29269)] = 141;
      filterInitialized[ConfigConverter.ProcessDrive(36925)] = 142;
      filterInitialized[ConfigConverter.ProcessDrive(30959)] = 142;
      filterInitialized[ConfigConverter.ProcessDrive(36946)] = 143;
      filterInitialized[ConfigConverter.ProcessDrive(30408)] = 143;
      // Codes 144 and 145 each have one key. Removing or changing either line drops that code from
      // the map.
      filterInitialized[ConfigConverter.ProcessDrive(30885)] = 144;
      filterInitialized[ConfigConverter.ProcessDrive(30802)] = 145;
      filterInitialized[ConfigConverter.ProcessDrive(36965)] = 146;
      filterInitialized[ConfigConverter.ProcessDrive(30936)] = 146;
      filterInitialized[ConfigConverter.ProcessDrive(35760)] = 147;
      filterInitialized[ConfigConverter.ProcessDrive(31015)] = 147;
      // Argument 30998 is used here for code 148 and again further down for code 183. If the
      // strings are equal, the later line decides which code that key ends with.
      filterInitialized[ConfigConverter.ProcessDrive(30998)] = 148;
      filterInitialized[ConfigConverter.ProcessDrive(30365)] = 148;
      filterInitialized[ConfigConverter.ProcessDrive(36978)] = 149;
      // Argument 30756 was mapped to 77 earlier. If this call yields the same string, the key now
      // gives 149, and code 77 keeps only its ProcessDrive(28995) key.
      filterInitialized[ConfigConverter.ProcessDrive(30756)] = 149;
      filterInitialized[ConfigConverter.ProcessDrive(35785)] = 150;
      filterInitialized[ConfigConverter.ProcessDrive(30147)] = 150;
      filterInitialized[ConfigConverter.ProcessDrive(30166)] = 151;
      filterInitialized[ConfigConverter.ProcessDrive(30118)] = 151;
      // Argument 30853 receives code 152 here, alongside 30477. It appears again near the end of
      // the method with code 215, so this entry can still be overwritten.
      filterInitialized[ConfigConverter.ProcessDrive(30853)] = 152;
      filterInitialized[ConfigConverter.ProcessDrive(30477)] = 152;
      filterInitialized[ConfigConverter.ProcessDrive(35707)] = 153;
      filterInitialized[ConfigConverter.ProcessDrive(30712)] = 153;
      filterInitialized[ConfigConverter.ProcessDrive(37003)] = 154;
      filterInitialized[ConfigConverter.ProcessDrive(30613)] = 154;
      filterInitialized[ConfigConverter.ProcessDrive(35890)] = 155;
      filterInitialized[ConfigConverter.ProcessDrive(30260)] = 155;
      filterInitialized[ConfigConverter.ProcessDrive(30289)] = 156;
      filterInitialized[ConfigConverter.ProcessDrive(30832)] = 156;
      filterInitialized[ConfigConverter.ProcessDrive(37026)] = 157;
      filterInitialized[ConfigConverter.ProcessDrive(30787)] = 157;
      filterInitialized[ConfigConverter.ProcessDrive(37049)] = 158;
      filterInitialized[ConfigConverter.ProcessDrive(30909)] = 158;
      filterInitialized[ConfigConverter.ProcessDrive(37074)] = 159;
      filterInitialized[ConfigConverter.ProcessDrive(30329)] = 159;
      filterInitialized[ConfigConverter.ProcessDrive(37103)] = 160;
      filterInitialized[ConfigConverter.ProcessDrive(31116)] = 160;
      filterInitialized[ConfigConverter.ProcessDrive(37114)] = 161;
      filterInitialized[ConfigConverter.ProcessDrive(31061)] = 161;
      filterInitialized[ConfigConverter.ProcessDrive(37131)] = 162;
      filterInitialized[ConfigConverter.ProcessDrive(31074)] = 162;
      filterInitialized[ConfigConverter.ProcessDrive(37148)] = 163;
      filterInitialized[ConfigConverter.ProcessDrive(31140)] = 163;
      filterInitialized[ConfigConverter.ProcessDrive(37171)] = 164;
      filterInitialized[ConfigConverter.ProcessDrive(31097)] = 164;
      filterInitialized[ConfigConverter.ProcessDrive(37200)] = 165;
      filterInitialized[ConfigConverter.ProcessDrive(31129)] = 165;
      filterInitialized[ConfigConverter.ProcessDrive(37221)] = 166;
      filterInitialized[ConfigConverter.ProcessDrive(30554)] = 166;
      filterInitialized[ConfigConverter.ProcessDrive(37238)] = 167;
      filterInitialized[ConfigConverter.ProcessDrive(31153)] = 167;
      filterInitialized[ConfigConverter.ProcessDrive(37263)] = 168;
      filterInitialized[ConfigConverter.ProcessDrive(31225)] = 168;
      filterInitialized[ConfigConverter.ProcessDrive(37274)] = 169;
      filterInitialized[ConfigConverter.ProcessDrive(31170)] = 169;
      filterInitialized[ConfigConverter.ProcessDrive(37303)] = 170;
      filterInitialized[ConfigConverter.ProcessDrive(31183)] = 170;
      filterInitialized[ConfigConverter.ProcessDrive(37332)] = 171;
      filterInitialized[ConfigConverter.ProcessDrive(31206)] = 171;
      filterInitialized[ConfigConverter.ProcessDrive(37351)] = 172;
      filterInitialized[ConfigConverter.ProcessDrive(31293)] = 172;
      filterInitialized[ConfigConverter.ProcessDrive(37376)] = 173;
      filterInitialized[ConfigConverter.ProcessDrive(31238)] = 173;
      filterInitialized[ConfigConverter.ProcessDrive(37401)] = 174;
      filterInitialized[ConfigConverter.ProcessDrive(31251)] = 174;
      filterInitialized[ConfigConverter.ProcessDrive(37416)] = 175;
      filterInitialized[ConfigConverter.ProcessDrive(31274)] = 175;
      filterInitialized[ConfigConverter.ProcessDrive(37437)] = 176;
      filterInitialized[ConfigConverter.ProcessDrive(30780)] = 176;
      filterInitialized[ConfigConverter.ProcessDrive(37448)] = 177;
      filterInitialized[ConfigConverter.ProcessDrive(31306)] = 177;
      filterInitialized[ConfigConverter.ProcessDrive(37465)] = 178;
      filterInitialized[ConfigConverter.ProcessDrive(31374)] = 178;
      filterInitialized[ConfigConverter.ProcessDrive(37492)] = 179;
      filterInitialized[ConfigConverter.ProcessDrive(31319)] = 179;
      filterInitialized[ConfigConverter.ProcessDrive(37521)] = 180;
      filterInitialized[ConfigConverter.ProcessDrive(31332)] = 180;
      filterInitialized[ConfigConverter.ProcessDrive(35827)] = 181;
      filterInitialized[ConfigConverter.ProcessDrive(31387)] = 181;
      filterInitialized[ConfigConverter.ProcessDrive(35875)] = 182;
      filterInitialized[ConfigConverter.ProcessDrive(31355)] = 182;
      filterInitialized[ConfigConverter.ProcessDrive(37550)] = 183;
      // If ProcessDrive(30998) returns the same string as when it was given code 148, that key now
      // gives 183. Code 148 is then left with the single key from ProcessDrive(30365).
      filterInitialized[ConfigConverter.ProcessDrive(30998)] = 183;
      // If the string equals the one from the earlier 30735 line, the key moves from code 140 to
      // 184. Code 140 then keeps only the key from ProcessDrive(36891).
      filterInitialized[ConfigConverter.ProcessDrive(30735)] = 184;
      filterInitialized[ConfigConverter.ProcessDrive(30595)] = 184;
      filterInitialized[ConfigConverter.ProcessDrive(37565)] = 185;
      filterInitialized[ConfigConverter.ProcessDrive(31468)] = 185;
      filterInitialized[ConfigConverter.ProcessDrive(37586)] = 186;
      filterInitialized[ConfigConverter.ProcessDrive(31413)] = 186;
      filterInitialized[ConfigConverter.ProcessDrive(37605)] = 187;
      filterInitialized[ConfigConverter.ProcessDrive(31426)] = 187;
      filterInitialized[ConfigConverter.ProcessDrive(37630)] = 188;
      filterInitialized[ConfigConverter.ProcessDrive(31449)] = 188;
      filterInitialized[ConfigConverter.ProcessDrive(37655)] = 189;
      filterInitialized[ConfigConverter.ProcessDrive(31481)] = 189;
      filterInitialized[ConfigConverter.ProcessDrive(37676)] = 190;
      filterInitialized[ConfigConverter.ProcessDrive(30821)] = 190;
      filterInitialized[ConfigConverter.ProcessDrive(37703)] = 191;
      filterInitialized[ConfigConverter.ProcessDrive(30691)] = 191;
      filterInitialized[ConfigConverter.ProcessDrive(35957)] = 192;
      filterInitialized[ConfigConverter.ProcessDrive(31581)] = 192;
      filterInitialized[ConfigConverter.ProcessDrive(37728)] = 193;
      filterInitialized[ConfigConverter.ProcessDrive(31526)] = 193;
      filterInitialized[ConfigConverter.ProcessDrive(37747)] = 194;
      filterInitialized[ConfigConverter.ProcessDrive(31539)] = 194;
      filterInitialized[ConfigConverter.ProcessDrive(37772)] = 195;
      filterInitialized[ConfigConverter.ProcessDrive(31605)] = 195;
      filterInitialized[ConfigConverter.ProcessDrive(37799)] = 196;
      filterInitialized[ConfigConverter.ProcessDrive(31562)] = 196;
      filterInitialized[ConfigConverter.ProcessDrive(35808)] = 197;
      filterInitialized[ConfigConverter.ProcessDrive(31594)] = 197;
      filterInitialized[ConfigConverter.ProcessDrive(37826)] = 198;
      filterInitialized[ConfigConverter.ProcessDrive(30638)] = 198;
      filterInitialized[ConfigConverter.ProcessDrive(37849)] = 199;
      filterInitialized[ConfigConverter.ProcessDrive(31618)] = 199;
      filterInitialized[ConfigConverter.ProcessDrive(37872)] = 200;
      filterInitialized[ConfigConverter.ProcessDrive(31690)] = 200;
      filterInitialized[ConfigConverter.ProcessDrive(37895)] = 201;
      filterInitialized[ConfigConverter.ProcessDrive(31635)] = 201;
      filterInitialized[ConfigConverter.ProcessDrive(37922)] = 202;
      filterInitialized[ConfigConverter.ProcessDrive(31648)] = 202;
      filterInitialized[ConfigConverter.ProcessDrive(37949)] = 203;
      filterInitialized[ConfigConverter.ProcessDrive(31671)] = 203;
      filterInitialized[ConfigConverter.ProcessDrive(37976)] = 204;
      filterInitialized[ConfigConverter.ProcessDrive(31758)] = 204;
      filterInitialized[ConfigConverter.ProcessDrive(37999)] = 205;
      filterInitialized[ConfigConverter.ProcessDrive(31703)] = 205;
      filterInitialized[ConfigConverter.ProcessDrive(38024)] = 206;
      filterInitialized[ConfigConverter.ProcessDrive(31716)] = 206;
      filterInitialized[ConfigConverter.ProcessDrive(38047)] = 207;
      filterInitialized[ConfigConverter.ProcessDrive(31739)] = 207;
      // Code 208 has a single key; the pairs resume with code 209 on the next lines.
      filterInitialized[ConfigConverter.ProcessDrive(30991)] = 208;
      filterInitialized[ConfigConverter.ProcessDrive(38062)] = 209;
      filterInitialized[ConfigConverter.ProcessDrive(31771)] = 209;
      filterInitialized[ConfigConverter.ProcessDrive(35847)] = 210;
      filterInitialized[ConfigConverter.ProcessDrive(31839)] = 210;
      filterInitialized[ConfigConverter.ProcessDrive(38083)] = 211;
      filterInitialized[ConfigConverter.ProcessDrive(31784)] = 211;
      filterInitialized[ConfigConverter.ProcessDrive(38104)] = 212;
      filterInitialized[ConfigConverter.ProcessDrive(31797)] = 212;
      filterInitialized[ConfigConverter.ProcessDrive(38125)] = 213;
      filterInitialized[ConfigConverter.ProcessDrive(31852)] = 213;
      filterInitialized[ConfigConverter.ProcessDrive(38146)] = 214;
      filterInitialized[ConfigConverter.ProcessDrive(31820)] = 214;
      filterInitialized[ConfigConverter.ProcessDrive(38171)] = 215;
      // With the same string as the earlier 30853 call, this line moves that key from code 152 to
      // 215. Code 152 keeps only its ProcessDrive(30477) key.
      filterInitialized[ConfigConverter.ProcessDrive(30853)] = 215;
      filterInitialized[ConfigConverter.ProcessDrive(38196)] = 216;
      filterInitialized[ConfigConverter.ProcessDrive(30673)] = 216;
      filterInitialized[ConfigConverter.ProcessDrive(38221)] = 217;
      filterInitialized[ConfigConverter.ProcessDrive(31933)] = 217;
      filterInitialized[ConfigConverter.ProcessDrive(38250)] = 218;
      filterInitialized[ConfigConverter.ProcessDrive(31878)] = 218;
      filterInitialized[ConfigConverter.ProcessDrive(38279)] = 219;
      filterInitialized[ConfigConverter.ProcessDrive(31891)] = 219;
      filterInitialized[ConfigConverter.ProcessDrive(38308)] = 220;
      filterInitialized[ConfigConverter.ProcessDrive(31914)] = 220;
      filterInitialized[ConfigConverter.ProcessDrive(38333)] = 221;
      filterInitialized[ConfigConverter.ProcessDrive(31946)] = 221;
      // The last pair sets the highest code, 222. After it the method returns, and the field holds
      // the finished table.
      filterInitialized[ConfigConverter.ProcessDrive(38360)] = 222;
      filterInitialized[ConfigConverter.ProcessDrive(30898)] = 222;
    }
  }
}
