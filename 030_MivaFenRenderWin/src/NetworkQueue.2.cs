/*
 * Sets up part of NetworkQueue, a DirectorySite subclass, with two per-instance starting values
 * and a shared static table that turns strings into small integer codes. The constructor runs the
 * base constructor first and then sets two fields. ResolveStub fills the static field
 * syncObjectHeader from scratch on each call. It asks TeltanexLayout.SplitClient for one string
 * per numeric id and gives each string the code 0 through 222, in line order. Code elsewhere that
 * reads syncObjectHeader sees whatever table the latest ResolveStub call built. Before the first
 * call it sees the field's default.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Security;
using System.Resources;

namespace MivaFen.Render.Win
{
    internal partial class NetworkQueue : DirectorySite
    {
        /// <summary>
        /// Calls DirectorySite's parameterless constructor before running its own body. The two
        /// assignments below therefore happen after the base class has finished its setup. They are
        /// the values the instance holds when construction returns, unless later code changes them.
        /// </summary>
        internal NetworkQueue() : base()
        {
            // Assigned in the constructor body rather than in a field initializer. C# runs field
            // initializers before the base constructor and constructor bodies after it, so code
            // that runs inside DirectorySite's constructor would still see the field's earlier
            // value, not 2048.
            this.keywordsDisposed = 2048;
            // Set with the same timing as the line above. Nothing in this code ties 256 to the
            // 2048 above, so either constant can be changed on its own without breaking a check
            // here.
            this.CopyStub = 256;
        }

        /// <summary>
        /// Builds the static name-to-code table from strings that TeltanexLayout.SplitClient returns
        /// for each numeric id. Every call creates a new dictionary and replaces the old one, so
        /// earlier entries never carry over, and any code still holding the old dictionary keeps
        /// the old contents. The keys are the strings SplitClient returns, not the ids, so two ids
        /// that return equal strings end up as one entry.
        /// </summary>
        private static void ResolveStub()
        {
            // The field points at the new, empty dictionary before any entry is added. If a
            // SplitClient call throws partway through, the field keeps a partly filled table, and
            // earlier entries are already gone. No comparer is passed, so string keys are matched
            // by the default ordinal, case-sensitive equality.
            syncObjectHeader = new Dictionary<String, Int32>();
            // Entries are written through the indexer, not Add. A repeated key quietly replaces
            // the earlier value instead of throwing, and a null key from SplitClient would throw
            // ArgumentNullException. Because later writes win, the order of these lines decides
            // which code survives for a shared string.
            syncObjectHeader[TeltanexLayout.SplitClient(30031)] = 0;
            syncObjectHeader[TeltanexLayout.SplitClient(30042)] = 1;
            syncObjectHeader[TeltanexLayout.SplitClient(30055)] = 2;
            syncObjectHeader[TeltanexLayout.SplitClient(30072)] = 3;
            syncObjectHeader[TeltanexLayout.SplitClient(30093)] = 4;
            syncObjectHeader[TeltanexLayout.SplitClient(30106)] = 5;
            syncObjectHeader[TeltanexLayout.SplitClient(30121)] = 6;
            syncObjectHeader[TeltanexLayout.SplitClient(30895)] = 7;
            syncObjectHeader[TeltanexLayout.SplitClient(30161)] = 8;
            syncObjectHeader[TeltanexLayout.SplitClient(30180)] = 9;
            syncObjectHeader[TeltanexLayout.SplitClient(30201)] = 10;
            syncObjectHeader[TeltanexLayout.SplitClient(30218)] = 11;
            syncObjectHeader[TeltanexLayout.SplitClient(30227)] = 12;
            syncObjectHeader[TeltanexLayout.SplitClient(30238)] = 13;
            syncObjectHeader[TeltanexLayout.SplitClient(30251)] = 14;
            syncObjectHeader[TeltanexLayout.SplitClient(30264)] = 15;
            syncObjectHeader[TeltanexLayout.SplitClient(30275)] = 16;
            syncObjectHeader[TeltanexLayout.SplitClient(30284)] = 17;
            syncObjectHeader[TeltanexLayout.SplitClient(30291)] = 18;
            syncObjectHeader[TeltanexLayout.SplitClient(30298)] = 19;
            syncObjectHeader[TeltanexLayout.SplitClient(30309)] = 20;
            syncObjectHeader[TeltanexLayout.SplitClient(30318)] = 21;
            syncObjectHeader[TeltanexLayout.SplitClient(30327)] = 22;
            syncObjectHeader[TeltanexLayout.SplitClient(30334)] = 23;
            syncObjectHeader[TeltanexLayout.SplitClient(30345)] = 24;
            syncObjectHeader[TeltanexLayout.SplitClient(30356)] = 25;
            syncObjectHeader[TeltanexLayout.SplitClient(30365)] = 26;
            syncObjectHeader[TeltanexLayout.SplitClient(30376)] = 27;
            syncObjectHeader[TeltanexLayout.SplitClient(30395)] = 28;
            syncObjectHeader[TeltanexLayout.SplitClient(30404)] = 29;
            syncObjectHeader[TeltanexLayout.SplitClient(30415)] = 30;
            syncObjectHeader[TeltanexLayout.SplitClient(30430)] = 31;
            syncObjectHeader[TeltanexLayout.SplitClient(30447)] = 32;
            // From here to code 55, the ids rise by 3 per line (30452, 30455, ... 30518) while the
            // codes rise by 1. This shows that each code comes only from its line's position and
            // is never computed from the id.
            syncObjectHeader[TeltanexLayout.SplitClient(30452)] = 33;
            syncObjectHeader[TeltanexLayout.SplitClient(30455)] = 34;
            syncObjectHeader[TeltanexLayout.SplitClient(30458)] = 35;
            syncObjectHeader[TeltanexLayout.SplitClient(30461)] = 36;
            syncObjectHeader[TeltanexLayout.SplitClient(30464)] = 37;
            syncObjectHeader[TeltanexLayout.SplitClient(30467)] = 38;
            syncObjectHeader[TeltanexLayout.SplitClient(30470)] = 39;
            syncObjectHeader[TeltanexLayout.SplitClient(30473)] = 40;
            syncObjectHeader[TeltanexLayout.SplitClient(30476)] = 41;
            syncObjectHeader[TeltanexLayout.SplitClient(30479)] = 42;
            syncObjectHeader[TeltanexLayout.SplitClient(30482)] = 43;
            syncObjectHeader[TeltanexLayout.SplitClient(30485)] = 44;
            syncObjectHeader[TeltanexLayout.SplitClient(30488)] = 45;
            syncObjectHeader[TeltanexLayout.SplitClient(30491)] = 46;
            syncObjectHeader[TeltanexLayout.SplitClient(30494)] = 47;
            syncObjectHeader[TeltanexLayout.SplitClient(30497)] = 48;
            syncObjectHeader[TeltanexLayout.SplitClient(30500)] = 49;
            syncObjectHeader[TeltanexLayout.SplitClient(30503)] = 50;
            syncObjectHeader[TeltanexLayout.SplitClient(30506)] = 51;
            syncObjectHeader[TeltanexLayout.SplitClient(30509)] = 52;
            syncObjectHeader[TeltanexLayout.SplitClient(30512)] = 53;
            syncObjectHeader[TeltanexLayout.SplitClient(30515)] = 54;
            syncObjectHeader[TeltanexLayout.SplitClient(30518)] = 55;
            // The id order breaks here: 29961 sits between 30518 and 30521, yet it still gets the
            // next code, 56. A maintainer who sorts these lines by id would renumber the codes and
            // change what every later lookup returns.
            syncObjectHeader[TeltanexLayout.SplitClient(29961)] = 56;
            syncObjectHeader[TeltanexLayout.SplitClient(30521)] = 57;
            syncObjectHeader[TeltanexLayout.SplitClient(30524)] = 58;
            syncObjectHeader[TeltanexLayout.SplitClient(30527)] = 59;
            syncObjectHeader[TeltanexLayout.SplitClient(30550)] = 60;
            syncObjectHeader[TeltanexLayout.SplitClient(30569)] = 61;
            syncObjectHeader[TeltanexLayout.SplitClient(30594)] = 62;
            syncObjectHeader[TeltanexLayout.SplitClient(30617)] = 63;
            syncObjectHeader[TeltanexLayout.SplitClient(31317)] = 64;
            syncObjectHeader[TeltanexLayout.SplitClient(30657)] = 65;
            syncObjectHeader[TeltanexLayout.SplitClient(30660)] = 66;
            syncObjectHeader[TeltanexLayout.SplitClient(29970)] = 67;
            syncObjectHeader[TeltanexLayout.SplitClient(28759)] = 68;
            syncObjectHeader[TeltanexLayout.SplitClient(30663)] = 69;
            syncObjectHeader[TeltanexLayout.SplitClient(30666)] = 70;
            syncObjectHeader[TeltanexLayout.SplitClient(29157)] = 71;
            syncObjectHeader[TeltanexLayout.SplitClient(29979)] = 72;
            syncObjectHeader[TeltanexLayout.SplitClient(30669)] = 73;
            syncObjectHeader[TeltanexLayout.SplitClient(30672)] = 74;
            syncObjectHeader[TeltanexLayout.SplitClient(30675)] = 75;
            syncObjectHeader[TeltanexLayout.SplitClient(29967)] = 76;
            syncObjectHeader[TeltanexLayout.SplitClient(29964)] = 77;
            syncObjectHeader[TeltanexLayout.SplitClient(30678)] = 78;
            syncObjectHeader[TeltanexLayout.SplitClient(30681)] = 79;
            syncObjectHeader[TeltanexLayout.SplitClient(30684)] = 80;
            syncObjectHeader[TeltanexLayout.SplitClient(30687)] = 81;
            syncObjectHeader[TeltanexLayout.SplitClient(30690)] = 82;
            syncObjectHeader[TeltanexLayout.SplitClient(30693)] = 83;
            syncObjectHeader[TeltanexLayout.SplitClient(30696)] = 84;
            syncObjectHeader[TeltanexLayout.SplitClient(30699)] = 85;
            syncObjectHeader[TeltanexLayout.SplitClient(29973)] = 86;
            syncObjectHeader[TeltanexLayout.SplitClient(30702)] = 87;
            syncObjectHeader[TeltanexLayout.SplitClient(30705)] = 88;
            syncObjectHeader[TeltanexLayout.SplitClient(29976)] = 89;
            syncObjectHeader[TeltanexLayout.SplitClient(30708)] = 90;
            syncObjectHeader[TeltanexLayout.SplitClient(30711)] = 91;
            syncObjectHeader[TeltanexLayout.SplitClient(30730)] = 92;
            syncObjectHeader[TeltanexLayout.SplitClient(30737)] = 93;
            syncObjectHeader[TeltanexLayout.SplitClient(30758)] = 94;
            // Id 31129 is passed here for code 95 and again for 97, 109, 111, 112, 117 and 125. If
            // SplitClient returns the same string each time for one id, each later line overwrites
            // this entry. After the method ends, that key maps to 125, and 95 is not stored as a
            // value at all.
            syncObjectHeader[TeltanexLayout.SplitClient(31129)] = 95;
            syncObjectHeader[TeltanexLayout.SplitClient(37103)] = 96;
            syncObjectHeader[TeltanexLayout.SplitClient(31129)] = 97;
            syncObjectHeader[TeltanexLayout.SplitClient(31142)] = 98;
            syncObjectHeader[TeltanexLayout.SplitClient(30850)] = 99;
            syncObjectHeader[TeltanexLayout.SplitClient(31171)] = 100;
            syncObjectHeader[TeltanexLayout.SplitClient(31252)] = 101;
            syncObjectHeader[TeltanexLayout.SplitClient(31049)] = 102;
            syncObjectHeader[TeltanexLayout.SplitClient(31062)] = 103;
            syncObjectHeader[TeltanexLayout.SplitClient(31339)] = 104;
            syncObjectHeader[TeltanexLayout.SplitClient(31269)] = 105;
            syncObjectHeader[TeltanexLayout.SplitClient(32363)] = 106;
            syncObjectHeader[TeltanexLayout.SplitClient(30970)] = 107;
            syncObjectHeader[TeltanexLayout.SplitClient(31571)] = 108;
            // Third use of id 31129. Code 109 replaces 97 for that key and is itself replaced by
            // the next line that passes 31129.
            syncObjectHeader[TeltanexLayout.SplitClient(31129)] = 109;
            syncObjectHeader[TeltanexLayout.SplitClient(32476)] = 110;
            syncObjectHeader[TeltanexLayout.SplitClient(31129)] = 111;
            syncObjectHeader[TeltanexLayout.SplitClient(31129)] = 112;
            syncObjectHeader[TeltanexLayout.SplitClient(30638)] = 113;
            syncObjectHeader[TeltanexLayout.SplitClient(30140)] = 114;
            syncObjectHeader[TeltanexLayout.SplitClient(30918)] = 115;
            syncObjectHeader[TeltanexLayout.SplitClient(31196)] = 116;
            syncObjectHeader[TeltanexLayout.SplitClient(31129)] = 117;
            syncObjectHeader[TeltanexLayout.SplitClient(31036)] = 118;
            syncObjectHeader[TeltanexLayout.SplitClient(31504)] = 119;
            syncObjectHeader[TeltanexLayout.SplitClient(31360)] = 120;
            syncObjectHeader[TeltanexLayout.SplitClient(31724)] = 121;
            syncObjectHeader[TeltanexLayout.SplitClient(32828)] = 122;
            syncObjectHeader[TeltanexLayout.SplitClient(30997)] = 123;
            syncObjectHeader[TeltanexLayout.SplitClient(31649)] = 124;
            // Last use of id 31129, so 125 is the code that stands for its string. The earlier
            // codes 95, 97, 109, 111, 112 and 117 written for the same key no longer appear
            // anywhere in the finished table.
            syncObjectHeader[TeltanexLayout.SplitClient(31129)] = 125;
            syncObjectHeader[TeltanexLayout.SplitClient(32941)] = 126;
            syncObjectHeader[TeltanexLayout.SplitClient(32457)] = 127;
            syncObjectHeader[TeltanexLayout.SplitClient(30779)] = 128;
            syncObjectHeader[TeltanexLayout.SplitClient(30800)] = 129;
            syncObjectHeader[TeltanexLayout.SplitClient(30809)] = 130;
            syncObjectHeader[TeltanexLayout.SplitClient(30878)] = 131;
            syncObjectHeader[TeltanexLayout.SplitClient(30843)] = 132;
            syncObjectHeader[TeltanexLayout.SplitClient(31829)] = 133;
            syncObjectHeader[TeltanexLayout.SplitClient(30863)] = 134;
            syncObjectHeader[TeltanexLayout.SplitClient(31414)] = 135;
            syncObjectHeader[TeltanexLayout.SplitClient(32005)] = 136;
            syncObjectHeader[TeltanexLayout.SplitClient(31522)] = 137;
            syncObjectHeader[TeltanexLayout.SplitClient(30943)] = 138;
            syncObjectHeader[TeltanexLayout.SplitClient(31698)] = 139;
            // Id 30238 was already given code 13 near the top. This write replaces it, so that
            // string looks up as 140, and 13 is left with no key unless another string maps to it.
            syncObjectHeader[TeltanexLayout.SplitClient(30238)] = 140;
            syncObjectHeader[TeltanexLayout.SplitClient(31922)] = 141;
            syncObjectHeader[TeltanexLayout.SplitClient(31371)] = 142;
            syncObjectHeader[TeltanexLayout.SplitClient(31848)] = 143;
            syncObjectHeader[TeltanexLayout.SplitClient(31765)] = 144;
            syncObjectHeader[TeltanexLayout.SplitClient(31899)] = 145;
            syncObjectHeader[TeltanexLayout.SplitClient(31978)] = 146;
            syncObjectHeader[TeltanexLayout.SplitClient(31328)] = 147;
            syncObjectHeader[TeltanexLayout.SplitClient(31719)] = 148;
            syncObjectHeader[TeltanexLayout.SplitClient(31110)] = 149;
            syncObjectHeader[TeltanexLayout.SplitClient(31081)] = 150;
            syncObjectHeader[TeltanexLayout.SplitClient(31440)] = 151;
            syncObjectHeader[TeltanexLayout.SplitClient(31675)] = 152;
            syncObjectHeader[TeltanexLayout.SplitClient(31576)] = 153;
            syncObjectHeader[TeltanexLayout.SplitClient(31223)] = 154;
            syncObjectHeader[TeltanexLayout.SplitClient(31795)] = 155;
            syncObjectHeader[TeltanexLayout.SplitClient(31750)] = 156;
            syncObjectHeader[TeltanexLayout.SplitClient(31872)] = 157;
            syncObjectHeader[TeltanexLayout.SplitClient(31292)] = 158;
            syncObjectHeader[TeltanexLayout.SplitClient(32079)] = 159;
            syncObjectHeader[TeltanexLayout.SplitClient(32024)] = 160;
            syncObjectHeader[TeltanexLayout.SplitClient(32037)] = 161;
            syncObjectHeader[TeltanexLayout.SplitClient(32103)] = 162;
            syncObjectHeader[TeltanexLayout.SplitClient(32060)] = 163;
            syncObjectHeader[TeltanexLayout.SplitClient(32092)] = 164;
            syncObjectHeader[TeltanexLayout.SplitClient(31517)] = 165;
            syncObjectHeader[TeltanexLayout.SplitClient(32116)] = 166;
            syncObjectHeader[TeltanexLayout.SplitClient(32188)] = 167;
            syncObjectHeader[TeltanexLayout.SplitClient(32133)] = 168;
            syncObjectHeader[TeltanexLayout.SplitClient(32146)] = 169;
            syncObjectHeader[TeltanexLayout.SplitClient(32169)] = 170;
            syncObjectHeader[TeltanexLayout.SplitClient(32256)] = 171;
            syncObjectHeader[TeltanexLayout.SplitClient(32201)] = 172;
            syncObjectHeader[TeltanexLayout.SplitClient(32214)] = 173;
            syncObjectHeader[TeltanexLayout.SplitClient(32237)] = 174;
            syncObjectHeader[TeltanexLayout.SplitClient(31743)] = 175;
            syncObjectHeader[TeltanexLayout.SplitClient(32269)] = 176;
            syncObjectHeader[TeltanexLayout.SplitClient(32337)] = 177;
            syncObjectHeader[TeltanexLayout.SplitClient(32282)] = 178;
            syncObjectHeader[TeltanexLayout.SplitClient(32295)] = 179;
            syncObjectHeader[TeltanexLayout.SplitClient(32350)] = 180;
            syncObjectHeader[TeltanexLayout.SplitClient(32318)] = 181;
            syncObjectHeader[TeltanexLayout.SplitClient(31961)] = 182;
            syncObjectHeader[TeltanexLayout.SplitClient(31558)] = 183;
            syncObjectHeader[TeltanexLayout.SplitClient(32431)] = 184;
            syncObjectHeader[TeltanexLayout.SplitClient(32376)] = 185;
            syncObjectHeader[TeltanexLayout.SplitClient(32389)] = 186;
            syncObjectHeader[TeltanexLayout.SplitClient(32412)] = 187;
            syncObjectHeader[TeltanexLayout.SplitClient(32444)] = 188;
            syncObjectHeader[TeltanexLayout.SplitClient(31784)] = 189;
            syncObjectHeader[TeltanexLayout.SplitClient(31654)] = 190;
            syncObjectHeader[TeltanexLayout.SplitClient(32544)] = 191;
            syncObjectHeader[TeltanexLayout.SplitClient(32489)] = 192;
            syncObjectHeader[TeltanexLayout.SplitClient(32502)] = 193;
            syncObjectHeader[TeltanexLayout.SplitClient(32568)] = 194;
            syncObjectHeader[TeltanexLayout.SplitClient(32525)] = 195;
            syncObjectHeader[TeltanexLayout.SplitClient(32557)] = 196;
            syncObjectHeader[TeltanexLayout.SplitClient(31601)] = 197;
            syncObjectHeader[TeltanexLayout.SplitClient(32581)] = 198;
            syncObjectHeader[TeltanexLayout.SplitClient(32653)] = 199;
            syncObjectHeader[TeltanexLayout.SplitClient(32598)] = 200;
            syncObjectHeader[TeltanexLayout.SplitClient(32611)] = 201;
            syncObjectHeader[TeltanexLayout.SplitClient(32634)] = 202;
            syncObjectHeader[TeltanexLayout.SplitClient(32721)] = 203;
            syncObjectHeader[TeltanexLayout.SplitClient(32666)] = 204;
            syncObjectHeader[TeltanexLayout.SplitClient(32679)] = 205;
            syncObjectHeader[TeltanexLayout.SplitClient(32702)] = 206;
            syncObjectHeader[TeltanexLayout.SplitClient(31954)] = 207;
            syncObjectHeader[TeltanexLayout.SplitClient(32734)] = 208;
            syncObjectHeader[TeltanexLayout.SplitClient(32802)] = 209;
            syncObjectHeader[TeltanexLayout.SplitClient(32747)] = 210;
            syncObjectHeader[TeltanexLayout.SplitClient(32760)] = 211;
            syncObjectHeader[TeltanexLayout.SplitClient(32815)] = 212;
            syncObjectHeader[TeltanexLayout.SplitClient(32783)] = 213;
            syncObjectHeader[TeltanexLayout.SplitClient(31816)] = 214;
            syncObjectHeader[TeltanexLayout.SplitClient(31636)] = 215;
            syncObjectHeader[TeltanexLayout.SplitClient(32896)] = 216;
            syncObjectHeader[TeltanexLayout.SplitClient(32841)] = 217;
            syncObjectHeader[TeltanexLayout.SplitClient(32854)] = 218;
            syncObjectHeader[TeltanexLayout.SplitClient(32877)] = 219;
            syncObjectHeader[TeltanexLayout.SplitClient(32909)] = 220;
            syncObjectHeader[TeltanexLayout.SplitClient(31861)] = 221;
            // Last entry, so codes run from 0 to 222 in 223 writes. The repeats of 31129 (seven
            // writes, one key) and 30238 (two writes, one key) cost at least seven entries, so the
            // finished dictionary holds at most 216 keys. It holds fewer if other ids also return
            // equal strings.
            syncObjectHeader[TeltanexLayout.SplitClient(32922)] = 222;
		}
	}
}
