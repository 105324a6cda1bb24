/*
 * Builds a static lookup from strings to sequential integer positions, and gives each new instance
 * two fixed numeric settings. The constructor only assigns the values 2048 and 256 to members
 * declared elsewhere in the partial class or its base. CleanSolution replaces the shared
 * dataLength dictionary with a fresh one. It fills it by calling LineSite.AllocateOptions once per
 * entry and storing the running position 0 through 222. Because it writes through the indexer, a
 * key produced more than once keeps only its last position. Code that reads dataLength sees the
 * table as it stands after the most recent call.
 */
using System.Collections.Generic;

using MivaFen.Primitives;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TextFileStream : ProjectManager
    {
        /// <summary>
        /// The implicit parameterless base constructor of ProjectManager runs before these
        /// assignments, so any value the base sets for these members is overwritten here. Every
        /// instance starts with the same two values, and nothing in this constructor touches the
        /// static dataLength table.
        /// </summary>
        internal TextFileStream()
        {
            // The literal is stored as is, with no check or scaling. Changing it changes the
            // starting value for every instance built through this constructor.
            captionCollection = 2048;
            // Assigned after the previous member, but the two assignments are independent, so
            // their order does not matter here.
            ListProcess = 256;
        }

        /// <summary>
        /// Static and parameterless, so the table it builds belongs to the type, not to any
        /// instance, and is rebuilt in full on every call. A new Dictionary is created first and
        /// all 223 indexer writes go into it in source order. The position stored with each key
        /// equals its place in that sequence, unless a later write reuses the same key.
        /// </summary>
        static void CleanSolution()
        {
            // Assigning a new dictionary drops every entry from any earlier call instead of
            // merging with them. It uses the default string comparer, so keys match by ordinal,
            // case-sensitive equality.
            dataLength = new Dictionary<string, int>();
            // Each key is whatever string LineSite.AllocateOptions returns for the argument, and
            // the value is this write's position in the sequence, starting at 0. The indexer
            // setter adds a missing key or overwrites an existing one and never throws on a
            // repeat. A null result would make the setter throw ArgumentNullException and stop the
            // fill, leaving the later entries unwritten.
            dataLength[LineSite.AllocateOptions(30922)] = 0;
            dataLength[LineSite.AllocateOptions(30933)] = 1;
            dataLength[LineSite.AllocateOptions(30946)] = 2;
            dataLength[LineSite.AllocateOptions(30963)] = 3;
            dataLength[LineSite.AllocateOptions(30984)] = 4;
            dataLength[LineSite.AllocateOptions(30997)] = 5;
            dataLength[LineSite.AllocateOptions(31012)] = 6;
            dataLength[LineSite.AllocateOptions(31807)] = 7;
            dataLength[LineSite.AllocateOptions(31052)] = 8;
            dataLength[LineSite.AllocateOptions(31071)] = 9;
            dataLength[LineSite.AllocateOptions(31092)] = 10;
            dataLength[LineSite.AllocateOptions(31109)] = 11;
            dataLength[LineSite.AllocateOptions(31118)] = 12;
            // The argument 31129 appears again further down, where it is written with 140. If
            // equal arguments yield equal strings, the key ends with 140, and no key is left
            // mapping to 13.
            dataLength[LineSite.AllocateOptions(31129)] = 13;
            dataLength[LineSite.AllocateOptions(31142)] = 14;
            dataLength[LineSite.AllocateOptions(31155)] = 15;
            dataLength[LineSite.AllocateOptions(31166)] = 16;
            dataLength[LineSite.AllocateOptions(31175)] = 17;
            dataLength[LineSite.AllocateOptions(31182)] = 18;
            dataLength[LineSite.AllocateOptions(31189)] = 19;
            dataLength[LineSite.AllocateOptions(31200)] = 20;
            dataLength[LineSite.AllocateOptions(31209)] = 21;
            dataLength[LineSite.AllocateOptions(31218)] = 22;
            dataLength[LineSite.AllocateOptions(31225)] = 23;
            dataLength[LineSite.AllocateOptions(31236)] = 24;
            dataLength[LineSite.AllocateOptions(31247)] = 25;
            dataLength[LineSite.AllocateOptions(31256)] = 26;
            dataLength[LineSite.AllocateOptions(31267)] = 27;
            dataLength[LineSite.AllocateOptions(31286)] = 28;
            dataLength[LineSite.AllocateOptions(31295)] = 29;
            dataLength[LineSite.AllocateOptions(31306)] = 30;
            dataLength[LineSite.AllocateOptions(31321)] = 31;
            dataLength[LineSite.AllocateOptions(31338)] = 32;
            dataLength[LineSite.AllocateOptions(31343)] = 33;
            dataLength[LineSite.AllocateOptions(31346)] = 34;
            dataLength[LineSite.AllocateOptions(31349)] = 35;
            dataLength[LineSite.AllocateOptions(31352)] = 36;
            dataLength[LineSite.AllocateOptions(31355)] = 37;
            dataLength[LineSite.AllocateOptions(31358)] = 38;
            dataLength[LineSite.AllocateOptions(31361)] = 39;
            // The arguments are not in ascending order, and the stored value follows line order,
            // not the argument. Here an argument of 166 still gets position 40, because forty
            // writes come before it.
            dataLength[LineSite.AllocateOptions(166)] = 40;
            dataLength[LineSite.AllocateOptions(31364)] = 41;
            dataLength[LineSite.AllocateOptions(31367)] = 42;
            dataLength[LineSite.AllocateOptions(31370)] = 43;
            dataLength[LineSite.AllocateOptions(31373)] = 44;
            dataLength[LineSite.AllocateOptions(31376)] = 45;
            dataLength[LineSite.AllocateOptions(31379)] = 46;
            dataLength[LineSite.AllocateOptions(31382)] = 47;
            dataLength[LineSite.AllocateOptions(31385)] = 48;
            dataLength[LineSite.AllocateOptions(31388)] = 49;
            dataLength[LineSite.AllocateOptions(31391)] = 50;
            dataLength[LineSite.AllocateOptions(31394)] = 51;
            dataLength[LineSite.AllocateOptions(31397)] = 52;
            dataLength[LineSite.AllocateOptions(31400)] = 53;
            dataLength[LineSite.AllocateOptions(163)] = 54;
            dataLength[LineSite.AllocateOptions(31403)] = 55;
            dataLength[LineSite.AllocateOptions(31406)] = 56;
            dataLength[LineSite.AllocateOptions(31409)] = 57;
            dataLength[LineSite.AllocateOptions(31412)] = 58;
            dataLength[LineSite.AllocateOptions(31415)] = 59;
            dataLength[LineSite.AllocateOptions(31438)] = 60;
            dataLength[LineSite.AllocateOptions(31457)] = 61;
            dataLength[LineSite.AllocateOptions(31482)] = 62;
            dataLength[LineSite.AllocateOptions(31505)] = 63;
            dataLength[LineSite.AllocateOptions(32229)] = 64;
            dataLength[LineSite.AllocateOptions(31545)] = 65;
            dataLength[LineSite.AllocateOptions(31548)] = 66;
            dataLength[LineSite.AllocateOptions(31551)] = 67;
            dataLength[LineSite.AllocateOptions(31554)] = 68;
            dataLength[LineSite.AllocateOptions(31557)] = 69;
            dataLength[LineSite.AllocateOptions(31560)] = 70;
            dataLength[LineSite.AllocateOptions(31563)] = 71;
            dataLength[LineSite.AllocateOptions(31566)] = 72;
            dataLength[LineSite.AllocateOptions(31569)] = 73;
            dataLength[LineSite.AllocateOptions(31572)] = 74;
            dataLength[LineSite.AllocateOptions(31575)] = 75;
            dataLength[LineSite.AllocateOptions(31578)] = 76;
            dataLength[LineSite.AllocateOptions(31581)] = 77;
            dataLength[LineSite.AllocateOptions(31584)] = 78;
            dataLength[LineSite.AllocateOptions(31587)] = 79;
            dataLength[LineSite.AllocateOptions(31590)] = 80;
            dataLength[LineSite.AllocateOptions(31593)] = 81;
            dataLength[LineSite.AllocateOptions(31596)] = 82;
            dataLength[LineSite.AllocateOptions(31599)] = 83;
            dataLength[LineSite.AllocateOptions(31602)] = 84;
            dataLength[LineSite.AllocateOptions(31605)] = 85;
            dataLength[LineSite.AllocateOptions(31608)] = 86;
            dataLength[LineSite.AllocateOptions(31611)] = 87;
            dataLength[LineSite.AllocateOptions(31614)] = 88;
            dataLength[LineSite.AllocateOptions(31617)] = 89;
            dataLength[LineSite.AllocateOptions(31620)] = 90;
            dataLength[LineSite.AllocateOptions(31623)] = 91;
            dataLength[LineSite.AllocateOptions(31642)] = 92;
            dataLength[LineSite.AllocateOptions(31649)] = 93;
            dataLength[LineSite.AllocateOptions(31670)] = 94;
            // The argument 32041 is used seven times, at positions 95, 97, 109, 111, 112, 117 and
            // 125. Under the same assumption of equal strings for equal arguments, each write
            // replaces the one before. The key is left mapping to 125, and 95, 97, 109, 111, 112
            // and 117 are not held by any key.
            dataLength[LineSite.AllocateOptions(32041)] = 95;
            // The argument here stands apart from its neighbours, but it is handled like every
            // other entry and receives position 96.
            dataLength[LineSite.AllocateOptions(38015)] = 96;
            // This repeats the key written just above, so position 95 is overwritten with 97. The
            // dictionary's entry count stays the same because no new key is added.
            dataLength[LineSite.AllocateOptions(32041)] = 97;
            dataLength[LineSite.AllocateOptions(32054)] = 98;
            dataLength[LineSite.AllocateOptions(31762)] = 99;
            dataLength[LineSite.AllocateOptions(32083)] = 100;
            dataLength[LineSite.AllocateOptions(32164)] = 101;
            dataLength[LineSite.AllocateOptions(31961)] = 102;
            dataLength[LineSite.AllocateOptions(31974)] = 103;
            dataLength[LineSite.AllocateOptions(32251)] = 104;
            dataLength[LineSite.AllocateOptions(32181)] = 105;
            // A value assigned to a key that some later line reuses does not survive, so edits
            // must check repeated arguments. Reordering these lines, or inserting one before them,
            // shifts which position each key finally holds.
            dataLength[LineSite.AllocateOptions(33275)] = 106;
            dataLength[LineSite.AllocateOptions(31882)] = 107;
            dataLength[LineSite.AllocateOptions(32483)] = 108;
            dataLength[LineSite.AllocateOptions(32041)] = 109;
            dataLength[LineSite.AllocateOptions(33388)] = 110;
            dataLength[LineSite.AllocateOptions(32041)] = 111;
            dataLength[LineSite.AllocateOptions(32041)] = 112;
            dataLength[LineSite.AllocateOptions(31526)] = 113;
            dataLength[LineSite.AllocateOptions(31031)] = 114;
            dataLength[LineSite.AllocateOptions(31830)] = 115;
            dataLength[LineSite.AllocateOptions(32108)] = 116;
            dataLength[LineSite.AllocateOptions(32041)] = 117;
            dataLength[LineSite.AllocateOptions(31948)] = 118;
            dataLength[LineSite.AllocateOptions(32416)] = 119;
            dataLength[LineSite.AllocateOptions(32272)] = 120;
            dataLength[LineSite.AllocateOptions(32636)] = 121;
            dataLength[LineSite.AllocateOptions(33740)] = 122;
            dataLength[LineSite.AllocateOptions(31909)] = 123;
            dataLength[LineSite.AllocateOptions(32561)] = 124;
            // This is the last write using 32041, so 125 is the value that key keeps after the
            // method returns, with no later line changing it.
            dataLength[LineSite.AllocateOptions(32041)] = 125;
            dataLength[LineSite.AllocateOptions(33853)] = 126;
            dataLength[LineSite.AllocateOptions(33369)] = 127;
            dataLength[LineSite.AllocateOptions(31691)] = 128;
            dataLength[LineSite.AllocateOptions(31712)] = 129;
            dataLength[LineSite.AllocateOptions(31721)] = 130;
            dataLength[LineSite.AllocateOptions(31790)] = 131;
            dataLength[LineSite.AllocateOptions(31755)] = 132;
            dataLength[LineSite.AllocateOptions(32741)] = 133;
            dataLength[LineSite.AllocateOptions(31775)] = 134;
            dataLength[LineSite.AllocateOptions(32326)] = 135;
            dataLength[LineSite.AllocateOptions(32917)] = 136;
            dataLength[LineSite.AllocateOptions(32434)] = 137;
            dataLength[LineSite.AllocateOptions(31855)] = 138;
            dataLength[LineSite.AllocateOptions(32610)] = 139;
            // The repeated argument from position 13 is written again, and the earlier value is
            // overwritten by 140. A reader indexing with this key gets 140, while a lookup
            // expecting 13 finds no key that holds it.
            dataLength[LineSite.AllocateOptions(31129)] = 140;
            dataLength[LineSite.AllocateOptions(32834)] = 141;
            dataLength[LineSite.AllocateOptions(32283)] = 142;
            dataLength[LineSite.AllocateOptions(32760)] = 143;
            dataLength[LineSite.AllocateOptions(32677)] = 144;
            dataLength[LineSite.AllocateOptions(32811)] = 145;
            dataLength[LineSite.AllocateOptions(32890)] = 146;
            dataLength[LineSite.AllocateOptions(32240)] = 147;
            dataLength[LineSite.AllocateOptions(32631)] = 148;
            dataLength[LineSite.AllocateOptions(32022)] = 149;
            dataLength[LineSite.AllocateOptions(31993)] = 150;
            dataLength[LineSite.AllocateOptions(32352)] = 151;
            dataLength[LineSite.AllocateOptions(32587)] = 152;
            dataLength[LineSite.AllocateOptions(32488)] = 153;
            dataLength[LineSite.AllocateOptions(32135)] = 154;
            dataLength[LineSite.AllocateOptions(32707)] = 155;
            dataLength[LineSite.AllocateOptions(32662)] = 156;
            dataLength[LineSite.AllocateOptions(32784)] = 157;
            dataLength[LineSite.AllocateOptions(32204)] = 158;
            dataLength[LineSite.AllocateOptions(32991)] = 159;
            dataLength[LineSite.AllocateOptions(32936)] = 160;
            dataLength[LineSite.AllocateOptions(32949)] = 161;
            dataLength[LineSite.AllocateOptions(33015)] = 162;
            dataLength[LineSite.AllocateOptions(32972)] = 163;
            dataLength[LineSite.AllocateOptions(33004)] = 164;
            dataLength[LineSite.AllocateOptions(32429)] = 165;
            dataLength[LineSite.AllocateOptions(33028)] = 166;
            dataLength[LineSite.AllocateOptions(33100)] = 167;
            dataLength[LineSite.AllocateOptions(33045)] = 168;
            dataLength[LineSite.AllocateOptions(33058)] = 169;
            dataLength[LineSite.AllocateOptions(33081)] = 170;
            dataLength[LineSite.AllocateOptions(33168)] = 171;
            dataLength[LineSite.AllocateOptions(33113)] = 172;
            dataLength[LineSite.AllocateOptions(33126)] = 173;
            dataLength[LineSite.AllocateOptions(33149)] = 174;
            dataLength[LineSite.AllocateOptions(32655)] = 175;
            dataLength[LineSite.AllocateOptions(33181)] = 176;
            dataLength[LineSite.AllocateOptions(33249)] = 177;
            dataLength[LineSite.AllocateOptions(33194)] = 178;
            dataLength[LineSite.AllocateOptions(33207)] = 179;
            dataLength[LineSite.AllocateOptions(33262)] = 180;
            dataLength[LineSite.AllocateOptions(33230)] = 181;
            dataLength[LineSite.AllocateOptions(32873)] = 182;
            dataLength[LineSite.AllocateOptions(32470)] = 183;
            dataLength[LineSite.AllocateOptions(33343)] = 184;
            dataLength[LineSite.AllocateOptions(33288)] = 185;
            dataLength[LineSite.AllocateOptions(33301)] = 186;
            dataLength[LineSite.AllocateOptions(33324)] = 187;
            dataLength[LineSite.AllocateOptions(33356)] = 188;
            dataLength[LineSite.AllocateOptions(32696)] = 189;
            dataLength[LineSite.AllocateOptions(32566)] = 190;
            dataLength[LineSite.AllocateOptions(33456)] = 191;
            dataLength[LineSite.AllocateOptions(33401)] = 192;
            dataLength[LineSite.AllocateOptions(33414)] = 193;
            dataLength[LineSite.AllocateOptions(33480)] = 194;
            dataLength[LineSite.AllocateOptions(33437)] = 195;
            dataLength[LineSite.AllocateOptions(33469)] = 196;
            dataLength[LineSite.AllocateOptions(32513)] = 197;
            dataLength[LineSite.AllocateOptions(33493)] = 198;
            dataLength[LineSite.AllocateOptions(33565)] = 199;
            dataLength[LineSite.AllocateOptions(33510)] = 200;
            dataLength[LineSite.AllocateOptions(33523)] = 201;
            dataLength[LineSite.AllocateOptions(33546)] = 202;
            dataLength[LineSite.AllocateOptions(33633)] = 203;
            dataLength[LineSite.AllocateOptions(33578)] = 204;
            dataLength[LineSite.AllocateOptions(33591)] = 205;
            dataLength[LineSite.AllocateOptions(33614)] = 206;
            dataLength[LineSite.AllocateOptions(32866)] = 207;
            dataLength[LineSite.AllocateOptions(33646)] = 208;
            dataLength[LineSite.AllocateOptions(33714)] = 209;
            dataLength[LineSite.AllocateOptions(33659)] = 210;
            dataLength[LineSite.AllocateOptions(33672)] = 211;
            dataLength[LineSite.AllocateOptions(33727)] = 212;
            dataLength[LineSite.AllocateOptions(33695)] = 213;
            dataLength[LineSite.AllocateOptions(32728)] = 214;
            dataLength[LineSite.AllocateOptions(32548)] = 215;
            dataLength[LineSite.AllocateOptions(33808)] = 216;
            dataLength[LineSite.AllocateOptions(33753)] = 217;
            dataLength[LineSite.AllocateOptions(33766)] = 218;
            dataLength[LineSite.AllocateOptions(33789)] = 219;
            dataLength[LineSite.AllocateOptions(33821)] = 220;
            dataLength[LineSite.AllocateOptions(32773)] = 221;
            // The final write gives position 222, so 222 is the highest value stored. Because of
            // the repeated keys, the dictionary holds fewer than 223 entries. A repeat key whose
            // earlier writes come before the last still keeps the value from its last write, as
            // with 32041 holding 125.
            dataLength[LineSite.AllocateOptions(33834)] = 222;
        }
    }
}
