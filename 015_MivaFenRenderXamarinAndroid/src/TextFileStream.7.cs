/*
 * Builds two static lookup tables, each a Dictionary<string, int> that maps strings returned by
 * LineSite.AllocateOptions to small integer indices from 0 to 222, numbered in the order the
 * statements appear. AddActivator fills messageHeader and AttachDialog fills childValues. Both run
 * the same sequence of 223 assignments and differ at one position, index 140, where each passes a
 * different argument. Each method discards whatever table its field held and builds a new one, so
 * calling it again resets the table rather than adding to it. Neither method reads the other's
 * field, so they can run in either order, and each stored integer is the statement's position, not
 * the AllocateOptions argument.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TextFileStream : ProjectManager
    {
        /// <summary>
        /// Rebuilds messageHeader from scratch. Each statement asks LineSite.AllocateOptions for a
        /// string key and pairs it with the next integer in statement order, so the values run 0,
        /// 1, 2 … 222 across the 223 assignments. The assignments use the indexer rather than Add,
        /// so a key that comes back more than once never throws; its later value replaces the
        /// earlier one. The method returns nothing and reads no other state, so its only effect is
        /// the new dictionary left in the static field.
        /// </summary>
        private static void AddActivator()
        {
            // A new dictionary is created on every call, so entries from an earlier table are not
            // carried over. Any code still holding the old instance keeps seeing the old contents.
            // The field is assigned before any entry is added, so during the statements below it
            // points to a table that is still being filled. No comparer is passed, so lookups use
            // the default string equality, which is ordinal and case-sensitive.
            messageHeader = new Dictionary<string, int>();
            // The stored integer is the position of the statement, not its argument: here 30922
            // maps to 0, and the key is whatever string AllocateOptions returns for it. If that
            // call ever returned null, the Dictionary indexer would throw ArgumentNullException,
            // and the method would stop with the table only partly filled.
            messageHeader[LineSite.AllocateOptions(30922)] = 0;
            messageHeader[LineSite.AllocateOptions(30933)] = 1;
            messageHeader[LineSite.AllocateOptions(30946)] = 2;
            messageHeader[LineSite.AllocateOptions(30963)] = 3;
            messageHeader[LineSite.AllocateOptions(30984)] = 4;
            messageHeader[LineSite.AllocateOptions(30997)] = 5;
            messageHeader[LineSite.AllocateOptions(31012)] = 6;
            // The argument 31807 is far above its neighbours 31012 and 31052, yet the value is
            // still 7. Only the order of statements decides the value a key receives; the size of
            // the AllocateOptions argument plays no part in it.
            messageHeader[LineSite.AllocateOptions(31807)] = 7;
            messageHeader[LineSite.AllocateOptions(31052)] = 8;
            messageHeader[LineSite.AllocateOptions(31071)] = 9;
            messageHeader[LineSite.AllocateOptions(31092)] = 10;
            messageHeader[LineSite.AllocateOptions(31109)] = 11;
            messageHeader[LineSite.AllocateOptions(31118)] = 12;
            messageHeader[LineSite.AllocateOptions(31129)] = 13;
            messageHeader[LineSite.AllocateOptions(31142)] = 14;
            messageHeader[LineSite.AllocateOptions(31155)] = 15;
            messageHeader[LineSite.AllocateOptions(31166)] = 16;
            messageHeader[LineSite.AllocateOptions(31175)] = 17;
            messageHeader[LineSite.AllocateOptions(31182)] = 18;
            messageHeader[LineSite.AllocateOptions(31189)] = 19;
            messageHeader[LineSite.AllocateOptions(31200)] = 20;
            messageHeader[LineSite.AllocateOptions(31209)] = 21;
            messageHeader[LineSite.AllocateOptions(31218)] = 22;
            messageHeader[LineSite.AllocateOptions(31225)] = 23;
            messageHeader[LineSite.AllocateOptions(31236)] = 24;
            messageHeader[LineSite.AllocateOptions(31247)] = 25;
            messageHeader[LineSite.AllocateOptions(31256)] = 26;
            messageHeader[LineSite.AllocateOptions(31267)] = 27;
            messageHeader[LineSite.AllocateOptions(31286)] = 28;
            messageHeader[LineSite.AllocateOptions(31295)] = 29;
            messageHeader[LineSite.AllocateOptions(31306)] = 30;
            messageHeader[LineSite.AllocateOptions(31321)] = 31;
            messageHeader[LineSite.AllocateOptions(31338)] = 32;
            // From 31343 to 31400 the arguments step by three while the values step by one.
            // Inserting or removing a statement anywhere in this method shifts every later value
            // by one, so code that depends on a particular index would see a different key there.
            messageHeader[LineSite.AllocateOptions(31343)] = 33;
            messageHeader[LineSite.AllocateOptions(31346)] = 34;
            messageHeader[LineSite.AllocateOptions(31349)] = 35;
            messageHeader[LineSite.AllocateOptions(31352)] = 36;
            messageHeader[LineSite.AllocateOptions(31355)] = 37;
            messageHeader[LineSite.AllocateOptions(31358)] = 38;
            messageHeader[LineSite.AllocateOptions(31361)] = 39;
            // The small argument 166 breaks the run between 31361 and 31364 but still receives
            // value 40 in sequence. The same happens further down, where 163 receives 54.
            messageHeader[LineSite.AllocateOptions(166)] = 40;
            messageHeader[LineSite.AllocateOptions(31364)] = 41;
            messageHeader[LineSite.AllocateOptions(31367)] = 42;
            messageHeader[LineSite.AllocateOptions(31370)] = 43;
            messageHeader[LineSite.AllocateOptions(31373)] = 44;
            messageHeader[LineSite.AllocateOptions(31376)] = 45;
            messageHeader[LineSite.AllocateOptions(31379)] = 46;
            messageHeader[LineSite.AllocateOptions(31382)] = 47;
            messageHeader[LineSite.AllocateOptions(31385)] = 48;
            messageHeader[LineSite.AllocateOptions(31388)] = 49;
            messageHeader[LineSite.AllocateOptions(31391)] = 50;
            messageHeader[LineSite.AllocateOptions(31394)] = 51;
            messageHeader[LineSite.AllocateOptions(31397)] = 52;
            messageHeader[LineSite.AllocateOptions(31400)] = 53;
            messageHeader[LineSite.AllocateOptions(163)] = 54;
            messageHeader[LineSite.AllocateOptions(31403)] = 55;
            messageHeader[LineSite.AllocateOptions(31406)] = 56;
            messageHeader[LineSite.AllocateOptions(31409)] = 57;
            messageHeader[LineSite.AllocateOptions(31412)] = 58;
            messageHeader[LineSite.AllocateOptions(31415)] = 59;
            // The gap between arguments widens here from three to more than twenty, while the
            // value keeps counting by one, giving 60.
            messageHeader[LineSite.AllocateOptions(31438)] = 60;
            messageHeader[LineSite.AllocateOptions(31457)] = 61;
            messageHeader[LineSite.AllocateOptions(31482)] = 62;
            messageHeader[LineSite.AllocateOptions(31505)] = 63;
            // 32229 sits between 31505 and 31545 yet takes value 64, another sign that the
            // arguments are not sorted and must not be reordered to make them so.
            messageHeader[LineSite.AllocateOptions(32229)] = 64;
            messageHeader[LineSite.AllocateOptions(31545)] = 65;
            messageHeader[LineSite.AllocateOptions(31548)] = 66;
            messageHeader[LineSite.AllocateOptions(31551)] = 67;
            messageHeader[LineSite.AllocateOptions(31554)] = 68;
            messageHeader[LineSite.AllocateOptions(31557)] = 69;
            messageHeader[LineSite.AllocateOptions(31560)] = 70;
            messageHeader[LineSite.AllocateOptions(31563)] = 71;
            messageHeader[LineSite.AllocateOptions(31566)] = 72;
            messageHeader[LineSite.AllocateOptions(31569)] = 73;
            messageHeader[LineSite.AllocateOptions(31572)] = 74;
            messageHeader[LineSite.AllocateOptions(31575)] = 75;
            messageHeader[LineSite.AllocateOptions(31578)] = 76;
            messageHeader[LineSite.AllocateOptions(31581)] = 77;
            messageHeader[LineSite.AllocateOptions(31584)] = 78;
            messageHeader[LineSite.AllocateOptions(31587)] = 79;
            messageHeader[LineSite.AllocateOptions(31590)] = 80;
            messageHeader[LineSite.AllocateOptions(31593)] = 81;
            messageHeader[LineSite.AllocateOptions(31596)] = 82;
            messageHeader[LineSite.AllocateOptions(31599)] = 83;
            messageHeader[LineSite.AllocateOptions(31602)] = 84;
            messageHeader[LineSite.AllocateOptions(31605)] = 85;
            messageHeader[LineSite.AllocateOptions(31608)] = 86;
            messageHeader[LineSite.AllocateOptions(31611)] = 87;
            messageHeader[LineSite.AllocateOptions(31614)] = 88;
            messageHeader[LineSite.AllocateOptions(31617)] = 89;
            messageHeader[LineSite.AllocateOptions(31620)] = 90;
            messageHeader[LineSite.AllocateOptions(31623)] = 91;
            messageHeader[LineSite.AllocateOptions(31642)] = 92;
            messageHeader[LineSite.AllocateOptions(31649)] = 93;
            messageHeader[LineSite.AllocateOptions(31670)] = 94;
            // First of seven assignments that pass 32041, carrying the values 95, 97, 109, 111,
            // 112, 117 and 125. If AllocateOptions returns the same string for the same argument,
            // each repeat overwrites the previous one. A lookup of that key then yields 125, and
            // no key is left mapping to 95, 97, 109, 111, 112 or 117.
            messageHeader[LineSite.AllocateOptions(32041)] = 95;
            // 38015 lies well above every other argument in this method, but it is handled like
            // any other entry and gets value 96.
            messageHeader[LineSite.AllocateOptions(38015)] = 96;
            // Second use of 32041: through the indexer this replaces the 95 set two statements
            // earlier with 97, without raising an exception.
            messageHeader[LineSite.AllocateOptions(32041)] = 97;
            messageHeader[LineSite.AllocateOptions(32054)] = 98;
            messageHeader[LineSite.AllocateOptions(31762)] = 99;
            messageHeader[LineSite.AllocateOptions(32083)] = 100;
            messageHeader[LineSite.AllocateOptions(32164)] = 101;
            messageHeader[LineSite.AllocateOptions(31961)] = 102;
            messageHeader[LineSite.AllocateOptions(31974)] = 103;
            messageHeader[LineSite.AllocateOptions(32251)] = 104;
            messageHeader[LineSite.AllocateOptions(32181)] = 105;
            messageHeader[LineSite.AllocateOptions(33275)] = 106;
            messageHeader[LineSite.AllocateOptions(31882)] = 107;
            messageHeader[LineSite.AllocateOptions(32483)] = 108;
            // Third use of 32041: the same key now moves from 97 to 109.
            messageHeader[LineSite.AllocateOptions(32041)] = 109;
            messageHeader[LineSite.AllocateOptions(33388)] = 110;
            // This and the next statement both pass 32041, so the value 110 for 33388 above is
            // untouched while the repeated key goes 111 and then 112.
            messageHeader[LineSite.AllocateOptions(32041)] = 111;
            messageHeader[LineSite.AllocateOptions(32041)] = 112;
            messageHeader[LineSite.AllocateOptions(31526)] = 113;
            // 31031 falls between the early arguments 31012 and 31052, but because it appears here
            // its value is 114, not a number near 6 or 8.
            messageHeader[LineSite.AllocateOptions(31031)] = 114;
            messageHeader[LineSite.AllocateOptions(31830)] = 115;
            messageHeader[LineSite.AllocateOptions(32108)] = 116;
            messageHeader[LineSite.AllocateOptions(32041)] = 117;
            messageHeader[LineSite.AllocateOptions(31948)] = 118;
            messageHeader[LineSite.AllocateOptions(32416)] = 119;
            messageHeader[LineSite.AllocateOptions(32272)] = 120;
            messageHeader[LineSite.AllocateOptions(32636)] = 121;
            messageHeader[LineSite.AllocateOptions(33740)] = 122;
            messageHeader[LineSite.AllocateOptions(31909)] = 123;
            messageHeader[LineSite.AllocateOptions(32561)] = 124;
            // Last of the 32041 assignments. Trace of that key: 95, then 97, 109, 111, 112, 117,
            // and finally 125 here, which is what a lookup sees once the method returns.
            messageHeader[LineSite.AllocateOptions(32041)] = 125;
            messageHeader[LineSite.AllocateOptions(33853)] = 126;
            messageHeader[LineSite.AllocateOptions(33369)] = 127;
            messageHeader[LineSite.AllocateOptions(31691)] = 128;
            messageHeader[LineSite.AllocateOptions(31712)] = 129;
            messageHeader[LineSite.AllocateOptions(31721)] = 130;
            messageHeader[LineSite.AllocateOptions(31790)] = 131;
            messageHeader[LineSite.AllocateOptions(31755)] = 132;
            messageHeader[LineSite.AllocateOptions(32741)] = 133;
            messageHeader[LineSite.AllocateOptions(31775)] = 134;
            messageHeader[LineSite.AllocateOptions(32326)] = 135;
            messageHeader[LineSite.AllocateOptions(32917)] = 136;
            messageHeader[LineSite.AllocateOptions(32434)] = 137;
            messageHeader[LineSite.AllocateOptions(31855)] = 138;
            messageHeader[LineSite.AllocateOptions(32610)] = 139;
            // At this position messageHeader passes 32855 for value 140, while childValues passes
            // 31129. This is the only position where the two tables are built from different
            // arguments.
            messageHeader[LineSite.AllocateOptions(32855)] = 140;
            messageHeader[LineSite.AllocateOptions(32834)] = 141;
            messageHeader[LineSite.AllocateOptions(32283)] = 142;
            messageHeader[LineSite.AllocateOptions(32760)] = 143;
            messageHeader[LineSite.AllocateOptions(32677)] = 144;
            messageHeader[LineSite.AllocateOptions(32811)] = 145;
            messageHeader[LineSite.AllocateOptions(32890)] = 146;
            messageHeader[LineSite.AllocateOptions(32240)] = 147;
            messageHeader[LineSite.AllocateOptions(32631)] = 148;
            messageHeader[LineSite.AllocateOptions(32022)] = 149;
            messageHeader[LineSite.AllocateOptions(31993)] = 150;
            messageHeader[LineSite.AllocateOptions(32352)] = 151;
            messageHeader[LineSite.AllocateOptions(32587)] = 152;
            messageHeader[LineSite.AllocateOptions(32488)] = 153;
            messageHeader[LineSite.AllocateOptions(32135)] = 154;
            messageHeader[LineSite.AllocateOptions(32707)] = 155;
            messageHeader[LineSite.AllocateOptions(32662)] = 156;
            messageHeader[LineSite.AllocateOptions(32784)] = 157;
            messageHeader[LineSite.AllocateOptions(32204)] = 158;
            messageHeader[LineSite.AllocateOptions(32991)] = 159;
            messageHeader[LineSite.AllocateOptions(32936)] = 160;
            messageHeader[LineSite.AllocateOptions(32949)] = 161;
            messageHeader[LineSite.AllocateOptions(33015)] = 162;
            messageHeader[LineSite.AllocateOptions(32972)] = 163;
            messageHeader[LineSite.AllocateOptions(33004)] = 164;
            messageHeader[LineSite.AllocateOptions(32429)] = 165;
            messageHeader[LineSite.AllocateOptions(33028)] = 166;
            messageHeader[LineSite.AllocateOptions(33100)] = 167;
            messageHeader[LineSite.AllocateOptions(33045)] = 168;
            messageHeader[LineSite.AllocateOptions(33058)] = 169;
            messageHeader[LineSite.AllocateOptions(33081)] = 170;
            messageHeader[LineSite.AllocateOptions(33168)] = 171;
            messageHeader[LineSite.AllocateOptions(33113)] = 172;
            messageHeader[LineSite.AllocateOptions(33126)] = 173;
            messageHeader[LineSite.AllocateOptions(33149)] = 174;
            messageHeader[LineSite.AllocateOptions(32655)] = 175;
            messageHeader[LineSite.AllocateOptions(33181)] = 176;
            messageHeader[LineSite.AllocateOptions(33249)] = 177;
            messageHeader[LineSite.AllocateOptions(33194)] = 178;
            messageHeader[LineSite.AllocateOptions(33207)] = 179;
            messageHeader[LineSite.AllocateOptions(33262)] = 180;
            messageHeader[LineSite.AllocateOptions(33230)] = 181;
            messageHeader[LineSite.AllocateOptions(32873)] = 182;
            messageHeader[LineSite.AllocateOptions(32470)] = 183;
            // Values above 180 continue counting one per statement even though the arguments jump
            // back and forth, for example 33343, then 33288, then 33301.
            messageHeader[LineSite.AllocateOptions(33343)] = 184;
            messageHeader[LineSite.AllocateOptions(33288)] = 185;
            messageHeader[LineSite.AllocateOptions(33301)] = 186;
            messageHeader[LineSite.AllocateOptions(33324)] = 187;
            messageHeader[LineSite.AllocateOptions(33356)] = 188;
            messageHeader[LineSite.AllocateOptions(32696)] = 189;
            messageHeader[LineSite.AllocateOptions(32566)] = 190;
            messageHeader[LineSite.AllocateOptions(33456)] = 191;
            messageHeader[LineSite.AllocateOptions(33401)] = 192;
            messageHeader[LineSite.AllocateOptions(33414)] = 193;
            messageHeader[LineSite.AllocateOptions(33480)] = 194;
            messageHeader[LineSite.AllocateOptions(33437)] = 195;
            messageHeader[LineSite.AllocateOptions(33469)] = 196;
            messageHeader[LineSite.AllocateOptions(32513)] = 197;
            messageHeader[LineSite.AllocateOptions(33493)] = 198;
            messageHeader[LineSite.AllocateOptions(33565)] = 199;
            messageHeader[LineSite.AllocateOptions(33510)] = 200;
            messageHeader[LineSite.AllocateOptions(33523)] = 201;
            messageHeader[LineSite.AllocateOptions(33546)] = 202;
            messageHeader[LineSite.AllocateOptions(33633)] = 203;
            messageHeader[LineSite.AllocateOptions(33578)] = 204;
            messageHeader[LineSite.AllocateOptions(33591)] = 205;
            messageHeader[LineSite.AllocateOptions(33614)] = 206;
            messageHeader[LineSite.AllocateOptions(32866)] = 207;
            messageHeader[LineSite.AllocateOptions(33646)] = 208;
            messageHeader[LineSite.AllocateOptions(33714)] = 209;
            messageHeader[LineSite.AllocateOptions(33659)] = 210;
            messageHeader[LineSite.AllocateOptions(33672)] = 211;
            messageHeader[LineSite.AllocateOptions(33727)] = 212;
            messageHeader[LineSite.AllocateOptions(33695)] = 213;
            messageHeader[LineSite.AllocateOptions(32728)] = 214;
            messageHeader[LineSite.AllocateOptions(32548)] = 215;
            messageHeader[LineSite.AllocateOptions(33808)] = 216;
            messageHeader[LineSite.AllocateOptions(33753)] = 217;
            messageHeader[LineSite.AllocateOptions(33766)] = 218;
            messageHeader[LineSite.AllocateOptions(33789)] = 219;
            messageHeader[LineSite.AllocateOptions(33821)] = 220;
            messageHeader[LineSite.AllocateOptions(32773)] = 221;
            // Highest index, 222. If AllocateOptions returns equal strings for equal arguments and
            // distinct strings otherwise, the finished table holds 217 entries, because the seven
            // uses of 32041 collapse into one key. The dictionary's Count therefore does not equal
            // the highest value plus one.
            messageHeader[LineSite.AllocateOptions(33834)] = 222;
        }

        /// <summary>
        /// Builds childValues with the same key source and the same 0 to 222 values as
        /// AddActivator. The two tables agree for every key except those produced by 31129 and
        /// 32855, which come from the single differing position at index 140. Like AddActivator, it
        /// replaces its field's table on every call and depends on no other state, so running one
        /// method never changes the other table.
        /// </summary>
        private static void AttachDialog()
        {
            // The same rules as for messageHeader hold: earlier references keep the old table, the
            // field is visible before it is full, and lookups use the default ordinal,
            // case-sensitive string comparison.
            childValues = new Dictionary<string, int>();
            // Value 0 again comes from 30922, so a caller gets the same index from either table
            // for this key.
            childValues[LineSite.AllocateOptions(30922)] = 0;
            childValues[LineSite.AllocateOptions(30933)] = 1;
            childValues[LineSite.AllocateOptions(30946)] = 2;
            childValues[LineSite.AllocateOptions(30963)] = 3;
            childValues[LineSite.AllocateOptions(30984)] = 4;
            childValues[LineSite.AllocateOptions(30997)] = 5;
            childValues[LineSite.AllocateOptions(31012)] = 6;
            childValues[LineSite.AllocateOptions(31807)] = 7;
            childValues[LineSite.AllocateOptions(31052)] = 8;
            childValues[LineSite.AllocateOptions(31071)] = 9;
            childValues[LineSite.AllocateOptions(31092)] = 10;
            childValues[LineSite.AllocateOptions(31109)] = 11;
            childValues[LineSite.AllocateOptions(31118)] = 12;
            // The key from 31129 first gets 13 here but is assigned again at index 140 further
            // down. After the method finishes, a lookup of that key returns 140, and no key maps
            // to 13, assuming equal arguments yield equal strings.
            childValues[LineSite.AllocateOptions(31129)] = 13;
            childValues[LineSite.AllocateOptions(31142)] = 14;
            childValues[LineSite.AllocateOptions(31155)] = 15;
            childValues[LineSite.AllocateOptions(31166)] = 16;
            childValues[LineSite.AllocateOptions(31175)] = 17;
            childValues[LineSite.AllocateOptions(31182)] = 18;
            childValues[LineSite.AllocateOptions(31189)] = 19;
            childValues[LineSite.AllocateOptions(31200)] = 20;
            childValues[LineSite.AllocateOptions(31209)] = 21;
            childValues[LineSite.AllocateOptions(31218)] = 22;
            childValues[LineSite.AllocateOptions(31225)] = 23;
            childValues[LineSite.AllocateOptions(31236)] = 24;
            childValues[LineSite.AllocateOptions(31247)] = 25;
            childValues[LineSite.AllocateOptions(31256)] = 26;
            childValues[LineSite.AllocateOptions(31267)] = 27;
            childValues[LineSite.AllocateOptions(31286)] = 28;
            childValues[LineSite.AllocateOptions(31295)] = 29;
            childValues[LineSite.AllocateOptions(31306)] = 30;
            childValues[LineSite.AllocateOptions(31321)] = 31;
            childValues[LineSite.AllocateOptions(31338)] = 32;
            childValues[LineSite.AllocateOptions(31343)] = 33;
            childValues[LineSite.AllocateOptions(31346)] = 34;
            childValues[LineSite.AllocateOptions(31349)] = 35;
            childValues[LineSite.AllocateOptions(31352)] = 36;
            childValues[LineSite.AllocateOptions(31355)] = 37;
            childValues[LineSite.AllocateOptions(31358)] = 38;
            childValues[LineSite.AllocateOptions(31361)] = 39;
            // As in messageHeader, the small arguments 166 and 163 receive 40 and 54 purely by
            // their position.
            childValues[LineSite.AllocateOptions(166)] = 40;
            childValues[LineSite.AllocateOptions(31364)] = 41;
            childValues[LineSite.AllocateOptions(31367)] = 42;
            childValues[LineSite.AllocateOptions(31370)] = 43;
            childValues[LineSite.AllocateOptions(31373)] = 44;
            childValues[LineSite.AllocateOptions(31376)] = 45;
            childValues[LineSite.AllocateOptions(31379)] = 46;
            childValues[LineSite.AllocateOptions(31382)] = 47;
            childValues[LineSite.AllocateOptions(31385)] = 48;
            childValues[LineSite.AllocateOptions(31388)] = 49;
            childValues[LineSite.AllocateOptions(31391)] = 50;
            childValues[LineSite.AllocateOptions(31394)] = 51;
            childValues[LineSite.AllocateOptions(31397)] = 52;
            childValues[LineSite.AllocateOptions(31400)] = 53;
            childValues[LineSite.AllocateOptions(163)] = 54;
            childValues[LineSite.AllocateOptions(31403)] = 55;
            childValues[LineSite.AllocateOptions(31406)] = 56;
            childValues[LineSite.AllocateOptions(31409)] = 57;
            childValues[LineSite.AllocateOptions(31412)] = 58;
            childValues[LineSite.AllocateOptions(31415)] = 59;
            childValues[LineSite.AllocateOptions(31438)] = 60;
            childValues[LineSite.AllocateOptions(31457)] = 61;
            childValues[LineSite.AllocateOptions(31482)] = 62;
            childValues[LineSite.AllocateOptions(31505)] = 63;
            childValues[LineSite.AllocateOptions(32229)] = 64;
            childValues[LineSite.AllocateOptions(31545)] = 65;
            childValues[LineSite.AllocateOptions(31548)] = 66;
            childValues[LineSite.AllocateOptions(31551)] = 67;
            childValues[LineSite.AllocateOptions(31554)] = 68;
            childValues[LineSite.AllocateOptions(31557)] = 69;
            childValues[LineSite.AllocateOptions(31560)] = 70;
            childValues[LineSite.AllocateOptions(31563)] = 71;
            childValues[LineSite.AllocateOptions(31566)] = 72;
            childValues[LineSite.AllocateOptions(31569)] = 73;
            childValues[LineSite.AllocateOptions(31572)] = 74;
            childValues[LineSite.AllocateOptions(31575)] = 75;
            childValues[LineSite.AllocateOptions(31578)] = 76;
            childValues[LineSite.AllocateOptions(31581)] = 77;
            childValues[LineSite.AllocateOptions(31584)] = 78;
            childValues[LineSite.AllocateOptions(31587)] = 79;
            childValues[LineSite.AllocateOptions(31590)] = 80;
            childValues[LineSite.AllocateOptions(31593)] = 81;
            childValues[LineSite.AllocateOptions(31596)] = 82;
            childValues[LineSite.AllocateOptions(31599)] = 83;
            childValues[LineSite.AllocateOptions(31602)] = 84;
            childValues[LineSite.AllocateOptions(31605)] = 85;
            childValues[LineSite.AllocateOptions(31608)] = 86;
            childValues[LineSite.AllocateOptions(31611)] = 87;
            childValues[LineSite.AllocateOptions(31614)] = 88;
            childValues[LineSite.AllocateOptions(31617)] = 89;
            childValues[LineSite.AllocateOptions(31620)] = 90;
            childValues[LineSite.AllocateOptions(31623)] = 91;
            childValues[LineSite.AllocateOptions(31642)] = 92;
            childValues[LineSite.AllocateOptions(31649)] = 93;
            childValues[LineSite.AllocateOptions(31670)] = 94;
            // The same seven 32041 assignments as in messageHeader start here, at 95, and through
            // the indexer end with that key holding 125.
            childValues[LineSite.AllocateOptions(32041)] = 95;
            // 38015 again takes value 96, keeping this stretch identical to messageHeader.
            childValues[LineSite.AllocateOptions(38015)] = 96;
            childValues[LineSite.AllocateOptions(32041)] = 97;
            childValues[LineSite.AllocateOptions(32054)] = 98;
            childValues[LineSite.AllocateOptions(31762)] = 99;
            childValues[LineSite.AllocateOptions(32083)] = 100;
            childValues[LineSite.AllocateOptions(32164)] = 101;
            childValues[LineSite.AllocateOptions(31961)] = 102;
            childValues[LineSite.AllocateOptions(31974)] = 103;
            childValues[LineSite.AllocateOptions(32251)] = 104;
            childValues[LineSite.AllocateOptions(32181)] = 105;
            childValues[LineSite.AllocateOptions(33275)] = 106;
            childValues[LineSite.AllocateOptions(31882)] = 107;
            childValues[LineSite.AllocateOptions(32483)] = 108;
            childValues[LineSite.AllocateOptions(32041)] = 109;
            childValues[LineSite.AllocateOptions(33388)] = 110;
            childValues[LineSite.AllocateOptions(32041)] = 111;
            // Two statements in a row pass 32041, so value 111 lasts only until the next statement
            // sets 112.
            childValues[LineSite.AllocateOptions(32041)] = 112;
            childValues[LineSite.AllocateOptions(31526)] = 113;
            childValues[LineSite.AllocateOptions(31031)] = 114;
            childValues[LineSite.AllocateOptions(31830)] = 115;
            childValues[LineSite.AllocateOptions(32108)] = 116;
            childValues[LineSite.AllocateOptions(32041)] = 117;
            childValues[LineSite.AllocateOptions(31948)] = 118;
            childValues[LineSite.AllocateOptions(32416)] = 119;
            childValues[LineSite.AllocateOptions(32272)] = 120;
            childValues[LineSite.AllocateOptions(32636)] = 121;
            childValues[LineSite.AllocateOptions(33740)] = 122;
            childValues[LineSite.AllocateOptions(31909)] = 123;
            childValues[LineSite.AllocateOptions(32561)] = 124;
            // Final 32041 assignment: the key settles at 125, matching its value in messageHeader.
            childValues[LineSite.AllocateOptions(32041)] = 125;
            childValues[LineSite.AllocateOptions(33853)] = 126;
            childValues[LineSite.AllocateOptions(33369)] = 127;
            childValues[LineSite.AllocateOptions(31691)] = 128;
            childValues[LineSite.AllocateOptions(31712)] = 129;
            childValues[LineSite.AllocateOptions(31721)] = 130;
            childValues[LineSite.AllocateOptions(31790)] = 131;
            childValues[LineSite.AllocateOptions(31755)] = 132;
            childValues[LineSite.AllocateOptions(32741)] = 133;
            childValues[LineSite.AllocateOptions(31775)] = 134;
            childValues[LineSite.AllocateOptions(32326)] = 135;
            childValues[LineSite.AllocateOptions(32917)] = 136;
            childValues[LineSite.AllocateOptions(32434)] = 137;
            childValues[LineSite.AllocateOptions(31855)] = 138;
            childValues[LineSite.AllocateOptions(32610)] = 139;
            // Unlike messageHeader, which passes 32855 here, this statement reuses 31129 from
            // value 13 and moves that key to 140. With the 32041 repeats, childValues ends with at
            // most 216 distinct keys from 223 statements, one fewer than messageHeader. It has no
            // entry for the string that 32855 yields.
            childValues[LineSite.AllocateOptions(31129)] = 140;
            // From here to the end the arguments match messageHeader position by position, so
            // values 141 to 222 agree between the two tables.
            childValues[LineSite.AllocateOptions(32834)] = 141;
            childValues[LineSite.AllocateOptions(32283)] = 142;
            childValues[LineSite.AllocateOptions(32760)] = 143;
            childValues[LineSite.AllocateOptions(32677)] = 144;
            childValues[LineSite.AllocateOptions(32811)] = 145;
            childValues[LineSite.AllocateOptions(32890)] = 146;
            childValues[LineSite.AllocateOptions(32240)] = 147;
            childValues[LineSite.AllocateOptions(32631)] = 148;
            childValues[LineSite.AllocateOptions(32022)] = 149;
            childValues[LineSite.AllocateOptions(31993)] = 150;
            childValues[LineSite.AllocateOptions(32352)] = 151;
            childValues[LineSite.AllocateOptions(32587)] = 152;
            childValues[LineSite.AllocateOptions(32488)] = 153;
            childValues[LineSite.AllocateOptions(32135)] = 154;
            childValues[LineSite.AllocateOptions(32707)] = 155;
            childValues[LineSite.AllocateOptions(32662)] = 156;
            childValues[LineSite.AllocateOptions(32784)] = 157;
            childValues[LineSite.AllocateOptions(32204)] = 158;
            childValues[LineSite.AllocateOptions(32991)] = 159;
            childValues[LineSite.AllocateOptions(32936)] = 160;
            childValues[LineSite.AllocateOptions(32949)] = 161;
            childValues[LineSite.AllocateOptions(33015)] = 162;
            childValues[LineSite.AllocateOptions(32972)] = 163;
            childValues[LineSite.AllocateOptions(33004)] = 164;
            childValues[LineSite.AllocateOptions(32429)] = 165;
            childValues[LineSite.AllocateOptions(33028)] = 166;
            childValues[LineSite.AllocateOptions(33100)] = 167;
            childValues[LineSite.AllocateOptions(33045)] = 168;
            childValues[LineSite.AllocateOptions(33058)] = 169;
            childValues[LineSite.AllocateOptions(33081)] = 170;
            childValues[LineSite.AllocateOptions(33168)] = 171;
            childValues[LineSite.AllocateOptions(33113)] = 172;
            childValues[LineSite.AllocateOptions(33126)] = 173;
            childValues[LineSite.AllocateOptions(33149)] = 174;
            childValues[LineSite.AllocateOptions(32655)] = 175;
            childValues[LineSite.AllocateOptions(33181)] = 176;
            childValues[LineSite.AllocateOptions(33249)] = 177;
            childValues[LineSite.AllocateOptions(33194)] = 178;
            childValues[LineSite.AllocateOptions(33207)] = 179;
            childValues[LineSite.AllocateOptions(33262)] = 180;
            childValues[LineSite.AllocateOptions(33230)] = 181;
            childValues[LineSite.AllocateOptions(32873)] = 182;
            childValues[LineSite.AllocateOptions(32470)] = 183;
            childValues[LineSite.AllocateOptions(33343)] = 184;
            childValues[LineSite.AllocateOptions(33288)] = 185;
            // 33301 receives 186, matching messageHeader; later entries follow statement order
            // regardless of argument size.
            childValues[LineSite.AllocateOptions(33301)] = 186;
            childValues[LineSite.AllocateOptions(33324)] = 187;
            childValues[LineSite.AllocateOptions(33356)] = 188;
            childValues[LineSite.AllocateOptions(32696)] = 189;
            childValues[LineSite.AllocateOptions(32566)] = 190;
            childValues[LineSite.AllocateOptions(33456)] = 191;
            childValues[LineSite.AllocateOptions(33401)] = 192;
            childValues[LineSite.AllocateOptions(33414)] = 193;
            childValues[LineSite.AllocateOptions(33480)] = 194;
            childValues[LineSite.AllocateOptions(33437)] = 195;
            childValues[LineSite.AllocateOptions(33469)] = 196;
            childValues[LineSite.AllocateOptions(32513)] = 197;
            childValues[LineSite.AllocateOptions(33493)] = 198;
            childValues[LineSite.AllocateOptions(33565)] = 199;
            childValues[LineSite.AllocateOptions(33510)] = 200;
            childValues[LineSite.AllocateOptions(33523)] = 201;
            childValues[LineSite.AllocateOptions(33546)] = 202;
            childValues[LineSite.AllocateOptions(33633)] = 203;
            childValues[LineSite.AllocateOptions(33578)] = 204;
            childValues[LineSite.AllocateOptions(33591)] = 205;
            childValues[LineSite.AllocateOptions(33614)] = 206;
            childValues[LineSite.AllocateOptions(32866)] = 207;
            childValues[LineSite.AllocateOptions(33646)] = 208;
            childValues[LineSite.AllocateOptions(33714)] = 209;
            childValues[LineSite.AllocateOptions(33659)] = 210;
            childValues[LineSite.AllocateOptions(33672)] = 211;
            childValues[LineSite.AllocateOptions(33727)] = 212;
            childValues[LineSite.AllocateOptions(33695)] = 213;
            childValues[LineSite.AllocateOptions(32728)] = 214;
            childValues[LineSite.AllocateOptions(32548)] = 215;
            childValues[LineSite.AllocateOptions(33808)] = 216;
            childValues[LineSite.AllocateOptions(33753)] = 217;
            childValues[LineSite.AllocateOptions(33766)] = 218;
            childValues[LineSite.AllocateOptions(33789)] = 219;
            childValues[LineSite.AllocateOptions(33821)] = 220;
            childValues[LineSite.AllocateOptions(32773)] = 221;
            // Highest index, 222, as in messageHeader. Nothing after this statement changes the
            // table, so the field holds the final mapping once the method returns.
            childValues[LineSite.AllocateOptions(33834)] = 222;
        }
    }
}
