/*
 * Builds two lookup tables that map strings from ActivitySettings.TestLine to integer codes, which
 * count up from 0 to 222 in the order they are written. SaveSymbol fills the static field
 * cancelToken and SaveStub fills rootTimer. Each method first replaces its field with a new
 * Dictionary<string, int>, so calling it again rebuilds the table rather than adding to it. Both
 * methods pass the same TestLine arguments in the same order except at code 140, so only the
 * entries touched by that code can differ between the tables. Entries are written through the
 * indexer, so a key written twice keeps its last value instead of raising an exception.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides the PDF functions.
    /// </summary>
    internal partial class FunctionProvider : OptionsLoader
    {
        #region Private Methods

        /// <summary>
        /// Saves the symbol.
        /// </summary>
        private static void SaveSymbol()
        {
            // Starting from a new dictionary drops whatever an earlier call stored, so when this
            // method returns the table holds exactly the entries written below. The dictionary
            // uses the default string comparer, which compares keys by ordinal, case-sensitive
            // equality. Two strings that differ only in letter case therefore become separate
            // keys.
            cancelToken = new Dictionary<string, int>();
            // Each key is the string TestLine returns for the given argument, and each value is
            // the entry's position in this list, so the first write maps the string for 30922 to
            // 0. A null string here would make the indexer throw ArgumentNullException, and the
            // rest of the table would not be built.
            cancelToken[ActivitySettings.TestLine(30922)] = 0;
            cancelToken[ActivitySettings.TestLine(30933)] = 1;
            cancelToken[ActivitySettings.TestLine(30946)] = 2;
            cancelToken[ActivitySettings.TestLine(30963)] = 3;
            cancelToken[ActivitySettings.TestLine(30984)] = 4;
            cancelToken[ActivitySettings.TestLine(30997)] = 5;
            cancelToken[ActivitySettings.TestLine(31012)] = 6;
            // Values follow write order, not argument order. The argument 31807 sits between 31012
            // and 31052, yet its string gets 7 while the string for 31052 gets 8. Reordering these
            // lines therefore changes which code each string receives.
            cancelToken[ActivitySettings.TestLine(31807)] = 7;
            cancelToken[ActivitySettings.TestLine(31052)] = 8;
            cancelToken[ActivitySettings.TestLine(31071)] = 9;
            cancelToken[ActivitySettings.TestLine(31092)] = 10;
            cancelToken[ActivitySettings.TestLine(31109)] = 11;
            cancelToken[ActivitySettings.TestLine(31118)] = 12;
            cancelToken[ActivitySettings.TestLine(31129)] = 13;
            cancelToken[ActivitySettings.TestLine(31142)] = 14;
            cancelToken[ActivitySettings.TestLine(31155)] = 15;
            cancelToken[ActivitySettings.TestLine(31166)] = 16;
            cancelToken[ActivitySettings.TestLine(31175)] = 17;
            cancelToken[ActivitySettings.TestLine(31182)] = 18;
            cancelToken[ActivitySettings.TestLine(31189)] = 19;
            cancelToken[ActivitySettings.TestLine(31200)] = 20;
            cancelToken[ActivitySettings.TestLine(31209)] = 21;
            cancelToken[ActivitySettings.TestLine(31218)] = 22;
            cancelToken[ActivitySettings.TestLine(31225)] = 23;
            cancelToken[ActivitySettings.TestLine(31236)] = 24;
            cancelToken[ActivitySettings.TestLine(31247)] = 25;
            cancelToken[ActivitySettings.TestLine(31256)] = 26;
            cancelToken[ActivitySettings.TestLine(31267)] = 27;
            cancelToken[ActivitySettings.TestLine(31286)] = 28;
            cancelToken[ActivitySettings.TestLine(31295)] = 29;
            cancelToken[ActivitySettings.TestLine(31306)] = 30;
            cancelToken[ActivitySettings.TestLine(31321)] = 31;
            cancelToken[ActivitySettings.TestLine(31338)] = 32;
            // From here through code 59 the arguments rise in steps of three while the codes rise
            // by one. Because codes are positions, inserting or removing a line in the middle
            // means renumbering every later value. The matching line in SaveStub must change the
            // same way, or the two tables stop lining up.
            cancelToken[ActivitySettings.TestLine(31343)] = 33;
            cancelToken[ActivitySettings.TestLine(31346)] = 34;
            cancelToken[ActivitySettings.TestLine(31349)] = 35;
            cancelToken[ActivitySettings.TestLine(31352)] = 36;
            cancelToken[ActivitySettings.TestLine(31355)] = 37;
            cancelToken[ActivitySettings.TestLine(31358)] = 38;
            cancelToken[ActivitySettings.TestLine(31361)] = 39;
            // The argument 166 lies far below its neighbours, but the code is still positional:
            // its string becomes 40, one past the 39 given to the string for 31361.
            cancelToken[ActivitySettings.TestLine(166)] = 40;
            cancelToken[ActivitySettings.TestLine(31364)] = 41;
            cancelToken[ActivitySettings.TestLine(31367)] = 42;
            cancelToken[ActivitySettings.TestLine(31370)] = 43;
            cancelToken[ActivitySettings.TestLine(31373)] = 44;
            cancelToken[ActivitySettings.TestLine(31376)] = 45;
            cancelToken[ActivitySettings.TestLine(31379)] = 46;
            cancelToken[ActivitySettings.TestLine(31382)] = 47;
            cancelToken[ActivitySettings.TestLine(31385)] = 48;
            cancelToken[ActivitySettings.TestLine(31388)] = 49;
            cancelToken[ActivitySettings.TestLine(31391)] = 50;
            cancelToken[ActivitySettings.TestLine(31394)] = 51;
            cancelToken[ActivitySettings.TestLine(31397)] = 52;
            cancelToken[ActivitySettings.TestLine(31400)] = 53;
            // The argument 163 also breaks the run of neighbouring arguments, and its string still
            // simply takes the next code, 54.
            cancelToken[ActivitySettings.TestLine(163)] = 54;
            cancelToken[ActivitySettings.TestLine(31403)] = 55;
            cancelToken[ActivitySettings.TestLine(31406)] = 56;
            cancelToken[ActivitySettings.TestLine(31409)] = 57;
            cancelToken[ActivitySettings.TestLine(31412)] = 58;
            cancelToken[ActivitySettings.TestLine(31415)] = 59;
            cancelToken[ActivitySettings.TestLine(31438)] = 60;
            cancelToken[ActivitySettings.TestLine(31457)] = 61;
            cancelToken[ActivitySettings.TestLine(31482)] = 62;
            cancelToken[ActivitySettings.TestLine(31505)] = 63;
            // Code 64 goes to the string for 32229, even though the surrounding arguments run near
            // 31500. From the next line through code 91, the arguments again rise by three per
            // entry: 31545 plus 26 steps of three reaches 31623 at code 91.
            cancelToken[ActivitySettings.TestLine(32229)] = 64;
            cancelToken[ActivitySettings.TestLine(31545)] = 65;
            cancelToken[ActivitySettings.TestLine(31548)] = 66;
            cancelToken[ActivitySettings.TestLine(31551)] = 67;
            cancelToken[ActivitySettings.TestLine(31554)] = 68;
            cancelToken[ActivitySettings.TestLine(31557)] = 69;
            cancelToken[ActivitySettings.TestLine(31560)] = 70;
            cancelToken[ActivitySettings.TestLine(31563)] = 71;
            cancelToken[ActivitySettings.TestLine(31566)] = 72;
            cancelToken[ActivitySettings.TestLine(31569)] = 73;
            cancelToken[ActivitySettings.TestLine(31572)] = 74;
            cancelToken[ActivitySettings.TestLine(31575)] = 75;
            cancelToken[ActivitySettings.TestLine(31578)] = 76;
            cancelToken[ActivitySettings.TestLine(31581)] = 77;
            cancelToken[ActivitySettings.TestLine(31584)] = 78;
            cancelToken[ActivitySettings.TestLine(31587)] = 79;
            cancelToken[ActivitySettings.TestLine(31590)] = 80;
            cancelToken[ActivitySettings.TestLine(31593)] = 81;
            cancelToken[ActivitySettings.TestLine(31596)] = 82;
            cancelToken[ActivitySettings.TestLine(31599)] = 83;
            cancelToken[ActivitySettings.TestLine(31602)] = 84;
            cancelToken[ActivitySettings.TestLine(31605)] = 85;
            cancelToken[ActivitySettings.TestLine(31608)] = 86;
            cancelToken[ActivitySettings.TestLine(31611)] = 87;
            cancelToken[ActivitySettings.TestLine(31614)] = 88;
            cancelToken[ActivitySettings.TestLine(31617)] = 89;
            cancelToken[ActivitySettings.TestLine(31620)] = 90;
            cancelToken[ActivitySettings.TestLine(31623)] = 91;
            cancelToken[ActivitySettings.TestLine(31642)] = 92;
            cancelToken[ActivitySettings.TestLine(31649)] = 93;
            cancelToken[ActivitySettings.TestLine(31670)] = 94;
            // This is the first of seven writes with the argument 32041, at codes 95, 97, 109,
            // 111, 112, 117 and 125. If TestLine returns the same string for the same argument,
            // each write replaces the previous value: 95 here, then 97, then 109 and so on. The
            // key therefore ends mapped to 125, and no key in the finished table carries 95, 97,
            // 109, 111, 112 or 117.
            cancelToken[ActivitySettings.TestLine(32041)] = 95;
            // Code 96 comes from 38015, the largest argument in the list. Its place between two
            // 32041 writes fixes its code, not its size.
            cancelToken[ActivitySettings.TestLine(38015)] = 96;
            // This overwrites the code 95 written two lines up, because the indexer replaces an
            // existing key rather than rejecting it. With Dictionary.Add instead, this line would
            // throw ArgumentException and abort the rest of the table.
            cancelToken[ActivitySettings.TestLine(32041)] = 97;
            cancelToken[ActivitySettings.TestLine(32054)] = 98;
            cancelToken[ActivitySettings.TestLine(31762)] = 99;
            cancelToken[ActivitySettings.TestLine(32083)] = 100;
            cancelToken[ActivitySettings.TestLine(32164)] = 101;
            cancelToken[ActivitySettings.TestLine(31961)] = 102;
            cancelToken[ActivitySettings.TestLine(31974)] = 103;
            cancelToken[ActivitySettings.TestLine(32251)] = 104;
            cancelToken[ActivitySettings.TestLine(32181)] = 105;
            cancelToken[ActivitySettings.TestLine(33275)] = 106;
            cancelToken[ActivitySettings.TestLine(31882)] = 107;
            cancelToken[ActivitySettings.TestLine(32483)] = 108;
            // Third write of the 32041 key; its value now moves from 97 to 109.
            cancelToken[ActivitySettings.TestLine(32041)] = 109;
            cancelToken[ActivitySettings.TestLine(33388)] = 110;
            // Two writes of the same key follow each other here. Afterwards the key holds 112, so
            // 111 is never visible in the finished table.
            cancelToken[ActivitySettings.TestLine(32041)] = 111;
            cancelToken[ActivitySettings.TestLine(32041)] = 112;
            cancelToken[ActivitySettings.TestLine(31526)] = 113;
            cancelToken[ActivitySettings.TestLine(31031)] = 114;
            cancelToken[ActivitySettings.TestLine(31830)] = 115;
            cancelToken[ActivitySettings.TestLine(32108)] = 116;
            // Sixth write of the 32041 key, which moves it to 117; the final write comes at code
            // 125.
            cancelToken[ActivitySettings.TestLine(32041)] = 117;
            cancelToken[ActivitySettings.TestLine(31948)] = 118;
            cancelToken[ActivitySettings.TestLine(32416)] = 119;
            cancelToken[ActivitySettings.TestLine(32272)] = 120;
            cancelToken[ActivitySettings.TestLine(32636)] = 121;
            cancelToken[ActivitySettings.TestLine(33740)] = 122;
            cancelToken[ActivitySettings.TestLine(31909)] = 123;
            cancelToken[ActivitySettings.TestLine(32561)] = 124;
            // Last write with 32041, so 125 is the value this key keeps when the method returns.
            cancelToken[ActivitySettings.TestLine(32041)] = 125;
            cancelToken[ActivitySettings.TestLine(33853)] = 126;
            cancelToken[ActivitySettings.TestLine(33369)] = 127;
            cancelToken[ActivitySettings.TestLine(31691)] = 128;
            cancelToken[ActivitySettings.TestLine(31712)] = 129;
            cancelToken[ActivitySettings.TestLine(31721)] = 130;
            cancelToken[ActivitySettings.TestLine(31790)] = 131;
            cancelToken[ActivitySettings.TestLine(31755)] = 132;
            cancelToken[ActivitySettings.TestLine(32741)] = 133;
            cancelToken[ActivitySettings.TestLine(31775)] = 134;
            cancelToken[ActivitySettings.TestLine(32326)] = 135;
            cancelToken[ActivitySettings.TestLine(32917)] = 136;
            cancelToken[ActivitySettings.TestLine(32434)] = 137;
            cancelToken[ActivitySettings.TestLine(31855)] = 138;
            cancelToken[ActivitySettings.TestLine(32610)] = 139;
            // In this table, code 140 belongs to the string for 32855. SaveStub writes 140 for
            // 31129 instead, and that is the only position where the two argument lists differ.
            cancelToken[ActivitySettings.TestLine(32855)] = 140;
            cancelToken[ActivitySettings.TestLine(32834)] = 141;
            cancelToken[ActivitySettings.TestLine(32283)] = 142;
            cancelToken[ActivitySettings.TestLine(32760)] = 143;
            cancelToken[ActivitySettings.TestLine(32677)] = 144;
            cancelToken[ActivitySettings.TestLine(32811)] = 145;
            cancelToken[ActivitySettings.TestLine(32890)] = 146;
            cancelToken[ActivitySettings.TestLine(32240)] = 147;
            cancelToken[ActivitySettings.TestLine(32631)] = 148;
            cancelToken[ActivitySettings.TestLine(32022)] = 149;
            cancelToken[ActivitySettings.TestLine(31993)] = 150;
            cancelToken[ActivitySettings.TestLine(32352)] = 151;
            cancelToken[ActivitySettings.TestLine(32587)] = 152;
            cancelToken[ActivitySettings.TestLine(32488)] = 153;
            cancelToken[ActivitySettings.TestLine(32135)] = 154;
            cancelToken[ActivitySettings.TestLine(32707)] = 155;
            cancelToken[ActivitySettings.TestLine(32662)] = 156;
            cancelToken[ActivitySettings.TestLine(32784)] = 157;
            cancelToken[ActivitySettings.TestLine(32204)] = 158;
            cancelToken[ActivitySettings.TestLine(32991)] = 159;
            cancelToken[ActivitySettings.TestLine(32936)] = 160;
            cancelToken[ActivitySettings.TestLine(32949)] = 161;
            cancelToken[ActivitySettings.TestLine(33015)] = 162;
            cancelToken[ActivitySettings.TestLine(32972)] = 163;
            cancelToken[ActivitySettings.TestLine(33004)] = 164;
            cancelToken[ActivitySettings.TestLine(32429)] = 165;
            cancelToken[ActivitySettings.TestLine(33028)] = 166;
            cancelToken[ActivitySettings.TestLine(33100)] = 167;
            cancelToken[ActivitySettings.TestLine(33045)] = 168;
            cancelToken[ActivitySettings.TestLine(33058)] = 169;
            cancelToken[ActivitySettings.TestLine(33081)] = 170;
            cancelToken[ActivitySettings.TestLine(33168)] = 171;
            cancelToken[ActivitySettings.TestLine(33113)] = 172;
            cancelToken[ActivitySettings.TestLine(33126)] = 173;
            cancelToken[ActivitySettings.TestLine(33149)] = 174;
            cancelToken[ActivitySettings.TestLine(32655)] = 175;
            cancelToken[ActivitySettings.TestLine(33181)] = 176;
            cancelToken[ActivitySettings.TestLine(33249)] = 177;
            cancelToken[ActivitySettings.TestLine(33194)] = 178;
            cancelToken[ActivitySettings.TestLine(33207)] = 179;
            cancelToken[ActivitySettings.TestLine(33262)] = 180;
            cancelToken[ActivitySettings.TestLine(33230)] = 181;
            cancelToken[ActivitySettings.TestLine(32873)] = 182;
            cancelToken[ActivitySettings.TestLine(32470)] = 183;
            cancelToken[ActivitySettings.TestLine(33343)] = 184;
            cancelToken[ActivitySettings.TestLine(33288)] = 185;
            cancelToken[ActivitySettings.TestLine(33301)] = 186;
            cancelToken[ActivitySettings.TestLine(33324)] = 187;
            cancelToken[ActivitySettings.TestLine(33356)] = 188;
            cancelToken[ActivitySettings.TestLine(32696)] = 189;
            cancelToken[ActivitySettings.TestLine(32566)] = 190;
            cancelToken[ActivitySettings.TestLine(33456)] = 191;
            cancelToken[ActivitySettings.TestLine(33401)] = 192;
            cancelToken[ActivitySettings.TestLine(33414)] = 193;
            cancelToken[ActivitySettings.TestLine(33480)] = 194;
            cancelToken[ActivitySettings.TestLine(33437)] = 195;
            cancelToken[ActivitySettings.TestLine(33469)] = 196;
            cancelToken[ActivitySettings.TestLine(32513)] = 197;
            cancelToken[ActivitySettings.TestLine(33493)] = 198;
            cancelToken[ActivitySettings.TestLine(33565)] = 199;
            cancelToken[ActivitySettings.TestLine(33510)] = 200;
            cancelToken[ActivitySettings.TestLine(33523)] = 201;
            cancelToken[ActivitySettings.TestLine(33546)] = 202;
            cancelToken[ActivitySettings.TestLine(33633)] = 203;
            cancelToken[ActivitySettings.TestLine(33578)] = 204;
            cancelToken[ActivitySettings.TestLine(33591)] = 205;
            cancelToken[ActivitySettings.TestLine(33614)] = 206;
            cancelToken[ActivitySettings.TestLine(32866)] = 207;
            cancelToken[ActivitySettings.TestLine(33646)] = 208;
            cancelToken[ActivitySettings.TestLine(33714)] = 209;
            cancelToken[ActivitySettings.TestLine(33659)] = 210;
            cancelToken[ActivitySettings.TestLine(33672)] = 211;
            cancelToken[ActivitySettings.TestLine(33727)] = 212;
            cancelToken[ActivitySettings.TestLine(33695)] = 213;
            cancelToken[ActivitySettings.TestLine(32728)] = 214;
            cancelToken[ActivitySettings.TestLine(32548)] = 215;
            cancelToken[ActivitySettings.TestLine(33808)] = 216;
            cancelToken[ActivitySettings.TestLine(33753)] = 217;
            cancelToken[ActivitySettings.TestLine(33766)] = 218;
            cancelToken[ActivitySettings.TestLine(33789)] = 219;
            cancelToken[ActivitySettings.TestLine(33821)] = 220;
            cancelToken[ActivitySettings.TestLine(32773)] = 221;
            // Last entry, code 222. The method makes 223 writes, and the seven writes of the 32041
            // key leave at most 217 distinct keys. Fewer remain if TestLine returns equal strings
            // for any other distinct arguments.
            cancelToken[ActivitySettings.TestLine(33834)] = 222;
        }

        /// <summary>
        /// Saves the stub.
        /// </summary>
        private static void SaveStub()
        {
            // This follows the same pattern as SaveSymbol, but for rootTimer. The field gets a
            // fresh dictionary, so entries from an earlier call are gone, and keys compare with
            // ordinal, case-sensitive equality.
            rootTimer = new Dictionary<string, int>();
            // Codes are positional here as well and line up with SaveSymbol's. The string for
            // 30922 gets 0, and the same argument gets the same code at every position except 140.
            rootTimer[ActivitySettings.TestLine(30922)] = 0;
            rootTimer[ActivitySettings.TestLine(30933)] = 1;
            rootTimer[ActivitySettings.TestLine(30946)] = 2;
            rootTimer[ActivitySettings.TestLine(30963)] = 3;
            rootTimer[ActivitySettings.TestLine(30984)] = 4;
            rootTimer[ActivitySettings.TestLine(30997)] = 5;
            rootTimer[ActivitySettings.TestLine(31012)] = 6;
            rootTimer[ActivitySettings.TestLine(31807)] = 7;
            rootTimer[ActivitySettings.TestLine(31052)] = 8;
            rootTimer[ActivitySettings.TestLine(31071)] = 9;
            rootTimer[ActivitySettings.TestLine(31092)] = 10;
            rootTimer[ActivitySettings.TestLine(31109)] = 11;
            rootTimer[ActivitySettings.TestLine(31118)] = 12;
            // The string for 31129 is mapped to 13 here, but this method writes the same argument
            // again at code 140. In this table that key therefore ends at 140 and no entry keeps
            // 13, provided TestLine returns the same string both times.
            rootTimer[ActivitySettings.TestLine(31129)] = 13;
            rootTimer[ActivitySettings.TestLine(31142)] = 14;
            rootTimer[ActivitySettings.TestLine(31155)] = 15;
            rootTimer[ActivitySettings.TestLine(31166)] = 16;
            rootTimer[ActivitySettings.TestLine(31175)] = 17;
            rootTimer[ActivitySettings.TestLine(31182)] = 18;
            rootTimer[ActivitySettings.TestLine(31189)] = 19;
            rootTimer[ActivitySettings.TestLine(31200)] = 20;
            rootTimer[ActivitySettings.TestLine(31209)] = 21;
            rootTimer[ActivitySettings.TestLine(31218)] = 22;
            rootTimer[ActivitySettings.TestLine(31225)] = 23;
            rootTimer[ActivitySettings.TestLine(31236)] = 24;
            rootTimer[ActivitySettings.TestLine(31247)] = 25;
            rootTimer[ActivitySettings.TestLine(31256)] = 26;
            rootTimer[ActivitySettings.TestLine(31267)] = 27;
            rootTimer[ActivitySettings.TestLine(31286)] = 28;
            rootTimer[ActivitySettings.TestLine(31295)] = 29;
            rootTimer[ActivitySettings.TestLine(31306)] = 30;
            rootTimer[ActivitySettings.TestLine(31321)] = 31;
            rootTimer[ActivitySettings.TestLine(31338)] = 32;
            rootTimer[ActivitySettings.TestLine(31343)] = 33;
            rootTimer[ActivitySettings.TestLine(31346)] = 34;
            rootTimer[ActivitySettings.TestLine(31349)] = 35;
            rootTimer[ActivitySettings.TestLine(31352)] = 36;
            rootTimer[ActivitySettings.TestLine(31355)] = 37;
            rootTimer[ActivitySettings.TestLine(31358)] = 38;
            rootTimer[ActivitySettings.TestLine(31361)] = 39;
            // Apart from code 140, this list matches SaveSymbol's line for line. Any change to an
            // argument or a code here must be mirrored there to keep the tables in step.
            rootTimer[ActivitySettings.TestLine(166)] = 40;
            rootTimer[ActivitySettings.TestLine(31364)] = 41;
            rootTimer[ActivitySettings.TestLine(31367)] = 42;
            rootTimer[ActivitySettings.TestLine(31370)] = 43;
            rootTimer[ActivitySettings.TestLine(31373)] = 44;
            rootTimer[ActivitySettings.TestLine(31376)] = 45;
            rootTimer[ActivitySettings.TestLine(31379)] = 46;
            rootTimer[ActivitySettings.TestLine(31382)] = 47;
            rootTimer[ActivitySettings.TestLine(31385)] = 48;
            rootTimer[ActivitySettings.TestLine(31388)] = 49;
            rootTimer[ActivitySettings.TestLine(31391)] = 50;
            rootTimer[ActivitySettings.TestLine(31394)] = 51;
            rootTimer[ActivitySettings.TestLine(31397)] = 52;
            rootTimer[ActivitySettings.TestLine(31400)] = 53;
            rootTimer[ActivitySettings.TestLine(163)] = 54;
            rootTimer[ActivitySettings.TestLine(31403)] = 55;
            rootTimer[ActivitySettings.TestLine(31406)] = 56;
            rootTimer[ActivitySettings.TestLine(31409)] = 57;
            rootTimer[ActivitySettings.TestLine(31412)] = 58;
            rootTimer[ActivitySettings.TestLine(31415)] = 59;
            rootTimer[ActivitySettings.TestLine(31438)] = 60;
            rootTimer[ActivitySettings.TestLine(31457)] = 61;
            rootTimer[ActivitySettings.TestLine(31482)] = 62;
            rootTimer[ActivitySettings.TestLine(31505)] = 63;
            rootTimer[ActivitySettings.TestLine(32229)] = 64;
            rootTimer[ActivitySettings.TestLine(31545)] = 65;
            rootTimer[ActivitySettings.TestLine(31548)] = 66;
            rootTimer[ActivitySettings.TestLine(31551)] = 67;
            rootTimer[ActivitySettings.TestLine(31554)] = 68;
            rootTimer[ActivitySettings.TestLine(31557)] = 69;
            rootTimer[ActivitySettings.TestLine(31560)] = 70;
            rootTimer[ActivitySettings.TestLine(31563)] = 71;
            rootTimer[ActivitySettings.TestLine(31566)] = 72;
            rootTimer[ActivitySettings.TestLine(31569)] = 73;
            rootTimer[ActivitySettings.TestLine(31572)] = 74;
            rootTimer[ActivitySettings.TestLine(31575)] = 75;
            rootTimer[ActivitySettings.TestLine(31578)] = 76;
            rootTimer[ActivitySettings.TestLine(31581)] = 77;
            rootTimer[ActivitySettings.TestLine(31584)] = 78;
            rootTimer[ActivitySettings.TestLine(31587)] = 79;
            rootTimer[ActivitySettings.TestLine(31590)] = 80;
            rootTimer[ActivitySettings.TestLine(31593)] = 81;
            rootTimer[ActivitySettings.TestLine(31596)] = 82;
            rootTimer[ActivitySettings.TestLine(31599)] = 83;
            rootTimer[ActivitySettings.TestLine(31602)] = 84;
            rootTimer[ActivitySettings.TestLine(31605)] = 85;
            rootTimer[ActivitySettings.TestLine(31608)] = 86;
            rootTimer[ActivitySettings.TestLine(31611)] = 87;
            rootTimer[ActivitySettings.TestLine(31614)] = 88;
            rootTimer[ActivitySettings.TestLine(31617)] = 89;
            rootTimer[ActivitySettings.TestLine(31620)] = 90;
            rootTimer[ActivitySettings.TestLine(31623)] = 91;
            rootTimer[ActivitySettings.TestLine(31642)] = 92;
            rootTimer[ActivitySettings.TestLine(31649)] = 93;
            rootTimer[ActivitySettings.TestLine(31670)] = 94;
            // This begins the same seven-write chain for the 32041 key as in SaveSymbol. Each
            // later write replaces the value, and the chain ends at the write for code 125.
            rootTimer[ActivitySettings.TestLine(32041)] = 95;
            rootTimer[ActivitySettings.TestLine(38015)] = 96;
            rootTimer[ActivitySettings.TestLine(32041)] = 97;
            rootTimer[ActivitySettings.TestLine(32054)] = 98;
            rootTimer[ActivitySettings.TestLine(31762)] = 99;
            rootTimer[ActivitySettings.TestLine(32083)] = 100;
            rootTimer[ActivitySettings.TestLine(32164)] = 101;
            rootTimer[ActivitySettings.TestLine(31961)] = 102;
            rootTimer[ActivitySettings.TestLine(31974)] = 103;
            rootTimer[ActivitySettings.TestLine(32251)] = 104;
            rootTimer[ActivitySettings.TestLine(32181)] = 105;
            rootTimer[ActivitySettings.TestLine(33275)] = 106;
            rootTimer[ActivitySettings.TestLine(31882)] = 107;
            rootTimer[ActivitySettings.TestLine(32483)] = 108;
            rootTimer[ActivitySettings.TestLine(32041)] = 109;
            rootTimer[ActivitySettings.TestLine(33388)] = 110;
            rootTimer[ActivitySettings.TestLine(32041)] = 111;
            rootTimer[ActivitySettings.TestLine(32041)] = 112;
            rootTimer[ActivitySettings.TestLine(31526)] = 113;
            rootTimer[ActivitySettings.TestLine(31031)] = 114;
            rootTimer[ActivitySettings.TestLine(31830)] = 115;
            rootTimer[ActivitySettings.TestLine(32108)] = 116;
            rootTimer[ActivitySettings.TestLine(32041)] = 117;
            rootTimer[ActivitySettings.TestLine(31948)] = 118;
            rootTimer[ActivitySettings.TestLine(32416)] = 119;
            rootTimer[ActivitySettings.TestLine(32272)] = 120;
            rootTimer[ActivitySettings.TestLine(32636)] = 121;
            rootTimer[ActivitySettings.TestLine(33740)] = 122;
            rootTimer[ActivitySettings.TestLine(31909)] = 123;
            rootTimer[ActivitySettings.TestLine(32561)] = 124;
            // Last 32041 write, so the key keeps 125 in this table too.
            rootTimer[ActivitySettings.TestLine(32041)] = 125;
            rootTimer[ActivitySettings.TestLine(33853)] = 126;
            rootTimer[ActivitySettings.TestLine(33369)] = 127;
            rootTimer[ActivitySettings.TestLine(31691)] = 128;
            rootTimer[ActivitySettings.TestLine(31712)] = 129;
            rootTimer[ActivitySettings.TestLine(31721)] = 130;
            rootTimer[ActivitySettings.TestLine(31790)] = 131;
            rootTimer[ActivitySettings.TestLine(31755)] = 132;
            rootTimer[ActivitySettings.TestLine(32741)] = 133;
            rootTimer[ActivitySettings.TestLine(31775)] = 134;
            rootTimer[ActivitySettings.TestLine(32326)] = 135;
            rootTimer[ActivitySettings.TestLine(32917)] = 136;
            rootTimer[ActivitySettings.TestLine(32434)] = 137;
            rootTimer[ActivitySettings.TestLine(31855)] = 138;
            rootTimer[ActivitySettings.TestLine(32610)] = 139;
            // Here the argument 31129 replaces the 32855 used at the same position in SaveSymbol.
            // The key from 31129 already holds 13, so this write moves it to 140. The string for
            // 32855 gets no entry in this table unless TestLine returns it for another argument.
            rootTimer[ActivitySettings.TestLine(31129)] = 140;
            rootTimer[ActivitySettings.TestLine(32834)] = 141;
            rootTimer[ActivitySettings.TestLine(32283)] = 142;
            rootTimer[ActivitySettings.TestLine(32760)] = 143;
            rootTimer[ActivitySettings.TestLine(32677)] = 144;
            rootTimer[ActivitySettings.TestLine(32811)] = 145;
            rootTimer[ActivitySettings.TestLine(32890)] = 146;
            rootTimer[ActivitySettings.TestLine(32240)] = 147;
            rootTimer[ActivitySettings.TestLine(32631)] = 148;
            rootTimer[ActivitySettings.TestLine(32022)] = 149;
            rootTimer[ActivitySettings.TestLine(31993)] = 150;
            rootTimer[ActivitySettings.TestLine(32352)] = 151;
            rootTimer[ActivitySettings.TestLine(32587)] = 152;
            rootTimer[ActivitySettings.TestLine(32488)] = 153;
            rootTimer[ActivitySettings.TestLine(32135)] = 154;
            rootTimer[ActivitySettings.TestLine(32707)] = 155;
            rootTimer[ActivitySettings.TestLine(32662)] = 156;
            rootTimer[ActivitySettings.TestLine(32784)] = 157;
            rootTimer[ActivitySettings.TestLine(32204)] = 158;
            rootTimer[ActivitySettings.TestLine(32991)] = 159;
            rootTimer[ActivitySettings.TestLine(32936)] = 160;
            rootTimer[ActivitySettings.TestLine(32949)] = 161;
            rootTimer[ActivitySettings.TestLine(33015)] = 162;
            rootTimer[ActivitySettings.TestLine(32972)] = 163;
            rootTimer[ActivitySettings.TestLine(33004)] = 164;
            rootTimer[ActivitySettings.TestLine(32429)] = 165;
            rootTimer[ActivitySettings.TestLine(33028)] = 166;
            rootTimer[ActivitySettings.TestLine(33100)] = 167;
            rootTimer[ActivitySettings.TestLine(33045)] = 168;
            rootTimer[ActivitySettings.TestLine(33058)] = 169;
            rootTimer[ActivitySettings.TestLine(33081)] = 170;
            rootTimer[ActivitySettings.TestLine(33168)] = 171;
            rootTimer[ActivitySettings.TestLine(33113)] = 172;
            rootTimer[ActivitySettings.TestLine(33126)] = 173;
            rootTimer[ActivitySettings.TestLine(33149)] = 174;
            rootTimer[ActivitySettings.TestLine(32655)] = 175;
            rootTimer[ActivitySettings.TestLine(33181)] = 176;
            rootTimer[ActivitySettings.TestLine(33249)] = 177;
            rootTimer[ActivitySettings.TestLine(33194)] = 178;
            rootTimer[ActivitySettings.TestLine(33207)] = 179;
            rootTimer[ActivitySettings.TestLine(33262)] = 180;
            rootTimer[ActivitySettings.TestLine(33230)] = 181;
            rootTimer[ActivitySettings.TestLine(32873)] = 182;
            rootTimer[ActivitySettings.TestLine(32470)] = 183;
            rootTimer[ActivitySettings.TestLine(33343)] = 184;
            rootTimer[ActivitySettings.TestLine(33288)] = 185;
            rootTimer[ActivitySettings.TestLine(33301)] = 186;
            rootTimer[ActivitySettings.TestLine(33324)] = 187;
            rootTimer[ActivitySettings.TestLine(33356)] = 188;
            rootTimer[ActivitySettings.TestLine(32696)] = 189;
            rootTimer[ActivitySettings.TestLine(32566)] = 190;
            rootTimer[ActivitySettings.TestLine(33456)] = 191;
            rootTimer[ActivitySettings.TestLine(33401)] = 192;
            rootTimer[ActivitySettings.TestLine(33414)] = 193;
            rootTimer[ActivitySettings.TestLine(33480)] = 194;
            rootTimer[ActivitySettings.TestLine(33437)] = 195;
            rootTimer[ActivitySettings.TestLine(33469)] = 196;
            rootTimer[ActivitySettings.TestLine(32513)] = 197;
            rootTimer[ActivitySettings.TestLine(33493)] = 198;
            rootTimer[ActivitySettings.TestLine(33565)] = 199;
            rootTimer[ActivitySettings.TestLine(33510)] = 200;
            rootTimer[ActivitySettings.TestLine(33523)] = 201;
            rootTimer[ActivitySettings.TestLine(33546)] = 202;
            rootTimer[ActivitySettings.TestLine(33633)] = 203;
            rootTimer[ActivitySettings.TestLine(33578)] = 204;
            rootTimer[ActivitySettings.TestLine(33591)] = 205;
            rootTimer[ActivitySettings.TestLine(33614)] = 206;
            rootTimer[ActivitySettings.TestLine(32866)] = 207;
            rootTimer[ActivitySettings.TestLine(33646)] = 208;
            rootTimer[ActivitySettings.TestLine(33714)] = 209;
            rootTimer[ActivitySettings.TestLine(33659)] = 210;
            rootTimer[ActivitySettings.TestLine(33672)] = 211;
            rootTimer[ActivitySettings.TestLine(33727)] = 212;
            rootTimer[ActivitySettings.TestLine(33695)] = 213;
            rootTimer[ActivitySettings.TestLine(32728)] = 214;
            rootTimer[ActivitySettings.TestLine(32548)] = 215;
            rootTimer[ActivitySettings.TestLine(33808)] = 216;
            rootTimer[ActivitySettings.TestLine(33753)] = 217;
            rootTimer[ActivitySettings.TestLine(33766)] = 218;
            rootTimer[ActivitySettings.TestLine(33789)] = 219;
            rootTimer[ActivitySettings.TestLine(33821)] = 220;
            rootTimer[ActivitySettings.TestLine(32773)] = 221;
            // Final code 222 again. With six repeated writes of the 32041 key and one of the 31129
            // key, this table holds at most 216 distinct keys out of 223 writes, one fewer than
            // SaveSymbol's bound.
            rootTimer[ActivitySettings.TestLine(33834)] = 222;
        }

        #endregion Private Methods
    }
}
