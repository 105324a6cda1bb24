/*
 * Fills a static table that maps strings to integers in one pass. Each key is the string
 * BuilderDesigner.RebuildEmulator returns for a fixed integer argument. Each value is an integer
 * literal, rising by one per line from 0 to 222. The field is pointed at the new, empty dictionary
 * before any entry is written. Code that reads colorEnabled while the method is still running, for
 * example from another thread, therefore sees a partial table. Entries go in through the indexer,
 * so repeated keys never raise an error and the last write for a key sets its value.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class MenuService : WindowTree
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace the dictionary held by
        /// colorEnabled. The method is private, so only MenuService code can call it. Lookups in
        /// colorEnabled depend on it having run: before then the field holds whatever it held
        /// before, which is null unless something else assigned it. A second call discards the
        /// earlier dictionary and builds another one. That one is identical only if RebuildEmulator
        /// returns the same strings for the same arguments.
        /// </summary>
        private static void RegisterGroup()
        {
            // The default string comparer is used, so keys match by exact, case-sensitive ordinal
            // comparison. A string that differs only in letter case or trailing spaces is a
            // different key. No initial capacity is given, so the dictionary grows and rehashes
            // several times during the 223 writes. Assigning the field first means the old table
            // is dropped right away, not when the fill finishes.
            colorEnabled = new Dictionary<string, int>();
            // Each line computes one key and stores one literal value. The indexer set adds the
            // key when it is absent and overwrites the value when it is present, unlike Add, which
            // would throw on a repeat. If RebuildEmulator ever returned null, the indexer would
            // throw ArgumentNullException. The method would stop there, and colorEnabled would
            // keep the entries written up to that line.
            colorEnabled[BuilderDesigner.RebuildEmulator(30069)] = 0;
            colorEnabled[BuilderDesigner.RebuildEmulator(30080)] = 1;
            colorEnabled[BuilderDesigner.RebuildEmulator(30093)] = 2;
            colorEnabled[BuilderDesigner.RebuildEmulator(30110)] = 3;
            colorEnabled[BuilderDesigner.RebuildEmulator(30131)] = 4;
            colorEnabled[BuilderDesigner.RebuildEmulator(30144)] = 5;
            colorEnabled[BuilderDesigner.RebuildEmulator(30159)] = 6;
            colorEnabled[BuilderDesigner.RebuildEmulator(30954)] = 7;
            colorEnabled[BuilderDesigner.RebuildEmulator(30199)] = 8;
            colorEnabled[BuilderDesigner.RebuildEmulator(30218)] = 9;
            colorEnabled[BuilderDesigner.RebuildEmulator(30239)] = 10;
            colorEnabled[BuilderDesigner.RebuildEmulator(30256)] = 11;
            colorEnabled[BuilderDesigner.RebuildEmulator(30265)] = 12;
            colorEnabled[BuilderDesigner.RebuildEmulator(30276)] = 13;
            colorEnabled[BuilderDesigner.RebuildEmulator(30289)] = 14;
            colorEnabled[BuilderDesigner.RebuildEmulator(30302)] = 15;
            colorEnabled[BuilderDesigner.RebuildEmulator(30313)] = 16;
            colorEnabled[BuilderDesigner.RebuildEmulator(30322)] = 17;
            colorEnabled[BuilderDesigner.RebuildEmulator(30329)] = 18;
            colorEnabled[BuilderDesigner.RebuildEmulator(30336)] = 19;
            colorEnabled[BuilderDesigner.RebuildEmulator(30347)] = 20;
            colorEnabled[BuilderDesigner.RebuildEmulator(30356)] = 21;
            colorEnabled[BuilderDesigner.RebuildEmulator(30365)] = 22;
            colorEnabled[BuilderDesigner.RebuildEmulator(30372)] = 23;
            colorEnabled[BuilderDesigner.RebuildEmulator(30383)] = 24;
            colorEnabled[BuilderDesigner.RebuildEmulator(30394)] = 25;
            colorEnabled[BuilderDesigner.RebuildEmulator(30403)] = 26;
            colorEnabled[BuilderDesigner.RebuildEmulator(30414)] = 27;
            colorEnabled[BuilderDesigner.RebuildEmulator(30433)] = 28;
            colorEnabled[BuilderDesigner.RebuildEmulator(30442)] = 29;
            colorEnabled[BuilderDesigner.RebuildEmulator(30453)] = 30;
            colorEnabled[BuilderDesigner.RebuildEmulator(30468)] = 31;
            colorEnabled[BuilderDesigner.RebuildEmulator(30485)] = 32;
            colorEnabled[BuilderDesigner.RebuildEmulator(30490)] = 33;
            colorEnabled[BuilderDesigner.RebuildEmulator(30493)] = 34;
            colorEnabled[BuilderDesigner.RebuildEmulator(30496)] = 35;
            colorEnabled[BuilderDesigner.RebuildEmulator(30499)] = 36;
            colorEnabled[BuilderDesigner.RebuildEmulator(30502)] = 37;
            colorEnabled[BuilderDesigner.RebuildEmulator(30505)] = 38;
            colorEnabled[BuilderDesigner.RebuildEmulator(30508)] = 39;
            colorEnabled[BuilderDesigner.RebuildEmulator(30511)] = 40;
            colorEnabled[BuilderDesigner.RebuildEmulator(30514)] = 41;
            colorEnabled[BuilderDesigner.RebuildEmulator(30517)] = 42;
            colorEnabled[BuilderDesigner.RebuildEmulator(30520)] = 43;
            colorEnabled[BuilderDesigner.RebuildEmulator(30523)] = 44;
            colorEnabled[BuilderDesigner.RebuildEmulator(30526)] = 45;
            colorEnabled[BuilderDesigner.RebuildEmulator(30529)] = 46;
            colorEnabled[BuilderDesigner.RebuildEmulator(30532)] = 47;
            colorEnabled[BuilderDesigner.RebuildEmulator(30535)] = 48;
            colorEnabled[BuilderDesigner.RebuildEmulator(30538)] = 49;
            colorEnabled[BuilderDesigner.RebuildEmulator(30541)] = 50;
            colorEnabled[BuilderDesigner.RebuildEmulator(30544)] = 51;
            colorEnabled[BuilderDesigner.RebuildEmulator(30547)] = 52;
            colorEnabled[BuilderDesigner.RebuildEmulator(30550)] = 53;
            colorEnabled[BuilderDesigner.RebuildEmulator(30553)] = 54;
            colorEnabled[BuilderDesigner.RebuildEmulator(30556)] = 55;
            colorEnabled[BuilderDesigner.RebuildEmulator(30559)] = 56;
            colorEnabled[BuilderDesigner.RebuildEmulator(30562)] = 57;
            colorEnabled[BuilderDesigner.RebuildEmulator(30565)] = 58;
            colorEnabled[BuilderDesigner.RebuildEmulator(30568)] = 59;
            colorEnabled[BuilderDesigner.RebuildEmulator(30591)] = 60;
            colorEnabled[BuilderDesigner.RebuildEmulator(30610)] = 61;
            colorEnabled[BuilderDesigner.RebuildEmulator(30635)] = 62;
            colorEnabled[BuilderDesigner.RebuildEmulator(30658)] = 63;
            // The argument here breaks the rising run of its neighbours, and 28812 and 29210 below
            // do the same. The stored value does not depend on the argument at all: it is the
            // literal on the line. An out-of-order argument therefore changes only which string
            // becomes the key, not the value, which stays 64 here.
            colorEnabled[BuilderDesigner.RebuildEmulator(31376)] = 64;
            colorEnabled[BuilderDesigner.RebuildEmulator(30698)] = 65;
            colorEnabled[BuilderDesigner.RebuildEmulator(30701)] = 66;
            colorEnabled[BuilderDesigner.RebuildEmulator(30704)] = 67;
            colorEnabled[BuilderDesigner.RebuildEmulator(28812)] = 68;
            colorEnabled[BuilderDesigner.RebuildEmulator(30707)] = 69;
            colorEnabled[BuilderDesigner.RebuildEmulator(30710)] = 70;
            colorEnabled[BuilderDesigner.RebuildEmulator(29210)] = 71;
            colorEnabled[BuilderDesigner.RebuildEmulator(30713)] = 72;
            colorEnabled[BuilderDesigner.RebuildEmulator(30716)] = 73;
            colorEnabled[BuilderDesigner.RebuildEmulator(30719)] = 74;
            colorEnabled[BuilderDesigner.RebuildEmulator(30722)] = 75;
            colorEnabled[BuilderDesigner.RebuildEmulator(30725)] = 76;
            colorEnabled[BuilderDesigner.RebuildEmulator(30728)] = 77;
            colorEnabled[BuilderDesigner.RebuildEmulator(30731)] = 78;
            colorEnabled[BuilderDesigner.RebuildEmulator(30734)] = 79;
            colorEnabled[BuilderDesigner.RebuildEmulator(30737)] = 80;
            colorEnabled[BuilderDesigner.RebuildEmulator(30740)] = 81;
            colorEnabled[BuilderDesigner.RebuildEmulator(30743)] = 82;
            colorEnabled[BuilderDesigner.RebuildEmulator(30746)] = 83;
            colorEnabled[BuilderDesigner.RebuildEmulator(30749)] = 84;
            colorEnabled[BuilderDesigner.RebuildEmulator(30752)] = 85;
            colorEnabled[BuilderDesigner.RebuildEmulator(30755)] = 86;
            colorEnabled[BuilderDesigner.RebuildEmulator(30758)] = 87;
            colorEnabled[BuilderDesigner.RebuildEmulator(30761)] = 88;
            colorEnabled[BuilderDesigner.RebuildEmulator(30764)] = 89;
            colorEnabled[BuilderDesigner.RebuildEmulator(30767)] = 90;
            colorEnabled[BuilderDesigner.RebuildEmulator(30770)] = 91;
            colorEnabled[BuilderDesigner.RebuildEmulator(30789)] = 92;
            colorEnabled[BuilderDesigner.RebuildEmulator(30796)] = 93;
            colorEnabled[BuilderDesigner.RebuildEmulator(30817)] = 94;
            // Argument 31188 first appears here with value 95. It is passed again for values 97,
            // 109, 111, 112, 117 and 125. If equal arguments give equal strings, each later line
            // overwrites this entry.
            colorEnabled[BuilderDesigner.RebuildEmulator(31188)] = 95;
            colorEnabled[BuilderDesigner.RebuildEmulator(37162)] = 96;
            // Second use of argument 31188. If it yields the same key as the line for 95, the
            // value changes from 95 to 97 and 95 is no longer stored under any key. A lookup of
            // that string returns whatever the last such line wrote, not this one.
            colorEnabled[BuilderDesigner.RebuildEmulator(31188)] = 97;
            colorEnabled[BuilderDesigner.RebuildEmulator(31201)] = 98;
            colorEnabled[BuilderDesigner.RebuildEmulator(30909)] = 99;
            colorEnabled[BuilderDesigner.RebuildEmulator(31230)] = 100;
            colorEnabled[BuilderDesigner.RebuildEmulator(31311)] = 101;
            colorEnabled[BuilderDesigner.RebuildEmulator(31108)] = 102;
            colorEnabled[BuilderDesigner.RebuildEmulator(31121)] = 103;
            colorEnabled[BuilderDesigner.RebuildEmulator(31398)] = 104;
            colorEnabled[BuilderDesigner.RebuildEmulator(31328)] = 105;
            colorEnabled[BuilderDesigner.RebuildEmulator(32422)] = 106;
            colorEnabled[BuilderDesigner.RebuildEmulator(31029)] = 107;
            colorEnabled[BuilderDesigner.RebuildEmulator(31630)] = 108;
            // Third use of argument 31188, with value 109. The same overwrite rule applies: under
            // that assumption, 109 replaces 97, and the two lines below replace it again with 111
            // and then 112.
            colorEnabled[BuilderDesigner.RebuildEmulator(31188)] = 109;
            colorEnabled[BuilderDesigner.RebuildEmulator(32535)] = 110;
            colorEnabled[BuilderDesigner.RebuildEmulator(31188)] = 111;
            colorEnabled[BuilderDesigner.RebuildEmulator(31188)] = 112;
            colorEnabled[BuilderDesigner.RebuildEmulator(30679)] = 113;
            colorEnabled[BuilderDesigner.RebuildEmulator(30178)] = 114;
            colorEnabled[BuilderDesigner.RebuildEmulator(30977)] = 115;
            colorEnabled[BuilderDesigner.RebuildEmulator(31255)] = 116;
            colorEnabled[BuilderDesigner.RebuildEmulator(31188)] = 117;
            colorEnabled[BuilderDesigner.RebuildEmulator(31095)] = 118;
            colorEnabled[BuilderDesigner.RebuildEmulator(31563)] = 119;
            colorEnabled[BuilderDesigner.RebuildEmulator(31419)] = 120;
            colorEnabled[BuilderDesigner.RebuildEmulator(31783)] = 121;
            colorEnabled[BuilderDesigner.RebuildEmulator(32887)] = 122;
            colorEnabled[BuilderDesigner.RebuildEmulator(31056)] = 123;
            colorEnabled[BuilderDesigner.RebuildEmulator(31708)] = 124;
            // Last use of argument 31188. Under the equal-strings assumption, the key ends mapped
            // to 125. Then 95, 97, 109, 111, 112 and 117 each appear nowhere as values, and those
            // six lines add no entries. Moving this line above the others would change the final
            // value to whichever 31188 line came last. The values are literals, so reordering
            // never renumbers them.
            colorEnabled[BuilderDesigner.RebuildEmulator(31188)] = 125;
            colorEnabled[BuilderDesigner.RebuildEmulator(33000)] = 126;
            colorEnabled[BuilderDesigner.RebuildEmulator(32516)] = 127;
            // Values keep rising by one here while the arguments no longer rise with them. To add
            // an entry, pick its value by hand: nothing derives it from the line's position.
            // Reusing an existing value is allowed by the dictionary, since values need not be
            // unique; only keys are collapsed.
            colorEnabled[BuilderDesigner.RebuildEmulator(30838)] = 128;
            colorEnabled[BuilderDesigner.RebuildEmulator(30859)] = 129;
            colorEnabled[BuilderDesigner.RebuildEmulator(30868)] = 130;
            colorEnabled[BuilderDesigner.RebuildEmulator(30937)] = 131;
            colorEnabled[BuilderDesigner.RebuildEmulator(30902)] = 132;
            colorEnabled[BuilderDesigner.RebuildEmulator(31888)] = 133;
            colorEnabled[BuilderDesigner.RebuildEmulator(30922)] = 134;
            colorEnabled[BuilderDesigner.RebuildEmulator(31473)] = 135;
            colorEnabled[BuilderDesigner.RebuildEmulator(32064)] = 136;
            colorEnabled[BuilderDesigner.RebuildEmulator(31581)] = 137;
            colorEnabled[BuilderDesigner.RebuildEmulator(31002)] = 138;
            colorEnabled[BuilderDesigner.RebuildEmulator(31757)] = 139;
            // Argument 30276 was already used for value 13. If both calls return the same string,
            // this write replaces 13 with 140. Together with the repeats of 31188, the dictionary
            // then holds fewer than 223 entries even though 223 lines write to it.
            colorEnabled[BuilderDesigner.RebuildEmulator(30276)] = 140;
            colorEnabled[BuilderDesigner.RebuildEmulator(31981)] = 141;
            colorEnabled[BuilderDesigner.RebuildEmulator(31430)] = 142;
            colorEnabled[BuilderDesigner.RebuildEmulator(31907)] = 143;
            colorEnabled[BuilderDesigner.RebuildEmulator(31824)] = 144;
            colorEnabled[BuilderDesigner.RebuildEmulator(31958)] = 145;
            colorEnabled[BuilderDesigner.RebuildEmulator(32037)] = 146;
            colorEnabled[BuilderDesigner.RebuildEmulator(31387)] = 147;
            colorEnabled[BuilderDesigner.RebuildEmulator(31778)] = 148;
            colorEnabled[BuilderDesigner.RebuildEmulator(31169)] = 149;
            colorEnabled[BuilderDesigner.RebuildEmulator(31140)] = 150;
            colorEnabled[BuilderDesigner.RebuildEmulator(31499)] = 151;
            colorEnabled[BuilderDesigner.RebuildEmulator(31734)] = 152;
            colorEnabled[BuilderDesigner.RebuildEmulator(31635)] = 153;
            colorEnabled[BuilderDesigner.RebuildEmulator(31282)] = 154;
            colorEnabled[BuilderDesigner.RebuildEmulator(31854)] = 155;
            colorEnabled[BuilderDesigner.RebuildEmulator(31809)] = 156;
            colorEnabled[BuilderDesigner.RebuildEmulator(31931)] = 157;
            colorEnabled[BuilderDesigner.RebuildEmulator(31351)] = 158;
            colorEnabled[BuilderDesigner.RebuildEmulator(32138)] = 159;
            colorEnabled[BuilderDesigner.RebuildEmulator(32083)] = 160;
            colorEnabled[BuilderDesigner.RebuildEmulator(32096)] = 161;
            colorEnabled[BuilderDesigner.RebuildEmulator(32162)] = 162;
            colorEnabled[BuilderDesigner.RebuildEmulator(32119)] = 163;
            colorEnabled[BuilderDesigner.RebuildEmulator(32151)] = 164;
            colorEnabled[BuilderDesigner.RebuildEmulator(31576)] = 165;
            colorEnabled[BuilderDesigner.RebuildEmulator(32175)] = 166;
            colorEnabled[BuilderDesigner.RebuildEmulator(32247)] = 167;
            colorEnabled[BuilderDesigner.RebuildEmulator(32192)] = 168;
            colorEnabled[BuilderDesigner.RebuildEmulator(32205)] = 169;
            colorEnabled[BuilderDesigner.RebuildEmulator(32228)] = 170;
            colorEnabled[BuilderDesigner.RebuildEmulator(32315)] = 171;
            colorEnabled[BuilderDesigner.RebuildEmulator(32260)] = 172;
            colorEnabled[BuilderDesigner.RebuildEmulator(32273)] = 173;
            colorEnabled[BuilderDesigner.RebuildEmulator(32296)] = 174;
            colorEnabled[BuilderDesigner.RebuildEmulator(31802)] = 175;
            colorEnabled[BuilderDesigner.RebuildEmulator(32328)] = 176;
            colorEnabled[BuilderDesigner.RebuildEmulator(32396)] = 177;
            colorEnabled[BuilderDesigner.RebuildEmulator(32341)] = 178;
            colorEnabled[BuilderDesigner.RebuildEmulator(32354)] = 179;
            colorEnabled[BuilderDesigner.RebuildEmulator(32409)] = 180;
            colorEnabled[BuilderDesigner.RebuildEmulator(32377)] = 181;
            // Both keys and values are plain data, so lines can be removed without affecting the
            // others. Removing a line leaves a gap in the values, because nothing renumbers the
            // later literals. A lookup of a removed key then fails instead of returning a shifted
            // number.
            colorEnabled[BuilderDesigner.RebuildEmulator(32020)] = 182;
            colorEnabled[BuilderDesigner.RebuildEmulator(31617)] = 183;
            colorEnabled[BuilderDesigner.RebuildEmulator(32490)] = 184;
            colorEnabled[BuilderDesigner.RebuildEmulator(32435)] = 185;
            colorEnabled[BuilderDesigner.RebuildEmulator(32448)] = 186;
            colorEnabled[BuilderDesigner.RebuildEmulator(32471)] = 187;
            colorEnabled[BuilderDesigner.RebuildEmulator(32503)] = 188;
            colorEnabled[BuilderDesigner.RebuildEmulator(31843)] = 189;
            colorEnabled[BuilderDesigner.RebuildEmulator(31713)] = 190;
            colorEnabled[BuilderDesigner.RebuildEmulator(32603)] = 191;
            colorEnabled[BuilderDesigner.RebuildEmulator(32548)] = 192;
            colorEnabled[BuilderDesigner.RebuildEmulator(32561)] = 193;
            colorEnabled[BuilderDesigner.RebuildEmulator(32627)] = 194;
            colorEnabled[BuilderDesigner.RebuildEmulator(32584)] = 195;
            colorEnabled[BuilderDesigner.RebuildEmulator(32616)] = 196;
            colorEnabled[BuilderDesigner.RebuildEmulator(31660)] = 197;
            colorEnabled[BuilderDesigner.RebuildEmulator(32640)] = 198;
            colorEnabled[BuilderDesigner.RebuildEmulator(32712)] = 199;
            colorEnabled[BuilderDesigner.RebuildEmulator(32657)] = 200;
            colorEnabled[BuilderDesigner.RebuildEmulator(32670)] = 201;
            colorEnabled[BuilderDesigner.RebuildEmulator(32693)] = 202;
            colorEnabled[BuilderDesigner.RebuildEmulator(32780)] = 203;
            colorEnabled[BuilderDesigner.RebuildEmulator(32725)] = 204;
            colorEnabled[BuilderDesigner.RebuildEmulator(32738)] = 205;
            colorEnabled[BuilderDesigner.RebuildEmulator(32761)] = 206;
            colorEnabled[BuilderDesigner.RebuildEmulator(32013)] = 207;
            colorEnabled[BuilderDesigner.RebuildEmulator(32793)] = 208;
            colorEnabled[BuilderDesigner.RebuildEmulator(32861)] = 209;
            colorEnabled[BuilderDesigner.RebuildEmulator(32806)] = 210;
            colorEnabled[BuilderDesigner.RebuildEmulator(32819)] = 211;
            colorEnabled[BuilderDesigner.RebuildEmulator(32874)] = 212;
            colorEnabled[BuilderDesigner.RebuildEmulator(32842)] = 213;
            colorEnabled[BuilderDesigner.RebuildEmulator(31875)] = 214;
            colorEnabled[BuilderDesigner.RebuildEmulator(31695)] = 215;
            colorEnabled[BuilderDesigner.RebuildEmulator(32955)] = 216;
            colorEnabled[BuilderDesigner.RebuildEmulator(32900)] = 217;
            colorEnabled[BuilderDesigner.RebuildEmulator(32913)] = 218;
            colorEnabled[BuilderDesigner.RebuildEmulator(32936)] = 219;
            colorEnabled[BuilderDesigner.RebuildEmulator(32968)] = 220;
            colorEnabled[BuilderDesigner.RebuildEmulator(31920)] = 221;
            // Final write, value 222, so every stored value lies between 0 and 222. The method
            // ends without checking the count. colorEnabled.Count equals 223 only if all the
            // computed keys differ; otherwise it equals the number of distinct strings produced.
            colorEnabled[BuilderDesigner.RebuildEmulator(32981)] = 222;
        }
    }
}
