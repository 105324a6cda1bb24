/*
 * Fills the static string-to-integer dictionary previousReason with 223 assignments. Each key is
 * whatever TeltanexLayout.SplitClient returns for an integer argument, and each value is a fixed
 * integer, rising by one from 0 to 222 in the order the assignments run. DisposeToolbar takes no
 * input and returns nothing; its only effect is to swap a newly built dictionary into the shared
 * static field. A lookup against previousReason sees these entries only after DisposeToolbar has
 * run, and after each later run it sees a fresh copy.
 */
namespace MivaFen.Render.Win {
    using System.Collections.Generic;
    using System.Resources;
    
    
    internal partial class NetworkQueue : DirectorySite {
        
        /// <summary>
        /// Being static, this touches only static state. Each call creates a new dictionary object
        /// rather than clearing the old one, so a reference taken before the call keeps pointing at
        /// the old entries while the field moves on to the new ones.
        /// </summary>
        private static void DisposeToolbar() {
			// The dictionary uses the default string comparer, so keys match ordinally and
			// case-sensitively, and a lookup string must have exactly the characters SplitClient
			// produced. Because the field gets a new instance instead of being cleared, entries
			// added to the previous dictionary by any other code do not carry over.
			previousReason = new Dictionary<string, int>();
			// Each assignment goes through the indexer. It adds the key if it is absent and
			// replaces the value if the key is already present, so a repeated key never throws. A
			// null return from SplitClient would throw ArgumentNullException and stop the fill
			// partway, after the field already holds the new dictionary. The value on each
			// assignment is its position in this sequence, counting from zero.
			previousReason[TeltanexLayout.SplitClient(30031)] = 0;
			previousReason[TeltanexLayout.SplitClient(30042)] = 1;
			previousReason[TeltanexLayout.SplitClient(30055)] = 2;
			previousReason[TeltanexLayout.SplitClient(30072)] = 3;
			previousReason[TeltanexLayout.SplitClient(30093)] = 4;
			previousReason[TeltanexLayout.SplitClient(30106)] = 5;
			previousReason[TeltanexLayout.SplitClient(30121)] = 6;
			// The arguments to SplitClient do not follow the order of the values. Only the value
			// written on each assignment decides what its key maps to, so reordering these
			// statements changes nothing unless two of them produce the same key.
			previousReason[TeltanexLayout.SplitClient(30895)] = 7;
			previousReason[TeltanexLayout.SplitClient(30161)] = 8;
			previousReason[TeltanexLayout.SplitClient(30180)] = 9;
			previousReason[TeltanexLayout.SplitClient(30201)] = 10;
			previousReason[TeltanexLayout.SplitClient(30218)] = 11;
			previousReason[TeltanexLayout.SplitClient(30227)] = 12;
			// SplitClient(30238) is passed again later with value 140. If equal arguments give
			// equal strings, the later assignment replaces this one, and a lookup for that key
			// returns 140, not 13.
			previousReason[TeltanexLayout.SplitClient(30238)] = 13;
			previousReason[TeltanexLayout.SplitClient(30251)] = 14;
			previousReason[TeltanexLayout.SplitClient(30264)] = 15;
			previousReason[TeltanexLayout.SplitClient(30275)] = 16;
			previousReason[TeltanexLayout.SplitClient(30284)] = 17;
			previousReason[TeltanexLayout.SplitClient(30291)] = 18;
			previousReason[TeltanexLayout.SplitClient(30298)] = 19;
			previousReason[TeltanexLayout.SplitClient(30309)] = 20;
			previousReason[TeltanexLayout.SplitClient(30318)] = 21;
			previousReason[TeltanexLayout.SplitClient(30327)] = 22;
			previousReason[TeltanexLayout.SplitClient(30334)] = 23;
			previousReason[TeltanexLayout.SplitClient(30345)] = 24;
			previousReason[TeltanexLayout.SplitClient(30356)] = 25;
			previousReason[TeltanexLayout.SplitClient(30365)] = 26;
			previousReason[TeltanexLayout.SplitClient(30376)] = 27;
			previousReason[TeltanexLayout.SplitClient(30395)] = 28;
			previousReason[TeltanexLayout.SplitClient(30404)] = 29;
			previousReason[TeltanexLayout.SplitClient(30415)] = 30;
			previousReason[TeltanexLayout.SplitClient(30430)] = 31;
			previousReason[TeltanexLayout.SplitClient(30447)] = 32;
			previousReason[TeltanexLayout.SplitClient(30452)] = 33;
			previousReason[TeltanexLayout.SplitClient(30455)] = 34;
			previousReason[TeltanexLayout.SplitClient(30458)] = 35;
			previousReason[TeltanexLayout.SplitClient(30461)] = 36;
			previousReason[TeltanexLayout.SplitClient(30464)] = 37;
			previousReason[TeltanexLayout.SplitClient(30467)] = 38;
			previousReason[TeltanexLayout.SplitClient(30470)] = 39;
			previousReason[TeltanexLayout.SplitClient(30473)] = 40;
			previousReason[TeltanexLayout.SplitClient(30476)] = 41;
			previousReason[TeltanexLayout.SplitClient(30479)] = 42;
			previousReason[TeltanexLayout.SplitClient(30482)] = 43;
			previousReason[TeltanexLayout.SplitClient(30485)] = 44;
			previousReason[TeltanexLayout.SplitClient(30488)] = 45;
			previousReason[TeltanexLayout.SplitClient(30491)] = 46;
			previousReason[TeltanexLayout.SplitClient(30494)] = 47;
			previousReason[TeltanexLayout.SplitClient(30497)] = 48;
			previousReason[TeltanexLayout.SplitClient(30500)] = 49;
			previousReason[TeltanexLayout.SplitClient(30503)] = 50;
			previousReason[TeltanexLayout.SplitClient(30506)] = 51;
			previousReason[TeltanexLayout.SplitClient(30509)] = 52;
			previousReason[TeltanexLayout.SplitClient(30512)] = 53;
			previousReason[TeltanexLayout.SplitClient(30515)] = 54;
			previousReason[TeltanexLayout.SplitClient(30518)] = 55;
			// The values keep rising by one even where the argument drops far below its
			// neighbours. The value a key gets depends on where its assignment sits in the
			// sequence, not on the size of the argument.
			previousReason[TeltanexLayout.SplitClient(29961)] = 56;
			previousReason[TeltanexLayout.SplitClient(30521)] = 57;
			previousReason[TeltanexLayout.SplitClient(30524)] = 58;
			previousReason[TeltanexLayout.SplitClient(30527)] = 59;
			previousReason[TeltanexLayout.SplitClient(30550)] = 60;
			previousReason[TeltanexLayout.SplitClient(30569)] = 61;
			previousReason[TeltanexLayout.SplitClient(30594)] = 62;
			previousReason[TeltanexLayout.SplitClient(30617)] = 63;
			previousReason[TeltanexLayout.SplitClient(31317)] = 64;
			previousReason[TeltanexLayout.SplitClient(30657)] = 65;
			previousReason[TeltanexLayout.SplitClient(30660)] = 66;
			previousReason[TeltanexLayout.SplitClient(29970)] = 67;
			previousReason[TeltanexLayout.SplitClient(28759)] = 68;
			previousReason[TeltanexLayout.SplitClient(30663)] = 69;
			previousReason[TeltanexLayout.SplitClient(30666)] = 70;
			previousReason[TeltanexLayout.SplitClient(29157)] = 71;
			previousReason[TeltanexLayout.SplitClient(29979)] = 72;
			previousReason[TeltanexLayout.SplitClient(30669)] = 73;
			previousReason[TeltanexLayout.SplitClient(30672)] = 74;
			previousReason[TeltanexLayout.SplitClient(30675)] = 75;
			previousReason[TeltanexLayout.SplitClient(29967)] = 76;
			previousReason[TeltanexLayout.SplitClient(29964)] = 77;
			previousReason[TeltanexLayout.SplitClient(30678)] = 78;
			previousReason[TeltanexLayout.SplitClient(30681)] = 79;
			previousReason[TeltanexLayout.SplitClient(30684)] = 80;
			previousReason[TeltanexLayout.SplitClient(30687)] = 81;
			previousReason[TeltanexLayout.SplitClient(30690)] = 82;
			previousReason[TeltanexLayout.SplitClient(30693)] = 83;
			previousReason[TeltanexLayout.SplitClient(30696)] = 84;
			previousReason[TeltanexLayout.SplitClient(30699)] = 85;
			previousReason[TeltanexLayout.SplitClient(29973)] = 86;
			previousReason[TeltanexLayout.SplitClient(30702)] = 87;
			previousReason[TeltanexLayout.SplitClient(30705)] = 88;
			previousReason[TeltanexLayout.SplitClient(29976)] = 89;
			previousReason[TeltanexLayout.SplitClient(30708)] = 90;
			previousReason[TeltanexLayout.SplitClient(30711)] = 91;
			previousReason[TeltanexLayout.SplitClient(30730)] = 92;
			previousReason[TeltanexLayout.SplitClient(30737)] = 93;
			previousReason[TeltanexLayout.SplitClient(30758)] = 94;
			// SplitClient(31129) is used here with 95 and again with 97, 109, 111, 112, 117 and
			// 125. Trace: the first call inserts the key with 95, and each later call overwrites
			// it. When the method ends, the key holds 125, provided SplitClient returns equal
			// strings for equal arguments, and no key is left holding 95, 97, 109, 111, 112 or
			// 117.
			previousReason[TeltanexLayout.SplitClient(31129)] = 95;
			previousReason[TeltanexLayout.SplitClient(37103)] = 96;
			previousReason[TeltanexLayout.SplitClient(31129)] = 97;
			previousReason[TeltanexLayout.SplitClient(31142)] = 98;
			previousReason[TeltanexLayout.SplitClient(30850)] = 99;
			previousReason[TeltanexLayout.SplitClient(31171)] = 100;
			previousReason[TeltanexLayout.SplitClient(31252)] = 101;
			previousReason[TeltanexLayout.SplitClient(31049)] = 102;
			previousReason[TeltanexLayout.SplitClient(31062)] = 103;
			previousReason[TeltanexLayout.SplitClient(31339)] = 104;
			previousReason[TeltanexLayout.SplitClient(31269)] = 105;
			previousReason[TeltanexLayout.SplitClient(32363)] = 106;
			previousReason[TeltanexLayout.SplitClient(30970)] = 107;
			previousReason[TeltanexLayout.SplitClient(31571)] = 108;
			// This is another write to the SplitClient(31129) key, replacing 97 with 109. It is
			// itself overwritten further down.
			previousReason[TeltanexLayout.SplitClient(31129)] = 109;
			previousReason[TeltanexLayout.SplitClient(32476)] = 110;
			previousReason[TeltanexLayout.SplitClient(31129)] = 111;
			previousReason[TeltanexLayout.SplitClient(31129)] = 112;
			previousReason[TeltanexLayout.SplitClient(30638)] = 113;
			previousReason[TeltanexLayout.SplitClient(30140)] = 114;
			previousReason[TeltanexLayout.SplitClient(30918)] = 115;
			previousReason[TeltanexLayout.SplitClient(31196)] = 116;
			previousReason[TeltanexLayout.SplitClient(31129)] = 117;
			previousReason[TeltanexLayout.SplitClient(31036)] = 118;
			previousReason[TeltanexLayout.SplitClient(31504)] = 119;
			previousReason[TeltanexLayout.SplitClient(31360)] = 120;
			previousReason[TeltanexLayout.SplitClient(31724)] = 121;
			previousReason[TeltanexLayout.SplitClient(32828)] = 122;
			previousReason[TeltanexLayout.SplitClient(30997)] = 123;
			previousReason[TeltanexLayout.SplitClient(31649)] = 124;
			// This is the last assignment that uses SplitClient(31129), so its value, 125, is the
			// one that stays for that key.
			previousReason[TeltanexLayout.SplitClient(31129)] = 125;
			previousReason[TeltanexLayout.SplitClient(32941)] = 126;
			previousReason[TeltanexLayout.SplitClient(32457)] = 127;
			previousReason[TeltanexLayout.SplitClient(30779)] = 128;
			previousReason[TeltanexLayout.SplitClient(30800)] = 129;
			previousReason[TeltanexLayout.SplitClient(30809)] = 130;
			previousReason[TeltanexLayout.SplitClient(30878)] = 131;
			previousReason[TeltanexLayout.SplitClient(30843)] = 132;
			previousReason[TeltanexLayout.SplitClient(31829)] = 133;
			previousReason[TeltanexLayout.SplitClient(30863)] = 134;
			previousReason[TeltanexLayout.SplitClient(31414)] = 135;
			previousReason[TeltanexLayout.SplitClient(32005)] = 136;
			previousReason[TeltanexLayout.SplitClient(31522)] = 137;
			previousReason[TeltanexLayout.SplitClient(30943)] = 138;
			previousReason[TeltanexLayout.SplitClient(31698)] = 139;
			// This is the second use of SplitClient(30238). Its value, 140, replaces the 13 stored
			// earlier for the same key, so lookups for that key return 140.
			previousReason[TeltanexLayout.SplitClient(30238)] = 140;
			previousReason[TeltanexLayout.SplitClient(31922)] = 141;
			previousReason[TeltanexLayout.SplitClient(31371)] = 142;
			previousReason[TeltanexLayout.SplitClient(31848)] = 143;
			previousReason[TeltanexLayout.SplitClient(31765)] = 144;
			previousReason[TeltanexLayout.SplitClient(31899)] = 145;
			previousReason[TeltanexLayout.SplitClient(31978)] = 146;
			previousReason[TeltanexLayout.SplitClient(31328)] = 147;
			previousReason[TeltanexLayout.SplitClient(31719)] = 148;
			previousReason[TeltanexLayout.SplitClient(31110)] = 149;
			previousReason[TeltanexLayout.SplitClient(31081)] = 150;
			previousReason[TeltanexLayout.SplitClient(31440)] = 151;
			previousReason[TeltanexLayout.SplitClient(31675)] = 152;
			previousReason[TeltanexLayout.SplitClient(31576)] = 153;
			previousReason[TeltanexLayout.SplitClient(31223)] = 154;
			previousReason[TeltanexLayout.SplitClient(31795)] = 155;
			previousReason[TeltanexLayout.SplitClient(31750)] = 156;
			previousReason[TeltanexLayout.SplitClient(31872)] = 157;
			previousReason[TeltanexLayout.SplitClient(31292)] = 158;
			previousReason[TeltanexLayout.SplitClient(32079)] = 159;
			previousReason[TeltanexLayout.SplitClient(32024)] = 160;
			previousReason[TeltanexLayout.SplitClient(32037)] = 161;
			previousReason[TeltanexLayout.SplitClient(32103)] = 162;
			previousReason[TeltanexLayout.SplitClient(32060)] = 163;
			previousReason[TeltanexLayout.SplitClient(32092)] = 164;
			previousReason[TeltanexLayout.SplitClient(31517)] = 165;
			previousReason[TeltanexLayout.SplitClient(32116)] = 166;
			previousReason[TeltanexLayout.SplitClient(32188)] = 167;
			previousReason[TeltanexLayout.SplitClient(32133)] = 168;
			previousReason[TeltanexLayout.SplitClient(32146)] = 169;
			previousReason[TeltanexLayout.SplitClient(32169)] = 170;
			previousReason[TeltanexLayout.SplitClient(32256)] = 171;
			previousReason[TeltanexLayout.SplitClient(32201)] = 172;
			previousReason[TeltanexLayout.SplitClient(32214)] = 173;
			previousReason[TeltanexLayout.SplitClient(32237)] = 174;
			previousReason[TeltanexLayout.SplitClient(31743)] = 175;
			previousReason[TeltanexLayout.SplitClient(32269)] = 176;
			previousReason[TeltanexLayout.SplitClient(32337)] = 177;
			previousReason[TeltanexLayout.SplitClient(32282)] = 178;
			previousReason[TeltanexLayout.SplitClient(32295)] = 179;
			previousReason[TeltanexLayout.SplitClient(32350)] = 180;
			previousReason[TeltanexLayout.SplitClient(32318)] = 181;
			previousReason[TeltanexLayout.SplitClient(31961)] = 182;
			previousReason[TeltanexLayout.SplitClient(31558)] = 183;
			previousReason[TeltanexLayout.SplitClient(32431)] = 184;
			previousReason[TeltanexLayout.SplitClient(32376)] = 185;
			previousReason[TeltanexLayout.SplitClient(32389)] = 186;
			previousReason[TeltanexLayout.SplitClient(32412)] = 187;
			previousReason[TeltanexLayout.SplitClient(32444)] = 188;
			// The repeats bound the key count. Seven uses of 31129 and two of 30238 leave at most
			// 223 − 6 − 1 = 216 distinct keys when SplitClient is consistent, even though the
			// values run all the way to 222.
			previousReason[TeltanexLayout.SplitClient(31784)] = 189;
			previousReason[TeltanexLayout.SplitClient(31654)] = 190;
			previousReason[TeltanexLayout.SplitClient(32544)] = 191;
			previousReason[TeltanexLayout.SplitClient(32489)] = 192;
			previousReason[TeltanexLayout.SplitClient(32502)] = 193;
			previousReason[TeltanexLayout.SplitClient(32568)] = 194;
			previousReason[TeltanexLayout.SplitClient(32525)] = 195;
			previousReason[TeltanexLayout.SplitClient(32557)] = 196;
			previousReason[TeltanexLayout.SplitClient(31601)] = 197;
			previousReason[TeltanexLayout.SplitClient(32581)] = 198;
			previousReason[TeltanexLayout.SplitClient(32653)] = 199;
			previousReason[TeltanexLayout.SplitClient(32598)] = 200;
			previousReason[TeltanexLayout.SplitClient(32611)] = 201;
			previousReason[TeltanexLayout.SplitClient(32634)] = 202;
			previousReason[TeltanexLayout.SplitClient(32721)] = 203;
			previousReason[TeltanexLayout.SplitClient(32666)] = 204;
			previousReason[TeltanexLayout.SplitClient(32679)] = 205;
			previousReason[TeltanexLayout.SplitClient(32702)] = 206;
			previousReason[TeltanexLayout.SplitClient(31954)] = 207;
			previousReason[TeltanexLayout.SplitClient(32734)] = 208;
			previousReason[TeltanexLayout.SplitClient(32802)] = 209;
			previousReason[TeltanexLayout.SplitClient(32747)] = 210;
			previousReason[TeltanexLayout.SplitClient(32760)] = 211;
			previousReason[TeltanexLayout.SplitClient(32815)] = 212;
			previousReason[TeltanexLayout.SplitClient(32783)] = 213;
			previousReason[TeltanexLayout.SplitClient(31816)] = 214;
			previousReason[TeltanexLayout.SplitClient(31636)] = 215;
			previousReason[TeltanexLayout.SplitClient(32896)] = 216;
			previousReason[TeltanexLayout.SplitClient(32841)] = 217;
			previousReason[TeltanexLayout.SplitClient(32854)] = 218;
			previousReason[TeltanexLayout.SplitClient(32877)] = 219;
			previousReason[TeltanexLayout.SplitClient(32909)] = 220;
			previousReason[TeltanexLayout.SplitClient(31861)] = 221;
			// This is the last assignment, and 222 is the highest value stored, so every value
			// this method writes lies between 0 and 222. Reading through the indexer with a string
			// that none of these SplitClient calls produced throws KeyNotFoundException, while
			// TryGetValue returns false.
			previousReason[TeltanexLayout.SplitClient(32922)] = 222;
        }
    }
}
