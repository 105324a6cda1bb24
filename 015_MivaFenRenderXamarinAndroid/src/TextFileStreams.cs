/*
 * Builds two static lookup tables that map strings from LineSite.AllocateOptions to the integers 0
 * through 222. EnableTreeNode fills wrapperCount and UpdateEmulator fills activeManager. Both
 * methods pass the same arguments in the same order and store the same values, so the two tables
 * get identical writes but are separate dictionary instances. Neither method returns anything or
 * reads the other's field; each one replaces its own field with a fresh dictionary. Code that
 * reads either field needs the matching method to have run first, or it sees whatever that field
 * held before.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android
{
    partial class TextFileStream : ProjectManager
    { 
              

        /// <summary>
        /// The method's only result is the assignment to wrapperCount. It makes 223 indexer writes,
        /// and the stored values rise by exactly one per line, from 0 up to 222. The values
        /// therefore follow line position, not the argument passed to AllocateOptions, whose
        /// numbers jump up and down. Inserting or removing a line in the middle shifts the meaning
        /// of every later value unless the rest are renumbered. UpdateEmulator repeats this list
        /// line for line, so any edit here needs the same edit there or the two tables diverge.
        /// </summary>
        private static void EnableTreeNode()
        {
// A new dictionary is built instead of clearing the old one. It starts empty before the writes
// below. Any other reference to the earlier table keeps its old entries, and only the field now
// points at the new table. The default comparer for string keys is ordinal and case-sensitive. Two
// keys that differ only in letter case therefore become two separate entries.
wrapperCount = new Dictionary<string, int> ();
// The indexer adds the key if it is absent and replaces the value if the key is already present;
// unlike Add, it never throws on a duplicate. It does throw ArgumentNullException if
// AllocateOptions returns null. In that case wrapperCount is left holding only the entries written
// before the failing line, because the field was already replaced one step earlier.
wrapperCount [LineSite.AllocateOptions(30922)] = 0;
wrapperCount [LineSite.AllocateOptions(30933)] = 1;
wrapperCount [LineSite.AllocateOptions(30946)] = 2;
wrapperCount [LineSite.AllocateOptions(30963)] = 3;
wrapperCount [LineSite.AllocateOptions(30984)] = 4;
wrapperCount [LineSite.AllocateOptions(30997)] = 5;
wrapperCount [LineSite.AllocateOptions(31012)] = 6;
wrapperCount [LineSite.AllocateOptions(31807)] = 7;
wrapperCount [LineSite.AllocateOptions(31052)] = 8;
wrapperCount [LineSite.AllocateOptions(31071)] = 9;
wrapperCount [LineSite.AllocateOptions(31092)] = 10;
wrapperCount [LineSite.AllocateOptions(31109)] = 11;
wrapperCount [LineSite.AllocateOptions(31118)] = 12;
wrapperCount [LineSite.AllocateOptions(31129)] = 13;
wrapperCount [LineSite.AllocateOptions(31142)] = 14;
wrapperCount [LineSite.AllocateOptions(31155)] = 15;
wrapperCount [LineSite.AllocateOptions(31166)] = 16;
wrapperCount [LineSite.AllocateOptions(31175)] = 17;
wrapperCount [LineSite.AllocateOptions(31182)] = 18;
wrapperCount [LineSite.AllocateOptions(31189)] = 19;
wrapperCount [LineSite.AllocateOptions(31200)] = 20;
wrapperCount [LineSite.AllocateOptions(31209)] = 21;
wrapperCount [LineSite.AllocateOptions(31218)] = 22;
wrapperCount [LineSite.AllocateOptions(31225)] = 23;
wrapperCount [LineSite.AllocateOptions(31236)] = 24;
wrapperCount [LineSite.AllocateOptions(31247)] = 25;
wrapperCount [LineSite.AllocateOptions(31256)] = 26;
wrapperCount [LineSite.AllocateOptions(31267)] = 27;
wrapperCount [LineSite.AllocateOptions(31286)] = 28;
wrapperCount [LineSite.AllocateOptions(31295)] = 29;
wrapperCount [LineSite.AllocateOptions(31306)] = 30;
wrapperCount [LineSite.AllocateOptions(31321)] = 31;
wrapperCount [LineSite.AllocateOptions(31338)] = 32;
wrapperCount [LineSite.AllocateOptions(31343)] = 33;
wrapperCount [LineSite.AllocateOptions(31346)] = 34;
wrapperCount [LineSite.AllocateOptions(31349)] = 35;
wrapperCount [LineSite.AllocateOptions(31352)] = 36;
wrapperCount [LineSite.AllocateOptions(31355)] = 37;
wrapperCount [LineSite.AllocateOptions(31358)] = 38;
wrapperCount [LineSite.AllocateOptions(31361)] = 39;
// The argument 166 breaks the run of five-digit arguments on either side of it. The value still
// continues the count: 39 on the line before, 40 here, 41 after. The choice of argument has no
// effect on which value is stored.
wrapperCount [LineSite.AllocateOptions(166)] = 40;
wrapperCount [LineSite.AllocateOptions(31364)] = 41;
wrapperCount [LineSite.AllocateOptions(31367)] = 42;
wrapperCount [LineSite.AllocateOptions(31370)] = 43;
wrapperCount [LineSite.AllocateOptions(31373)] = 44;
wrapperCount [LineSite.AllocateOptions(31376)] = 45;
wrapperCount [LineSite.AllocateOptions(31379)] = 46;
wrapperCount [LineSite.AllocateOptions(31382)] = 47;
wrapperCount [LineSite.AllocateOptions(31385)] = 48;
wrapperCount [LineSite.AllocateOptions(31388)] = 49;
wrapperCount [LineSite.AllocateOptions(31391)] = 50;
wrapperCount [LineSite.AllocateOptions(31394)] = 51;
wrapperCount [LineSite.AllocateOptions(31397)] = 52;
wrapperCount [LineSite.AllocateOptions(31400)] = 53;
// The argument 163 is another short argument inside the five-digit run, yet the stored value 54
// keeps the one-per-line sequence unbroken. Neither 163 nor 166 changes how the counting works.
wrapperCount [LineSite.AllocateOptions(163)] = 54;
wrapperCount [LineSite.AllocateOptions(31403)] = 55;
wrapperCount [LineSite.AllocateOptions(31406)] = 56;
wrapperCount [LineSite.AllocateOptions(31409)] = 57;
wrapperCount [LineSite.AllocateOptions(31412)] = 58;
wrapperCount [LineSite.AllocateOptions(31415)] = 59;
wrapperCount [LineSite.AllocateOptions(31438)] = 60;
wrapperCount [LineSite.AllocateOptions(31457)] = 61;
wrapperCount [LineSite.AllocateOptions(31482)] = 62;
wrapperCount [LineSite.AllocateOptions(31505)] = 63;
// From here the arguments stop rising with the values. 32229 sits at value 64 between 31505 and
// 31545, and later lines jump back and forth across the same span. Sorting these lines by argument
// would reassign the values, so the order must be kept as written.
wrapperCount [LineSite.AllocateOptions(32229)] = 64;
wrapperCount [LineSite.AllocateOptions(31545)] = 65;
wrapperCount [LineSite.AllocateOptions(31548)] = 66;
wrapperCount [LineSite.AllocateOptions(31551)] = 67;
wrapperCount [LineSite.AllocateOptions(31554)] = 68;
wrapperCount [LineSite.AllocateOptions(31557)] = 69;
wrapperCount [LineSite.AllocateOptions(31560)] = 70;
wrapperCount [LineSite.AllocateOptions(31563)] = 71;
wrapperCount [LineSite.AllocateOptions(31566)] = 72;
wrapperCount [LineSite.AllocateOptions(31569)] = 73;
wrapperCount [LineSite.AllocateOptions(31572)] = 74;
wrapperCount [LineSite.AllocateOptions(31575)] = 75;
wrapperCount [LineSite.AllocateOptions(31578)] = 76;
wrapperCount [LineSite.AllocateOptions(31581)] = 77;
wrapperCount [LineSite.AllocateOptions(31584)] = 78;
wrapperCount [LineSite.AllocateOptions(31587)] = 79;
wrapperCount [LineSite.AllocateOptions(31590)] = 80;
wrapperCount [LineSite.AllocateOptions(31593)] = 81;
wrapperCount [LineSite.AllocateOptions(31596)] = 82;
wrapperCount [LineSite.AllocateOptions(31599)] = 83;
wrapperCount [LineSite.AllocateOptions(31602)] = 84;
wrapperCount [LineSite.AllocateOptions(31605)] = 85;
wrapperCount [LineSite.AllocateOptions(31608)] = 86;
wrapperCount [LineSite.AllocateOptions(31611)] = 87;
wrapperCount [LineSite.AllocateOptions(31614)] = 88;
wrapperCount [LineSite.AllocateOptions(31617)] = 89;
wrapperCount [LineSite.AllocateOptions(31620)] = 90;
wrapperCount [LineSite.AllocateOptions(31623)] = 91;
wrapperCount [LineSite.AllocateOptions(31642)] = 92;
wrapperCount [LineSite.AllocateOptions(31649)] = 93;
wrapperCount [LineSite.AllocateOptions(31670)] = 94;
// The argument 32041 first appears here with value 95. It is passed again for 97, 109, 111, 112,
// 117 and 125. Because the indexer overwrites, if those calls return equal strings, one entry
// remains for that key. It holds the last value written, 125, and values 95, 97, 109, 111, 112 and
// 117 are then stored under no key at all.
wrapperCount [LineSite.AllocateOptions(32041)] = 95;
// 38015 lies well above the 30922 to 33853 span that holds almost every other argument here. The
// value it receives, 96, is still simply the next number after 95.
wrapperCount [LineSite.AllocateOptions(38015)] = 96;
wrapperCount [LineSite.AllocateOptions(32041)] = 97;
wrapperCount [LineSite.AllocateOptions(32054)] = 98;
wrapperCount [LineSite.AllocateOptions(31762)] = 99;
wrapperCount [LineSite.AllocateOptions(32083)] = 100;
wrapperCount [LineSite.AllocateOptions(32164)] = 101;
wrapperCount [LineSite.AllocateOptions(31961)] = 102;
wrapperCount [LineSite.AllocateOptions(31974)] = 103;
wrapperCount [LineSite.AllocateOptions(32251)] = 104;
wrapperCount [LineSite.AllocateOptions(32181)] = 105;
wrapperCount [LineSite.AllocateOptions(33275)] = 106;
wrapperCount [LineSite.AllocateOptions(31882)] = 107;
wrapperCount [LineSite.AllocateOptions(32483)] = 108;
wrapperCount [LineSite.AllocateOptions(32041)] = 109;
wrapperCount [LineSite.AllocateOptions(33388)] = 110;
wrapperCount [LineSite.AllocateOptions(32041)] = 111;
wrapperCount [LineSite.AllocateOptions(32041)] = 112;
// 31526 carries value 113. This is one of several places where an argument lower than its
// neighbours breaks in among higher ones; 31031 follows with 114. Only line position decides the
// value.
wrapperCount [LineSite.AllocateOptions(31526)] = 113;
wrapperCount [LineSite.AllocateOptions(31031)] = 114;
wrapperCount [LineSite.AllocateOptions(31830)] = 115;
wrapperCount [LineSite.AllocateOptions(32108)] = 116;
wrapperCount [LineSite.AllocateOptions(32041)] = 117;
wrapperCount [LineSite.AllocateOptions(31948)] = 118;
wrapperCount [LineSite.AllocateOptions(32416)] = 119;
wrapperCount [LineSite.AllocateOptions(32272)] = 120;
wrapperCount [LineSite.AllocateOptions(32636)] = 121;
wrapperCount [LineSite.AllocateOptions(33740)] = 122;
wrapperCount [LineSite.AllocateOptions(31909)] = 123;
wrapperCount [LineSite.AllocateOptions(32561)] = 124;
wrapperCount [LineSite.AllocateOptions(32041)] = 125;
wrapperCount [LineSite.AllocateOptions(33853)] = 126;
wrapperCount [LineSite.AllocateOptions(33369)] = 127;
wrapperCount [LineSite.AllocateOptions(31691)] = 128;
wrapperCount [LineSite.AllocateOptions(31712)] = 129;
wrapperCount [LineSite.AllocateOptions(31721)] = 130;
wrapperCount [LineSite.AllocateOptions(31790)] = 131;
wrapperCount [LineSite.AllocateOptions(31755)] = 132;
wrapperCount [LineSite.AllocateOptions(32741)] = 133;
wrapperCount [LineSite.AllocateOptions(31775)] = 134;
wrapperCount [LineSite.AllocateOptions(32326)] = 135;
wrapperCount [LineSite.AllocateOptions(32917)] = 136;
wrapperCount [LineSite.AllocateOptions(32434)] = 137;
wrapperCount [LineSite.AllocateOptions(31855)] = 138;
wrapperCount [LineSite.AllocateOptions(32610)] = 139;
// The argument 31129 was also passed for value 13 earlier in this method. If both calls yield the
// same string, this later write leaves that key at 140, and 13 is no longer stored under any key.
wrapperCount [LineSite.AllocateOptions(31129)] = 140;
wrapperCount [LineSite.AllocateOptions(32834)] = 141;
wrapperCount [LineSite.AllocateOptions(32283)] = 142;
wrapperCount [LineSite.AllocateOptions(32760)] = 143;
wrapperCount [LineSite.AllocateOptions(32677)] = 144;
wrapperCount [LineSite.AllocateOptions(32811)] = 145;
wrapperCount [LineSite.AllocateOptions(32890)] = 146;
wrapperCount [LineSite.AllocateOptions(32240)] = 147;
wrapperCount [LineSite.AllocateOptions(32631)] = 148;
wrapperCount [LineSite.AllocateOptions(32022)] = 149;
wrapperCount [LineSite.AllocateOptions(31993)] = 150;
wrapperCount [LineSite.AllocateOptions(32352)] = 151;
wrapperCount [LineSite.AllocateOptions(32587)] = 152;
wrapperCount [LineSite.AllocateOptions(32488)] = 153;
wrapperCount [LineSite.AllocateOptions(32135)] = 154;
wrapperCount [LineSite.AllocateOptions(32707)] = 155;
wrapperCount [LineSite.AllocateOptions(32662)] = 156;
wrapperCount [LineSite.AllocateOptions(32784)] = 157;
wrapperCount [LineSite.AllocateOptions(32204)] = 158;
wrapperCount [LineSite.AllocateOptions(32991)] = 159;
wrapperCount [LineSite.AllocateOptions(32936)] = 160;
wrapperCount [LineSite.AllocateOptions(32949)] = 161;
wrapperCount [LineSite.AllocateOptions(33015)] = 162;
wrapperCount [LineSite.AllocateOptions(32972)] = 163;
wrapperCount [LineSite.AllocateOptions(33004)] = 164;
wrapperCount [LineSite.AllocateOptions(32429)] = 165;
wrapperCount [LineSite.AllocateOptions(33028)] = 166;
wrapperCount [LineSite.AllocateOptions(33100)] = 167;
wrapperCount [LineSite.AllocateOptions(33045)] = 168;
wrapperCount [LineSite.AllocateOptions(33058)] = 169;
wrapperCount [LineSite.AllocateOptions(33081)] = 170;
wrapperCount [LineSite.AllocateOptions(33168)] = 171;
wrapperCount [LineSite.AllocateOptions(33113)] = 172;
wrapperCount [LineSite.AllocateOptions(33126)] = 173;
wrapperCount [LineSite.AllocateOptions(33149)] = 174;
wrapperCount [LineSite.AllocateOptions(32655)] = 175;
wrapperCount [LineSite.AllocateOptions(33181)] = 176;
wrapperCount [LineSite.AllocateOptions(33249)] = 177;
// The values past 170 keep the same one-per-line rule. The arguments form small clusters within
// the 33000 range, with an out-of-range neighbour between clusters, as here with 33249 before
// 33194 and 33207.
wrapperCount [LineSite.AllocateOptions(33194)] = 178;
wrapperCount [LineSite.AllocateOptions(33207)] = 179;
wrapperCount [LineSite.AllocateOptions(33262)] = 180;
wrapperCount [LineSite.AllocateOptions(33230)] = 181;
wrapperCount [LineSite.AllocateOptions(32873)] = 182;
wrapperCount [LineSite.AllocateOptions(32470)] = 183;
wrapperCount [LineSite.AllocateOptions(33343)] = 184;
wrapperCount [LineSite.AllocateOptions(33288)] = 185;
wrapperCount [LineSite.AllocateOptions(33301)] = 186;
wrapperCount [LineSite.AllocateOptions(33324)] = 187;
wrapperCount [LineSite.AllocateOptions(33356)] = 188;
wrapperCount [LineSite.AllocateOptions(32696)] = 189;
wrapperCount [LineSite.AllocateOptions(32566)] = 190;
wrapperCount [LineSite.AllocateOptions(33456)] = 191;
wrapperCount [LineSite.AllocateOptions(33401)] = 192;
wrapperCount [LineSite.AllocateOptions(33414)] = 193;
wrapperCount [LineSite.AllocateOptions(33480)] = 194;
wrapperCount [LineSite.AllocateOptions(33437)] = 195;
wrapperCount [LineSite.AllocateOptions(33469)] = 196;
wrapperCount [LineSite.AllocateOptions(32513)] = 197;
wrapperCount [LineSite.AllocateOptions(33493)] = 198;
wrapperCount [LineSite.AllocateOptions(33565)] = 199;
wrapperCount [LineSite.AllocateOptions(33510)] = 200;
wrapperCount [LineSite.AllocateOptions(33523)] = 201;
wrapperCount [LineSite.AllocateOptions(33546)] = 202;
wrapperCount [LineSite.AllocateOptions(33633)] = 203;
wrapperCount [LineSite.AllocateOptions(33578)] = 204;
wrapperCount [LineSite.AllocateOptions(33591)] = 205;
wrapperCount [LineSite.AllocateOptions(33614)] = 206;
wrapperCount [LineSite.AllocateOptions(32866)] = 207;
wrapperCount [LineSite.AllocateOptions(33646)] = 208;
wrapperCount [LineSite.AllocateOptions(33714)] = 209;
wrapperCount [LineSite.AllocateOptions(33659)] = 210;
wrapperCount [LineSite.AllocateOptions(33672)] = 211;
wrapperCount [LineSite.AllocateOptions(33727)] = 212;
wrapperCount [LineSite.AllocateOptions(33695)] = 213;
wrapperCount [LineSite.AllocateOptions(32728)] = 214;
wrapperCount [LineSite.AllocateOptions(32548)] = 215;
wrapperCount [LineSite.AllocateOptions(33808)] = 216;
wrapperCount [LineSite.AllocateOptions(33753)] = 217;
wrapperCount [LineSite.AllocateOptions(33766)] = 218;
wrapperCount [LineSite.AllocateOptions(33789)] = 219;
wrapperCount [LineSite.AllocateOptions(33821)] = 220;
wrapperCount [LineSite.AllocateOptions(32773)] = 221;
// This is the last write, so the table's largest value is 222. It holds at most 223 entries. Any
// repeated keys, such as those from the 32041 and 31129 arguments, lower that count. As a result,
// Count need not be one more than the largest value, and some integers between 0 and 222 may be
// absent as values.
wrapperCount [LineSite.AllocateOptions(33834)] = 222;
     

        }

        /// <summary>
        /// Performs the same construction as EnableTreeNode but targets activeManager. Argument for
        /// argument and value for value, the sequence below matches that method. After both have
        /// run, each table has received the same writes. They remain distinct objects, so changing
        /// an entry in one leaves the other untouched.
        /// </summary>
        private static void UpdateEmulator()
        {
// Replacing the field with a new empty dictionary discards the previous activeManager contents.
// Calling this method twice does not accumulate entries. It rebuilds the table from scratch with
// the same writes.
activeManager = new Dictionary<string, int> ();
// This is the first write, with the same argument and value as wrapperCount's first entry. As in
// that method, a null string from AllocateOptions would throw here. activeManager would then keep
// only the writes completed so far.
activeManager[LineSite.AllocateOptions(30922)] = 0;
activeManager[LineSite.AllocateOptions(30933)] = 1;
activeManager[LineSite.AllocateOptions(30946)] = 2;
activeManager[LineSite.AllocateOptions(30963)] = 3;
activeManager[LineSite.AllocateOptions(30984)] = 4;
activeManager[LineSite.AllocateOptions(30997)] = 5;
activeManager[LineSite.AllocateOptions(31012)] = 6;
activeManager[LineSite.AllocateOptions(31807)] = 7;
activeManager[LineSite.AllocateOptions(31052)] = 8;
activeManager[LineSite.AllocateOptions(31071)] = 9;
activeManager[LineSite.AllocateOptions(31092)] = 10;
activeManager[LineSite.AllocateOptions(31109)] = 11;
activeManager[LineSite.AllocateOptions(31118)] = 12;
activeManager[LineSite.AllocateOptions(31129)] = 13;
activeManager[LineSite.AllocateOptions(31142)] = 14;
activeManager[LineSite.AllocateOptions(31155)] = 15;
activeManager[LineSite.AllocateOptions(31166)] = 16;
activeManager[LineSite.AllocateOptions(31175)] = 17;
activeManager[LineSite.AllocateOptions(31182)] = 18;
activeManager[LineSite.AllocateOptions(31189)] = 19;
activeManager[LineSite.AllocateOptions(31200)] = 20;
activeManager[LineSite.AllocateOptions(31209)] = 21;
activeManager[LineSite.AllocateOptions(31218)] = 22;
activeManager[LineSite.AllocateOptions(31225)] = 23;
activeManager[LineSite.AllocateOptions(31236)] = 24;
activeManager[LineSite.AllocateOptions(31247)] = 25;
activeManager[LineSite.AllocateOptions(31256)] = 26;
activeManager[LineSite.AllocateOptions(31267)] = 27;
activeManager[LineSite.AllocateOptions(31286)] = 28;
activeManager[LineSite.AllocateOptions(31295)] = 29;
activeManager[LineSite.AllocateOptions(31306)] = 30;
activeManager[LineSite.AllocateOptions(31321)] = 31;
activeManager[LineSite.AllocateOptions(31338)] = 32;
activeManager[LineSite.AllocateOptions(31343)] = 33;
activeManager[LineSite.AllocateOptions(31346)] = 34;
activeManager[LineSite.AllocateOptions(31349)] = 35;
activeManager[LineSite.AllocateOptions(31352)] = 36;
activeManager[LineSite.AllocateOptions(31355)] = 37;
activeManager[LineSite.AllocateOptions(31358)] = 38;
activeManager[LineSite.AllocateOptions(31361)] = 39;
// The argument 166 appears at value 40, as in wrapperCount. The short argument does not interrupt
// the run of values around it.
activeManager[LineSite.AllocateOptions(166)] = 40;
activeManager[LineSite.AllocateOptions(31364)] = 41;
activeManager[LineSite.AllocateOptions(31367)] = 42;
activeManager[LineSite.AllocateOptions(31370)] = 43;
activeManager[LineSite.AllocateOptions(31373)] = 44;
activeManager[LineSite.AllocateOptions(31376)] = 45;
activeManager[LineSite.AllocateOptions(31379)] = 46;
activeManager[LineSite.AllocateOptions(31382)] = 47;
activeManager[LineSite.AllocateOptions(31385)] = 48;
activeManager[LineSite.AllocateOptions(31388)] = 49;
activeManager[LineSite.AllocateOptions(31391)] = 50;
activeManager[LineSite.AllocateOptions(31394)] = 51;
activeManager[LineSite.AllocateOptions(31397)] = 52;
activeManager[LineSite.AllocateOptions(31400)] = 53;
activeManager[LineSite.AllocateOptions(163)] = 54;
activeManager[LineSite.AllocateOptions(31403)] = 55;
activeManager[LineSite.AllocateOptions(31406)] = 56;
activeManager[LineSite.AllocateOptions(31409)] = 57;
activeManager[LineSite.AllocateOptions(31412)] = 58;
activeManager[LineSite.AllocateOptions(31415)] = 59;
activeManager[LineSite.AllocateOptions(31438)] = 60;
activeManager[LineSite.AllocateOptions(31457)] = 61;
activeManager[LineSite.AllocateOptions(31482)] = 62;
activeManager[LineSite.AllocateOptions(31505)] = 63;
activeManager[LineSite.AllocateOptions(32229)] = 64;
activeManager[LineSite.AllocateOptions(31545)] = 65;
activeManager[LineSite.AllocateOptions(31548)] = 66;
activeManager[LineSite.AllocateOptions(31551)] = 67;
activeManager[LineSite.AllocateOptions(31554)] = 68;
activeManager[LineSite.AllocateOptions(31557)] = 69;
activeManager[LineSite.AllocateOptions(31560)] = 70;
activeManager[LineSite.AllocateOptions(31563)] = 71;
activeManager[LineSite.AllocateOptions(31566)] = 72;
activeManager[LineSite.AllocateOptions(31569)] = 73;
activeManager[LineSite.AllocateOptions(31572)] = 74;
activeManager[LineSite.AllocateOptions(31575)] = 75;
activeManager[LineSite.AllocateOptions(31578)] = 76;
activeManager[LineSite.AllocateOptions(31581)] = 77;
activeManager[LineSite.AllocateOptions(31584)] = 78;
activeManager[LineSite.AllocateOptions(31587)] = 79;
activeManager[LineSite.AllocateOptions(31590)] = 80;
activeManager[LineSite.AllocateOptions(31593)] = 81;
activeManager[LineSite.AllocateOptions(31596)] = 82;
activeManager[LineSite.AllocateOptions(31599)] = 83;
activeManager[LineSite.AllocateOptions(31602)] = 84;
activeManager[LineSite.AllocateOptions(31605)] = 85;
activeManager[LineSite.AllocateOptions(31608)] = 86;
activeManager[LineSite.AllocateOptions(31611)] = 87;
activeManager[LineSite.AllocateOptions(31614)] = 88;
activeManager[LineSite.AllocateOptions(31617)] = 89;
activeManager[LineSite.AllocateOptions(31620)] = 90;
activeManager[LineSite.AllocateOptions(31623)] = 91;
activeManager[LineSite.AllocateOptions(31642)] = 92;
activeManager[LineSite.AllocateOptions(31649)] = 93;
activeManager[LineSite.AllocateOptions(31670)] = 94;
// The argument 32041 again starts a run of repeated calls: values 95, 97, 109, 111, 112, 117 and
// 125. With overwriting writes, equal strings from those calls leave a single entry whose value is
// 125.
activeManager[LineSite.AllocateOptions(32041)] = 95;
activeManager[LineSite.AllocateOptions(38015)] = 96;
activeManager[LineSite.AllocateOptions(32041)] = 97;
activeManager[LineSite.AllocateOptions(32054)] = 98;
activeManager[LineSite.AllocateOptions(31762)] = 99;
activeManager[LineSite.AllocateOptions(32083)] = 100;
activeManager[LineSite.AllocateOptions(32164)] = 101;
activeManager[LineSite.AllocateOptions(31961)] = 102;
activeManager[LineSite.AllocateOptions(31974)] = 103;
activeManager[LineSite.AllocateOptions(32251)] = 104;
activeManager[LineSite.AllocateOptions(32181)] = 105;
activeManager[LineSite.AllocateOptions(33275)] = 106;
activeManager[LineSite.AllocateOptions(31882)] = 107;
activeManager[LineSite.AllocateOptions(32483)] = 108;
activeManager[LineSite.AllocateOptions(32041)] = 109;
activeManager[LineSite.AllocateOptions(33388)] = 110;
activeManager[LineSite.AllocateOptions(32041)] = 111;
activeManager[LineSite.AllocateOptions(32041)] = 112;
activeManager[LineSite.AllocateOptions(31526)] = 113;
activeManager[LineSite.AllocateOptions(31031)] = 114;
activeManager[LineSite.AllocateOptions(31830)] = 115;
activeManager[LineSite.AllocateOptions(32108)] = 116;
activeManager[LineSite.AllocateOptions(32041)] = 117;
activeManager[LineSite.AllocateOptions(31948)] = 118;
activeManager[LineSite.AllocateOptions(32416)] = 119;
activeManager[LineSite.AllocateOptions(32272)] = 120;
activeManager[LineSite.AllocateOptions(32636)] = 121;
activeManager[LineSite.AllocateOptions(33740)] = 122;
activeManager[LineSite.AllocateOptions(31909)] = 123;
activeManager[LineSite.AllocateOptions(32561)] = 124;
activeManager[LineSite.AllocateOptions(32041)] = 125;
activeManager[LineSite.AllocateOptions(33853)] = 126;
activeManager[LineSite.AllocateOptions(33369)] = 127;
activeManager[LineSite.AllocateOptions(31691)] = 128;
activeManager[LineSite.AllocateOptions(31712)] = 129;
activeManager[LineSite.AllocateOptions(31721)] = 130;
activeManager[LineSite.AllocateOptions(31790)] = 131;
activeManager[LineSite.AllocateOptions(31755)] = 132;
activeManager[LineSite.AllocateOptions(32741)] = 133;
activeManager[LineSite.AllocateOptions(31775)] = 134;
activeManager[LineSite.AllocateOptions(32326)] = 135;
activeManager[LineSite.AllocateOptions(32917)] = 136;
activeManager[LineSite.AllocateOptions(32434)] = 137;
activeManager[LineSite.AllocateOptions(31855)] = 138;
activeManager[LineSite.AllocateOptions(32610)] = 139;
// The argument 31129 repeats its earlier use at value 13. An equal string here moves that key to
// 140, matching the outcome in wrapperCount.
activeManager[LineSite.AllocateOptions(31129)] = 140;
activeManager[LineSite.AllocateOptions(32834)] = 141;
activeManager[LineSite.AllocateOptions(32283)] = 142;
activeManager[LineSite.AllocateOptions(32760)] = 143;
activeManager[LineSite.AllocateOptions(32677)] = 144;
activeManager[LineSite.AllocateOptions(32811)] = 145;
activeManager[LineSite.AllocateOptions(32890)] = 146;
activeManager[LineSite.AllocateOptions(32240)] = 147;
activeManager[LineSite.AllocateOptions(32631)] = 148;
activeManager[LineSite.AllocateOptions(32022)] = 149;
activeManager[LineSite.AllocateOptions(31993)] = 150;
activeManager[LineSite.AllocateOptions(32352)] = 151;
activeManager[LineSite.AllocateOptions(32587)] = 152;
activeManager[LineSite.AllocateOptions(32488)] = 153;
activeManager[LineSite.AllocateOptions(32135)] = 154;
activeManager[LineSite.AllocateOptions(32707)] = 155;
activeManager[LineSite.AllocateOptions(32662)] = 156;
activeManager[LineSite.AllocateOptions(32784)] = 157;
activeManager[LineSite.AllocateOptions(32204)] = 158;
activeManager[LineSite.AllocateOptions(32991)] = 159;
activeManager[LineSite.AllocateOptions(32936)] = 160;
activeManager[LineSite.AllocateOptions(32949)] = 161;
activeManager[LineSite.AllocateOptions(33015)] = 162;
activeManager[LineSite.AllocateOptions(32972)] = 163;
activeManager[LineSite.AllocateOptions(33004)] = 164;
activeManager[LineSite.AllocateOptions(32429)] = 165;
activeManager[LineSite.AllocateOptions(33028)] = 166;
activeManager[LineSite.AllocateOptions(33100)] = 167;
activeManager[LineSite.AllocateOptions(33045)] = 168;
activeManager[LineSite.AllocateOptions(33058)] = 169;
activeManager[LineSite.AllocateOptions(33081)] = 170;
activeManager[LineSite.AllocateOptions(33168)] = 171;
activeManager[LineSite.AllocateOptions(33113)] = 172;
activeManager[LineSite.AllocateOptions(33126)] = 173;
activeManager[LineSite.AllocateOptions(33149)] = 174;
activeManager[LineSite.AllocateOptions(32655)] = 175;
activeManager[LineSite.AllocateOptions(33181)] = 176;
activeManager[LineSite.AllocateOptions(33249)] = 177;
activeManager[LineSite.AllocateOptions(33194)] = 178;
activeManager[LineSite.AllocateOptions(33207)] = 179;
activeManager[LineSite.AllocateOptions(33262)] = 180;
activeManager[LineSite.AllocateOptions(33230)] = 181;
activeManager[LineSite.AllocateOptions(32873)] = 182;
activeManager[LineSite.AllocateOptions(32470)] = 183;
activeManager[LineSite.AllocateOptions(33343)] = 184;
activeManager[LineSite.AllocateOptions(33288)] = 185;
activeManager[LineSite.AllocateOptions(33301)] = 186;
activeManager[LineSite.AllocateOptions(33324)] = 187;
activeManager[LineSite.AllocateOptions(33356)] = 188;
activeManager[LineSite.AllocateOptions(32696)] = 189;
activeManager[LineSite.AllocateOptions(32566)] = 190;
activeManager[LineSite.AllocateOptions(33456)] = 191;
activeManager[LineSite.AllocateOptions(33401)] = 192;
activeManager[LineSite.AllocateOptions(33414)] = 193;
activeManager[LineSite.AllocateOptions(33480)] = 194;
activeManager[LineSite.AllocateOptions(33437)] = 195;
activeManager[LineSite.AllocateOptions(33469)] = 196;
activeManager[LineSite.AllocateOptions(32513)] = 197;
activeManager[LineSite.AllocateOptions(33493)] = 198;
activeManager[LineSite.AllocateOptions(33565)] = 199;
activeManager[LineSite.AllocateOptions(33510)] = 200;
activeManager[LineSite.AllocateOptions(33523)] = 201;
activeManager[LineSite.AllocateOptions(33546)] = 202;
activeManager[LineSite.AllocateOptions(33633)] = 203;
activeManager[LineSite.AllocateOptions(33578)] = 204;
activeManager[LineSite.AllocateOptions(33591)] = 205;
activeManager[LineSite.AllocateOptions(33614)] = 206;
activeManager[LineSite.AllocateOptions(32866)] = 207;
activeManager[LineSite.AllocateOptions(33646)] = 208;
activeManager[LineSite.AllocateOptions(33714)] = 209;
activeManager[LineSite.AllocateOptions(33659)] = 210;
activeManager[LineSite.AllocateOptions(33672)] = 211;
activeManager[LineSite.AllocateOptions(33727)] = 212;
activeManager[LineSite.AllocateOptions(33695)] = 213;
activeManager[LineSite.AllocateOptions(32728)] = 214;
activeManager[LineSite.AllocateOptions(32548)] = 215;
activeManager[LineSite.AllocateOptions(33808)] = 216;
activeManager[LineSite.AllocateOptions(33753)] = 217;
activeManager[LineSite.AllocateOptions(33766)] = 218;
activeManager[LineSite.AllocateOptions(33789)] = 219;
activeManager[LineSite.AllocateOptions(33821)] = 220;
activeManager[LineSite.AllocateOptions(32773)] = 221;
// This is the final write, value 222, completing the 223 writes. As with wrapperCount, the entry
// count drops below 223 by one for each write that reused an existing key.
activeManager[LineSite.AllocateOptions(33834)] = 222;
        }
    }
}
