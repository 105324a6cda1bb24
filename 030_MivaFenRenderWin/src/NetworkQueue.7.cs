/*
 * Builds a string-to-integer lookup in the shared static field timerID, using as each key the
 * string that TeltanexLayout.SplitClient returns for a fixed integer argument. Most statements
 * chain two indexer assignments, so two different keys receive the same code; the rest bind a
 * single key. The method replaces the whole dictionary before filling it, so a lookup sees these
 * entries only after CloneDisk has run, and a second call rebuilds the table from scratch. Several
 * SplitClient arguments occur twice with different codes, so the last write decides the stored
 * value.
 */
using System.Collections.Generic;

using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal partial class NetworkQueue : DirectorySite
    {
        /// <summary>
        /// Fills the static table that maps each key from TeltanexLayout.SplitClient to a code in
        /// 0–94 or 129–222. Later assignments overwrite earlier ones for the same key, so statement
        /// order is part of the result. Reordering lines, or moving a later duplicate above its
        /// earlier use, changes which code a key ends up with.
        /// </summary>
        private static void CloneDisk()
        {
            // A fresh dictionary is created rather than cleared, so any entries placed in timerID
            // before this call are dropped and every key below starts absent. CloneDisk is static
            // and names timerID directly, so the field is static and one table serves every
            // NetworkQueue instance. The parameterless constructor compares string keys by default
            // string equality, which is ordinal and case-sensitive. The indexer setter used
            // throughout adds a missing key or replaces an existing one without throwing, which is
            // why repeated keys below overwrite silently. A null key would throw
            // ArgumentNullException.
            timerID = new Dictionary<string, int>();
            // The first block assigns codes in strict ascending order from 0, one statement per
            // code. A statement with a single key means that only one key carries that code.
            timerID[TeltanexLayout.SplitClient(30031)] = 0;
            timerID[TeltanexLayout.SplitClient(30042)] = 1;
            // In a chained assignment C# evaluates the left indexer's argument first, so
            // SplitClient(37112) is called before SplitClient(30055). The right-hand entry is
            // stored first, and its value, 2, then flows into the left entry. Both keys end up
            // with 2; if the two calls returned the same string, the dictionary would hold one
            // entry with 2.
            timerID[TeltanexLayout.SplitClient(37112)] = timerID[TeltanexLayout.SplitClient(30055)] = 2;
            timerID[TeltanexLayout.SplitClient(30072)] = 3;
            timerID[TeltanexLayout.SplitClient(37131)] = timerID[TeltanexLayout.SplitClient(30093)] = 4;
            timerID[TeltanexLayout.SplitClient(30106)] = 5;
            timerID[TeltanexLayout.SplitClient(30121)] = 6;
            timerID[TeltanexLayout.SplitClient(37154)] = timerID[TeltanexLayout.SplitClient(30895)] = 7;
            timerID[TeltanexLayout.SplitClient(30161)] = 8;
            timerID[TeltanexLayout.SplitClient(30180)] = 9;
            timerID[TeltanexLayout.SplitClient(37171)] = timerID[TeltanexLayout.SplitClient(30201)] = 10;
            timerID[TeltanexLayout.SplitClient(30218)] = 11;
            timerID[TeltanexLayout.SplitClient(30227)] = 12;
            // SplitClient(30238) is called again further down for code 141. If it yields the same
            // string both times, the later write wins and that key ends at 141, leaving code 13
            // reachable only through the key from SplitClient(31943).
            timerID[TeltanexLayout.SplitClient(31943)] = timerID[TeltanexLayout.SplitClient(30238)] = 13;
            timerID[TeltanexLayout.SplitClient(30251)] = 14;
            timerID[TeltanexLayout.SplitClient(30264)] = 15;
            timerID[TeltanexLayout.SplitClient(30275)] = 16;
            timerID[TeltanexLayout.SplitClient(30284)] = 17;
            timerID[TeltanexLayout.SplitClient(30291)] = 18;
            timerID[TeltanexLayout.SplitClient(30298)] = 19;
            timerID[TeltanexLayout.SplitClient(30309)] = 20;
            timerID[TeltanexLayout.SplitClient(30318)] = 21;
            timerID[TeltanexLayout.SplitClient(30327)] = 22;
            timerID[TeltanexLayout.SplitClient(30334)] = 23;
            timerID[TeltanexLayout.SplitClient(30345)] = 24;
            timerID[TeltanexLayout.SplitClient(30356)] = 25;
            timerID[TeltanexLayout.SplitClient(30365)] = 26;
            timerID[TeltanexLayout.SplitClient(30376)] = 27;
            timerID[TeltanexLayout.SplitClient(30395)] = 28;
            timerID[TeltanexLayout.SplitClient(30404)] = 29;
            timerID[TeltanexLayout.SplitClient(30415)] = 30;
            timerID[TeltanexLayout.SplitClient(30430)] = 31;
            // From 32 onward nearly every code gets two keys, each chain adding up to two entries.
            // Before 91 the only single-key codes are 59, 61 and 63.
            timerID[TeltanexLayout.SplitClient(37196)] = timerID[TeltanexLayout.SplitClient(30447)] = 32;
            timerID[TeltanexLayout.SplitClient(37215)] = timerID[TeltanexLayout.SplitClient(30452)] = 33;
            timerID[TeltanexLayout.SplitClient(37226)] = timerID[TeltanexLayout.SplitClient(30455)] = 34;
            timerID[TeltanexLayout.SplitClient(37235)] = timerID[TeltanexLayout.SplitClient(30458)] = 35;
            timerID[TeltanexLayout.SplitClient(36876)] = timerID[TeltanexLayout.SplitClient(30461)] = 36;
            timerID[TeltanexLayout.SplitClient(37242)] = timerID[TeltanexLayout.SplitClient(30464)] = 37;
            timerID[TeltanexLayout.SplitClient(37257)] = timerID[TeltanexLayout.SplitClient(30467)] = 38;
            timerID[TeltanexLayout.SplitClient(37264)] = timerID[TeltanexLayout.SplitClient(30470)] = 39;
            timerID[TeltanexLayout.SplitClient(37275)] = timerID[TeltanexLayout.SplitClient(30473)] = 40;
            timerID[TeltanexLayout.SplitClient(37282)] = timerID[TeltanexLayout.SplitClient(30476)] = 41;
            timerID[TeltanexLayout.SplitClient(37291)] = timerID[TeltanexLayout.SplitClient(30479)] = 42;
            timerID[TeltanexLayout.SplitClient(37304)] = timerID[TeltanexLayout.SplitClient(30482)] = 43;
            timerID[TeltanexLayout.SplitClient(37315)] = timerID[TeltanexLayout.SplitClient(30485)] = 44;
            timerID[TeltanexLayout.SplitClient(37328)] = timerID[TeltanexLayout.SplitClient(30488)] = 45;
            timerID[TeltanexLayout.SplitClient(37333)] = timerID[TeltanexLayout.SplitClient(30491)] = 46;
            timerID[TeltanexLayout.SplitClient(37338)] = timerID[TeltanexLayout.SplitClient(30494)] = 47;
            timerID[TeltanexLayout.SplitClient(37353)] = timerID[TeltanexLayout.SplitClient(30497)] = 48;
            timerID[TeltanexLayout.SplitClient(37358)] = timerID[TeltanexLayout.SplitClient(30500)] = 49;
            timerID[TeltanexLayout.SplitClient(37369)] = timerID[TeltanexLayout.SplitClient(30503)] = 50;
            timerID[TeltanexLayout.SplitClient(37376)] = timerID[TeltanexLayout.SplitClient(30506)] = 51;
            timerID[TeltanexLayout.SplitClient(37387)] = timerID[TeltanexLayout.SplitClient(30509)] = 52;
            timerID[TeltanexLayout.SplitClient(37394)] = timerID[TeltanexLayout.SplitClient(30512)] = 53;
            timerID[TeltanexLayout.SplitClient(37409)] = timerID[TeltanexLayout.SplitClient(30515)] = 54;
            timerID[TeltanexLayout.SplitClient(36827)] = timerID[TeltanexLayout.SplitClient(30518)] = 55;
            timerID[TeltanexLayout.SplitClient(37422)] = timerID[TeltanexLayout.SplitClient(29961)] = 56;
            timerID[TeltanexLayout.SplitClient(37427)] = timerID[TeltanexLayout.SplitClient(30521)] = 57;
            timerID[TeltanexLayout.SplitClient(37434)] = timerID[TeltanexLayout.SplitClient(30524)] = 58;
            timerID[TeltanexLayout.SplitClient(30527)] = 59;
            timerID[TeltanexLayout.SplitClient(37443)] = timerID[TeltanexLayout.SplitClient(30550)] = 60;
            timerID[TeltanexLayout.SplitClient(30569)] = 61;
            timerID[TeltanexLayout.SplitClient(37462)] = timerID[TeltanexLayout.SplitClient(30594)] = 62;
            timerID[TeltanexLayout.SplitClient(30617)] = 63;
            timerID[TeltanexLayout.SplitClient(37489)] = timerID[TeltanexLayout.SplitClient(31317)] = 64;
            timerID[TeltanexLayout.SplitClient(37508)] = timerID[TeltanexLayout.SplitClient(30657)] = 65;
            timerID[TeltanexLayout.SplitClient(37519)] = timerID[TeltanexLayout.SplitClient(30660)] = 66;
            timerID[TeltanexLayout.SplitClient(37528)] = timerID[TeltanexLayout.SplitClient(29970)] = 67;
            timerID[TeltanexLayout.SplitClient(37535)] = timerID[TeltanexLayout.SplitClient(28759)] = 68;
            timerID[TeltanexLayout.SplitClient(37546)] = timerID[TeltanexLayout.SplitClient(30663)] = 69;
            timerID[TeltanexLayout.SplitClient(37561)] = timerID[TeltanexLayout.SplitClient(30666)] = 70;
            timerID[TeltanexLayout.SplitClient(37568)] = timerID[TeltanexLayout.SplitClient(29157)] = 71;
            timerID[TeltanexLayout.SplitClient(37579)] = timerID[TeltanexLayout.SplitClient(29979)] = 72;
            timerID[TeltanexLayout.SplitClient(37586)] = timerID[TeltanexLayout.SplitClient(30669)] = 73;
            timerID[TeltanexLayout.SplitClient(37595)] = timerID[TeltanexLayout.SplitClient(30672)] = 74;
            timerID[TeltanexLayout.SplitClient(37604)] = timerID[TeltanexLayout.SplitClient(30675)] = 75;
            timerID[TeltanexLayout.SplitClient(37615)] = timerID[TeltanexLayout.SplitClient(29967)] = 76;
            // SplitClient(31719) is reused below for code 149. If it returns the same string, the
            // entry set to 77 here is overwritten with 149, and code 77 is then held only by the
            // key from SplitClient(29964). Moving this statement after the 149 one would reverse
            // that outcome, leaving the key at 77.
            timerID[TeltanexLayout.SplitClient(31719)] = timerID[TeltanexLayout.SplitClient(29964)] = 77;
            timerID[TeltanexLayout.SplitClient(37628)] = timerID[TeltanexLayout.SplitClient(30678)] = 78;
            timerID[TeltanexLayout.SplitClient(37633)] = timerID[TeltanexLayout.SplitClient(30681)] = 79;
            timerID[TeltanexLayout.SplitClient(36805)] = timerID[TeltanexLayout.SplitClient(30684)] = 80;
            timerID[TeltanexLayout.SplitClient(37648)] = timerID[TeltanexLayout.SplitClient(30687)] = 81;
            timerID[TeltanexLayout.SplitClient(37659)] = timerID[TeltanexLayout.SplitClient(30690)] = 82;
            timerID[TeltanexLayout.SplitClient(37666)] = timerID[TeltanexLayout.SplitClient(30693)] = 83;
            timerID[TeltanexLayout.SplitClient(37677)] = timerID[TeltanexLayout.SplitClient(30696)] = 84;
            timerID[TeltanexLayout.SplitClient(37684)] = timerID[TeltanexLayout.SplitClient(30699)] = 85;
            timerID[TeltanexLayout.SplitClient(37699)] = timerID[TeltanexLayout.SplitClient(29973)] = 86;
            timerID[TeltanexLayout.SplitClient(37712)] = timerID[TeltanexLayout.SplitClient(30702)] = 87;
            timerID[TeltanexLayout.SplitClient(37723)] = timerID[TeltanexLayout.SplitClient(30705)] = 88;

            timerID[TeltanexLayout.SplitClient(37728)] = timerID[TeltanexLayout.SplitClient(29976)] = 89;
            timerID[TeltanexLayout.SplitClient(37735)] = timerID[TeltanexLayout.SplitClient(30708)] = 90;
            // Codes 91 to 93 each bind one key, and 94 then closes the low range with a pair.
            timerID[TeltanexLayout.SplitClient(30711)] = 91;
            timerID[TeltanexLayout.SplitClient(30730)] = 92;
            timerID[TeltanexLayout.SplitClient(30737)] = 93;

            timerID[TeltanexLayout.SplitClient(37744)] = timerID[TeltanexLayout.SplitClient(30758)] = 94;
            // The codes jump from 94 straight to 129, so no statement in this method stores any
            // value from 95 through 128, and a lookup in this table never returns one.
            timerID[TeltanexLayout.SplitClient(37759)] = timerID[TeltanexLayout.SplitClient(30779)] = 129;
            timerID[TeltanexLayout.SplitClient(37776)] = timerID[TeltanexLayout.SplitClient(30800)] = 130;
            timerID[TeltanexLayout.SplitClient(36704)] = timerID[TeltanexLayout.SplitClient(30809)] = 131;
            timerID[TeltanexLayout.SplitClient(30826)] = timerID[TeltanexLayout.SplitClient(30878)] = 132;
            timerID[TeltanexLayout.SplitClient(36687)] = timerID[TeltanexLayout.SplitClient(30843)] = 133;
            timerID[TeltanexLayout.SplitClient(30850)] = timerID[TeltanexLayout.SplitClient(31829)] = 134;
            timerID[TeltanexLayout.SplitClient(37789)] = timerID[TeltanexLayout.SplitClient(30863)] = 135;
            timerID[TeltanexLayout.SplitClient(37798)] = timerID[TeltanexLayout.SplitClient(31414)] = 136;
            timerID[TeltanexLayout.SplitClient(37813)] = timerID[TeltanexLayout.SplitClient(32005)] = 137;
            timerID[TeltanexLayout.SplitClient(37824)] = timerID[TeltanexLayout.SplitClient(31522)] = 138;
            timerID[TeltanexLayout.SplitClient(37835)] = timerID[TeltanexLayout.SplitClient(30943)] = 139;
            // SplitClient(31698) sets 140 here but comes back later as the left key of code 184.
            // If both calls produce the same string, that entry ends at 184 and code 140 keeps
            // only the key from SplitClient(37854).
            timerID[TeltanexLayout.SplitClient(37854)] = timerID[TeltanexLayout.SplitClient(31698)] = 140;
            // This is the second use of SplitClient(30238). Because it comes after the code 13
            // statement, it decides that key's final value, 141. The key from SplitClient(37873)
            // in the same chain is not repeated, so it keeps 141 in any case.
            timerID[TeltanexLayout.SplitClient(37873)] = timerID[TeltanexLayout.SplitClient(30238)] = 141;
            timerID[TeltanexLayout.SplitClient(37888)] = timerID[TeltanexLayout.SplitClient(31922)] = 142;
            timerID[TeltanexLayout.SplitClient(37909)] = timerID[TeltanexLayout.SplitClient(31371)] = 143;
            // Codes 144 and 145 bind only one key each, breaking the run of pairs in the high
            // range.
            timerID[TeltanexLayout.SplitClient(31848)] = 144;
            timerID[TeltanexLayout.SplitClient(31765)] = 145;
            timerID[TeltanexLayout.SplitClient(37928)] = timerID[TeltanexLayout.SplitClient(31899)] = 146;
            timerID[TeltanexLayout.SplitClient(36723)] = timerID[TeltanexLayout.SplitClient(31978)] = 147;
            // SplitClient(31961) receives 148 here and 183 further down. After the method returns,
            // that key holds 183 if both calls produce the same string, and code 148 remains only
            // under SplitClient(31328).
            timerID[TeltanexLayout.SplitClient(31961)] = timerID[TeltanexLayout.SplitClient(31328)] = 148;
            // Second use of SplitClient(31719). As the later write it overrides the 77 stored in
            // the low block, so in that case the key reads 149 once the method ends.
            timerID[TeltanexLayout.SplitClient(37941)] = timerID[TeltanexLayout.SplitClient(31719)] = 149;
            timerID[TeltanexLayout.SplitClient(36748)] = timerID[TeltanexLayout.SplitClient(31110)] = 150;
            timerID[TeltanexLayout.SplitClient(31129)] = timerID[TeltanexLayout.SplitClient(31081)] = 151;
            // SplitClient(31816) gets 152 here and 215 near the end, and the later value wins.
            // Code 152 then keeps only the key from SplitClient(31440).
            timerID[TeltanexLayout.SplitClient(31816)] = timerID[TeltanexLayout.SplitClient(31440)] = 152;
            timerID[TeltanexLayout.SplitClient(36670)] = timerID[TeltanexLayout.SplitClient(31675)] = 153;
            timerID[TeltanexLayout.SplitClient(37966)] = timerID[TeltanexLayout.SplitClient(31576)] = 154;
            timerID[TeltanexLayout.SplitClient(36853)] = timerID[TeltanexLayout.SplitClient(31223)] = 155;
            timerID[TeltanexLayout.SplitClient(31252)] = timerID[TeltanexLayout.SplitClient(31795)] = 156;
            timerID[TeltanexLayout.SplitClient(37989)] = timerID[TeltanexLayout.SplitClient(31750)] = 157;
            timerID[TeltanexLayout.SplitClient(38012)] = timerID[TeltanexLayout.SplitClient(31872)] = 158;
            timerID[TeltanexLayout.SplitClient(38037)] = timerID[TeltanexLayout.SplitClient(31292)] = 159;
            timerID[TeltanexLayout.SplitClient(38066)] = timerID[TeltanexLayout.SplitClient(32079)] = 160;
            timerID[TeltanexLayout.SplitClient(38077)] = timerID[TeltanexLayout.SplitClient(32024)] = 161;
            timerID[TeltanexLayout.SplitClient(38094)] = timerID[TeltanexLayout.SplitClient(32037)] = 162;
            timerID[TeltanexLayout.SplitClient(38111)] = timerID[TeltanexLayout.SplitClient(32103)] = 163;
            timerID[TeltanexLayout.SplitClient(38134)] = timerID[TeltanexLayout.SplitClient(32060)] = 164;
            timerID[TeltanexLayout.SplitClient(38163)] = timerID[TeltanexLayout.SplitClient(32092)] = 165;
            timerID[TeltanexLayout.SplitClient(38184)] = timerID[TeltanexLayout.SplitClient(31517)] = 166;
            timerID[TeltanexLayout.SplitClient(38201)] = timerID[TeltanexLayout.SplitClient(32116)] = 167;
            timerID[TeltanexLayout.SplitClient(38226)] = timerID[TeltanexLayout.SplitClient(32188)] = 168;
            timerID[TeltanexLayout.SplitClient(38237)] = timerID[TeltanexLayout.SplitClient(32133)] = 169;
            timerID[TeltanexLayout.SplitClient(38266)] = timerID[TeltanexLayout.SplitClient(32146)] = 170;
            timerID[TeltanexLayout.SplitClient(38295)] = timerID[TeltanexLayout.SplitClient(32169)] = 171;
            timerID[TeltanexLayout.SplitClient(38314)] = timerID[TeltanexLayout.SplitClient(32256)] = 172;
            timerID[TeltanexLayout.SplitClient(38339)] = timerID[TeltanexLayout.SplitClient(32201)] = 173;
            timerID[TeltanexLayout.SplitClient(38364)] = timerID[TeltanexLayout.SplitClient(32214)] = 174;
            timerID[TeltanexLayout.SplitClient(38379)] = timerID[TeltanexLayout.SplitClient(32237)] = 175;
            timerID[TeltanexLayout.SplitClient(38400)] = timerID[TeltanexLayout.SplitClient(31743)] = 176;
            timerID[TeltanexLayout.SplitClient(38411)] = timerID[TeltanexLayout.SplitClient(32269)] = 177;
            timerID[TeltanexLayout.SplitClient(38428)] = timerID[TeltanexLayout.SplitClient(32337)] = 178;
            timerID[TeltanexLayout.SplitClient(38455)] = timerID[TeltanexLayout.SplitClient(32282)] = 179;
            timerID[TeltanexLayout.SplitClient(38484)] = timerID[TeltanexLayout.SplitClient(32295)] = 180;
            timerID[TeltanexLayout.SplitClient(36790)] = timerID[TeltanexLayout.SplitClient(32350)] = 181;
            timerID[TeltanexLayout.SplitClient(36838)] = timerID[TeltanexLayout.SplitClient(32318)] = 182;
            // Later write for SplitClient(31961), replacing its earlier 148 with 183.
            timerID[TeltanexLayout.SplitClient(38513)] = timerID[TeltanexLayout.SplitClient(31961)] = 183;
            // Later write for SplitClient(31698), replacing 140 with 184. Its partner,
            // SplitClient(31558), is used only here.
            timerID[TeltanexLayout.SplitClient(31698)] = timerID[TeltanexLayout.SplitClient(31558)] = 184;
            timerID[TeltanexLayout.SplitClient(38528)] = timerID[TeltanexLayout.SplitClient(32431)] = 185;
            timerID[TeltanexLayout.SplitClient(38549)] = timerID[TeltanexLayout.SplitClient(32376)] = 186;
            timerID[TeltanexLayout.SplitClient(38568)] = timerID[TeltanexLayout.SplitClient(32389)] = 187;
            timerID[TeltanexLayout.SplitClient(38593)] = timerID[TeltanexLayout.SplitClient(32412)] = 188;
            timerID[TeltanexLayout.SplitClient(38618)] = timerID[TeltanexLayout.SplitClient(32444)] = 189;
            timerID[TeltanexLayout.SplitClient(38639)] = timerID[TeltanexLayout.SplitClient(31784)] = 190;
            timerID[TeltanexLayout.SplitClient(38666)] = timerID[TeltanexLayout.SplitClient(31654)] = 191;
            timerID[TeltanexLayout.SplitClient(36920)] = timerID[TeltanexLayout.SplitClient(32544)] = 192;
            timerID[TeltanexLayout.SplitClient(38691)] = timerID[TeltanexLayout.SplitClient(32489)] = 193;
            timerID[TeltanexLayout.SplitClient(38710)] = timerID[TeltanexLayout.SplitClient(32502)] = 194;
            timerID[TeltanexLayout.SplitClient(38735)] = timerID[TeltanexLayout.SplitClient(32568)] = 195;
            timerID[TeltanexLayout.SplitClient(38762)] = timerID[TeltanexLayout.SplitClient(32525)] = 196;
            timerID[TeltanexLayout.SplitClient(36771)] = timerID[TeltanexLayout.SplitClient(32557)] = 197;
            timerID[TeltanexLayout.SplitClient(38789)] = timerID[TeltanexLayout.SplitClient(31601)] = 198;
            timerID[TeltanexLayout.SplitClient(38812)] = timerID[TeltanexLayout.SplitClient(32581)] = 199;
            timerID[TeltanexLayout.SplitClient(38835)] = timerID[TeltanexLayout.SplitClient(32653)] = 200;
            timerID[TeltanexLayout.SplitClient(38858)] = timerID[TeltanexLayout.SplitClient(32598)] = 201;
            timerID[TeltanexLayout.SplitClient(38885)] = timerID[TeltanexLayout.SplitClient(32611)] = 202;
            timerID[TeltanexLayout.SplitClient(38912)] = timerID[TeltanexLayout.SplitClient(32634)] = 203;
            timerID[TeltanexLayout.SplitClient(38939)] = timerID[TeltanexLayout.SplitClient(32721)] = 204;
            timerID[TeltanexLayout.SplitClient(38962)] = timerID[TeltanexLayout.SplitClient(32666)] = 205;
            timerID[TeltanexLayout.SplitClient(38987)] = timerID[TeltanexLayout.SplitClient(32679)] = 206;
            timerID[TeltanexLayout.SplitClient(39010)] = timerID[TeltanexLayout.SplitClient(32702)] = 207;
            // Code 208 has a single key, the last such break in the otherwise paired high range.
            timerID[TeltanexLayout.SplitClient(31954)] = 208;
            timerID[TeltanexLayout.SplitClient(39025)] = timerID[TeltanexLayout.SplitClient(32734)] = 209;
            timerID[TeltanexLayout.SplitClient(36810)] = timerID[TeltanexLayout.SplitClient(32802)] = 210;
            timerID[TeltanexLayout.SplitClient(39046)] = timerID[TeltanexLayout.SplitClient(32747)] = 211;
            timerID[TeltanexLayout.SplitClient(39067)] = timerID[TeltanexLayout.SplitClient(32760)] = 212;
            timerID[TeltanexLayout.SplitClient(39088)] = timerID[TeltanexLayout.SplitClient(32815)] = 213;
            timerID[TeltanexLayout.SplitClient(39109)] = timerID[TeltanexLayout.SplitClient(32783)] = 214;
            // Later write for SplitClient(31816), which moves its entry from 152 to 215.
            timerID[TeltanexLayout.SplitClient(39134)] = timerID[TeltanexLayout.SplitClient(31816)] = 215;
            timerID[TeltanexLayout.SplitClient(39159)] = timerID[TeltanexLayout.SplitClient(31636)] = 216;
            timerID[TeltanexLayout.SplitClient(39184)] = timerID[TeltanexLayout.SplitClient(32896)] = 217;
            timerID[TeltanexLayout.SplitClient(39213)] = timerID[TeltanexLayout.SplitClient(32841)] = 218;
            timerID[TeltanexLayout.SplitClient(39242)] = timerID[TeltanexLayout.SplitClient(32854)] = 219;
            timerID[TeltanexLayout.SplitClient(39271)] = timerID[TeltanexLayout.SplitClient(32877)] = 220;
            timerID[TeltanexLayout.SplitClient(39296)] = timerID[TeltanexLayout.SplitClient(32909)] = 221;
            // The last statement stores 222, the highest code in the table. A statement added
            // after it leaves the earlier values unchanged unless it reuses one of the keys above,
            // in which case the new statement's code wins.
            timerID[TeltanexLayout.SplitClient(39323)] = timerID[TeltanexLayout.SplitClient(31861)] = 222;
        }
    }
}
