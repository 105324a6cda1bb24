/*
 * Builds the static lookup pathAvailable, which maps strings to integers: each key is the string
 * that TeltanexLayout.SplitClient returns for the integer argument shown, and each value is that
 * line's position in the sequence, from 0 to 222. The whole table is rebuilt in one pass by
 * UnregisterAction, with 223 indexer writes in source order. Because every write uses the indexer
 * rather than Add, a key produced more than once ends up with the value of its last write and no
 * exception is raised. The field is replaced before the writes start, so code that reads
 * pathAvailable while the method is still running sees only the entries written so far.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class NetworkQueue : DirectorySite
    {
        /// <summary>
        /// Each call rebuilds the lookup from scratch and takes no input. The earlier dictionary
        /// object is dropped rather than cleared, so no old entries survive in the new map, but any
        /// other reference still holding the earlier dictionary keeps its old contents unchanged.
        /// </summary>
        static void UnregisterAction()
        {
            // A new Dictionary<string, int> with no comparer argument uses the default string
            // comparer, which is ordinal and case-sensitive, so later lookups must match the key
            // text exactly. If a later SplitClient call throws, the field is left holding this
            // partly filled dictionary instead of the previous one.
            pathAvailable = new Dictionary<string, int>();
            // SplitClient is called once per line to produce the key, and the value counts up from
            // 0 here in line order. If SplitClient returned null, the indexer would throw
            // ArgumentNullException and the fill would stop at that line.
            pathAvailable[TeltanexLayout.SplitClient(30031)] = 0;
            pathAvailable[TeltanexLayout.SplitClient(30042)] = 1;
            pathAvailable[TeltanexLayout.SplitClient(30055)] = 2;
            pathAvailable[TeltanexLayout.SplitClient(30072)] = 3;
            pathAvailable[TeltanexLayout.SplitClient(30093)] = 4;
            pathAvailable[TeltanexLayout.SplitClient(30106)] = 5;
            pathAvailable[TeltanexLayout.SplitClient(30121)] = 6;
            pathAvailable[TeltanexLayout.SplitClient(30895)] = 7;
            pathAvailable[TeltanexLayout.SplitClient(30161)] = 8;
            pathAvailable[TeltanexLayout.SplitClient(30180)] = 9;
            pathAvailable[TeltanexLayout.SplitClient(30201)] = 10;
            pathAvailable[TeltanexLayout.SplitClient(30218)] = 11;
            pathAvailable[TeltanexLayout.SplitClient(30227)] = 12;
            // The argument 30238 is passed again further down, with value 140. If SplitClient
            // returns the same string both times, that later write replaces 13, and 13 is no
            // longer a value in the finished map.
            pathAvailable[TeltanexLayout.SplitClient(30238)] = 13;
            pathAvailable[TeltanexLayout.SplitClient(30251)] = 14;
            pathAvailable[TeltanexLayout.SplitClient(30264)] = 15;
            pathAvailable[TeltanexLayout.SplitClient(30275)] = 16;
            pathAvailable[TeltanexLayout.SplitClient(30284)] = 17;
            pathAvailable[TeltanexLayout.SplitClient(30291)] = 18;
            pathAvailable[TeltanexLayout.SplitClient(30298)] = 19;
            pathAvailable[TeltanexLayout.SplitClient(30309)] = 20;
            pathAvailable[TeltanexLayout.SplitClient(30318)] = 21;
            pathAvailable[TeltanexLayout.SplitClient(30327)] = 22;
            pathAvailable[TeltanexLayout.SplitClient(30334)] = 23;
            pathAvailable[TeltanexLayout.SplitClient(30345)] = 24;
            pathAvailable[TeltanexLayout.SplitClient(30356)] = 25;
            pathAvailable[TeltanexLayout.SplitClient(30365)] = 26;
            pathAvailable[TeltanexLayout.SplitClient(30376)] = 27;
            pathAvailable[TeltanexLayout.SplitClient(30395)] = 28;
            pathAvailable[TeltanexLayout.SplitClient(30404)] = 29;
            pathAvailable[TeltanexLayout.SplitClient(30415)] = 30;
            pathAvailable[TeltanexLayout.SplitClient(30430)] = 31;
            pathAvailable[TeltanexLayout.SplitClient(30447)] = 32;
            pathAvailable[TeltanexLayout.SplitClient(30452)] = 33;
            pathAvailable[TeltanexLayout.SplitClient(30455)] = 34;
            pathAvailable[TeltanexLayout.SplitClient(30458)] = 35;
            pathAvailable[TeltanexLayout.SplitClient(30461)] = 36;
            pathAvailable[TeltanexLayout.SplitClient(30464)] = 37;
            pathAvailable[TeltanexLayout.SplitClient(30467)] = 38;
            pathAvailable[TeltanexLayout.SplitClient(30470)] = 39;
            pathAvailable[TeltanexLayout.SplitClient(30473)] = 40;
            pathAvailable[TeltanexLayout.SplitClient(30476)] = 41;
            pathAvailable[TeltanexLayout.SplitClient(30479)] = 42;
            pathAvailable[TeltanexLayout.SplitClient(30482)] = 43;
            pathAvailable[TeltanexLayout.SplitClient(30485)] = 44;
            pathAvailable[TeltanexLayout.SplitClient(30488)] = 45;
            pathAvailable[TeltanexLayout.SplitClient(30491)] = 46;
            pathAvailable[TeltanexLayout.SplitClient(30494)] = 47;
            pathAvailable[TeltanexLayout.SplitClient(30497)] = 48;
            pathAvailable[TeltanexLayout.SplitClient(30500)] = 49;
            pathAvailable[TeltanexLayout.SplitClient(30503)] = 50;
            pathAvailable[TeltanexLayout.SplitClient(30506)] = 51;
            pathAvailable[TeltanexLayout.SplitClient(30509)] = 52;
            pathAvailable[TeltanexLayout.SplitClient(30512)] = 53;
            pathAvailable[TeltanexLayout.SplitClient(30515)] = 54;
            pathAvailable[TeltanexLayout.SplitClient(30518)] = 55;
            // Values follow line order, not argument order: 29961 here gets 56 even though the
            // line before, with 30518, gets 55. Moving a line therefore changes the values of that
            // line and the lines it passes over, not just the layout.
            pathAvailable[TeltanexLayout.SplitClient(29961)] = 56;
            pathAvailable[TeltanexLayout.SplitClient(30521)] = 57;
            pathAvailable[TeltanexLayout.SplitClient(30524)] = 58;
            pathAvailable[TeltanexLayout.SplitClient(30527)] = 59;
            pathAvailable[TeltanexLayout.SplitClient(30550)] = 60;
            pathAvailable[TeltanexLayout.SplitClient(30569)] = 61;
            pathAvailable[TeltanexLayout.SplitClient(30594)] = 62;
            pathAvailable[TeltanexLayout.SplitClient(30617)] = 63;
            pathAvailable[TeltanexLayout.SplitClient(31317)] = 64;
            pathAvailable[TeltanexLayout.SplitClient(30657)] = 65;
            pathAvailable[TeltanexLayout.SplitClient(30660)] = 66;
            pathAvailable[TeltanexLayout.SplitClient(29970)] = 67;
            pathAvailable[TeltanexLayout.SplitClient(28759)] = 68;
            pathAvailable[TeltanexLayout.SplitClient(30663)] = 69;
            pathAvailable[TeltanexLayout.SplitClient(30666)] = 70;
            pathAvailable[TeltanexLayout.SplitClient(29157)] = 71;
            pathAvailable[TeltanexLayout.SplitClient(29979)] = 72;
            pathAvailable[TeltanexLayout.SplitClient(30669)] = 73;
            pathAvailable[TeltanexLayout.SplitClient(30672)] = 74;
            pathAvailable[TeltanexLayout.SplitClient(30675)] = 75;
            pathAvailable[TeltanexLayout.SplitClient(29967)] = 76;
            pathAvailable[TeltanexLayout.SplitClient(29964)] = 77;
            pathAvailable[TeltanexLayout.SplitClient(30678)] = 78;
            pathAvailable[TeltanexLayout.SplitClient(30681)] = 79;
            pathAvailable[TeltanexLayout.SplitClient(30684)] = 80;
            pathAvailable[TeltanexLayout.SplitClient(30687)] = 81;
            pathAvailable[TeltanexLayout.SplitClient(30690)] = 82;
            pathAvailable[TeltanexLayout.SplitClient(30693)] = 83;
            pathAvailable[TeltanexLayout.SplitClient(30696)] = 84;
            pathAvailable[TeltanexLayout.SplitClient(30699)] = 85;
            pathAvailable[TeltanexLayout.SplitClient(29973)] = 86;
            pathAvailable[TeltanexLayout.SplitClient(30702)] = 87;
            pathAvailable[TeltanexLayout.SplitClient(30705)] = 88;
            pathAvailable[TeltanexLayout.SplitClient(29976)] = 89;
            pathAvailable[TeltanexLayout.SplitClient(30708)] = 90;
            pathAvailable[TeltanexLayout.SplitClient(30711)] = 91;
            pathAvailable[TeltanexLayout.SplitClient(30730)] = 92;
            pathAvailable[TeltanexLayout.SplitClient(30737)] = 93;
            pathAvailable[TeltanexLayout.SplitClient(30758)] = 94;
            // The argument 31129 is passed seven times in this method, with values 95, 97, 109,
            // 111, 112, 117 and 125. If SplitClient returns the same string for the same argument,
            // only the last write, 125, remains, and a lookup of that key returns 125, not 95.
            pathAvailable[TeltanexLayout.SplitClient(31129)] = 95;
            pathAvailable[TeltanexLayout.SplitClient(37103)] = 96;
            // This is the second write with 31129. The indexer replaces 95 with 97 in place, where
            // Add would throw because the key already exists.
            pathAvailable[TeltanexLayout.SplitClient(31129)] = 97;
            pathAvailable[TeltanexLayout.SplitClient(31142)] = 98;
            pathAvailable[TeltanexLayout.SplitClient(30850)] = 99;
            pathAvailable[TeltanexLayout.SplitClient(31171)] = 100;
            pathAvailable[TeltanexLayout.SplitClient(31252)] = 101;
            pathAvailable[TeltanexLayout.SplitClient(31049)] = 102;
            pathAvailable[TeltanexLayout.SplitClient(31062)] = 103;
            pathAvailable[TeltanexLayout.SplitClient(31339)] = 104;
            pathAvailable[TeltanexLayout.SplitClient(31269)] = 105;
            pathAvailable[TeltanexLayout.SplitClient(32363)] = 106;
            pathAvailable[TeltanexLayout.SplitClient(30970)] = 107;
            pathAvailable[TeltanexLayout.SplitClient(31571)] = 108;
            // This is the third write with 31129, so 97 is replaced by 109. The value still
            // changes again further down, so 109 is not what the key ends up with.
            pathAvailable[TeltanexLayout.SplitClient(31129)] = 109;
            pathAvailable[TeltanexLayout.SplitClient(32476)] = 110;
            pathAvailable[TeltanexLayout.SplitClient(31129)] = 111;
            // This line and the one before write the same argument back to back. 111 is stored and
            // then replaced straight away by 112, so 111 is never visible after the method
            // returns.
            pathAvailable[TeltanexLayout.SplitClient(31129)] = 112;
            pathAvailable[TeltanexLayout.SplitClient(30638)] = 113;
            pathAvailable[TeltanexLayout.SplitClient(30140)] = 114;
            pathAvailable[TeltanexLayout.SplitClient(30918)] = 115;
            pathAvailable[TeltanexLayout.SplitClient(31196)] = 116;
            // This is the sixth write with 31129, so 112 becomes 117, and only the value-125 line
            // follows it for this key.
            pathAvailable[TeltanexLayout.SplitClient(31129)] = 117;
            pathAvailable[TeltanexLayout.SplitClient(31036)] = 118;
            pathAvailable[TeltanexLayout.SplitClient(31504)] = 119;
            pathAvailable[TeltanexLayout.SplitClient(31360)] = 120;
            pathAvailable[TeltanexLayout.SplitClient(31724)] = 121;
            pathAvailable[TeltanexLayout.SplitClient(32828)] = 122;
            pathAvailable[TeltanexLayout.SplitClient(30997)] = 123;
            pathAvailable[TeltanexLayout.SplitClient(31649)] = 124;
            // This is the last write with 31129. 125 is therefore the value that key holds once
            // the method returns, and the values 95, 97, 109, 111, 112 and 117 are left unused.
            pathAvailable[TeltanexLayout.SplitClient(31129)] = 125;
            pathAvailable[TeltanexLayout.SplitClient(32941)] = 126;
            pathAvailable[TeltanexLayout.SplitClient(32457)] = 127;
            pathAvailable[TeltanexLayout.SplitClient(30779)] = 128;
            pathAvailable[TeltanexLayout.SplitClient(30800)] = 129;
            pathAvailable[TeltanexLayout.SplitClient(30809)] = 130;
            pathAvailable[TeltanexLayout.SplitClient(30878)] = 131;
            pathAvailable[TeltanexLayout.SplitClient(30843)] = 132;
            pathAvailable[TeltanexLayout.SplitClient(31829)] = 133;
            pathAvailable[TeltanexLayout.SplitClient(30863)] = 134;
            pathAvailable[TeltanexLayout.SplitClient(31414)] = 135;
            pathAvailable[TeltanexLayout.SplitClient(32005)] = 136;
            pathAvailable[TeltanexLayout.SplitClient(31522)] = 137;
            pathAvailable[TeltanexLayout.SplitClient(30943)] = 138;
            pathAvailable[TeltanexLayout.SplitClient(31698)] = 139;
            // This repeats the argument 30238 from the value-13 line. As the later write, 140 is
            // what that key holds afterwards, and the dictionary's entry count does not grow.
            pathAvailable[TeltanexLayout.SplitClient(30238)] = 140;
            pathAvailable[TeltanexLayout.SplitClient(31922)] = 141;
            pathAvailable[TeltanexLayout.SplitClient(31371)] = 142;
            pathAvailable[TeltanexLayout.SplitClient(31848)] = 143;
            pathAvailable[TeltanexLayout.SplitClient(31765)] = 144;
            pathAvailable[TeltanexLayout.SplitClient(31899)] = 145;
            pathAvailable[TeltanexLayout.SplitClient(31978)] = 146;
            pathAvailable[TeltanexLayout.SplitClient(31328)] = 147;
            pathAvailable[TeltanexLayout.SplitClient(31719)] = 148;
            pathAvailable[TeltanexLayout.SplitClient(31110)] = 149;
            pathAvailable[TeltanexLayout.SplitClient(31081)] = 150;
            pathAvailable[TeltanexLayout.SplitClient(31440)] = 151;
            pathAvailable[TeltanexLayout.SplitClient(31675)] = 152;
            pathAvailable[TeltanexLayout.SplitClient(31576)] = 153;
            pathAvailable[TeltanexLayout.SplitClient(31223)] = 154;
            pathAvailable[TeltanexLayout.SplitClient(31795)] = 155;
            pathAvailable[TeltanexLayout.SplitClient(31750)] = 156;
            pathAvailable[TeltanexLayout.SplitClient(31872)] = 157;
            pathAvailable[TeltanexLayout.SplitClient(31292)] = 158;
            pathAvailable[TeltanexLayout.SplitClient(32079)] = 159;
            pathAvailable[TeltanexLayout.SplitClient(32024)] = 160;
            pathAvailable[TeltanexLayout.SplitClient(32037)] = 161;
            pathAvailable[TeltanexLayout.SplitClient(32103)] = 162;
            pathAvailable[TeltanexLayout.SplitClient(32060)] = 163;
            pathAvailable[TeltanexLayout.SplitClient(32092)] = 164;
            pathAvailable[TeltanexLayout.SplitClient(31517)] = 165;
            pathAvailable[TeltanexLayout.SplitClient(32116)] = 166;
            pathAvailable[TeltanexLayout.SplitClient(32188)] = 167;
            pathAvailable[TeltanexLayout.SplitClient(32133)] = 168;
            pathAvailable[TeltanexLayout.SplitClient(32146)] = 169;
            pathAvailable[TeltanexLayout.SplitClient(32169)] = 170;
            pathAvailable[TeltanexLayout.SplitClient(32256)] = 171;
            pathAvailable[TeltanexLayout.SplitClient(32201)] = 172;
            pathAvailable[TeltanexLayout.SplitClient(32214)] = 173;
            pathAvailable[TeltanexLayout.SplitClient(32237)] = 174;
            // No key is derived from its value or from its neighbours. Each value comes only from
            // how many writes precede the line, so inserting a line anywhere above shifts every
            // later value by one, for example 175 here would become 176.
            pathAvailable[TeltanexLayout.SplitClient(31743)] = 175;
            pathAvailable[TeltanexLayout.SplitClient(32269)] = 176;
            pathAvailable[TeltanexLayout.SplitClient(32337)] = 177;
            pathAvailable[TeltanexLayout.SplitClient(32282)] = 178;
            pathAvailable[TeltanexLayout.SplitClient(32295)] = 179;
            pathAvailable[TeltanexLayout.SplitClient(32350)] = 180;
            pathAvailable[TeltanexLayout.SplitClient(32318)] = 181;
            pathAvailable[TeltanexLayout.SplitClient(31961)] = 182;
            pathAvailable[TeltanexLayout.SplitClient(31558)] = 183;
            pathAvailable[TeltanexLayout.SplitClient(32431)] = 184;
            pathAvailable[TeltanexLayout.SplitClient(32376)] = 185;
            pathAvailable[TeltanexLayout.SplitClient(32389)] = 186;
            pathAvailable[TeltanexLayout.SplitClient(32412)] = 187;
            pathAvailable[TeltanexLayout.SplitClient(32444)] = 188;
            pathAvailable[TeltanexLayout.SplitClient(31784)] = 189;
            pathAvailable[TeltanexLayout.SplitClient(31654)] = 190;
            pathAvailable[TeltanexLayout.SplitClient(32544)] = 191;
            pathAvailable[TeltanexLayout.SplitClient(32489)] = 192;
            pathAvailable[TeltanexLayout.SplitClient(32502)] = 193;
            pathAvailable[TeltanexLayout.SplitClient(32568)] = 194;
            pathAvailable[TeltanexLayout.SplitClient(32525)] = 195;
            pathAvailable[TeltanexLayout.SplitClient(32557)] = 196;
            pathAvailable[TeltanexLayout.SplitClient(31601)] = 197;
            pathAvailable[TeltanexLayout.SplitClient(32581)] = 198;
            pathAvailable[TeltanexLayout.SplitClient(32653)] = 199;
            pathAvailable[TeltanexLayout.SplitClient(32598)] = 200;
            pathAvailable[TeltanexLayout.SplitClient(32611)] = 201;
            pathAvailable[TeltanexLayout.SplitClient(32634)] = 202;
            pathAvailable[TeltanexLayout.SplitClient(32721)] = 203;
            pathAvailable[TeltanexLayout.SplitClient(32666)] = 204;
            pathAvailable[TeltanexLayout.SplitClient(32679)] = 205;
            pathAvailable[TeltanexLayout.SplitClient(32702)] = 206;
            pathAvailable[TeltanexLayout.SplitClient(31954)] = 207;
            pathAvailable[TeltanexLayout.SplitClient(32734)] = 208;
            pathAvailable[TeltanexLayout.SplitClient(32802)] = 209;
            pathAvailable[TeltanexLayout.SplitClient(32747)] = 210;
            // This is the last write, giving 223 writes with values 0 to 222. If SplitClient
            // returns equal strings for equal arguments, the six repeated 31129 calls and the one
            // repeated 30238 call leave at most 216 entries. The values 13, 95, 97, 109, 111, 112
            // and 117 are then absent, so the stored values are not a gap-free range.
            pathAvailable[TeltanexLayout.SplitClient(32760)] = 211;
            pathAvailable[TeltanexLayout.SplitClient(32815)] = 212;
            pathAvailable[TeltanexLayout.SplitClient(32783)] = 213;
            pathAvailable[TeltanexLayout.SplitClient(31816)] = 214;
            pathAvailable[TeltanexLayout.SplitClient(31636)] = 215;
            pathAvailable[TeltanexLayout.SplitClient(32896)] = 216;
            pathAvailable[TeltanexLayout.SplitClient(32841)] = 217;
            pathAvailable[TeltanexLayout.SplitClient(32854)] = 218;
            pathAvailable[TeltanexLayout.SplitClient(32877)] = 219;
            pathAvailable[TeltanexLayout.SplitClient(32909)] = 220;
            pathAvailable[TeltanexLayout.SplitClient(31861)] = 221;
            pathAvailable[TeltanexLayout.SplitClient(32922)] = 222;
        }
    }
}
