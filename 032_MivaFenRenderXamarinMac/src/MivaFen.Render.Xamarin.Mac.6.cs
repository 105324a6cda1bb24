/*
 * Builds two static lookup tables that map strings returned by SelectionService.CloneDialog to
 * integer indexes from 0 to 222. ExtractWindow fills activeColor and DeployToolbar fills
 * namesLength, passing the same arguments in the same order, so once both have run a given key
 * yields the same index from either table. Each method creates a new Dictionary<string,int>,
 * stores it in its field before filling it, and then writes one entry per line through the
 * indexer, which replaces an existing key instead of throwing. Neither method reads the other's
 * table, so they can run in either order, and until a method runs its field keeps whatever it held
 * before.
 */
using System.Collections.Generic;

using MivaFen.Render.Xamarin.Mac;
namespace MivaFen.Render.Xamarin.Mac
{
    partial class IconTree : NodeFactory
    {
        /// <summary>
        /// Replaces activeColor with a fresh table of 223 indexer writes. Each value is the write's
        /// position in the sequence, not something computed from the CloneDialog argument. Calling
        /// this again discards the previous dictionary: anyone still holding a reference to the old
        /// instance keeps the old object, and only the field sees the new one. The dictionary uses
        /// the default string comparer, so lookups are ordinal and case-sensitive. A key that
        /// differs from a stored one only in letter case or in Unicode normalization will miss.
        /// </summary>
        static void ExtractWindow()
        {
            // The field is assigned before any entry is added, not after the table is complete.
            // Code reading activeColor while this method runs, or after a CloneDialog call throws
            // partway, sees a partly filled dictionary. If CloneDialog ever returned null, the
            // indexer would throw ArgumentNullException at that line and leave exactly that
            // partial state.
            activeColor = new Dictionary<string, int>();
            // Values start at 0 and rise by one per line, so the value matches the zero-based
            // position of the write. For example, the seventh write below stores 6. Keeping that
            // numbering intact matters when a line is inserted or removed, because later values do
            // not shift on their own.
            activeColor[SelectionService.CloneDialog (30922)] = 0;
            activeColor[SelectionService.CloneDialog (30933)] = 1;
            activeColor[SelectionService.CloneDialog (30946)] = 2;
            activeColor[SelectionService.CloneDialog (30963)] = 3;
            activeColor[SelectionService.CloneDialog (30984)] = 4;
            activeColor[SelectionService.CloneDialog (30997)] = 5;
            activeColor[SelectionService.CloneDialog (31012)] = 6;
            // The argument here breaks the otherwise rising run of arguments (31012 before, 31052
            // after), but the value still follows position and is 7. Argument order and value
            // order are independent throughout this table.
            activeColor[SelectionService.CloneDialog (31807)] = 7;
            activeColor[SelectionService.CloneDialog (31052)] = 8;
            activeColor[SelectionService.CloneDialog (31071)] = 9;
            activeColor[SelectionService.CloneDialog (31092)] = 10;
            activeColor[SelectionService.CloneDialog (31109)] = 11;
            activeColor[SelectionService.CloneDialog (31118)] = 12;
            activeColor[SelectionService.CloneDialog (31129)] = 13;
            activeColor[SelectionService.CloneDialog (31142)] = 14;
            activeColor[SelectionService.CloneDialog (31155)] = 15;
            activeColor[SelectionService.CloneDialog (31166)] = 16;
            activeColor[SelectionService.CloneDialog (31175)] = 17;
            activeColor[SelectionService.CloneDialog (31182)] = 18;
            activeColor[SelectionService.CloneDialog (31189)] = 19;
            activeColor[SelectionService.CloneDialog (31200)] = 20;
            activeColor[SelectionService.CloneDialog (31209)] = 21;
            activeColor[SelectionService.CloneDialog (31218)] = 22;
            activeColor[SelectionService.CloneDialog (31225)] = 23;
            activeColor[SelectionService.CloneDialog (31236)] = 24;
            activeColor[SelectionService.CloneDialog (31247)] = 25;
            activeColor[SelectionService.CloneDialog (31256)] = 26;
            activeColor[SelectionService.CloneDialog (31267)] = 27;
            activeColor[SelectionService.CloneDialog (31286)] = 28;
            activeColor[SelectionService.CloneDialog (31295)] = 29;
            activeColor[SelectionService.CloneDialog (31306)] = 30;
            activeColor[SelectionService.CloneDialog (31321)] = 31;
            activeColor[SelectionService.CloneDialog (31338)] = 32;
            activeColor[SelectionService.CloneDialog (31343)] = 33;
            activeColor[SelectionService.CloneDialog (31346)] = 34;
            activeColor[SelectionService.CloneDialog (31349)] = 35;
            activeColor[SelectionService.CloneDialog (31352)] = 36;
            activeColor[SelectionService.CloneDialog (31355)] = 37;
            activeColor[SelectionService.CloneDialog (31358)] = 38;
            activeColor[SelectionService.CloneDialog (31361)] = 39;
            // Two arguments in this sequence, 166 here and 163 further down, lie far outside the
            // 30922 to 33853 span of the rest. They are keyed and numbered like every other line,
            // 40 here.
            activeColor[SelectionService.CloneDialog (166)] = 40;
            activeColor[SelectionService.CloneDialog (31364)] = 41;
            activeColor[SelectionService.CloneDialog (31367)] = 42;
            activeColor[SelectionService.CloneDialog (31370)] = 43;
            activeColor[SelectionService.CloneDialog (31373)] = 44;
            activeColor[SelectionService.CloneDialog (31376)] = 45;
            activeColor[SelectionService.CloneDialog (31379)] = 46;
            activeColor[SelectionService.CloneDialog (31382)] = 47;
            activeColor[SelectionService.CloneDialog (31385)] = 48;
            activeColor[SelectionService.CloneDialog (31388)] = 49;
            activeColor[SelectionService.CloneDialog (31391)] = 50;
            activeColor[SelectionService.CloneDialog (31394)] = 51;
            activeColor[SelectionService.CloneDialog (31397)] = 52;
            activeColor[SelectionService.CloneDialog (31400)] = 53;
            // Second of the two small arguments; it gets value 54 purely from its position.
            activeColor[SelectionService.CloneDialog (163)] = 54;
            activeColor[SelectionService.CloneDialog (31403)] = 55;
            activeColor[SelectionService.CloneDialog (31406)] = 56;
            activeColor[SelectionService.CloneDialog (31409)] = 57;
            activeColor[SelectionService.CloneDialog (31412)] = 58;
            activeColor[SelectionService.CloneDialog (31415)] = 59;
            activeColor[SelectionService.CloneDialog (31438)] = 60;
            activeColor[SelectionService.CloneDialog (31457)] = 61;
            activeColor[SelectionService.CloneDialog (31482)] = 62;
            activeColor[SelectionService.CloneDialog (31505)] = 63;
            // Another out-of-order argument within an otherwise rising run; the value is still 64
            // by position.
            activeColor[SelectionService.CloneDialog (32229)] = 64;
            activeColor[SelectionService.CloneDialog (31545)] = 65;
            activeColor[SelectionService.CloneDialog (31548)] = 66;
            activeColor[SelectionService.CloneDialog (31551)] = 67;
            activeColor[SelectionService.CloneDialog (31554)] = 68;
            activeColor[SelectionService.CloneDialog (31557)] = 69;
            activeColor[SelectionService.CloneDialog (31560)] = 70;
            activeColor[SelectionService.CloneDialog (31563)] = 71;
            activeColor[SelectionService.CloneDialog (31566)] = 72;
            activeColor[SelectionService.CloneDialog (31569)] = 73;
            activeColor[SelectionService.CloneDialog (31572)] = 74;
            activeColor[SelectionService.CloneDialog (31575)] = 75;
            activeColor[SelectionService.CloneDialog (31578)] = 76;
            activeColor[SelectionService.CloneDialog (31581)] = 77;
            activeColor[SelectionService.CloneDialog (31584)] = 78;
            activeColor[SelectionService.CloneDialog (31587)] = 79;
            activeColor[SelectionService.CloneDialog (31590)] = 80;
            activeColor[SelectionService.CloneDialog (31593)] = 81;
            activeColor[SelectionService.CloneDialog (31596)] = 82;
            activeColor[SelectionService.CloneDialog (31599)] = 83;
            activeColor[SelectionService.CloneDialog (31602)] = 84;
            activeColor[SelectionService.CloneDialog (31605)] = 85;
            activeColor[SelectionService.CloneDialog (31608)] = 86;
            activeColor[SelectionService.CloneDialog (31611)] = 87;
            activeColor[SelectionService.CloneDialog (31614)] = 88;
            activeColor[SelectionService.CloneDialog (31617)] = 89;
            activeColor[SelectionService.CloneDialog (31620)] = 90;
            activeColor[SelectionService.CloneDialog (31623)] = 91;
            activeColor[SelectionService.CloneDialog (31642)] = 92;
            activeColor[SelectionService.CloneDialog (31649)] = 93;
            activeColor[SelectionService.CloneDialog (31670)] = 94;
            // From here on the argument 32041 recurs: at values 95, 97, 109, 111, 112, 117 and
            // 125. If CloneDialog returns equal strings for equal arguments, each later write
            // overwrites this one, because the indexer replaces rather than throws. In that case
            // the key ends up mapped to 125, and none of 95, 97, 109, 111, 112 or 117 is reachable
            // through it.
            activeColor[SelectionService.CloneDialog (32041)] = 95;
            // The largest argument in the table, 38015, sits between two writes for 32041. Its
            // value is 96 by position like the rest.
            activeColor[SelectionService.CloneDialog (38015)] = 96;
            // Second write for argument 32041. If it yields the same string as two lines above,
            // the stored value moves from 95 to 97, and the dictionary count does not grow.
            activeColor[SelectionService.CloneDialog (32041)] = 97;
            activeColor[SelectionService.CloneDialog (32054)] = 98;
            activeColor[SelectionService.CloneDialog (31762)] = 99;
            activeColor[SelectionService.CloneDialog (32083)] = 100;
            activeColor[SelectionService.CloneDialog (32164)] = 101;
            activeColor[SelectionService.CloneDialog (31961)] = 102;
            activeColor[SelectionService.CloneDialog (31974)] = 103;
            activeColor[SelectionService.CloneDialog (32251)] = 104;
            activeColor[SelectionService.CloneDialog (32181)] = 105;
            activeColor[SelectionService.CloneDialog (33275)] = 106;
            activeColor[SelectionService.CloneDialog (31882)] = 107;
            activeColor[SelectionService.CloneDialog (32483)] = 108;
            // Third write for 32041; under equal strings the stored value becomes 109.
            activeColor[SelectionService.CloneDialog (32041)] = 109;
            activeColor[SelectionService.CloneDialog (33388)] = 110;
            // Fourth write for 32041, changing the stored value to 111 if the key matches.
            activeColor[SelectionService.CloneDialog (32041)] = 111;
            // Fifth write for 32041, immediately after the fourth; the stored value would become
            // 112.
            activeColor[SelectionService.CloneDialog (32041)] = 112;
            activeColor[SelectionService.CloneDialog (31526)] = 113;
            // The argument 31031 lies in the low range near the start of the table but is placed
            // here, so it gets value 114 rather than a low index.
            activeColor[SelectionService.CloneDialog (31031)] = 114;
            activeColor[SelectionService.CloneDialog (31830)] = 115;
            activeColor[SelectionService.CloneDialog (32108)] = 116;
            // Sixth write for 32041; the stored value would become 117.
            activeColor[SelectionService.CloneDialog (32041)] = 117;
            activeColor[SelectionService.CloneDialog (31948)] = 118;
            activeColor[SelectionService.CloneDialog (32416)] = 119;
            activeColor[SelectionService.CloneDialog (32272)] = 120;
            activeColor[SelectionService.CloneDialog (32636)] = 121;
            activeColor[SelectionService.CloneDialog (33740)] = 122;
            activeColor[SelectionService.CloneDialog (31909)] = 123;
            activeColor[SelectionService.CloneDialog (32561)] = 124;
            // Last write for 32041 in this method. With equal strings this is the value that
            // survives, so a lookup of that key returns 125. Moving or deleting this line changes
            // the result to the value of the previous surviving write.
            activeColor[SelectionService.CloneDialog (32041)] = 125;
            activeColor[SelectionService.CloneDialog (33853)] = 126;
            activeColor[SelectionService.CloneDialog (33369)] = 127;
            activeColor[SelectionService.CloneDialog (31691)] = 128;
            activeColor[SelectionService.CloneDialog (31712)] = 129;
            activeColor[SelectionService.CloneDialog (31721)] = 130;
            activeColor[SelectionService.CloneDialog (31790)] = 131;
            activeColor[SelectionService.CloneDialog (31755)] = 132;
            activeColor[SelectionService.CloneDialog (32741)] = 133;
            activeColor[SelectionService.CloneDialog (31775)] = 134;
            activeColor[SelectionService.CloneDialog (32326)] = 135;
            activeColor[SelectionService.CloneDialog (32917)] = 136;
            activeColor[SelectionService.CloneDialog (32434)] = 137;
            activeColor[SelectionService.CloneDialog (31855)] = 138;
            activeColor[SelectionService.CloneDialog (32610)] = 139;
            // The argument 31129 was already written with value 13 near the start. If CloneDialog
            // gives the same string both times, this overwrite leaves the key mapped to 140, so a
            // lookup returns 140 and no key maps to 13.
            activeColor[SelectionService.CloneDialog (31129)] = 140;
            activeColor[SelectionService.CloneDialog (32834)] = 141;
            activeColor[SelectionService.CloneDialog (32283)] = 142;
            activeColor[SelectionService.CloneDialog (32760)] = 143;
            activeColor[SelectionService.CloneDialog (32677)] = 144;
            activeColor[SelectionService.CloneDialog (32811)] = 145;
            activeColor[SelectionService.CloneDialog (32890)] = 146;
            activeColor[SelectionService.CloneDialog (32240)] = 147;
            activeColor[SelectionService.CloneDialog (32631)] = 148;
            activeColor[SelectionService.CloneDialog (32022)] = 149;
            activeColor[SelectionService.CloneDialog (31993)] = 150;
            activeColor[SelectionService.CloneDialog (32352)] = 151;
            activeColor[SelectionService.CloneDialog (32587)] = 152;
            activeColor[SelectionService.CloneDialog (32488)] = 153;
            activeColor[SelectionService.CloneDialog (32135)] = 154;
            activeColor[SelectionService.CloneDialog (32707)] = 155;
            activeColor[SelectionService.CloneDialog (32662)] = 156;
            activeColor[SelectionService.CloneDialog (32784)] = 157;
            activeColor[SelectionService.CloneDialog (32204)] = 158;
            activeColor[SelectionService.CloneDialog (32991)] = 159;
            activeColor[SelectionService.CloneDialog (32936)] = 160;
            activeColor[SelectionService.CloneDialog (32949)] = 161;
            activeColor[SelectionService.CloneDialog (33015)] = 162;
            activeColor[SelectionService.CloneDialog (32972)] = 163;
            activeColor[SelectionService.CloneDialog (33004)] = 164;
            activeColor[SelectionService.CloneDialog (32429)] = 165;
            activeColor[SelectionService.CloneDialog (33028)] = 166;
            activeColor[SelectionService.CloneDialog (33100)] = 167;
            activeColor[SelectionService.CloneDialog (33045)] = 168;
            activeColor[SelectionService.CloneDialog (33058)] = 169;
            activeColor[SelectionService.CloneDialog (33081)] = 170;
            activeColor[SelectionService.CloneDialog (33168)] = 171;
            activeColor[SelectionService.CloneDialog (33113)] = 172;
            activeColor[SelectionService.CloneDialog (33126)] = 173;
            activeColor[SelectionService.CloneDialog (33149)] = 174;
            activeColor[SelectionService.CloneDialog (32655)] = 175;
            activeColor[SelectionService.CloneDialog (33181)] = 176;
            activeColor[SelectionService.CloneDialog (33249)] = 177;
            activeColor[SelectionService.CloneDialog (33194)] = 178;
            activeColor[SelectionService.CloneDialog (33207)] = 179;
            activeColor[SelectionService.CloneDialog (33262)] = 180;
            activeColor[SelectionService.CloneDialog (33230)] = 181;
            activeColor[SelectionService.CloneDialog (32873)] = 182;
            activeColor[SelectionService.CloneDialog (32470)] = 183;
            activeColor[SelectionService.CloneDialog (33343)] = 184;
            activeColor[SelectionService.CloneDialog (33288)] = 185;
            activeColor[SelectionService.CloneDialog (33301)] = 186;
            activeColor[SelectionService.CloneDialog (33324)] = 187;
            activeColor[SelectionService.CloneDialog (33356)] = 188;
            activeColor[SelectionService.CloneDialog (32696)] = 189;
            activeColor[SelectionService.CloneDialog (32566)] = 190;
            activeColor[SelectionService.CloneDialog (33456)] = 191;
            activeColor[SelectionService.CloneDialog (33401)] = 192;
            activeColor[SelectionService.CloneDialog (33414)] = 193;
            activeColor[SelectionService.CloneDialog (33480)] = 194;
            activeColor[SelectionService.CloneDialog (33437)] = 195;
            activeColor[SelectionService.CloneDialog (33469)] = 196;
            activeColor[SelectionService.CloneDialog (32513)] = 197;
            activeColor[SelectionService.CloneDialog (33493)] = 198;
            activeColor[SelectionService.CloneDialog (33565)] = 199;
            activeColor[SelectionService.CloneDialog (33510)] = 200;
            activeColor[SelectionService.CloneDialog (33523)] = 201;
            activeColor[SelectionService.CloneDialog (33546)] = 202;
            activeColor[SelectionService.CloneDialog (33633)] = 203;
            activeColor[SelectionService.CloneDialog (33578)] = 204;
            activeColor[SelectionService.CloneDialog (33591)] = 205;
            activeColor[SelectionService.CloneDialog (33614)] = 206;
            activeColor[SelectionService.CloneDialog (32866)] = 207;
            activeColor[SelectionService.CloneDialog (33646)] = 208;
            activeColor[SelectionService.CloneDialog (33714)] = 209;
            activeColor[SelectionService.CloneDialog (33659)] = 210;
            activeColor[SelectionService.CloneDialog (33672)] = 211;
            activeColor[SelectionService.CloneDialog (33727)] = 212;
            activeColor[SelectionService.CloneDialog (33695)] = 213;
            activeColor[SelectionService.CloneDialog (32728)] = 214;
            activeColor[SelectionService.CloneDialog (32548)] = 215;
            activeColor[SelectionService.CloneDialog (33808)] = 216;
            activeColor[SelectionService.CloneDialog (33753)] = 217;
            activeColor[SelectionService.CloneDialog (33766)] = 218;
            activeColor[SelectionService.CloneDialog (33789)] = 219;
            activeColor[SelectionService.CloneDialog (33821)] = 220;
            activeColor[SelectionService.CloneDialog (32773)] = 221;
            // Final write, value 222, ends 223 writes in total (0 through 222). The dictionary's
            // Count is 223 only if every call returned a distinct string. With the repeated
            // arguments above producing equal strings it would be 216: six extra writes for 32041
            // and one for 31129.
            activeColor[SelectionService.CloneDialog (33834)] = 222;
        }

