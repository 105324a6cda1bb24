/*
 * Builds the static lookup table reason, which maps strings returned by
 * AssistantSerializer.CopyClient to integer codes. The only method here, EditStub, replaces the
 * table with a new Dictionary and fills it by indexer assignment in one fixed order, so the table
 * is complete only once the method returns. Most codes get two string keys and some get one. The
 * codes run from 0 to 94 and then from 129 to 222, with nothing in between. Because a later write
 * to a key replaces an earlier one, the order of the lines decides the final code of any key that
 * is written twice.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Returns nothing and takes no input: its only effect is to leave a freshly built table in
        /// the static field reason. Any code that reads reason must run after this method, or it
        /// will see no table or an older one. Each key string is computed by a CopyClient call
        /// while the method runs, so the cost of those calls is paid here, once per call of
        /// EditStub.
        /// </summary>
        private static void EditStub()
        {
            // A new instance is assigned rather than the old one being cleared, so calling
            // EditStub again drops every earlier entry, including any added by other code. No
            // capacity is passed, so the dictionary grows as entries arrive. String keys use the
            // default comparer, which is ordinal and case-sensitive.
            reason = new Dictionary<string, int>();
            // Indexer assignment is used instead of Add, so a key that is already present is
            // overwritten silently instead of raising ArgumentException. A null key would still
            // throw ArgumentNullException from the indexer.
            reason[AssistantSerializer.CopyClient(30922)] = 0;
            reason[AssistantSerializer.CopyClient(30933)] = 1;
            // Codes with two keys: looking up either of these two strings yields 2. The same holds
            // for every pair of lines that share a code below.
            reason[AssistantSerializer.CopyClient(38024)] = 2;
            reason[AssistantSerializer.CopyClient(30946)] = 2;
            // Code 3 has only this one key. A reverse search from 3 finds a single string, but
            // from 2 or 4 it finds two.
            reason[AssistantSerializer.CopyClient(30963)] = 3;
            reason[AssistantSerializer.CopyClient(38043)] = 4;
            reason[AssistantSerializer.CopyClient(30984)] = 4;
            reason[AssistantSerializer.CopyClient(30997)] = 5;
            reason[AssistantSerializer.CopyClient(31012)] = 6;
            reason[AssistantSerializer.CopyClient(38066)] = 7;
            reason[AssistantSerializer.CopyClient(31807)] = 7;
            reason[AssistantSerializer.CopyClient(31052)] = 8;
            reason[AssistantSerializer.CopyClient(31071)] = 9;
            reason[AssistantSerializer.CopyClient(38083)] = 10;
            reason[AssistantSerializer.CopyClient(31092)] = 10;
            reason[AssistantSerializer.CopyClient(31109)] = 11;
            reason[AssistantSerializer.CopyClient(31118)] = 12;
            // This is one of two keys for code 13. The other key's argument is reused further down
            // with a different code, so 13 may end up reachable through this key alone.
            reason[AssistantSerializer.CopyClient(32855)] = 13;
            // Argument 31129 is assigned again near the end with code 141. Since the later write
            // wins, CopyClient(31129) maps to 141 after the method finishes, not 13, provided
            // CopyClient returns equal strings for equal arguments.
            reason[AssistantSerializer.CopyClient(31129)] = 13;
            // From here through code 31, each code gets exactly one key, one line per code in
            // ascending order.
            reason[AssistantSerializer.CopyClient(31142)] = 14;
            reason[AssistantSerializer.CopyClient(31155)] = 15;
            reason[AssistantSerializer.CopyClient(31166)] = 16;
            reason[AssistantSerializer.CopyClient(31175)] = 17;
            reason[AssistantSerializer.CopyClient(31182)] = 18;
            reason[AssistantSerializer.CopyClient(31189)] = 19;
            reason[AssistantSerializer.CopyClient(31200)] = 20;
            reason[AssistantSerializer.CopyClient(31209)] = 21;
            reason[AssistantSerializer.CopyClient(31218)] = 22;
            reason[AssistantSerializer.CopyClient(31225)] = 23;
            reason[AssistantSerializer.CopyClient(31236)] = 24;
            reason[AssistantSerializer.CopyClient(31247)] = 25;
            reason[AssistantSerializer.CopyClient(31256)] = 26;
            reason[AssistantSerializer.CopyClient(31267)] = 27;
            reason[AssistantSerializer.CopyClient(31286)] = 28;
            reason[AssistantSerializer.CopyClient(31295)] = 29;
            reason[AssistantSerializer.CopyClient(31306)] = 30;
            reason[AssistantSerializer.CopyClient(31321)] = 31;
            // From code 32 through 58, each code gets two keys written on adjacent lines. A lookup
            // by either string returns the same code.
            reason[AssistantSerializer.CopyClient(38108)] = 32;
            reason[AssistantSerializer.CopyClient(31338)] = 32;
            reason[AssistantSerializer.CopyClient(38127)] = 33;
            reason[AssistantSerializer.CopyClient(31343)] = 33;
            reason[AssistantSerializer.CopyClient(38138)] = 34;
            reason[AssistantSerializer.CopyClient(31346)] = 34;
            reason[AssistantSerializer.CopyClient(38147)] = 35;
            reason[AssistantSerializer.CopyClient(31349)] = 35;
            reason[AssistantSerializer.CopyClient(37788)] = 36;
            reason[AssistantSerializer.CopyClient(31352)] = 36;
            reason[AssistantSerializer.CopyClient(38154)] = 37;
            reason[AssistantSerializer.CopyClient(31355)] = 37;
            reason[AssistantSerializer.CopyClient(38169)] = 38;
            reason[AssistantSerializer.CopyClient(31358)] = 38;
            reason[AssistantSerializer.CopyClient(38176)] = 39;
            reason[AssistantSerializer.CopyClient(31361)] = 39;
            reason[AssistantSerializer.CopyClient(38187)] = 40;
            // Same pattern as its neighbours. This key and the one above both map to 40.
            reason[AssistantSerializer.CopyClient(166)] = 40;
            reason[AssistantSerializer.CopyClient(38194)] = 41;
            reason[AssistantSerializer.CopyClient(31364)] = 41;
            reason[AssistantSerializer.CopyClient(38203)] = 42;
            reason[AssistantSerializer.CopyClient(31367)] = 42;
            reason[AssistantSerializer.CopyClient(38216)] = 43;
            reason[AssistantSerializer.CopyClient(31370)] = 43;
            reason[AssistantSerializer.CopyClient(38227)] = 44;
            reason[AssistantSerializer.CopyClient(31373)] = 44;
            reason[AssistantSerializer.CopyClient(38240)] = 45;
            reason[AssistantSerializer.CopyClient(31376)] = 45;
            reason[AssistantSerializer.CopyClient(38245)] = 46;
            reason[AssistantSerializer.CopyClient(31379)] = 46;
            reason[AssistantSerializer.CopyClient(38250)] = 47;
            reason[AssistantSerializer.CopyClient(31382)] = 47;
            reason[AssistantSerializer.CopyClient(38265)] = 48;
            reason[AssistantSerializer.CopyClient(31385)] = 48;
            reason[AssistantSerializer.CopyClient(38270)] = 49;
            reason[AssistantSerializer.CopyClient(31388)] = 49;
            reason[AssistantSerializer.CopyClient(38281)] = 50;
            reason[AssistantSerializer.CopyClient(31391)] = 50;
            reason[AssistantSerializer.CopyClient(38288)] = 51;
            reason[AssistantSerializer.CopyClient(31394)] = 51;
            reason[AssistantSerializer.CopyClient(38299)] = 52;
            reason[AssistantSerializer.CopyClient(31397)] = 52;
            reason[AssistantSerializer.CopyClient(38306)] = 53;
            reason[AssistantSerializer.CopyClient(31400)] = 53;
            reason[AssistantSerializer.CopyClient(38321)] = 54;
            // Code 54 is another pair. Either key returns 54.
            reason[AssistantSerializer.CopyClient(163)] = 54;
            reason[AssistantSerializer.CopyClient(37739)] = 55;
            reason[AssistantSerializer.CopyClient(31403)] = 55;
            reason[AssistantSerializer.CopyClient(38334)] = 56;
            reason[AssistantSerializer.CopyClient(31406)] = 56;
            reason[AssistantSerializer.CopyClient(38339)] = 57;
            reason[AssistantSerializer.CopyClient(31409)] = 57;
            reason[AssistantSerializer.CopyClient(38346)] = 58;
            reason[AssistantSerializer.CopyClient(31412)] = 58;
            // Code 59 breaks the pairing and has a single key. Code 61 and code 63 below are
            // single as well, while 60, 62 and 64 onward are pairs again.
            reason[AssistantSerializer.CopyClient(31415)] = 59;
            reason[AssistantSerializer.CopyClient(38355)] = 60;
            reason[AssistantSerializer.CopyClient(31438)] = 60;
            reason[AssistantSerializer.CopyClient(31457)] = 61;
            reason[AssistantSerializer.CopyClient(38374)] = 62;
            reason[AssistantSerializer.CopyClient(31482)] = 62;
            reason[AssistantSerializer.CopyClient(31505)] = 63;
            reason[AssistantSerializer.CopyClient(38401)] = 64;
            // Code 64 starts another run of pairs that lasts through code 90.
            reason[AssistantSerializer.CopyClient(32229)] = 64;
            reason[AssistantSerializer.CopyClient(38420)] = 65;
            reason[AssistantSerializer.CopyClient(31545)] = 65;
            reason[AssistantSerializer.CopyClient(38431)] = 66;
            reason[AssistantSerializer.CopyClient(31548)] = 66;
            reason[AssistantSerializer.CopyClient(38440)] = 67;
            reason[AssistantSerializer.CopyClient(31551)] = 67;
            reason[AssistantSerializer.CopyClient(38447)] = 68;
            reason[AssistantSerializer.CopyClient(31554)] = 68;
            reason[AssistantSerializer.CopyClient(38458)] = 69;
            reason[AssistantSerializer.CopyClient(31557)] = 69;
            reason[AssistantSerializer.CopyClient(38473)] = 70;
            reason[AssistantSerializer.CopyClient(31560)] = 70;
            reason[AssistantSerializer.CopyClient(38480)] = 71;
            reason[AssistantSerializer.CopyClient(31563)] = 71;
            reason[AssistantSerializer.CopyClient(38491)] = 72;
            reason[AssistantSerializer.CopyClient(31566)] = 72;
            reason[AssistantSerializer.CopyClient(38498)] = 73;
            reason[AssistantSerializer.CopyClient(31569)] = 73;
            reason[AssistantSerializer.CopyClient(38507)] = 74;
            reason[AssistantSerializer.CopyClient(31572)] = 74;
            reason[AssistantSerializer.CopyClient(38516)] = 75;
            reason[AssistantSerializer.CopyClient(31575)] = 75;
            reason[AssistantSerializer.CopyClient(38527)] = 76;
            reason[AssistantSerializer.CopyClient(31578)] = 76;
            // Argument 32631 is written again later with code 149, which replaces this 77. After
            // the method ends, code 77 keeps only the key on the next line, unless the two calls
            // produce different strings.
            reason[AssistantSerializer.CopyClient(32631)] = 77;
            reason[AssistantSerializer.CopyClient(31581)] = 77;
            reason[AssistantSerializer.CopyClient(38540)] = 78;
            reason[AssistantSerializer.CopyClient(31584)] = 78;
            reason[AssistantSerializer.CopyClient(38545)] = 79;
            reason[AssistantSerializer.CopyClient(31587)] = 79;
            reason[AssistantSerializer.CopyClient(37717)] = 80;
            reason[AssistantSerializer.CopyClient(31590)] = 80;
            reason[AssistantSerializer.CopyClient(38560)] = 81;
            reason[AssistantSerializer.CopyClient(31593)] = 81;
            reason[AssistantSerializer.CopyClient(38571)] = 82;
            reason[AssistantSerializer.CopyClient(31596)] = 82;
            reason[AssistantSerializer.CopyClient(38578)] = 83;
            reason[AssistantSerializer.CopyClient(31599)] = 83;
            reason[AssistantSerializer.CopyClient(38589)] = 84;
            reason[AssistantSerializer.CopyClient(31602)] = 84;
            reason[AssistantSerializer.CopyClient(38596)] = 85;
            reason[AssistantSerializer.CopyClient(31605)] = 85;
            reason[AssistantSerializer.CopyClient(38611)] = 86;
            reason[AssistantSerializer.CopyClient(31608)] = 86;
            reason[AssistantSerializer.CopyClient(38624)] = 87;
            reason[AssistantSerializer.CopyClient(31611)] = 87;
            reason[AssistantSerializer.CopyClient(38635)] = 88;
            reason[AssistantSerializer.CopyClient(31614)] = 88;
            reason[AssistantSerializer.CopyClient(38640)] = 89;
            reason[AssistantSerializer.CopyClient(31617)] = 89;
            reason[AssistantSerializer.CopyClient(38647)] = 90;
            reason[AssistantSerializer.CopyClient(31620)] = 90;
            // Codes 91, 92 and 93 each have a single key. Code 94 below is a pair again and is the
            // highest code in the lower block.
            reason[AssistantSerializer.CopyClient(31623)] = 91;
            reason[AssistantSerializer.CopyClient(31642)] = 92;
            reason[AssistantSerializer.CopyClient(31649)] = 93;
            reason[AssistantSerializer.CopyClient(38656)] = 94;
            reason[AssistantSerializer.CopyClient(31670)] = 94;
            // The codes jump from 94 to 129. No key in this method maps to any value from 95
            // through 128, so code that reads these values must not assume they are contiguous.
            reason[AssistantSerializer.CopyClient(38671)] = 129;
            reason[AssistantSerializer.CopyClient(31691)] = 129;
            reason[AssistantSerializer.CopyClient(38688)] = 130;
            reason[AssistantSerializer.CopyClient(31712)] = 130;
            reason[AssistantSerializer.CopyClient(37616)] = 131;
            reason[AssistantSerializer.CopyClient(31721)] = 131;
            reason[AssistantSerializer.CopyClient(31738)] = 132;
            // Code 132 is a pair like its neighbours. The order of the two lines does not matter
            // for distinct keys. It only matters when the same key string appears twice.
            reason[AssistantSerializer.CopyClient(31790)] = 132;
            reason[AssistantSerializer.CopyClient(37599)] = 133;
            reason[AssistantSerializer.CopyClient(31755)] = 133;
            reason[AssistantSerializer.CopyClient(31762)] = 134;
            reason[AssistantSerializer.CopyClient(32741)] = 134;
            reason[AssistantSerializer.CopyClient(38701)] = 135;
            reason[AssistantSerializer.CopyClient(31775)] = 135;
            reason[AssistantSerializer.CopyClient(38710)] = 136;
            reason[AssistantSerializer.CopyClient(32326)] = 136;
            reason[AssistantSerializer.CopyClient(38725)] = 137;
            reason[AssistantSerializer.CopyClient(32917)] = 137;
            reason[AssistantSerializer.CopyClient(38736)] = 138;
            reason[AssistantSerializer.CopyClient(32434)] = 138;
            reason[AssistantSerializer.CopyClient(38747)] = 139;
            reason[AssistantSerializer.CopyClient(31855)] = 139;
            reason[AssistantSerializer.CopyClient(38766)] = 140;
            // Argument 32610 also appears further down with code 184, and that later write
            // replaces this 140. Code 140 then keeps only the key from the line above.
            reason[AssistantSerializer.CopyClient(32610)] = 140;
            reason[AssistantSerializer.CopyClient(38785)] = 141;
            // This rewrites the key first set to 13 near the top. Because it runs later, the final
            // value is 141. If the two lines were swapped, 13 would win instead. So reordering
            // lines can change lookups even though no line changes.
            reason[AssistantSerializer.CopyClient(31129)] = 141;
            reason[AssistantSerializer.CopyClient(38800)] = 142;
            reason[AssistantSerializer.CopyClient(32834)] = 142;
            reason[AssistantSerializer.CopyClient(38821)] = 143;
            reason[AssistantSerializer.CopyClient(32283)] = 143;
            // Codes 144 and 145 each have one key. Code 146 resumes the two-key pattern.
            reason[AssistantSerializer.CopyClient(32760)] = 144;
            reason[AssistantSerializer.CopyClient(32677)] = 145;
            reason[AssistantSerializer.CopyClient(38840)] = 146;
            reason[AssistantSerializer.CopyClient(32811)] = 146;
            reason[AssistantSerializer.CopyClient(37635)] = 147;
            reason[AssistantSerializer.CopyClient(32890)] = 147;
            // Argument 32873 is assigned here with code 148 and again later with 183. The later
            // line decides the final code, so 148 keeps only the key from 32240 on the next line.
            reason[AssistantSerializer.CopyClient(32873)] = 148;
            reason[AssistantSerializer.CopyClient(32240)] = 148;
            reason[AssistantSerializer.CopyClient(38853)] = 149;
            // Argument 32631 was first stored with 77. This write replaces it, so a lookup of
            // CopyClient(32631) now returns 149.
            reason[AssistantSerializer.CopyClient(32631)] = 149;
            reason[AssistantSerializer.CopyClient(37660)] = 150;
            reason[AssistantSerializer.CopyClient(32022)] = 150;
            reason[AssistantSerializer.CopyClient(32041)] = 151;
            reason[AssistantSerializer.CopyClient(31993)] = 151;
            // Argument 32728 maps to 152 here, but it is written again later with 215. So after
            // the method returns, 152 is reachable only through the key from 32352 below.
            reason[AssistantSerializer.CopyClient(32728)] = 152;
            reason[AssistantSerializer.CopyClient(32352)] = 152;
            reason[AssistantSerializer.CopyClient(37582)] = 153;
            reason[AssistantSerializer.CopyClient(32587)] = 153;
            reason[AssistantSerializer.CopyClient(38878)] = 154;
            reason[AssistantSerializer.CopyClient(32488)] = 154;
            reason[AssistantSerializer.CopyClient(37765)] = 155;
            reason[AssistantSerializer.CopyClient(32135)] = 155;
            reason[AssistantSerializer.CopyClient(32164)] = 156;
            reason[AssistantSerializer.CopyClient(32707)] = 156;
            reason[AssistantSerializer.CopyClient(38901)] = 157;
            reason[AssistantSerializer.CopyClient(32662)] = 157;
            reason[AssistantSerializer.CopyClient(38924)] = 158;
            reason[AssistantSerializer.CopyClient(32784)] = 158;
            reason[AssistantSerializer.CopyClient(38949)] = 159;
            reason[AssistantSerializer.CopyClient(32204)] = 159;
            reason[AssistantSerializer.CopyClient(38978)] = 160;
            reason[AssistantSerializer.CopyClient(32991)] = 160;
            reason[AssistantSerializer.CopyClient(38989)] = 161;
            reason[AssistantSerializer.CopyClient(32936)] = 161;
            reason[AssistantSerializer.CopyClient(39006)] = 162;
            reason[AssistantSerializer.CopyClient(32949)] = 162;
            reason[AssistantSerializer.CopyClient(39023)] = 163;
            reason[AssistantSerializer.CopyClient(33015)] = 163;
            reason[AssistantSerializer.CopyClient(39046)] = 164;
            reason[AssistantSerializer.CopyClient(32972)] = 164;
            reason[AssistantSerializer.CopyClient(39075)] = 165;
            reason[AssistantSerializer.CopyClient(33004)] = 165;
            reason[AssistantSerializer.CopyClient(39096)] = 166;
            // Code 166 is a normal pair. Argument 32429 is a different value from 32434, which was
            // used earlier for code 138, so the two do not overwrite each other.
            reason[AssistantSerializer.CopyClient(32429)] = 166;
            reason[AssistantSerializer.CopyClient(39113)] = 167;
            reason[AssistantSerializer.CopyClient(33028)] = 167;
            reason[AssistantSerializer.CopyClient(39138)] = 168;
            reason[AssistantSerializer.CopyClient(33100)] = 168;
            reason[AssistantSerializer.CopyClient(39149)] = 169;
            reason[AssistantSerializer.CopyClient(33045)] = 169;
            reason[AssistantSerializer.CopyClient(39178)] = 170;
            reason[AssistantSerializer.CopyClient(33058)] = 170;
            reason[AssistantSerializer.CopyClient(39207)] = 171;
            reason[AssistantSerializer.CopyClient(33081)] = 171;
            reason[AssistantSerializer.CopyClient(39226)] = 172;
            reason[AssistantSerializer.CopyClient(33168)] = 172;
            reason[AssistantSerializer.CopyClient(39251)] = 173;
            reason[AssistantSerializer.CopyClient(33113)] = 173;
            reason[AssistantSerializer.CopyClient(39276)] = 174;
            reason[AssistantSerializer.CopyClient(33126)] = 174;
            reason[AssistantSerializer.CopyClient(39291)] = 175;
            reason[AssistantSerializer.CopyClient(33149)] = 175;
            reason[AssistantSerializer.CopyClient(39312)] = 176;
            reason[AssistantSerializer.CopyClient(32655)] = 176;
            reason[AssistantSerializer.CopyClient(39323)] = 177;
            reason[AssistantSerializer.CopyClient(33181)] = 177;
            reason[AssistantSerializer.CopyClient(39340)] = 178;
            reason[AssistantSerializer.CopyClient(33249)] = 178;
            reason[AssistantSerializer.CopyClient(39367)] = 179;
            reason[AssistantSerializer.CopyClient(33194)] = 179;
            reason[AssistantSerializer.CopyClient(39396)] = 180;
            reason[AssistantSerializer.CopyClient(33207)] = 180;
            reason[AssistantSerializer.CopyClient(37702)] = 181;
            reason[AssistantSerializer.CopyClient(33262)] = 181;
            reason[AssistantSerializer.CopyClient(37750)] = 182;
            reason[AssistantSerializer.CopyClient(33230)] = 182;
            reason[AssistantSerializer.CopyClient(39425)] = 183;
            // This second write of argument 32873 sets its final code to 183, replacing 148. Code
            // 183 ends with two keys here, and 148 with one.
            reason[AssistantSerializer.CopyClient(32873)] = 183;
            // Argument 32610 was stored with 140 earlier. This write makes 184 its final code, and
            // the next line gives 184 a second key.
            reason[AssistantSerializer.CopyClient(32610)] = 184;
            reason[AssistantSerializer.CopyClient(32470)] = 184;
            reason[AssistantSerializer.CopyClient(39440)] = 185;
            reason[AssistantSerializer.CopyClient(33343)] = 185;
            reason[AssistantSerializer.CopyClient(39461)] = 186;
            reason[AssistantSerializer.CopyClient(33288)] = 186;
            reason[AssistantSerializer.CopyClient(39480)] = 187;
            reason[AssistantSerializer.CopyClient(33301)] = 187;
            reason[AssistantSerializer.CopyClient(39505)] = 188;
            reason[AssistantSerializer.CopyClient(33324)] = 188;
            reason[AssistantSerializer.CopyClient(39530)] = 189;
            reason[AssistantSerializer.CopyClient(33356)] = 189;
            reason[AssistantSerializer.CopyClient(39551)] = 190;
            reason[AssistantSerializer.CopyClient(32696)] = 190;
            reason[AssistantSerializer.CopyClient(39578)] = 191;
            reason[AssistantSerializer.CopyClient(32566)] = 191;
            reason[AssistantSerializer.CopyClient(37832)] = 192;
            reason[AssistantSerializer.CopyClient(33456)] = 192;
            reason[AssistantSerializer.CopyClient(39603)] = 193;
            reason[AssistantSerializer.CopyClient(33401)] = 193;
            reason[AssistantSerializer.CopyClient(39622)] = 194;
            reason[AssistantSerializer.CopyClient(33414)] = 194;
            reason[AssistantSerializer.CopyClient(39647)] = 195;
            reason[AssistantSerializer.CopyClient(33480)] = 195;
            reason[AssistantSerializer.CopyClient(39674)] = 196;
            reason[AssistantSerializer.CopyClient(33437)] = 196;
            reason[AssistantSerializer.CopyClient(37683)] = 197;
            reason[AssistantSerializer.CopyClient(33469)] = 197;
            reason[AssistantSerializer.CopyClient(39701)] = 198;
            // Code 198 is a pair like the codes around it.
            reason[AssistantSerializer.CopyClient(32513)] = 198;
            reason[AssistantSerializer.CopyClient(39724)] = 199;
            reason[AssistantSerializer.CopyClient(33493)] = 199;
            reason[AssistantSerializer.CopyClient(39747)] = 200;
            reason[AssistantSerializer.CopyClient(33565)] = 200;
            reason[AssistantSerializer.CopyClient(39770)] = 201;
            reason[AssistantSerializer.CopyClient(33510)] = 201;
            reason[AssistantSerializer.CopyClient(39797)] = 202;
            reason[AssistantSerializer.CopyClient(33523)] = 202;
            reason[AssistantSerializer.CopyClient(39824)] = 203;
            reason[AssistantSerializer.CopyClient(33546)] = 203;
            reason[AssistantSerializer.CopyClient(39851)] = 204;
            reason[AssistantSerializer.CopyClient(33633)] = 204;
            reason[AssistantSerializer.CopyClient(39874)] = 205;
            reason[AssistantSerializer.CopyClient(33578)] = 205;
            reason[AssistantSerializer.CopyClient(39899)] = 206;
            reason[AssistantSerializer.CopyClient(33591)] = 206;
            reason[AssistantSerializer.CopyClient(39922)] = 207;
            reason[AssistantSerializer.CopyClient(33614)] = 207;
            // Code 208 has a single key. Code 209 on the next line is a pair again.
            reason[AssistantSerializer.CopyClient(32866)] = 208;
            reason[AssistantSerializer.CopyClient(39937)] = 209;
            reason[AssistantSerializer.CopyClient(33646)] = 209;
            reason[AssistantSerializer.CopyClient(37722)] = 210;
            reason[AssistantSerializer.CopyClient(33714)] = 210;
            reason[AssistantSerializer.CopyClient(39958)] = 211;
            reason[AssistantSerializer.CopyClient(33659)] = 211;
            reason[AssistantSerializer.CopyClient(39979)] = 212;
            reason[AssistantSerializer.CopyClient(33672)] = 212;
            reason[AssistantSerializer.CopyClient(40000)] = 213;
            reason[AssistantSerializer.CopyClient(33727)] = 213;
            reason[AssistantSerializer.CopyClient(40021)] = 214;
            reason[AssistantSerializer.CopyClient(33695)] = 214;
            reason[AssistantSerializer.CopyClient(40046)] = 215;
            // Second write of argument 32728: its final code becomes 215, replacing 152. Any later
            // change to this line also changes what CopyClient(32728) resolves to.
            reason[AssistantSerializer.CopyClient(32728)] = 215;
            reason[AssistantSerializer.CopyClient(40071)] = 216;
            reason[AssistantSerializer.CopyClient(32548)] = 216;
            reason[AssistantSerializer.CopyClient(40096)] = 217;
            reason[AssistantSerializer.CopyClient(33808)] = 217;
            reason[AssistantSerializer.CopyClient(40125)] = 218;
            reason[AssistantSerializer.CopyClient(33753)] = 218;
            reason[AssistantSerializer.CopyClient(40154)] = 219;
            reason[AssistantSerializer.CopyClient(33766)] = 219;
            reason[AssistantSerializer.CopyClient(40183)] = 220;
            reason[AssistantSerializer.CopyClient(33789)] = 220;
            reason[AssistantSerializer.CopyClient(40208)] = 221;
            reason[AssistantSerializer.CopyClient(33821)] = 221;
            reason[AssistantSerializer.CopyClient(40235)] = 222;
            // The last entry sets code 222, the highest code in the table. Once this line runs,
            // reason holds the full set of mappings, and callers can look up any of these strings.
            reason[AssistantSerializer.CopyClient(32773)] = 222;
        }
    }
}
