/*
 * Fills a static lookup table that maps strings to integer codes from 0 to 222, one code per line.
 * Each key is whatever SymbolLoader.DisableDevice returns for the integer argument on that line,
 * so the key text is produced at run time rather than written here as literals. DeployDatabase
 * starts from a new, empty Dictionary every time it runs and writes the entries in ascending code
 * order through the indexer. Because of that, a key produced more than once keeps only the code
 * from its last line. Code that reads optionsList afterwards gets a code by looking up its string.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class QueueService : PaneService
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace the static field
        /// optionsList. Calling it again drops the previous dictionary, including any entries other
        /// code added to it, and rebuilds the same assignments. If a DisableDevice call threw, the
        /// method would stop partway, and optionsList would hold only the entries written before
        /// that call.
        /// </summary>
        static void DeployDatabase()
        {
            // The field points at the new empty dictionary before any entry is written, so
            // anything that reads optionsList while this method is still running sees a partly
            // filled table. The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so a lookup must match the returned text exactly.
            optionsList = new Dictionary<string, int>();
            // Entries are set with the indexer rather than Add, so a repeated key does not throw
            // ArgumentException; it replaces the earlier code. A null key from DisableDevice would
            // make the indexer throw ArgumentNullException and end the fill at that line.
            optionsList[SymbolLoader.DisableDevice(30922)] = 0;
            optionsList[SymbolLoader.DisableDevice(30933)] = 1;
            optionsList[SymbolLoader.DisableDevice(30946)] = 2;
            optionsList[SymbolLoader.DisableDevice(30963)] = 3;
            optionsList[SymbolLoader.DisableDevice(30984)] = 4;
            optionsList[SymbolLoader.DisableDevice(30997)] = 5;
            optionsList[SymbolLoader.DisableDevice(31012)] = 6;
            optionsList[SymbolLoader.DisableDevice(31807)] = 7;
            optionsList[SymbolLoader.DisableDevice(31052)] = 8;
            optionsList[SymbolLoader.DisableDevice(31071)] = 9;
            optionsList[SymbolLoader.DisableDevice(31092)] = 10;
            optionsList[SymbolLoader.DisableDevice(31109)] = 11;
            optionsList[SymbolLoader.DisableDevice(31118)] = 12;
            // The argument 31129 is passed again on the line that assigns 140. If DisableDevice
            // returns the same string both times, the later write wins, this key ends up mapped to
            // 140, and code 13 is reachable through no key.
            optionsList[SymbolLoader.DisableDevice(31129)] = 13;
            optionsList[SymbolLoader.DisableDevice(31142)] = 14;
            optionsList[SymbolLoader.DisableDevice(31155)] = 15;
            optionsList[SymbolLoader.DisableDevice(31166)] = 16;
            optionsList[SymbolLoader.DisableDevice(31175)] = 17;
            optionsList[SymbolLoader.DisableDevice(31182)] = 18;
            optionsList[SymbolLoader.DisableDevice(31189)] = 19;
            optionsList[SymbolLoader.DisableDevice(31200)] = 20;
            optionsList[SymbolLoader.DisableDevice(31209)] = 21;
            optionsList[SymbolLoader.DisableDevice(31218)] = 22;
            optionsList[SymbolLoader.DisableDevice(31225)] = 23;
            optionsList[SymbolLoader.DisableDevice(31236)] = 24;
            optionsList[SymbolLoader.DisableDevice(31247)] = 25;
            optionsList[SymbolLoader.DisableDevice(31256)] = 26;
            optionsList[SymbolLoader.DisableDevice(31267)] = 27;
            optionsList[SymbolLoader.DisableDevice(31286)] = 28;
            optionsList[SymbolLoader.DisableDevice(31295)] = 29;
            optionsList[SymbolLoader.DisableDevice(31306)] = 30;
            optionsList[SymbolLoader.DisableDevice(31321)] = 31;
            optionsList[SymbolLoader.DisableDevice(31338)] = 32;
            // From here the arguments rise by 3 per line up to 31415, with the lines for codes 40
            // and 54 outside that run. The code each string gets depends only on the literal on
            // its line, not on how the arguments are spaced. Inserting or removing a line
            // therefore renumbers nothing; each later literal would have to be changed by hand.
            optionsList[SymbolLoader.DisableDevice(31343)] = 33;
            optionsList[SymbolLoader.DisableDevice(31346)] = 34;
            optionsList[SymbolLoader.DisableDevice(31349)] = 35;
            optionsList[SymbolLoader.DisableDevice(31352)] = 36;
            optionsList[SymbolLoader.DisableDevice(31355)] = 37;
            optionsList[SymbolLoader.DisableDevice(31358)] = 38;
            optionsList[SymbolLoader.DisableDevice(31361)] = 39;
            // This argument sits far below its neighbours but is handled exactly like them. Only
            // the returned string and the literal 40 affect the table.
            optionsList[SymbolLoader.DisableDevice(166)] = 40;
            optionsList[SymbolLoader.DisableDevice(31364)] = 41;
            optionsList[SymbolLoader.DisableDevice(31367)] = 42;
            optionsList[SymbolLoader.DisableDevice(31370)] = 43;
            optionsList[SymbolLoader.DisableDevice(31373)] = 44;
            optionsList[SymbolLoader.DisableDevice(31376)] = 45;
            optionsList[SymbolLoader.DisableDevice(31379)] = 46;
            optionsList[SymbolLoader.DisableDevice(31382)] = 47;
            optionsList[SymbolLoader.DisableDevice(31385)] = 48;
            optionsList[SymbolLoader.DisableDevice(31388)] = 49;
            optionsList[SymbolLoader.DisableDevice(31391)] = 50;
            optionsList[SymbolLoader.DisableDevice(31394)] = 51;
            optionsList[SymbolLoader.DisableDevice(31397)] = 52;
            optionsList[SymbolLoader.DisableDevice(31400)] = 53;
            optionsList[SymbolLoader.DisableDevice(163)] = 54;
            optionsList[SymbolLoader.DisableDevice(31403)] = 55;
            optionsList[SymbolLoader.DisableDevice(31406)] = 56;
            optionsList[SymbolLoader.DisableDevice(31409)] = 57;
            optionsList[SymbolLoader.DisableDevice(31412)] = 58;
            optionsList[SymbolLoader.DisableDevice(31415)] = 59;
            optionsList[SymbolLoader.DisableDevice(31438)] = 60;
            optionsList[SymbolLoader.DisableDevice(31457)] = 61;
            optionsList[SymbolLoader.DisableDevice(31482)] = 62;
            optionsList[SymbolLoader.DisableDevice(31505)] = 63;
            // From this line on, the arguments no longer rise with the codes. The order of the
            // lines and their literals decide which code each string receives, not the size of the
            // argument.
            optionsList[SymbolLoader.DisableDevice(32229)] = 64;
            optionsList[SymbolLoader.DisableDevice(31545)] = 65;
            optionsList[SymbolLoader.DisableDevice(31548)] = 66;
            optionsList[SymbolLoader.DisableDevice(31551)] = 67;
            optionsList[SymbolLoader.DisableDevice(31554)] = 68;
            optionsList[SymbolLoader.DisableDevice(31557)] = 69;
            optionsList[SymbolLoader.DisableDevice(31560)] = 70;
            optionsList[SymbolLoader.DisableDevice(31563)] = 71;
            optionsList[SymbolLoader.DisableDevice(31566)] = 72;
            optionsList[SymbolLoader.DisableDevice(31569)] = 73;
            optionsList[SymbolLoader.DisableDevice(31572)] = 74;
            optionsList[SymbolLoader.DisableDevice(31575)] = 75;
            optionsList[SymbolLoader.DisableDevice(31578)] = 76;
            optionsList[SymbolLoader.DisableDevice(31581)] = 77;
            optionsList[SymbolLoader.DisableDevice(31584)] = 78;
            optionsList[SymbolLoader.DisableDevice(31587)] = 79;
            optionsList[SymbolLoader.DisableDevice(31590)] = 80;
            optionsList[SymbolLoader.DisableDevice(31593)] = 81;
            optionsList[SymbolLoader.DisableDevice(31596)] = 82;
            optionsList[SymbolLoader.DisableDevice(31599)] = 83;
            optionsList[SymbolLoader.DisableDevice(31602)] = 84;
            optionsList[SymbolLoader.DisableDevice(31605)] = 85;
            optionsList[SymbolLoader.DisableDevice(31608)] = 86;
            optionsList[SymbolLoader.DisableDevice(31611)] = 87;
            optionsList[SymbolLoader.DisableDevice(31614)] = 88;
            optionsList[SymbolLoader.DisableDevice(31617)] = 89;
            optionsList[SymbolLoader.DisableDevice(31620)] = 90;
            optionsList[SymbolLoader.DisableDevice(31623)] = 91;
            optionsList[SymbolLoader.DisableDevice(31642)] = 92;
            optionsList[SymbolLoader.DisableDevice(31649)] = 93;
            optionsList[SymbolLoader.DisableDevice(31670)] = 94;
            // The argument 32041 is passed for codes 95, 97, 109, 111, 112, 117 and 125. Traced in
            // order, assuming the same string comes back each time: the key is set to 95, then
            // overwritten by 97, 109, 111, 112 and 117, and ends at 125. Codes 95, 97, 109, 111,
            // 112 and 117 then map from no key, because each code is written on one line only.
            optionsList[SymbolLoader.DisableDevice(32041)] = 95;
            optionsList[SymbolLoader.DisableDevice(38015)] = 96;
            // Second write for argument 32041. Under the trace above, code 97 is replaced later
            // and does not survive.
            optionsList[SymbolLoader.DisableDevice(32041)] = 97;
            optionsList[SymbolLoader.DisableDevice(32054)] = 98;
            optionsList[SymbolLoader.DisableDevice(31762)] = 99;
            optionsList[SymbolLoader.DisableDevice(32083)] = 100;
            optionsList[SymbolLoader.DisableDevice(32164)] = 101;
            optionsList[SymbolLoader.DisableDevice(31961)] = 102;
            optionsList[SymbolLoader.DisableDevice(31974)] = 103;
            optionsList[SymbolLoader.DisableDevice(32251)] = 104;
            optionsList[SymbolLoader.DisableDevice(32181)] = 105;
            optionsList[SymbolLoader.DisableDevice(33275)] = 106;
            optionsList[SymbolLoader.DisableDevice(31882)] = 107;
            optionsList[SymbolLoader.DisableDevice(32483)] = 108;
            // Third write for argument 32041. Code 109 is overwritten by the later lines for 111,
            // 112, 117 and 125.
            optionsList[SymbolLoader.DisableDevice(32041)] = 109;
            optionsList[SymbolLoader.DisableDevice(33388)] = 110;
            // The next two lines reuse 32041 back to back. Under the same assumption, code 111 is
            // replaced at once by 112, and 112 later by 117 and 125.
            optionsList[SymbolLoader.DisableDevice(32041)] = 111;
            optionsList[SymbolLoader.DisableDevice(32041)] = 112;
            optionsList[SymbolLoader.DisableDevice(31526)] = 113;
            optionsList[SymbolLoader.DisableDevice(31031)] = 114;
            optionsList[SymbolLoader.DisableDevice(31830)] = 115;
            optionsList[SymbolLoader.DisableDevice(32108)] = 116;
            // Sixth write for argument 32041. Code 117 lasts only until the line assigning 125.
            optionsList[SymbolLoader.DisableDevice(32041)] = 117;
            optionsList[SymbolLoader.DisableDevice(31948)] = 118;
            optionsList[SymbolLoader.DisableDevice(32416)] = 119;
            optionsList[SymbolLoader.DisableDevice(32272)] = 120;
            optionsList[SymbolLoader.DisableDevice(32636)] = 121;
            optionsList[SymbolLoader.DisableDevice(33740)] = 122;
            optionsList[SymbolLoader.DisableDevice(31909)] = 123;
            optionsList[SymbolLoader.DisableDevice(32561)] = 124;
            // Last line with argument 32041, so under the same-string assumption 125 is the code
            // that key keeps after the method returns.
            optionsList[SymbolLoader.DisableDevice(32041)] = 125;
            optionsList[SymbolLoader.DisableDevice(33853)] = 126;
            optionsList[SymbolLoader.DisableDevice(33369)] = 127;
            optionsList[SymbolLoader.DisableDevice(31691)] = 128;
            optionsList[SymbolLoader.DisableDevice(31712)] = 129;
            optionsList[SymbolLoader.DisableDevice(31721)] = 130;
            optionsList[SymbolLoader.DisableDevice(31790)] = 131;
            optionsList[SymbolLoader.DisableDevice(31755)] = 132;
            optionsList[SymbolLoader.DisableDevice(32741)] = 133;
            optionsList[SymbolLoader.DisableDevice(31775)] = 134;
            optionsList[SymbolLoader.DisableDevice(32326)] = 135;
            optionsList[SymbolLoader.DisableDevice(32917)] = 136;
            optionsList[SymbolLoader.DisableDevice(32434)] = 137;
            optionsList[SymbolLoader.DisableDevice(31855)] = 138;
            optionsList[SymbolLoader.DisableDevice(32610)] = 139;
            // Repeats the argument from the line that assigns 13. This later write is the one that
            // stays, so the key maps to 140.
            optionsList[SymbolLoader.DisableDevice(31129)] = 140;
            optionsList[SymbolLoader.DisableDevice(32834)] = 141;
            optionsList[SymbolLoader.DisableDevice(32283)] = 142;
            optionsList[SymbolLoader.DisableDevice(32760)] = 143;
            optionsList[SymbolLoader.DisableDevice(32677)] = 144;
            optionsList[SymbolLoader.DisableDevice(32811)] = 145;
            optionsList[SymbolLoader.DisableDevice(32890)] = 146;
            optionsList[SymbolLoader.DisableDevice(32240)] = 147;
            optionsList[SymbolLoader.DisableDevice(32631)] = 148;
            optionsList[SymbolLoader.DisableDevice(32022)] = 149;
            optionsList[SymbolLoader.DisableDevice(31993)] = 150;
            optionsList[SymbolLoader.DisableDevice(32352)] = 151;
            optionsList[SymbolLoader.DisableDevice(32587)] = 152;
            optionsList[SymbolLoader.DisableDevice(32488)] = 153;
            optionsList[SymbolLoader.DisableDevice(32135)] = 154;
            optionsList[SymbolLoader.DisableDevice(32707)] = 155;
            optionsList[SymbolLoader.DisableDevice(32662)] = 156;
            optionsList[SymbolLoader.DisableDevice(32784)] = 157;
            optionsList[SymbolLoader.DisableDevice(32204)] = 158;
            optionsList[SymbolLoader.DisableDevice(32991)] = 159;
            optionsList[SymbolLoader.DisableDevice(32936)] = 160;
            optionsList[SymbolLoader.DisableDevice(32949)] = 161;
            optionsList[SymbolLoader.DisableDevice(33015)] = 162;
            optionsList[SymbolLoader.DisableDevice(32972)] = 163;
            optionsList[SymbolLoader.DisableDevice(33004)] = 164;
            // This argument differs from the nearby 32416 and 32434, so it adds a separate key,
            // provided the returned strings differ. Only identical strings collapse into one
            // entry.
            optionsList[SymbolLoader.DisableDevice(32429)] = 165;
            optionsList[SymbolLoader.DisableDevice(33028)] = 166;
            optionsList[SymbolLoader.DisableDevice(33100)] = 167;
            optionsList[SymbolLoader.DisableDevice(33045)] = 168;
            optionsList[SymbolLoader.DisableDevice(33058)] = 169;
            optionsList[SymbolLoader.DisableDevice(33081)] = 170;
            optionsList[SymbolLoader.DisableDevice(33168)] = 171;
            optionsList[SymbolLoader.DisableDevice(33113)] = 172;
            optionsList[SymbolLoader.DisableDevice(33126)] = 173;
            optionsList[SymbolLoader.DisableDevice(33149)] = 174;
            optionsList[SymbolLoader.DisableDevice(32655)] = 175;
            optionsList[SymbolLoader.DisableDevice(33181)] = 176;
            optionsList[SymbolLoader.DisableDevice(33249)] = 177;
            optionsList[SymbolLoader.DisableDevice(33194)] = 178;
            optionsList[SymbolLoader.DisableDevice(33207)] = 179;
            optionsList[SymbolLoader.DisableDevice(33262)] = 180;
            optionsList[SymbolLoader.DisableDevice(33230)] = 181;
            optionsList[SymbolLoader.DisableDevice(32873)] = 182;
            optionsList[SymbolLoader.DisableDevice(32470)] = 183;
            optionsList[SymbolLoader.DisableDevice(33343)] = 184;
            optionsList[SymbolLoader.DisableDevice(33288)] = 185;
            optionsList[SymbolLoader.DisableDevice(33301)] = 186;
            optionsList[SymbolLoader.DisableDevice(33324)] = 187;
            optionsList[SymbolLoader.DisableDevice(33356)] = 188;
            optionsList[SymbolLoader.DisableDevice(32696)] = 189;
            optionsList[SymbolLoader.DisableDevice(32566)] = 190;
            optionsList[SymbolLoader.DisableDevice(33456)] = 191;
            optionsList[SymbolLoader.DisableDevice(33401)] = 192;
            optionsList[SymbolLoader.DisableDevice(33414)] = 193;
            optionsList[SymbolLoader.DisableDevice(33480)] = 194;
            optionsList[SymbolLoader.DisableDevice(33437)] = 195;
            optionsList[SymbolLoader.DisableDevice(33469)] = 196;
            optionsList[SymbolLoader.DisableDevice(32513)] = 197;
            optionsList[SymbolLoader.DisableDevice(33493)] = 198;
            optionsList[SymbolLoader.DisableDevice(33565)] = 199;
            optionsList[SymbolLoader.DisableDevice(33510)] = 200;
            optionsList[SymbolLoader.DisableDevice(33523)] = 201;
            optionsList[SymbolLoader.DisableDevice(33546)] = 202;
            optionsList[SymbolLoader.DisableDevice(33633)] = 203;
            optionsList[SymbolLoader.DisableDevice(33578)] = 204;
            optionsList[SymbolLoader.DisableDevice(33591)] = 205;
            optionsList[SymbolLoader.DisableDevice(33614)] = 206;
            optionsList[SymbolLoader.DisableDevice(32866)] = 207;
            optionsList[SymbolLoader.DisableDevice(33646)] = 208;
            optionsList[SymbolLoader.DisableDevice(33714)] = 209;
            optionsList[SymbolLoader.DisableDevice(33659)] = 210;
            optionsList[SymbolLoader.DisableDevice(33672)] = 211;
            optionsList[SymbolLoader.DisableDevice(33727)] = 212;
            optionsList[SymbolLoader.DisableDevice(33695)] = 213;
            optionsList[SymbolLoader.DisableDevice(32728)] = 214;
            optionsList[SymbolLoader.DisableDevice(32548)] = 215;
            optionsList[SymbolLoader.DisableDevice(33808)] = 216;
            optionsList[SymbolLoader.DisableDevice(33753)] = 217;
            optionsList[SymbolLoader.DisableDevice(33766)] = 218;
            optionsList[SymbolLoader.DisableDevice(33789)] = 219;
            optionsList[SymbolLoader.DisableDevice(33821)] = 220;
            optionsList[SymbolLoader.DisableDevice(32773)] = 221;
            // Final entry, code 222. There are 223 lines writing codes 0 to 222 once each. Since
            // 32041 is passed seven times and 31129 twice, the dictionary holds at most 216 keys
            // when equal arguments give equal strings. It holds fewer if different arguments ever
            // return the same text.
            optionsList[SymbolLoader.DisableDevice(33834)] = 222;
        }
    }
}
