/*
 * Rebuilds the static lookup lineLength, which maps strings returned by Addin.NavigateActivity for
 * integer arguments to integer codes. It replaces the field with a new Dictionary and then stores
 * one entry per statement, in order. Codes run from 0 to 94 and then from 129 to 222, and no
 * statement stores any code from 95 to 128. Most codes are reached from two different keys, but a
 * few are reached from only one. Entries go in through the indexer rather than Add, so a key that
 * comes back twice takes the code from the later statement instead of throwing. That makes the
 * order of the statements part of the result, and ReduceGroup must run before any lookup expects
 * these entries.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win {
    internal partial class ToolbarType : ProcessSet {
        /// <summary>
        /// The method is static and takes no parameters, so every call rebuilds the same table from
        /// scratch. It returns nothing, and its only effect is the new value of lineLength together
        /// with whatever NavigateActivity itself does.
        /// </summary>
        private static void ReduceGroup() {
            // A fresh Dictionary is assigned instead of clearing the old one, so entries from an
            // earlier call never survive. Code still holding the previous instance keeps seeing
            // that old table. No comparer is passed, so keys match by exact, case-sensitive
            // ordinal string equality, and two strings that differ only in case become separate
            // entries.
            lineLength    = new Dictionary<string, int>();            
            // Each statement stores through the indexer. If NavigateActivity returns a string that
            // is already a key, that entry's code is overwritten silently, where Add would throw
            // ArgumentException. If it returns null, the indexer throws ArgumentNullException, the
            // remaining statements never run, and lineLength is left partly filled.
            lineLength[Addin.NavigateActivity(30069)] = 0;
            lineLength[Addin.NavigateActivity(30080)] = 1;
            // Codes 2, 4, 7, 10 and 13 each get two keys, while 0, 1, 3, 5, 6, 8, 9, 11 and 12 get
            // one. The number of keys therefore differs from the number of distinct codes, and
            // going back from a code to a single key is not unique.
            lineLength[Addin.NavigateActivity(37171)] = 2;
            lineLength[Addin.NavigateActivity(30093)] = 2;
            lineLength[Addin.NavigateActivity(30110)] = 3;
            lineLength[Addin.NavigateActivity(37190)] = 4;
            lineLength[Addin.NavigateActivity(30131)] = 4;
            lineLength[Addin.NavigateActivity(30144)] = 5;
            lineLength[Addin.NavigateActivity(30159)] = 6;
            lineLength[Addin.NavigateActivity(37213)] = 7;
            lineLength[Addin.NavigateActivity(30954)] = 7;
            lineLength[Addin.NavigateActivity(30199)] = 8;
            lineLength[Addin.NavigateActivity(30218)] = 9;
            lineLength[Addin.NavigateActivity(37230)] = 10;
            lineLength[Addin.NavigateActivity(30239)] = 10;
            lineLength[Addin.NavigateActivity(30256)] = 11;
            lineLength[Addin.NavigateActivity(30265)] = 12;
            lineLength[Addin.NavigateActivity(32002)] = 13;
            // Argument 30276 gives code 13 here, but the same argument is passed again further
            // down with code 141. If NavigateActivity returns the same string for the same
            // argument, that later statement wins and this key ends at 141. Code 13 is then
            // reached only through argument 32002.
            lineLength[Addin.NavigateActivity(30276)] = 13;
            // From 14 to 31 each code has exactly one key, one statement per code in ascending
            // order.
            lineLength[Addin.NavigateActivity(30289)] = 14;
            lineLength[Addin.NavigateActivity(30302)] = 15;
            lineLength[Addin.NavigateActivity(30313)] = 16;
            lineLength[Addin.NavigateActivity(30322)] = 17;
            lineLength[Addin.NavigateActivity(30329)] = 18;
            lineLength[Addin.NavigateActivity(30336)] = 19;
            lineLength[Addin.NavigateActivity(30347)] = 20;
            lineLength[Addin.NavigateActivity(30356)] = 21;
            lineLength[Addin.NavigateActivity(30365)] = 22;
            lineLength[Addin.NavigateActivity(30372)] = 23;
            lineLength[Addin.NavigateActivity(30383)] = 24;
            lineLength[Addin.NavigateActivity(30394)] = 25;
            lineLength[Addin.NavigateActivity(30403)] = 26;
            lineLength[Addin.NavigateActivity(30414)] = 27;
            lineLength[Addin.NavigateActivity(30433)] = 28;
            lineLength[Addin.NavigateActivity(30442)] = 29;
            lineLength[Addin.NavigateActivity(30453)] = 30;
            lineLength[Addin.NavigateActivity(30468)] = 31;
            // From 32 onward the statements come in pairs, two arguments per code, so codes 32
            // through 58 each have two keys.
            lineLength[Addin.NavigateActivity(37255)] = 32;
            lineLength[Addin.NavigateActivity(30485)] = 32;
            lineLength[Addin.NavigateActivity(37274)] = 33;
            lineLength[Addin.NavigateActivity(30490)] = 33;
            lineLength[Addin.NavigateActivity(37285)] = 34;
            lineLength[Addin.NavigateActivity(30493)] = 34;
            lineLength[Addin.NavigateActivity(37294)] = 35;
            lineLength[Addin.NavigateActivity(30496)] = 35;
            lineLength[Addin.NavigateActivity(36935)] = 36;
            lineLength[Addin.NavigateActivity(30499)] = 36;
            lineLength[Addin.NavigateActivity(37301)] = 37;
            lineLength[Addin.NavigateActivity(30502)] = 37;
            lineLength[Addin.NavigateActivity(37316)] = 38;
            lineLength[Addin.NavigateActivity(30505)] = 38;
            lineLength[Addin.NavigateActivity(37323)] = 39;
            lineLength[Addin.NavigateActivity(30508)] = 39;
            lineLength[Addin.NavigateActivity(37334)] = 40;
            lineLength[Addin.NavigateActivity(30511)] = 40;
            lineLength[Addin.NavigateActivity(37341)] = 41;
            lineLength[Addin.NavigateActivity(30514)] = 41;
            lineLength[Addin.NavigateActivity(37350)] = 42;
            lineLength[Addin.NavigateActivity(30517)] = 42;
            lineLength[Addin.NavigateActivity(37363)] = 43;
            lineLength[Addin.NavigateActivity(30520)] = 43;
            lineLength[Addin.NavigateActivity(37374)] = 44;
            lineLength[Addin.NavigateActivity(30523)] = 44;
            lineLength[Addin.NavigateActivity(37387)] = 45;
            lineLength[Addin.NavigateActivity(30526)] = 45;
            lineLength[Addin.NavigateActivity(37392)] = 46;
            lineLength[Addin.NavigateActivity(30529)] = 46;
            lineLength[Addin.NavigateActivity(37397)] = 47;
            lineLength[Addin.NavigateActivity(30532)] = 47;
            lineLength[Addin.NavigateActivity(37412)] = 48;
            lineLength[Addin.NavigateActivity(30535)] = 48;
            lineLength[Addin.NavigateActivity(37417)] = 49;
            lineLength[Addin.NavigateActivity(30538)] = 49;
            lineLength[Addin.NavigateActivity(37428)] = 50;
            lineLength[Addin.NavigateActivity(30541)] = 50;
            lineLength[Addin.NavigateActivity(37435)] = 51;
            lineLength[Addin.NavigateActivity(30544)] = 51;
            lineLength[Addin.NavigateActivity(37446)] = 52;
            lineLength[Addin.NavigateActivity(30547)] = 52;
            lineLength[Addin.NavigateActivity(37453)] = 53;
            lineLength[Addin.NavigateActivity(30550)] = 53;
            lineLength[Addin.NavigateActivity(37468)] = 54;
            lineLength[Addin.NavigateActivity(30553)] = 54;
            lineLength[Addin.NavigateActivity(36886)] = 55;
            lineLength[Addin.NavigateActivity(30556)] = 55;
            lineLength[Addin.NavigateActivity(37481)] = 56;
            lineLength[Addin.NavigateActivity(30559)] = 56;
            lineLength[Addin.NavigateActivity(37486)] = 57;
            lineLength[Addin.NavigateActivity(30562)] = 57;
            lineLength[Addin.NavigateActivity(37493)] = 58;
            lineLength[Addin.NavigateActivity(30565)] = 58;
            // Code 59 has a single key. Pairing resumes at 60, and codes 61 and 63 below are again
            // single.
            lineLength[Addin.NavigateActivity(30568)] = 59;
            lineLength[Addin.NavigateActivity(37502)] = 60;
            // Within a pair the order of the two statements does not matter, because each sets a
            // different key to the same code. Order only matters when two statements produce the
            // same key with different codes.
            lineLength[Addin.NavigateActivity(30591)] = 60;
            lineLength[Addin.NavigateActivity(30610)] = 61;
            lineLength[Addin.NavigateActivity(37521)] = 62;
            lineLength[Addin.NavigateActivity(30635)] = 62;
            lineLength[Addin.NavigateActivity(30658)] = 63;
            lineLength[Addin.NavigateActivity(37548)] = 64;
            lineLength[Addin.NavigateActivity(31376)] = 64;
            lineLength[Addin.NavigateActivity(37567)] = 65;
            lineLength[Addin.NavigateActivity(30698)] = 65;
            lineLength[Addin.NavigateActivity(37578)] = 66;
            lineLength[Addin.NavigateActivity(30701)] = 66;
            lineLength[Addin.NavigateActivity(37587)] = 67;
            lineLength[Addin.NavigateActivity(30704)] = 67;
            lineLength[Addin.NavigateActivity(37594)] = 68;
            lineLength[Addin.NavigateActivity(28812)] = 68;
            lineLength[Addin.NavigateActivity(37605)] = 69;
            lineLength[Addin.NavigateActivity(30707)] = 69;
            lineLength[Addin.NavigateActivity(37620)] = 70;
            lineLength[Addin.NavigateActivity(30710)] = 70;
            lineLength[Addin.NavigateActivity(37627)] = 71;
            lineLength[Addin.NavigateActivity(29210)] = 71;
            lineLength[Addin.NavigateActivity(37638)] = 72;
            lineLength[Addin.NavigateActivity(30713)] = 72;
            lineLength[Addin.NavigateActivity(37645)] = 73;
            lineLength[Addin.NavigateActivity(30716)] = 73;
            lineLength[Addin.NavigateActivity(37654)] = 74;
            lineLength[Addin.NavigateActivity(30719)] = 74;
            lineLength[Addin.NavigateActivity(37663)] = 75;
            lineLength[Addin.NavigateActivity(30722)] = 75;
            lineLength[Addin.NavigateActivity(37674)] = 76;
            lineLength[Addin.NavigateActivity(30725)] = 76;
            // Argument 31778 gives code 77 here and is passed again later with code 149. If it
            // yields the same string both times, the later statement overwrites this one, and code
            // 77 keeps only the key from argument 30728.
            lineLength[Addin.NavigateActivity(31778)] = 77;
            lineLength[Addin.NavigateActivity(30728)] = 77;
            lineLength[Addin.NavigateActivity(37687)] = 78;
            lineLength[Addin.NavigateActivity(30731)] = 78;
            lineLength[Addin.NavigateActivity(37692)] = 79;
            lineLength[Addin.NavigateActivity(30734)] = 79;
            lineLength[Addin.NavigateActivity(36864)] = 80;
            lineLength[Addin.NavigateActivity(30737)] = 80;
            lineLength[Addin.NavigateActivity(37707)] = 81;
            lineLength[Addin.NavigateActivity(30740)] = 81;
            lineLength[Addin.NavigateActivity(37718)] = 82;
            lineLength[Addin.NavigateActivity(30743)] = 82;
            lineLength[Addin.NavigateActivity(37725)] = 83;
            lineLength[Addin.NavigateActivity(30746)] = 83;
            lineLength[Addin.NavigateActivity(37736)] = 84;
            lineLength[Addin.NavigateActivity(30749)] = 84;
            lineLength[Addin.NavigateActivity(37743)] = 85;
            lineLength[Addin.NavigateActivity(30752)] = 85;
            lineLength[Addin.NavigateActivity(37758)] = 86;
            lineLength[Addin.NavigateActivity(30755)] = 86;
            lineLength[Addin.NavigateActivity(37771)] = 87;
            lineLength[Addin.NavigateActivity(30758)] = 87;
            lineLength[Addin.NavigateActivity(37782)] = 88;
            lineLength[Addin.NavigateActivity(30761)] = 88;
            lineLength[Addin.NavigateActivity(37787)] = 89;
            lineLength[Addin.NavigateActivity(30764)] = 89;
            lineLength[Addin.NavigateActivity(37794)] = 90;
            lineLength[Addin.NavigateActivity(30767)] = 90;
            // Codes 91, 92 and 93 each have one key, and 94 is the last code before the jump to
            // 129. Nothing here stores a code from 95 to 128, so a lookup that expects one of
            // those values finds no key carrying it.
            lineLength[Addin.NavigateActivity(30770)] = 91;
            lineLength[Addin.NavigateActivity(30789)] = 92;
            lineLength[Addin.NavigateActivity(30796)] = 93;
            lineLength[Addin.NavigateActivity(37803)] = 94;
            lineLength[Addin.NavigateActivity(30817)] = 94;
            // The second range starts at 129 and again stores two keys per code, up to 143.
            lineLength[Addin.NavigateActivity(37818)] = 129;
            lineLength[Addin.NavigateActivity(30838)] = 129;
            lineLength[Addin.NavigateActivity(37835)] = 130;
            lineLength[Addin.NavigateActivity(30859)] = 130;
            lineLength[Addin.NavigateActivity(36763)] = 131;
            lineLength[Addin.NavigateActivity(30868)] = 131;
            lineLength[Addin.NavigateActivity(30885)] = 132;
            lineLength[Addin.NavigateActivity(30937)] = 132;
            lineLength[Addin.NavigateActivity(36746)] = 133;
            lineLength[Addin.NavigateActivity(30902)] = 133;
            lineLength[Addin.NavigateActivity(30909)] = 134;
            lineLength[Addin.NavigateActivity(31888)] = 134;
            lineLength[Addin.NavigateActivity(37848)] = 135;
            lineLength[Addin.NavigateActivity(30922)] = 135;
            lineLength[Addin.NavigateActivity(37857)] = 136;
            lineLength[Addin.NavigateActivity(31473)] = 136;
            lineLength[Addin.NavigateActivity(37872)] = 137;
            lineLength[Addin.NavigateActivity(32064)] = 137;
            lineLength[Addin.NavigateActivity(37883)] = 138;
            lineLength[Addin.NavigateActivity(31581)] = 138;
            lineLength[Addin.NavigateActivity(37894)] = 139;
            lineLength[Addin.NavigateActivity(31002)] = 139;
            lineLength[Addin.NavigateActivity(37913)] = 140;
            // Argument 31757 gives code 140 here and is passed again with code 184. If both calls
            // return the same string, the key finishes at 184, and code 140 keeps only the key
            // from argument 37913.
            lineLength[Addin.NavigateActivity(31757)] = 140;
            lineLength[Addin.NavigateActivity(37932)] = 141;
            // This second use of argument 30276 is what moves that key from 13 to 141 when both
            // calls return the same string. The dictionary then holds one entry for it, not two.
            lineLength[Addin.NavigateActivity(30276)] = 141;
            lineLength[Addin.NavigateActivity(37947)] = 142;
            lineLength[Addin.NavigateActivity(31981)] = 142;
            lineLength[Addin.NavigateActivity(37968)] = 143;
            lineLength[Addin.NavigateActivity(31430)] = 143;
            // Codes 144 and 145 each take a single key, between the paired codes 143 and 146.
            lineLength[Addin.NavigateActivity(31907)] = 144;
            lineLength[Addin.NavigateActivity(31824)] = 145;
            lineLength[Addin.NavigateActivity(37987)] = 146;
            lineLength[Addin.NavigateActivity(31958)] = 146;
            lineLength[Addin.NavigateActivity(36782)] = 147;
            lineLength[Addin.NavigateActivity(32037)] = 147;
            // Argument 32020 maps to 148 here and to 183 further down. With matching strings the
            // final code for that key is 183, and code 148 keeps only the key from argument 31387.
            lineLength[Addin.NavigateActivity(32020)] = 148;
            lineLength[Addin.NavigateActivity(31387)] = 148;
            lineLength[Addin.NavigateActivity(38000)] = 149;
            // This is the second use of argument 31778. If its string matches the earlier one,
            // this sets that key's code to 149, replacing 77.
            lineLength[Addin.NavigateActivity(31778)] = 149;
            lineLength[Addin.NavigateActivity(36807)] = 150;
            lineLength[Addin.NavigateActivity(31169)] = 150;
            lineLength[Addin.NavigateActivity(31188)] = 151;
            lineLength[Addin.NavigateActivity(31140)] = 151;
            // Argument 31875 gives 152 here and 215 later. When the strings match, the later
            // statement decides the stored code, leaving 152 with only the key from argument
            // 31499.
            lineLength[Addin.NavigateActivity(31875)] = 152;
            lineLength[Addin.NavigateActivity(31499)] = 152;
            lineLength[Addin.NavigateActivity(36729)] = 153;
            lineLength[Addin.NavigateActivity(31734)] = 153;
            lineLength[Addin.NavigateActivity(38025)] = 154;
            lineLength[Addin.NavigateActivity(31635)] = 154;
            lineLength[Addin.NavigateActivity(36912)] = 155;
            lineLength[Addin.NavigateActivity(31282)] = 155;
            lineLength[Addin.NavigateActivity(31311)] = 156;
            lineLength[Addin.NavigateActivity(31854)] = 156;
            lineLength[Addin.NavigateActivity(38048)] = 157;
            lineLength[Addin.NavigateActivity(31809)] = 157;
            lineLength[Addin.NavigateActivity(38071)] = 158;
            lineLength[Addin.NavigateActivity(31931)] = 158;
            lineLength[Addin.NavigateActivity(38096)] = 159;
            lineLength[Addin.NavigateActivity(31351)] = 159;
            lineLength[Addin.NavigateActivity(38125)] = 160;
            lineLength[Addin.NavigateActivity(32138)] = 160;
            lineLength[Addin.NavigateActivity(38136)] = 161;
            lineLength[Addin.NavigateActivity(32083)] = 161;
            lineLength[Addin.NavigateActivity(38153)] = 162;
            lineLength[Addin.NavigateActivity(32096)] = 162;
            lineLength[Addin.NavigateActivity(38170)] = 163;
            lineLength[Addin.NavigateActivity(32162)] = 163;
            lineLength[Addin.NavigateActivity(38193)] = 164;
            lineLength[Addin.NavigateActivity(32119)] = 164;
            lineLength[Addin.NavigateActivity(38222)] = 165;
            lineLength[Addin.NavigateActivity(32151)] = 165;
            lineLength[Addin.NavigateActivity(38243)] = 166;
            lineLength[Addin.NavigateActivity(31576)] = 166;
            lineLength[Addin.NavigateActivity(38260)] = 167;
            lineLength[Addin.NavigateActivity(32175)] = 167;
            lineLength[Addin.NavigateActivity(38285)] = 168;
            lineLength[Addin.NavigateActivity(32247)] = 168;
            lineLength[Addin.NavigateActivity(38296)] = 169;
            lineLength[Addin.NavigateActivity(32192)] = 169;
            lineLength[Addin.NavigateActivity(38325)] = 170;
            lineLength[Addin.NavigateActivity(32205)] = 170;
            lineLength[Addin.NavigateActivity(38354)] = 171;
            lineLength[Addin.NavigateActivity(32228)] = 171;
            lineLength[Addin.NavigateActivity(38373)] = 172;
            lineLength[Addin.NavigateActivity(32315)] = 172;
            lineLength[Addin.NavigateActivity(38398)] = 173;
            lineLength[Addin.NavigateActivity(32260)] = 173;
            lineLength[Addin.NavigateActivity(38423)] = 174;
            lineLength[Addin.NavigateActivity(32273)] = 174;
            lineLength[Addin.NavigateActivity(38438)] = 175;
            lineLength[Addin.NavigateActivity(32296)] = 175;
            lineLength[Addin.NavigateActivity(38459)] = 176;
            lineLength[Addin.NavigateActivity(31802)] = 176;
            lineLength[Addin.NavigateActivity(38470)] = 177;
            lineLength[Addin.NavigateActivity(32328)] = 177;
            lineLength[Addin.NavigateActivity(38487)] = 178;
            lineLength[Addin.NavigateActivity(32396)] = 178;
            lineLength[Addin.NavigateActivity(38514)] = 179;
            lineLength[Addin.NavigateActivity(32341)] = 179;
            lineLength[Addin.NavigateActivity(38543)] = 180;
            lineLength[Addin.NavigateActivity(32354)] = 180;
            lineLength[Addin.NavigateActivity(36849)] = 181;
            lineLength[Addin.NavigateActivity(32409)] = 181;
            lineLength[Addin.NavigateActivity(36897)] = 182;
            lineLength[Addin.NavigateActivity(32377)] = 182;
            lineLength[Addin.NavigateActivity(38572)] = 183;
            // This is the second use of argument 32020. The 183 stored here is the code that stays
            // for that key when its string matches the earlier one.
            lineLength[Addin.NavigateActivity(32020)] = 183;
            // Both arguments here map to 184. Argument 31757 was earlier given 140, so in the
            // same-string case this statement is the one that moves that key.
            lineLength[Addin.NavigateActivity(31757)] = 184;
            lineLength[Addin.NavigateActivity(31617)] = 184;
            lineLength[Addin.NavigateActivity(38587)] = 185;
            lineLength[Addin.NavigateActivity(32490)] = 185;
            lineLength[Addin.NavigateActivity(38608)] = 186;
            lineLength[Addin.NavigateActivity(32435)] = 186;
            lineLength[Addin.NavigateActivity(38627)] = 187;
            lineLength[Addin.NavigateActivity(32448)] = 187;
            lineLength[Addin.NavigateActivity(38652)] = 188;
            lineLength[Addin.NavigateActivity(32471)] = 188;
            lineLength[Addin.NavigateActivity(38677)] = 189;
            lineLength[Addin.NavigateActivity(32503)] = 189;
            lineLength[Addin.NavigateActivity(38698)] = 190;
            lineLength[Addin.NavigateActivity(31843)] = 190;
            lineLength[Addin.NavigateActivity(38725)] = 191;
            lineLength[Addin.NavigateActivity(31713)] = 191;
            lineLength[Addin.NavigateActivity(36979)] = 192;
            lineLength[Addin.NavigateActivity(32603)] = 192;
            lineLength[Addin.NavigateActivity(38750)] = 193;
            lineLength[Addin.NavigateActivity(32548)] = 193;
            lineLength[Addin.NavigateActivity(38769)] = 194;
            lineLength[Addin.NavigateActivity(32561)] = 194;
            lineLength[Addin.NavigateActivity(38794)] = 195;
            lineLength[Addin.NavigateActivity(32627)] = 195;
            lineLength[Addin.NavigateActivity(38821)] = 196;
            lineLength[Addin.NavigateActivity(32584)] = 196;
            lineLength[Addin.NavigateActivity(36830)] = 197;
            lineLength[Addin.NavigateActivity(32616)] = 197;
            lineLength[Addin.NavigateActivity(38848)] = 198;
            lineLength[Addin.NavigateActivity(31660)] = 198;
            lineLength[Addin.NavigateActivity(38871)] = 199;
            lineLength[Addin.NavigateActivity(32640)] = 199;
            lineLength[Addin.NavigateActivity(38894)] = 200;
            lineLength[Addin.NavigateActivity(32712)] = 200;
            lineLength[Addin.NavigateActivity(38917)] = 201;
            lineLength[Addin.NavigateActivity(32657)] = 201;
            lineLength[Addin.NavigateActivity(38944)] = 202;
            lineLength[Addin.NavigateActivity(32670)] = 202;
            lineLength[Addin.NavigateActivity(38971)] = 203;
            lineLength[Addin.NavigateActivity(32693)] = 203;
            lineLength[Addin.NavigateActivity(38998)] = 204;
            lineLength[Addin.NavigateActivity(32780)] = 204;
            lineLength[Addin.NavigateActivity(39021)] = 205;
            lineLength[Addin.NavigateActivity(32725)] = 205;
            lineLength[Addin.NavigateActivity(39046)] = 206;
            lineLength[Addin.NavigateActivity(32738)] = 206;
            lineLength[Addin.NavigateActivity(39069)] = 207;
            lineLength[Addin.NavigateActivity(32761)] = 207;
            // Code 208 has a single key. Pairs resume at 209 and continue to the end of the
            // method.
            lineLength[Addin.NavigateActivity(32013)] = 208;
            lineLength[Addin.NavigateActivity(39084)] = 209;
            lineLength[Addin.NavigateActivity(32793)] = 209;
            lineLength[Addin.NavigateActivity(36869)] = 210;
            lineLength[Addin.NavigateActivity(32861)] = 210;
            lineLength[Addin.NavigateActivity(39105)] = 211;
            lineLength[Addin.NavigateActivity(32806)] = 211;
            lineLength[Addin.NavigateActivity(39126)] = 212;
            lineLength[Addin.NavigateActivity(32819)] = 212;
            lineLength[Addin.NavigateActivity(39147)] = 213;
            lineLength[Addin.NavigateActivity(32874)] = 213;
            lineLength[Addin.NavigateActivity(39168)] = 214;
            lineLength[Addin.NavigateActivity(32842)] = 214;
            lineLength[Addin.NavigateActivity(39193)] = 215;
            // This is the second use of argument 31875. It gives 215 and replaces the earlier 152
            // when both calls return the same string.
            lineLength[Addin.NavigateActivity(31875)] = 215;
            lineLength[Addin.NavigateActivity(39218)] = 216;
            lineLength[Addin.NavigateActivity(31695)] = 216;
            lineLength[Addin.NavigateActivity(39243)] = 217;
            lineLength[Addin.NavigateActivity(32955)] = 217;
            lineLength[Addin.NavigateActivity(39272)] = 218;
            lineLength[Addin.NavigateActivity(32900)] = 218;
            lineLength[Addin.NavigateActivity(39301)] = 219;
            lineLength[Addin.NavigateActivity(32913)] = 219;
            lineLength[Addin.NavigateActivity(39330)] = 220;
            lineLength[Addin.NavigateActivity(32936)] = 220;
            lineLength[Addin.NavigateActivity(39355)] = 221;
            lineLength[Addin.NavigateActivity(32968)] = 221;
            // Code 222 is the highest code stored. Count is at most 342, one entry per statement.
            // It is 337 or less when each of the five reused arguments (30276, 31778, 31757,
            // 32020, 31875) returns its earlier string, and lower again if different arguments
            // happen to return equal strings.
            lineLength[Addin.NavigateActivity(39382)] = 222;
            lineLength[Addin.NavigateActivity(31920)] = 222;
        }
    }
}
