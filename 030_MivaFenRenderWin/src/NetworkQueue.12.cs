/*
 * Fills the shared static fontCount table of NetworkQueue by pairing each name that
 * TeltanexLayout.SplitClient returns for a number with an integer code. SaveResource is private
 * and static, so only code inside NetworkQueue can run it, and it hands back nothing: its result
 * is read through the static field. Because that field is static, every NetworkQueue instance sees
 * the same table, and each run swaps in a new one for all of them. Some numbers are passed to
 * SplitClient on more than one line, so the finished table holds fewer names than there are lines.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class NetworkQueue : DirectorySite
    {
        /// <summary>
        /// Builds a fresh table mapping glyph names to codes in the range 0 to 223, replacing any
        /// earlier table instead of adding to it. Each name comes from TeltanexLayout.SplitClient
        /// with a fixed number. The indexer is used rather than Add, so a name produced twice never
        /// throws; the later line overwrites the earlier code. The order of the lines therefore
        /// decides the final table, and moving a repeated line changes which code that name ends
        /// with.
        /// </summary>
        private static void SaveResource()
        {
            // The field points at the new dictionary before any entry is written. If a SplitClient
            // call throws, or returns null so the indexer throws ArgumentNullException, the
            // remaining lines never run and fontCount keeps only the codes set so far. The default
            // string comparer is ordinal and case sensitive, so a lookup must match a name
            // exactly.
            NetworkQueue.fontCount = new Dictionary<string, int>();
            // Codes are literals, not counted from position: each value from 0 to 223 appears on
            // exactly one line, in ascending order. Moving a line keeps its code, adding one means
            // choosing a code by hand, and writing the same code on two lines would give two names
            // one value. Reading with the indexer a name that no line set throws
            // KeyNotFoundException, so callers that may ask for an absent name need TryGetValue or
            // ContainsKey.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30031)] = 0;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30042)] = 1;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30055)] = 2;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30072)] = 3;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30093)] = 4;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30106)] = 5;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30121)] = 6;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30895)] = 7;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30161)] = 8;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30180)] = 9;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30201)] = 10;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30218)] = 11;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30227)] = 12;
            // SplitClient(30238) is called again on the line for code 140. If it returns the same
            // name both times, that later write wins, so this name ends with 140, and no key keeps
            // 13 because no other line assigns 13.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30238)] = 13;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30251)] = 14;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30264)] = 15;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30275)] = 16;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30284)] = 17;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30291)] = 18;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30298)] = 19;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30309)] = 20;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30318)] = 21;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30327)] = 22;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30334)] = 23;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30345)] = 24;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30356)] = 25;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30365)] = 26;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30376)] = 27;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30395)] = 28;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30404)] = 29;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30415)] = 30;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30430)] = 31;
            // From here through code 55 the numbers passed rise by three per line. Nothing relies
            // on that pattern: each line stands alone, and only a repeated number changes the
            // outcome.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30447)] = 32;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30452)] = 33;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30455)] = 34;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30458)] = 35;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30461)] = 36;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30464)] = 37;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30467)] = 38;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30470)] = 39;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30473)] = 40;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30476)] = 41;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30479)] = 42;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30482)] = 43;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30485)] = 44;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30488)] = 45;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30491)] = 46;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30494)] = 47;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30497)] = 48;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30500)] = 49;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30503)] = 50;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30506)] = 51;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30509)] = 52;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30512)] = 53;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30515)] = 54;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30518)] = 55;
            // Numbers are not passed in ascending order overall, as this one below its neighbours
            // shows. That order has no effect; only the relative order of lines that repeat a
            // number decides the final codes.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29961)] = 56;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30521)] = 57;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30524)] = 58;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30527)] = 59;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30550)] = 60;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30569)] = 61;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30594)] = 62;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30617)] = 63;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31317)] = 64;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30657)] = 65;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30660)] = 66;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29970)] = 67;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(28759)] = 68;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30663)] = 69;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30666)] = 70;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29157)] = 71;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29979)] = 72;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30669)] = 73;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30672)] = 74;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30675)] = 75;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29967)] = 76;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29964)] = 77;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30678)] = 78;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30681)] = 79;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30684)] = 80;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30687)] = 81;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30690)] = 82;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30693)] = 83;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30696)] = 84;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30699)] = 85;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29973)] = 86;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30702)] = 87;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30705)] = 88;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(29976)] = 89;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30708)] = 90;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30711)] = 91;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30730)] = 92;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30737)] = 93;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30758)] = 94;
            // First of seven lines passing 31129, with codes 95, 97, 109, 111, 112, 117 and 125.
            // If SplitClient returns one name for one number, each write replaces the one before.
            // Only 125 survives, and 95, 97, 109, 111, 112 and 117 end with no name mapped to
            // them.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31129)] = 95;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(37103)] = 96;
            // Second use of 31129; a later line replaces 97, so the table never keeps it.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31129)] = 97;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31142)] = 98;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30850)] = 99;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31171)] = 100;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31252)] = 101;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31049)] = 102;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31062)] = 103;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31339)] = 104;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31269)] = 105;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32363)] = 106;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30970)] = 107;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31571)] = 108;
            // Third use of 31129; 109 is replaced further down.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31129)] = 109;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32476)] = 110;
            // Fourth and fifth uses of 31129 run back to back, so 112 replaces 111 at once, and a
            // later line replaces both.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31129)] = 111;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31129)] = 112;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30638)] = 113;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30140)] = 114;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30918)] = 115;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31196)] = 116;
            // Sixth use of 31129; removing the final use at code 125 would leave this name with
            // 117.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31129)] = 117;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31036)] = 118;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31504)] = 119;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31360)] = 120;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31724)] = 121;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32828)] = 122;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30997)] = 123;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31649)] = 124;
            // Last line passing 31129, so 125 is the value that name finally holds. Moving any
            // earlier 31129 line below this one would change the result to the moved line's code.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31129)] = 125;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32941)] = 126;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32457)] = 127;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30779)] = 128;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30800)] = 129;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30809)] = 130;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30878)] = 131;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30843)] = 132;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31829)] = 133;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30863)] = 134;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31414)] = 135;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32005)] = 136;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31522)] = 137;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30943)] = 138;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31698)] = 139;
            // Repeats SplitClient(30238), first used for code 13. As the later write, 140 replaces
            // 13 for that name.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(30238)] = 140;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31922)] = 141;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31371)] = 142;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31848)] = 143;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31765)] = 144;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31899)] = 145;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31978)] = 146;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31328)] = 147;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31719)] = 148;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31110)] = 149;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31081)] = 150;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31440)] = 151;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31675)] = 152;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31576)] = 153;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31223)] = 154;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31795)] = 155;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31750)] = 156;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31872)] = 157;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31292)] = 158;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32079)] = 159;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32024)] = 160;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32037)] = 161;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32103)] = 162;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32060)] = 163;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32092)] = 164;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31517)] = 165;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32116)] = 166;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32188)] = 167;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32133)] = 168;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32146)] = 169;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32169)] = 170;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32256)] = 171;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32201)] = 172;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32214)] = 173;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32237)] = 174;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31743)] = 175;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32269)] = 176;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32337)] = 177;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32282)] = 178;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32295)] = 179;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32350)] = 180;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32318)] = 181;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31961)] = 182;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31558)] = 183;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32431)] = 184;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32376)] = 185;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32389)] = 186;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32412)] = 187;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32444)] = 188;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31784)] = 189;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31654)] = 190;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32544)] = 191;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32489)] = 192;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32502)] = 193;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32568)] = 194;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32525)] = 195;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32557)] = 196;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31601)] = 197;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32581)] = 198;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32653)] = 199;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32598)] = 200;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32611)] = 201;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32634)] = 202;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32721)] = 203;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32666)] = 204;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32679)] = 205;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32702)] = 206;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31954)] = 207;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32734)] = 208;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32802)] = 209;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32747)] = 210;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32760)] = 211;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32815)] = 212;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32783)] = 213;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31816)] = 214;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31636)] = 215;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32896)] = 216;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32841)] = 217;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32854)] = 218;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32877)] = 219;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32909)] = 220;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31861)] = 221;
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(32922)] = 222;
            // Code 223 is the highest written, yet the table holds at most 217 keys: 224 lines,
            // less six repeats of 31129 and one of 30238. It holds fewer still if different
            // numbers yield equal names. Count is therefore not the highest code plus one, and
            // codes 13, 95, 97, 109, 111, 112 and 117 have no key.
            NetworkQueue.fontCount[TeltanexLayout.SplitClient(31943)] = 223;
        }
    }
}
