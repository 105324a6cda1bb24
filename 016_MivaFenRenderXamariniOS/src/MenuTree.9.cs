/*
 * Builds a lookup table from strings to integer codes. ExtractComponent makes a fresh
 * Dictionary<string,int>, stores it in variableCollection first, and then writes one entry per
 * line in source order. Each key is the string that ServerFactory.QuoteComponent returns for a
 * numeric argument, so the actual keys exist only once that method runs. Many codes have two
 * different keys, so several strings can resolve to one code, and a code alone does not show which
 * string was looked up. Any read of variableCollection depends on this method having run first,
 * because nothing else here fills the table.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class MenuTree : ImageProvider
    {
            /// <summary>
            /// The method is static and takes no arguments, so its only effect is on shared state.
            /// variableCollection must therefore be a static member reachable from this class,
            /// since a static method assigns it without an instance. Each call discards the
            /// previous table and rebuilds it from scratch. That means every QuoteComponent call is
            /// repeated. If QuoteComponent returns the same string for the same argument, calling
            /// this twice produces identical contents.
            /// </summary>
            static void ExtractComponent()
            {
               // A dictionary built with no comparer uses the default string equality, which is
               // ordinal and case-sensitive. A lookup must therefore match the exact string
               // QuoteComponent produced, character for character. The new instance is assigned to
               // the field before any entry is added. If a QuoteComponent call throws partway
               // through, variableCollection keeps only the entries written before the failure,
               // and the old table is already gone.
               variableCollection = new System.Collections.Generic.Dictionary<string, int>();

               // Every entry is written through the indexer setter, not Add. A repeated key
               // therefore replaces the earlier value instead of throwing ArgumentException. This
               // makes the order of these lines significant whenever two arguments yield the same
               // string. If QuoteComponent returned null, the indexer would throw
               // ArgumentNullException and stop the build at that line. Codes 0 and 1 each receive
               // exactly one key.
               variableCollection[ServerFactory.QuoteComponent(30922)] = 0;
               variableCollection[ServerFactory.QuoteComponent(30933)] = 1;
               // Aliasing starts here. The string from 38024 and the string from 30946 both
               // resolve to code 2. A reader that gets 2 cannot tell which of the two strings was
               // looked up.
               variableCollection[ServerFactory.QuoteComponent(38024)] = 2;
               variableCollection[ServerFactory.QuoteComponent(30946)] = 2;
               variableCollection[ServerFactory.QuoteComponent(30963)] = 3;
               variableCollection[ServerFactory.QuoteComponent(38043)] = 4;
               variableCollection[ServerFactory.QuoteComponent(30984)] = 4;
               // Codes 5 and 6 each get a single key. The table does not require every code to
               // have a second spelling, so consumers must not assume two keys per code.
               variableCollection[ServerFactory.QuoteComponent(30997)] = 5;
               variableCollection[ServerFactory.QuoteComponent(31012)] = 6;
               variableCollection[ServerFactory.QuoteComponent(38066)] = 7;
               variableCollection[ServerFactory.QuoteComponent(31807)] = 7;
               variableCollection[ServerFactory.QuoteComponent(31052)] = 8;
               variableCollection[ServerFactory.QuoteComponent(31071)] = 9;
               variableCollection[ServerFactory.QuoteComponent(38083)] = 10;
               variableCollection[ServerFactory.QuoteComponent(31092)] = 10;
               variableCollection[ServerFactory.QuoteComponent(31109)] = 11;
               variableCollection[ServerFactory.QuoteComponent(31118)] = 12;
               // Code 13 has two keys, 32855 and 31129. Argument 31129 is reused much later for
               // code 141, so this entry may not survive to the end.
               variableCollection[ServerFactory.QuoteComponent(32855)] = 13;
               variableCollection[ServerFactory.QuoteComponent(31129)] = 13;
               // Codes 14 through 31 each have exactly one key. Here both the arguments and the
               // codes rise together, from 31142 for code 14 up to 31321 for code 31.
               variableCollection[ServerFactory.QuoteComponent(31142)] = 14;
               variableCollection[ServerFactory.QuoteComponent(31155)] = 15;
               variableCollection[ServerFactory.QuoteComponent(31166)] = 16;
               variableCollection[ServerFactory.QuoteComponent(31175)] = 17;
               variableCollection[ServerFactory.QuoteComponent(31182)] = 18;
               variableCollection[ServerFactory.QuoteComponent(31189)] = 19;
               variableCollection[ServerFactory.QuoteComponent(31200)] = 20;
               variableCollection[ServerFactory.QuoteComponent(31209)] = 21;
               variableCollection[ServerFactory.QuoteComponent(31218)] = 22;
               variableCollection[ServerFactory.QuoteComponent(31225)] = 23;
               variableCollection[ServerFactory.QuoteComponent(31236)] = 24;
               variableCollection[ServerFactory.QuoteComponent(31247)] = 25;
               variableCollection[ServerFactory.QuoteComponent(31256)] = 26;
               variableCollection[ServerFactory.QuoteComponent(31267)] = 27;
               variableCollection[ServerFactory.QuoteComponent(31286)] = 28;
               variableCollection[ServerFactory.QuoteComponent(31295)] = 29;
               variableCollection[ServerFactory.QuoteComponent(31306)] = 30;
               variableCollection[ServerFactory.QuoteComponent(31321)] = 31;
               // From code 32 through code 58, every code is written twice. Each first key uses an
               // argument in the 37xxx to 38xxx range, and each second key mostly uses one in the
               // 31xxx range. Removing either line of a pair leaves the code reachable through the
               // other string only.
               variableCollection[ServerFactory.QuoteComponent(38108)] = 32;
               variableCollection[ServerFactory.QuoteComponent(31338)] = 32;
               variableCollection[ServerFactory.QuoteComponent(38127)] = 33;
               variableCollection[ServerFactory.QuoteComponent(31343)] = 33;
               variableCollection[ServerFactory.QuoteComponent(38138)] = 34;
               variableCollection[ServerFactory.QuoteComponent(31346)] = 34;
               variableCollection[ServerFactory.QuoteComponent(38147)] = 35;
               variableCollection[ServerFactory.QuoteComponent(31349)] = 35;
               variableCollection[ServerFactory.QuoteComponent(37788)] = 36;
               variableCollection[ServerFactory.QuoteComponent(31352)] = 36;
               variableCollection[ServerFactory.QuoteComponent(38154)] = 37;
               variableCollection[ServerFactory.QuoteComponent(31355)] = 37;
               variableCollection[ServerFactory.QuoteComponent(38169)] = 38;
               variableCollection[ServerFactory.QuoteComponent(31358)] = 38;
               variableCollection[ServerFactory.QuoteComponent(38176)] = 39;
               variableCollection[ServerFactory.QuoteComponent(31361)] = 39;
               // For code 40, the second key comes from argument 166 rather than from the 31xxx
               // range. It is still written through the same indexer, so it follows the same
               // last-write-wins rule as every other entry.
               variableCollection[ServerFactory.QuoteComponent(38187)] = 40;
               variableCollection[ServerFactory.QuoteComponent(166)] = 40;
               variableCollection[ServerFactory.QuoteComponent(38194)] = 41;
               variableCollection[ServerFactory.QuoteComponent(31364)] = 41;
               variableCollection[ServerFactory.QuoteComponent(38203)] = 42;
               variableCollection[ServerFactory.QuoteComponent(31367)] = 42;
               variableCollection[ServerFactory.QuoteComponent(38216)] = 43;
               variableCollection[ServerFactory.QuoteComponent(31370)] = 43;
               variableCollection[ServerFactory.QuoteComponent(38227)] = 44;
               variableCollection[ServerFactory.QuoteComponent(31373)] = 44;
               variableCollection[ServerFactory.QuoteComponent(38240)] = 45;
               variableCollection[ServerFactory.QuoteComponent(31376)] = 45;
               variableCollection[ServerFactory.QuoteComponent(38245)] = 46;
               variableCollection[ServerFactory.QuoteComponent(31379)] = 46;
               variableCollection[ServerFactory.QuoteComponent(38250)] = 47;
               variableCollection[ServerFactory.QuoteComponent(31382)] = 47;
               variableCollection[ServerFactory.QuoteComponent(38265)] = 48;
               variableCollection[ServerFactory.QuoteComponent(31385)] = 48;
               variableCollection[ServerFactory.QuoteComponent(38270)] = 49;
               variableCollection[ServerFactory.QuoteComponent(31388)] = 49;
               variableCollection[ServerFactory.QuoteComponent(38281)] = 50;
               variableCollection[ServerFactory.QuoteComponent(31391)] = 50;
               variableCollection[ServerFactory.QuoteComponent(38288)] = 51;
               variableCollection[ServerFactory.QuoteComponent(31394)] = 51;
               variableCollection[ServerFactory.QuoteComponent(38299)] = 52;
               variableCollection[ServerFactory.QuoteComponent(31397)] = 52;
               variableCollection[ServerFactory.QuoteComponent(38306)] = 53;
               variableCollection[ServerFactory.QuoteComponent(31400)] = 53;
               // For code 54, the second key comes from argument 163. Like code 40, it still pairs
               // with a 38xxx-range first key.
               variableCollection[ServerFactory.QuoteComponent(38321)] = 54;
               variableCollection[ServerFactory.QuoteComponent(163)] = 54;
               variableCollection[ServerFactory.QuoteComponent(37739)] = 55;
               variableCollection[ServerFactory.QuoteComponent(31403)] = 55;
               variableCollection[ServerFactory.QuoteComponent(38334)] = 56;
               variableCollection[ServerFactory.QuoteComponent(31406)] = 56;
               variableCollection[ServerFactory.QuoteComponent(38339)] = 57;
               variableCollection[ServerFactory.QuoteComponent(31409)] = 57;
               variableCollection[ServerFactory.QuoteComponent(38346)] = 58;
               variableCollection[ServerFactory.QuoteComponent(31412)] = 58;
               // Codes 59, 61 and 63 each have one key, while 60 and 62 between them have two. The
               // pairing pattern is broken in this short stretch.
               variableCollection[ServerFactory.QuoteComponent(31415)] = 59;
               variableCollection[ServerFactory.QuoteComponent(38355)] = 60;
               variableCollection[ServerFactory.QuoteComponent(31438)] = 60;
               variableCollection[ServerFactory.QuoteComponent(31457)] = 61;
               variableCollection[ServerFactory.QuoteComponent(38374)] = 62;
               variableCollection[ServerFactory.QuoteComponent(31482)] = 62;
               variableCollection[ServerFactory.QuoteComponent(31505)] = 63;
               // From code 64 through code 90, every code once more has two keys. The first key
               // uses a 37xxx to 38xxx argument, and the second key uses a 31xxx or 32xxx
               // argument.
               variableCollection[ServerFactory.QuoteComponent(38401)] = 64;
               variableCollection[ServerFactory.QuoteComponent(32229)] = 64;
               variableCollection[ServerFactory.QuoteComponent(38420)] = 65;
               variableCollection[ServerFactory.QuoteComponent(31545)] = 65;
               variableCollection[ServerFactory.QuoteComponent(38431)] = 66;
               variableCollection[ServerFactory.QuoteComponent(31548)] = 66;
               variableCollection[ServerFactory.QuoteComponent(38440)] = 67;
               variableCollection[ServerFactory.QuoteComponent(31551)] = 67;
               variableCollection[ServerFactory.QuoteComponent(38447)] = 68;
               variableCollection[ServerFactory.QuoteComponent(31554)] = 68;
               variableCollection[ServerFactory.QuoteComponent(38458)] = 69;
               variableCollection[ServerFactory.QuoteComponent(31557)] = 69;
               variableCollection[ServerFactory.QuoteComponent(38473)] = 70;
               variableCollection[ServerFactory.QuoteComponent(31560)] = 70;
               variableCollection[ServerFactory.QuoteComponent(38480)] = 71;
               variableCollection[ServerFactory.QuoteComponent(31563)] = 71;
               variableCollection[ServerFactory.QuoteComponent(38491)] = 72;
               variableCollection[ServerFactory.QuoteComponent(31566)] = 72;
               variableCollection[ServerFactory.QuoteComponent(38498)] = 73;
               variableCollection[ServerFactory.QuoteComponent(31569)] = 73;
               variableCollection[ServerFactory.QuoteComponent(38507)] = 74;
               variableCollection[ServerFactory.QuoteComponent(31572)] = 74;
               variableCollection[ServerFactory.QuoteComponent(38516)] = 75;
               variableCollection[ServerFactory.QuoteComponent(31575)] = 75;
               variableCollection[ServerFactory.QuoteComponent(38527)] = 76;
               variableCollection[ServerFactory.QuoteComponent(31578)] = 76;
               // Argument 32631 supplies a key for code 77 here and appears again for code 149
               // further down. Suppose QuoteComponent returns the same string both times. Then
               // after this line that string maps to 77, and after the later line it maps to 149.
               // Code 77 is then reachable only through the string from 31581.
               variableCollection[ServerFactory.QuoteComponent(32631)] = 77;
               variableCollection[ServerFactory.QuoteComponent(31581)] = 77;
               variableCollection[ServerFactory.QuoteComponent(38540)] = 78;
               variableCollection[ServerFactory.QuoteComponent(31584)] = 78;
               variableCollection[ServerFactory.QuoteComponent(38545)] = 79;
               variableCollection[ServerFactory.QuoteComponent(31587)] = 79;
               variableCollection[ServerFactory.QuoteComponent(37717)] = 80;
               variableCollection[ServerFactory.QuoteComponent(31590)] = 80;
               variableCollection[ServerFactory.QuoteComponent(38560)] = 81;
               variableCollection[ServerFactory.QuoteComponent(31593)] = 81;
               variableCollection[ServerFactory.QuoteComponent(38571)] = 82;
               variableCollection[ServerFactory.QuoteComponent(31596)] = 82;
               variableCollection[ServerFactory.QuoteComponent(38578)] = 83;
               variableCollection[ServerFactory.QuoteComponent(31599)] = 83;
               variableCollection[ServerFactory.QuoteComponent(38589)] = 84;
               variableCollection[ServerFactory.QuoteComponent(31602)] = 84;
               variableCollection[ServerFactory.QuoteComponent(38596)] = 85;
               variableCollection[ServerFactory.QuoteComponent(31605)] = 85;
               variableCollection[ServerFactory.QuoteComponent(38611)] = 86;
               variableCollection[ServerFactory.QuoteComponent(31608)] = 86;
               variableCollection[ServerFactory.QuoteComponent(38624)] = 87;
               variableCollection[ServerFactory.QuoteComponent(31611)] = 87;
               variableCollection[ServerFactory.QuoteComponent(38635)] = 88;
               variableCollection[ServerFactory.QuoteComponent(31614)] = 88;
               variableCollection[ServerFactory.QuoteComponent(38640)] = 89;
               variableCollection[ServerFactory.QuoteComponent(31617)] = 89;
               variableCollection[ServerFactory.QuoteComponent(38647)] = 90;
               variableCollection[ServerFactory.QuoteComponent(31620)] = 90;
               // Codes 91, 92 and 93 each get a single key. Code 94 right after returns to the
               // two-key pattern.
               variableCollection[ServerFactory.QuoteComponent(31623)] = 91;
               variableCollection[ServerFactory.QuoteComponent(31642)] = 92;
               variableCollection[ServerFactory.QuoteComponent(31649)] = 93;
               variableCollection[ServerFactory.QuoteComponent(38656)] = 94;
               variableCollection[ServerFactory.QuoteComponent(31670)] = 94;
               // The codes jump from 94 straight to 129. Values 95 through 128 are never assigned
               // in this method, so a lookup in this table never yields any of them. Code 129
               // onward continues with mostly paired keys.
               variableCollection[ServerFactory.QuoteComponent(38671)] = 129;
               variableCollection[ServerFactory.QuoteComponent(31691)] = 129;
               variableCollection[ServerFactory.QuoteComponent(38688)] = 130;
               variableCollection[ServerFactory.QuoteComponent(31712)] = 130;
               variableCollection[ServerFactory.QuoteComponent(37616)] = 131;
               variableCollection[ServerFactory.QuoteComponent(31721)] = 131;
               // Code 132's pair lists the 31xxx argument first and 31790 second. The order of the
               // two lines within a pair has no effect unless one of them collides with another
               // key.
               variableCollection[ServerFactory.QuoteComponent(31738)] = 132;
               variableCollection[ServerFactory.QuoteComponent(31790)] = 132;
               variableCollection[ServerFactory.QuoteComponent(37599)] = 133;
               variableCollection[ServerFactory.QuoteComponent(31755)] = 133;
               variableCollection[ServerFactory.QuoteComponent(31762)] = 134;
               variableCollection[ServerFactory.QuoteComponent(32741)] = 134;
               variableCollection[ServerFactory.QuoteComponent(38701)] = 135;
               variableCollection[ServerFactory.QuoteComponent(31775)] = 135;
               variableCollection[ServerFactory.QuoteComponent(38710)] = 136;
               variableCollection[ServerFactory.QuoteComponent(32326)] = 136;
               variableCollection[ServerFactory.QuoteComponent(38725)] = 137;
               variableCollection[ServerFactory.QuoteComponent(32917)] = 137;
               variableCollection[ServerFactory.QuoteComponent(38736)] = 138;
               variableCollection[ServerFactory.QuoteComponent(32434)] = 138;
               variableCollection[ServerFactory.QuoteComponent(38747)] = 139;
               variableCollection[ServerFactory.QuoteComponent(31855)] = 139;
               variableCollection[ServerFactory.QuoteComponent(38766)] = 140;
               variableCollection[ServerFactory.QuoteComponent(32610)] = 140;
               variableCollection[ServerFactory.QuoteComponent(38785)] = 141;
               // Argument 31129 already gave code 13 on an earlier line. Assuming equal arguments
               // yield equal strings, that key is overwritten here: 13 becomes 141. Afterward,
               // code 13 is reachable only via the string from 32855. Moving this line above the
               // earlier one would reverse the outcome.
               variableCollection[ServerFactory.QuoteComponent(31129)] = 141;
               variableCollection[ServerFactory.QuoteComponent(38800)] = 142;
               variableCollection[ServerFactory.QuoteComponent(32834)] = 142;
               variableCollection[ServerFactory.QuoteComponent(38821)] = 143;
               variableCollection[ServerFactory.QuoteComponent(32283)] = 143;
               // Codes 144 and 145 each have one key, unlike the paired codes around them.
               variableCollection[ServerFactory.QuoteComponent(32760)] = 144;
               variableCollection[ServerFactory.QuoteComponent(32677)] = 145;
               variableCollection[ServerFactory.QuoteComponent(38840)] = 146;
               variableCollection[ServerFactory.QuoteComponent(32811)] = 146;
               variableCollection[ServerFactory.QuoteComponent(37635)] = 147;
               variableCollection[ServerFactory.QuoteComponent(32890)] = 147;
               // Argument 32873 gives code 148 here, alongside 32240. The same argument is written
               // again later for code 183. Under last-write-wins, this key ends at 183, and 148
               // keeps only the string from 32240.
               variableCollection[ServerFactory.QuoteComponent(32873)] = 148;
               variableCollection[ServerFactory.QuoteComponent(32240)] = 148;
               variableCollection[ServerFactory.QuoteComponent(38853)] = 149;
               // This is the second write for argument 32631. With equal strings, it replaces the
               // earlier 77, so the final value for that key is 149. The other key for 149, from
               // 38853, is unaffected.
               variableCollection[ServerFactory.QuoteComponent(32631)] = 149;
               variableCollection[ServerFactory.QuoteComponent(37660)] = 150;
               variableCollection[ServerFactory.QuoteComponent(32022)] = 150;
               variableCollection[ServerFactory.QuoteComponent(32041)] = 151;
               variableCollection[ServerFactory.QuoteComponent(31993)] = 151;
               // Argument 32728 maps to 152 here, alongside 32352. The same argument is reassigned
               // to 215 near the end of the method, so the surviving key for 152 is the string
               // from 32352.
               variableCollection[ServerFactory.QuoteComponent(32728)] = 152;
               variableCollection[ServerFactory.QuoteComponent(32352)] = 152;
               variableCollection[ServerFactory.QuoteComponent(37582)] = 153;
               variableCollection[ServerFactory.QuoteComponent(32587)] = 153;
               variableCollection[ServerFactory.QuoteComponent(38878)] = 154;
               variableCollection[ServerFactory.QuoteComponent(32488)] = 154;
               variableCollection[ServerFactory.QuoteComponent(37765)] = 155;
               variableCollection[ServerFactory.QuoteComponent(32135)] = 155;
               variableCollection[ServerFactory.QuoteComponent(32164)] = 156;
               variableCollection[ServerFactory.QuoteComponent(32707)] = 156;
               variableCollection[ServerFactory.QuoteComponent(38901)] = 157;
               variableCollection[ServerFactory.QuoteComponent(32662)] = 157;
               variableCollection[ServerFactory.QuoteComponent(38924)] = 158;
               variableCollection[ServerFactory.QuoteComponent(32784)] = 158;
               variableCollection[ServerFactory.QuoteComponent(38949)] = 159;
               variableCollection[ServerFactory.QuoteComponent(32204)] = 159;
               variableCollection[ServerFactory.QuoteComponent(38978)] = 160;
               variableCollection[ServerFactory.QuoteComponent(32991)] = 160;
               variableCollection[ServerFactory.QuoteComponent(38989)] = 161;
               variableCollection[ServerFactory.QuoteComponent(32936)] = 161;
               variableCollection[ServerFactory.QuoteComponent(39006)] = 162;
               variableCollection[ServerFactory.QuoteComponent(32949)] = 162;
               variableCollection[ServerFactory.QuoteComponent(39023)] = 163;
               variableCollection[ServerFactory.QuoteComponent(33015)] = 163;
               variableCollection[ServerFactory.QuoteComponent(39046)] = 164;
               variableCollection[ServerFactory.QuoteComponent(32972)] = 164;
               variableCollection[ServerFactory.QuoteComponent(39075)] = 165;
               variableCollection[ServerFactory.QuoteComponent(33004)] = 165;
               variableCollection[ServerFactory.QuoteComponent(39096)] = 166;
               variableCollection[ServerFactory.QuoteComponent(32429)] = 166;
               variableCollection[ServerFactory.QuoteComponent(39113)] = 167;
               variableCollection[ServerFactory.QuoteComponent(33028)] = 167;
               variableCollection[ServerFactory.QuoteComponent(39138)] = 168;
               variableCollection[ServerFactory.QuoteComponent(33100)] = 168;
               variableCollection[ServerFactory.QuoteComponent(39149)] = 169;
               variableCollection[ServerFactory.QuoteComponent(33045)] = 169;
               variableCollection[ServerFactory.QuoteComponent(39178)] = 170;
               variableCollection[ServerFactory.QuoteComponent(33058)] = 170;
               variableCollection[ServerFactory.QuoteComponent(39207)] = 171;
               variableCollection[ServerFactory.QuoteComponent(33081)] = 171;
               variableCollection[ServerFactory.QuoteComponent(39226)] = 172;
               variableCollection[ServerFactory.QuoteComponent(33168)] = 172;
               variableCollection[ServerFactory.QuoteComponent(39251)] = 173;
               variableCollection[ServerFactory.QuoteComponent(33113)] = 173;
               variableCollection[ServerFactory.QuoteComponent(39276)] = 174;
               variableCollection[ServerFactory.QuoteComponent(33126)] = 174;
               variableCollection[ServerFactory.QuoteComponent(39291)] = 175;
               variableCollection[ServerFactory.QuoteComponent(33149)] = 175;
               variableCollection[ServerFactory.QuoteComponent(39312)] = 176;
               variableCollection[ServerFactory.QuoteComponent(32655)] = 176;
               variableCollection[ServerFactory.QuoteComponent(39323)] = 177;
               variableCollection[ServerFactory.QuoteComponent(33181)] = 177;
               variableCollection[ServerFactory.QuoteComponent(39340)] = 178;
               variableCollection[ServerFactory.QuoteComponent(33249)] = 178;
               variableCollection[ServerFactory.QuoteComponent(39367)] = 179;
               variableCollection[ServerFactory.QuoteComponent(33194)] = 179;
               variableCollection[ServerFactory.QuoteComponent(39396)] = 180;
               variableCollection[ServerFactory.QuoteComponent(33207)] = 180;
               variableCollection[ServerFactory.QuoteComponent(37702)] = 181;
               variableCollection[ServerFactory.QuoteComponent(33262)] = 181;
               variableCollection[ServerFactory.QuoteComponent(37750)] = 182;
               variableCollection[ServerFactory.QuoteComponent(33230)] = 182;
               variableCollection[ServerFactory.QuoteComponent(39425)] = 183;
               // Here argument 32873 is written for code 183. It overwrites the 148 it received
               // earlier, so the string now resolves to 183, paired with the string from 39425.
               variableCollection[ServerFactory.QuoteComponent(32873)] = 183;
               // Argument 32610 first gave code 140 alongside 38766. This line rewrites it to 184,
               // so code 140 ends up reachable only through the string from 38766. Code 184 gains
               // this string in addition to the one from 32470.
               variableCollection[ServerFactory.QuoteComponent(32610)] = 184;
               variableCollection[ServerFactory.QuoteComponent(32470)] = 184;
               variableCollection[ServerFactory.QuoteComponent(39440)] = 185;
               variableCollection[ServerFactory.QuoteComponent(33343)] = 185;
               variableCollection[ServerFactory.QuoteComponent(39461)] = 186;
               variableCollection[ServerFactory.QuoteComponent(33288)] = 186;
               variableCollection[ServerFactory.QuoteComponent(39480)] = 187;
               variableCollection[ServerFactory.QuoteComponent(33301)] = 187;
               variableCollection[ServerFactory.QuoteComponent(39505)] = 188;
               variableCollection[ServerFactory.QuoteComponent(33324)] = 188;
               variableCollection[ServerFactory.QuoteComponent(39530)] = 189;
               variableCollection[ServerFactory.QuoteComponent(33356)] = 189;
               variableCollection[ServerFactory.QuoteComponent(39551)] = 190;
               variableCollection[ServerFactory.QuoteComponent(32696)] = 190;
               variableCollection[ServerFactory.QuoteComponent(39578)] = 191;
               variableCollection[ServerFactory.QuoteComponent(32566)] = 191;
               // Codes 192 through 207 all have two keys. Each pair is a 37xxx to 39xxx argument
               // followed by a 32xxx to 33xxx argument.
               variableCollection[ServerFactory.QuoteComponent(37832)] = 192;
               variableCollection[ServerFactory.QuoteComponent(33456)] = 192;
               variableCollection[ServerFactory.QuoteComponent(39603)] = 193;
               variableCollection[ServerFactory.QuoteComponent(33401)] = 193;
               variableCollection[ServerFactory.QuoteComponent(39622)] = 194;
               variableCollection[ServerFactory.QuoteComponent(33414)] = 194;
               variableCollection[ServerFactory.QuoteComponent(39647)] = 195;
               variableCollection[ServerFactory.QuoteComponent(33480)] = 195;
               variableCollection[ServerFactory.QuoteComponent(39674)] = 196;
               variableCollection[ServerFactory.QuoteComponent(33437)] = 196;
               variableCollection[ServerFactory.QuoteComponent(37683)] = 197;
               variableCollection[ServerFactory.QuoteComponent(33469)] = 197;
               variableCollection[ServerFactory.QuoteComponent(39701)] = 198;
               variableCollection[ServerFactory.QuoteComponent(32513)] = 198;
               variableCollection[ServerFactory.QuoteComponent(39724)] = 199;
               variableCollection[ServerFactory.QuoteComponent(33493)] = 199;
               variableCollection[ServerFactory.QuoteComponent(39747)] = 200;
               variableCollection[ServerFactory.QuoteComponent(33565)] = 200;
               variableCollection[ServerFactory.QuoteComponent(39770)] = 201;
               variableCollection[ServerFactory.QuoteComponent(33510)] = 201;
               variableCollection[ServerFactory.QuoteComponent(39797)] = 202;
               variableCollection[ServerFactory.QuoteComponent(33523)] = 202;
               variableCollection[ServerFactory.QuoteComponent(39824)] = 203;
               variableCollection[ServerFactory.QuoteComponent(33546)] = 203;
               variableCollection[ServerFactory.QuoteComponent(39851)] = 204;
               variableCollection[ServerFactory.QuoteComponent(33633)] = 204;
               variableCollection[ServerFactory.QuoteComponent(39874)] = 205;
               variableCollection[ServerFactory.QuoteComponent(33578)] = 205;
               variableCollection[ServerFactory.QuoteComponent(39899)] = 206;
               variableCollection[ServerFactory.QuoteComponent(33591)] = 206;
               variableCollection[ServerFactory.QuoteComponent(39922)] = 207;
               variableCollection[ServerFactory.QuoteComponent(33614)] = 207;
               // Code 208 is written once, from argument 32866. It is the only single-key code
               // between 200 and 222.
               variableCollection[ServerFactory.QuoteComponent(32866)] = 208;
               variableCollection[ServerFactory.QuoteComponent(39937)] = 209;
               variableCollection[ServerFactory.QuoteComponent(33646)] = 209;
               // Code 210's first key uses a 37xxx argument rather than the 39xxx to 40xxx
               // arguments around it. The table does not require the first keys to be in ascending
               // order.
               variableCollection[ServerFactory.QuoteComponent(37722)] = 210;
               variableCollection[ServerFactory.QuoteComponent(33714)] = 210;
               variableCollection[ServerFactory.QuoteComponent(39958)] = 211;
               variableCollection[ServerFactory.QuoteComponent(33659)] = 211;
               variableCollection[ServerFactory.QuoteComponent(39979)] = 212;
               variableCollection[ServerFactory.QuoteComponent(33672)] = 212;
               variableCollection[ServerFactory.QuoteComponent(40000)] = 213;
               variableCollection[ServerFactory.QuoteComponent(33727)] = 213;
               variableCollection[ServerFactory.QuoteComponent(40021)] = 214;
               variableCollection[ServerFactory.QuoteComponent(33695)] = 214;
               variableCollection[ServerFactory.QuoteComponent(40046)] = 215;
               // Argument 32728 is reused here. With equal strings, its earlier value 152 is
               // replaced by 215, so that string now returns 215 alongside the key from 40046.
               variableCollection[ServerFactory.QuoteComponent(32728)] = 215;
               variableCollection[ServerFactory.QuoteComponent(40071)] = 216;
               variableCollection[ServerFactory.QuoteComponent(32548)] = 216;
               variableCollection[ServerFactory.QuoteComponent(40096)] = 217;
               variableCollection[ServerFactory.QuoteComponent(33808)] = 217;
               variableCollection[ServerFactory.QuoteComponent(40125)] = 218;
               variableCollection[ServerFactory.QuoteComponent(33753)] = 218;
               variableCollection[ServerFactory.QuoteComponent(40154)] = 219;
               variableCollection[ServerFactory.QuoteComponent(33766)] = 219;
               variableCollection[ServerFactory.QuoteComponent(40183)] = 220;
               variableCollection[ServerFactory.QuoteComponent(33789)] = 220;
               variableCollection[ServerFactory.QuoteComponent(40208)] = 221;
               variableCollection[ServerFactory.QuoteComponent(33821)] = 221;
               // Code 222 is the largest code written, and this is the final entry. Once this line
               // runs, the dictionary holds every distinct key from this method with the last
               // value written for it. That covers codes 0 through 94 and 129 through 222, with 95
               // through 128 left absent.
               variableCollection[ServerFactory.QuoteComponent(40235)] = 222;
               variableCollection[ServerFactory.QuoteComponent(32773)] = 222;
            }
    }
}
