/*
 * Builds a class-wide lookup table that turns strings returned by PageSerializer.UpdateCommand
 * into small integer positions, from 0 up to 222. DeployDatabase is the only method here: it
 * allocates a fresh Dictionary, stores it in the shared static field previousId, and then fills it
 * one entry at a time, each entry keyed by the string returned for one integer argument. Lookups
 * against previousId can only find these entries after DeployDatabase has run. Entries are written
 * with the indexer, so when an argument repeats, only the value from its last write survives.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class BookmarkToken : PluginInvoker
    {
        /// <summary>
        /// Static and parameterless, so it works on class-wide state rather than on any instance.
        /// Every call throws away the current table and replays the same 223 assignments in source
        /// order. The value given to each key is the zero-based position of its line in the
        /// sequence. That is why the values run 0, 1, 2 and onward without gaps, even though the
        /// arguments passed to UpdateCommand are not in ascending order.
        /// </summary>
        private static void DeployDatabase()
        {
            // A new dictionary is assigned before any entry is added, so entries from an earlier
            // call never survive a rebuild. No comparer is supplied, so keys use the default
            // string equality, which is ordinal and case-sensitive. Two returned strings that
            // differ only in letter case therefore become separate entries.
            previousId = new Dictionary<string, int>();
            // Every line follows one pattern: the integer literal goes to
            // PageSerializer.UpdateCommand, the returned string becomes the key, and the
            // right-hand number is the value. Because the indexer setter is used instead of Add,
            // writing a key that is already present overwrites it silently instead of raising an
            // exception. A null key would still throw ArgumentNullException.
            previousId[PageSerializer.UpdateCommand(30922)] = 0;
            previousId[PageSerializer.UpdateCommand(30933)] = 1;
            previousId[PageSerializer.UpdateCommand(30946)] = 2;
            previousId[PageSerializer.UpdateCommand(30963)] = 3;
            previousId[PageSerializer.UpdateCommand(30984)] = 4;
            previousId[PageSerializer.UpdateCommand(30997)] = 5;
            previousId[PageSerializer.UpdateCommand(31012)] = 6;
            previousId[PageSerializer.UpdateCommand(31807)] = 7;
            previousId[PageSerializer.UpdateCommand(31052)] = 8;
            previousId[PageSerializer.UpdateCommand(31071)] = 9;
            previousId[PageSerializer.UpdateCommand(31092)] = 10;
            previousId[PageSerializer.UpdateCommand(31109)] = 11;
            previousId[PageSerializer.UpdateCommand(31118)] = 12;
            // The argument 31129 is passed again further down, where the value 140 is assigned. If
            // UpdateCommand returns equal strings for equal arguments, that later write replaces
            // 13, and a lookup of this key after the method finishes yields 140.
            previousId[PageSerializer.UpdateCommand(31129)] = 13;
            previousId[PageSerializer.UpdateCommand(31142)] = 14;
            previousId[PageSerializer.UpdateCommand(31155)] = 15;
            previousId[PageSerializer.UpdateCommand(31166)] = 16;
            previousId[PageSerializer.UpdateCommand(31175)] = 17;
            previousId[PageSerializer.UpdateCommand(31182)] = 18;
            previousId[PageSerializer.UpdateCommand(31189)] = 19;
            previousId[PageSerializer.UpdateCommand(31200)] = 20;
            previousId[PageSerializer.UpdateCommand(31209)] = 21;
            previousId[PageSerializer.UpdateCommand(31218)] = 22;
            previousId[PageSerializer.UpdateCommand(31225)] = 23;
            previousId[PageSerializer.UpdateCommand(31236)] = 24;
            previousId[PageSerializer.UpdateCommand(31247)] = 25;
            previousId[PageSerializer.UpdateCommand(31256)] = 26;
            previousId[PageSerializer.UpdateCommand(31267)] = 27;
            previousId[PageSerializer.UpdateCommand(31286)] = 28;
            previousId[PageSerializer.UpdateCommand(31295)] = 29;
            previousId[PageSerializer.UpdateCommand(31306)] = 30;
            previousId[PageSerializer.UpdateCommand(31321)] = 31;
            previousId[PageSerializer.UpdateCommand(31338)] = 32;
            // For a stretch from here, the arguments rise by 3 per line while the values still
            // rise by 1. This shows again that each value comes from line position, not from the
            // argument.
            previousId[PageSerializer.UpdateCommand(31343)] = 33;
            previousId[PageSerializer.UpdateCommand(31346)] = 34;
            previousId[PageSerializer.UpdateCommand(31349)] = 35;
            previousId[PageSerializer.UpdateCommand(31352)] = 36;
            previousId[PageSerializer.UpdateCommand(31355)] = 37;
            previousId[PageSerializer.UpdateCommand(31358)] = 38;
            previousId[PageSerializer.UpdateCommand(31361)] = 39;
            // This argument is much smaller than its neighbours, but the method treats it no
            // differently. The value 40 is simply the next position in the sequence.
            previousId[PageSerializer.UpdateCommand(166)] = 40;
            previousId[PageSerializer.UpdateCommand(31364)] = 41;
            previousId[PageSerializer.UpdateCommand(31367)] = 42;
            previousId[PageSerializer.UpdateCommand(31370)] = 43;
            previousId[PageSerializer.UpdateCommand(31373)] = 44;
            previousId[PageSerializer.UpdateCommand(31376)] = 45;
            previousId[PageSerializer.UpdateCommand(31379)] = 46;
            previousId[PageSerializer.UpdateCommand(31382)] = 47;
            previousId[PageSerializer.UpdateCommand(31385)] = 48;
            previousId[PageSerializer.UpdateCommand(31388)] = 49;
            previousId[PageSerializer.UpdateCommand(31391)] = 50;
            previousId[PageSerializer.UpdateCommand(31394)] = 51;
            previousId[PageSerializer.UpdateCommand(31397)] = 52;
            previousId[PageSerializer.UpdateCommand(31400)] = 53;
            // The same holds for this small argument: 54 follows 53 because of line order alone.
            previousId[PageSerializer.UpdateCommand(163)] = 54;
            previousId[PageSerializer.UpdateCommand(31403)] = 55;
            previousId[PageSerializer.UpdateCommand(31406)] = 56;
            previousId[PageSerializer.UpdateCommand(31409)] = 57;
            previousId[PageSerializer.UpdateCommand(31412)] = 58;
            previousId[PageSerializer.UpdateCommand(31415)] = 59;
            previousId[PageSerializer.UpdateCommand(31438)] = 60;
            previousId[PageSerializer.UpdateCommand(31457)] = 61;
            previousId[PageSerializer.UpdateCommand(31482)] = 62;
            previousId[PageSerializer.UpdateCommand(31505)] = 63;
            previousId[PageSerializer.UpdateCommand(32229)] = 64;
            previousId[PageSerializer.UpdateCommand(31545)] = 65;
            previousId[PageSerializer.UpdateCommand(31548)] = 66;
            previousId[PageSerializer.UpdateCommand(31551)] = 67;
            previousId[PageSerializer.UpdateCommand(31554)] = 68;
            previousId[PageSerializer.UpdateCommand(31557)] = 69;
            previousId[PageSerializer.UpdateCommand(31560)] = 70;
            previousId[PageSerializer.UpdateCommand(31563)] = 71;
            previousId[PageSerializer.UpdateCommand(31566)] = 72;
            previousId[PageSerializer.UpdateCommand(31569)] = 73;
            previousId[PageSerializer.UpdateCommand(31572)] = 74;
            previousId[PageSerializer.UpdateCommand(31575)] = 75;
            previousId[PageSerializer.UpdateCommand(31578)] = 76;
            previousId[PageSerializer.UpdateCommand(31581)] = 77;
            previousId[PageSerializer.UpdateCommand(31584)] = 78;
            previousId[PageSerializer.UpdateCommand(31587)] = 79;
            previousId[PageSerializer.UpdateCommand(31590)] = 80;
            previousId[PageSerializer.UpdateCommand(31593)] = 81;
            previousId[PageSerializer.UpdateCommand(31596)] = 82;
            previousId[PageSerializer.UpdateCommand(31599)] = 83;
            previousId[PageSerializer.UpdateCommand(31602)] = 84;
            previousId[PageSerializer.UpdateCommand(31605)] = 85;
            previousId[PageSerializer.UpdateCommand(31608)] = 86;
            previousId[PageSerializer.UpdateCommand(31611)] = 87;
            previousId[PageSerializer.UpdateCommand(31614)] = 88;
            previousId[PageSerializer.UpdateCommand(31617)] = 89;
            previousId[PageSerializer.UpdateCommand(31620)] = 90;
            previousId[PageSerializer.UpdateCommand(31623)] = 91;
            previousId[PageSerializer.UpdateCommand(31642)] = 92;
            previousId[PageSerializer.UpdateCommand(31649)] = 93;
            previousId[PageSerializer.UpdateCommand(31670)] = 94;
            // 32041 is the argument that repeats most often in this table; it is also passed for
            // values 97, 109, 111, 112, 117 and 125. Traced through the indexer, the same key is
            // written seven times: 95, then 97, 109, 111, 112, 117 and finally 125. Only 125
            // remains once the method returns, so the dictionary ends with fewer distinct keys
            // than there are assignments.
            previousId[PageSerializer.UpdateCommand(32041)] = 95;
            previousId[PageSerializer.UpdateCommand(38015)] = 96;
            // This is the second write for argument 32041. It replaces the 95 stored two lines up
            // and is itself replaced further down.
            previousId[PageSerializer.UpdateCommand(32041)] = 97;
            previousId[PageSerializer.UpdateCommand(32054)] = 98;
            previousId[PageSerializer.UpdateCommand(31762)] = 99;
            previousId[PageSerializer.UpdateCommand(32083)] = 100;
            previousId[PageSerializer.UpdateCommand(32164)] = 101;
            previousId[PageSerializer.UpdateCommand(31961)] = 102;
            previousId[PageSerializer.UpdateCommand(31974)] = 103;
            previousId[PageSerializer.UpdateCommand(32251)] = 104;
            previousId[PageSerializer.UpdateCommand(32181)] = 105;
            previousId[PageSerializer.UpdateCommand(33275)] = 106;
            previousId[PageSerializer.UpdateCommand(31882)] = 107;
            previousId[PageSerializer.UpdateCommand(32483)] = 108;
            // This is the third write for 32041. The 97 stored earlier is discarded here in favour
            // of 109.
            previousId[PageSerializer.UpdateCommand(32041)] = 109;
            previousId[PageSerializer.UpdateCommand(33388)] = 110;
            previousId[PageSerializer.UpdateCommand(32041)] = 111;
            // Two writes for 32041 in a row: 111 from the line above is replaced at once by 112.
            previousId[PageSerializer.UpdateCommand(32041)] = 112;
            previousId[PageSerializer.UpdateCommand(31526)] = 113;
            previousId[PageSerializer.UpdateCommand(31031)] = 114;
            previousId[PageSerializer.UpdateCommand(31830)] = 115;
            previousId[PageSerializer.UpdateCommand(32108)] = 116;
            previousId[PageSerializer.UpdateCommand(32041)] = 117;
            previousId[PageSerializer.UpdateCommand(31948)] = 118;
            previousId[PageSerializer.UpdateCommand(32416)] = 119;
            previousId[PageSerializer.UpdateCommand(32272)] = 120;
            previousId[PageSerializer.UpdateCommand(32636)] = 121;
            previousId[PageSerializer.UpdateCommand(33740)] = 122;
            previousId[PageSerializer.UpdateCommand(31909)] = 123;
            previousId[PageSerializer.UpdateCommand(32561)] = 124;
            // This is the last write for argument 32041, so 125 is the value this key finally
            // holds. Values 95, 97, 109, 111, 112 and 117 are no longer reachable through it.
            previousId[PageSerializer.UpdateCommand(32041)] = 125;
            previousId[PageSerializer.UpdateCommand(33853)] = 126;
            previousId[PageSerializer.UpdateCommand(33369)] = 127;
            previousId[PageSerializer.UpdateCommand(31691)] = 128;
            previousId[PageSerializer.UpdateCommand(31712)] = 129;
            previousId[PageSerializer.UpdateCommand(31721)] = 130;
            previousId[PageSerializer.UpdateCommand(31790)] = 131;
            previousId[PageSerializer.UpdateCommand(31755)] = 132;
            previousId[PageSerializer.UpdateCommand(32741)] = 133;
            previousId[PageSerializer.UpdateCommand(31775)] = 134;
            previousId[PageSerializer.UpdateCommand(32326)] = 135;
            previousId[PageSerializer.UpdateCommand(32917)] = 136;
            previousId[PageSerializer.UpdateCommand(32434)] = 137;
            previousId[PageSerializer.UpdateCommand(31855)] = 138;
            previousId[PageSerializer.UpdateCommand(32610)] = 139;
            // This is the second use of 31129, and 140 replaces the 13 written earlier. Each value
            // appears on only one line, so 13 ends up attached to no key in the finished table.
            previousId[PageSerializer.UpdateCommand(31129)] = 140;
            previousId[PageSerializer.UpdateCommand(32834)] = 141;
            previousId[PageSerializer.UpdateCommand(32283)] = 142;
            previousId[PageSerializer.UpdateCommand(32760)] = 143;
            previousId[PageSerializer.UpdateCommand(32677)] = 144;
            previousId[PageSerializer.UpdateCommand(32811)] = 145;
            previousId[PageSerializer.UpdateCommand(32890)] = 146;
            previousId[PageSerializer.UpdateCommand(32240)] = 147;
            previousId[PageSerializer.UpdateCommand(32631)] = 148;
            previousId[PageSerializer.UpdateCommand(32022)] = 149;
            previousId[PageSerializer.UpdateCommand(31993)] = 150;
            previousId[PageSerializer.UpdateCommand(32352)] = 151;
            previousId[PageSerializer.UpdateCommand(32587)] = 152;
            previousId[PageSerializer.UpdateCommand(32488)] = 153;
            previousId[PageSerializer.UpdateCommand(32135)] = 154;
            previousId[PageSerializer.UpdateCommand(32707)] = 155;
            previousId[PageSerializer.UpdateCommand(32662)] = 156;
            previousId[PageSerializer.UpdateCommand(32784)] = 157;
            previousId[PageSerializer.UpdateCommand(32204)] = 158;
            previousId[PageSerializer.UpdateCommand(32991)] = 159;
            previousId[PageSerializer.UpdateCommand(32936)] = 160;
            previousId[PageSerializer.UpdateCommand(32949)] = 161;
            // Through this block the arguments jump back and forth while the values keep strictly
            // increasing. Reordering these lines would change which value each key receives, even
            // if the set of arguments stayed the same.
            previousId[PageSerializer.UpdateCommand(33015)] = 162;
            previousId[PageSerializer.UpdateCommand(32972)] = 163;
            previousId[PageSerializer.UpdateCommand(33004)] = 164;
            previousId[PageSerializer.UpdateCommand(32429)] = 165;
            previousId[PageSerializer.UpdateCommand(33028)] = 166;
            previousId[PageSerializer.UpdateCommand(33100)] = 167;
            previousId[PageSerializer.UpdateCommand(33045)] = 168;
            previousId[PageSerializer.UpdateCommand(33058)] = 169;
            previousId[PageSerializer.UpdateCommand(33081)] = 170;
            previousId[PageSerializer.UpdateCommand(33168)] = 171;
            previousId[PageSerializer.UpdateCommand(33113)] = 172;
            previousId[PageSerializer.UpdateCommand(33126)] = 173;
            previousId[PageSerializer.UpdateCommand(33149)] = 174;
            previousId[PageSerializer.UpdateCommand(32655)] = 175;
            previousId[PageSerializer.UpdateCommand(33181)] = 176;
            previousId[PageSerializer.UpdateCommand(33249)] = 177;
            previousId[PageSerializer.UpdateCommand(33194)] = 178;
            previousId[PageSerializer.UpdateCommand(33207)] = 179;
            previousId[PageSerializer.UpdateCommand(33262)] = 180;
            previousId[PageSerializer.UpdateCommand(33230)] = 181;
            previousId[PageSerializer.UpdateCommand(32873)] = 182;
            previousId[PageSerializer.UpdateCommand(32470)] = 183;
            previousId[PageSerializer.UpdateCommand(33343)] = 184;
            previousId[PageSerializer.UpdateCommand(33288)] = 185;
            previousId[PageSerializer.UpdateCommand(33301)] = 186;
            previousId[PageSerializer.UpdateCommand(33324)] = 187;
            previousId[PageSerializer.UpdateCommand(33356)] = 188;
            previousId[PageSerializer.UpdateCommand(32696)] = 189;
            previousId[PageSerializer.UpdateCommand(32566)] = 190;
            previousId[PageSerializer.UpdateCommand(33456)] = 191;
            previousId[PageSerializer.UpdateCommand(33401)] = 192;
            previousId[PageSerializer.UpdateCommand(33414)] = 193;
            previousId[PageSerializer.UpdateCommand(33480)] = 194;
            previousId[PageSerializer.UpdateCommand(33437)] = 195;
            previousId[PageSerializer.UpdateCommand(33469)] = 196;
            previousId[PageSerializer.UpdateCommand(32513)] = 197;
            previousId[PageSerializer.UpdateCommand(33493)] = 198;
            previousId[PageSerializer.UpdateCommand(33565)] = 199;
            previousId[PageSerializer.UpdateCommand(33510)] = 200;
            previousId[PageSerializer.UpdateCommand(33523)] = 201;
            previousId[PageSerializer.UpdateCommand(33546)] = 202;
            previousId[PageSerializer.UpdateCommand(33633)] = 203;
            previousId[PageSerializer.UpdateCommand(33578)] = 204;
            previousId[PageSerializer.UpdateCommand(33591)] = 205;
            previousId[PageSerializer.UpdateCommand(33614)] = 206;
            previousId[PageSerializer.UpdateCommand(32866)] = 207;
            previousId[PageSerializer.UpdateCommand(33646)] = 208;
            previousId[PageSerializer.UpdateCommand(33714)] = 209;
            previousId[PageSerializer.UpdateCommand(33659)] = 210;
            previousId[PageSerializer.UpdateCommand(33672)] = 211;
            previousId[PageSerializer.UpdateCommand(33727)] = 212;
            previousId[PageSerializer.UpdateCommand(33695)] = 213;
            previousId[PageSerializer.UpdateCommand(32728)] = 214;
            previousId[PageSerializer.UpdateCommand(32548)] = 215;
            previousId[PageSerializer.UpdateCommand(33808)] = 216;
            previousId[PageSerializer.UpdateCommand(33753)] = 217;
            previousId[PageSerializer.UpdateCommand(33766)] = 218;
            previousId[PageSerializer.UpdateCommand(33789)] = 219;
            previousId[PageSerializer.UpdateCommand(33821)] = 220;
            previousId[PageSerializer.UpdateCommand(32773)] = 221;
            // This is the final entry, with value 222. The method returns without checking the
            // table, so how many distinct keys it holds depends on how many different strings
            // UpdateCommand produced across the 223 calls.
            previousId[PageSerializer.UpdateCommand(33834)] = 222;
        }
    }
}
