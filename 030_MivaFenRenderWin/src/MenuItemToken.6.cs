/*
 * Builds a fixed table that maps strings to small integer codes and stores it in the static field
 * lastId, replacing whatever table that field held before. Each key is the result of
 * Pane.SplitSolution called with an integer argument, and each value is the literal written beside
 * it. Most codes get two keys, so two different strings can resolve to the same code, while some
 * codes get only one. Entries are set in source order through the indexer, so if a string appears
 * twice, only its last value is kept.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class MenuItemToken : BuilderDictionary
    {

        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is the new dictionary in lastId.
        /// Each call allocates a fresh dictionary, so entries added to lastId after an earlier call
        /// do not survive a later one.
        /// </summary>
        static void PublishGroup()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so keys that differ only in letter case are separate entries. The
            // field is assigned before any entry is added. If a SplitSolution call returned null,
            // the indexer would throw ArgumentNullException, and lastId would keep only the
            // entries set before that point.
            lastId = new Dictionary<string, int>();
            // Entries go through the indexer rather than Add, so a repeated key never throws; it
            // replaces the earlier value. For example, if a later call returned the same string as
            // SplitSolution(30069), that key would map to the later literal instead of 0.
            lastId[Pane.SplitSolution(30069)] = 0;
            // Codes 0, 1, 3, 5, 6, 8, 9, 11 and 12 each receive a single key in this opening run.
            // Codes 2, 4, 7, 10 and 13 each receive two keys, written on consecutive statements
            // with the same literal.
            lastId[Pane.SplitSolution(30080)] = 1;
            lastId[Pane.SplitSolution(37171)] = 2;
            lastId[Pane.SplitSolution(30093)] = 2;
            lastId[Pane.SplitSolution(30110)] = 3;
            lastId[Pane.SplitSolution(37190)] = 4;
            lastId[Pane.SplitSolution(30131)] = 4;
            lastId[Pane.SplitSolution(30144)] = 5;
            lastId[Pane.SplitSolution(30159)] = 6;
            lastId[Pane.SplitSolution(37213)] = 7;
            lastId[Pane.SplitSolution(30954)] = 7;
            lastId[Pane.SplitSolution(30199)] = 8;
            lastId[Pane.SplitSolution(30218)] = 9;
            lastId[Pane.SplitSolution(37230)] = 10;
            lastId[Pane.SplitSolution(30239)] = 10;
            lastId[Pane.SplitSolution(30256)] = 11;
            lastId[Pane.SplitSolution(30265)] = 12;
            lastId[Pane.SplitSolution(32002)] = 13;
            lastId[Pane.SplitSolution(30276)] = 13;
            // From code 14 through code 31 every code has exactly one key. The arguments rise with
            // each statement, from 30289 up to 30468.
            lastId[Pane.SplitSolution(30289)] = 14;
            lastId[Pane.SplitSolution(30302)] = 15;
            lastId[Pane.SplitSolution(30313)] = 16;
            lastId[Pane.SplitSolution(30322)] = 17;
            lastId[Pane.SplitSolution(30329)] = 18;
            lastId[Pane.SplitSolution(30336)] = 19;
            lastId[Pane.SplitSolution(30347)] = 20;
            lastId[Pane.SplitSolution(30356)] = 21;
            lastId[Pane.SplitSolution(30365)] = 22;
            lastId[Pane.SplitSolution(30372)] = 23;
            lastId[Pane.SplitSolution(30383)] = 24;
            lastId[Pane.SplitSolution(30394)] = 25;
            lastId[Pane.SplitSolution(30403)] = 26;
            lastId[Pane.SplitSolution(30414)] = 27;
            lastId[Pane.SplitSolution(30433)] = 28;
            lastId[Pane.SplitSolution(30442)] = 29;
            lastId[Pane.SplitSolution(30453)] = 30;
            lastId[Pane.SplitSolution(30468)] = 31;
            // From code 32 onward, most codes get a pair of keys. The first argument of a pair
            // usually lies in the 36xxx to 37xxx range and the second in the 30xxx range. From
            // 30490 up to 30565, the second arguments of codes 33 through 58 rise in steps of 3.
            lastId[Pane.SplitSolution(37255)] = 32;
            lastId[Pane.SplitSolution(30485)] = 32;
            lastId[Pane.SplitSolution(37274)] = 33;
            lastId[Pane.SplitSolution(30490)] = 33;
            lastId[Pane.SplitSolution(37285)] = 34;
            lastId[Pane.SplitSolution(30493)] = 34;
            lastId[Pane.SplitSolution(37294)] = 35;
            lastId[Pane.SplitSolution(30496)] = 35;
            lastId[Pane.SplitSolution(36935)] = 36;
            lastId[Pane.SplitSolution(30499)] = 36;
            lastId[Pane.SplitSolution(37301)] = 37;
            lastId[Pane.SplitSolution(30502)] = 37;
            lastId[Pane.SplitSolution(37316)] = 38;
            lastId[Pane.SplitSolution(30505)] = 38;
            lastId[Pane.SplitSolution(37323)] = 39;
            lastId[Pane.SplitSolution(30508)] = 39;
            lastId[Pane.SplitSolution(37334)] = 40;
            lastId[Pane.SplitSolution(30511)] = 40;
            lastId[Pane.SplitSolution(37341)] = 41;
            lastId[Pane.SplitSolution(30514)] = 41;
            lastId[Pane.SplitSolution(37350)] = 42;
            lastId[Pane.SplitSolution(30517)] = 42;
            lastId[Pane.SplitSolution(37363)] = 43;
            lastId[Pane.SplitSolution(30520)] = 43;
            lastId[Pane.SplitSolution(37374)] = 44;
            lastId[Pane.SplitSolution(30523)] = 44;
            lastId[Pane.SplitSolution(37387)] = 45;
            lastId[Pane.SplitSolution(30526)] = 45;
            lastId[Pane.SplitSolution(37392)] = 46;
            lastId[Pane.SplitSolution(30529)] = 46;
            lastId[Pane.SplitSolution(37397)] = 47;
            lastId[Pane.SplitSolution(30532)] = 47;
            lastId[Pane.SplitSolution(37412)] = 48;
            lastId[Pane.SplitSolution(30535)] = 48;
            lastId[Pane.SplitSolution(37417)] = 49;
            lastId[Pane.SplitSolution(30538)] = 49;
            lastId[Pane.SplitSolution(37428)] = 50;
            lastId[Pane.SplitSolution(30541)] = 50;
            lastId[Pane.SplitSolution(37435)] = 51;
            lastId[Pane.SplitSolution(30544)] = 51;
            lastId[Pane.SplitSolution(37446)] = 52;
            lastId[Pane.SplitSolution(30547)] = 52;
            lastId[Pane.SplitSolution(37453)] = 53;
            lastId[Pane.SplitSolution(30550)] = 53;
            lastId[Pane.SplitSolution(37468)] = 54;
            lastId[Pane.SplitSolution(30553)] = 54;
            lastId[Pane.SplitSolution(36886)] = 55;
            lastId[Pane.SplitSolution(30556)] = 55;
            lastId[Pane.SplitSolution(37481)] = 56;
            lastId[Pane.SplitSolution(30559)] = 56;
            lastId[Pane.SplitSolution(37486)] = 57;
            lastId[Pane.SplitSolution(30562)] = 57;
            lastId[Pane.SplitSolution(37493)] = 58;
            lastId[Pane.SplitSolution(30565)] = 58;
            // Code 59 gets only the one key here, which breaks the run of pairs that precedes it.
            lastId[Pane.SplitSolution(30568)] = 59;
            // Pairs resume at code 60. Codes 61 and 63 are single keys placed between the paired
            // codes 60, 62 and 64.
            lastId[Pane.SplitSolution(37502)] = 60;
            lastId[Pane.SplitSolution(30591)] = 60;
            lastId[Pane.SplitSolution(30610)] = 61;
            lastId[Pane.SplitSolution(37521)] = 62;
            lastId[Pane.SplitSolution(30635)] = 62;
            lastId[Pane.SplitSolution(30658)] = 63;
            lastId[Pane.SplitSolution(37548)] = 64;
            lastId[Pane.SplitSolution(31376)] = 64;
            lastId[Pane.SplitSolution(37567)] = 65;
            lastId[Pane.SplitSolution(30698)] = 65;
            lastId[Pane.SplitSolution(37578)] = 66;
            lastId[Pane.SplitSolution(30701)] = 66;
            lastId[Pane.SplitSolution(37587)] = 67;
            lastId[Pane.SplitSolution(30704)] = 67;
            lastId[Pane.SplitSolution(37594)] = 68;
            // This pair's second argument, 28812, falls outside the rising 30xxx sequence around
            // it. The entry is still an ordinary key for code 68, like its neighbours.
            lastId[Pane.SplitSolution(28812)] = 68;
            lastId[Pane.SplitSolution(37605)] = 69;
            lastId[Pane.SplitSolution(30707)] = 69;
            lastId[Pane.SplitSolution(37620)] = 70;
            lastId[Pane.SplitSolution(30710)] = 70;
            lastId[Pane.SplitSolution(37627)] = 71;
            // As with code 68, the second argument 29210 sits below the surrounding sequence, yet
            // it maps to code 71 the same way.
            lastId[Pane.SplitSolution(29210)] = 71;
            lastId[Pane.SplitSolution(37638)] = 72;
            lastId[Pane.SplitSolution(30713)] = 72;
            lastId[Pane.SplitSolution(37645)] = 73;
            lastId[Pane.SplitSolution(30716)] = 73;
            lastId[Pane.SplitSolution(37654)] = 74;
            lastId[Pane.SplitSolution(30719)] = 74;
            lastId[Pane.SplitSolution(37663)] = 75;
            lastId[Pane.SplitSolution(30722)] = 75;
            lastId[Pane.SplitSolution(37674)] = 76;
            lastId[Pane.SplitSolution(30725)] = 76;
            // The argument 31778 is passed again later with the value 149. If SplitSolution
            // returns the same string for the same argument, the later assignment replaces 77 for
            // that key, and code 77 ends up reachable only through SplitSolution(30728).
            lastId[Pane.SplitSolution(31778)] = 77;
            lastId[Pane.SplitSolution(30728)] = 77;
            lastId[Pane.SplitSolution(37687)] = 78;
            lastId[Pane.SplitSolution(30731)] = 78;
            lastId[Pane.SplitSolution(37692)] = 79;
            lastId[Pane.SplitSolution(30734)] = 79;
            lastId[Pane.SplitSolution(36864)] = 80;
            lastId[Pane.SplitSolution(30737)] = 80;
            lastId[Pane.SplitSolution(37707)] = 81;
            lastId[Pane.SplitSolution(30740)] = 81;
            lastId[Pane.SplitSolution(37718)] = 82;
            lastId[Pane.SplitSolution(30743)] = 82;
            lastId[Pane.SplitSolution(37725)] = 83;
            lastId[Pane.SplitSolution(30746)] = 83;
            lastId[Pane.SplitSolution(37736)] = 84;
            lastId[Pane.SplitSolution(30749)] = 84;
            lastId[Pane.SplitSolution(37743)] = 85;
            lastId[Pane.SplitSolution(30752)] = 85;
            lastId[Pane.SplitSolution(37758)] = 86;
            lastId[Pane.SplitSolution(30755)] = 86;
            lastId[Pane.SplitSolution(37771)] = 87;
            lastId[Pane.SplitSolution(30758)] = 87;
            lastId[Pane.SplitSolution(37782)] = 88;
            lastId[Pane.SplitSolution(30761)] = 88;
            lastId[Pane.SplitSolution(37787)] = 89;
            lastId[Pane.SplitSolution(30764)] = 89;
            lastId[Pane.SplitSolution(37794)] = 90;
            lastId[Pane.SplitSolution(30767)] = 90;
            // Codes 91, 92 and 93 each get a single key before the last pair of this range, code
            // 94.
            lastId[Pane.SplitSolution(30770)] = 91;
            lastId[Pane.SplitSolution(30789)] = 92;
            lastId[Pane.SplitSolution(30796)] = 93;
            lastId[Pane.SplitSolution(37803)] = 94;
            lastId[Pane.SplitSolution(30817)] = 94;
            // The values jump from 94 straight to 129. No key in this table maps to any code from
            // 95 to 128, so a lookup here can never yield one of those numbers. The pairing
            // pattern continues from this point.
            lastId[Pane.SplitSolution(37818)] = 129;
            lastId[Pane.SplitSolution(30838)] = 129;
            lastId[Pane.SplitSolution(37835)] = 130;
            lastId[Pane.SplitSolution(30859)] = 130;
            lastId[Pane.SplitSolution(36763)] = 131;
            lastId[Pane.SplitSolution(30868)] = 131;
            lastId[Pane.SplitSolution(30885)] = 132;
            lastId[Pane.SplitSolution(30937)] = 132;
            lastId[Pane.SplitSolution(36746)] = 133;
            lastId[Pane.SplitSolution(30902)] = 133;
            lastId[Pane.SplitSolution(30909)] = 134;
            lastId[Pane.SplitSolution(31888)] = 134;
            lastId[Pane.SplitSolution(37848)] = 135;
            lastId[Pane.SplitSolution(30922)] = 135;
            lastId[Pane.SplitSolution(37857)] = 136;
            lastId[Pane.SplitSolution(31473)] = 136;
            lastId[Pane.SplitSolution(37872)] = 137;
            lastId[Pane.SplitSolution(32064)] = 137;
            lastId[Pane.SplitSolution(37883)] = 138;
            lastId[Pane.SplitSolution(31581)] = 138;
            lastId[Pane.SplitSolution(37894)] = 139;
            lastId[Pane.SplitSolution(31002)] = 139;
            lastId[Pane.SplitSolution(37913)] = 140;
            lastId[Pane.SplitSolution(31757)] = 140;
            lastId[Pane.SplitSolution(37932)] = 141;
            // The argument 30276 was already used for code 13 near the top. If SplitSolution gives
            // the same string for the same argument, this assignment changes that key's value from
            // 13 to 141. Code 13 would then keep only the key from SplitSolution(32002).
            lastId[Pane.SplitSolution(30276)] = 141;
            lastId[Pane.SplitSolution(37947)] = 142;
            lastId[Pane.SplitSolution(31981)] = 142;
            lastId[Pane.SplitSolution(37968)] = 143;
            lastId[Pane.SplitSolution(31430)] = 143;
            // Codes 144 and 145 each have one key, unlike the paired codes on either side.
            lastId[Pane.SplitSolution(31907)] = 144;
            lastId[Pane.SplitSolution(31824)] = 145;
            lastId[Pane.SplitSolution(37987)] = 146;
            lastId[Pane.SplitSolution(31958)] = 146;
            lastId[Pane.SplitSolution(36782)] = 147;
            lastId[Pane.SplitSolution(32037)] = 147;
            // The argument 32020 appears again for code 183 further down. Under the same
            // assumption, the later assignment wins and code 148 is left with only
            // SplitSolution(31387).
            lastId[Pane.SplitSolution(32020)] = 148;
            lastId[Pane.SplitSolution(31387)] = 148;
            lastId[Pane.SplitSolution(38000)] = 149;
            // 31778 was first used for code 77 above. If it yields the same string both times,
            // this assignment moves that key to 149, and each of the two codes keeps one other
            // key.
            lastId[Pane.SplitSolution(31778)] = 149;
            lastId[Pane.SplitSolution(36807)] = 150;
            lastId[Pane.SplitSolution(31169)] = 150;
            lastId[Pane.SplitSolution(31188)] = 151;
            lastId[Pane.SplitSolution(31140)] = 151;
            // The argument 31875 is used again for code 215 later. If it yields the same string,
            // the last assignment decides, and code 152 keeps only SplitSolution(31499).
            lastId[Pane.SplitSolution(31875)] = 152;
            lastId[Pane.SplitSolution(31499)] = 152;
            lastId[Pane.SplitSolution(36729)] = 153;
            lastId[Pane.SplitSolution(31734)] = 153;
            lastId[Pane.SplitSolution(38025)] = 154;
            lastId[Pane.SplitSolution(31635)] = 154;
            lastId[Pane.SplitSolution(36912)] = 155;
            lastId[Pane.SplitSolution(31282)] = 155;
            lastId[Pane.SplitSolution(31311)] = 156;
            lastId[Pane.SplitSolution(31854)] = 156;
            lastId[Pane.SplitSolution(38048)] = 157;
            lastId[Pane.SplitSolution(31809)] = 157;
            lastId[Pane.SplitSolution(38071)] = 158;
            lastId[Pane.SplitSolution(31931)] = 158;
            lastId[Pane.SplitSolution(38096)] = 159;
            lastId[Pane.SplitSolution(31351)] = 159;
            lastId[Pane.SplitSolution(38125)] = 160;
            lastId[Pane.SplitSolution(32138)] = 160;
            lastId[Pane.SplitSolution(38136)] = 161;
            lastId[Pane.SplitSolution(32083)] = 161;
            lastId[Pane.SplitSolution(38153)] = 162;
            lastId[Pane.SplitSolution(32096)] = 162;
            lastId[Pane.SplitSolution(38170)] = 163;
            lastId[Pane.SplitSolution(32162)] = 163;
            lastId[Pane.SplitSolution(38193)] = 164;
            lastId[Pane.SplitSolution(32119)] = 164;
            lastId[Pane.SplitSolution(38222)] = 165;
            lastId[Pane.SplitSolution(32151)] = 165;
            lastId[Pane.SplitSolution(38243)] = 166;
            lastId[Pane.SplitSolution(31576)] = 166;
            lastId[Pane.SplitSolution(38260)] = 167;
            lastId[Pane.SplitSolution(32175)] = 167;
            lastId[Pane.SplitSolution(38285)] = 168;
            lastId[Pane.SplitSolution(32247)] = 168;
            lastId[Pane.SplitSolution(38296)] = 169;
            lastId[Pane.SplitSolution(32192)] = 169;
            lastId[Pane.SplitSolution(38325)] = 170;
            lastId[Pane.SplitSolution(32205)] = 170;
            lastId[Pane.SplitSolution(38354)] = 171;
            lastId[Pane.SplitSolution(32228)] = 171;
            lastId[Pane.SplitSolution(38373)] = 172;
            lastId[Pane.SplitSolution(32315)] = 172;
            lastId[Pane.SplitSolution(38398)] = 173;
            lastId[Pane.SplitSolution(32260)] = 173;
            lastId[Pane.SplitSolution(38423)] = 174;
            lastId[Pane.SplitSolution(32273)] = 174;
            lastId[Pane.SplitSolution(38438)] = 175;
            lastId[Pane.SplitSolution(32296)] = 175;
            lastId[Pane.SplitSolution(38459)] = 176;
            lastId[Pane.SplitSolution(31802)] = 176;
            lastId[Pane.SplitSolution(38470)] = 177;
            lastId[Pane.SplitSolution(32328)] = 177;
            lastId[Pane.SplitSolution(38487)] = 178;
            lastId[Pane.SplitSolution(32396)] = 178;
            lastId[Pane.SplitSolution(38514)] = 179;
            lastId[Pane.SplitSolution(32341)] = 179;
            lastId[Pane.SplitSolution(38543)] = 180;
            lastId[Pane.SplitSolution(32354)] = 180;
            lastId[Pane.SplitSolution(36849)] = 181;
            lastId[Pane.SplitSolution(32409)] = 181;
            lastId[Pane.SplitSolution(36897)] = 182;
            lastId[Pane.SplitSolution(32377)] = 182;
            lastId[Pane.SplitSolution(38572)] = 183;
            // This reuses 32020, which code 148 also used. Since this assignment runs later, an
            // equal string maps to 183 once the method finishes.
            lastId[Pane.SplitSolution(32020)] = 183;
            // The argument 31757 was first paired with code 140. If both calls give the same
            // string, this assignment leaves it mapped to 184, and code 140 keeps only
            // SplitSolution(37913).
            lastId[Pane.SplitSolution(31757)] = 184;
            lastId[Pane.SplitSolution(31617)] = 184;
            lastId[Pane.SplitSolution(38587)] = 185;
            lastId[Pane.SplitSolution(32490)] = 185;
            lastId[Pane.SplitSolution(38608)] = 186;
            lastId[Pane.SplitSolution(32435)] = 186;
            lastId[Pane.SplitSolution(38627)] = 187;
            lastId[Pane.SplitSolution(32448)] = 187;
            lastId[Pane.SplitSolution(38652)] = 188;
            lastId[Pane.SplitSolution(32471)] = 188;
            lastId[Pane.SplitSolution(38677)] = 189;
            lastId[Pane.SplitSolution(32503)] = 189;
            lastId[Pane.SplitSolution(38698)] = 190;
            lastId[Pane.SplitSolution(31843)] = 190;
            lastId[Pane.SplitSolution(38725)] = 191;
            lastId[Pane.SplitSolution(31713)] = 191;
            lastId[Pane.SplitSolution(36979)] = 192;
            lastId[Pane.SplitSolution(32603)] = 192;
            lastId[Pane.SplitSolution(38750)] = 193;
            lastId[Pane.SplitSolution(32548)] = 193;
            lastId[Pane.SplitSolution(38769)] = 194;
            lastId[Pane.SplitSolution(32561)] = 194;
            lastId[Pane.SplitSolution(38794)] = 195;
            lastId[Pane.SplitSolution(32627)] = 195;
            lastId[Pane.SplitSolution(38821)] = 196;
            lastId[Pane.SplitSolution(32584)] = 196;
            lastId[Pane.SplitSolution(36830)] = 197;
            lastId[Pane.SplitSolution(32616)] = 197;
            lastId[Pane.SplitSolution(38848)] = 198;
            lastId[Pane.SplitSolution(31660)] = 198;
            lastId[Pane.SplitSolution(38871)] = 199;
            lastId[Pane.SplitSolution(32640)] = 199;
            lastId[Pane.SplitSolution(38894)] = 200;
            lastId[Pane.SplitSolution(32712)] = 200;
            lastId[Pane.SplitSolution(38917)] = 201;
            lastId[Pane.SplitSolution(32657)] = 201;
            lastId[Pane.SplitSolution(38944)] = 202;
            lastId[Pane.SplitSolution(32670)] = 202;
            lastId[Pane.SplitSolution(38971)] = 203;
            lastId[Pane.SplitSolution(32693)] = 203;
            lastId[Pane.SplitSolution(38998)] = 204;
            lastId[Pane.SplitSolution(32780)] = 204;
            lastId[Pane.SplitSolution(39021)] = 205;
            lastId[Pane.SplitSolution(32725)] = 205;
            lastId[Pane.SplitSolution(39046)] = 206;
            lastId[Pane.SplitSolution(32738)] = 206;
            lastId[Pane.SplitSolution(39069)] = 207;
            lastId[Pane.SplitSolution(32761)] = 207;
            // Code 208 has a single key, while the codes just before and after it come in pairs.
            lastId[Pane.SplitSolution(32013)] = 208;
            lastId[Pane.SplitSolution(39084)] = 209;
            lastId[Pane.SplitSolution(32793)] = 209;
            lastId[Pane.SplitSolution(36869)] = 210;
            lastId[Pane.SplitSolution(32861)] = 210;
            lastId[Pane.SplitSolution(39105)] = 211;
            lastId[Pane.SplitSolution(32806)] = 211;
            lastId[Pane.SplitSolution(39126)] = 212;
            lastId[Pane.SplitSolution(32819)] = 212;
            lastId[Pane.SplitSolution(39147)] = 213;
            lastId[Pane.SplitSolution(32874)] = 213;
            lastId[Pane.SplitSolution(39168)] = 214;
            lastId[Pane.SplitSolution(32842)] = 214;
            lastId[Pane.SplitSolution(39193)] = 215;
            // This reuses 31875 from code 152. It is the last assignment for that argument, so an
            // equal string ends up mapped to 215.
            lastId[Pane.SplitSolution(31875)] = 215;
            lastId[Pane.SplitSolution(39218)] = 216;
            lastId[Pane.SplitSolution(31695)] = 216;
            lastId[Pane.SplitSolution(39243)] = 217;
            lastId[Pane.SplitSolution(32955)] = 217;
            lastId[Pane.SplitSolution(39272)] = 218;
            lastId[Pane.SplitSolution(32900)] = 218;
            lastId[Pane.SplitSolution(39301)] = 219;
            lastId[Pane.SplitSolution(32913)] = 219;
            lastId[Pane.SplitSolution(39330)] = 220;
            lastId[Pane.SplitSolution(32936)] = 220;
            lastId[Pane.SplitSolution(39355)] = 221;
            lastId[Pane.SplitSolution(32968)] = 221;
            // Code 222 is the highest value in the table. Once this pair is set, the method
            // returns and lastId holds the complete table.
            lastId[Pane.SplitSolution(39382)] = 222;
            lastId[Pane.SplitSolution(31920)] = 222;
        }

    }
}
