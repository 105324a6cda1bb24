/*
 * Builds a static lookup, childLock, that maps strings to small integer codes. Each key is the
 * string that ToolboxTable.ConnectConfig returns for an integer argument, and each value is a code
 * written next to it. NavigateFile replaces the field with a new Dictionary and then assigns
 * entries one at a time in a fixed order, so the table is complete only once the whole method has
 * run. Most codes get two keys, some get one, and the codes run from 0 to 94 and from 129 to 222.
 * Entries are set through the indexer, so an argument used twice keeps the value from its last
 * assignment.
 */
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Render.Win
{
    partial class EmulatorDictionary : StubResolver
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to rebuild childLock.
        /// ConnectConfig is called once for every entry while this method runs, so any cost or
        /// exception from those calls surfaces here. Codes rise through the method in order, each
        /// written on one line or on two adjacent lines. Because later writes replace earlier ones,
        /// moving a line that reuses an argument changes which code that key ends up with.
        /// </summary>
        private static void NavigateFile()
        {

            // A new dictionary is created here instead of clearing the old one, so code that kept
            // a reference to the previous table still sees that table, while childLock points at
            // the new one. The default comparer for string keys is ordinal and case-sensitive, so
            // a lookup matches only a string with exactly the same characters. If ConnectConfig
            // returned null, the indexer would throw ArgumentNullException and leave this table
            // only partly filled.
            childLock = new Dictionary<string, int>();
            // Each entry builds its key by passing an integer to ToolboxTable.ConnectConfig and
            // stores the code given on the right. The indexer adds the key if it is new and
            // overwrites the value if the key already exists. Unlike Add, it never throws on a
            // duplicate key, so a repeated key changes a value without any error.
            childLock[ToolboxTable.ConnectConfig(30069)] = 0;
            childLock[ToolboxTable.ConnectConfig(30080)] = 1;
            // When a code is written on two lines, two different arguments map to the same value.
            // Here 37171 and 30093 both give 2, so looking up either resulting string returns 2.
            // The mapping is many-to-one, so a code cannot be turned back into a single key.
            childLock[ToolboxTable.ConnectConfig(37171)] = 2;
            childLock[ToolboxTable.ConnectConfig(30093)] = 2;
            childLock[ToolboxTable.ConnectConfig(30110)] = 3;
            childLock[ToolboxTable.ConnectConfig(37190)] = 4;
            childLock[ToolboxTable.ConnectConfig(30131)] = 4;
            childLock[ToolboxTable.ConnectConfig(30144)] = 5;
            childLock[ToolboxTable.ConnectConfig(30159)] = 6;
            childLock[ToolboxTable.ConnectConfig(37213)] = 7;
            childLock[ToolboxTable.ConnectConfig(30954)] = 7;
            childLock[ToolboxTable.ConnectConfig(30199)] = 8;
            childLock[ToolboxTable.ConnectConfig(30218)] = 9;
            childLock[ToolboxTable.ConnectConfig(37230)] = 10;
            childLock[ToolboxTable.ConnectConfig(30239)] = 10;
            childLock[ToolboxTable.ConnectConfig(30256)] = 11;
            childLock[ToolboxTable.ConnectConfig(30265)] = 12;
            childLock[ToolboxTable.ConnectConfig(32002)] = 13;
            childLock[ToolboxTable.ConnectConfig(30276)] = 13;
            // Codes 14 through 31 each have one key, one line per code. Pairs of keys start again
            // at code 32.
            childLock[ToolboxTable.ConnectConfig(30289)] = 14;
            childLock[ToolboxTable.ConnectConfig(30302)] = 15;
            childLock[ToolboxTable.ConnectConfig(30313)] = 16;
            childLock[ToolboxTable.ConnectConfig(30322)] = 17;
            childLock[ToolboxTable.ConnectConfig(30329)] = 18;
            childLock[ToolboxTable.ConnectConfig(30336)] = 19;
            childLock[ToolboxTable.ConnectConfig(30347)] = 20;
            childLock[ToolboxTable.ConnectConfig(30356)] = 21;
            childLock[ToolboxTable.ConnectConfig(30365)] = 22;
            childLock[ToolboxTable.ConnectConfig(30372)] = 23;
            childLock[ToolboxTable.ConnectConfig(30383)] = 24;
            childLock[ToolboxTable.ConnectConfig(30394)] = 25;
            childLock[ToolboxTable.ConnectConfig(30403)] = 26;
            childLock[ToolboxTable.ConnectConfig(30414)] = 27;
            childLock[ToolboxTable.ConnectConfig(30433)] = 28;
            childLock[ToolboxTable.ConnectConfig(30442)] = 29;
            childLock[ToolboxTable.ConnectConfig(30453)] = 30;
            childLock[ToolboxTable.ConnectConfig(30468)] = 31;
            // Two keys per code resume here: 37255 and 30485 both map to 32. That pattern
            // continues up to code 94, with a few single-key codes in between.
            childLock[ToolboxTable.ConnectConfig(37255)] = 32;
            childLock[ToolboxTable.ConnectConfig(30485)] = 32;
            childLock[ToolboxTable.ConnectConfig(37274)] = 33;
            childLock[ToolboxTable.ConnectConfig(30490)] = 33;
            childLock[ToolboxTable.ConnectConfig(37285)] = 34;
            childLock[ToolboxTable.ConnectConfig(30493)] = 34;
            childLock[ToolboxTable.ConnectConfig(37294)] = 35;
            childLock[ToolboxTable.ConnectConfig(30496)] = 35;
            childLock[ToolboxTable.ConnectConfig(36935)] = 36;
            childLock[ToolboxTable.ConnectConfig(30499)] = 36;
            childLock[ToolboxTable.ConnectConfig(37301)] = 37;
            childLock[ToolboxTable.ConnectConfig(30502)] = 37;
            childLock[ToolboxTable.ConnectConfig(37316)] = 38;
            childLock[ToolboxTable.ConnectConfig(30505)] = 38;
            childLock[ToolboxTable.ConnectConfig(37323)] = 39;
            childLock[ToolboxTable.ConnectConfig(30508)] = 39;
            childLock[ToolboxTable.ConnectConfig(37334)] = 40;
            childLock[ToolboxTable.ConnectConfig(30511)] = 40;
            childLock[ToolboxTable.ConnectConfig(37341)] = 41;
            childLock[ToolboxTable.ConnectConfig(30514)] = 41;
            childLock[ToolboxTable.ConnectConfig(37350)] = 42;
            childLock[ToolboxTable.ConnectConfig(30517)] = 42;
            childLock[ToolboxTable.ConnectConfig(37363)] = 43;
            childLock[ToolboxTable.ConnectConfig(30520)] = 43;
            childLock[ToolboxTable.ConnectConfig(37374)] = 44;
            childLock[ToolboxTable.ConnectConfig(30523)] = 44;
            childLock[ToolboxTable.ConnectConfig(37387)] = 45;
            childLock[ToolboxTable.ConnectConfig(30526)] = 45;
            childLock[ToolboxTable.ConnectConfig(37392)] = 46;
            childLock[ToolboxTable.ConnectConfig(30529)] = 46;
            childLock[ToolboxTable.ConnectConfig(37397)] = 47;
            childLock[ToolboxTable.ConnectConfig(30532)] = 47;
            childLock[ToolboxTable.ConnectConfig(37412)] = 48;
            childLock[ToolboxTable.ConnectConfig(30535)] = 48;
            childLock[ToolboxTable.ConnectConfig(37417)] = 49;
            childLock[ToolboxTable.ConnectConfig(30538)] = 49;
            childLock[ToolboxTable.ConnectConfig(37428)] = 50;
            childLock[ToolboxTable.ConnectConfig(30541)] = 50;
            childLock[ToolboxTable.ConnectConfig(37435)] = 51;
            childLock[ToolboxTable.ConnectConfig(30544)] = 51;
            childLock[ToolboxTable.ConnectConfig(37446)] = 52;
            childLock[ToolboxTable.ConnectConfig(30547)] = 52;
            childLock[ToolboxTable.ConnectConfig(37453)] = 53;
            childLock[ToolboxTable.ConnectConfig(30550)] = 53;
            childLock[ToolboxTable.ConnectConfig(37468)] = 54;
            childLock[ToolboxTable.ConnectConfig(30553)] = 54;
            childLock[ToolboxTable.ConnectConfig(36886)] = 55;
            childLock[ToolboxTable.ConnectConfig(30556)] = 55;
            childLock[ToolboxTable.ConnectConfig(37481)] = 56;
            childLock[ToolboxTable.ConnectConfig(30559)] = 56;
            childLock[ToolboxTable.ConnectConfig(37486)] = 57;
            childLock[ToolboxTable.ConnectConfig(30562)] = 57;
            childLock[ToolboxTable.ConnectConfig(37493)] = 58;
            childLock[ToolboxTable.ConnectConfig(30565)] = 58;
            // Code 59 has only the key from 30568. Codes 61 and 63 below also have one key each,
            // so a lookup reaches each of them through a single string.
            childLock[ToolboxTable.ConnectConfig(30568)] = 59;
            childLock[ToolboxTable.ConnectConfig(37502)] = 60;
            childLock[ToolboxTable.ConnectConfig(30591)] = 60;
            childLock[ToolboxTable.ConnectConfig(30610)] = 61;
            childLock[ToolboxTable.ConnectConfig(37521)] = 62;
            childLock[ToolboxTable.ConnectConfig(30635)] = 62;
            childLock[ToolboxTable.ConnectConfig(30658)] = 63;
            childLock[ToolboxTable.ConnectConfig(37548)] = 64;
            childLock[ToolboxTable.ConnectConfig(31376)] = 64;
            childLock[ToolboxTable.ConnectConfig(37567)] = 65;
            childLock[ToolboxTable.ConnectConfig(30698)] = 65;
            childLock[ToolboxTable.ConnectConfig(37578)] = 66;
            childLock[ToolboxTable.ConnectConfig(30701)] = 66;
            childLock[ToolboxTable.ConnectConfig(37587)] = 67;
            childLock[ToolboxTable.ConnectConfig(30704)] = 67;
            childLock[ToolboxTable.ConnectConfig(37594)] = 68;
            childLock[ToolboxTable.ConnectConfig(28812)] = 68;
            childLock[ToolboxTable.ConnectConfig(37605)] = 69;
            childLock[ToolboxTable.ConnectConfig(30707)] = 69;
            childLock[ToolboxTable.ConnectConfig(37620)] = 70;
            childLock[ToolboxTable.ConnectConfig(30710)] = 70;
            childLock[ToolboxTable.ConnectConfig(37627)] = 71;
            childLock[ToolboxTable.ConnectConfig(29210)] = 71;
            childLock[ToolboxTable.ConnectConfig(37638)] = 72;
            childLock[ToolboxTable.ConnectConfig(30713)] = 72;
            childLock[ToolboxTable.ConnectConfig(37645)] = 73;
            childLock[ToolboxTable.ConnectConfig(30716)] = 73;
            childLock[ToolboxTable.ConnectConfig(37654)] = 74;
            childLock[ToolboxTable.ConnectConfig(30719)] = 74;
            childLock[ToolboxTable.ConnectConfig(37663)] = 75;
            childLock[ToolboxTable.ConnectConfig(30722)] = 75;
            childLock[ToolboxTable.ConnectConfig(37674)] = 76;
            childLock[ToolboxTable.ConnectConfig(30725)] = 76;
            // If ConnectConfig returns the same string each time it gets the same argument, this
            // key is overwritten further down. There the argument 31778 is assigned 149, so after
            // the method finishes that string maps to 149. Code 77 is then left with only the key
            // from 30728.
            childLock[ToolboxTable.ConnectConfig(31778)] = 77;
            childLock[ToolboxTable.ConnectConfig(30728)] = 77;
            childLock[ToolboxTable.ConnectConfig(37687)] = 78;
            childLock[ToolboxTable.ConnectConfig(30731)] = 78;
            childLock[ToolboxTable.ConnectConfig(37692)] = 79;
            childLock[ToolboxTable.ConnectConfig(30734)] = 79;
            childLock[ToolboxTable.ConnectConfig(36864)] = 80;
            childLock[ToolboxTable.ConnectConfig(30737)] = 80;
            childLock[ToolboxTable.ConnectConfig(37707)] = 81;
            childLock[ToolboxTable.ConnectConfig(30740)] = 81;
            childLock[ToolboxTable.ConnectConfig(37718)] = 82;
            childLock[ToolboxTable.ConnectConfig(30743)] = 82;
            childLock[ToolboxTable.ConnectConfig(37725)] = 83;
            childLock[ToolboxTable.ConnectConfig(30746)] = 83;
            childLock[ToolboxTable.ConnectConfig(37736)] = 84;
            childLock[ToolboxTable.ConnectConfig(30749)] = 84;
            childLock[ToolboxTable.ConnectConfig(37743)] = 85;
            childLock[ToolboxTable.ConnectConfig(30752)] = 85;
            childLock[ToolboxTable.ConnectConfig(37758)] = 86;
            childLock[ToolboxTable.ConnectConfig(30755)] = 86;
            childLock[ToolboxTable.ConnectConfig(37771)] = 87;
            childLock[ToolboxTable.ConnectConfig(30758)] = 87;
            childLock[ToolboxTable.ConnectConfig(37782)] = 88;
            childLock[ToolboxTable.ConnectConfig(30761)] = 88;
            childLock[ToolboxTable.ConnectConfig(37787)] = 89;
            childLock[ToolboxTable.ConnectConfig(30764)] = 89;
            childLock[ToolboxTable.ConnectConfig(37794)] = 90;
            childLock[ToolboxTable.ConnectConfig(30767)] = 90;
            // Codes 91, 92 and 93 each get a single key, on consecutive lines, before the pairs
            // resume at 94.
            childLock[ToolboxTable.ConnectConfig(30770)] = 91;
            childLock[ToolboxTable.ConnectConfig(30789)] = 92;
            childLock[ToolboxTable.ConnectConfig(30796)] = 93;
            childLock[ToolboxTable.ConnectConfig(37803)] = 94;
            childLock[ToolboxTable.ConnectConfig(30817)] = 94;
            // The codes jump from 94 to 129 here, so this table never yields a value from 95 to
            // 128. A lookup that expects a code in that range finds none of its keys here.
            childLock[ToolboxTable.ConnectConfig(37818)] = 129;
            childLock[ToolboxTable.ConnectConfig(30838)] = 129;
            childLock[ToolboxTable.ConnectConfig(37835)] = 130;
            childLock[ToolboxTable.ConnectConfig(30859)] = 130;
            childLock[ToolboxTable.ConnectConfig(36763)] = 131;
            childLock[ToolboxTable.ConnectConfig(30868)] = 131;
            childLock[ToolboxTable.ConnectConfig(30885)] = 132;
            childLock[ToolboxTable.ConnectConfig(30937)] = 132;
            childLock[ToolboxTable.ConnectConfig(36746)] = 133;
            childLock[ToolboxTable.ConnectConfig(30902)] = 133;
            childLock[ToolboxTable.ConnectConfig(30909)] = 134;
            childLock[ToolboxTable.ConnectConfig(31888)] = 134;
            childLock[ToolboxTable.ConnectConfig(37848)] = 135;
            childLock[ToolboxTable.ConnectConfig(30922)] = 135;
            childLock[ToolboxTable.ConnectConfig(37857)] = 136;
            childLock[ToolboxTable.ConnectConfig(31473)] = 136;
            childLock[ToolboxTable.ConnectConfig(37872)] = 137;
            childLock[ToolboxTable.ConnectConfig(32064)] = 137;
            childLock[ToolboxTable.ConnectConfig(37883)] = 138;
            childLock[ToolboxTable.ConnectConfig(31581)] = 138;
            childLock[ToolboxTable.ConnectConfig(37894)] = 139;
            childLock[ToolboxTable.ConnectConfig(31002)] = 139;
            childLock[ToolboxTable.ConnectConfig(37913)] = 140;
            // The argument 31757 is assigned again further down, where it gets 184, and that later
            // write wins. Code 140 is then left with only the key from 37913.
            childLock[ToolboxTable.ConnectConfig(31757)] = 140;
            childLock[ToolboxTable.ConnectConfig(37932)] = 141;
            // The argument 30276 was already used for code 13 near the top. This later write
            // replaces that entry, so the string from 30276 ends up mapped to 141. Code 13 is then
            // reachable only through the key from 32002.
            childLock[ToolboxTable.ConnectConfig(30276)] = 141;
            childLock[ToolboxTable.ConnectConfig(37947)] = 142;
            childLock[ToolboxTable.ConnectConfig(31981)] = 142;
            childLock[ToolboxTable.ConnectConfig(37968)] = 143;
            childLock[ToolboxTable.ConnectConfig(31430)] = 143;
            // Codes 144 and 145 have one key each instead of a pair.
            childLock[ToolboxTable.ConnectConfig(31907)] = 144;
            childLock[ToolboxTable.ConnectConfig(31824)] = 145;
            childLock[ToolboxTable.ConnectConfig(37987)] = 146;
            childLock[ToolboxTable.ConnectConfig(31958)] = 146;
            childLock[ToolboxTable.ConnectConfig(36782)] = 147;
            childLock[ToolboxTable.ConnectConfig(32037)] = 147;
            // The key from 32020 gets 148 here and is given 183 further down. Its final value is
            // therefore 183, and code 148 keeps only the key from 31387.
            childLock[ToolboxTable.ConnectConfig(32020)] = 148;
            childLock[ToolboxTable.ConnectConfig(31387)] = 148;
            childLock[ToolboxTable.ConnectConfig(38000)] = 149;
            // This second write for 31778 replaces the 77 set earlier. At the end, both 38000 and
            // 31778 resolve to 149.
            childLock[ToolboxTable.ConnectConfig(31778)] = 149;
            childLock[ToolboxTable.ConnectConfig(36807)] = 150;
            childLock[ToolboxTable.ConnectConfig(31169)] = 150;
            childLock[ToolboxTable.ConnectConfig(31188)] = 151;
            childLock[ToolboxTable.ConnectConfig(31140)] = 151;
            // The key from 31875 gets 152 here, but a later write for the same argument sets it to
            // 215. Code 152 is then left with only the key from 31499.
            childLock[ToolboxTable.ConnectConfig(31875)] = 152;
            childLock[ToolboxTable.ConnectConfig(31499)] = 152;
            childLock[ToolboxTable.ConnectConfig(36729)] = 153;
            childLock[ToolboxTable.ConnectConfig(31734)] = 153;
            childLock[ToolboxTable.ConnectConfig(38025)] = 154;
            childLock[ToolboxTable.ConnectConfig(31635)] = 154;
            childLock[ToolboxTable.ConnectConfig(36912)] = 155;
            childLock[ToolboxTable.ConnectConfig(31282)] = 155;
            childLock[ToolboxTable.ConnectConfig(31311)] = 156;
            childLock[ToolboxTable.ConnectConfig(31854)] = 156;
            childLock[ToolboxTable.ConnectConfig(38048)] = 157;
            childLock[ToolboxTable.ConnectConfig(31809)] = 157;
            childLock[ToolboxTable.ConnectConfig(38071)] = 158;
            childLock[ToolboxTable.ConnectConfig(31931)] = 158;
            childLock[ToolboxTable.ConnectConfig(38096)] = 159;
            childLock[ToolboxTable.ConnectConfig(31351)] = 159;
            childLock[ToolboxTable.ConnectConfig(38125)] = 160;
            childLock[ToolboxTable.ConnectConfig(32138)] = 160;
            childLock[ToolboxTable.ConnectConfig(38136)] = 161;
            childLock[ToolboxTable.ConnectConfig(32083)] = 161;
            childLock[ToolboxTable.ConnectConfig(38153)] = 162;
            childLock[ToolboxTable.ConnectConfig(32096)] = 162;
            childLock[ToolboxTable.ConnectConfig(38170)] = 163;
            childLock[ToolboxTable.ConnectConfig(32162)] = 163;
            childLock[ToolboxTable.ConnectConfig(38193)] = 164;
            childLock[ToolboxTable.ConnectConfig(32119)] = 164;
            childLock[ToolboxTable.ConnectConfig(38222)] = 165;
            childLock[ToolboxTable.ConnectConfig(32151)] = 165;
            childLock[ToolboxTable.ConnectConfig(38243)] = 166;
            childLock[ToolboxTable.ConnectConfig(31576)] = 166;
            childLock[ToolboxTable.ConnectConfig(38260)] = 167;
            childLock[ToolboxTable.ConnectConfig(32175)] = 167;
            childLock[ToolboxTable.ConnectConfig(38285)] = 168;
            childLock[ToolboxTable.ConnectConfig(32247)] = 168;
            childLock[ToolboxTable.ConnectConfig(38296)] = 169;
            childLock[ToolboxTable.ConnectConfig(32192)] = 169;
            childLock[ToolboxTable.ConnectConfig(38325)] = 170;
            childLock[ToolboxTable.ConnectConfig(32205)] = 170;
            childLock[ToolboxTable.ConnectConfig(38354)] = 171;
            childLock[ToolboxTable.ConnectConfig(32228)] = 171;
            childLock[ToolboxTable.ConnectConfig(38373)] = 172;
            childLock[ToolboxTable.ConnectConfig(32315)] = 172;
            childLock[ToolboxTable.ConnectConfig(38398)] = 173;
            childLock[ToolboxTable.ConnectConfig(32260)] = 173;
            childLock[ToolboxTable.ConnectConfig(38423)] = 174;
            childLock[ToolboxTable.ConnectConfig(32273)] = 174;
            childLock[ToolboxTable.ConnectConfig(38438)] = 175;
            childLock[ToolboxTable.ConnectConfig(32296)] = 175;
            childLock[ToolboxTable.ConnectConfig(38459)] = 176;
            childLock[ToolboxTable.ConnectConfig(31802)] = 176;
            childLock[ToolboxTable.ConnectConfig(38470)] = 177;
            childLock[ToolboxTable.ConnectConfig(32328)] = 177;
            childLock[ToolboxTable.ConnectConfig(38487)] = 178;
            childLock[ToolboxTable.ConnectConfig(32396)] = 178;
            childLock[ToolboxTable.ConnectConfig(38514)] = 179;
            childLock[ToolboxTable.ConnectConfig(32341)] = 179;
            childLock[ToolboxTable.ConnectConfig(38543)] = 180;
            childLock[ToolboxTable.ConnectConfig(32354)] = 180;
            childLock[ToolboxTable.ConnectConfig(36849)] = 181;
            childLock[ToolboxTable.ConnectConfig(32409)] = 181;
            childLock[ToolboxTable.ConnectConfig(36897)] = 182;
            childLock[ToolboxTable.ConnectConfig(32377)] = 182;
            childLock[ToolboxTable.ConnectConfig(38572)] = 183;
            // Second write for 32020: its key now maps to 183, alongside 38572, replacing the 148
            // set earlier.
            childLock[ToolboxTable.ConnectConfig(32020)] = 183;
            // The argument 31757 moves from 140 to 184 here. After this line, code 184 has the
            // keys from 31757 and 31617, and code 140 has only 37913.
            childLock[ToolboxTable.ConnectConfig(31757)] = 184;
            childLock[ToolboxTable.ConnectConfig(31617)] = 184;
            childLock[ToolboxTable.ConnectConfig(38587)] = 185;
            childLock[ToolboxTable.ConnectConfig(32490)] = 185;
            childLock[ToolboxTable.ConnectConfig(38608)] = 186;
            childLock[ToolboxTable.ConnectConfig(32435)] = 186;
            childLock[ToolboxTable.ConnectConfig(38627)] = 187;
            childLock[ToolboxTable.ConnectConfig(32448)] = 187;
            childLock[ToolboxTable.ConnectConfig(38652)] = 188;
            childLock[ToolboxTable.ConnectConfig(32471)] = 188;
            childLock[ToolboxTable.ConnectConfig(38677)] = 189;
            childLock[ToolboxTable.ConnectConfig(32503)] = 189;
            childLock[ToolboxTable.ConnectConfig(38698)] = 190;
            childLock[ToolboxTable.ConnectConfig(31843)] = 190;
            childLock[ToolboxTable.ConnectConfig(38725)] = 191;
            childLock[ToolboxTable.ConnectConfig(31713)] = 191;
            childLock[ToolboxTable.ConnectConfig(36979)] = 192;
            childLock[ToolboxTable.ConnectConfig(32603)] = 192;
            childLock[ToolboxTable.ConnectConfig(38750)] = 193;
            childLock[ToolboxTable.ConnectConfig(32548)] = 193;
            childLock[ToolboxTable.ConnectConfig(38769)] = 194;
            childLock[ToolboxTable.ConnectConfig(32561)] = 194;
            childLock[ToolboxTable.ConnectConfig(38794)] = 195;
            childLock[ToolboxTable.ConnectConfig(32627)] = 195;
            childLock[ToolboxTable.ConnectConfig(38821)] = 196;
            childLock[ToolboxTable.ConnectConfig(32584)] = 196;
            childLock[ToolboxTable.ConnectConfig(36830)] = 197;
            childLock[ToolboxTable.ConnectConfig(32616)] = 197;
            childLock[ToolboxTable.ConnectConfig(38848)] = 198;
            childLock[ToolboxTable.ConnectConfig(31660)] = 198;
            childLock[ToolboxTable.ConnectConfig(38871)] = 199;
            childLock[ToolboxTable.ConnectConfig(32640)] = 199;
            childLock[ToolboxTable.ConnectConfig(38894)] = 200;
            childLock[ToolboxTable.ConnectConfig(32712)] = 200;
            childLock[ToolboxTable.ConnectConfig(38917)] = 201;
            childLock[ToolboxTable.ConnectConfig(32657)] = 201;
            childLock[ToolboxTable.ConnectConfig(38944)] = 202;
            childLock[ToolboxTable.ConnectConfig(32670)] = 202;
            childLock[ToolboxTable.ConnectConfig(38971)] = 203;
            childLock[ToolboxTable.ConnectConfig(32693)] = 203;
            childLock[ToolboxTable.ConnectConfig(38998)] = 204;
            childLock[ToolboxTable.ConnectConfig(32780)] = 204;
            childLock[ToolboxTable.ConnectConfig(39021)] = 205;
            childLock[ToolboxTable.ConnectConfig(32725)] = 205;
            childLock[ToolboxTable.ConnectConfig(39046)] = 206;
            childLock[ToolboxTable.ConnectConfig(32738)] = 206;
            childLock[ToolboxTable.ConnectConfig(39069)] = 207;
            childLock[ToolboxTable.ConnectConfig(32761)] = 207;
            // Code 208 gets a single key, from 32013, between the paired codes 207 and 209.
            childLock[ToolboxTable.ConnectConfig(32013)] = 208;
            childLock[ToolboxTable.ConnectConfig(39084)] = 209;
            childLock[ToolboxTable.ConnectConfig(32793)] = 209;
            childLock[ToolboxTable.ConnectConfig(36869)] = 210;
            childLock[ToolboxTable.ConnectConfig(32861)] = 210;
            childLock[ToolboxTable.ConnectConfig(39105)] = 211;
            childLock[ToolboxTable.ConnectConfig(32806)] = 211;
            childLock[ToolboxTable.ConnectConfig(39126)] = 212;
            childLock[ToolboxTable.ConnectConfig(32819)] = 212;
            childLock[ToolboxTable.ConnectConfig(39147)] = 213;
            childLock[ToolboxTable.ConnectConfig(32874)] = 213;
            childLock[ToolboxTable.ConnectConfig(39168)] = 214;
            childLock[ToolboxTable.ConnectConfig(32842)] = 214;
            childLock[ToolboxTable.ConnectConfig(39193)] = 215;
            // The key from 31875 held 152 until this line and is reassigned to 215. Code 215 ends
            // with both 39193 and 31875, and code 152 keeps 31499 alone.
            childLock[ToolboxTable.ConnectConfig(31875)] = 215;
            childLock[ToolboxTable.ConnectConfig(39218)] = 216;
            childLock[ToolboxTable.ConnectConfig(31695)] = 216;
            childLock[ToolboxTable.ConnectConfig(39243)] = 217;
            childLock[ToolboxTable.ConnectConfig(32955)] = 217;
            childLock[ToolboxTable.ConnectConfig(39272)] = 218;
            childLock[ToolboxTable.ConnectConfig(32900)] = 218;
            childLock[ToolboxTable.ConnectConfig(39301)] = 219;
            childLock[ToolboxTable.ConnectConfig(32913)] = 219;
            childLock[ToolboxTable.ConnectConfig(39330)] = 220;
            childLock[ToolboxTable.ConnectConfig(32936)] = 220;
            childLock[ToolboxTable.ConnectConfig(39355)] = 221;
            childLock[ToolboxTable.ConnectConfig(32968)] = 221;
            childLock[ToolboxTable.ConnectConfig(39382)] = 222;
            // Final entry: 222 is the highest code the method writes, so no key in this table maps
            // to a value above 222.
            childLock[ToolboxTable.ConnectConfig(31920)] = 222;

        }
    }
}
