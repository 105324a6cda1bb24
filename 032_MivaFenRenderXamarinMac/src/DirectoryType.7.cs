/*
 * Builds two static lookup tables that map strings from DomainSettings.ListControl to small
 * integer positions. RegisterSelection fills lineID and BatchBuildProcess fills windowSet, using
 * the same call pattern and almost the same argument list. Each method allocates a new dictionary,
 * stores it in the field at once, then fills it with 223 indexer assignments whose values run from
 * 0 to 222 in line order. Because every write goes through the indexer, a key that repeats
 * replaces its earlier value instead of throwing. The two tables differ only in which argument is
 * paired with the value 140.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DirectoryType : TemplateTree
    {
        /// <summary>
        /// Rebuilds lineID from scratch so each string key resolves to one integer; a later lookup
        /// by string gets the value written by the last assignment for that key. Nothing here reads
        /// the table, checks for a missing key or guards against a second call. Each call throws
        /// away the table built before and builds an equal one, provided ListControl returns the
        /// same strings each time.
        /// </summary>
        private static void RegisterSelection()
        {
            // The field is replaced before any entry is written, so during the fill lineID already
            // points at the new, partly filled table, and the old table is no longer reachable
            // through the field. The default string comparer is ordinal and case-sensitive, so two
            // keys count as duplicates only when their characters match exactly.
            lineID = new Dictionary<string, int>();
            // Each line turns one integer argument into a string key through ListControl and
            // assigns it the next value in sequence. The values are dense and ascending, from 0
            // here to 222 at the end, and the argument order does not follow the values: here
            // 30922 gives 0 and 30933 gives 1.
            lineID[DomainSettings.ListControl(30922)] = 0;
            lineID[DomainSettings.ListControl(30933)] = 1;
            lineID[DomainSettings.ListControl(30946)] = 2;
            lineID[DomainSettings.ListControl(30963)] = 3;
            lineID[DomainSettings.ListControl(30984)] = 4;
            lineID[DomainSettings.ListControl(30997)] = 5;
            lineID[DomainSettings.ListControl(31012)] = 6;
            // Argument 31807 sits among much smaller neighbours, yet its value still follows the
            // line order: it gets 7, between 31012 at 6 and 31052 at 8. The value comes from
            // position alone, so reordering lines renumbers every key below the move.
            lineID[DomainSettings.ListControl(31807)] = 7;
            lineID[DomainSettings.ListControl(31052)] = 8;
            lineID[DomainSettings.ListControl(31071)] = 9;
            lineID[DomainSettings.ListControl(31092)] = 10;
            lineID[DomainSettings.ListControl(31109)] = 11;
            lineID[DomainSettings.ListControl(31118)] = 12;
            lineID[DomainSettings.ListControl(31129)] = 13;
            lineID[DomainSettings.ListControl(31142)] = 14;
            lineID[DomainSettings.ListControl(31155)] = 15;
            lineID[DomainSettings.ListControl(31166)] = 16;
            lineID[DomainSettings.ListControl(31175)] = 17;
            lineID[DomainSettings.ListControl(31182)] = 18;
            lineID[DomainSettings.ListControl(31189)] = 19;
            lineID[DomainSettings.ListControl(31200)] = 20;
            lineID[DomainSettings.ListControl(31209)] = 21;
            lineID[DomainSettings.ListControl(31218)] = 22;
            lineID[DomainSettings.ListControl(31225)] = 23;
            lineID[DomainSettings.ListControl(31236)] = 24;
            lineID[DomainSettings.ListControl(31247)] = 25;
            lineID[DomainSettings.ListControl(31256)] = 26;
            lineID[DomainSettings.ListControl(31267)] = 27;
            lineID[DomainSettings.ListControl(31286)] = 28;
            lineID[DomainSettings.ListControl(31295)] = 29;
            lineID[DomainSettings.ListControl(31306)] = 30;
            lineID[DomainSettings.ListControl(31321)] = 31;
            lineID[DomainSettings.ListControl(31338)] = 32;
            lineID[DomainSettings.ListControl(31343)] = 33;
            lineID[DomainSettings.ListControl(31346)] = 34;
            lineID[DomainSettings.ListControl(31349)] = 35;
            lineID[DomainSettings.ListControl(31352)] = 36;
            lineID[DomainSettings.ListControl(31355)] = 37;
            lineID[DomainSettings.ListControl(31358)] = 38;
            lineID[DomainSettings.ListControl(31361)] = 39;
            // Arguments 166 here and 163 further down are far below the rest. They still take the
            // value set by their line, 40 and 54, so the numeric size of an argument has no effect
            // on the integer it is paired with.
            lineID[DomainSettings.ListControl(166)] = 40;
            lineID[DomainSettings.ListControl(31364)] = 41;
            lineID[DomainSettings.ListControl(31367)] = 42;
            lineID[DomainSettings.ListControl(31370)] = 43;
            lineID[DomainSettings.ListControl(31373)] = 44;
            lineID[DomainSettings.ListControl(31376)] = 45;
            lineID[DomainSettings.ListControl(31379)] = 46;
            lineID[DomainSettings.ListControl(31382)] = 47;
            lineID[DomainSettings.ListControl(31385)] = 48;
            lineID[DomainSettings.ListControl(31388)] = 49;
            lineID[DomainSettings.ListControl(31391)] = 50;
            lineID[DomainSettings.ListControl(31394)] = 51;
            lineID[DomainSettings.ListControl(31397)] = 52;
            lineID[DomainSettings.ListControl(31400)] = 53;
            lineID[DomainSettings.ListControl(163)] = 54;
            lineID[DomainSettings.ListControl(31403)] = 55;
            lineID[DomainSettings.ListControl(31406)] = 56;
            lineID[DomainSettings.ListControl(31409)] = 57;
            lineID[DomainSettings.ListControl(31412)] = 58;
            lineID[DomainSettings.ListControl(31415)] = 59;
            lineID[DomainSettings.ListControl(31438)] = 60;
            lineID[DomainSettings.ListControl(31457)] = 61;
            lineID[DomainSettings.ListControl(31482)] = 62;
            lineID[DomainSettings.ListControl(31505)] = 63;
            lineID[DomainSettings.ListControl(32229)] = 64;
            lineID[DomainSettings.ListControl(31545)] = 65;
            lineID[DomainSettings.ListControl(31548)] = 66;
            lineID[DomainSettings.ListControl(31551)] = 67;
            lineID[DomainSettings.ListControl(31554)] = 68;
            lineID[DomainSettings.ListControl(31557)] = 69;
            lineID[DomainSettings.ListControl(31560)] = 70;
            lineID[DomainSettings.ListControl(31563)] = 71;
            lineID[DomainSettings.ListControl(31566)] = 72;
            lineID[DomainSettings.ListControl(31569)] = 73;
            lineID[DomainSettings.ListControl(31572)] = 74;
            lineID[DomainSettings.ListControl(31575)] = 75;
            lineID[DomainSettings.ListControl(31578)] = 76;
            lineID[DomainSettings.ListControl(31581)] = 77;
            lineID[DomainSettings.ListControl(31584)] = 78;
            lineID[DomainSettings.ListControl(31587)] = 79;
            lineID[DomainSettings.ListControl(31590)] = 80;
            lineID[DomainSettings.ListControl(31593)] = 81;
            lineID[DomainSettings.ListControl(31596)] = 82;
            lineID[DomainSettings.ListControl(31599)] = 83;
            lineID[DomainSettings.ListControl(31602)] = 84;
            lineID[DomainSettings.ListControl(31605)] = 85;
            lineID[DomainSettings.ListControl(31608)] = 86;
            lineID[DomainSettings.ListControl(31611)] = 87;
            lineID[DomainSettings.ListControl(31614)] = 88;
            lineID[DomainSettings.ListControl(31617)] = 89;
            lineID[DomainSettings.ListControl(31620)] = 90;
            lineID[DomainSettings.ListControl(31623)] = 91;
            lineID[DomainSettings.ListControl(31642)] = 92;
            lineID[DomainSettings.ListControl(31649)] = 93;
            lineID[DomainSettings.ListControl(31670)] = 94;
            // ListControl(32041) is written for the first time here with 95. The same argument
            // comes back with 97, 109, 111, 112, 117 and 125. If ListControl returns equal strings
            // for equal arguments, each later write replaces the earlier one, so after the method
            // the key holds 125, and no lookup returns 95, 97, 109, 111, 112 or 117 for it.
            lineID[DomainSettings.ListControl(32041)] = 95;
            // 38015 is the largest argument in the table and gets 96. Where it ends up in the
            // sequence depends only on where this line stands between the two 32041 writes.
            lineID[DomainSettings.ListControl(38015)] = 96;
            // This second write of the 32041 key does not add an entry. Dictionary's indexer
            // setter overwrites an existing key, where Add would throw ArgumentException, so the
            // table's Count does not grow here.
            lineID[DomainSettings.ListControl(32041)] = 97;
            lineID[DomainSettings.ListControl(32054)] = 98;
            lineID[DomainSettings.ListControl(31762)] = 99;
            lineID[DomainSettings.ListControl(32083)] = 100;
            lineID[DomainSettings.ListControl(32164)] = 101;
            lineID[DomainSettings.ListControl(31961)] = 102;
            lineID[DomainSettings.ListControl(31974)] = 103;
            lineID[DomainSettings.ListControl(32251)] = 104;
            lineID[DomainSettings.ListControl(32181)] = 105;
            lineID[DomainSettings.ListControl(33275)] = 106;
            lineID[DomainSettings.ListControl(31882)] = 107;
            lineID[DomainSettings.ListControl(32483)] = 108;
            // Third write of the 32041 key, now with 109. Keys repeat like this, so the number of
            // entries is below 223, while the largest stored value is still 222.
            lineID[DomainSettings.ListControl(32041)] = 109;
            lineID[DomainSettings.ListControl(33388)] = 110;
            lineID[DomainSettings.ListControl(32041)] = 111;
            lineID[DomainSettings.ListControl(32041)] = 112;
            lineID[DomainSettings.ListControl(31526)] = 113;
            lineID[DomainSettings.ListControl(31031)] = 114;
            lineID[DomainSettings.ListControl(31830)] = 115;
            lineID[DomainSettings.ListControl(32108)] = 116;
            lineID[DomainSettings.ListControl(32041)] = 117;
            lineID[DomainSettings.ListControl(31948)] = 118;
            lineID[DomainSettings.ListControl(32416)] = 119;
            lineID[DomainSettings.ListControl(32272)] = 120;
            lineID[DomainSettings.ListControl(32636)] = 121;
            lineID[DomainSettings.ListControl(33740)] = 122;
            lineID[DomainSettings.ListControl(31909)] = 123;
            lineID[DomainSettings.ListControl(32561)] = 124;
            // Last write of the 32041 key. From here on, looking up ListControl(32041) in lineID
            // gives 125, the only one of its seven values that survives.
            lineID[DomainSettings.ListControl(32041)] = 125;
            lineID[DomainSettings.ListControl(33853)] = 126;
            lineID[DomainSettings.ListControl(33369)] = 127;
            lineID[DomainSettings.ListControl(31691)] = 128;
            lineID[DomainSettings.ListControl(31712)] = 129;
            lineID[DomainSettings.ListControl(31721)] = 130;
            lineID[DomainSettings.ListControl(31790)] = 131;
            lineID[DomainSettings.ListControl(31755)] = 132;
            lineID[DomainSettings.ListControl(32741)] = 133;
            lineID[DomainSettings.ListControl(31775)] = 134;
            lineID[DomainSettings.ListControl(32326)] = 135;
            lineID[DomainSettings.ListControl(32917)] = 136;
            lineID[DomainSettings.ListControl(32434)] = 137;
            lineID[DomainSettings.ListControl(31855)] = 138;
            lineID[DomainSettings.ListControl(32610)] = 139;
            // In lineID the value 140 goes to ListControl(32855). In windowSet the same value goes
            // to ListControl(31129). This is the only pair of lines where the two tables differ,
            // so the key from 32855 exists here but may be missing from windowSet.
            lineID[DomainSettings.ListControl(32855)] = 140;
            lineID[DomainSettings.ListControl(32834)] = 141;
            lineID[DomainSettings.ListControl(32283)] = 142;
            lineID[DomainSettings.ListControl(32760)] = 143;
            lineID[DomainSettings.ListControl(32677)] = 144;
            lineID[DomainSettings.ListControl(32811)] = 145;
            lineID[DomainSettings.ListControl(32890)] = 146;
            lineID[DomainSettings.ListControl(32240)] = 147;
            lineID[DomainSettings.ListControl(32631)] = 148;
            lineID[DomainSettings.ListControl(32022)] = 149;
            lineID[DomainSettings.ListControl(31993)] = 150;
            lineID[DomainSettings.ListControl(32352)] = 151;
            lineID[DomainSettings.ListControl(32587)] = 152;
            lineID[DomainSettings.ListControl(32488)] = 153;
            lineID[DomainSettings.ListControl(32135)] = 154;
            lineID[DomainSettings.ListControl(32707)] = 155;
            lineID[DomainSettings.ListControl(32662)] = 156;
            lineID[DomainSettings.ListControl(32784)] = 157;
            lineID[DomainSettings.ListControl(32204)] = 158;
            lineID[DomainSettings.ListControl(32991)] = 159;
            lineID[DomainSettings.ListControl(32936)] = 160;
            lineID[DomainSettings.ListControl(32949)] = 161;
            lineID[DomainSettings.ListControl(33015)] = 162;
            lineID[DomainSettings.ListControl(32972)] = 163;
            lineID[DomainSettings.ListControl(33004)] = 164;
            lineID[DomainSettings.ListControl(32429)] = 165;
            lineID[DomainSettings.ListControl(33028)] = 166;
            lineID[DomainSettings.ListControl(33100)] = 167;
            lineID[DomainSettings.ListControl(33045)] = 168;
            lineID[DomainSettings.ListControl(33058)] = 169;
            lineID[DomainSettings.ListControl(33081)] = 170;
            lineID[DomainSettings.ListControl(33168)] = 171;
            lineID[DomainSettings.ListControl(33113)] = 172;
            lineID[DomainSettings.ListControl(33126)] = 173;
            lineID[DomainSettings.ListControl(33149)] = 174;
            lineID[DomainSettings.ListControl(32655)] = 175;
            lineID[DomainSettings.ListControl(33181)] = 176;
            lineID[DomainSettings.ListControl(33249)] = 177;
            lineID[DomainSettings.ListControl(33194)] = 178;
            lineID[DomainSettings.ListControl(33207)] = 179;
            lineID[DomainSettings.ListControl(33262)] = 180;
            lineID[DomainSettings.ListControl(33230)] = 181;
            // Values from 160 upward keep the same one-per-line pattern with arguments between
            // about 32400 and 33900. Each line gets the value one higher than the line before it,
            // whatever its argument.
            lineID[DomainSettings.ListControl(32873)] = 182;
            lineID[DomainSettings.ListControl(32470)] = 183;
            lineID[DomainSettings.ListControl(33343)] = 184;
            lineID[DomainSettings.ListControl(33288)] = 185;
            lineID[DomainSettings.ListControl(33301)] = 186;
            lineID[DomainSettings.ListControl(33324)] = 187;
            lineID[DomainSettings.ListControl(33356)] = 188;
            lineID[DomainSettings.ListControl(32696)] = 189;
            lineID[DomainSettings.ListControl(32566)] = 190;
            lineID[DomainSettings.ListControl(33456)] = 191;
            lineID[DomainSettings.ListControl(33401)] = 192;
            lineID[DomainSettings.ListControl(33414)] = 193;
            lineID[DomainSettings.ListControl(33480)] = 194;
            lineID[DomainSettings.ListControl(33437)] = 195;
            lineID[DomainSettings.ListControl(33469)] = 196;
            lineID[DomainSettings.ListControl(32513)] = 197;
            lineID[DomainSettings.ListControl(33493)] = 198;
            lineID[DomainSettings.ListControl(33565)] = 199;
            lineID[DomainSettings.ListControl(33510)] = 200;
            lineID[DomainSettings.ListControl(33523)] = 201;
            lineID[DomainSettings.ListControl(33546)] = 202;
            lineID[DomainSettings.ListControl(33633)] = 203;
            lineID[DomainSettings.ListControl(33578)] = 204;
            lineID[DomainSettings.ListControl(33591)] = 205;
            lineID[DomainSettings.ListControl(33614)] = 206;
            lineID[DomainSettings.ListControl(32866)] = 207;
            lineID[DomainSettings.ListControl(33646)] = 208;
            lineID[DomainSettings.ListControl(33714)] = 209;
            lineID[DomainSettings.ListControl(33659)] = 210;
            lineID[DomainSettings.ListControl(33672)] = 211;
            lineID[DomainSettings.ListControl(33727)] = 212;
            lineID[DomainSettings.ListControl(33695)] = 213;
            lineID[DomainSettings.ListControl(32728)] = 214;
            lineID[DomainSettings.ListControl(32548)] = 215;
            lineID[DomainSettings.ListControl(33808)] = 216;
            lineID[DomainSettings.ListControl(33753)] = 217;
            lineID[DomainSettings.ListControl(33766)] = 218;
            lineID[DomainSettings.ListControl(33789)] = 219;
            lineID[DomainSettings.ListControl(33821)] = 220;
            lineID[DomainSettings.ListControl(32773)] = 221;
            // Last entry: ListControl(33834) gets 222, the highest value in lineID. If ListControl
            // ever returns null, the indexer throws ArgumentNullException and the fill stops,
            // leaving lineID pointing at a table that holds only the entries written before that
            // line.
            lineID[DomainSettings.ListControl(33834)] = 222;
        }

        /// <summary>
        /// Builds windowSet with the same argument list and value order as RegisterSelection, so
        /// most strings resolve to the same integer in both tables. The one exception is the value
        /// 140. Here it goes to ListControl(31129), which already holds 13 earlier in this method,
        /// so that key's final value differs between the two tables. Calling this again replaces
        /// the table with a freshly filled one.
        /// </summary>
        private static void BatchBuildProcess()
        {
            // As in lineID, the new dictionary goes into the field before it is filled, so
            // anything reading windowSet during the fill sees a partial table. The default string
            // comparer treats keys as equal only on an exact, case-sensitive character match.
            windowSet = new Dictionary<string, int>();
            // The pairing rule is the same as in lineID: ListControl's result for the argument is
            // the key, and the value is the line's position, counting from 0 here to 222 at the
            // end.
            windowSet[DomainSettings.ListControl(30922)] = 0;
            windowSet[DomainSettings.ListControl(30933)] = 1;
            windowSet[DomainSettings.ListControl(30946)] = 2;
            windowSet[DomainSettings.ListControl(30963)] = 3;
            windowSet[DomainSettings.ListControl(30984)] = 4;
            windowSet[DomainSettings.ListControl(30997)] = 5;
            windowSet[DomainSettings.ListControl(31012)] = 6;
            windowSet[DomainSettings.ListControl(31807)] = 7;
            windowSet[DomainSettings.ListControl(31052)] = 8;
            windowSet[DomainSettings.ListControl(31071)] = 9;
            windowSet[DomainSettings.ListControl(31092)] = 10;
            windowSet[DomainSettings.ListControl(31109)] = 11;
            windowSet[DomainSettings.ListControl(31118)] = 12;
            // ListControl(31129) gets 13 here, but the same argument is written again with 140
            // further down. If the two calls return equal strings, this write is replaced, and a
            // lookup of that key in windowSet gives 140, while lineID still gives 13.
            windowSet[DomainSettings.ListControl(31129)] = 13;
            windowSet[DomainSettings.ListControl(31142)] = 14;
            windowSet[DomainSettings.ListControl(31155)] = 15;
            windowSet[DomainSettings.ListControl(31166)] = 16;
            windowSet[DomainSettings.ListControl(31175)] = 17;
            windowSet[DomainSettings.ListControl(31182)] = 18;
            windowSet[DomainSettings.ListControl(31189)] = 19;
            windowSet[DomainSettings.ListControl(31200)] = 20;
            windowSet[DomainSettings.ListControl(31209)] = 21;
            windowSet[DomainSettings.ListControl(31218)] = 22;
            windowSet[DomainSettings.ListControl(31225)] = 23;
            windowSet[DomainSettings.ListControl(31236)] = 24;
            windowSet[DomainSettings.ListControl(31247)] = 25;
            windowSet[DomainSettings.ListControl(31256)] = 26;
            windowSet[DomainSettings.ListControl(31267)] = 27;
            windowSet[DomainSettings.ListControl(31286)] = 28;
            windowSet[DomainSettings.ListControl(31295)] = 29;
            windowSet[DomainSettings.ListControl(31306)] = 30;
            windowSet[DomainSettings.ListControl(31321)] = 31;
            windowSet[DomainSettings.ListControl(31338)] = 32;
            windowSet[DomainSettings.ListControl(31343)] = 33;
            windowSet[DomainSettings.ListControl(31346)] = 34;
            windowSet[DomainSettings.ListControl(31349)] = 35;
            windowSet[DomainSettings.ListControl(31352)] = 36;
            windowSet[DomainSettings.ListControl(31355)] = 37;
            windowSet[DomainSettings.ListControl(31358)] = 38;
            windowSet[DomainSettings.ListControl(31361)] = 39;
            windowSet[DomainSettings.ListControl(166)] = 40;
            windowSet[DomainSettings.ListControl(31364)] = 41;
            windowSet[DomainSettings.ListControl(31367)] = 42;
            windowSet[DomainSettings.ListControl(31370)] = 43;
            windowSet[DomainSettings.ListControl(31373)] = 44;
            windowSet[DomainSettings.ListControl(31376)] = 45;
            windowSet[DomainSettings.ListControl(31379)] = 46;
            windowSet[DomainSettings.ListControl(31382)] = 47;
            windowSet[DomainSettings.ListControl(31385)] = 48;
            windowSet[DomainSettings.ListControl(31388)] = 49;
            windowSet[DomainSettings.ListControl(31391)] = 50;
            windowSet[DomainSettings.ListControl(31394)] = 51;
            windowSet[DomainSettings.ListControl(31397)] = 52;
            windowSet[DomainSettings.ListControl(31400)] = 53;
            windowSet[DomainSettings.ListControl(163)] = 54;
            windowSet[DomainSettings.ListControl(31403)] = 55;
            windowSet[DomainSettings.ListControl(31406)] = 56;
            windowSet[DomainSettings.ListControl(31409)] = 57;
            windowSet[DomainSettings.ListControl(31412)] = 58;
            windowSet[DomainSettings.ListControl(31415)] = 59;
            windowSet[DomainSettings.ListControl(31438)] = 60;
            windowSet[DomainSettings.ListControl(31457)] = 61;
            windowSet[DomainSettings.ListControl(31482)] = 62;
            windowSet[DomainSettings.ListControl(31505)] = 63;
            windowSet[DomainSettings.ListControl(32229)] = 64;
            windowSet[DomainSettings.ListControl(31545)] = 65;
            windowSet[DomainSettings.ListControl(31548)] = 66;
            windowSet[DomainSettings.ListControl(31551)] = 67;
            windowSet[DomainSettings.ListControl(31554)] = 68;
            windowSet[DomainSettings.ListControl(31557)] = 69;
            windowSet[DomainSettings.ListControl(31560)] = 70;
            windowSet[DomainSettings.ListControl(31563)] = 71;
            windowSet[DomainSettings.ListControl(31566)] = 72;
            windowSet[DomainSettings.ListControl(31569)] = 73;
            windowSet[DomainSettings.ListControl(31572)] = 74;
            windowSet[DomainSettings.ListControl(31575)] = 75;
            windowSet[DomainSettings.ListControl(31578)] = 76;
            windowSet[DomainSettings.ListControl(31581)] = 77;
            windowSet[DomainSettings.ListControl(31584)] = 78;
            windowSet[DomainSettings.ListControl(31587)] = 79;
            windowSet[DomainSettings.ListControl(31590)] = 80;
            windowSet[DomainSettings.ListControl(31593)] = 81;
            windowSet[DomainSettings.ListControl(31596)] = 82;
            windowSet[DomainSettings.ListControl(31599)] = 83;
            windowSet[DomainSettings.ListControl(31602)] = 84;
            windowSet[DomainSettings.ListControl(31605)] = 85;
            windowSet[DomainSettings.ListControl(31608)] = 86;
            windowSet[DomainSettings.ListControl(31611)] = 87;
            windowSet[DomainSettings.ListControl(31614)] = 88;
            windowSet[DomainSettings.ListControl(31617)] = 89;
            windowSet[DomainSettings.ListControl(31620)] = 90;
            windowSet[DomainSettings.ListControl(31623)] = 91;
            windowSet[DomainSettings.ListControl(31642)] = 92;
            windowSet[DomainSettings.ListControl(31649)] = 93;
            windowSet[DomainSettings.ListControl(31670)] = 94;
            // The 32041 key is written first with 95, then again with 97, 109, 111, 112, 117 and
            // 125. Each later indexer write replaces the value before it, so the key ends at 125,
            // just as in lineID.
            windowSet[DomainSettings.ListControl(32041)] = 95;
            windowSet[DomainSettings.ListControl(38015)] = 96;
            // This repeat write changes the stored value but not the entry count. With the
            // repeated 32041 and 31129 writes, windowSet ends with fewer entries than lineID
            // whenever those calls return repeated strings.
            windowSet[DomainSettings.ListControl(32041)] = 97;
            windowSet[DomainSettings.ListControl(32054)] = 98;
            windowSet[DomainSettings.ListControl(31762)] = 99;
            windowSet[DomainSettings.ListControl(32083)] = 100;
            windowSet[DomainSettings.ListControl(32164)] = 101;
            windowSet[DomainSettings.ListControl(31961)] = 102;
            windowSet[DomainSettings.ListControl(31974)] = 103;
            windowSet[DomainSettings.ListControl(32251)] = 104;
            windowSet[DomainSettings.ListControl(32181)] = 105;
            windowSet[DomainSettings.ListControl(33275)] = 106;
            windowSet[DomainSettings.ListControl(31882)] = 107;
            windowSet[DomainSettings.ListControl(32483)] = 108;
            windowSet[DomainSettings.ListControl(32041)] = 109;
            windowSet[DomainSettings.ListControl(33388)] = 110;
            windowSet[DomainSettings.ListControl(32041)] = 111;
            windowSet[DomainSettings.ListControl(32041)] = 112;
            windowSet[DomainSettings.ListControl(31526)] = 113;
            windowSet[DomainSettings.ListControl(31031)] = 114;
            windowSet[DomainSettings.ListControl(31830)] = 115;
            windowSet[DomainSettings.ListControl(32108)] = 116;
            windowSet[DomainSettings.ListControl(32041)] = 117;
            windowSet[DomainSettings.ListControl(31948)] = 118;
            windowSet[DomainSettings.ListControl(32416)] = 119;
            windowSet[DomainSettings.ListControl(32272)] = 120;
            windowSet[DomainSettings.ListControl(32636)] = 121;
            windowSet[DomainSettings.ListControl(33740)] = 122;
            windowSet[DomainSettings.ListControl(31909)] = 123;
            windowSet[DomainSettings.ListControl(32561)] = 124;
            // Last write of the 32041 key in this method. Its value of 125 holds from here on,
            // matching the final value of the same key in lineID.
            windowSet[DomainSettings.ListControl(32041)] = 125;
            windowSet[DomainSettings.ListControl(33853)] = 126;
            windowSet[DomainSettings.ListControl(33369)] = 127;
            windowSet[DomainSettings.ListControl(31691)] = 128;
            windowSet[DomainSettings.ListControl(31712)] = 129;
            windowSet[DomainSettings.ListControl(31721)] = 130;
            windowSet[DomainSettings.ListControl(31790)] = 131;
            windowSet[DomainSettings.ListControl(31755)] = 132;
            windowSet[DomainSettings.ListControl(32741)] = 133;
            windowSet[DomainSettings.ListControl(31775)] = 134;
            windowSet[DomainSettings.ListControl(32326)] = 135;
            windowSet[DomainSettings.ListControl(32917)] = 136;
            windowSet[DomainSettings.ListControl(32434)] = 137;
            windowSet[DomainSettings.ListControl(31855)] = 138;
            windowSet[DomainSettings.ListControl(32610)] = 139;
            // This is the line where the two tables differ. windowSet uses argument 31129 for 140,
            // where lineID uses 32855. Because 31129 already got 13 earlier in this method, this
            // write overwrites that entry. windowSet then has no value 13, and it has no key for
            // 32855 unless some other argument produces the same string.
            windowSet[DomainSettings.ListControl(31129)] = 140;
            windowSet[DomainSettings.ListControl(32834)] = 141;
            windowSet[DomainSettings.ListControl(32283)] = 142;
            windowSet[DomainSettings.ListControl(32760)] = 143;
            windowSet[DomainSettings.ListControl(32677)] = 144;
            windowSet[DomainSettings.ListControl(32811)] = 145;
            windowSet[DomainSettings.ListControl(32890)] = 146;
            windowSet[DomainSettings.ListControl(32240)] = 147;
            windowSet[DomainSettings.ListControl(32631)] = 148;
            windowSet[DomainSettings.ListControl(32022)] = 149;
            windowSet[DomainSettings.ListControl(31993)] = 150;
            windowSet[DomainSettings.ListControl(32352)] = 151;
            windowSet[DomainSettings.ListControl(32587)] = 152;
            windowSet[DomainSettings.ListControl(32488)] = 153;
            windowSet[DomainSettings.ListControl(32135)] = 154;
            windowSet[DomainSettings.ListControl(32707)] = 155;
            windowSet[DomainSettings.ListControl(32662)] = 156;
            windowSet[DomainSettings.ListControl(32784)] = 157;
            windowSet[DomainSettings.ListControl(32204)] = 158;
            windowSet[DomainSettings.ListControl(32991)] = 159;
            windowSet[DomainSettings.ListControl(32936)] = 160;
            windowSet[DomainSettings.ListControl(32949)] = 161;
            windowSet[DomainSettings.ListControl(33015)] = 162;
            windowSet[DomainSettings.ListControl(32972)] = 163;
            windowSet[DomainSettings.ListControl(33004)] = 164;
            windowSet[DomainSettings.ListControl(32429)] = 165;
            windowSet[DomainSettings.ListControl(33028)] = 166;
            windowSet[DomainSettings.ListControl(33100)] = 167;
            windowSet[DomainSettings.ListControl(33045)] = 168;
            windowSet[DomainSettings.ListControl(33058)] = 169;
            windowSet[DomainSettings.ListControl(33081)] = 170;
            windowSet[DomainSettings.ListControl(33168)] = 171;
            windowSet[DomainSettings.ListControl(33113)] = 172;
            windowSet[DomainSettings.ListControl(33126)] = 173;
            windowSet[DomainSettings.ListControl(33149)] = 174;
            windowSet[DomainSettings.ListControl(32655)] = 175;
            windowSet[DomainSettings.ListControl(33181)] = 176;
            windowSet[DomainSettings.ListControl(33249)] = 177;
            windowSet[DomainSettings.ListControl(33194)] = 178;
            windowSet[DomainSettings.ListControl(33207)] = 179;
            windowSet[DomainSettings.ListControl(33262)] = 180;
            windowSet[DomainSettings.ListControl(33230)] = 181;
            // As in lineID, values from 160 upward follow line order alone. Moving, inserting or
            // deleting a line shifts the value of every key after it, so both methods need the
            // same edit wherever the tables must stay aligned.
            windowSet[DomainSettings.ListControl(32873)] = 182;
            windowSet[DomainSettings.ListControl(32470)] = 183;
            windowSet[DomainSettings.ListControl(33343)] = 184;
            windowSet[DomainSettings.ListControl(33288)] = 185;
            windowSet[DomainSettings.ListControl(33301)] = 186;
            windowSet[DomainSettings.ListControl(33324)] = 187;
            windowSet[DomainSettings.ListControl(33356)] = 188;
            windowSet[DomainSettings.ListControl(32696)] = 189;
            windowSet[DomainSettings.ListControl(32566)] = 190;
            windowSet[DomainSettings.ListControl(33456)] = 191;
            windowSet[DomainSettings.ListControl(33401)] = 192;
            windowSet[DomainSettings.ListControl(33414)] = 193;
            windowSet[DomainSettings.ListControl(33480)] = 194;
            windowSet[DomainSettings.ListControl(33437)] = 195;
            windowSet[DomainSettings.ListControl(33469)] = 196;
            windowSet[DomainSettings.ListControl(32513)] = 197;
            windowSet[DomainSettings.ListControl(33493)] = 198;
            windowSet[DomainSettings.ListControl(33565)] = 199;
            windowSet[DomainSettings.ListControl(33510)] = 200;
            windowSet[DomainSettings.ListControl(33523)] = 201;
            windowSet[DomainSettings.ListControl(33546)] = 202;
            windowSet[DomainSettings.ListControl(33633)] = 203;
            windowSet[DomainSettings.ListControl(33578)] = 204;
            windowSet[DomainSettings.ListControl(33591)] = 205;
            windowSet[DomainSettings.ListControl(33614)] = 206;
            windowSet[DomainSettings.ListControl(32866)] = 207;
            windowSet[DomainSettings.ListControl(33646)] = 208;
            windowSet[DomainSettings.ListControl(33714)] = 209;
            windowSet[DomainSettings.ListControl(33659)] = 210;
            windowSet[DomainSettings.ListControl(33672)] = 211;
            windowSet[DomainSettings.ListControl(33727)] = 212;
            windowSet[DomainSettings.ListControl(33695)] = 213;
            windowSet[DomainSettings.ListControl(32728)] = 214;
            windowSet[DomainSettings.ListControl(32548)] = 215;
            windowSet[DomainSettings.ListControl(33808)] = 216;
            windowSet[DomainSettings.ListControl(33753)] = 217;
            windowSet[DomainSettings.ListControl(33766)] = 218;
            windowSet[DomainSettings.ListControl(33789)] = 219;
            windowSet[DomainSettings.ListControl(33821)] = 220;
            windowSet[DomainSettings.ListControl(32773)] = 221;
            // Last entry: ListControl(33834) gets 222, the highest value, as in lineID. A null key
            // from ListControl would throw ArgumentNullException here or on any earlier line,
            // leaving windowSet only partly filled.
            windowSet[DomainSettings.ListControl(33834)] = 222;
        }
    }
}
