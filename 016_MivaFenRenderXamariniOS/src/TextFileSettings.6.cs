/*
 * Fills the static string-to-integer table colorCollection held by TextFileSettings. CopyDomain
 * creates a new dictionary and adds keys, each produced by passing an integer to
 * ToolbarType.UnregisterClient, paired with an index written as a literal from 0 to 223 in the
 * order listed. Entries are set through the indexer, so when a key is produced a second time its
 * earlier index is replaced and no error is raised; the last assignment for a key wins. Code that
 * reads colorCollection needs this method to have returned first, because until then the field
 * holds either its earlier value or a table that is still being filled.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;

    #pragma warning disable
    internal partial class TextFileSettings: BitmapConverter
    {
        /// <summary>
        /// Builds the table of color names and their indexes.
        /// </summary>
        private static void CopyDomain()
        {
            // Each call drops any earlier table and starts from an empty one. The default string
            // comparer is ordinal and case-sensitive, so a lookup must match a produced key
            // exactly. The field points at the new object before any entry is added, so code that
            // reads colorCollection while this method runs sees only the entries added so far.
            colorCollection = new Dictionary<string, int>();
            // The key is the string ToolbarType.UnregisterClient returns for the integer argument,
            // and the value is the literal index on the right. The indexer setter adds a missing
            // key or overwrites an existing one. If a returned key were null, the setter would
            // throw ArgumentNullException, and the field would keep a table holding only the
            // entries added before that line.
            colorCollection[ToolbarType.UnregisterClient(30922)] = 0;
            colorCollection[ToolbarType.UnregisterClient(30933)] = 1;
            colorCollection[ToolbarType.UnregisterClient(30946)] = 2;
            colorCollection[ToolbarType.UnregisterClient(30963)] = 3;
            colorCollection[ToolbarType.UnregisterClient(30984)] = 4;
            colorCollection[ToolbarType.UnregisterClient(30997)] = 5;
            colorCollection[ToolbarType.UnregisterClient(31012)] = 6;
            colorCollection[ToolbarType.UnregisterClient(31807)] = 7;
            colorCollection[ToolbarType.UnregisterClient(31052)] = 8;
            colorCollection[ToolbarType.UnregisterClient(31071)] = 9;
            colorCollection[ToolbarType.UnregisterClient(31092)] = 10;
            colorCollection[ToolbarType.UnregisterClient(31109)] = 11;
            colorCollection[ToolbarType.UnregisterClient(31118)] = 12;
            // Argument 31129 is passed again for index 140. If UnregisterClient returns the same
            // string both times, that later line replaces this value, so the key ends up mapped to
            // 140 and no key stays mapped to 13.
            colorCollection[ToolbarType.UnregisterClient(31129)] = 13;
            colorCollection[ToolbarType.UnregisterClient(31142)] = 14;
            colorCollection[ToolbarType.UnregisterClient(31155)] = 15;
            colorCollection[ToolbarType.UnregisterClient(31166)] = 16;
            colorCollection[ToolbarType.UnregisterClient(31175)] = 17;
            colorCollection[ToolbarType.UnregisterClient(31182)] = 18;
            colorCollection[ToolbarType.UnregisterClient(31189)] = 19;
            colorCollection[ToolbarType.UnregisterClient(31200)] = 20;
            colorCollection[ToolbarType.UnregisterClient(31209)] = 21;
            colorCollection[ToolbarType.UnregisterClient(31218)] = 22;
            colorCollection[ToolbarType.UnregisterClient(31225)] = 23;
            colorCollection[ToolbarType.UnregisterClient(31236)] = 24;
            colorCollection[ToolbarType.UnregisterClient(31247)] = 25;
            colorCollection[ToolbarType.UnregisterClient(31256)] = 26;
            colorCollection[ToolbarType.UnregisterClient(31267)] = 27;
            colorCollection[ToolbarType.UnregisterClient(31286)] = 28;
            colorCollection[ToolbarType.UnregisterClient(31295)] = 29;
            colorCollection[ToolbarType.UnregisterClient(31306)] = 30;
            colorCollection[ToolbarType.UnregisterClient(31321)] = 31;
            colorCollection[ToolbarType.UnregisterClient(31338)] = 32;
            colorCollection[ToolbarType.UnregisterClient(31343)] = 33;
            colorCollection[ToolbarType.UnregisterClient(31346)] = 34;
            colorCollection[ToolbarType.UnregisterClient(31349)] = 35;
            colorCollection[ToolbarType.UnregisterClient(31352)] = 36;
            colorCollection[ToolbarType.UnregisterClient(31355)] = 37;
            colorCollection[ToolbarType.UnregisterClient(31358)] = 38;
            colorCollection[ToolbarType.UnregisterClient(31361)] = 39;
            // The indexes are literals, not a running counter. Inserting or removing a line
            // therefore does not renumber the entries after it. A new entry needs an index of its
            // own, and any code that depends on a particular index keeps the same number.
            colorCollection[ToolbarType.UnregisterClient(166)] = 40;
            colorCollection[ToolbarType.UnregisterClient(31364)] = 41;
            colorCollection[ToolbarType.UnregisterClient(31367)] = 42;
            colorCollection[ToolbarType.UnregisterClient(31370)] = 43;
            colorCollection[ToolbarType.UnregisterClient(31373)] = 44;
            colorCollection[ToolbarType.UnregisterClient(31376)] = 45;
            colorCollection[ToolbarType.UnregisterClient(31379)] = 46;
            colorCollection[ToolbarType.UnregisterClient(31382)] = 47;
            colorCollection[ToolbarType.UnregisterClient(31385)] = 48;
            colorCollection[ToolbarType.UnregisterClient(31388)] = 49;
            colorCollection[ToolbarType.UnregisterClient(31391)] = 50;
            colorCollection[ToolbarType.UnregisterClient(31394)] = 51;
            colorCollection[ToolbarType.UnregisterClient(31397)] = 52;
            colorCollection[ToolbarType.UnregisterClient(31400)] = 53;
            colorCollection[ToolbarType.UnregisterClient(163)] = 54;
            colorCollection[ToolbarType.UnregisterClient(31403)] = 55;
            colorCollection[ToolbarType.UnregisterClient(31406)] = 56;
            colorCollection[ToolbarType.UnregisterClient(31409)] = 57;
            colorCollection[ToolbarType.UnregisterClient(31412)] = 58;
            colorCollection[ToolbarType.UnregisterClient(31415)] = 59;
            colorCollection[ToolbarType.UnregisterClient(31438)] = 60;
            colorCollection[ToolbarType.UnregisterClient(31457)] = 61;
            colorCollection[ToolbarType.UnregisterClient(31482)] = 62;
            colorCollection[ToolbarType.UnregisterClient(31505)] = 63;
            colorCollection[ToolbarType.UnregisterClient(32229)] = 64;
            colorCollection[ToolbarType.UnregisterClient(31545)] = 65;
            colorCollection[ToolbarType.UnregisterClient(31548)] = 66;
            colorCollection[ToolbarType.UnregisterClient(31551)] = 67;
            colorCollection[ToolbarType.UnregisterClient(31554)] = 68;
            colorCollection[ToolbarType.UnregisterClient(31557)] = 69;
            colorCollection[ToolbarType.UnregisterClient(31560)] = 70;
            colorCollection[ToolbarType.UnregisterClient(31563)] = 71;
            colorCollection[ToolbarType.UnregisterClient(31566)] = 72;
            colorCollection[ToolbarType.UnregisterClient(31569)] = 73;
            colorCollection[ToolbarType.UnregisterClient(31572)] = 74;
            colorCollection[ToolbarType.UnregisterClient(31575)] = 75;
            colorCollection[ToolbarType.UnregisterClient(31578)] = 76;
            colorCollection[ToolbarType.UnregisterClient(31581)] = 77;
            colorCollection[ToolbarType.UnregisterClient(31584)] = 78;
            colorCollection[ToolbarType.UnregisterClient(31587)] = 79;
            colorCollection[ToolbarType.UnregisterClient(31590)] = 80;
            colorCollection[ToolbarType.UnregisterClient(31593)] = 81;
            colorCollection[ToolbarType.UnregisterClient(31596)] = 82;
            colorCollection[ToolbarType.UnregisterClient(31599)] = 83;
            colorCollection[ToolbarType.UnregisterClient(31602)] = 84;
            colorCollection[ToolbarType.UnregisterClient(31605)] = 85;
            colorCollection[ToolbarType.UnregisterClient(31608)] = 86;
            colorCollection[ToolbarType.UnregisterClient(31611)] = 87;
            colorCollection[ToolbarType.UnregisterClient(31614)] = 88;
            colorCollection[ToolbarType.UnregisterClient(31617)] = 89;
            colorCollection[ToolbarType.UnregisterClient(31620)] = 90;
            colorCollection[ToolbarType.UnregisterClient(31623)] = 91;
            colorCollection[ToolbarType.UnregisterClient(31642)] = 92;
            colorCollection[ToolbarType.UnregisterClient(31649)] = 93;
            colorCollection[ToolbarType.UnregisterClient(31670)] = 94;
            // This is the first of seven lines that pass 32041, for indexes 95, 97, 109, 111, 112,
            // 117 and 125. If the same string comes back each time, every later line overwrites
            // the previous value. After the method returns, that key maps to 125, and no key is
            // left holding 95, 97, 109, 111, 112 or 117.
            colorCollection[ToolbarType.UnregisterClient(32041)] = 95;
            colorCollection[ToolbarType.UnregisterClient(38015)] = 96;
            // This uses the same argument as index 95 two lines above, so the stored value for
            // that key moves from 95 to 97.
            colorCollection[ToolbarType.UnregisterClient(32041)] = 97;
            colorCollection[ToolbarType.UnregisterClient(32054)] = 98;
            colorCollection[ToolbarType.UnregisterClient(31762)] = 99;
            colorCollection[ToolbarType.UnregisterClient(32083)] = 100;
            colorCollection[ToolbarType.UnregisterClient(32164)] = 101;
            colorCollection[ToolbarType.UnregisterClient(31961)] = 102;
            colorCollection[ToolbarType.UnregisterClient(31974)] = 103;
            colorCollection[ToolbarType.UnregisterClient(32251)] = 104;
            colorCollection[ToolbarType.UnregisterClient(32181)] = 105;
            colorCollection[ToolbarType.UnregisterClient(33275)] = 106;
            colorCollection[ToolbarType.UnregisterClient(31882)] = 107;
            colorCollection[ToolbarType.UnregisterClient(32483)] = 108;
            // The 32041 key is assigned again here, and its value changes from 97 to 109.
            colorCollection[ToolbarType.UnregisterClient(32041)] = 109;
            colorCollection[ToolbarType.UnregisterClient(33388)] = 110;
            // This line and the next overwrite the same key back to back: 109 becomes 111 here,
            // then 112 on the following line.
            colorCollection[ToolbarType.UnregisterClient(32041)] = 111;
            colorCollection[ToolbarType.UnregisterClient(32041)] = 112;
            colorCollection[ToolbarType.UnregisterClient(31526)] = 113;
            colorCollection[ToolbarType.UnregisterClient(31031)] = 114;
            colorCollection[ToolbarType.UnregisterClient(31830)] = 115;
            colorCollection[ToolbarType.UnregisterClient(32108)] = 116;
            // The 32041 key moves to 117 here. That value is not final, because the line for index
            // 125 assigns the key once more.
            colorCollection[ToolbarType.UnregisterClient(32041)] = 117;
            colorCollection[ToolbarType.UnregisterClient(31948)] = 118;
            colorCollection[ToolbarType.UnregisterClient(32416)] = 119;
            colorCollection[ToolbarType.UnregisterClient(32272)] = 120;
            colorCollection[ToolbarType.UnregisterClient(32636)] = 121;
            colorCollection[ToolbarType.UnregisterClient(33740)] = 122;
            colorCollection[ToolbarType.UnregisterClient(31909)] = 123;
            colorCollection[ToolbarType.UnregisterClient(32561)] = 124;
            // This is the last line that passes 32041, so 125 is the value that key keeps once the
            // method finishes.
            colorCollection[ToolbarType.UnregisterClient(32041)] = 125;
            colorCollection[ToolbarType.UnregisterClient(33853)] = 126;
            colorCollection[ToolbarType.UnregisterClient(33369)] = 127;
            colorCollection[ToolbarType.UnregisterClient(31691)] = 128;
            colorCollection[ToolbarType.UnregisterClient(31712)] = 129;
            colorCollection[ToolbarType.UnregisterClient(31721)] = 130;
            colorCollection[ToolbarType.UnregisterClient(31790)] = 131;
            colorCollection[ToolbarType.UnregisterClient(31755)] = 132;
            colorCollection[ToolbarType.UnregisterClient(32741)] = 133;
            colorCollection[ToolbarType.UnregisterClient(31775)] = 134;
            colorCollection[ToolbarType.UnregisterClient(32326)] = 135;
            colorCollection[ToolbarType.UnregisterClient(32917)] = 136;
            colorCollection[ToolbarType.UnregisterClient(32434)] = 137;
            colorCollection[ToolbarType.UnregisterClient(31855)] = 138;
            colorCollection[ToolbarType.UnregisterClient(32610)] = 139;
            // This is the second use of 31129 after index 13. The value 140 replaces 13 for that
            // key, so a lookup by that string returns 140.
            colorCollection[ToolbarType.UnregisterClient(31129)] = 140;
            colorCollection[ToolbarType.UnregisterClient(32834)] = 141;
            colorCollection[ToolbarType.UnregisterClient(32283)] = 142;
            colorCollection[ToolbarType.UnregisterClient(32760)] = 143;
            colorCollection[ToolbarType.UnregisterClient(32677)] = 144;
            colorCollection[ToolbarType.UnregisterClient(32811)] = 145;
            colorCollection[ToolbarType.UnregisterClient(32890)] = 146;
            colorCollection[ToolbarType.UnregisterClient(32240)] = 147;
            colorCollection[ToolbarType.UnregisterClient(32631)] = 148;
            colorCollection[ToolbarType.UnregisterClient(32022)] = 149;
            colorCollection[ToolbarType.UnregisterClient(31993)] = 150;
            colorCollection[ToolbarType.UnregisterClient(32352)] = 151;
            colorCollection[ToolbarType.UnregisterClient(32587)] = 152;
            colorCollection[ToolbarType.UnregisterClient(32488)] = 153;
            colorCollection[ToolbarType.UnregisterClient(32135)] = 154;
            colorCollection[ToolbarType.UnregisterClient(32707)] = 155;
            colorCollection[ToolbarType.UnregisterClient(32662)] = 156;
            colorCollection[ToolbarType.UnregisterClient(32784)] = 157;
            colorCollection[ToolbarType.UnregisterClient(32204)] = 158;
            colorCollection[ToolbarType.UnregisterClient(32991)] = 159;
            colorCollection[ToolbarType.UnregisterClient(32936)] = 160;
            colorCollection[ToolbarType.UnregisterClient(32949)] = 161;
            colorCollection[ToolbarType.UnregisterClient(33015)] = 162;
            colorCollection[ToolbarType.UnregisterClient(32972)] = 163;
            colorCollection[ToolbarType.UnregisterClient(33004)] = 164;
            colorCollection[ToolbarType.UnregisterClient(32429)] = 165;
            colorCollection[ToolbarType.UnregisterClient(33028)] = 166;
            colorCollection[ToolbarType.UnregisterClient(33100)] = 167;
            colorCollection[ToolbarType.UnregisterClient(33045)] = 168;
            colorCollection[ToolbarType.UnregisterClient(33058)] = 169;
            colorCollection[ToolbarType.UnregisterClient(33081)] = 170;
            colorCollection[ToolbarType.UnregisterClient(33168)] = 171;
            colorCollection[ToolbarType.UnregisterClient(33113)] = 172;
            colorCollection[ToolbarType.UnregisterClient(33126)] = 173;
            colorCollection[ToolbarType.UnregisterClient(33149)] = 174;
            // An indexer lookup for a string not added in this method throws KeyNotFoundException,
            // while TryGetValue returns false and leaves its out value at 0. Index 0 is also a
            // real value here, held by the first key, so a caller cannot tell a miss from the
            // first key by that value alone.
            colorCollection[ToolbarType.UnregisterClient(32655)] = 175;
            colorCollection[ToolbarType.UnregisterClient(33181)] = 176;
            colorCollection[ToolbarType.UnregisterClient(33249)] = 177;
            colorCollection[ToolbarType.UnregisterClient(33194)] = 178;
            colorCollection[ToolbarType.UnregisterClient(33207)] = 179;
            colorCollection[ToolbarType.UnregisterClient(33262)] = 180;
            colorCollection[ToolbarType.UnregisterClient(33230)] = 181;
            colorCollection[ToolbarType.UnregisterClient(32873)] = 182;
            colorCollection[ToolbarType.UnregisterClient(32470)] = 183;
            colorCollection[ToolbarType.UnregisterClient(33343)] = 184;
            colorCollection[ToolbarType.UnregisterClient(33288)] = 185;
            colorCollection[ToolbarType.UnregisterClient(33301)] = 186;
            colorCollection[ToolbarType.UnregisterClient(33324)] = 187;
            colorCollection[ToolbarType.UnregisterClient(33356)] = 188;
            colorCollection[ToolbarType.UnregisterClient(32696)] = 189;
            colorCollection[ToolbarType.UnregisterClient(32566)] = 190;
            colorCollection[ToolbarType.UnregisterClient(33456)] = 191;
            colorCollection[ToolbarType.UnregisterClient(33401)] = 192;
            colorCollection[ToolbarType.UnregisterClient(33414)] = 193;
            colorCollection[ToolbarType.UnregisterClient(33480)] = 194;
            colorCollection[ToolbarType.UnregisterClient(33437)] = 195;
            colorCollection[ToolbarType.UnregisterClient(33469)] = 196;
            colorCollection[ToolbarType.UnregisterClient(32513)] = 197;
            colorCollection[ToolbarType.UnregisterClient(33493)] = 198;
            colorCollection[ToolbarType.UnregisterClient(33565)] = 199;
            colorCollection[ToolbarType.UnregisterClient(33510)] = 200;
            colorCollection[ToolbarType.UnregisterClient(33523)] = 201;
            colorCollection[ToolbarType.UnregisterClient(33546)] = 202;
            colorCollection[ToolbarType.UnregisterClient(33633)] = 203;
            colorCollection[ToolbarType.UnregisterClient(33578)] = 204;
            colorCollection[ToolbarType.UnregisterClient(33591)] = 205;
            colorCollection[ToolbarType.UnregisterClient(33614)] = 206;
            colorCollection[ToolbarType.UnregisterClient(32866)] = 207;
            colorCollection[ToolbarType.UnregisterClient(33646)] = 208;
            colorCollection[ToolbarType.UnregisterClient(33714)] = 209;
            colorCollection[ToolbarType.UnregisterClient(33659)] = 210;
            colorCollection[ToolbarType.UnregisterClient(33672)] = 211;
            colorCollection[ToolbarType.UnregisterClient(33727)] = 212;
            colorCollection[ToolbarType.UnregisterClient(33695)] = 213;
            colorCollection[ToolbarType.UnregisterClient(32728)] = 214;
            colorCollection[ToolbarType.UnregisterClient(32548)] = 215;
            colorCollection[ToolbarType.UnregisterClient(33808)] = 216;
            colorCollection[ToolbarType.UnregisterClient(33753)] = 217;
            colorCollection[ToolbarType.UnregisterClient(33766)] = 218;
            colorCollection[ToolbarType.UnregisterClient(33789)] = 219;
            colorCollection[ToolbarType.UnregisterClient(33821)] = 220;
            colorCollection[ToolbarType.UnregisterClient(32773)] = 221;
            colorCollection[ToolbarType.UnregisterClient(33834)] = 222;
            // This is the highest index in the table. There are 224 assignments, but the seven
            // 32041 lines and two 31129 lines each collapse to one key, so Count is at most 217.
            // It is lower still if different arguments yield equal strings. Because of these gaps,
            // an index cannot serve as a position when enumerating the dictionary.
            colorCollection[ToolbarType.UnregisterClient(32855)] = 223;
        }
    }
}
