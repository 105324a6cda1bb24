/*
 * Builds two static lookup tables that map strings from StoreLoader.SelectSymbol to small
 * integers: one is stored in reasonList and the other in @lock. Both methods follow the same
 * steps. Each creates a new Dictionary<string, int>, stores it in its field at once, and then
 * writes one entry per line through the indexer. The numbers run from 0 to 222 in the order the
 * lines appear, not in the order of the ids passed to SelectSymbol. The two methods write the same
 * id-to-number pairs, so after both have run the fields hold equal contents in two separate
 * dictionary objects.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AssistantInfo : Menu
    {
        /// <summary>
        /// Replaces whatever reasonList held with a newly built table; it takes no input and
        /// returns nothing. Each call makes a new dictionary and points the field at it, so code
        /// that copied the old reference keeps the old object, while code reading the field
        /// afterwards gets the new one. If SelectSymbol returns the same string for the same id
        /// every time, running this twice gives a table with the same contents as running it once.
        /// Each call costs 223 SelectSymbol calls and 223 hash writes.
        /// </summary>
        private static void FreeContext()
        {
            // The field points at the new dictionary before any entry is added. If SelectSymbol
            // throws, or returns null (the indexer throws ArgumentNullException for a null key),
            // the field keeps only the entries written before that point. The parameterless
            // constructor uses the default string comparer, which compares ordinally and is
            // case-sensitive, so a lookup must match the stored string exactly. With no starting
            // capacity given, the dictionary grows and rehashes internally as the entries are
            // added.
            reasonList = new Dictionary<string, int>();
            // Entries are written with the indexer, not Add, so a key that is already present gets
            // its value replaced instead of throwing. Each line's number is one more than the line
            // above, starting at 0 here. A key's final number is therefore its position in this
            // list, unless a later line writes the same key again.
            reasonList[StoreLoader.SelectSymbol(30922)] = 0;
            reasonList[StoreLoader.SelectSymbol(30933)] = 1;
            reasonList[StoreLoader.SelectSymbol(30946)] = 2;
            reasonList[StoreLoader.SelectSymbol(30963)] = 3;
            reasonList[StoreLoader.SelectSymbol(30984)] = 4;
            reasonList[StoreLoader.SelectSymbol(30997)] = 5;
            reasonList[StoreLoader.SelectSymbol(31012)] = 6;
            // The ids passed to SelectSymbol are not in ascending order; 31807 here gets 7 between
            // 31012 and 31052. Only the line order sets the number, so moving a line changes the
            // value that key gets.
            reasonList[StoreLoader.SelectSymbol(31807)] = 7;
            reasonList[StoreLoader.SelectSymbol(31052)] = 8;
            reasonList[StoreLoader.SelectSymbol(31071)] = 9;
            reasonList[StoreLoader.SelectSymbol(31092)] = 10;
            reasonList[StoreLoader.SelectSymbol(31109)] = 11;
            reasonList[StoreLoader.SelectSymbol(31118)] = 12;
            reasonList[StoreLoader.SelectSymbol(31129)] = 13;
            reasonList[StoreLoader.SelectSymbol(31142)] = 14;
            reasonList[StoreLoader.SelectSymbol(31155)] = 15;
            reasonList[StoreLoader.SelectSymbol(31166)] = 16;
            reasonList[StoreLoader.SelectSymbol(31175)] = 17;
            reasonList[StoreLoader.SelectSymbol(31182)] = 18;
            reasonList[StoreLoader.SelectSymbol(31189)] = 19;
            reasonList[StoreLoader.SelectSymbol(31200)] = 20;
            reasonList[StoreLoader.SelectSymbol(31209)] = 21;
            reasonList[StoreLoader.SelectSymbol(31218)] = 22;
            reasonList[StoreLoader.SelectSymbol(31225)] = 23;
            reasonList[StoreLoader.SelectSymbol(31236)] = 24;
            reasonList[StoreLoader.SelectSymbol(31247)] = 25;
            reasonList[StoreLoader.SelectSymbol(31256)] = 26;
            reasonList[StoreLoader.SelectSymbol(31267)] = 27;
            reasonList[StoreLoader.SelectSymbol(31286)] = 28;
            reasonList[StoreLoader.SelectSymbol(31295)] = 29;
            reasonList[StoreLoader.SelectSymbol(31306)] = 30;
            reasonList[StoreLoader.SelectSymbol(31321)] = 31;
            reasonList[StoreLoader.SelectSymbol(31338)] = 32;
            reasonList[StoreLoader.SelectSymbol(31343)] = 33;
            reasonList[StoreLoader.SelectSymbol(31346)] = 34;
            reasonList[StoreLoader.SelectSymbol(31349)] = 35;
            reasonList[StoreLoader.SelectSymbol(31352)] = 36;
            reasonList[StoreLoader.SelectSymbol(31355)] = 37;
            reasonList[StoreLoader.SelectSymbol(31358)] = 38;
            reasonList[StoreLoader.SelectSymbol(31361)] = 39;
            // Ids 166 here and 163 further down go through the same SelectSymbol call as the
            // larger ids and get 40 and 54 purely from their position. The size of the id has no
            // effect on the value.
            reasonList[StoreLoader.SelectSymbol(166)] = 40;
            reasonList[StoreLoader.SelectSymbol(31364)] = 41;
            reasonList[StoreLoader.SelectSymbol(31367)] = 42;
            reasonList[StoreLoader.SelectSymbol(31370)] = 43;
            reasonList[StoreLoader.SelectSymbol(31373)] = 44;
            reasonList[StoreLoader.SelectSymbol(31376)] = 45;
            reasonList[StoreLoader.SelectSymbol(31379)] = 46;
            reasonList[StoreLoader.SelectSymbol(31382)] = 47;
            reasonList[StoreLoader.SelectSymbol(31385)] = 48;
            reasonList[StoreLoader.SelectSymbol(31388)] = 49;
            reasonList[StoreLoader.SelectSymbol(31391)] = 50;
            reasonList[StoreLoader.SelectSymbol(31394)] = 51;
            reasonList[StoreLoader.SelectSymbol(31397)] = 52;
            reasonList[StoreLoader.SelectSymbol(31400)] = 53;
            reasonList[StoreLoader.SelectSymbol(163)] = 54;
            reasonList[StoreLoader.SelectSymbol(31403)] = 55;
            reasonList[StoreLoader.SelectSymbol(31406)] = 56;
            reasonList[StoreLoader.SelectSymbol(31409)] = 57;
            reasonList[StoreLoader.SelectSymbol(31412)] = 58;
            reasonList[StoreLoader.SelectSymbol(31415)] = 59;
            reasonList[StoreLoader.SelectSymbol(31438)] = 60;
            reasonList[StoreLoader.SelectSymbol(31457)] = 61;
            reasonList[StoreLoader.SelectSymbol(31482)] = 62;
            reasonList[StoreLoader.SelectSymbol(31505)] = 63;
            reasonList[StoreLoader.SelectSymbol(32229)] = 64;
            reasonList[StoreLoader.SelectSymbol(31545)] = 65;
            reasonList[StoreLoader.SelectSymbol(31548)] = 66;
            reasonList[StoreLoader.SelectSymbol(31551)] = 67;
            reasonList[StoreLoader.SelectSymbol(31554)] = 68;
            reasonList[StoreLoader.SelectSymbol(31557)] = 69;
            reasonList[StoreLoader.SelectSymbol(31560)] = 70;
            reasonList[StoreLoader.SelectSymbol(31563)] = 71;
            reasonList[StoreLoader.SelectSymbol(31566)] = 72;
            reasonList[StoreLoader.SelectSymbol(31569)] = 73;
            reasonList[StoreLoader.SelectSymbol(31572)] = 74;
            reasonList[StoreLoader.SelectSymbol(31575)] = 75;
            reasonList[StoreLoader.SelectSymbol(31578)] = 76;
            reasonList[StoreLoader.SelectSymbol(31581)] = 77;
            reasonList[StoreLoader.SelectSymbol(31584)] = 78;
            reasonList[StoreLoader.SelectSymbol(31587)] = 79;
            reasonList[StoreLoader.SelectSymbol(31590)] = 80;
            reasonList[StoreLoader.SelectSymbol(31593)] = 81;
            reasonList[StoreLoader.SelectSymbol(31596)] = 82;
            reasonList[StoreLoader.SelectSymbol(31599)] = 83;
            reasonList[StoreLoader.SelectSymbol(31602)] = 84;
            reasonList[StoreLoader.SelectSymbol(31605)] = 85;
            reasonList[StoreLoader.SelectSymbol(31608)] = 86;
            reasonList[StoreLoader.SelectSymbol(31611)] = 87;
            reasonList[StoreLoader.SelectSymbol(31614)] = 88;
            reasonList[StoreLoader.SelectSymbol(31617)] = 89;
            reasonList[StoreLoader.SelectSymbol(31620)] = 90;
            reasonList[StoreLoader.SelectSymbol(31623)] = 91;
            reasonList[StoreLoader.SelectSymbol(31642)] = 92;
            reasonList[StoreLoader.SelectSymbol(31649)] = 93;
            reasonList[StoreLoader.SelectSymbol(31670)] = 94;
            // This is the first of seven lines that pass id 32041: 95 here, then 97, 109, 111,
            // 112, 117 and finally 125. Each later write replaces the value for the same key. The
            // stored number goes 95, 97, 109, 111, 112, 117, 125, and a lookup after the method
            // finishes returns 125, never 95.
            reasonList[StoreLoader.SelectSymbol(32041)] = 95;
            reasonList[StoreLoader.SelectSymbol(38015)] = 96;
            // This writes 32041 a second time and replaces 95 with 97. The entry for 38015 on the
            // line above keeps 96, because only a repeated key is affected.
            reasonList[StoreLoader.SelectSymbol(32041)] = 97;
            reasonList[StoreLoader.SelectSymbol(32054)] = 98;
            reasonList[StoreLoader.SelectSymbol(31762)] = 99;
            reasonList[StoreLoader.SelectSymbol(32083)] = 100;
            reasonList[StoreLoader.SelectSymbol(32164)] = 101;
            reasonList[StoreLoader.SelectSymbol(31961)] = 102;
            reasonList[StoreLoader.SelectSymbol(31974)] = 103;
            reasonList[StoreLoader.SelectSymbol(32251)] = 104;
            reasonList[StoreLoader.SelectSymbol(32181)] = 105;
            reasonList[StoreLoader.SelectSymbol(33275)] = 106;
            reasonList[StoreLoader.SelectSymbol(31882)] = 107;
            reasonList[StoreLoader.SelectSymbol(32483)] = 108;
            reasonList[StoreLoader.SelectSymbol(32041)] = 109;
            reasonList[StoreLoader.SelectSymbol(33388)] = 110;
            reasonList[StoreLoader.SelectSymbol(32041)] = 111;
            // Two writes in a row to the key from 32041. The value 111 from the line above is
            // replaced by 112 before any other statement runs, so nothing outside this method can
            // read 111 for that key.
            reasonList[StoreLoader.SelectSymbol(32041)] = 112;
            reasonList[StoreLoader.SelectSymbol(31526)] = 113;
            reasonList[StoreLoader.SelectSymbol(31031)] = 114;
            reasonList[StoreLoader.SelectSymbol(31830)] = 115;
            reasonList[StoreLoader.SelectSymbol(32108)] = 116;
            reasonList[StoreLoader.SelectSymbol(32041)] = 117;
            reasonList[StoreLoader.SelectSymbol(31948)] = 118;
            reasonList[StoreLoader.SelectSymbol(32416)] = 119;
            reasonList[StoreLoader.SelectSymbol(32272)] = 120;
            reasonList[StoreLoader.SelectSymbol(32636)] = 121;
            reasonList[StoreLoader.SelectSymbol(33740)] = 122;
            reasonList[StoreLoader.SelectSymbol(31909)] = 123;
            reasonList[StoreLoader.SelectSymbol(32561)] = 124;
            reasonList[StoreLoader.SelectSymbol(32041)] = 125;
            reasonList[StoreLoader.SelectSymbol(33853)] = 126;
            reasonList[StoreLoader.SelectSymbol(33369)] = 127;
            reasonList[StoreLoader.SelectSymbol(31691)] = 128;
            reasonList[StoreLoader.SelectSymbol(31712)] = 129;
            reasonList[StoreLoader.SelectSymbol(31721)] = 130;
            reasonList[StoreLoader.SelectSymbol(31790)] = 131;
            reasonList[StoreLoader.SelectSymbol(31755)] = 132;
            reasonList[StoreLoader.SelectSymbol(32741)] = 133;
            reasonList[StoreLoader.SelectSymbol(31775)] = 134;
            reasonList[StoreLoader.SelectSymbol(32326)] = 135;
            reasonList[StoreLoader.SelectSymbol(32917)] = 136;
            reasonList[StoreLoader.SelectSymbol(32434)] = 137;
            reasonList[StoreLoader.SelectSymbol(31855)] = 138;
            reasonList[StoreLoader.SelectSymbol(32610)] = 139;
            // Id 31129 was first written with 13 near the top of this method. This line replaces
            // that with 140, so the key ends at 140. Counting all repeats (six extra writes for
            // 32041 and one for 31129), the 223 writes leave at most 216 distinct keys. There are
            // fewer if different ids return equal strings, and then the later line's number wins
            // in the same way.
            reasonList[StoreLoader.SelectSymbol(31129)] = 140;
            reasonList[StoreLoader.SelectSymbol(32834)] = 141;
            reasonList[StoreLoader.SelectSymbol(32283)] = 142;
            reasonList[StoreLoader.SelectSymbol(32760)] = 143;
            reasonList[StoreLoader.SelectSymbol(32677)] = 144;
            reasonList[StoreLoader.SelectSymbol(32811)] = 145;
            reasonList[StoreLoader.SelectSymbol(32890)] = 146;
            reasonList[StoreLoader.SelectSymbol(32240)] = 147;
            reasonList[StoreLoader.SelectSymbol(32631)] = 148;
            reasonList[StoreLoader.SelectSymbol(32022)] = 149;
            reasonList[StoreLoader.SelectSymbol(31993)] = 150;
            reasonList[StoreLoader.SelectSymbol(32352)] = 151;
            reasonList[StoreLoader.SelectSymbol(32587)] = 152;
            reasonList[StoreLoader.SelectSymbol(32488)] = 153;
            reasonList[StoreLoader.SelectSymbol(32135)] = 154;
            reasonList[StoreLoader.SelectSymbol(32707)] = 155;
            reasonList[StoreLoader.SelectSymbol(32662)] = 156;
            reasonList[StoreLoader.SelectSymbol(32784)] = 157;
            reasonList[StoreLoader.SelectSymbol(32204)] = 158;
            reasonList[StoreLoader.SelectSymbol(32991)] = 159;
            reasonList[StoreLoader.SelectSymbol(32936)] = 160;
            reasonList[StoreLoader.SelectSymbol(32949)] = 161;
            reasonList[StoreLoader.SelectSymbol(33015)] = 162;
            reasonList[StoreLoader.SelectSymbol(32972)] = 163;
            reasonList[StoreLoader.SelectSymbol(33004)] = 164;
            reasonList[StoreLoader.SelectSymbol(32429)] = 165;
            reasonList[StoreLoader.SelectSymbol(33028)] = 166;
            reasonList[StoreLoader.SelectSymbol(33100)] = 167;
            reasonList[StoreLoader.SelectSymbol(33045)] = 168;
            reasonList[StoreLoader.SelectSymbol(33058)] = 169;
            reasonList[StoreLoader.SelectSymbol(33081)] = 170;
            reasonList[StoreLoader.SelectSymbol(33168)] = 171;
            reasonList[StoreLoader.SelectSymbol(33113)] = 172;
            reasonList[StoreLoader.SelectSymbol(33126)] = 173;
            reasonList[StoreLoader.SelectSymbol(33149)] = 174;
            reasonList[StoreLoader.SelectSymbol(32655)] = 175;
            reasonList[StoreLoader.SelectSymbol(33181)] = 176;
            reasonList[StoreLoader.SelectSymbol(33249)] = 177;
            reasonList[StoreLoader.SelectSymbol(33194)] = 178;
            reasonList[StoreLoader.SelectSymbol(33207)] = 179;
            reasonList[StoreLoader.SelectSymbol(33262)] = 180;
            reasonList[StoreLoader.SelectSymbol(33230)] = 181;
            reasonList[StoreLoader.SelectSymbol(32873)] = 182;
            reasonList[StoreLoader.SelectSymbol(32470)] = 183;
            reasonList[StoreLoader.SelectSymbol(33343)] = 184;
            reasonList[StoreLoader.SelectSymbol(33288)] = 185;
            reasonList[StoreLoader.SelectSymbol(33301)] = 186;
            reasonList[StoreLoader.SelectSymbol(33324)] = 187;
            reasonList[StoreLoader.SelectSymbol(33356)] = 188;
            reasonList[StoreLoader.SelectSymbol(32696)] = 189;
            reasonList[StoreLoader.SelectSymbol(32566)] = 190;
            reasonList[StoreLoader.SelectSymbol(33456)] = 191;
            reasonList[StoreLoader.SelectSymbol(33401)] = 192;
            reasonList[StoreLoader.SelectSymbol(33414)] = 193;
            reasonList[StoreLoader.SelectSymbol(33480)] = 194;
            reasonList[StoreLoader.SelectSymbol(33437)] = 195;
            reasonList[StoreLoader.SelectSymbol(33469)] = 196;
            reasonList[StoreLoader.SelectSymbol(32513)] = 197;
            reasonList[StoreLoader.SelectSymbol(33493)] = 198;
            reasonList[StoreLoader.SelectSymbol(33565)] = 199;
            reasonList[StoreLoader.SelectSymbol(33510)] = 200;
            reasonList[StoreLoader.SelectSymbol(33523)] = 201;
            reasonList[StoreLoader.SelectSymbol(33546)] = 202;
            reasonList[StoreLoader.SelectSymbol(33633)] = 203;
            reasonList[StoreLoader.SelectSymbol(33578)] = 204;
            reasonList[StoreLoader.SelectSymbol(33591)] = 205;
            reasonList[StoreLoader.SelectSymbol(33614)] = 206;
            reasonList[StoreLoader.SelectSymbol(32866)] = 207;
            reasonList[StoreLoader.SelectSymbol(33646)] = 208;
            reasonList[StoreLoader.SelectSymbol(33714)] = 209;
            reasonList[StoreLoader.SelectSymbol(33659)] = 210;
            reasonList[StoreLoader.SelectSymbol(33672)] = 211;
            reasonList[StoreLoader.SelectSymbol(33727)] = 212;
            reasonList[StoreLoader.SelectSymbol(33695)] = 213;
            reasonList[StoreLoader.SelectSymbol(32728)] = 214;
            reasonList[StoreLoader.SelectSymbol(32548)] = 215;
            reasonList[StoreLoader.SelectSymbol(33808)] = 216;
            reasonList[StoreLoader.SelectSymbol(33753)] = 217;
            reasonList[StoreLoader.SelectSymbol(33766)] = 218;
            reasonList[StoreLoader.SelectSymbol(33789)] = 219;
            reasonList[StoreLoader.SelectSymbol(33821)] = 220;
            reasonList[StoreLoader.SelectSymbol(32773)] = 221;
            // This is the last write and gives the highest value, 222. Once it runs, the values
            // cover 0 to 222, but 13, 95, 97, 109, 111, 112 and 117 belong to no key, because
            // later lines rewrote their keys. Code that expects every number in that range to map
            // back to some string will not find those seven. Enumerating a Dictionary does not
            // guarantee insertion order, so anything that needs number order must sort the entries
            // by value.
            reasonList[StoreLoader.SelectSymbol(33834)] = 222;
        }

        private static void RebuildDeployment()
        {
            // The @ prefix lets the keyword lock be used as a field name; @lock is an ordinary
            // static field holding a dictionary and has nothing to do with the lock statement. As
            // with reasonList, the field is assigned before the entries are written. A failing
            // SelectSymbol call or a null key therefore leaves @lock holding only the entries
            // added before the failure.
            @lock = new Dictionary<string, int>();
            // The pairs below match FreeContext line for line, starting with id 30922 mapped to 0
            // and rising by one per line. Writes go through the indexer, so a repeated key
            // replaces its earlier value instead of throwing.
            @lock[StoreLoader.SelectSymbol(30922)] = 0;
            @lock[StoreLoader.SelectSymbol(30933)] = 1;
            @lock[StoreLoader.SelectSymbol(30946)] = 2;
            @lock[StoreLoader.SelectSymbol(30963)] = 3;
            @lock[StoreLoader.SelectSymbol(30984)] = 4;
            @lock[StoreLoader.SelectSymbol(30997)] = 5;
            @lock[StoreLoader.SelectSymbol(31012)] = 6;
            @lock[StoreLoader.SelectSymbol(31807)] = 7;
            @lock[StoreLoader.SelectSymbol(31052)] = 8;
            @lock[StoreLoader.SelectSymbol(31071)] = 9;
            @lock[StoreLoader.SelectSymbol(31092)] = 10;
            @lock[StoreLoader.SelectSymbol(31109)] = 11;
            @lock[StoreLoader.SelectSymbol(31118)] = 12;
            @lock[StoreLoader.SelectSymbol(31129)] = 13;
            @lock[StoreLoader.SelectSymbol(31142)] = 14;
            @lock[StoreLoader.SelectSymbol(31155)] = 15;
            @lock[StoreLoader.SelectSymbol(31166)] = 16;
            @lock[StoreLoader.SelectSymbol(31175)] = 17;
            @lock[StoreLoader.SelectSymbol(31182)] = 18;
            @lock[StoreLoader.SelectSymbol(31189)] = 19;
            @lock[StoreLoader.SelectSymbol(31200)] = 20;
            @lock[StoreLoader.SelectSymbol(31209)] = 21;
            @lock[StoreLoader.SelectSymbol(31218)] = 22;
            @lock[StoreLoader.SelectSymbol(31225)] = 23;
            @lock[StoreLoader.SelectSymbol(31236)] = 24;
            @lock[StoreLoader.SelectSymbol(31247)] = 25;
            @lock[StoreLoader.SelectSymbol(31256)] = 26;
            @lock[StoreLoader.SelectSymbol(31267)] = 27;
            @lock[StoreLoader.SelectSymbol(31286)] = 28;
            @lock[StoreLoader.SelectSymbol(31295)] = 29;
            @lock[StoreLoader.SelectSymbol(31306)] = 30;
            @lock[StoreLoader.SelectSymbol(31321)] = 31;
            @lock[StoreLoader.SelectSymbol(31338)] = 32;
            @lock[StoreLoader.SelectSymbol(31343)] = 33;
            @lock[StoreLoader.SelectSymbol(31346)] = 34;
            @lock[StoreLoader.SelectSymbol(31349)] = 35;
            @lock[StoreLoader.SelectSymbol(31352)] = 36;
            @lock[StoreLoader.SelectSymbol(31355)] = 37;
            @lock[StoreLoader.SelectSymbol(31358)] = 38;
            @lock[StoreLoader.SelectSymbol(31361)] = 39;
            // As in the first table, id 166 gets 40 here only because of its position. The
            // matching line in FreeContext gives it the same number, which keeps the two tables
            // equal for this key.
            @lock[StoreLoader.SelectSymbol(166)] = 40;
            @lock[StoreLoader.SelectSymbol(31364)] = 41;
            @lock[StoreLoader.SelectSymbol(31367)] = 42;
            @lock[StoreLoader.SelectSymbol(31370)] = 43;
            @lock[StoreLoader.SelectSymbol(31373)] = 44;
            @lock[StoreLoader.SelectSymbol(31376)] = 45;
            @lock[StoreLoader.SelectSymbol(31379)] = 46;
            @lock[StoreLoader.SelectSymbol(31382)] = 47;
            @lock[StoreLoader.SelectSymbol(31385)] = 48;
            @lock[StoreLoader.SelectSymbol(31388)] = 49;
            @lock[StoreLoader.SelectSymbol(31391)] = 50;
            @lock[StoreLoader.SelectSymbol(31394)] = 51;
            @lock[StoreLoader.SelectSymbol(31397)] = 52;
            @lock[StoreLoader.SelectSymbol(31400)] = 53;
            @lock[StoreLoader.SelectSymbol(163)] = 54;
            @lock[StoreLoader.SelectSymbol(31403)] = 55;
            @lock[StoreLoader.SelectSymbol(31406)] = 56;
            @lock[StoreLoader.SelectSymbol(31409)] = 57;
            @lock[StoreLoader.SelectSymbol(31412)] = 58;
            @lock[StoreLoader.SelectSymbol(31415)] = 59;
            @lock[StoreLoader.SelectSymbol(31438)] = 60;
            @lock[StoreLoader.SelectSymbol(31457)] = 61;
            @lock[StoreLoader.SelectSymbol(31482)] = 62;
            @lock[StoreLoader.SelectSymbol(31505)] = 63;
            @lock[StoreLoader.SelectSymbol(32229)] = 64;
            @lock[StoreLoader.SelectSymbol(31545)] = 65;
            @lock[StoreLoader.SelectSymbol(31548)] = 66;
            @lock[StoreLoader.SelectSymbol(31551)] = 67;
            @lock[StoreLoader.SelectSymbol(31554)] = 68;
            @lock[StoreLoader.SelectSymbol(31557)] = 69;
            @lock[StoreLoader.SelectSymbol(31560)] = 70;
            @lock[StoreLoader.SelectSymbol(31563)] = 71;
            @lock[StoreLoader.SelectSymbol(31566)] = 72;
            @lock[StoreLoader.SelectSymbol(31569)] = 73;
            @lock[StoreLoader.SelectSymbol(31572)] = 74;
            @lock[StoreLoader.SelectSymbol(31575)] = 75;
            @lock[StoreLoader.SelectSymbol(31578)] = 76;
            @lock[StoreLoader.SelectSymbol(31581)] = 77;
            @lock[StoreLoader.SelectSymbol(31584)] = 78;
            @lock[StoreLoader.SelectSymbol(31587)] = 79;
            @lock[StoreLoader.SelectSymbol(31590)] = 80;
            @lock[StoreLoader.SelectSymbol(31593)] = 81;
            @lock[StoreLoader.SelectSymbol(31596)] = 82;
            @lock[StoreLoader.SelectSymbol(31599)] = 83;
            @lock[StoreLoader.SelectSymbol(31602)] = 84;
            @lock[StoreLoader.SelectSymbol(31605)] = 85;
            @lock[StoreLoader.SelectSymbol(31608)] = 86;
            @lock[StoreLoader.SelectSymbol(31611)] = 87;
            @lock[StoreLoader.SelectSymbol(31614)] = 88;
            @lock[StoreLoader.SelectSymbol(31617)] = 89;
            @lock[StoreLoader.SelectSymbol(31620)] = 90;
            @lock[StoreLoader.SelectSymbol(31623)] = 91;
            @lock[StoreLoader.SelectSymbol(31642)] = 92;
            @lock[StoreLoader.SelectSymbol(31649)] = 93;
            @lock[StoreLoader.SelectSymbol(31670)] = 94;
            // Id 32041 is written here and again on six later lines with 97, 109, 111, 112, 117
            // and 125. Only the last write stays, so in @lock this key maps to 125, just as it
            // does in reasonList.
            @lock[StoreLoader.SelectSymbol(32041)] = 95;
            @lock[StoreLoader.SelectSymbol(38015)] = 96;
            @lock[StoreLoader.SelectSymbol(32041)] = 97;
            @lock[StoreLoader.SelectSymbol(32054)] = 98;
            @lock[StoreLoader.SelectSymbol(31762)] = 99;
            @lock[StoreLoader.SelectSymbol(32083)] = 100;
            @lock[StoreLoader.SelectSymbol(32164)] = 101;
            @lock[StoreLoader.SelectSymbol(31961)] = 102;
            @lock[StoreLoader.SelectSymbol(31974)] = 103;
            @lock[StoreLoader.SelectSymbol(32251)] = 104;
            @lock[StoreLoader.SelectSymbol(32181)] = 105;
            @lock[StoreLoader.SelectSymbol(33275)] = 106;
            @lock[StoreLoader.SelectSymbol(31882)] = 107;
            @lock[StoreLoader.SelectSymbol(32483)] = 108;
            @lock[StoreLoader.SelectSymbol(32041)] = 109;
            @lock[StoreLoader.SelectSymbol(33388)] = 110;
            @lock[StoreLoader.SelectSymbol(32041)] = 111;
            // This is the second of two back-to-back writes to the 32041 key. It replaces 111 with
            // 112 straight away, and a later line replaces 112 in turn.
            @lock[StoreLoader.SelectSymbol(32041)] = 112;
            @lock[StoreLoader.SelectSymbol(31526)] = 113;
            @lock[StoreLoader.SelectSymbol(31031)] = 114;
            @lock[StoreLoader.SelectSymbol(31830)] = 115;
            @lock[StoreLoader.SelectSymbol(32108)] = 116;
            @lock[StoreLoader.SelectSymbol(32041)] = 117;
            @lock[StoreLoader.SelectSymbol(31948)] = 118;
            @lock[StoreLoader.SelectSymbol(32416)] = 119;
            @lock[StoreLoader.SelectSymbol(32272)] = 120;
            @lock[StoreLoader.SelectSymbol(32636)] = 121;
            @lock[StoreLoader.SelectSymbol(33740)] = 122;
            @lock[StoreLoader.SelectSymbol(31909)] = 123;
            @lock[StoreLoader.SelectSymbol(32561)] = 124;
            @lock[StoreLoader.SelectSymbol(32041)] = 125;
            @lock[StoreLoader.SelectSymbol(33853)] = 126;
            @lock[StoreLoader.SelectSymbol(33369)] = 127;
            @lock[StoreLoader.SelectSymbol(31691)] = 128;
            @lock[StoreLoader.SelectSymbol(31712)] = 129;
            @lock[StoreLoader.SelectSymbol(31721)] = 130;
            @lock[StoreLoader.SelectSymbol(31790)] = 131;
            @lock[StoreLoader.SelectSymbol(31755)] = 132;
            @lock[StoreLoader.SelectSymbol(32741)] = 133;
            @lock[StoreLoader.SelectSymbol(31775)] = 134;
            @lock[StoreLoader.SelectSymbol(32326)] = 135;
            @lock[StoreLoader.SelectSymbol(32917)] = 136;
            @lock[StoreLoader.SelectSymbol(32434)] = 137;
            @lock[StoreLoader.SelectSymbol(31855)] = 138;
            @lock[StoreLoader.SelectSymbol(32610)] = 139;
            // Id 31129 was first written with 13 near the top of this method. This line replaces
            // it with 140, so 13 is left without a key in @lock, as in reasonList.
            @lock[StoreLoader.SelectSymbol(31129)] = 140;
            @lock[StoreLoader.SelectSymbol(32834)] = 141;
            @lock[StoreLoader.SelectSymbol(32283)] = 142;
            @lock[StoreLoader.SelectSymbol(32760)] = 143;
            @lock[StoreLoader.SelectSymbol(32677)] = 144;
            @lock[StoreLoader.SelectSymbol(32811)] = 145;
            @lock[StoreLoader.SelectSymbol(32890)] = 146;
            @lock[StoreLoader.SelectSymbol(32240)] = 147;
            @lock[StoreLoader.SelectSymbol(32631)] = 148;
            @lock[StoreLoader.SelectSymbol(32022)] = 149;
            @lock[StoreLoader.SelectSymbol(31993)] = 150;
            @lock[StoreLoader.SelectSymbol(32352)] = 151;
            @lock[StoreLoader.SelectSymbol(32587)] = 152;
            @lock[StoreLoader.SelectSymbol(32488)] = 153;
            @lock[StoreLoader.SelectSymbol(32135)] = 154;
            @lock[StoreLoader.SelectSymbol(32707)] = 155;
            @lock[StoreLoader.SelectSymbol(32662)] = 156;
            @lock[StoreLoader.SelectSymbol(32784)] = 157;
            @lock[StoreLoader.SelectSymbol(32204)] = 158;
            @lock[StoreLoader.SelectSymbol(32991)] = 159;
            @lock[StoreLoader.SelectSymbol(32936)] = 160;
            @lock[StoreLoader.SelectSymbol(32949)] = 161;
            @lock[StoreLoader.SelectSymbol(33015)] = 162;
            @lock[StoreLoader.SelectSymbol(32972)] = 163;
            @lock[StoreLoader.SelectSymbol(33004)] = 164;
            @lock[StoreLoader.SelectSymbol(32429)] = 165;
            @lock[StoreLoader.SelectSymbol(33028)] = 166;
            @lock[StoreLoader.SelectSymbol(33100)] = 167;
            @lock[StoreLoader.SelectSymbol(33045)] = 168;
            @lock[StoreLoader.SelectSymbol(33058)] = 169;
            @lock[StoreLoader.SelectSymbol(33081)] = 170;
            @lock[StoreLoader.SelectSymbol(33168)] = 171;
            @lock[StoreLoader.SelectSymbol(33113)] = 172;
            @lock[StoreLoader.SelectSymbol(33126)] = 173;
            @lock[StoreLoader.SelectSymbol(33149)] = 174;
            @lock[StoreLoader.SelectSymbol(32655)] = 175;
            @lock[StoreLoader.SelectSymbol(33181)] = 176;
            @lock[StoreLoader.SelectSymbol(33249)] = 177;
            @lock[StoreLoader.SelectSymbol(33194)] = 178;
            @lock[StoreLoader.SelectSymbol(33207)] = 179;
            @lock[StoreLoader.SelectSymbol(33262)] = 180;
            @lock[StoreLoader.SelectSymbol(33230)] = 181;
            @lock[StoreLoader.SelectSymbol(32873)] = 182;
            @lock[StoreLoader.SelectSymbol(32470)] = 183;
            @lock[StoreLoader.SelectSymbol(33343)] = 184;
            @lock[StoreLoader.SelectSymbol(33288)] = 185;
            @lock[StoreLoader.SelectSymbol(33301)] = 186;
            @lock[StoreLoader.SelectSymbol(33324)] = 187;
            @lock[StoreLoader.SelectSymbol(33356)] = 188;
            @lock[StoreLoader.SelectSymbol(32696)] = 189;
            @lock[StoreLoader.SelectSymbol(32566)] = 190;
            @lock[StoreLoader.SelectSymbol(33456)] = 191;
            @lock[StoreLoader.SelectSymbol(33401)] = 192;
            @lock[StoreLoader.SelectSymbol(33414)] = 193;
            @lock[StoreLoader.SelectSymbol(33480)] = 194;
            @lock[StoreLoader.SelectSymbol(33437)] = 195;
            @lock[StoreLoader.SelectSymbol(33469)] = 196;
            @lock[StoreLoader.SelectSymbol(32513)] = 197;
            @lock[StoreLoader.SelectSymbol(33493)] = 198;
            @lock[StoreLoader.SelectSymbol(33565)] = 199;
            @lock[StoreLoader.SelectSymbol(33510)] = 200;
            @lock[StoreLoader.SelectSymbol(33523)] = 201;
            @lock[StoreLoader.SelectSymbol(33546)] = 202;
            @lock[StoreLoader.SelectSymbol(33633)] = 203;
            @lock[StoreLoader.SelectSymbol(33578)] = 204;
            @lock[StoreLoader.SelectSymbol(33591)] = 205;
            @lock[StoreLoader.SelectSymbol(33614)] = 206;
            @lock[StoreLoader.SelectSymbol(32866)] = 207;
            @lock[StoreLoader.SelectSymbol(33646)] = 208;
            @lock[StoreLoader.SelectSymbol(33714)] = 209;
            @lock[StoreLoader.SelectSymbol(33659)] = 210;
            @lock[StoreLoader.SelectSymbol(33672)] = 211;
            @lock[StoreLoader.SelectSymbol(33727)] = 212;
            @lock[StoreLoader.SelectSymbol(33695)] = 213;
            @lock[StoreLoader.SelectSymbol(32728)] = 214;
            @lock[StoreLoader.SelectSymbol(32548)] = 215;
            @lock[StoreLoader.SelectSymbol(33808)] = 216;
            @lock[StoreLoader.SelectSymbol(33753)] = 217;
            @lock[StoreLoader.SelectSymbol(33766)] = 218;
            @lock[StoreLoader.SelectSymbol(33789)] = 219;
            @lock[StoreLoader.SelectSymbol(33821)] = 220;
            @lock[StoreLoader.SelectSymbol(32773)] = 221;
            // Writes the last pair, 222, which completes @lock. If SelectSymbol returns the same
            // string for the same id on both calls, @lock and reasonList now hold identical
            // key-value pairs: up to 216 keys whose values run from 0 to 222, minus the seven
            // numbers taken over by repeated keys.
            @lock[StoreLoader.SelectSymbol(33834)] = 222;
        }
    }
}