        /// <summary>
        /// Builds namesLength with exactly the same argument-to-value pairs, in the same order, as
        /// ExtractWindow builds activeColor. Replacement on duplicate keys, the ordinal comparer
        /// and the partial-state behaviour are therefore identical. Keeping the two tables equal
        /// requires changing both methods together. An edit to only one makes the same key return
        /// different indexes from activeColor and namesLength.
        /// </summary>
        static void DeployToolbar()
        {
            // As in ExtractWindow, the new dictionary is published to the field before it is
            // filled. Concurrent readers, or a failing CloneDialog call, can leave namesLength
            // observed in a partly built state. No lock is taken around the assignment or the
            // writes.
            namesLength = new Dictionary<string, int>();
            // Value numbering starts at 0 and follows line position, matching the first entry of
            // activeColor for the same argument.
            namesLength[SelectionService.CloneDialog (30922)] = 0;
            namesLength[SelectionService.CloneDialog (30933)] = 1;
            namesLength[SelectionService.CloneDialog (30946)] = 2;
            namesLength[SelectionService.CloneDialog (30963)] = 3;
            namesLength[SelectionService.CloneDialog (30984)] = 4;
            namesLength[SelectionService.CloneDialog (30997)] = 5;
            namesLength[SelectionService.CloneDialog (31012)] = 6;
            // Same out-of-order argument as in the other table, again given value 7 by position.
            namesLength[SelectionService.CloneDialog (31807)] = 7;
            namesLength[SelectionService.CloneDialog (31052)] = 8;
            namesLength[SelectionService.CloneDialog (31071)] = 9;
            namesLength[SelectionService.CloneDialog (31092)] = 10;
            namesLength[SelectionService.CloneDialog (31109)] = 11;
            namesLength[SelectionService.CloneDialog (31118)] = 12;
            namesLength[SelectionService.CloneDialog (31129)] = 13;
            namesLength[SelectionService.CloneDialog (31142)] = 14;
            namesLength[SelectionService.CloneDialog (31155)] = 15;
            namesLength[SelectionService.CloneDialog (31166)] = 16;
            namesLength[SelectionService.CloneDialog (31175)] = 17;
            namesLength[SelectionService.CloneDialog (31182)] = 18;
            namesLength[SelectionService.CloneDialog (31189)] = 19;
            namesLength[SelectionService.CloneDialog (31200)] = 20;
            namesLength[SelectionService.CloneDialog (31209)] = 21;
            namesLength[SelectionService.CloneDialog (31218)] = 22;
            namesLength[SelectionService.CloneDialog (31225)] = 23;
            namesLength[SelectionService.CloneDialog (31236)] = 24;
            namesLength[SelectionService.CloneDialog (31247)] = 25;
            namesLength[SelectionService.CloneDialog (31256)] = 26;
            namesLength[SelectionService.CloneDialog (31267)] = 27;
            namesLength[SelectionService.CloneDialog (31286)] = 28;
            namesLength[SelectionService.CloneDialog (31295)] = 29;
            namesLength[SelectionService.CloneDialog (31306)] = 30;
            namesLength[SelectionService.CloneDialog (31321)] = 31;
            namesLength[SelectionService.CloneDialog (31338)] = 32;
            namesLength[SelectionService.CloneDialog (31343)] = 33;
            namesLength[SelectionService.CloneDialog (31346)] = 34;
            namesLength[SelectionService.CloneDialog (31349)] = 35;
            namesLength[SelectionService.CloneDialog (31352)] = 36;
            namesLength[SelectionService.CloneDialog (31355)] = 37;
            namesLength[SelectionService.CloneDialog (31358)] = 38;
            namesLength[SelectionService.CloneDialog (31361)] = 39;
            // One of the two small arguments, 166, with value 40, the same as in activeColor.
            namesLength[SelectionService.CloneDialog (166)] = 40;
            namesLength[SelectionService.CloneDialog (31364)] = 41;
            namesLength[SelectionService.CloneDialog (31367)] = 42;
            namesLength[SelectionService.CloneDialog (31370)] = 43;
            namesLength[SelectionService.CloneDialog (31373)] = 44;
            namesLength[SelectionService.CloneDialog (31376)] = 45;
            namesLength[SelectionService.CloneDialog (31379)] = 46;
            namesLength[SelectionService.CloneDialog (31382)] = 47;
            namesLength[SelectionService.CloneDialog (31385)] = 48;
            namesLength[SelectionService.CloneDialog (31388)] = 49;
            namesLength[SelectionService.CloneDialog (31391)] = 50;
            namesLength[SelectionService.CloneDialog (31394)] = 51;
            namesLength[SelectionService.CloneDialog (31397)] = 52;
            namesLength[SelectionService.CloneDialog (31400)] = 53;
            // The other small argument, 163, with value 54, matching activeColor.
            namesLength[SelectionService.CloneDialog (163)] = 54;
            namesLength[SelectionService.CloneDialog (31403)] = 55;
            namesLength[SelectionService.CloneDialog (31406)] = 56;
            namesLength[SelectionService.CloneDialog (31409)] = 57;
            namesLength[SelectionService.CloneDialog (31412)] = 58;
            namesLength[SelectionService.CloneDialog (31415)] = 59;
            namesLength[SelectionService.CloneDialog (31438)] = 60;
            namesLength[SelectionService.CloneDialog (31457)] = 61;
            namesLength[SelectionService.CloneDialog (31482)] = 62;
            namesLength[SelectionService.CloneDialog (31505)] = 63;
            namesLength[SelectionService.CloneDialog (32229)] = 64;
            namesLength[SelectionService.CloneDialog (31545)] = 65;
            namesLength[SelectionService.CloneDialog (31548)] = 66;
            namesLength[SelectionService.CloneDialog (31551)] = 67;
            namesLength[SelectionService.CloneDialog (31554)] = 68;
            namesLength[SelectionService.CloneDialog (31557)] = 69;
            namesLength[SelectionService.CloneDialog (31560)] = 70;
            namesLength[SelectionService.CloneDialog (31563)] = 71;
            namesLength[SelectionService.CloneDialog (31566)] = 72;
            namesLength[SelectionService.CloneDialog (31569)] = 73;
            namesLength[SelectionService.CloneDialog (31572)] = 74;
            namesLength[SelectionService.CloneDialog (31575)] = 75;
            namesLength[SelectionService.CloneDialog (31578)] = 76;
            namesLength[SelectionService.CloneDialog (31581)] = 77;
            namesLength[SelectionService.CloneDialog (31584)] = 78;
            namesLength[SelectionService.CloneDialog (31587)] = 79;
            namesLength[SelectionService.CloneDialog (31590)] = 80;
            namesLength[SelectionService.CloneDialog (31593)] = 81;
            namesLength[SelectionService.CloneDialog (31596)] = 82;
            namesLength[SelectionService.CloneDialog (31599)] = 83;
            namesLength[SelectionService.CloneDialog (31602)] = 84;
            namesLength[SelectionService.CloneDialog (31605)] = 85;
            namesLength[SelectionService.CloneDialog (31608)] = 86;
            namesLength[SelectionService.CloneDialog (31611)] = 87;
            namesLength[SelectionService.CloneDialog (31614)] = 88;
            namesLength[SelectionService.CloneDialog (31617)] = 89;
            namesLength[SelectionService.CloneDialog (31620)] = 90;
            namesLength[SelectionService.CloneDialog (31623)] = 91;
            namesLength[SelectionService.CloneDialog (31642)] = 92;
            namesLength[SelectionService.CloneDialog (31649)] = 93;
            namesLength[SelectionService.CloneDialog (31670)] = 94;
            // First of seven writes for argument 32041 (95, 97, 109, 111, 112, 117, 125), the same
            // sequence as in ExtractWindow. If the strings are equal, only the last write, value
            // 125, survives.
            namesLength[SelectionService.CloneDialog (32041)] = 95;
            namesLength[SelectionService.CloneDialog (38015)] = 96;
            // Second write for 32041. Under equal strings it replaces 95 with 97 without adding an
            // entry.
            namesLength[SelectionService.CloneDialog (32041)] = 97;
            namesLength[SelectionService.CloneDialog (32054)] = 98;
            namesLength[SelectionService.CloneDialog (31762)] = 99;
            namesLength[SelectionService.CloneDialog (32083)] = 100;
            namesLength[SelectionService.CloneDialog (32164)] = 101;
            namesLength[SelectionService.CloneDialog (31961)] = 102;
            namesLength[SelectionService.CloneDialog (31974)] = 103;
            namesLength[SelectionService.CloneDialog (32251)] = 104;
            namesLength[SelectionService.CloneDialog (32181)] = 105;
            namesLength[SelectionService.CloneDialog (33275)] = 106;
            namesLength[SelectionService.CloneDialog (31882)] = 107;
            namesLength[SelectionService.CloneDialog (32483)] = 108;
            // Third write for 32041, value 109; earlier values for this key would be overwritten.
            namesLength[SelectionService.CloneDialog (32041)] = 109;
            namesLength[SelectionService.CloneDialog (33388)] = 110;
            // Fourth write for 32041, value 111.
            namesLength[SelectionService.CloneDialog (32041)] = 111;
            // Fifth write for 32041, value 112, directly after the fourth.
            namesLength[SelectionService.CloneDialog (32041)] = 112;
            namesLength[SelectionService.CloneDialog (31526)] = 113;
            namesLength[SelectionService.CloneDialog (31031)] = 114;
            namesLength[SelectionService.CloneDialog (31830)] = 115;
            namesLength[SelectionService.CloneDialog (32108)] = 116;
            // Sixth write for 32041, value 117.
            namesLength[SelectionService.CloneDialog (32041)] = 117;
            namesLength[SelectionService.CloneDialog (31948)] = 118;
            namesLength[SelectionService.CloneDialog (32416)] = 119;
            namesLength[SelectionService.CloneDialog (32272)] = 120;
            namesLength[SelectionService.CloneDialog (32636)] = 121;
            namesLength[SelectionService.CloneDialog (33740)] = 122;
            namesLength[SelectionService.CloneDialog (31909)] = 123;
            namesLength[SelectionService.CloneDialog (32561)] = 124;
            // Final write for 32041 in this table. A lookup of that key returns 125 when all seven
            // calls produce the same string, matching activeColor.
            namesLength[SelectionService.CloneDialog (32041)] = 125;
            namesLength[SelectionService.CloneDialog (33853)] = 126;
            namesLength[SelectionService.CloneDialog (33369)] = 127;
            namesLength[SelectionService.CloneDialog (31691)] = 128;
            namesLength[SelectionService.CloneDialog (31712)] = 129;
            namesLength[SelectionService.CloneDialog (31721)] = 130;
            namesLength[SelectionService.CloneDialog (31790)] = 131;
            namesLength[SelectionService.CloneDialog (31755)] = 132;
            namesLength[SelectionService.CloneDialog (32741)] = 133;
            namesLength[SelectionService.CloneDialog (31775)] = 134;
            namesLength[SelectionService.CloneDialog (32326)] = 135;
            namesLength[SelectionService.CloneDialog (32917)] = 136;
            namesLength[SelectionService.CloneDialog (32434)] = 137;
            namesLength[SelectionService.CloneDialog (31855)] = 138;
            namesLength[SelectionService.CloneDialog (32610)] = 139;
            // Second write for argument 31129, first written with value 13. With equal strings the
            // key ends at 140, exactly as in activeColor, so the two tables still agree for it.
            namesLength[SelectionService.CloneDialog (31129)] = 140;
            namesLength[SelectionService.CloneDialog (32834)] = 141;
            namesLength[SelectionService.CloneDialog (32283)] = 142;
            namesLength[SelectionService.CloneDialog (32760)] = 143;
            namesLength[SelectionService.CloneDialog (32677)] = 144;
            namesLength[SelectionService.CloneDialog (32811)] = 145;
            namesLength[SelectionService.CloneDialog (32890)] = 146;
            namesLength[SelectionService.CloneDialog (32240)] = 147;
            namesLength[SelectionService.CloneDialog (32631)] = 148;
            namesLength[SelectionService.CloneDialog (32022)] = 149;
            namesLength[SelectionService.CloneDialog (31993)] = 150;
            namesLength[SelectionService.CloneDialog (32352)] = 151;
            namesLength[SelectionService.CloneDialog (32587)] = 152;
            namesLength[SelectionService.CloneDialog (32488)] = 153;
            namesLength[SelectionService.CloneDialog (32135)] = 154;
            namesLength[SelectionService.CloneDialog (32707)] = 155;
            namesLength[SelectionService.CloneDialog (32662)] = 156;
            namesLength[SelectionService.CloneDialog (32784)] = 157;
            namesLength[SelectionService.CloneDialog (32204)] = 158;
            namesLength[SelectionService.CloneDialog (32991)] = 159;
            namesLength[SelectionService.CloneDialog (32936)] = 160;
            namesLength[SelectionService.CloneDialog (32949)] = 161;
            namesLength[SelectionService.CloneDialog (33015)] = 162;
            namesLength[SelectionService.CloneDialog (32972)] = 163;
            namesLength[SelectionService.CloneDialog (33004)] = 164;
            namesLength[SelectionService.CloneDialog (32429)] = 165;
            namesLength[SelectionService.CloneDialog (33028)] = 166;
            namesLength[SelectionService.CloneDialog (33100)] = 167;
            namesLength[SelectionService.CloneDialog (33045)] = 168;
            namesLength[SelectionService.CloneDialog (33058)] = 169;
            namesLength[SelectionService.CloneDialog (33081)] = 170;
            namesLength[SelectionService.CloneDialog (33168)] = 171;
            namesLength[SelectionService.CloneDialog (33113)] = 172;
            namesLength[SelectionService.CloneDialog (33126)] = 173;
            namesLength[SelectionService.CloneDialog (33149)] = 174;
            namesLength[SelectionService.CloneDialog (32655)] = 175;
            namesLength[SelectionService.CloneDialog (33181)] = 176;
            namesLength[SelectionService.CloneDialog (33249)] = 177;
            namesLength[SelectionService.CloneDialog (33194)] = 178;
            namesLength[SelectionService.CloneDialog (33207)] = 179;
            namesLength[SelectionService.CloneDialog (33262)] = 180;
            namesLength[SelectionService.CloneDialog (33230)] = 181;
            namesLength[SelectionService.CloneDialog (32873)] = 182;
            namesLength[SelectionService.CloneDialog (32470)] = 183;
            namesLength[SelectionService.CloneDialog (33343)] = 184;
            namesLength[SelectionService.CloneDialog (33288)] = 185;
            namesLength[SelectionService.CloneDialog (33301)] = 186;
            namesLength[SelectionService.CloneDialog (33324)] = 187;
            namesLength[SelectionService.CloneDialog (33356)] = 188;
            namesLength[SelectionService.CloneDialog (32696)] = 189;
            namesLength[SelectionService.CloneDialog (32566)] = 190;
            namesLength[SelectionService.CloneDialog (33456)] = 191;
            namesLength[SelectionService.CloneDialog (33401)] = 192;
            namesLength[SelectionService.CloneDialog (33414)] = 193;
            namesLength[SelectionService.CloneDialog (33480)] = 194;
            namesLength[SelectionService.CloneDialog (33437)] = 195;
            namesLength[SelectionService.CloneDialog (33469)] = 196;
            namesLength[SelectionService.CloneDialog (32513)] = 197;
            namesLength[SelectionService.CloneDialog (33493)] = 198;
            namesLength[SelectionService.CloneDialog (33565)] = 199;
            namesLength[SelectionService.CloneDialog (33510)] = 200;
            namesLength[SelectionService.CloneDialog (33523)] = 201;
            namesLength[SelectionService.CloneDialog (33546)] = 202;
            namesLength[SelectionService.CloneDialog (33633)] = 203;
            namesLength[SelectionService.CloneDialog (33578)] = 204;
            namesLength[SelectionService.CloneDialog (33591)] = 205;
            namesLength[SelectionService.CloneDialog (33614)] = 206;
            namesLength[SelectionService.CloneDialog (32866)] = 207;
            namesLength[SelectionService.CloneDialog (33646)] = 208;
            namesLength[SelectionService.CloneDialog (33714)] = 209;
            namesLength[SelectionService.CloneDialog (33659)] = 210;
            namesLength[SelectionService.CloneDialog (33672)] = 211;
            namesLength[SelectionService.CloneDialog (33727)] = 212;
            namesLength[SelectionService.CloneDialog (33695)] = 213;
            namesLength[SelectionService.CloneDialog (32728)] = 214;
            namesLength[SelectionService.CloneDialog (32548)] = 215;
            namesLength[SelectionService.CloneDialog (33808)] = 216;
            namesLength[SelectionService.CloneDialog (33753)] = 217;
            namesLength[SelectionService.CloneDialog (33766)] = 218;
            namesLength[SelectionService.CloneDialog (33789)] = 219;
            namesLength[SelectionService.CloneDialog (33821)] = 220;
            namesLength[SelectionService.CloneDialog (32773)] = 221;
            // Last of the 223 writes, value 222. The entry count and the surviving value for each
            // key follow the same arithmetic as in ExtractWindow, because the argument sequence is
            // identical.
            namesLength[SelectionService.CloneDialog (33834)] = 222;
        }
    }
}
