/*
 * Builds two static lookup tables, outputCount and windowMap, each a Dictionary<string, int>.
 * Their keys are the strings PaneStream.ListDevice returns for a fixed list of integer arguments,
 * and their values count up from 0 to 222 in the order the entries are written.
 * DisconnectAssistant fills outputCount and UnregisterPath fills windowMap. Both walk the same
 * argument list, so as long as ListDevice gives the same string for the same argument, the two
 * tables end up with equal contents in separate dictionary instances. Each method throws away its
 * old table and rebuilds it from nothing. Neither method reads the other's field, so they can run
 * in either order.
 */
using Android.Graphics;
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android
{
    partial class ViewResolver : PaneEditor
    {
        /// <summary>
        /// Rebuilds outputCount from nothing. The value stored for a key is its position in the
        /// sequence below, not anything worked out from the argument passed to ListDevice. A caller
        /// that looks up a ListDevice string gets back that position, or the position of the last
        /// write when a string occurs more than once.
        /// </summary>
        static void DisconnectAssistant()
        {
            // The field gets the new, empty dictionary before any entry is added. So code that
            // reads outputCount while this method runs, or after ListDevice throws partway, sees a
            // partly filled table. A null string from ListDevice would make the indexer throw
            // ArgumentNullException and stop filling at that point.
            outputCount = new Dictionary<string, int>();
            // Entries are written with the indexer setter, not with Add. A key that occurs again
            // overwrites the earlier value instead of throwing ArgumentException. Example: the
            // first entry maps ListDevice(30922) to 0, and a later lookup of that same string
            // returns 0 unless a later write replaced it.
            outputCount[PaneStream.ListDevice(30922)] = 0;
            outputCount[PaneStream.ListDevice(30933)] = 1;
            // ListDevice(31129) is written here with value 13 and again near the end with value
            // 140. If ListDevice returns the same string both times, the second write wins, and a
            // lookup of that string returns 140, not 13.
            outputCount[PaneStream.ListDevice(30946)] = 2;
            outputCount[PaneStream.ListDevice(30963)] = 3;
            outputCount[PaneStream.ListDevice(30984)] = 4;
            outputCount[PaneStream.ListDevice(30997)] = 5;
            outputCount[PaneStream.ListDevice(31012)] = 6;
            outputCount[PaneStream.ListDevice(31807)] = 7;
            outputCount[PaneStream.ListDevice(31052)] = 8;
            outputCount[PaneStream.ListDevice(31071)] = 9;
            outputCount[PaneStream.ListDevice(31092)] = 10;
            outputCount[PaneStream.ListDevice(31109)] = 11;
            outputCount[PaneStream.ListDevice(31118)] = 12;
            outputCount[PaneStream.ListDevice(31129)] = 13;
            outputCount[PaneStream.ListDevice(31142)] = 14;
            outputCount[PaneStream.ListDevice(31155)] = 15;
            outputCount[PaneStream.ListDevice(31166)] = 16;
            outputCount[PaneStream.ListDevice(31175)] = 17;
            outputCount[PaneStream.ListDevice(31182)] = 18;
            outputCount[PaneStream.ListDevice(31189)] = 19;
            outputCount[PaneStream.ListDevice(31200)] = 20;
            outputCount[PaneStream.ListDevice(31209)] = 21;
            outputCount[PaneStream.ListDevice(31218)] = 22;
            outputCount[PaneStream.ListDevice(31225)] = 23;
            outputCount[PaneStream.ListDevice(31236)] = 24;
            outputCount[PaneStream.ListDevice(31247)] = 25;
            outputCount[PaneStream.ListDevice(31256)] = 26;
            // Up to here the arguments rise steadily while the values count up by one per entry.
            // The keys use the default string comparer, so the match is ordinal and
            // case-sensitive: two strings that differ only in letter case are separate keys.
            outputCount[PaneStream.ListDevice(31267)] = 27;
            outputCount[PaneStream.ListDevice(31286)] = 28;
            outputCount[PaneStream.ListDevice(31295)] = 29;
            outputCount[PaneStream.ListDevice(31306)] = 30;
            outputCount[PaneStream.ListDevice(31321)] = 31;
            outputCount[PaneStream.ListDevice(31338)] = 32;
            outputCount[PaneStream.ListDevice(31343)] = 33;
            outputCount[PaneStream.ListDevice(31346)] = 34;
            outputCount[PaneStream.ListDevice(31349)] = 35;
            outputCount[PaneStream.ListDevice(31352)] = 36;
            outputCount[PaneStream.ListDevice(31355)] = 37;
            outputCount[PaneStream.ListDevice(31358)] = 38;
            outputCount[PaneStream.ListDevice(31361)] = 39;
            // The argument 166 breaks the otherwise rising run of arguments, yet its value is
            // still 40, the next number in the count. This shows that the number comes only from
            // the entry's place in the sequence. Moving or removing an entry shifts nothing else,
            // because every value is written out literally.
            outputCount[PaneStream.ListDevice(166)] = 40;
            outputCount[PaneStream.ListDevice(31364)] = 41;
            outputCount[PaneStream.ListDevice(31367)] = 42;
            outputCount[PaneStream.ListDevice(31370)] = 43;
            outputCount[PaneStream.ListDevice(31373)] = 44;
            outputCount[PaneStream.ListDevice(31376)] = 45;
            outputCount[PaneStream.ListDevice(31379)] = 46;
            outputCount[PaneStream.ListDevice(31382)] = 47;
            outputCount[PaneStream.ListDevice(31385)] = 48;
            outputCount[PaneStream.ListDevice(31388)] = 49;
            outputCount[PaneStream.ListDevice(31391)] = 50;
            outputCount[PaneStream.ListDevice(31394)] = 51;
            outputCount[PaneStream.ListDevice(31397)] = 52;
            outputCount[PaneStream.ListDevice(31400)] = 53;
            // Like 166 before it, the argument 163 falls outside the rising run and still takes
            // the next value in the count, 54. Reordering these entries would not renumber the
            // rest, since each value is a literal rather than a running counter.
            outputCount[PaneStream.ListDevice(163)] = 54;
            outputCount[PaneStream.ListDevice(31403)] = 55;
            outputCount[PaneStream.ListDevice(31406)] = 56;
            outputCount[PaneStream.ListDevice(31409)] = 57;
            outputCount[PaneStream.ListDevice(31412)] = 58;
            outputCount[PaneStream.ListDevice(31415)] = 59;
            outputCount[PaneStream.ListDevice(31438)] = 60;
            outputCount[PaneStream.ListDevice(31457)] = 61;
            outputCount[PaneStream.ListDevice(31482)] = 62;
            outputCount[PaneStream.ListDevice(31505)] = 63;
            // The argument 32229 sits out of order between 31505 and 31545, yet it takes value 64,
            // the next in the count. From here up to 91 the arguments again rise in steps of
            // three.
            outputCount[PaneStream.ListDevice(32229)] = 64;
            outputCount[PaneStream.ListDevice(31545)] = 65;
            outputCount[PaneStream.ListDevice(31548)] = 66;
            outputCount[PaneStream.ListDevice(31551)] = 67;
            outputCount[PaneStream.ListDevice(31554)] = 68;
            outputCount[PaneStream.ListDevice(31557)] = 69;
            outputCount[PaneStream.ListDevice(31560)] = 70;
            outputCount[PaneStream.ListDevice(31563)] = 71;
            outputCount[PaneStream.ListDevice(31566)] = 72;
            outputCount[PaneStream.ListDevice(31569)] = 73;
            outputCount[PaneStream.ListDevice(31572)] = 74;
            outputCount[PaneStream.ListDevice(31575)] = 75;
            outputCount[PaneStream.ListDevice(31578)] = 76;
            outputCount[PaneStream.ListDevice(31581)] = 77;
            outputCount[PaneStream.ListDevice(31584)] = 78;
            outputCount[PaneStream.ListDevice(31587)] = 79;
            outputCount[PaneStream.ListDevice(31590)] = 80;
            outputCount[PaneStream.ListDevice(31593)] = 81;
            outputCount[PaneStream.ListDevice(31596)] = 82;
            outputCount[PaneStream.ListDevice(31599)] = 83;
            outputCount[PaneStream.ListDevice(31602)] = 84;
            outputCount[PaneStream.ListDevice(31605)] = 85;
            outputCount[PaneStream.ListDevice(31608)] = 86;
            outputCount[PaneStream.ListDevice(31611)] = 87;
            outputCount[PaneStream.ListDevice(31614)] = 88;
            outputCount[PaneStream.ListDevice(31617)] = 89;
            outputCount[PaneStream.ListDevice(31620)] = 90;
            outputCount[PaneStream.ListDevice(31623)] = 91;
            outputCount[PaneStream.ListDevice(31642)] = 92;
            outputCount[PaneStream.ListDevice(31649)] = 93;
            // After 31670 (value 94) the arguments no longer follow any rising order, while the
            // values go on counting from 95 up to 222 with no gaps.
            outputCount[PaneStream.ListDevice(31670)] = 94;
            // ListDevice(32041) is written seven times, with values 95, 97, 109, 111, 112, 117 and
            // 125. If it returns the same string each time, only the last write stays. So looking
            // up that string returns 125, and the values 95, 97, 109, 111, 112 and 117 are not
            // stored under any key from this argument.
            outputCount[PaneStream.ListDevice(32041)] = 95;
            // This entry falls between two writes of ListDevice(32041). Value 96 belongs to the
            // ListDevice(38015) key only, and the overwrites of the 32041 key do not touch it.
            outputCount[PaneStream.ListDevice(38015)] = 96;
            outputCount[PaneStream.ListDevice(32041)] = 97;
            outputCount[PaneStream.ListDevice(32054)] = 98;
            outputCount[PaneStream.ListDevice(31762)] = 99;
            outputCount[PaneStream.ListDevice(32083)] = 100;
            outputCount[PaneStream.ListDevice(32164)] = 101;
            outputCount[PaneStream.ListDevice(31961)] = 102;
            outputCount[PaneStream.ListDevice(31974)] = 103;
            outputCount[PaneStream.ListDevice(32251)] = 104;
            outputCount[PaneStream.ListDevice(32181)] = 105;
            outputCount[PaneStream.ListDevice(33275)] = 106;
            outputCount[PaneStream.ListDevice(31882)] = 107;
            outputCount[PaneStream.ListDevice(32483)] = 108;
            // This is the third write for ListDevice(32041). It replaces the 97 stored two entries
            // earlier with 109, which the later writes replace in turn.
            outputCount[PaneStream.ListDevice(32041)] = 109;
            outputCount[PaneStream.ListDevice(33388)] = 110;
            outputCount[PaneStream.ListDevice(32041)] = 111;
            // Two writes for ListDevice(32041) in a row: 111 and then 112. Given the same string
            // from ListDevice, the table's entry count does not change here. Only the value does,
            // and 112 is replaced again further down.
            outputCount[PaneStream.ListDevice(32041)] = 112;
            outputCount[PaneStream.ListDevice(31526)] = 113;
            outputCount[PaneStream.ListDevice(31031)] = 114;
            outputCount[PaneStream.ListDevice(31830)] = 115;
            outputCount[PaneStream.ListDevice(32108)] = 116;
            // Another write for ListDevice(32041), replacing 112 with 117. One more write with
            // value 125 follows.
            outputCount[PaneStream.ListDevice(32041)] = 117;
            outputCount[PaneStream.ListDevice(31948)] = 118;
            outputCount[PaneStream.ListDevice(32416)] = 119;
            outputCount[PaneStream.ListDevice(32272)] = 120;
            outputCount[PaneStream.ListDevice(32636)] = 121;
            outputCount[PaneStream.ListDevice(33740)] = 122;
            outputCount[PaneStream.ListDevice(31909)] = 123;
            outputCount[PaneStream.ListDevice(32561)] = 124;
            // This is the last write for ListDevice(32041), so 125 is the value the finished table
            // holds for that string. Counting both repeated arguments, 223 writes give at most 216
            // distinct keys when ListDevice is consistent: 32041 takes 7 writes for one key, and
            // 31129 takes 2 writes for one key.
            outputCount[PaneStream.ListDevice(32041)] = 125;
            outputCount[PaneStream.ListDevice(33853)] = 126;
            outputCount[PaneStream.ListDevice(33369)] = 127;
            outputCount[PaneStream.ListDevice(31691)] = 128;
            outputCount[PaneStream.ListDevice(31712)] = 129;
            outputCount[PaneStream.ListDevice(31721)] = 130;
            outputCount[PaneStream.ListDevice(31790)] = 131;
            outputCount[PaneStream.ListDevice(31755)] = 132;
            outputCount[PaneStream.ListDevice(32741)] = 133;
            outputCount[PaneStream.ListDevice(31775)] = 134;
            outputCount[PaneStream.ListDevice(32326)] = 135;
            outputCount[PaneStream.ListDevice(32917)] = 136;
            outputCount[PaneStream.ListDevice(32434)] = 137;
            outputCount[PaneStream.ListDevice(31855)] = 138;
            outputCount[PaneStream.ListDevice(32610)] = 139;
            // This is the second write for ListDevice(31129). It overwrites the value 13 set near
            // the start, so a lookup of that string returns 140.
            outputCount[PaneStream.ListDevice(31129)] = 140;
            outputCount[PaneStream.ListDevice(32834)] = 141;
            outputCount[PaneStream.ListDevice(32283)] = 142;
            outputCount[PaneStream.ListDevice(32760)] = 143;
            outputCount[PaneStream.ListDevice(32677)] = 144;
            outputCount[PaneStream.ListDevice(32811)] = 145;
            outputCount[PaneStream.ListDevice(32890)] = 146;
            outputCount[PaneStream.ListDevice(32240)] = 147;
            outputCount[PaneStream.ListDevice(32631)] = 148;
            outputCount[PaneStream.ListDevice(32022)] = 149;
            outputCount[PaneStream.ListDevice(31993)] = 150;
            outputCount[PaneStream.ListDevice(32352)] = 151;
            outputCount[PaneStream.ListDevice(32587)] = 152;
            outputCount[PaneStream.ListDevice(32488)] = 153;
            outputCount[PaneStream.ListDevice(32135)] = 154;
            outputCount[PaneStream.ListDevice(32707)] = 155;
            outputCount[PaneStream.ListDevice(32662)] = 156;
            outputCount[PaneStream.ListDevice(32784)] = 157;
            outputCount[PaneStream.ListDevice(32204)] = 158;
            outputCount[PaneStream.ListDevice(32991)] = 159;
            outputCount[PaneStream.ListDevice(32936)] = 160;
            outputCount[PaneStream.ListDevice(32949)] = 161;
            outputCount[PaneStream.ListDevice(33015)] = 162;
            outputCount[PaneStream.ListDevice(32972)] = 163;
            outputCount[PaneStream.ListDevice(33004)] = 164;
            outputCount[PaneStream.ListDevice(32429)] = 165;
            outputCount[PaneStream.ListDevice(33028)] = 166;
            outputCount[PaneStream.ListDevice(33100)] = 167;
            outputCount[PaneStream.ListDevice(33045)] = 168;
            outputCount[PaneStream.ListDevice(33058)] = 169;
            outputCount[PaneStream.ListDevice(33081)] = 170;
            outputCount[PaneStream.ListDevice(33168)] = 171;
            outputCount[PaneStream.ListDevice(33113)] = 172;
            outputCount[PaneStream.ListDevice(33126)] = 173;
            outputCount[PaneStream.ListDevice(33149)] = 174;
            outputCount[PaneStream.ListDevice(32655)] = 175;
            outputCount[PaneStream.ListDevice(33181)] = 176;
            outputCount[PaneStream.ListDevice(33249)] = 177;
            outputCount[PaneStream.ListDevice(33194)] = 178;
            outputCount[PaneStream.ListDevice(33207)] = 179;
            outputCount[PaneStream.ListDevice(33262)] = 180;
            outputCount[PaneStream.ListDevice(33230)] = 181;
            outputCount[PaneStream.ListDevice(32873)] = 182;
            outputCount[PaneStream.ListDevice(32470)] = 183;
            outputCount[PaneStream.ListDevice(33343)] = 184;
            outputCount[PaneStream.ListDevice(33288)] = 185;
            outputCount[PaneStream.ListDevice(33301)] = 186;
            outputCount[PaneStream.ListDevice(33324)] = 187;
            outputCount[PaneStream.ListDevice(33356)] = 188;
            outputCount[PaneStream.ListDevice(32696)] = 189;
            outputCount[PaneStream.ListDevice(32566)] = 190;
            outputCount[PaneStream.ListDevice(33456)] = 191;
            outputCount[PaneStream.ListDevice(33401)] = 192;
            outputCount[PaneStream.ListDevice(33414)] = 193;
            outputCount[PaneStream.ListDevice(33480)] = 194;
            outputCount[PaneStream.ListDevice(33437)] = 195;
            outputCount[PaneStream.ListDevice(33469)] = 196;
            outputCount[PaneStream.ListDevice(32513)] = 197;
            outputCount[PaneStream.ListDevice(33493)] = 198;
            outputCount[PaneStream.ListDevice(33565)] = 199;
            outputCount[PaneStream.ListDevice(33510)] = 200;
            outputCount[PaneStream.ListDevice(33523)] = 201;
            outputCount[PaneStream.ListDevice(33546)] = 202;
            outputCount[PaneStream.ListDevice(33633)] = 203;
            outputCount[PaneStream.ListDevice(33578)] = 204;
            outputCount[PaneStream.ListDevice(33591)] = 205;
            outputCount[PaneStream.ListDevice(33614)] = 206;
            outputCount[PaneStream.ListDevice(32866)] = 207;
            outputCount[PaneStream.ListDevice(33646)] = 208;
            outputCount[PaneStream.ListDevice(33714)] = 209;
            outputCount[PaneStream.ListDevice(33659)] = 210;
            outputCount[PaneStream.ListDevice(33672)] = 211;
            outputCount[PaneStream.ListDevice(33727)] = 212;
            outputCount[PaneStream.ListDevice(33695)] = 213;
            outputCount[PaneStream.ListDevice(32728)] = 214;
            outputCount[PaneStream.ListDevice(32548)] = 215;
            outputCount[PaneStream.ListDevice(33808)] = 216;
            outputCount[PaneStream.ListDevice(33753)] = 217;
            outputCount[PaneStream.ListDevice(33766)] = 218;
            outputCount[PaneStream.ListDevice(33789)] = 219;
            outputCount[PaneStream.ListDevice(33821)] = 220;
            outputCount[PaneStream.ListDevice(32773)] = 221;
            // The final write gives value 222, the highest in the table. Any code that sizes an
            // array or checks a range from these values needs room for indices 0 through 222, even
            // though some numbers below that are never stored when keys repeat.
            outputCount[PaneStream.ListDevice(33834)] = 222;
        }
        /// <summary>
        /// Rebuilds windowMap the same way DisconnectAssistant rebuilds outputCount: the same
        /// ListDevice arguments in the same order with the same values. Because the two tables are
        /// separate dictionary instances, adding, removing or changing an entry in one never shows
        /// up in the other. A change meant for both tables has to be made in both methods.
        /// </summary>
        static void UnregisterPath()
        {
            // As in DisconnectAssistant, the new dictionary is stored before it is filled, and a
            // later call replaces the whole instance. A reference to windowMap taken before that
            // call keeps pointing at the old dictionary and does not see the rebuilt one.
            windowMap = new Dictionary<string, int>();
            // Like outputCount, windowMap[ListDevice(30922)] comes out as 0 and
            // windowMap[ListDevice(30946)] as 2. Looking up a string that is not a key through the
            // indexer throws KeyNotFoundException, while TryGetValue returns false and gives 0 as
            // the value.
            windowMap[PaneStream.ListDevice(30922)] = 0;
            windowMap[PaneStream.ListDevice(30933)] = 1;
            windowMap[PaneStream.ListDevice(30946)] = 2;
            windowMap[PaneStream.ListDevice(30963)] = 3;
            windowMap[PaneStream.ListDevice(30984)] = 4;
            windowMap[PaneStream.ListDevice(30997)] = 5;
            windowMap[PaneStream.ListDevice(31012)] = 6;
            windowMap[PaneStream.ListDevice(31807)] = 7;
            windowMap[PaneStream.ListDevice(31052)] = 8;
            windowMap[PaneStream.ListDevice(31071)] = 9;
            windowMap[PaneStream.ListDevice(31092)] = 10;
            windowMap[PaneStream.ListDevice(31109)] = 11;
            windowMap[PaneStream.ListDevice(31118)] = 12;
            // This is the first write for ListDevice(31129), with value 13. It is replaced by the
            // write with value 140 further down, the same as in outputCount.
            windowMap[PaneStream.ListDevice(31129)] = 13;
            windowMap[PaneStream.ListDevice(31142)] = 14;
            windowMap[PaneStream.ListDevice(31155)] = 15;
            windowMap[PaneStream.ListDevice(31166)] = 16;
            windowMap[PaneStream.ListDevice(31175)] = 17;
            windowMap[PaneStream.ListDevice(31182)] = 18;
            windowMap[PaneStream.ListDevice(31189)] = 19;
            windowMap[PaneStream.ListDevice(31200)] = 20;
            windowMap[PaneStream.ListDevice(31209)] = 21;
            windowMap[PaneStream.ListDevice(31218)] = 22;
            windowMap[PaneStream.ListDevice(31225)] = 23;
            windowMap[PaneStream.ListDevice(31236)] = 24;
            windowMap[PaneStream.ListDevice(31247)] = 25;
            windowMap[PaneStream.ListDevice(31256)] = 26;
            windowMap[PaneStream.ListDevice(31267)] = 27;
            windowMap[PaneStream.ListDevice(31286)] = 28;
            windowMap[PaneStream.ListDevice(31295)] = 29;
            windowMap[PaneStream.ListDevice(31306)] = 30;
            windowMap[PaneStream.ListDevice(31321)] = 31;
            windowMap[PaneStream.ListDevice(31338)] = 32;
            windowMap[PaneStream.ListDevice(31343)] = 33;
            windowMap[PaneStream.ListDevice(31346)] = 34;
            windowMap[PaneStream.ListDevice(31349)] = 35;
            windowMap[PaneStream.ListDevice(31352)] = 36;
            windowMap[PaneStream.ListDevice(31355)] = 37;
            windowMap[PaneStream.ListDevice(31358)] = 38;
            windowMap[PaneStream.ListDevice(31361)] = 39;
            // The argument 166 is out of the rising order here too, and it gets value 40 from its
            // place in the sequence, which keeps the two tables matching entry for entry.
            windowMap[PaneStream.ListDevice(166)] = 40;
            windowMap[PaneStream.ListDevice(31364)] = 41;
            windowMap[PaneStream.ListDevice(31367)] = 42;
            windowMap[PaneStream.ListDevice(31370)] = 43;
            windowMap[PaneStream.ListDevice(31373)] = 44;
            windowMap[PaneStream.ListDevice(31376)] = 45;
            windowMap[PaneStream.ListDevice(31379)] = 46;
            windowMap[PaneStream.ListDevice(31382)] = 47;
            windowMap[PaneStream.ListDevice(31385)] = 48;
            windowMap[PaneStream.ListDevice(31388)] = 49;
            windowMap[PaneStream.ListDevice(31391)] = 50;
            windowMap[PaneStream.ListDevice(31394)] = 51;
            windowMap[PaneStream.ListDevice(31397)] = 52;
            windowMap[PaneStream.ListDevice(31400)] = 53;
            windowMap[PaneStream.ListDevice(163)] = 54;
            windowMap[PaneStream.ListDevice(31403)] = 55;
            windowMap[PaneStream.ListDevice(31406)] = 56;
            windowMap[PaneStream.ListDevice(31409)] = 57;
            windowMap[PaneStream.ListDevice(31412)] = 58;
            windowMap[PaneStream.ListDevice(31415)] = 59;
            windowMap[PaneStream.ListDevice(31438)] = 60;
            windowMap[PaneStream.ListDevice(31457)] = 61;
            windowMap[PaneStream.ListDevice(31482)] = 62;
            windowMap[PaneStream.ListDevice(31505)] = 63;
            windowMap[PaneStream.ListDevice(32229)] = 64;
            windowMap[PaneStream.ListDevice(31545)] = 65;
            windowMap[PaneStream.ListDevice(31548)] = 66;
            windowMap[PaneStream.ListDevice(31551)] = 67;
            windowMap[PaneStream.ListDevice(31554)] = 68;
            windowMap[PaneStream.ListDevice(31557)] = 69;
            windowMap[PaneStream.ListDevice(31560)] = 70;
            windowMap[PaneStream.ListDevice(31563)] = 71;
            windowMap[PaneStream.ListDevice(31566)] = 72;
            windowMap[PaneStream.ListDevice(31569)] = 73;
            windowMap[PaneStream.ListDevice(31572)] = 74;
            windowMap[PaneStream.ListDevice(31575)] = 75;
            windowMap[PaneStream.ListDevice(31578)] = 76;
            windowMap[PaneStream.ListDevice(31581)] = 77;
            windowMap[PaneStream.ListDevice(31584)] = 78;
            windowMap[PaneStream.ListDevice(31587)] = 79;
            windowMap[PaneStream.ListDevice(31590)] = 80;
            windowMap[PaneStream.ListDevice(31593)] = 81;
            windowMap[PaneStream.ListDevice(31596)] = 82;
            windowMap[PaneStream.ListDevice(31599)] = 83;
            windowMap[PaneStream.ListDevice(31602)] = 84;
            windowMap[PaneStream.ListDevice(31605)] = 85;
            windowMap[PaneStream.ListDevice(31608)] = 86;
            windowMap[PaneStream.ListDevice(31611)] = 87;
            windowMap[PaneStream.ListDevice(31614)] = 88;
            windowMap[PaneStream.ListDevice(31617)] = 89;
            windowMap[PaneStream.ListDevice(31620)] = 90;
            windowMap[PaneStream.ListDevice(31623)] = 91;
            windowMap[PaneStream.ListDevice(31642)] = 92;
            windowMap[PaneStream.ListDevice(31649)] = 93;
            windowMap[PaneStream.ListDevice(31670)] = 94;
            // This is the first of the seven writes for ListDevice(32041), giving value 95 for
            // now. The later writes with 97, 109, 111, 112, 117 and 125 follow in the same places
            // as in DisconnectAssistant.
            windowMap[PaneStream.ListDevice(32041)] = 95;
            windowMap[PaneStream.ListDevice(38015)] = 96;
            windowMap[PaneStream.ListDevice(32041)] = 97;
            windowMap[PaneStream.ListDevice(32054)] = 98;
            windowMap[PaneStream.ListDevice(31762)] = 99;
            windowMap[PaneStream.ListDevice(32083)] = 100;
            windowMap[PaneStream.ListDevice(32164)] = 101;
            windowMap[PaneStream.ListDevice(31961)] = 102;
            windowMap[PaneStream.ListDevice(31974)] = 103;
            windowMap[PaneStream.ListDevice(32251)] = 104;
            windowMap[PaneStream.ListDevice(32181)] = 105;
            windowMap[PaneStream.ListDevice(33275)] = 106;
            windowMap[PaneStream.ListDevice(31882)] = 107;
            windowMap[PaneStream.ListDevice(32483)] = 108;
            windowMap[PaneStream.ListDevice(32041)] = 109;
            windowMap[PaneStream.ListDevice(33388)] = 110;
            // The consecutive writes with 111 and 112 for ListDevice(32041) mirror outputCount. If
            // ListDevice gives a consistent string, neither value stays in the finished table.
            windowMap[PaneStream.ListDevice(32041)] = 111;
            windowMap[PaneStream.ListDevice(32041)] = 112;
            windowMap[PaneStream.ListDevice(31526)] = 113;
            windowMap[PaneStream.ListDevice(31031)] = 114;
            windowMap[PaneStream.ListDevice(31830)] = 115;
            windowMap[PaneStream.ListDevice(32108)] = 116;
            windowMap[PaneStream.ListDevice(32041)] = 117;
            windowMap[PaneStream.ListDevice(31948)] = 118;
            windowMap[PaneStream.ListDevice(32416)] = 119;
            windowMap[PaneStream.ListDevice(32272)] = 120;
            windowMap[PaneStream.ListDevice(32636)] = 121;
            windowMap[PaneStream.ListDevice(33740)] = 122;
            windowMap[PaneStream.ListDevice(31909)] = 123;
            windowMap[PaneStream.ListDevice(32561)] = 124;
            // The final write for ListDevice(32041), so its value ends up as 125 in windowMap, the
            // same as in outputCount.
            windowMap[PaneStream.ListDevice(32041)] = 125;
            windowMap[PaneStream.ListDevice(33853)] = 126;
            windowMap[PaneStream.ListDevice(33369)] = 127;
            windowMap[PaneStream.ListDevice(31691)] = 128;
            windowMap[PaneStream.ListDevice(31712)] = 129;
            windowMap[PaneStream.ListDevice(31721)] = 130;
            windowMap[PaneStream.ListDevice(31790)] = 131;
            windowMap[PaneStream.ListDevice(31755)] = 132;
            windowMap[PaneStream.ListDevice(32741)] = 133;
            windowMap[PaneStream.ListDevice(31775)] = 134;
            windowMap[PaneStream.ListDevice(32326)] = 135;
            windowMap[PaneStream.ListDevice(32917)] = 136;
            windowMap[PaneStream.ListDevice(32434)] = 137;
            windowMap[PaneStream.ListDevice(31855)] = 138;
            windowMap[PaneStream.ListDevice(32610)] = 139;
            // This write with value 140 replaces the earlier 13 for ListDevice(31129), so a lookup
            // of that string in windowMap returns 140.
            windowMap[PaneStream.ListDevice(31129)] = 140;
            windowMap[PaneStream.ListDevice(32834)] = 141;
            windowMap[PaneStream.ListDevice(32283)] = 142;
            windowMap[PaneStream.ListDevice(32760)] = 143;
            windowMap[PaneStream.ListDevice(32677)] = 144;
            windowMap[PaneStream.ListDevice(32811)] = 145;
            windowMap[PaneStream.ListDevice(32890)] = 146;
            windowMap[PaneStream.ListDevice(32240)] = 147;
            windowMap[PaneStream.ListDevice(32631)] = 148;
            windowMap[PaneStream.ListDevice(32022)] = 149;
            windowMap[PaneStream.ListDevice(31993)] = 150;
            windowMap[PaneStream.ListDevice(32352)] = 151;
            windowMap[PaneStream.ListDevice(32587)] = 152;
            windowMap[PaneStream.ListDevice(32488)] = 153;
            windowMap[PaneStream.ListDevice(32135)] = 154;
            windowMap[PaneStream.ListDevice(32707)] = 155;
            windowMap[PaneStream.ListDevice(32662)] = 156;
            windowMap[PaneStream.ListDevice(32784)] = 157;
            windowMap[PaneStream.ListDevice(32204)] = 158;
            windowMap[PaneStream.ListDevice(32991)] = 159;
            windowMap[PaneStream.ListDevice(32936)] = 160;
            windowMap[PaneStream.ListDevice(32949)] = 161;
            windowMap[PaneStream.ListDevice(33015)] = 162;
            windowMap[PaneStream.ListDevice(32972)] = 163;
            windowMap[PaneStream.ListDevice(33004)] = 164;
            windowMap[PaneStream.ListDevice(32429)] = 165;
            windowMap[PaneStream.ListDevice(33028)] = 166;
            windowMap[PaneStream.ListDevice(33100)] = 167;
            windowMap[PaneStream.ListDevice(33045)] = 168;
            windowMap[PaneStream.ListDevice(33058)] = 169;
            windowMap[PaneStream.ListDevice(33081)] = 170;
            windowMap[PaneStream.ListDevice(33168)] = 171;
            windowMap[PaneStream.ListDevice(33113)] = 172;
            windowMap[PaneStream.ListDevice(33126)] = 173;
            windowMap[PaneStream.ListDevice(33149)] = 174;
            windowMap[PaneStream.ListDevice(32655)] = 175;
            windowMap[PaneStream.ListDevice(33181)] = 176;
            windowMap[PaneStream.ListDevice(33249)] = 177;
            windowMap[PaneStream.ListDevice(33194)] = 178;
            windowMap[PaneStream.ListDevice(33207)] = 179;
            windowMap[PaneStream.ListDevice(33262)] = 180;
            windowMap[PaneStream.ListDevice(33230)] = 181;
            windowMap[PaneStream.ListDevice(32873)] = 182;
            windowMap[PaneStream.ListDevice(32470)] = 183;
            windowMap[PaneStream.ListDevice(33343)] = 184;
            windowMap[PaneStream.ListDevice(33288)] = 185;
            windowMap[PaneStream.ListDevice(33301)] = 186;
            windowMap[PaneStream.ListDevice(33324)] = 187;
            windowMap[PaneStream.ListDevice(33356)] = 188;
            windowMap[PaneStream.ListDevice(32696)] = 189;
            windowMap[PaneStream.ListDevice(32566)] = 190;
            windowMap[PaneStream.ListDevice(33456)] = 191;
            windowMap[PaneStream.ListDevice(33401)] = 192;
            windowMap[PaneStream.ListDevice(33414)] = 193;
            windowMap[PaneStream.ListDevice(33480)] = 194;
            windowMap[PaneStream.ListDevice(33437)] = 195;
            windowMap[PaneStream.ListDevice(33469)] = 196;
            windowMap[PaneStream.ListDevice(32513)] = 197;
            windowMap[PaneStream.ListDevice(33493)] = 198;
            windowMap[PaneStream.ListDevice(33565)] = 199;
            windowMap[PaneStream.ListDevice(33510)] = 200;
            windowMap[PaneStream.ListDevice(33523)] = 201;
            windowMap[PaneStream.ListDevice(33546)] = 202;
            windowMap[PaneStream.ListDevice(33633)] = 203;
            windowMap[PaneStream.ListDevice(33578)] = 204;
            windowMap[PaneStream.ListDevice(33591)] = 205;
            windowMap[PaneStream.ListDevice(33614)] = 206;
            windowMap[PaneStream.ListDevice(32866)] = 207;
            windowMap[PaneStream.ListDevice(33646)] = 208;
            windowMap[PaneStream.ListDevice(33714)] = 209;
            windowMap[PaneStream.ListDevice(33659)] = 210;
            windowMap[PaneStream.ListDevice(33672)] = 211;
            windowMap[PaneStream.ListDevice(33727)] = 212;
            windowMap[PaneStream.ListDevice(33695)] = 213;
            windowMap[PaneStream.ListDevice(32728)] = 214;
            windowMap[PaneStream.ListDevice(32548)] = 215;
            windowMap[PaneStream.ListDevice(33808)] = 216;
            windowMap[PaneStream.ListDevice(33753)] = 217;
            windowMap[PaneStream.ListDevice(33766)] = 218;
            windowMap[PaneStream.ListDevice(33789)] = 219;
            windowMap[PaneStream.ListDevice(33821)] = 220;
            windowMap[PaneStream.ListDevice(32773)] = 221;
            // The last entry, with value 222, closes windowMap. Once this method returns, the
            // table holds the same keys and values as outputCount after DisconnectAssistant,
            // assuming ListDevice gave the same strings during both runs.
            windowMap[PaneStream.ListDevice(33834)] = 222;
        }
    }
}
