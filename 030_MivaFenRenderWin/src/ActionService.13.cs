/*
 * Fills the static versionDisposed lookup with 224 indexer assignments, each keyed by the string
 * that ProjectEventArgs.ConnectActivity returns for a fixed integer argument. The values are the
 * sequential integers 0 through 223, so callers can turn one of those strings into a small index.
 * The field itself is declared elsewhere in ActionService, and SearchPage writes the whole table
 * in one pass. Entries are written with the indexer rather than Add, so a key produced more than
 * once keeps only its last value. Callers must not assume that every integer in the range can be
 * reached by a key.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class ActionService : TreeNodeContext
    {
        /// <summary>
        /// Each call builds a fresh dictionary rather than adding to the existing one. A second
        /// call therefore discards every earlier entry, and any code still holding the old instance
        /// keeps seeing the old map. Being private and static, it runs without an instance and can
        /// only be invoked from inside ActionService.
        /// </summary>
        private static void SearchPage()
        {
            // The dictionary uses the default string comparer, so keys match by ordinal,
            // case-sensitive equality. Two ConnectActivity results that differ only in letter case
            // become separate entries.
            versionDisposed = new Dictionary<string, int>();
            // Values follow listing order starting at 0, so a key's value equals its position in
            // this sequence unless a later line writes the same key again. Example: the string
            // returned for 30069 maps to 0, and TryGetValue on that string yields 0.
            versionDisposed[ProjectEventArgs.ConnectActivity(30069)] = 0;
            versionDisposed[ProjectEventArgs.ConnectActivity(30080)] = 1;
            versionDisposed[ProjectEventArgs.ConnectActivity(30093)] = 2;
            versionDisposed[ProjectEventArgs.ConnectActivity(30110)] = 3;
            versionDisposed[ProjectEventArgs.ConnectActivity(30131)] = 4;
            versionDisposed[ProjectEventArgs.ConnectActivity(30144)] = 5;
            versionDisposed[ProjectEventArgs.ConnectActivity(30159)] = 6;
            versionDisposed[ProjectEventArgs.ConnectActivity(30954)] = 7;
            versionDisposed[ProjectEventArgs.ConnectActivity(30199)] = 8;
            versionDisposed[ProjectEventArgs.ConnectActivity(30218)] = 9;
            versionDisposed[ProjectEventArgs.ConnectActivity(30239)] = 10;
            versionDisposed[ProjectEventArgs.ConnectActivity(30256)] = 11;
            versionDisposed[ProjectEventArgs.ConnectActivity(30265)] = 12;
            // Value 13 written here survives only if the later assignment with the same argument
            // 30276 produces a different string; otherwise that key ends at 140.
            versionDisposed[ProjectEventArgs.ConnectActivity(30276)] = 13;
            versionDisposed[ProjectEventArgs.ConnectActivity(30289)] = 14;
            versionDisposed[ProjectEventArgs.ConnectActivity(30302)] = 15;
            versionDisposed[ProjectEventArgs.ConnectActivity(30313)] = 16;
            versionDisposed[ProjectEventArgs.ConnectActivity(30322)] = 17;
            versionDisposed[ProjectEventArgs.ConnectActivity(30329)] = 18;
            versionDisposed[ProjectEventArgs.ConnectActivity(30336)] = 19;
            versionDisposed[ProjectEventArgs.ConnectActivity(30347)] = 20;
            versionDisposed[ProjectEventArgs.ConnectActivity(30356)] = 21;
            versionDisposed[ProjectEventArgs.ConnectActivity(30365)] = 22;
            versionDisposed[ProjectEventArgs.ConnectActivity(30372)] = 23;
            versionDisposed[ProjectEventArgs.ConnectActivity(30383)] = 24;
            versionDisposed[ProjectEventArgs.ConnectActivity(30394)] = 25;
            versionDisposed[ProjectEventArgs.ConnectActivity(30403)] = 26;
            versionDisposed[ProjectEventArgs.ConnectActivity(30414)] = 27;
            versionDisposed[ProjectEventArgs.ConnectActivity(30433)] = 28;
            versionDisposed[ProjectEventArgs.ConnectActivity(30442)] = 29;
            versionDisposed[ProjectEventArgs.ConnectActivity(30453)] = 30;
            versionDisposed[ProjectEventArgs.ConnectActivity(30468)] = 31;
            versionDisposed[ProjectEventArgs.ConnectActivity(30485)] = 32;
            versionDisposed[ProjectEventArgs.ConnectActivity(30490)] = 33;
            versionDisposed[ProjectEventArgs.ConnectActivity(30493)] = 34;
            versionDisposed[ProjectEventArgs.ConnectActivity(30496)] = 35;
            versionDisposed[ProjectEventArgs.ConnectActivity(30499)] = 36;
            versionDisposed[ProjectEventArgs.ConnectActivity(30502)] = 37;
            versionDisposed[ProjectEventArgs.ConnectActivity(30505)] = 38;
            versionDisposed[ProjectEventArgs.ConnectActivity(30508)] = 39;
            versionDisposed[ProjectEventArgs.ConnectActivity(30511)] = 40;
            versionDisposed[ProjectEventArgs.ConnectActivity(30514)] = 41;
            versionDisposed[ProjectEventArgs.ConnectActivity(30517)] = 42;
            versionDisposed[ProjectEventArgs.ConnectActivity(30520)] = 43;
            versionDisposed[ProjectEventArgs.ConnectActivity(30523)] = 44;
            versionDisposed[ProjectEventArgs.ConnectActivity(30526)] = 45;
            versionDisposed[ProjectEventArgs.ConnectActivity(30529)] = 46;
            versionDisposed[ProjectEventArgs.ConnectActivity(30532)] = 47;
            versionDisposed[ProjectEventArgs.ConnectActivity(30535)] = 48;
            versionDisposed[ProjectEventArgs.ConnectActivity(30538)] = 49;
            versionDisposed[ProjectEventArgs.ConnectActivity(30541)] = 50;
            versionDisposed[ProjectEventArgs.ConnectActivity(30544)] = 51;
            versionDisposed[ProjectEventArgs.ConnectActivity(30547)] = 52;
            versionDisposed[ProjectEventArgs.ConnectActivity(30550)] = 53;
            versionDisposed[ProjectEventArgs.ConnectActivity(30553)] = 54;
            versionDisposed[ProjectEventArgs.ConnectActivity(30556)] = 55;
            versionDisposed[ProjectEventArgs.ConnectActivity(30559)] = 56;
            versionDisposed[ProjectEventArgs.ConnectActivity(30562)] = 57;
            versionDisposed[ProjectEventArgs.ConnectActivity(30565)] = 58;
            versionDisposed[ProjectEventArgs.ConnectActivity(30568)] = 59;
            versionDisposed[ProjectEventArgs.ConnectActivity(30591)] = 60;
            versionDisposed[ProjectEventArgs.ConnectActivity(30610)] = 61;
            versionDisposed[ProjectEventArgs.ConnectActivity(30635)] = 62;
            versionDisposed[ProjectEventArgs.ConnectActivity(30658)] = 63;
            versionDisposed[ProjectEventArgs.ConnectActivity(31376)] = 64;
            versionDisposed[ProjectEventArgs.ConnectActivity(30698)] = 65;
            versionDisposed[ProjectEventArgs.ConnectActivity(30701)] = 66;
            versionDisposed[ProjectEventArgs.ConnectActivity(30704)] = 67;
            versionDisposed[ProjectEventArgs.ConnectActivity(28812)] = 68;
            versionDisposed[ProjectEventArgs.ConnectActivity(30707)] = 69;
            versionDisposed[ProjectEventArgs.ConnectActivity(30710)] = 70;
            versionDisposed[ProjectEventArgs.ConnectActivity(29210)] = 71;
            versionDisposed[ProjectEventArgs.ConnectActivity(30713)] = 72;
            versionDisposed[ProjectEventArgs.ConnectActivity(30716)] = 73;
            versionDisposed[ProjectEventArgs.ConnectActivity(30719)] = 74;
            versionDisposed[ProjectEventArgs.ConnectActivity(30722)] = 75;
            versionDisposed[ProjectEventArgs.ConnectActivity(30725)] = 76;
            versionDisposed[ProjectEventArgs.ConnectActivity(30728)] = 77;
            versionDisposed[ProjectEventArgs.ConnectActivity(30731)] = 78;
            versionDisposed[ProjectEventArgs.ConnectActivity(30734)] = 79;
            versionDisposed[ProjectEventArgs.ConnectActivity(30737)] = 80;
            versionDisposed[ProjectEventArgs.ConnectActivity(30740)] = 81;
            versionDisposed[ProjectEventArgs.ConnectActivity(30743)] = 82;
            versionDisposed[ProjectEventArgs.ConnectActivity(30746)] = 83;
            versionDisposed[ProjectEventArgs.ConnectActivity(30749)] = 84;
            versionDisposed[ProjectEventArgs.ConnectActivity(30752)] = 85;
            versionDisposed[ProjectEventArgs.ConnectActivity(30755)] = 86;
            versionDisposed[ProjectEventArgs.ConnectActivity(30758)] = 87;
            versionDisposed[ProjectEventArgs.ConnectActivity(30761)] = 88;
            versionDisposed[ProjectEventArgs.ConnectActivity(30764)] = 89;
            versionDisposed[ProjectEventArgs.ConnectActivity(30767)] = 90;
            versionDisposed[ProjectEventArgs.ConnectActivity(30770)] = 91;
            versionDisposed[ProjectEventArgs.ConnectActivity(30789)] = 92;
            versionDisposed[ProjectEventArgs.ConnectActivity(30796)] = 93;
            versionDisposed[ProjectEventArgs.ConnectActivity(30817)] = 94;
            // The argument 31188 recurs here and in six later assignments, for values 97, 109,
            // 111, 112, 117 and 125. If ConnectActivity returns equal strings for equal arguments,
            // each write replaces the previous one. The key then ends at 125, and values 95, 97,
            // 109, 111, 112 and 117 are held by no key.
            versionDisposed[ProjectEventArgs.ConnectActivity(31188)] = 95;
            versionDisposed[ProjectEventArgs.ConnectActivity(37162)] = 96;
            // Second write for the key from 31188. The indexer replaces 95 with 97 instead of
            // throwing, as Dictionary.Add would on a duplicate key.
            versionDisposed[ProjectEventArgs.ConnectActivity(31188)] = 97;
            versionDisposed[ProjectEventArgs.ConnectActivity(31201)] = 98;
            versionDisposed[ProjectEventArgs.ConnectActivity(30909)] = 99;
            versionDisposed[ProjectEventArgs.ConnectActivity(31230)] = 100;
            versionDisposed[ProjectEventArgs.ConnectActivity(31311)] = 101;
            versionDisposed[ProjectEventArgs.ConnectActivity(31108)] = 102;
            versionDisposed[ProjectEventArgs.ConnectActivity(31121)] = 103;
            versionDisposed[ProjectEventArgs.ConnectActivity(31398)] = 104;
            versionDisposed[ProjectEventArgs.ConnectActivity(31328)] = 105;
            versionDisposed[ProjectEventArgs.ConnectActivity(32422)] = 106;
            versionDisposed[ProjectEventArgs.ConnectActivity(31029)] = 107;
            versionDisposed[ProjectEventArgs.ConnectActivity(31630)] = 108;
            // Another write to the key from 31188. Reordering these lines changes which value that
            // key finally keeps, since the last write in execution order wins.
            versionDisposed[ProjectEventArgs.ConnectActivity(31188)] = 109;
            versionDisposed[ProjectEventArgs.ConnectActivity(32535)] = 110;
            versionDisposed[ProjectEventArgs.ConnectActivity(31188)] = 111;
            versionDisposed[ProjectEventArgs.ConnectActivity(31188)] = 112;
            versionDisposed[ProjectEventArgs.ConnectActivity(30679)] = 113;
            versionDisposed[ProjectEventArgs.ConnectActivity(30178)] = 114;
            versionDisposed[ProjectEventArgs.ConnectActivity(30977)] = 115;
            versionDisposed[ProjectEventArgs.ConnectActivity(31255)] = 116;
            versionDisposed[ProjectEventArgs.ConnectActivity(31188)] = 117;
            versionDisposed[ProjectEventArgs.ConnectActivity(31095)] = 118;
            versionDisposed[ProjectEventArgs.ConnectActivity(31563)] = 119;
            versionDisposed[ProjectEventArgs.ConnectActivity(31419)] = 120;
            versionDisposed[ProjectEventArgs.ConnectActivity(31783)] = 121;
            versionDisposed[ProjectEventArgs.ConnectActivity(32887)] = 122;
            versionDisposed[ProjectEventArgs.ConnectActivity(31056)] = 123;
            versionDisposed[ProjectEventArgs.ConnectActivity(31708)] = 124;
            // Last assignment that uses 31188, so 125 is the value that key holds when the method
            // returns. Moving an entry with this argument below this line would change that.
            versionDisposed[ProjectEventArgs.ConnectActivity(31188)] = 125;
            versionDisposed[ProjectEventArgs.ConnectActivity(33000)] = 126;
            versionDisposed[ProjectEventArgs.ConnectActivity(32516)] = 127;
            versionDisposed[ProjectEventArgs.ConnectActivity(30838)] = 128;
            versionDisposed[ProjectEventArgs.ConnectActivity(30859)] = 129;
            versionDisposed[ProjectEventArgs.ConnectActivity(30868)] = 130;
            versionDisposed[ProjectEventArgs.ConnectActivity(30937)] = 131;
            versionDisposed[ProjectEventArgs.ConnectActivity(30902)] = 132;
            versionDisposed[ProjectEventArgs.ConnectActivity(31888)] = 133;
            versionDisposed[ProjectEventArgs.ConnectActivity(30922)] = 134;
            versionDisposed[ProjectEventArgs.ConnectActivity(31473)] = 135;
            versionDisposed[ProjectEventArgs.ConnectActivity(32064)] = 136;
            versionDisposed[ProjectEventArgs.ConnectActivity(31581)] = 137;
            versionDisposed[ProjectEventArgs.ConnectActivity(31002)] = 138;
            versionDisposed[ProjectEventArgs.ConnectActivity(31757)] = 139;
            // Argument 30276 was already used for value 13 near the top. With equal strings for
            // equal arguments, this write leaves the key at 140, so a lookup expecting 13 gets 140
            // instead.
            versionDisposed[ProjectEventArgs.ConnectActivity(30276)] = 140;
            versionDisposed[ProjectEventArgs.ConnectActivity(31981)] = 141;
            versionDisposed[ProjectEventArgs.ConnectActivity(31430)] = 142;
            versionDisposed[ProjectEventArgs.ConnectActivity(31907)] = 143;
            versionDisposed[ProjectEventArgs.ConnectActivity(31824)] = 144;
            versionDisposed[ProjectEventArgs.ConnectActivity(31958)] = 145;
            versionDisposed[ProjectEventArgs.ConnectActivity(32037)] = 146;
            versionDisposed[ProjectEventArgs.ConnectActivity(31387)] = 147;
            versionDisposed[ProjectEventArgs.ConnectActivity(31778)] = 148;
            versionDisposed[ProjectEventArgs.ConnectActivity(31169)] = 149;
            versionDisposed[ProjectEventArgs.ConnectActivity(31140)] = 150;
            versionDisposed[ProjectEventArgs.ConnectActivity(31499)] = 151;
            versionDisposed[ProjectEventArgs.ConnectActivity(31734)] = 152;
            versionDisposed[ProjectEventArgs.ConnectActivity(31635)] = 153;
            versionDisposed[ProjectEventArgs.ConnectActivity(31282)] = 154;
            versionDisposed[ProjectEventArgs.ConnectActivity(31854)] = 155;
            versionDisposed[ProjectEventArgs.ConnectActivity(31809)] = 156;
            versionDisposed[ProjectEventArgs.ConnectActivity(31931)] = 157;
            versionDisposed[ProjectEventArgs.ConnectActivity(31351)] = 158;
            versionDisposed[ProjectEventArgs.ConnectActivity(32138)] = 159;
            versionDisposed[ProjectEventArgs.ConnectActivity(32083)] = 160;
            versionDisposed[ProjectEventArgs.ConnectActivity(32096)] = 161;
            versionDisposed[ProjectEventArgs.ConnectActivity(32162)] = 162;
            versionDisposed[ProjectEventArgs.ConnectActivity(32119)] = 163;
            versionDisposed[ProjectEventArgs.ConnectActivity(32151)] = 164;
            versionDisposed[ProjectEventArgs.ConnectActivity(31576)] = 165;
            versionDisposed[ProjectEventArgs.ConnectActivity(32175)] = 166;
            versionDisposed[ProjectEventArgs.ConnectActivity(32247)] = 167;
            versionDisposed[ProjectEventArgs.ConnectActivity(32192)] = 168;
            versionDisposed[ProjectEventArgs.ConnectActivity(32205)] = 169;
            versionDisposed[ProjectEventArgs.ConnectActivity(32228)] = 170;
            versionDisposed[ProjectEventArgs.ConnectActivity(32315)] = 171;
            versionDisposed[ProjectEventArgs.ConnectActivity(32260)] = 172;
            versionDisposed[ProjectEventArgs.ConnectActivity(32273)] = 173;
            versionDisposed[ProjectEventArgs.ConnectActivity(32296)] = 174;
            versionDisposed[ProjectEventArgs.ConnectActivity(31802)] = 175;
            versionDisposed[ProjectEventArgs.ConnectActivity(32328)] = 176;
            versionDisposed[ProjectEventArgs.ConnectActivity(32396)] = 177;
            versionDisposed[ProjectEventArgs.ConnectActivity(32341)] = 178;
            versionDisposed[ProjectEventArgs.ConnectActivity(32354)] = 179;
            versionDisposed[ProjectEventArgs.ConnectActivity(32409)] = 180;
            versionDisposed[ProjectEventArgs.ConnectActivity(32377)] = 181;
            versionDisposed[ProjectEventArgs.ConnectActivity(32020)] = 182;
            versionDisposed[ProjectEventArgs.ConnectActivity(31617)] = 183;
            versionDisposed[ProjectEventArgs.ConnectActivity(32490)] = 184;
            versionDisposed[ProjectEventArgs.ConnectActivity(32435)] = 185;
            versionDisposed[ProjectEventArgs.ConnectActivity(32448)] = 186;
            versionDisposed[ProjectEventArgs.ConnectActivity(32471)] = 187;
            versionDisposed[ProjectEventArgs.ConnectActivity(32503)] = 188;
            versionDisposed[ProjectEventArgs.ConnectActivity(31843)] = 189;
            versionDisposed[ProjectEventArgs.ConnectActivity(31713)] = 190;
            versionDisposed[ProjectEventArgs.ConnectActivity(32603)] = 191;
            versionDisposed[ProjectEventArgs.ConnectActivity(32548)] = 192;
            versionDisposed[ProjectEventArgs.ConnectActivity(32561)] = 193;
            versionDisposed[ProjectEventArgs.ConnectActivity(32627)] = 194;
            versionDisposed[ProjectEventArgs.ConnectActivity(32584)] = 195;
            versionDisposed[ProjectEventArgs.ConnectActivity(32616)] = 196;
            versionDisposed[ProjectEventArgs.ConnectActivity(31660)] = 197;
            versionDisposed[ProjectEventArgs.ConnectActivity(32640)] = 198;
            versionDisposed[ProjectEventArgs.ConnectActivity(32712)] = 199;
            versionDisposed[ProjectEventArgs.ConnectActivity(32657)] = 200;
            versionDisposed[ProjectEventArgs.ConnectActivity(32670)] = 201;
            versionDisposed[ProjectEventArgs.ConnectActivity(32693)] = 202;
            versionDisposed[ProjectEventArgs.ConnectActivity(32780)] = 203;
            versionDisposed[ProjectEventArgs.ConnectActivity(32725)] = 204;
            versionDisposed[ProjectEventArgs.ConnectActivity(32738)] = 205;
            versionDisposed[ProjectEventArgs.ConnectActivity(32761)] = 206;
            versionDisposed[ProjectEventArgs.ConnectActivity(32013)] = 207;
            versionDisposed[ProjectEventArgs.ConnectActivity(32793)] = 208;
            versionDisposed[ProjectEventArgs.ConnectActivity(32861)] = 209;
            versionDisposed[ProjectEventArgs.ConnectActivity(32806)] = 210;
            versionDisposed[ProjectEventArgs.ConnectActivity(32819)] = 211;
            versionDisposed[ProjectEventArgs.ConnectActivity(32874)] = 212;
            versionDisposed[ProjectEventArgs.ConnectActivity(32842)] = 213;
            versionDisposed[ProjectEventArgs.ConnectActivity(31875)] = 214;
            versionDisposed[ProjectEventArgs.ConnectActivity(31695)] = 215;
            versionDisposed[ProjectEventArgs.ConnectActivity(32955)] = 216;
            versionDisposed[ProjectEventArgs.ConnectActivity(32900)] = 217;
            versionDisposed[ProjectEventArgs.ConnectActivity(32913)] = 218;
            versionDisposed[ProjectEventArgs.ConnectActivity(32936)] = 219;
            versionDisposed[ProjectEventArgs.ConnectActivity(32968)] = 220;
            versionDisposed[ProjectEventArgs.ConnectActivity(31920)] = 221;
            versionDisposed[ProjectEventArgs.ConnectActivity(32981)] = 222;
            // Final entry, with value 223. Appending a new key with the next integer keeps the
            // values distinct. Reusing an existing ConnectActivity argument would instead
            // overwrite that key's earlier value.
            versionDisposed[ProjectEventArgs.ConnectActivity(32002)] = 223;
        }
    }
}
