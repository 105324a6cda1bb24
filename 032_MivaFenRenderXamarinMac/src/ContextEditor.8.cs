/*
 * Fills the static field keywordsHandle with a table that turns strings into small integer codes,
 * so a later lookup by string yields a position number. SplitReference builds a new Dictionary and
 * stores it in the field at once. It then makes 223 indexer assignments, each pairing the string
 * AssemblyDesigner.QuoteXmlFile returns for an integer argument with a code, counting 0 through
 * 222 in statement order. Lookups through keywordsHandle find these entries only after
 * SplitReference has run. Entries are written with the indexer rather than Add, so a key produced
 * more than once keeps only its last code instead of raising an exception.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ContextEditor : DockingPaneAttribute
    {
        /// <summary>
        /// The method is static and takes no parameters, so it can reach only static state, and the
        /// only static state it touches is keywordsHandle. Each call creates a new dictionary and
        /// discards the previous table, so a second call rebuilds the mapping from scratch rather
        /// than adding to the old one.
        /// </summary>
        private static void SplitReference()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so a lookup must match a key's exact characters and casing. The
            // field is assigned before any entry is added. If a QuoteXmlFile call below throws, or
            // returns null (the Dictionary indexer rejects a null key with ArgumentNullException),
            // the method stops and keywordsHandle holds only the entries written up to that point.
            keywordsHandle = new Dictionary<string, int>();
            // Every line follows one pattern: the integer argument picks the key string through
            // QuoteXmlFile, and the right-hand side is the code stored for it. Codes rise by one
            // per statement, so code n sits on the (n+1)-th assignment. For example, the string
            // from argument 30922 maps to 0 and the one from 30933 maps to 1. Inserting a line in
            // the middle would shift this sequence unless every later code were renumbered.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(30922)] = 0;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(30933)] = 1;
            // Argument 31129 is passed again further down, for code 140. If both calls yield the
            // same string, that later assignment overwrites this one and a lookup returns 140, not
            // 13.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(30946)] = 2;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(30963)] = 3;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(30984)] = 4;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(30997)] = 5;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31012)] = 6;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31807)] = 7;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31052)] = 8;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31071)] = 9;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31092)] = 10;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31109)] = 11;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31118)] = 12;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31129)] = 13;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31142)] = 14;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31155)] = 15;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31166)] = 16;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31175)] = 17;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31182)] = 18;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31189)] = 19;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31200)] = 20;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31209)] = 21;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31218)] = 22;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31225)] = 23;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31236)] = 24;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31247)] = 25;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31256)] = 26;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31267)] = 27;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31286)] = 28;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31295)] = 29;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31306)] = 30;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31321)] = 31;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31338)] = 32;
            // From here the arguments step by three (31343, 31346, 31349, ...) while the codes
            // still step by one. The arguments are only inputs to QuoteXmlFile, and the code
            // attached to each key is fixed by statement order, not derived from the argument.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31343)] = 33;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31346)] = 34;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31349)] = 35;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31352)] = 36;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31355)] = 37;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31358)] = 38;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31361)] = 39;
            // Argument 166 breaks the otherwise rising run of arguments. Its key still receives
            // code 40 and its neighbours keep 39 and 41, because only the position of the
            // statement decides the code.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(166)] = 40;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31364)] = 41;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31367)] = 42;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31370)] = 43;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31373)] = 44;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31376)] = 45;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31379)] = 46;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31382)] = 47;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31385)] = 48;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31388)] = 49;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31391)] = 50;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31394)] = 51;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31397)] = 52;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31400)] = 53;
            // Likewise, argument 163 sits between 31400 and 31403, yet its key gets code 54 purely
            // by position.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(163)] = 54;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31403)] = 55;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31406)] = 56;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31409)] = 57;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31412)] = 58;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31415)] = 59;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31438)] = 60;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31457)] = 61;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31482)] = 62;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31505)] = 63;
            // Argument 32229 lies outside the surrounding run (31505 before, 31545 after). From
            // here on the arguments no longer rise in step with the codes, so a key's code cannot
            // be worked out from its argument and must be read from its own line.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32229)] = 64;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31545)] = 65;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31548)] = 66;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31551)] = 67;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31554)] = 68;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31557)] = 69;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31560)] = 70;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31563)] = 71;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31566)] = 72;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31569)] = 73;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31572)] = 74;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31575)] = 75;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31578)] = 76;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31581)] = 77;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31584)] = 78;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31587)] = 79;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31590)] = 80;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31593)] = 81;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31596)] = 82;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31599)] = 83;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31602)] = 84;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31605)] = 85;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31608)] = 86;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31611)] = 87;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31614)] = 88;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31617)] = 89;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31620)] = 90;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31623)] = 91;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31642)] = 92;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31649)] = 93;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31670)] = 94;
            // Argument 32041 is passed seven times, for codes 95, 97, 109, 111, 112, 117 and 125.
            // If each call returns the same string, each assignment replaces the code written
            // before it. After the method finishes, that key maps to 125, and codes 95, 97, 109,
            // 111, 112 and 117 are no longer reachable through it.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32041)] = 95;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(38015)] = 96;
            // This is the second use of argument 32041. When the strings match, code 97 replaces
            // the 95 written two lines up.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32041)] = 97;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32054)] = 98;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31762)] = 99;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32083)] = 100;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32164)] = 101;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31961)] = 102;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31974)] = 103;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32251)] = 104;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32181)] = 105;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33275)] = 106;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31882)] = 107;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32483)] = 108;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32041)] = 109;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33388)] = 110;
            // Argument 32041 appears on this line and the next, giving back-to-back writes of
            // codes 111 and 112. With matching strings, the key holds 111 only until the very next
            // statement replaces it.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32041)] = 111;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32041)] = 112;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31526)] = 113;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31031)] = 114;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31830)] = 115;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32108)] = 116;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32041)] = 117;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31948)] = 118;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32416)] = 119;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32272)] = 120;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32636)] = 121;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33740)] = 122;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31909)] = 123;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32561)] = 124;
            // This is the last of the seven uses of argument 32041. When the strings match, 125 is
            // the code that a lookup of that key returns once the method ends.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32041)] = 125;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33853)] = 126;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33369)] = 127;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31691)] = 128;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31712)] = 129;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31721)] = 130;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31790)] = 131;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31755)] = 132;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32741)] = 133;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31775)] = 134;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32326)] = 135;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32917)] = 136;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32434)] = 137;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31855)] = 138;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32610)] = 139;
            // This is the second use of argument 31129, which was first given code 13. When both
            // calls return the same string, the value stored here, 140, is the one that stays.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31129)] = 140;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32834)] = 141;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32283)] = 142;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32760)] = 143;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32677)] = 144;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32811)] = 145;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32890)] = 146;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32240)] = 147;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32631)] = 148;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32022)] = 149;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(31993)] = 150;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32352)] = 151;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32587)] = 152;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32488)] = 153;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32135)] = 154;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32707)] = 155;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32662)] = 156;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32784)] = 157;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32204)] = 158;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32991)] = 159;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32936)] = 160;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32949)] = 161;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33015)] = 162;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32972)] = 163;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33004)] = 164;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32429)] = 165;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33028)] = 166;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33100)] = 167;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33045)] = 168;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33058)] = 169;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33081)] = 170;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33168)] = 171;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33113)] = 172;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33126)] = 173;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33149)] = 174;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32655)] = 175;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33181)] = 176;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33249)] = 177;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33194)] = 178;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33207)] = 179;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33262)] = 180;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33230)] = 181;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32873)] = 182;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32470)] = 183;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33343)] = 184;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33288)] = 185;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33301)] = 186;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33324)] = 187;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33356)] = 188;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32696)] = 189;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32566)] = 190;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33456)] = 191;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33401)] = 192;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33414)] = 193;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33480)] = 194;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33437)] = 195;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33469)] = 196;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32513)] = 197;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33493)] = 198;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33565)] = 199;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33510)] = 200;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33523)] = 201;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33546)] = 202;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33633)] = 203;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33578)] = 204;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33591)] = 205;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33614)] = 206;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32866)] = 207;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33646)] = 208;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33714)] = 209;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33659)] = 210;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33672)] = 211;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33727)] = 212;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33695)] = 213;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32728)] = 214;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32548)] = 215;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33808)] = 216;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33753)] = 217;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33766)] = 218;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33789)] = 219;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33821)] = 220;
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(32773)] = 221;
            // The final assignment gives code 222, the highest, so codes range from 0 to 222 and
            // the dictionary holds at most 223 entries. Suppose the repeated arguments 32041 and
            // 31129 each yield a single string and every other argument yields a different one.
            // Then seven assignments only overwrite, the table ends with 216 entries, and codes
            // such as 13 and 95 have no key that returns them.
            keywordsHandle[AssemblyDesigner.QuoteXmlFile(33834)] = 222;
        }
    }
}
