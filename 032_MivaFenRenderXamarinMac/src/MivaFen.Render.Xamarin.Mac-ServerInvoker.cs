/*
 * Builds two static lookup tables, childUri and dataMap, each mapping strings returned by
 * PathSite.ClearVector to the consecutive integers 0 through 222 in the order the lines are
 * written. ResolvePage fills childUri and SortReference fills dataMap. Each method first replaces
 * its field with a new empty Dictionary and then makes 223 writes through the indexer, so calling
 * a method again drops the old table and builds a fresh one. Because the writes use the indexer, a
 * string produced more than once is stored once and keeps the value from its last write. The two
 * methods pass the same argument for every value except 140.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ServerInvoker : AddinCollection
    {
        /// <summary>
        /// Fills childUri with one write per value from 0 to 222, each key being whatever
        /// ClearVector returns for that line's argument. The method takes no input and returns
        /// nothing; its only effect is the new dictionary left in the static field. Each write uses
        /// the indexer rather than Add, so a repeated key never throws: it replaces the stored
        /// value instead. The finished table can therefore hold fewer than 223 entries, and some of
        /// the numbers 0 to 222 may not appear as values at all, as traced for the argument 32041
        /// below.
        /// </summary>
        private static void ResolvePage()
        {
            // The field points at the new, empty dictionary before any entry is written, so the
            // entries appear one at a time while the method runs. Code that reads childUri before
            // this method returns, for example on another thread, sees only part of the table. The
            // default string comparer is used, so key matching is ordinal and case-sensitive. If
            // ClearVector returned null for any argument, the indexer would throw
            // ArgumentNullException and leave the field holding the entries written up to that
            // point.
            childUri = new Dictionary<String, Int32>();

            // Values rise by one on each line, so a value is simply the position of its line in
            // this list. For example, the string from ClearVector(30922) maps to 0 and the string
            // from ClearVector(30933) maps to 1. A key that is never written here is absent from
            // the table: reading it with the indexer throws KeyNotFoundException, while
            // TryGetValue returns false.
            childUri[PathSite.ClearVector(30922)] = 0;
            childUri[PathSite.ClearVector(30933)] = 1;
            childUri[PathSite.ClearVector(30946)] = 2;
            childUri[PathSite.ClearVector(30963)] = 3;
            childUri[PathSite.ClearVector(30984)] = 4;
            childUri[PathSite.ClearVector(30997)] = 5;
            childUri[PathSite.ClearVector(31012)] = 6;
            childUri[PathSite.ClearVector(31807)] = 7;
            childUri[PathSite.ClearVector(31052)] = 8;
            childUri[PathSite.ClearVector(31071)] = 9;
            childUri[PathSite.ClearVector(31092)] = 10;
            childUri[PathSite.ClearVector(31109)] = 11;
            childUri[PathSite.ClearVector(31118)] = 12;
            childUri[PathSite.ClearVector(31129)] = 13;
            childUri[PathSite.ClearVector(31142)] = 14;
            childUri[PathSite.ClearVector(31155)] = 15;
            childUri[PathSite.ClearVector(31166)] = 16;
            childUri[PathSite.ClearVector(31175)] = 17;
            childUri[PathSite.ClearVector(31182)] = 18;
            childUri[PathSite.ClearVector(31189)] = 19;
            childUri[PathSite.ClearVector(31200)] = 20;
            childUri[PathSite.ClearVector(31209)] = 21;
            childUri[PathSite.ClearVector(31218)] = 22;
            childUri[PathSite.ClearVector(31225)] = 23;
            childUri[PathSite.ClearVector(31236)] = 24;
            childUri[PathSite.ClearVector(31247)] = 25;
            childUri[PathSite.ClearVector(31256)] = 26;
            childUri[PathSite.ClearVector(31267)] = 27;
            childUri[PathSite.ClearVector(31286)] = 28;
            childUri[PathSite.ClearVector(31295)] = 29;
            childUri[PathSite.ClearVector(31306)] = 30;
            childUri[PathSite.ClearVector(31321)] = 31;
            childUri[PathSite.ClearVector(31338)] = 32;
            childUri[PathSite.ClearVector(31343)] = 33;
            childUri[PathSite.ClearVector(31346)] = 34;
            childUri[PathSite.ClearVector(31349)] = 35;
            childUri[PathSite.ClearVector(31352)] = 36;
            childUri[PathSite.ClearVector(31355)] = 37;
            childUri[PathSite.ClearVector(31358)] = 38;
            childUri[PathSite.ClearVector(31361)] = 39;
            // The argument 166 here, and 163 at value 54, go through the same call as the larger
            // arguments around them. Nothing in this method handles them differently, so their
            // strings map to 40 and 54 like any other entry.
            childUri[PathSite.ClearVector(166)] = 40;
            childUri[PathSite.ClearVector(31364)] = 41;
            childUri[PathSite.ClearVector(31367)] = 42;
            childUri[PathSite.ClearVector(31370)] = 43;
            childUri[PathSite.ClearVector(31373)] = 44;
            childUri[PathSite.ClearVector(31376)] = 45;
            childUri[PathSite.ClearVector(31379)] = 46;
            childUri[PathSite.ClearVector(31382)] = 47;
            childUri[PathSite.ClearVector(31385)] = 48;
            childUri[PathSite.ClearVector(31388)] = 49;
            childUri[PathSite.ClearVector(31391)] = 50;
            childUri[PathSite.ClearVector(31394)] = 51;
            childUri[PathSite.ClearVector(31397)] = 52;
            childUri[PathSite.ClearVector(31400)] = 53;
            childUri[PathSite.ClearVector(163)] = 54;
            childUri[PathSite.ClearVector(31403)] = 55;
            childUri[PathSite.ClearVector(31406)] = 56;
            childUri[PathSite.ClearVector(31409)] = 57;
            childUri[PathSite.ClearVector(31412)] = 58;
            childUri[PathSite.ClearVector(31415)] = 59;
            childUri[PathSite.ClearVector(31438)] = 60;
            childUri[PathSite.ClearVector(31457)] = 61;
            childUri[PathSite.ClearVector(31482)] = 62;
            childUri[PathSite.ClearVector(31505)] = 63;
            childUri[PathSite.ClearVector(32229)] = 64;
            childUri[PathSite.ClearVector(31545)] = 65;
            childUri[PathSite.ClearVector(31548)] = 66;
            childUri[PathSite.ClearVector(31551)] = 67;
            childUri[PathSite.ClearVector(31554)] = 68;
            childUri[PathSite.ClearVector(31557)] = 69;
            childUri[PathSite.ClearVector(31560)] = 70;
            childUri[PathSite.ClearVector(31563)] = 71;
            childUri[PathSite.ClearVector(31566)] = 72;
            childUri[PathSite.ClearVector(31569)] = 73;
            childUri[PathSite.ClearVector(31572)] = 74;
            childUri[PathSite.ClearVector(31575)] = 75;
            childUri[PathSite.ClearVector(31578)] = 76;
            childUri[PathSite.ClearVector(31581)] = 77;
            childUri[PathSite.ClearVector(31584)] = 78;
            childUri[PathSite.ClearVector(31587)] = 79;
            childUri[PathSite.ClearVector(31590)] = 80;
            childUri[PathSite.ClearVector(31593)] = 81;
            childUri[PathSite.ClearVector(31596)] = 82;
            childUri[PathSite.ClearVector(31599)] = 83;
            childUri[PathSite.ClearVector(31602)] = 84;
            childUri[PathSite.ClearVector(31605)] = 85;
            childUri[PathSite.ClearVector(31608)] = 86;
            childUri[PathSite.ClearVector(31611)] = 87;
            childUri[PathSite.ClearVector(31614)] = 88;
            childUri[PathSite.ClearVector(31617)] = 89;
            childUri[PathSite.ClearVector(31620)] = 90;
            childUri[PathSite.ClearVector(31623)] = 91;
            childUri[PathSite.ClearVector(31642)] = 92;
            childUri[PathSite.ClearVector(31649)] = 93;
            childUri[PathSite.ClearVector(31670)] = 94;
            // The argument 32041 is written seven times in this method, with the values 95, 97,
            // 109, 111, 112, 117 and 125. If ClearVector returns the same string each time it gets
            // the same argument, each later write replaces the earlier one. Trace: 95, then 97,
            // then 109, then 111, then 112, then 117, and finally 125.
            childUri[PathSite.ClearVector(32041)] = 95;
            childUri[PathSite.ClearVector(38015)] = 96;
            // This rewrites the key first set at value 95. After this line, no entry holds 95 as
            // its value.
            childUri[PathSite.ClearVector(32041)] = 97;
            childUri[PathSite.ClearVector(32054)] = 98;
            childUri[PathSite.ClearVector(31762)] = 99;
            childUri[PathSite.ClearVector(32083)] = 100;
            childUri[PathSite.ClearVector(32164)] = 101;
            childUri[PathSite.ClearVector(31961)] = 102;
            childUri[PathSite.ClearVector(31974)] = 103;
            childUri[PathSite.ClearVector(32251)] = 104;
            childUri[PathSite.ClearVector(32181)] = 105;
            childUri[PathSite.ClearVector(33275)] = 106;
            childUri[PathSite.ClearVector(31882)] = 107;
            childUri[PathSite.ClearVector(32483)] = 108;
            // Fourth write for 32041. The value 109 stored two lines above this one is replaced
            // here by 111.
            childUri[PathSite.ClearVector(32041)] = 109;
            childUri[PathSite.ClearVector(33388)] = 110;
            childUri[PathSite.ClearVector(32041)] = 111;
            childUri[PathSite.ClearVector(32041)] = 112;
            childUri[PathSite.ClearVector(31526)] = 113;
            childUri[PathSite.ClearVector(31031)] = 114;
            childUri[PathSite.ClearVector(31830)] = 115;
            childUri[PathSite.ClearVector(32108)] = 116;
            // Sixth write for 32041. The value 112 is replaced by 117, and one more write follows
            // at value 125.
            childUri[PathSite.ClearVector(32041)] = 117;
            childUri[PathSite.ClearVector(31948)] = 118;
            childUri[PathSite.ClearVector(32416)] = 119;
            childUri[PathSite.ClearVector(32272)] = 120;
            childUri[PathSite.ClearVector(32636)] = 121;
            childUri[PathSite.ClearVector(33740)] = 122;
            childUri[PathSite.ClearVector(31909)] = 123;
            childUri[PathSite.ClearVector(32561)] = 124;
            // This is the last write for 32041, so its string ends up mapped to 125. The values
            // 95, 97, 109, 111, 112 and 117 are each written only for this key, so none of them
            // remains as a value in the finished childUri.
            childUri[PathSite.ClearVector(32041)] = 125;
            childUri[PathSite.ClearVector(33853)] = 126;
            childUri[PathSite.ClearVector(33369)] = 127;
            childUri[PathSite.ClearVector(31691)] = 128;
            childUri[PathSite.ClearVector(31712)] = 129;
            childUri[PathSite.ClearVector(31721)] = 130;
            childUri[PathSite.ClearVector(31790)] = 131;
            childUri[PathSite.ClearVector(31755)] = 132;
            childUri[PathSite.ClearVector(32741)] = 133;
            childUri[PathSite.ClearVector(31775)] = 134;
            childUri[PathSite.ClearVector(32326)] = 135;
            childUri[PathSite.ClearVector(32917)] = 136;
            childUri[PathSite.ClearVector(32434)] = 137;
            childUri[PathSite.ClearVector(31855)] = 138;
            childUri[PathSite.ClearVector(32610)] = 139;
            // In childUri, the value 140 goes to the string from ClearVector(32855). At the same
            // position, SortReference passes 31129, the argument that is already used here for
            // value 13.
            childUri[PathSite.ClearVector(32855)] = 140;
            childUri[PathSite.ClearVector(32834)] = 141;
            childUri[PathSite.ClearVector(32283)] = 142;
            childUri[PathSite.ClearVector(32760)] = 143;
            childUri[PathSite.ClearVector(32677)] = 144;
            childUri[PathSite.ClearVector(32811)] = 145;
            childUri[PathSite.ClearVector(32890)] = 146;
            childUri[PathSite.ClearVector(32240)] = 147;
            childUri[PathSite.ClearVector(32631)] = 148;
            childUri[PathSite.ClearVector(32022)] = 149;
            childUri[PathSite.ClearVector(31993)] = 150;
            childUri[PathSite.ClearVector(32352)] = 151;
            childUri[PathSite.ClearVector(32587)] = 152;
            childUri[PathSite.ClearVector(32488)] = 153;
            childUri[PathSite.ClearVector(32135)] = 154;
            childUri[PathSite.ClearVector(32707)] = 155;
            childUri[PathSite.ClearVector(32662)] = 156;
            childUri[PathSite.ClearVector(32784)] = 157;
            childUri[PathSite.ClearVector(32204)] = 158;
            childUri[PathSite.ClearVector(32991)] = 159;
            childUri[PathSite.ClearVector(32936)] = 160;
            childUri[PathSite.ClearVector(32949)] = 161;
            childUri[PathSite.ClearVector(33015)] = 162;
            childUri[PathSite.ClearVector(32972)] = 163;
            childUri[PathSite.ClearVector(33004)] = 164;
            childUri[PathSite.ClearVector(32429)] = 165;
            childUri[PathSite.ClearVector(33028)] = 166;
            childUri[PathSite.ClearVector(33100)] = 167;
            childUri[PathSite.ClearVector(33045)] = 168;
            childUri[PathSite.ClearVector(33058)] = 169;
            childUri[PathSite.ClearVector(33081)] = 170;
            childUri[PathSite.ClearVector(33168)] = 171;
            childUri[PathSite.ClearVector(33113)] = 172;
            childUri[PathSite.ClearVector(33126)] = 173;
            childUri[PathSite.ClearVector(33149)] = 174;
            childUri[PathSite.ClearVector(32655)] = 175;
            childUri[PathSite.ClearVector(33181)] = 176;
            childUri[PathSite.ClearVector(33249)] = 177;
            childUri[PathSite.ClearVector(33194)] = 178;
            childUri[PathSite.ClearVector(33207)] = 179;
            childUri[PathSite.ClearVector(33262)] = 180;
            childUri[PathSite.ClearVector(33230)] = 181;
            childUri[PathSite.ClearVector(32873)] = 182;
            childUri[PathSite.ClearVector(32470)] = 183;
            childUri[PathSite.ClearVector(33343)] = 184;
            childUri[PathSite.ClearVector(33288)] = 185;
            childUri[PathSite.ClearVector(33301)] = 186;
            childUri[PathSite.ClearVector(33324)] = 187;
            childUri[PathSite.ClearVector(33356)] = 188;
            childUri[PathSite.ClearVector(32696)] = 189;
            childUri[PathSite.ClearVector(32566)] = 190;
            childUri[PathSite.ClearVector(33456)] = 191;
            childUri[PathSite.ClearVector(33401)] = 192;
            childUri[PathSite.ClearVector(33414)] = 193;
            childUri[PathSite.ClearVector(33480)] = 194;
            childUri[PathSite.ClearVector(33437)] = 195;
            childUri[PathSite.ClearVector(33469)] = 196;
            childUri[PathSite.ClearVector(32513)] = 197;
            childUri[PathSite.ClearVector(33493)] = 198;
            childUri[PathSite.ClearVector(33565)] = 199;
            childUri[PathSite.ClearVector(33510)] = 200;
            childUri[PathSite.ClearVector(33523)] = 201;
            childUri[PathSite.ClearVector(33546)] = 202;
            childUri[PathSite.ClearVector(33633)] = 203;
            childUri[PathSite.ClearVector(33578)] = 204;
            childUri[PathSite.ClearVector(33591)] = 205;
            childUri[PathSite.ClearVector(33614)] = 206;
            childUri[PathSite.ClearVector(32866)] = 207;
            childUri[PathSite.ClearVector(33646)] = 208;
            childUri[PathSite.ClearVector(33714)] = 209;
            childUri[PathSite.ClearVector(33659)] = 210;
            childUri[PathSite.ClearVector(33672)] = 211;
            childUri[PathSite.ClearVector(33727)] = 212;
            childUri[PathSite.ClearVector(33695)] = 213;
            childUri[PathSite.ClearVector(32728)] = 214;
            childUri[PathSite.ClearVector(32548)] = 215;
            childUri[PathSite.ClearVector(33808)] = 216;
            childUri[PathSite.ClearVector(33753)] = 217;
            childUri[PathSite.ClearVector(33766)] = 218;
            childUri[PathSite.ClearVector(33789)] = 219;
            childUri[PathSite.ClearVector(33821)] = 220;
            childUri[PathSite.ClearVector(32773)] = 221;
            // This is the final write, 223 in all counting from 0. Since the 32041 string is
            // written seven times, childUri ends with at most 217 entries, and fewer if other
            // calls yield equal strings.
            childUri[PathSite.ClearVector(33834)] = 222;
        }

        /// <summary>
        /// Builds dataMap in the same way ResolvePage builds childUri. It creates a fresh
        /// dictionary and then makes 223 indexer writes with the values 0 to 222 in line order. The
        /// arguments match ResolvePage at every value except 140, and that one change makes the
        /// finished tables differ in more than one entry, as traced at the write for 140. The field
        /// is assigned before filling here too, so a reader sees only part of the table until the
        /// method returns. Calling the method again discards the old dictionary.
        /// </summary>
        private static void SortReference()
        {
            // A new dictionary with the default ordinal, case-sensitive string comparer replaces
            // whatever dataMap held before. Entries from an earlier call do not carry over.
            dataMap = new Dictionary<String, Int32>();

            // The first value and argument are the same as in ResolvePage. This string maps to 0
            // in both tables, so a lookup of it gives the same answer from either table.
            dataMap[PathSite.ClearVector(30922)] = 0;
            dataMap[PathSite.ClearVector(30933)] = 1;
            dataMap[PathSite.ClearVector(30946)] = 2;
            dataMap[PathSite.ClearVector(30963)] = 3;
            dataMap[PathSite.ClearVector(30984)] = 4;
            dataMap[PathSite.ClearVector(30997)] = 5;
            dataMap[PathSite.ClearVector(31012)] = 6;
            dataMap[PathSite.ClearVector(31807)] = 7;
            dataMap[PathSite.ClearVector(31052)] = 8;
            dataMap[PathSite.ClearVector(31071)] = 9;
            dataMap[PathSite.ClearVector(31092)] = 10;
            dataMap[PathSite.ClearVector(31109)] = 11;
            dataMap[PathSite.ClearVector(31118)] = 12;
            // The string from ClearVector(31129) gets 13 here. This is not its final value in
            // dataMap, because the same argument is written again at value 140.
            dataMap[PathSite.ClearVector(31129)] = 13;
            dataMap[PathSite.ClearVector(31142)] = 14;
            dataMap[PathSite.ClearVector(31155)] = 15;
            dataMap[PathSite.ClearVector(31166)] = 16;
            dataMap[PathSite.ClearVector(31175)] = 17;
            dataMap[PathSite.ClearVector(31182)] = 18;
            dataMap[PathSite.ClearVector(31189)] = 19;
            dataMap[PathSite.ClearVector(31200)] = 20;
            dataMap[PathSite.ClearVector(31209)] = 21;
            dataMap[PathSite.ClearVector(31218)] = 22;
            dataMap[PathSite.ClearVector(31225)] = 23;
            dataMap[PathSite.ClearVector(31236)] = 24;
            dataMap[PathSite.ClearVector(31247)] = 25;
            dataMap[PathSite.ClearVector(31256)] = 26;
            dataMap[PathSite.ClearVector(31267)] = 27;
            dataMap[PathSite.ClearVector(31286)] = 28;
            dataMap[PathSite.ClearVector(31295)] = 29;
            dataMap[PathSite.ClearVector(31306)] = 30;
            dataMap[PathSite.ClearVector(31321)] = 31;
            dataMap[PathSite.ClearVector(31338)] = 32;
            dataMap[PathSite.ClearVector(31343)] = 33;
            dataMap[PathSite.ClearVector(31346)] = 34;
            dataMap[PathSite.ClearVector(31349)] = 35;
            dataMap[PathSite.ClearVector(31352)] = 36;
            dataMap[PathSite.ClearVector(31355)] = 37;
            dataMap[PathSite.ClearVector(31358)] = 38;
            dataMap[PathSite.ClearVector(31361)] = 39;
            dataMap[PathSite.ClearVector(166)] = 40;
            dataMap[PathSite.ClearVector(31364)] = 41;
            dataMap[PathSite.ClearVector(31367)] = 42;
            dataMap[PathSite.ClearVector(31370)] = 43;
            dataMap[PathSite.ClearVector(31373)] = 44;
            dataMap[PathSite.ClearVector(31376)] = 45;
            dataMap[PathSite.ClearVector(31379)] = 46;
            dataMap[PathSite.ClearVector(31382)] = 47;
            dataMap[PathSite.ClearVector(31385)] = 48;
            dataMap[PathSite.ClearVector(31388)] = 49;
            dataMap[PathSite.ClearVector(31391)] = 50;
            dataMap[PathSite.ClearVector(31394)] = 51;
            dataMap[PathSite.ClearVector(31397)] = 52;
            dataMap[PathSite.ClearVector(31400)] = 53;
            dataMap[PathSite.ClearVector(163)] = 54;
            dataMap[PathSite.ClearVector(31403)] = 55;
            dataMap[PathSite.ClearVector(31406)] = 56;
            dataMap[PathSite.ClearVector(31409)] = 57;
            dataMap[PathSite.ClearVector(31412)] = 58;
            dataMap[PathSite.ClearVector(31415)] = 59;
            dataMap[PathSite.ClearVector(31438)] = 60;
            dataMap[PathSite.ClearVector(31457)] = 61;
            dataMap[PathSite.ClearVector(31482)] = 62;
            dataMap[PathSite.ClearVector(31505)] = 63;
            dataMap[PathSite.ClearVector(32229)] = 64;
            dataMap[PathSite.ClearVector(31545)] = 65;
            dataMap[PathSite.ClearVector(31548)] = 66;
            dataMap[PathSite.ClearVector(31551)] = 67;
            dataMap[PathSite.ClearVector(31554)] = 68;
            dataMap[PathSite.ClearVector(31557)] = 69;
            dataMap[PathSite.ClearVector(31560)] = 70;
            dataMap[PathSite.ClearVector(31563)] = 71;
            dataMap[PathSite.ClearVector(31566)] = 72;
            dataMap[PathSite.ClearVector(31569)] = 73;
            dataMap[PathSite.ClearVector(31572)] = 74;
            dataMap[PathSite.ClearVector(31575)] = 75;
            dataMap[PathSite.ClearVector(31578)] = 76;
            dataMap[PathSite.ClearVector(31581)] = 77;
            dataMap[PathSite.ClearVector(31584)] = 78;
            dataMap[PathSite.ClearVector(31587)] = 79;
            dataMap[PathSite.ClearVector(31590)] = 80;
            dataMap[PathSite.ClearVector(31593)] = 81;
            dataMap[PathSite.ClearVector(31596)] = 82;
            dataMap[PathSite.ClearVector(31599)] = 83;
            dataMap[PathSite.ClearVector(31602)] = 84;
            dataMap[PathSite.ClearVector(31605)] = 85;
            dataMap[PathSite.ClearVector(31608)] = 86;
            dataMap[PathSite.ClearVector(31611)] = 87;
            dataMap[PathSite.ClearVector(31614)] = 88;
            dataMap[PathSite.ClearVector(31617)] = 89;
            dataMap[PathSite.ClearVector(31620)] = 90;
            dataMap[PathSite.ClearVector(31623)] = 91;
            dataMap[PathSite.ClearVector(31642)] = 92;
            dataMap[PathSite.ClearVector(31649)] = 93;
            dataMap[PathSite.ClearVector(31670)] = 94;
            // The same run of seven writes for 32041 as in ResolvePage starts here. It goes 95,
            // then 97, then 109, then 111, then 112, then 117, then 125, so this key also ends at
            // 125 in dataMap.
            dataMap[PathSite.ClearVector(32041)] = 95;
            dataMap[PathSite.ClearVector(38015)] = 96;
            dataMap[PathSite.ClearVector(32041)] = 97;
            dataMap[PathSite.ClearVector(32054)] = 98;
            dataMap[PathSite.ClearVector(31762)] = 99;
            dataMap[PathSite.ClearVector(32083)] = 100;
            dataMap[PathSite.ClearVector(32164)] = 101;
            dataMap[PathSite.ClearVector(31961)] = 102;
            dataMap[PathSite.ClearVector(31974)] = 103;
            dataMap[PathSite.ClearVector(32251)] = 104;
            dataMap[PathSite.ClearVector(32181)] = 105;
            dataMap[PathSite.ClearVector(33275)] = 106;
            dataMap[PathSite.ClearVector(31882)] = 107;
            dataMap[PathSite.ClearVector(32483)] = 108;
            dataMap[PathSite.ClearVector(32041)] = 109;
            dataMap[PathSite.ClearVector(33388)] = 110;
            dataMap[PathSite.ClearVector(32041)] = 111;
            dataMap[PathSite.ClearVector(32041)] = 112;
            dataMap[PathSite.ClearVector(31526)] = 113;
            dataMap[PathSite.ClearVector(31031)] = 114;
            dataMap[PathSite.ClearVector(31830)] = 115;
            dataMap[PathSite.ClearVector(32108)] = 116;
            dataMap[PathSite.ClearVector(32041)] = 117;
            dataMap[PathSite.ClearVector(31948)] = 118;
            dataMap[PathSite.ClearVector(32416)] = 119;
            dataMap[PathSite.ClearVector(32272)] = 120;
            dataMap[PathSite.ClearVector(32636)] = 121;
            dataMap[PathSite.ClearVector(33740)] = 122;
            dataMap[PathSite.ClearVector(31909)] = 123;
            dataMap[PathSite.ClearVector(32561)] = 124;
            dataMap[PathSite.ClearVector(32041)] = 125;
            dataMap[PathSite.ClearVector(33853)] = 126;
            dataMap[PathSite.ClearVector(33369)] = 127;
            dataMap[PathSite.ClearVector(31691)] = 128;
            dataMap[PathSite.ClearVector(31712)] = 129;
            dataMap[PathSite.ClearVector(31721)] = 130;
            dataMap[PathSite.ClearVector(31790)] = 131;
            dataMap[PathSite.ClearVector(31755)] = 132;
            dataMap[PathSite.ClearVector(32741)] = 133;
            dataMap[PathSite.ClearVector(31775)] = 134;
            dataMap[PathSite.ClearVector(32326)] = 135;
            dataMap[PathSite.ClearVector(32917)] = 136;
            dataMap[PathSite.ClearVector(32434)] = 137;
            dataMap[PathSite.ClearVector(31855)] = 138;
            dataMap[PathSite.ClearVector(32610)] = 139;
            // The argument 31129 was already written at value 13, so this line replaces 13 with
            // 140 for that string. As a result, dataMap holds no entry with value 13. No entry
            // comes from ClearVector(32855) either, unless some other argument happens to yield
            // the same string. Trace: the key starts at 13 and ends at 140, which leaves dataMap
            // with one entry fewer than childUri.
            dataMap[PathSite.ClearVector(31129)] = 140;
            dataMap[PathSite.ClearVector(32834)] = 141;
            dataMap[PathSite.ClearVector(32283)] = 142;
            dataMap[PathSite.ClearVector(32760)] = 143;
            dataMap[PathSite.ClearVector(32677)] = 144;
            dataMap[PathSite.ClearVector(32811)] = 145;
            dataMap[PathSite.ClearVector(32890)] = 146;
            dataMap[PathSite.ClearVector(32240)] = 147;
            dataMap[PathSite.ClearVector(32631)] = 148;
            dataMap[PathSite.ClearVector(32022)] = 149;
            dataMap[PathSite.ClearVector(31993)] = 150;
            dataMap[PathSite.ClearVector(32352)] = 151;
            dataMap[PathSite.ClearVector(32587)] = 152;
            dataMap[PathSite.ClearVector(32488)] = 153;
            dataMap[PathSite.ClearVector(32135)] = 154;
            dataMap[PathSite.ClearVector(32707)] = 155;
            dataMap[PathSite.ClearVector(32662)] = 156;
            dataMap[PathSite.ClearVector(32784)] = 157;
            dataMap[PathSite.ClearVector(32204)] = 158;
            dataMap[PathSite.ClearVector(32991)] = 159;
            dataMap[PathSite.ClearVector(32936)] = 160;
            dataMap[PathSite.ClearVector(32949)] = 161;
            dataMap[PathSite.ClearVector(33015)] = 162;
            dataMap[PathSite.ClearVector(32972)] = 163;
            dataMap[PathSite.ClearVector(33004)] = 164;
            dataMap[PathSite.ClearVector(32429)] = 165;
            dataMap[PathSite.ClearVector(33028)] = 166;
            dataMap[PathSite.ClearVector(33100)] = 167;
            dataMap[PathSite.ClearVector(33045)] = 168;
            dataMap[PathSite.ClearVector(33058)] = 169;
            dataMap[PathSite.ClearVector(33081)] = 170;
            dataMap[PathSite.ClearVector(33168)] = 171;
            dataMap[PathSite.ClearVector(33113)] = 172;
            dataMap[PathSite.ClearVector(33126)] = 173;
            dataMap[PathSite.ClearVector(33149)] = 174;
            dataMap[PathSite.ClearVector(32655)] = 175;
            dataMap[PathSite.ClearVector(33181)] = 176;
            dataMap[PathSite.ClearVector(33249)] = 177;
            dataMap[PathSite.ClearVector(33194)] = 178;
            dataMap[PathSite.ClearVector(33207)] = 179;
            dataMap[PathSite.ClearVector(33262)] = 180;
            dataMap[PathSite.ClearVector(33230)] = 181;
            dataMap[PathSite.ClearVector(32873)] = 182;
            dataMap[PathSite.ClearVector(32470)] = 183;
            dataMap[PathSite.ClearVector(33343)] = 184;
            dataMap[PathSite.ClearVector(33288)] = 185;
            dataMap[PathSite.ClearVector(33301)] = 186;
            dataMap[PathSite.ClearVector(33324)] = 187;
            dataMap[PathSite.ClearVector(33356)] = 188;
            dataMap[PathSite.ClearVector(32696)] = 189;
            dataMap[PathSite.ClearVector(32566)] = 190;
            dataMap[PathSite.ClearVector(33456)] = 191;
            dataMap[PathSite.ClearVector(33401)] = 192;
            dataMap[PathSite.ClearVector(33414)] = 193;
            dataMap[PathSite.ClearVector(33480)] = 194;
            dataMap[PathSite.ClearVector(33437)] = 195;
            dataMap[PathSite.ClearVector(33469)] = 196;
            dataMap[PathSite.ClearVector(32513)] = 197;
            dataMap[PathSite.ClearVector(33493)] = 198;
            dataMap[PathSite.ClearVector(33565)] = 199;
            dataMap[PathSite.ClearVector(33510)] = 200;
            dataMap[PathSite.ClearVector(33523)] = 201;
            dataMap[PathSite.ClearVector(33546)] = 202;
            dataMap[PathSite.ClearVector(33633)] = 203;
            dataMap[PathSite.ClearVector(33578)] = 204;
            dataMap[PathSite.ClearVector(33591)] = 205;
            dataMap[PathSite.ClearVector(33614)] = 206;
            dataMap[PathSite.ClearVector(32866)] = 207;
            dataMap[PathSite.ClearVector(33646)] = 208;
            dataMap[PathSite.ClearVector(33714)] = 209;
            dataMap[PathSite.ClearVector(33659)] = 210;
            dataMap[PathSite.ClearVector(33672)] = 211;
            dataMap[PathSite.ClearVector(33727)] = 212;
            dataMap[PathSite.ClearVector(33695)] = 213;
            dataMap[PathSite.ClearVector(32728)] = 214;
            dataMap[PathSite.ClearVector(32548)] = 215;
            dataMap[PathSite.ClearVector(33808)] = 216;
            dataMap[PathSite.ClearVector(33753)] = 217;
            dataMap[PathSite.ClearVector(33766)] = 218;
            dataMap[PathSite.ClearVector(33789)] = 219;
            dataMap[PathSite.ClearVector(33821)] = 220;
            dataMap[PathSite.ClearVector(32773)] = 221;
            // This is the final write, so dataMap is complete once this line runs. With the seven
            // 32041 writes and the repeated 31129, at most 216 entries remain, and the numbers 13,
            // 95, 97, 109, 111, 112 and 117 are missing from its values.
            dataMap[PathSite.ClearVector(33834)] = 222;
        }
    }
}
