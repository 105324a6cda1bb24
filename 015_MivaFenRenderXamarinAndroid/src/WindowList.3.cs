/*
 * Builds a lookup table from strings to integer positions, and keeps it in the shared static field
 * firstNode. Each key is the string PackageDesigner.EditDockingPane returns for a numeric id, and
 * each value is the position of that assignment in the listing, counting from 0 up to 222.
 * OrderDomain takes no input and returns nothing, so its only effect is the table left in
 * firstNode. Code that reads firstNode depends on this method having run first. Every assignment
 * goes through the dictionary indexer, so a key that appears more than once ends up holding only
 * its last position.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class WindowList : StoreOptions
    {
        /// <summary>
        /// Fills firstNode from a fixed, ordered list of ids. It never reads the previous table, so
        /// calling it again gives the same result as the first call, as long as EditDockingPane
        /// returns the same strings each time. No lookup or ordering check happens here; callers
        /// that look up a string get back its position number, or a KeyNotFoundException from the
        /// indexer if the string was never added.
        /// </summary>
        private static void OrderDomain()
        {
            // A new dictionary is assigned instead of clearing the old one. Code still holding a
            // reference to the previous dictionary keeps the old contents, and only reads through
            // firstNode see the rebuilt table. The default string comparer is ordinal and
            // case-sensitive, so a lookup must match the returned string exactly.
            firstNode = new Dictionary<string, int>();
            // The indexer setter adds a missing key and overwrites an existing one without
            // throwing, whereas Dictionary.Add would throw ArgumentException on a repeated key. A
            // null key from EditDockingPane would throw ArgumentNullException here and leave
            // firstNode partly filled.
            firstNode[PackageDesigner.EditDockingPane(30922)] = 0;
            firstNode[PackageDesigner.EditDockingPane(30933)] = 1;
            // Values go up by one per line in listing order. Position is therefore what the
            // integer encodes, not the id passed to EditDockingPane, and inserting a line in the
            // middle shifts every later value by one.
            firstNode[PackageDesigner.EditDockingPane(30946)] = 2;
            firstNode[PackageDesigner.EditDockingPane(30963)] = 3;
            firstNode[PackageDesigner.EditDockingPane(30984)] = 4;
            firstNode[PackageDesigner.EditDockingPane(30997)] = 5;
            firstNode[PackageDesigner.EditDockingPane(31012)] = 6;
            // Ids are not in ascending order. The position comes only from where a line sits, so a
            // later id can carry an earlier position, as with this one at 7.
            firstNode[PackageDesigner.EditDockingPane(31807)] = 7;
            firstNode[PackageDesigner.EditDockingPane(31052)] = 8;
            firstNode[PackageDesigner.EditDockingPane(31071)] = 9;
            firstNode[PackageDesigner.EditDockingPane(31092)] = 10;
            firstNode[PackageDesigner.EditDockingPane(31109)] = 11;
            firstNode[PackageDesigner.EditDockingPane(31118)] = 12;
            // This key is assigned again further down with position 140. After the method
            // finishes, looking up this string gives 140, not 13.
            firstNode[PackageDesigner.EditDockingPane(31129)] = 13;
            firstNode[PackageDesigner.EditDockingPane(31142)] = 14;
            firstNode[PackageDesigner.EditDockingPane(31155)] = 15;
            firstNode[PackageDesigner.EditDockingPane(31166)] = 16;
            firstNode[PackageDesigner.EditDockingPane(31175)] = 17;
            firstNode[PackageDesigner.EditDockingPane(31182)] = 18;
            firstNode[PackageDesigner.EditDockingPane(31189)] = 19;
            firstNode[PackageDesigner.EditDockingPane(31200)] = 20;
            firstNode[PackageDesigner.EditDockingPane(31209)] = 21;
            firstNode[PackageDesigner.EditDockingPane(31218)] = 22;
            firstNode[PackageDesigner.EditDockingPane(31225)] = 23;
            firstNode[PackageDesigner.EditDockingPane(31236)] = 24;
            firstNode[PackageDesigner.EditDockingPane(31247)] = 25;
            firstNode[PackageDesigner.EditDockingPane(31256)] = 26;
            firstNode[PackageDesigner.EditDockingPane(31267)] = 27;
            firstNode[PackageDesigner.EditDockingPane(31286)] = 28;
            firstNode[PackageDesigner.EditDockingPane(31295)] = 29;
            firstNode[PackageDesigner.EditDockingPane(31306)] = 30;
            firstNode[PackageDesigner.EditDockingPane(31321)] = 31;
            firstNode[PackageDesigner.EditDockingPane(31338)] = 32;
            firstNode[PackageDesigner.EditDockingPane(31343)] = 33;
            firstNode[PackageDesigner.EditDockingPane(31346)] = 34;
            firstNode[PackageDesigner.EditDockingPane(31349)] = 35;
            firstNode[PackageDesigner.EditDockingPane(31352)] = 36;
            firstNode[PackageDesigner.EditDockingPane(31355)] = 37;
            firstNode[PackageDesigner.EditDockingPane(31358)] = 38;
            firstNode[PackageDesigner.EditDockingPane(31361)] = 39;
            // An id far outside the surrounding range still gets the next position in the
            // sequence, 40, because the number passed to EditDockingPane has no effect on the
            // value stored.
            firstNode[PackageDesigner.EditDockingPane(166)] = 40;
            firstNode[PackageDesigner.EditDockingPane(31364)] = 41;
            firstNode[PackageDesigner.EditDockingPane(31367)] = 42;
            firstNode[PackageDesigner.EditDockingPane(31370)] = 43;
            firstNode[PackageDesigner.EditDockingPane(31373)] = 44;
            firstNode[PackageDesigner.EditDockingPane(31376)] = 45;
            firstNode[PackageDesigner.EditDockingPane(31379)] = 46;
            firstNode[PackageDesigner.EditDockingPane(31382)] = 47;
            firstNode[PackageDesigner.EditDockingPane(31385)] = 48;
            firstNode[PackageDesigner.EditDockingPane(31388)] = 49;
            firstNode[PackageDesigner.EditDockingPane(31391)] = 50;
            firstNode[PackageDesigner.EditDockingPane(31394)] = 51;
            firstNode[PackageDesigner.EditDockingPane(31397)] = 52;
            firstNode[PackageDesigner.EditDockingPane(31400)] = 53;
            // As at position 40, a small id takes its turn in the sequence and stores 54.
            firstNode[PackageDesigner.EditDockingPane(163)] = 54;
            firstNode[PackageDesigner.EditDockingPane(31403)] = 55;
            firstNode[PackageDesigner.EditDockingPane(31406)] = 56;
            firstNode[PackageDesigner.EditDockingPane(31409)] = 57;
            firstNode[PackageDesigner.EditDockingPane(31412)] = 58;
            firstNode[PackageDesigner.EditDockingPane(31415)] = 59;
            firstNode[PackageDesigner.EditDockingPane(31438)] = 60;
            firstNode[PackageDesigner.EditDockingPane(31457)] = 61;
            firstNode[PackageDesigner.EditDockingPane(31482)] = 62;
            firstNode[PackageDesigner.EditDockingPane(31505)] = 63;
            // An id well past its neighbours takes the next position, 64, for the same reason.
            firstNode[PackageDesigner.EditDockingPane(32229)] = 64;
            firstNode[PackageDesigner.EditDockingPane(31545)] = 65;
            firstNode[PackageDesigner.EditDockingPane(31548)] = 66;
            firstNode[PackageDesigner.EditDockingPane(31551)] = 67;
            firstNode[PackageDesigner.EditDockingPane(31554)] = 68;
            firstNode[PackageDesigner.EditDockingPane(31557)] = 69;
            firstNode[PackageDesigner.EditDockingPane(31560)] = 70;
            firstNode[PackageDesigner.EditDockingPane(31563)] = 71;
            firstNode[PackageDesigner.EditDockingPane(31566)] = 72;
            firstNode[PackageDesigner.EditDockingPane(31569)] = 73;
            firstNode[PackageDesigner.EditDockingPane(31572)] = 74;
            firstNode[PackageDesigner.EditDockingPane(31575)] = 75;
            firstNode[PackageDesigner.EditDockingPane(31578)] = 76;
            firstNode[PackageDesigner.EditDockingPane(31581)] = 77;
            firstNode[PackageDesigner.EditDockingPane(31584)] = 78;
            firstNode[PackageDesigner.EditDockingPane(31587)] = 79;
            firstNode[PackageDesigner.EditDockingPane(31590)] = 80;
            firstNode[PackageDesigner.EditDockingPane(31593)] = 81;
            firstNode[PackageDesigner.EditDockingPane(31596)] = 82;
            firstNode[PackageDesigner.EditDockingPane(31599)] = 83;
            firstNode[PackageDesigner.EditDockingPane(31602)] = 84;
            firstNode[PackageDesigner.EditDockingPane(31605)] = 85;
            firstNode[PackageDesigner.EditDockingPane(31608)] = 86;
            firstNode[PackageDesigner.EditDockingPane(31611)] = 87;
            firstNode[PackageDesigner.EditDockingPane(31614)] = 88;
            firstNode[PackageDesigner.EditDockingPane(31617)] = 89;
            firstNode[PackageDesigner.EditDockingPane(31620)] = 90;
            firstNode[PackageDesigner.EditDockingPane(31623)] = 91;
            firstNode[PackageDesigner.EditDockingPane(31642)] = 92;
            firstNode[PackageDesigner.EditDockingPane(31649)] = 93;
            firstNode[PackageDesigner.EditDockingPane(31670)] = 94;
            // The same id is passed here and again for positions 97, 109, 111, 112, 117 and 125.
            // Each write replaces the last, so the final value for this key is 125. Positions 95,
            // 97, 109, 111, 112 and 117 are not the value of any key once the method returns.
            firstNode[PackageDesigner.EditDockingPane(32041)] = 95;
            // The largest id in the list still maps to the next position, 96. There is no range
            // check on ids here.
            firstNode[PackageDesigner.EditDockingPane(38015)] = 96;
            // This overwrites the 95 stored two lines up with 97. That value is replaced again
            // before the method ends.
            firstNode[PackageDesigner.EditDockingPane(32041)] = 97;
            firstNode[PackageDesigner.EditDockingPane(32054)] = 98;
            firstNode[PackageDesigner.EditDockingPane(31762)] = 99;
            firstNode[PackageDesigner.EditDockingPane(32083)] = 100;
            firstNode[PackageDesigner.EditDockingPane(32164)] = 101;
            firstNode[PackageDesigner.EditDockingPane(31961)] = 102;
            firstNode[PackageDesigner.EditDockingPane(31974)] = 103;
            firstNode[PackageDesigner.EditDockingPane(32251)] = 104;
            firstNode[PackageDesigner.EditDockingPane(32181)] = 105;
            firstNode[PackageDesigner.EditDockingPane(33275)] = 106;
            firstNode[PackageDesigner.EditDockingPane(31882)] = 107;
            firstNode[PackageDesigner.EditDockingPane(32483)] = 108;
            // This repeats the key from position 95 and replaces its value with 109, which is
            // itself replaced below.
            firstNode[PackageDesigner.EditDockingPane(32041)] = 109;
            firstNode[PackageDesigner.EditDockingPane(33388)] = 110;
            firstNode[PackageDesigner.EditDockingPane(32041)] = 111;
            // Two writes in a row to the same key leave 112 for the moment. Only the write at
            // position 125 survives.
            firstNode[PackageDesigner.EditDockingPane(32041)] = 112;
            firstNode[PackageDesigner.EditDockingPane(31526)] = 113;
            firstNode[PackageDesigner.EditDockingPane(31031)] = 114;
            firstNode[PackageDesigner.EditDockingPane(31830)] = 115;
            firstNode[PackageDesigner.EditDockingPane(32108)] = 116;
            // This replaces the repeated key's value with 117. Any lookup between here and the
            // write for 125 would see 117, but nothing reads the table during the build.
            firstNode[PackageDesigner.EditDockingPane(32041)] = 117;
            firstNode[PackageDesigner.EditDockingPane(31948)] = 118;
            firstNode[PackageDesigner.EditDockingPane(32416)] = 119;
            firstNode[PackageDesigner.EditDockingPane(32272)] = 120;
            firstNode[PackageDesigner.EditDockingPane(32636)] = 121;
            firstNode[PackageDesigner.EditDockingPane(33740)] = 122;
            firstNode[PackageDesigner.EditDockingPane(31909)] = 123;
            firstNode[PackageDesigner.EditDockingPane(32561)] = 124;
            // This is the last write to the repeated key, so that string maps to 125 in the
            // finished table.
            firstNode[PackageDesigner.EditDockingPane(32041)] = 125;
            firstNode[PackageDesigner.EditDockingPane(33853)] = 126;
            firstNode[PackageDesigner.EditDockingPane(33369)] = 127;
            firstNode[PackageDesigner.EditDockingPane(31691)] = 128;
            // From here on, positions still rise by one per line while the ids jump around. Each
            // id is read as an independent key, and no id is derived from its neighbours.
            firstNode[PackageDesigner.EditDockingPane(31712)] = 129;
            firstNode[PackageDesigner.EditDockingPane(31721)] = 130;
            firstNode[PackageDesigner.EditDockingPane(31790)] = 131;
            firstNode[PackageDesigner.EditDockingPane(31755)] = 132;
            firstNode[PackageDesigner.EditDockingPane(32741)] = 133;
            firstNode[PackageDesigner.EditDockingPane(31775)] = 134;
            firstNode[PackageDesigner.EditDockingPane(32326)] = 135;
            firstNode[PackageDesigner.EditDockingPane(32917)] = 136;
            firstNode[PackageDesigner.EditDockingPane(32434)] = 137;
            firstNode[PackageDesigner.EditDockingPane(31855)] = 138;
            firstNode[PackageDesigner.EditDockingPane(32610)] = 139;
            // This repeats the key first given position 13 and replaces it with 140. The position
            // 13 therefore has no key in the finished table. Of the 223 assignments, at least
            // seven land on existing keys, so the table holds at most 216 entries.
            firstNode[PackageDesigner.EditDockingPane(31129)] = 140;
            firstNode[PackageDesigner.EditDockingPane(32834)] = 141;
            firstNode[PackageDesigner.EditDockingPane(32283)] = 142;
            firstNode[PackageDesigner.EditDockingPane(32760)] = 143;
            firstNode[PackageDesigner.EditDockingPane(32677)] = 144;
            firstNode[PackageDesigner.EditDockingPane(32811)] = 145;
            firstNode[PackageDesigner.EditDockingPane(32890)] = 146;
            firstNode[PackageDesigner.EditDockingPane(32240)] = 147;
            firstNode[PackageDesigner.EditDockingPane(32631)] = 148;
            firstNode[PackageDesigner.EditDockingPane(32022)] = 149;
            firstNode[PackageDesigner.EditDockingPane(31993)] = 150;
            firstNode[PackageDesigner.EditDockingPane(32352)] = 151;
            firstNode[PackageDesigner.EditDockingPane(32587)] = 152;
            firstNode[PackageDesigner.EditDockingPane(32488)] = 153;
            firstNode[PackageDesigner.EditDockingPane(32135)] = 154;
            firstNode[PackageDesigner.EditDockingPane(32707)] = 155;
            firstNode[PackageDesigner.EditDockingPane(32662)] = 156;
            firstNode[PackageDesigner.EditDockingPane(32784)] = 157;
            firstNode[PackageDesigner.EditDockingPane(32204)] = 158;
            firstNode[PackageDesigner.EditDockingPane(32991)] = 159;
            firstNode[PackageDesigner.EditDockingPane(32936)] = 160;
            firstNode[PackageDesigner.EditDockingPane(32949)] = 161;
            firstNode[PackageDesigner.EditDockingPane(33015)] = 162;
            firstNode[PackageDesigner.EditDockingPane(32972)] = 163;
            // Position 163 follows 162 even though its id is smaller than the previous one. The
            // listing order alone decides the number.
            firstNode[PackageDesigner.EditDockingPane(33004)] = 164;
            firstNode[PackageDesigner.EditDockingPane(32429)] = 165;
            firstNode[PackageDesigner.EditDockingPane(33028)] = 166;
            firstNode[PackageDesigner.EditDockingPane(33100)] = 167;
            firstNode[PackageDesigner.EditDockingPane(33045)] = 168;
            firstNode[PackageDesigner.EditDockingPane(33058)] = 169;
            firstNode[PackageDesigner.EditDockingPane(33081)] = 170;
            firstNode[PackageDesigner.EditDockingPane(33168)] = 171;
            firstNode[PackageDesigner.EditDockingPane(33113)] = 172;
            firstNode[PackageDesigner.EditDockingPane(33126)] = 173;
            firstNode[PackageDesigner.EditDockingPane(33149)] = 174;
            firstNode[PackageDesigner.EditDockingPane(32655)] = 175;
            firstNode[PackageDesigner.EditDockingPane(33181)] = 176;
            firstNode[PackageDesigner.EditDockingPane(33249)] = 177;
            firstNode[PackageDesigner.EditDockingPane(33194)] = 178;
            firstNode[PackageDesigner.EditDockingPane(33207)] = 179;
            firstNode[PackageDesigner.EditDockingPane(33262)] = 180;
            firstNode[PackageDesigner.EditDockingPane(33230)] = 181;
            firstNode[PackageDesigner.EditDockingPane(32873)] = 182;
            firstNode[PackageDesigner.EditDockingPane(32470)] = 183;
            firstNode[PackageDesigner.EditDockingPane(33343)] = 184;
            firstNode[PackageDesigner.EditDockingPane(33288)] = 185;
            firstNode[PackageDesigner.EditDockingPane(33301)] = 186;
            firstNode[PackageDesigner.EditDockingPane(33324)] = 187;
            firstNode[PackageDesigner.EditDockingPane(33356)] = 188;
            // Position 188 is written in the same way as every other line. Later writes cannot
            // change it unless one of them produces the same string.
            firstNode[PackageDesigner.EditDockingPane(32696)] = 189;
            firstNode[PackageDesigner.EditDockingPane(32566)] = 190;
            firstNode[PackageDesigner.EditDockingPane(33456)] = 191;
            firstNode[PackageDesigner.EditDockingPane(33401)] = 192;
            firstNode[PackageDesigner.EditDockingPane(33414)] = 193;
            firstNode[PackageDesigner.EditDockingPane(33480)] = 194;
            firstNode[PackageDesigner.EditDockingPane(33437)] = 195;
            firstNode[PackageDesigner.EditDockingPane(33469)] = 196;
            firstNode[PackageDesigner.EditDockingPane(32513)] = 197;
            firstNode[PackageDesigner.EditDockingPane(33493)] = 198;
            firstNode[PackageDesigner.EditDockingPane(33565)] = 199;
            firstNode[PackageDesigner.EditDockingPane(33510)] = 200;
            firstNode[PackageDesigner.EditDockingPane(33523)] = 201;
            firstNode[PackageDesigner.EditDockingPane(33546)] = 202;
            firstNode[PackageDesigner.EditDockingPane(33633)] = 203;
            firstNode[PackageDesigner.EditDockingPane(33578)] = 204;
            firstNode[PackageDesigner.EditDockingPane(33591)] = 205;
            firstNode[PackageDesigner.EditDockingPane(33614)] = 206;
            firstNode[PackageDesigner.EditDockingPane(32866)] = 207;
            firstNode[PackageDesigner.EditDockingPane(33646)] = 208;
            firstNode[PackageDesigner.EditDockingPane(33714)] = 209;
            firstNode[PackageDesigner.EditDockingPane(33659)] = 210;
            // This is the last assignment, so 222 is the highest position stored. The table's
            // entry count is smaller than 223 because of the overwritten keys noted above.
            firstNode[PackageDesigner.EditDockingPane(33672)] = 211;
            firstNode[PackageDesigner.EditDockingPane(33727)] = 212;
            firstNode[PackageDesigner.EditDockingPane(33695)] = 213;
            firstNode[PackageDesigner.EditDockingPane(32728)] = 214;
            firstNode[PackageDesigner.EditDockingPane(32548)] = 215;
            firstNode[PackageDesigner.EditDockingPane(33808)] = 216;
            firstNode[PackageDesigner.EditDockingPane(33753)] = 217;
            firstNode[PackageDesigner.EditDockingPane(33766)] = 218;
            firstNode[PackageDesigner.EditDockingPane(33789)] = 219;
            firstNode[PackageDesigner.EditDockingPane(33821)] = 220;
            firstNode[PackageDesigner.EditDockingPane(32773)] = 221;
            // The final position, 222, is stored here. Once this line runs, the table is complete
            // and firstNode holds its finished contents.
            firstNode[PackageDesigner.EditDockingPane(33834)] = 222;
        }
    }
}
