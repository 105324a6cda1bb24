/*
 * Builds a static lookup from strings to small integer indexes: ProcessCondition replaces the
 * class's messageMap with a fresh Dictionary<string, int> and fills it with 223 assignments whose
 * values run from 0 to 222 in order. Each key is whatever string OutlineStack.UpdateCondition
 * returns for a fixed integer argument, so the key text comes from that call and not from this
 * method. A lookup in messageMap returns the position at which its string was added here, so
 * ProcessCondition has to run before any such lookup, and calling it again rebuilds the whole map.
 */
using System.Collections.Generic;
using MivaFen.Xamarin.Android;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class NetworkFactory : ControlSettings
    {
        // Method to process and populate the message map with predefined messages and their index values
        private static void ProcessCondition()
        {
            // Assigning a new instance rather than clearing the old one means a reference to an
            // earlier map taken before this call keeps the earlier contents. The default comparer
            // for string keys is ordinal and case-sensitive, so keys that differ only in case stay
            // distinct. No capacity is given, so the dictionary grows as entries are added.
            messageMap = new Dictionary<string, int>(); // Initialize the message map as a dictionary
            // Every entry uses the indexer, not Add: a key already present is overwritten with the
            // new index instead of raising an exception, so for any string produced twice the last
            // index written is the one kept. A null key would still make the indexer throw
            // ArgumentNullException and end the fill with messageMap holding only the entries
            // written before it.
            messageMap[OutlineStack.UpdateCondition(30922)] = 0;
            // The integer passed to UpdateCondition is not the stored index. The index is the
            // statement's place in this sequence, starting at 0 and rising by one each line, while
            // the arguments follow their own order; here argument 30933 is stored as 1.
            messageMap[OutlineStack.UpdateCondition(30933)] = 1;
            messageMap[OutlineStack.UpdateCondition(30946)] = 2;
            messageMap[OutlineStack.UpdateCondition(30963)] = 3;
            messageMap[OutlineStack.UpdateCondition(30984)] = 4;
            messageMap[OutlineStack.UpdateCondition(30997)] = 5;
            messageMap[OutlineStack.UpdateCondition(31012)] = 6;
            // Arguments do not rise steadily: 31807 sits between 31012 and 31052, so sorting the
            // lines by argument would change which string gets which index. When editing, keep
            // each argument paired with the index on its own line.
            messageMap[OutlineStack.UpdateCondition(31807)] = 7;
            messageMap[OutlineStack.UpdateCondition(31052)] = 8;
            messageMap[OutlineStack.UpdateCondition(31071)] = 9;
            messageMap[OutlineStack.UpdateCondition(31092)] = 10;
            messageMap[OutlineStack.UpdateCondition(31109)] = 11;
            messageMap[OutlineStack.UpdateCondition(31118)] = 12;
            messageMap[OutlineStack.UpdateCondition(31129)] = 13;
            messageMap[OutlineStack.UpdateCondition(31142)] = 14;
            messageMap[OutlineStack.UpdateCondition(31155)] = 15;
            messageMap[OutlineStack.UpdateCondition(31166)] = 16;
            messageMap[OutlineStack.UpdateCondition(31175)] = 17;
            messageMap[OutlineStack.UpdateCondition(31182)] = 18;
            messageMap[OutlineStack.UpdateCondition(31189)] = 19;
            messageMap[OutlineStack.UpdateCondition(31200)] = 20;
            messageMap[OutlineStack.UpdateCondition(31209)] = 21;
            messageMap[OutlineStack.UpdateCondition(31218)] = 22;
            messageMap[OutlineStack.UpdateCondition(31225)] = 23;
            messageMap[OutlineStack.UpdateCondition(31236)] = 24;
            messageMap[OutlineStack.UpdateCondition(31247)] = 25;
            messageMap[OutlineStack.UpdateCondition(31256)] = 26;
            messageMap[OutlineStack.UpdateCondition(31267)] = 27;
            messageMap[OutlineStack.UpdateCondition(31286)] = 28;
            messageMap[OutlineStack.UpdateCondition(31295)] = 29;
            messageMap[OutlineStack.UpdateCondition(31306)] = 30;
            messageMap[OutlineStack.UpdateCondition(31321)] = 31;
            messageMap[OutlineStack.UpdateCondition(31338)] = 32;
            messageMap[OutlineStack.UpdateCondition(31343)] = 33;
            messageMap[OutlineStack.UpdateCondition(31346)] = 34;
            messageMap[OutlineStack.UpdateCondition(31349)] = 35;
            messageMap[OutlineStack.UpdateCondition(31352)] = 36;
            messageMap[OutlineStack.UpdateCondition(31355)] = 37;
            messageMap[OutlineStack.UpdateCondition(31358)] = 38;
            messageMap[OutlineStack.UpdateCondition(31361)] = 39;
            // Argument 166 is far below its neighbours yet still takes the next index, 40. The
            // stored value depends only on position, never on the size of the argument.
            messageMap[OutlineStack.UpdateCondition(166)] = 40;
            messageMap[OutlineStack.UpdateCondition(31364)] = 41;
            messageMap[OutlineStack.UpdateCondition(31367)] = 42;
            messageMap[OutlineStack.UpdateCondition(31370)] = 43;
            messageMap[OutlineStack.UpdateCondition(31373)] = 44;
            messageMap[OutlineStack.UpdateCondition(31376)] = 45;
            messageMap[OutlineStack.UpdateCondition(31379)] = 46;
            messageMap[OutlineStack.UpdateCondition(31382)] = 47;
            messageMap[OutlineStack.UpdateCondition(31385)] = 48;
            messageMap[OutlineStack.UpdateCondition(31388)] = 49;
            messageMap[OutlineStack.UpdateCondition(31391)] = 50;
            messageMap[OutlineStack.UpdateCondition(31394)] = 51;
            messageMap[OutlineStack.UpdateCondition(31397)] = 52;
            messageMap[OutlineStack.UpdateCondition(31400)] = 53;
            // The same holds for 163, which is stored as 54 between 31400 at 53 and 31403 at 55.
            messageMap[OutlineStack.UpdateCondition(163)] = 54;
            messageMap[OutlineStack.UpdateCondition(31403)] = 55;
            messageMap[OutlineStack.UpdateCondition(31406)] = 56;
            messageMap[OutlineStack.UpdateCondition(31409)] = 57;
            messageMap[OutlineStack.UpdateCondition(31412)] = 58;
            messageMap[OutlineStack.UpdateCondition(31415)] = 59;
            // From here the gaps between arguments widen beyond the step of 3 seen above, but the
            // indexes keep rising by one, so no value between 0 and 222 is skipped.
            messageMap[OutlineStack.UpdateCondition(31438)] = 60;
            messageMap[OutlineStack.UpdateCondition(31457)] = 61;
            messageMap[OutlineStack.UpdateCondition(31482)] = 62;
            messageMap[OutlineStack.UpdateCondition(31505)] = 63;
            messageMap[OutlineStack.UpdateCondition(32229)] = 64;
            messageMap[OutlineStack.UpdateCondition(31545)] = 65;
            messageMap[OutlineStack.UpdateCondition(31548)] = 66;
            messageMap[OutlineStack.UpdateCondition(31551)] = 67;
            messageMap[OutlineStack.UpdateCondition(31554)] = 68;
            messageMap[OutlineStack.UpdateCondition(31557)] = 69;
            messageMap[OutlineStack.UpdateCondition(31560)] = 70;
            messageMap[OutlineStack.UpdateCondition(31563)] = 71;
            messageMap[OutlineStack.UpdateCondition(31566)] = 72;
            messageMap[OutlineStack.UpdateCondition(31569)] = 73;
            messageMap[OutlineStack.UpdateCondition(31572)] = 74;
            messageMap[OutlineStack.UpdateCondition(31575)] = 75;
            messageMap[OutlineStack.UpdateCondition(31578)] = 76;
            messageMap[OutlineStack.UpdateCondition(31581)] = 77;
            messageMap[OutlineStack.UpdateCondition(31584)] = 78;
            messageMap[OutlineStack.UpdateCondition(31587)] = 79;
            messageMap[OutlineStack.UpdateCondition(31590)] = 80;
            messageMap[OutlineStack.UpdateCondition(31593)] = 81;
            messageMap[OutlineStack.UpdateCondition(31596)] = 82;
            messageMap[OutlineStack.UpdateCondition(31599)] = 83;
            messageMap[OutlineStack.UpdateCondition(31602)] = 84;
            messageMap[OutlineStack.UpdateCondition(31605)] = 85;
            messageMap[OutlineStack.UpdateCondition(31608)] = 86;
            messageMap[OutlineStack.UpdateCondition(31611)] = 87;
            messageMap[OutlineStack.UpdateCondition(31614)] = 88;
            messageMap[OutlineStack.UpdateCondition(31617)] = 89;
            messageMap[OutlineStack.UpdateCondition(31620)] = 90;
            messageMap[OutlineStack.UpdateCondition(31623)] = 91;
            messageMap[OutlineStack.UpdateCondition(31642)] = 92;
            messageMap[OutlineStack.UpdateCondition(31649)] = 93;
            messageMap[OutlineStack.UpdateCondition(31670)] = 94;
            // 32041 is first passed here for index 95 and is passed again for 97, 109, 111, 112,
            // 117 and 125. If UpdateCondition returns the same string each time, that key is
            // written seven times and ends at 125, indexes 95, 97, 109, 111, 112 and 117 are left
            // with no key, and the map holds at most 217 entries.
            messageMap[OutlineStack.UpdateCondition(32041)] = 95;
            // 38015 is the largest argument in the method, stored as 96. Because the arguments are
            // scattered, a wrong argument on one line cannot be spotted by looking for a break in
            // a sequence; check it against the index on the same line.
            messageMap[OutlineStack.UpdateCondition(38015)] = 96;
            // If this call returns the key written for 95, the dictionary keeps that key's single
            // slot and only its stored value changes, from 95 to 97, so the entry count stays the
            // same.
            messageMap[OutlineStack.UpdateCondition(32041)] = 97;
            messageMap[OutlineStack.UpdateCondition(32054)] = 98;
            messageMap[OutlineStack.UpdateCondition(31762)] = 99;
            messageMap[OutlineStack.UpdateCondition(32083)] = 100;
            messageMap[OutlineStack.UpdateCondition(32164)] = 101;
            messageMap[OutlineStack.UpdateCondition(31961)] = 102;
            messageMap[OutlineStack.UpdateCondition(31974)] = 103;
            messageMap[OutlineStack.UpdateCondition(32251)] = 104;
            messageMap[OutlineStack.UpdateCondition(32181)] = 105;
            messageMap[OutlineStack.UpdateCondition(33275)] = 106;
            messageMap[OutlineStack.UpdateCondition(31882)] = 107;
            messageMap[OutlineStack.UpdateCondition(32483)] = 108;
            messageMap[OutlineStack.UpdateCondition(32041)] = 109;
            messageMap[OutlineStack.UpdateCondition(33388)] = 110;
            messageMap[OutlineStack.UpdateCondition(32041)] = 111;
            messageMap[OutlineStack.UpdateCondition(32041)] = 112;
            messageMap[OutlineStack.UpdateCondition(31526)] = 113;
            messageMap[OutlineStack.UpdateCondition(31031)] = 114;
            messageMap[OutlineStack.UpdateCondition(31830)] = 115;
            messageMap[OutlineStack.UpdateCondition(32108)] = 116;
            messageMap[OutlineStack.UpdateCondition(32041)] = 117;
            messageMap[OutlineStack.UpdateCondition(31948)] = 118;
            messageMap[OutlineStack.UpdateCondition(32416)] = 119;
            messageMap[OutlineStack.UpdateCondition(32272)] = 120;
            messageMap[OutlineStack.UpdateCondition(32636)] = 121;
            messageMap[OutlineStack.UpdateCondition(33740)] = 122;
            messageMap[OutlineStack.UpdateCondition(31909)] = 123;
            messageMap[OutlineStack.UpdateCondition(32561)] = 124;
            // Index 125 is the last write with argument 32041, so if those calls return equal
            // strings, 125 is the value that key keeps after the method ends.
            messageMap[OutlineStack.UpdateCondition(32041)] = 125;
            messageMap[OutlineStack.UpdateCondition(33853)] = 126;
            messageMap[OutlineStack.UpdateCondition(33369)] = 127;
            messageMap[OutlineStack.UpdateCondition(31691)] = 128;
            messageMap[OutlineStack.UpdateCondition(31712)] = 129;
            messageMap[OutlineStack.UpdateCondition(31721)] = 130;
            messageMap[OutlineStack.UpdateCondition(31790)] = 131;
            messageMap[OutlineStack.UpdateCondition(31755)] = 132;
            messageMap[OutlineStack.UpdateCondition(32741)] = 133;
            messageMap[OutlineStack.UpdateCondition(31775)] = 134;
            messageMap[OutlineStack.UpdateCondition(32326)] = 135;
            messageMap[OutlineStack.UpdateCondition(32917)] = 136;
            messageMap[OutlineStack.UpdateCondition(32434)] = 137;
            messageMap[OutlineStack.UpdateCondition(31855)] = 138;
            messageMap[OutlineStack.UpdateCondition(32610)] = 139;
            messageMap[OutlineStack.UpdateCondition(32855)] = 140;
            messageMap[OutlineStack.UpdateCondition(32834)] = 141;
            messageMap[OutlineStack.UpdateCondition(32283)] = 142;
            messageMap[OutlineStack.UpdateCondition(32760)] = 143;
            messageMap[OutlineStack.UpdateCondition(32677)] = 144;
            messageMap[OutlineStack.UpdateCondition(32811)] = 145;
            messageMap[OutlineStack.UpdateCondition(32890)] = 146;
            // A Dictionary finds a key by its hash, so the index a lookup returns comes only from
            // the literal on the right of each line. Enumerating messageMap is not guaranteed to
            // yield entries in index order, so code that needs index order must sort by value.
            messageMap[OutlineStack.UpdateCondition(32240)] = 147;
            messageMap[OutlineStack.UpdateCondition(32631)] = 148;
            messageMap[OutlineStack.UpdateCondition(32022)] = 149;
            messageMap[OutlineStack.UpdateCondition(31993)] = 150;
            messageMap[OutlineStack.UpdateCondition(32352)] = 151;
            messageMap[OutlineStack.UpdateCondition(32587)] = 152;
            messageMap[OutlineStack.UpdateCondition(32488)] = 153;
            messageMap[OutlineStack.UpdateCondition(32135)] = 154;
            messageMap[OutlineStack.UpdateCondition(32707)] = 155;
            messageMap[OutlineStack.UpdateCondition(32662)] = 156;
            messageMap[OutlineStack.UpdateCondition(32784)] = 157;
            messageMap[OutlineStack.UpdateCondition(32204)] = 158;
            messageMap[OutlineStack.UpdateCondition(32991)] = 159;
            messageMap[OutlineStack.UpdateCondition(32936)] = 160;
            messageMap[OutlineStack.UpdateCondition(32949)] = 161;
            messageMap[OutlineStack.UpdateCondition(33015)] = 162;
            messageMap[OutlineStack.UpdateCondition(32972)] = 163;
            messageMap[OutlineStack.UpdateCondition(33004)] = 164;
            messageMap[OutlineStack.UpdateCondition(32429)] = 165;
            messageMap[OutlineStack.UpdateCondition(33028)] = 166;
            messageMap[OutlineStack.UpdateCondition(33100)] = 167;
            messageMap[OutlineStack.UpdateCondition(33045)] = 168;
            messageMap[OutlineStack.UpdateCondition(33058)] = 169;
            messageMap[OutlineStack.UpdateCondition(33081)] = 170;
            messageMap[OutlineStack.UpdateCondition(33168)] = 171;
            messageMap[OutlineStack.UpdateCondition(33113)] = 172;
            messageMap[OutlineStack.UpdateCondition(33126)] = 173;
            messageMap[OutlineStack.UpdateCondition(33149)] = 174;
            messageMap[OutlineStack.UpdateCondition(32655)] = 175;
            messageMap[OutlineStack.UpdateCondition(33181)] = 176;
            messageMap[OutlineStack.UpdateCondition(33249)] = 177;
            messageMap[OutlineStack.UpdateCondition(33194)] = 178;
            messageMap[OutlineStack.UpdateCondition(33207)] = 179;
            messageMap[OutlineStack.UpdateCondition(33262)] = 180;
            messageMap[OutlineStack.UpdateCondition(33230)] = 181;
            messageMap[OutlineStack.UpdateCondition(32873)] = 182;
            messageMap[OutlineStack.UpdateCondition(32470)] = 183;
            messageMap[OutlineStack.UpdateCondition(33343)] = 184;
            messageMap[OutlineStack.UpdateCondition(33288)] = 185;
            messageMap[OutlineStack.UpdateCondition(33301)] = 186;
            // Every call to UpdateCondition is made again on each rebuild, because the method
            // keeps no cached strings between calls.
            messageMap[OutlineStack.UpdateCondition(33324)] = 187;
            messageMap[OutlineStack.UpdateCondition(33356)] = 188;
            messageMap[OutlineStack.UpdateCondition(32696)] = 189;
            messageMap[OutlineStack.UpdateCondition(32566)] = 190;
            messageMap[OutlineStack.UpdateCondition(33456)] = 191;
            messageMap[OutlineStack.UpdateCondition(33401)] = 192;
            messageMap[OutlineStack.UpdateCondition(33414)] = 193;
            messageMap[OutlineStack.UpdateCondition(33480)] = 194;
            messageMap[OutlineStack.UpdateCondition(33437)] = 195;
            messageMap[OutlineStack.UpdateCondition(33469)] = 196;
            messageMap[OutlineStack.UpdateCondition(32513)] = 197;
            messageMap[OutlineStack.UpdateCondition(33493)] = 198;
            messageMap[OutlineStack.UpdateCondition(33565)] = 199;
            messageMap[OutlineStack.UpdateCondition(33510)] = 200;
            messageMap[OutlineStack.UpdateCondition(33523)] = 201;
            messageMap[OutlineStack.UpdateCondition(33546)] = 202;
            messageMap[OutlineStack.UpdateCondition(33633)] = 203;
            messageMap[OutlineStack.UpdateCondition(33578)] = 204;
            messageMap[OutlineStack.UpdateCondition(33591)] = 205;
            messageMap[OutlineStack.UpdateCondition(33614)] = 206;
            messageMap[OutlineStack.UpdateCondition(32866)] = 207;
            messageMap[OutlineStack.UpdateCondition(33646)] = 208;
            messageMap[OutlineStack.UpdateCondition(33714)] = 209;
            messageMap[OutlineStack.UpdateCondition(33659)] = 210;
            messageMap[OutlineStack.UpdateCondition(33672)] = 211;
            messageMap[OutlineStack.UpdateCondition(33727)] = 212;
            messageMap[OutlineStack.UpdateCondition(33695)] = 213;
            messageMap[OutlineStack.UpdateCondition(32728)] = 214;
            messageMap[OutlineStack.UpdateCondition(32548)] = 215;
            messageMap[OutlineStack.UpdateCondition(33808)] = 216;
            messageMap[OutlineStack.UpdateCondition(33753)] = 217;
            messageMap[OutlineStack.UpdateCondition(33766)] = 218;
            messageMap[OutlineStack.UpdateCondition(33789)] = 219;
            messageMap[OutlineStack.UpdateCondition(33821)] = 220;
            messageMap[OutlineStack.UpdateCondition(32773)] = 221;
            // This last entry stores 222, the highest index, so any value read from this map lies
            // between 0 and 222. A new entry appended after it would take 223 to keep the sequence
            // without gaps.
            messageMap[OutlineStack.UpdateCondition(33834)] = 222;
        }
    }
}
